/*
 * Line pattern (solid, center or hidden) with a scale; a parameterless instance is Solid with
 * scale 0.
 */
namespace VeldeVo
{
    public class clsDrawingLineType
    {
        public clsDrawingLineType()
        {

        }
        public clsDrawingLineType(LineTypes nLineType)
        {
            LineType = nLineType;
        }

        public enum LineTypes
        {
            Solid,
            Center,
            Hidden
        }
        public LineTypes LineType { get; set; }
        public float LineTypeScale { get; set; }
    }
}
