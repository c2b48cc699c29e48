// Small working replacement for the SvgNet library, written from its callers in this project
// (024 SolriTia.CADTools): the drawing calls that SVG output and GDI+ output share.
using System.Drawing;

namespace SvgNet.SvgGdi
{
    public interface IGraphics
    {
        void DrawLine(Pen pen, PointF pt1, PointF pt2);

        /// <summary>
        /// Angles in degrees, clockwise from the X axis as in GDI+.
        /// </summary>
        void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle);

        void DrawEllipse(Pen pen, RectangleF rect);

        /// <summary>
        /// The format's Alignment and LineAlignment place the text on (x, y): Near is its left or
        /// top, Center its middle, Far its right or bottom.
        /// </summary>
        void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format);

        /// <summary>
        /// Saves the transform; EndContainer with the returned value restores it.
        /// </summary>
        object BeginContainer();

        void EndContainer(object container);

        void TranslateTransform(float dx, float dy);

        void RotateTransform(float angle);

        void ScaleTransform(float sx, float sy);
    }
}
