/*
 * Base for dimension primitives, holding a requested and an actual dimension style and a font
 * size.
 */
using System;

namespace VeldeVo
{
    public class clsDrawingDimension : DrawingPrimitiveBase
    {
        public clsDrawingDimension()
        {

        }
        public clsDimensionStyle DimensionStyle { get; set; }
        public clsDimensionStyle ActualDimensionStyle { get; set; }
        public Double FontSize { get; set; }
    }
}
