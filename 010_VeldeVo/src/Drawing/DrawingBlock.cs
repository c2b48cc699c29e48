/*
 * Holds a named group of drawing primitives. The parameterless constructor starts with an empty
 * list, while the other constructor stores the list the caller passes in.
 */
using System.Collections.Generic;


namespace VeldeVo.Drawing {
    public class DrawingBlock {
        public DrawingBlock() {
            Entities = new List<DrawingPrimitiveBase>();
        }

        public DrawingBlock(string name, List<DrawingPrimitiveBase> entities) {
            Name = name;
            Entities = entities;
        }

        public string Name {
            get;
            set;
        }

        public List<DrawingPrimitiveBase> Entities {
            get;
            set;
        }
    }
}
