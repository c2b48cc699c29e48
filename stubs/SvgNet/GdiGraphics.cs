// Small working replacement for the SvgNet library, written from its callers in this project
// (024 SolriTia.CADTools): IGraphics drawn on a System.Drawing Graphics.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SvgNet.SvgGdi
{
    public class GdiGraphics : IGraphics
    {
        private readonly Graphics g;

        public GdiGraphics(Graphics g)
        {
            this.g = g;
        }

        public void DrawLine(Pen pen, PointF pt1, PointF pt2) { g.DrawLine(pen, pt1, pt2); }
        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle) { g.DrawArc(pen, rect, startAngle, sweepAngle); }
        public void DrawEllipse(Pen pen, RectangleF rect) { g.DrawEllipse(pen, rect); }
        public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format) { g.DrawString(s, font, brush, x, y, format); }
        public object BeginContainer() { return g.BeginContainer(); }
        public void EndContainer(object container) { g.EndContainer((GraphicsContainer)container); }
        public void TranslateTransform(float dx, float dy) { g.TranslateTransform(dx, dy); }
        public void RotateTransform(float angle) { g.RotateTransform(angle); }
        public void ScaleTransform(float sx, float sy) { g.ScaleTransform(sx, sy); }
    }
}
