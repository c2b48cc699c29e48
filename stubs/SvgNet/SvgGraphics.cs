// Small working replacement for the SvgNet library, written from its callers in this project
// (024 SolriTia.CADTools): IGraphics that records the drawing as SVG elements. A user unit is a
// pixel at 96 dpi, as on a GDI+ bitmap; each element carries the transform in force when drawn.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

namespace SvgNet.SvgGdi
{
    public class SvgGraphics : IGraphics
    {
        private Matrix transform = new Matrix();
        private readonly StringBuilder body = new StringBuilder();

        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            Element("line", pen, "x1", pt1.X, "y1", pt1.Y, "x2", pt2.X, "y2", pt2.Y);
        }

        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
            if (Math.Abs(sweepAngle) >= 360)
            {
                DrawEllipse(pen, rect);
                return;
            }
            float rx = rect.Width / 2, ry = rect.Height / 2;
            PointF start = OnEllipse(rect, startAngle), end = OnEllipse(rect, startAngle + sweepAngle);
            string d = string.Format(CultureInfo.InvariantCulture, "M {0} {1} A {2} {3} 0 {4} {5} {6} {7}",
                start.X, start.Y, rx, ry, Math.Abs(sweepAngle) > 180 ? 1 : 0, sweepAngle > 0 ? 1 : 0, end.X, end.Y);
            Element("path", pen, "d", d);
        }

        public void DrawEllipse(Pen pen, RectangleF rect)
        {
            Element("ellipse", pen, "cx", rect.X + rect.Width / 2, "cy", rect.Y + rect.Height / 2, "rx", rect.Width / 2, "ry", rect.Height / 2);
        }

        public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
        {
            float emSize = font.SizeInPoints * 96f / 72f;
            float ascent = emSize * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style);
            // Center and Far raise the line by half or all of its height, as GDI+ does.
            float top = y - font.GetHeight(96f) * (int)format.LineAlignment / 2;
            // Any brush other than a SolidBrush gives black text in this stub, whereas SvgNet
            // itself also writes gradient brushes, as SVG gradients.
            Color color = brush is SolidBrush solid ? solid.Color : Color.Black;
            body.Append(Start("text", "x", x, "y", top + ascent, "text-anchor", new[] { "start", "middle", "end" }[(int)format.Alignment],
                    "font-family", font.FontFamily.Name, "font-size", emSize,
                    "font-style", font.Italic ? "italic" : "normal", "font-weight", font.Bold ? "bold" : "normal", "fill", Hex(color)))
                .Append('>').Append(SecurityElement.Escape(s)).Append("</text>\n");
        }

        public object BeginContainer()
        {
            return transform.Clone();
        }

        public void EndContainer(object container)
        {
            transform = (Matrix)container;
        }

        public void TranslateTransform(float dx, float dy) { transform.Translate(dx, dy); }
        public void RotateTransform(float angle) { transform.Rotate(angle); }
        public void ScaleTransform(float sx, float sy) { transform.Scale(sx, sy); }

        public string WriteSVGString()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\">\n" + body + "</svg>\n";
        }

        private static PointF OnEllipse(RectangleF rect, float angle)
        {
            double a = angle * Math.PI / 180;
            return new PointF((float)(rect.X + rect.Width / 2 * (1 + Math.Cos(a))), (float)(rect.Y + rect.Height / 2 * (1 + Math.Sin(a))));
        }

        private void Element(string name, Pen pen, params object[] attributes)
        {
            body.Append(Start(name, attributes.Concat(new object[] { "fill", "none", "stroke", Hex(pen.Color), "stroke-width", pen.Width }).ToArray())).Append("/>\n");
        }

        /// <summary>
        /// The opening tag with the given name/value pairs and the current transform.
        /// </summary>
        private string Start(string name, params object[] attributes)
        {
            StringBuilder tag = new StringBuilder("<" + name);
            for (int i = 0; i < attributes.Length; i += 2)
                tag.Append(' ').Append(attributes[i]).Append("=\"").Append(SecurityElement.Escape(Convert.ToString(attributes[i + 1], CultureInfo.InvariantCulture))).Append('"');
            tag.Append(" transform=\"matrix(").Append(string.Join(" ", transform.Elements.Select(e => e.ToString(CultureInfo.InvariantCulture)))).Append(")\"");
            return tag.ToString();
        }

        private static string Hex(Color color)
        {
            return "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2");
        }
    }
}
