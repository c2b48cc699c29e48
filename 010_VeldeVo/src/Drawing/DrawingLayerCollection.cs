/*
 * Keeps drawing layers in a string-keyed dictionary, empty at construction, within a
 * DrawingPrimitiveBase.
 */
using System.Collections.Generic;

namespace VeldeVo.Drawing
{
    public class DrawingLayerCollection : DrawingPrimitiveBase
    {
        public DrawingLayerCollection()
        {
            Layers = new Dictionary<string, clsDrawingLayer>();
        }

        public Dictionary<string,clsDrawingLayer> Layers { get; set; }
    }
}
