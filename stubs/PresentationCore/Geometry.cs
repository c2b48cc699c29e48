// Plain stand-in for the WPF geometry types that the Tekla program (021) reads text outlines from
// (FormattedText.BuildGeometry), so that it runs under Mono, which has no WPF. The outline is
// System.Drawing's glyph path, flattened into straight segments; nothing is drawn.
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace System.Windows.Media
{
    public abstract class Geometry
    {
        /// <summary>
        /// The text's outline with its top left corner at origin, y growing downwards: one figure
        /// per glyph contour, each one polyline.
        /// </summary>
        internal static Geometry FromText(string text, Typeface typeface, double emSize, Point origin)
        {
            var geometry = new PathGeometry();
            using (var font = new Drawing.Font(typeface.FontFamily.Source, 10f))
            using (var path = new GraphicsPath())
            {
                // Only regular and italic are told apart, so oblique is drawn as italic; the
                // weight and stretch that WPF would apply to the outline play no part.
                int style = (int)(typeface.Style.Value == 0 ? Drawing.FontStyle.Regular : Drawing.FontStyle.Italic);
                path.AddString(text, font.FontFamily, style, (float)emSize, new Drawing.PointF((float)origin.X, (float)origin.Y), Drawing.StringFormat.GenericTypographic);
                if (path.PointCount == 0)
                    return geometry;
                path.Flatten();
                Drawing.PointF[] points = path.PathPoints;
                byte[] types = path.PathTypes;
                PolyLineSegment segment = null;
                for (int i = 0; i < points.Length; i++)
                {
                    var point = new Point(points[i].X, points[i].Y);
                    if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
                    {
                        segment = new PolyLineSegment();
                        var figure = new PathFigure { StartPoint = point };
                        figure.Segments.Add(segment);
                        geometry.Figures.Add(figure);
                    }
                    else
                    {
                        segment.Points.Add(point);
                    }
                }
            }
            return geometry;
        }
    }

    public sealed class GeometryGroup : Geometry
    {
        public GeometryCollection Children { get; } = new GeometryCollection();
    }

    /// <summary>
    /// A plain list here, where WPF's geometry collections are freezable, animatable collections
    /// that raise change notifications.
    /// </summary>
    public sealed class GeometryCollection : List<Geometry>
    {
        public new Enumerator GetEnumerator() { return new Enumerator { _items = base.GetEnumerator() }; }

        public struct Enumerator : IDisposable
        {
            internal List<Geometry>.Enumerator _items;
            public Geometry Current { get { return _items.Current; } }
            public bool MoveNext() { return _items.MoveNext(); }
            public void Dispose() { }
        }
    }

    public sealed class PathGeometry : Geometry
    {
        public PathFigureCollection Figures { get; } = new PathFigureCollection();
    }

    public sealed class PathFigureCollection : List<PathFigure> { }

    /// <summary>
    /// Has no IsClosed or IsFilled, unlike WPF's PathFigure, so whether a glyph contour is closed
    /// is not recorded.
    /// </summary>
    public sealed class PathFigure
    {
        public Point StartPoint { get; set; }
        public PathSegmentCollection Segments { get; } = new PathSegmentCollection();
    }

    public sealed class PathSegmentCollection : List<PathSegment>
    {
        public new Enumerator GetEnumerator() { return new Enumerator { _items = base.GetEnumerator() }; }

        public struct Enumerator : IDisposable
        {
            internal List<PathSegment>.Enumerator _items;
            public PathSegment Current { get { return _items.Current; } }
            public bool MoveNext() { return _items.MoveNext(); }
            public void Dispose() { }
        }
    }

    public abstract class PathSegment { }

    public sealed class PointCollection : List<Point> { }

    public sealed class PolyLineSegment : PathSegment
    {
        public PointCollection Points { get; } = new PointCollection();
    }

    public sealed class PolyBezierSegment : PathSegment
    {
        public PointCollection Points { get; } = new PointCollection();
    }

    public sealed class LineSegment : PathSegment
    {
        public Point Point { get; set; }
    }

    public sealed class BezierSegment : PathSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }
        public Point Point3 { get; set; }
    }
}
