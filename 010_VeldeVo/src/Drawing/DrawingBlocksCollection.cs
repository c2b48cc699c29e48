/*
 * Primitive that holds a list of DrawingBlock definitions, which starts out empty.
 */
using System.Collections.Generic;

namespace VeldeVo.Drawing {
    public class DrawingBlocksCollection : DrawingPrimitiveBase {
        public DrawingBlocksCollection() {
            Blocks = new List<DrawingBlock>();
        }

        public List<DrawingBlock> Blocks {
            get;
            set;
        }
    }
}
