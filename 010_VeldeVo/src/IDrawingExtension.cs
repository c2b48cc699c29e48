/*
 * Turns name-keyed parameters into a list of drawing primitives for an extension.
 */
using System.Collections.Generic;

namespace VeldeVo
{
    public interface  IDrawingExtension
    {
        List<DrawingPrimitiveBase> GetDrawingItems(Dictionary<string,object> parameters);
    }
}
