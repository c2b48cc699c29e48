/*
 * Keeps line types in a string-keyed dictionary, empty at construction, within a
 * DrawingPrimitiveBase.
 */
using System.Collections.Generic;

namespace VeldeVo.Drawing
{
    public class DrawingLineTypesCollection : DrawingPrimitiveBase
    {
        public DrawingLineTypesCollection()
        {
            LineTypes = new Dictionary<string, clsDrawingLineType>();
        }

        public Dictionary<string, clsDrawingLineType> LineTypes { get; set; }
    }
}
