/*
 * Holds a closed 2D outline as an ordered list of UV vertices, each paired with a fillet radius in
 * a parallel list, and offers small line and point helpers for working out vertex positions.
 * Vertices are added by absolute position or as offsets from CurrentPoint, which tracks the last
 * vertex stored. Points that land within the short-curve tolerance of their future neighbours are
 * dropped. The result is only data: another class turns the outline into real curves.
 */
namespace FamilyUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;

    public class Profile2D : ICloneable
    {
        /// <summary>
        /// Mutable point. Each Move call replaces the wrapped UV and returns the same instance, so
        /// calls can be chained. The implicit conversion hands out whatever UV it holds at that
        /// moment.
        /// </summary>
        public class Point2D
        {
            UV _uv;

            public Point2D(double u, double v) 
            {
                _uv = new UV(u, v);
            }

            public Point2D(UV uv)
            {
                _uv = new UV(uv.U, uv.V);
            }

            public static implicit operator UV(Point2D point2D)
            {
                return point2D._uv;
            }

            public Point2D Move(double u, double v)
            {
                _uv = new UV(_uv.U + u, _uv.V + v);
                return this;
            }

            public Point2D MoveUp(double dist)
            {
                return Move(0, dist);
            }

            public Point2D MoveDown(double dist)
            {
                return Move(0, -dist);
            }

            public Point2D MoveLeft(double dist)
            {
                return Move(-dist, 0);
            }

            public Point2D MoveRight(double dist)
            {
                return Move(dist, 0);
            }
        }

        /// <summary>
        /// Wraps an unbound Revit Line in the z = 0 plane, reading U as X and V as Y. Every move
        /// builds a new Line and stores it in _line instead of changing the old one.
        /// </summary>
        public class Line2D : ICloneable
        {
            private Line _line;

            public Line2D(UV p0, UV p1)
            {
                var origin = new XYZ(p0.U, p0.V, 0);
                var direction = new XYZ(p1.U - p0.U, p1.V - p0.V, 0);
                _line = Line.CreateUnbound(origin, direction);
            }

            public void MovePerpendicularlyTowards(UV point, double dist)
            {
                // Direction × Z is a unit normal to the line within the plane. It is scaled by
                // dist and flipped when it points away from the target, as seen from the line
                // origin. The line therefore moves |dist| toward the point's side whatever the
                // sign of dist. A point lying on the line gives a zero dot product and keeps the
                // unflipped side.
                var perpendicularVec = _line.Direction.CrossProduct(XYZ.BasisZ).Normalize().Multiply(dist);

                var p = new XYZ(point.U - _line.Origin.X, point.V - _line.Origin.Y, 0);
                if (perpendicularVec.DotProduct(p) < 0)
                {
                    perpendicularVec = perpendicularVec.Negate();
                }

                var transform = Transform.CreateTranslation(perpendicularVec);
                _line = _line.CreateTransformed(transform) as Line;
            }

            public void MovePerpendicularly(UV sideDir, double dist)
            {
                // Same side choice as MovePerpendicularlyTowards, except that sideDir is used
                // directly as a vector instead of being measured from the line origin.
                var perpendicularVec = _line.Direction.CrossProduct(XYZ.BasisZ).Normalize().Multiply(dist);

                var p = new XYZ(sideDir.U, sideDir.V, 0);
                if (perpendicularVec.DotProduct(p) < 0)
                {
                    perpendicularVec = perpendicularVec.Negate();
                }

                var transform = Transform.CreateTranslation(perpendicularVec);
                _line = _line.CreateTransformed(transform) as Line;
            }

            /// <summary>
            /// Keeps the current direction and makes the line pass through uv.
            /// </summary>
            public void MoveToPoint(UV uv)
            {
                var origin = new XYZ(uv.U, uv.V, 0);
                var direction = _line.Direction;
                _line = Line.CreateUnbound(origin, direction);
            }

            public UV Intersect(Line2D line)
            {
                IntersectionResultArray results = null;
                this._line.Intersect(line._line, out results);

                // Only an outcome with exactly one result counts as a crossing. Any other outcome,
                // such as parallel lines, returns null.
                if (results != null && results.Size == 1)
                {
                    var result = results[0];
                    if (result != null)
                    {
                        var p = result.XYZPoint;
                        return new UV(p.X, p.Y);
                    }
                }
                return null;
            }

            public object Clone()
            {
                // The clone gets its own Line, rebuilt from this line's origin and direction.
                var clone = this.MemberwiseClone() as Line2D;
                clone._line = Line.CreateUnbound(this._line.Origin, this._line.Direction);
                return clone;
            }
        }

        public class HorizontalLine2D : Line2D
        {
            /// <summary>
            /// Line through p running along +U.
            /// </summary>
            public HorizontalLine2D(UV p) : base(p, new UV(p.U + 1, p.V)) { }
        }

        public class VerticalLine2D : Line2D
        {
            /// <summary>
            /// Line through p running along +V.
            /// </summary>
            public VerticalLine2D(UV p) : base(p, new UV(p.U, p.V + 1)) { }
        }

        /// <summary>
        /// A new point is dropped when it is closer than this to either of the vertices it would
        /// sit between.
        /// </summary>
        private double _shortCurveTolerance;
        /// <summary>
        /// Points and fillets are kept in step: _fillets[i] is the corner radius at _points2d[i],
        /// and 0 means a sharp corner.
        /// </summary>
        private List<UV> _points2d = new List<UV>();
        private List<double> _fillets = new List<double>();

        public UV CurrentPoint { get; set; } = UV.Zero;

        public IList<UV> Points2d { get { return _points2d; } }
        public IList<double> Fillets { get { return _fillets; } }

        public Profile2D(double shortCurveTolerance)
        {
            _shortCurveTolerance = shortCurveTolerance;
        }

        public object Clone()
        {
            return CloneTranslated(0, 0);
        }

        /// <summary>
        /// Every vertex and CurrentPoint are shifted by (u, v) and the fillet list is copied. The
        /// tolerance comes across through MemberwiseClone. The original is left unchanged.
        /// </summary>
        public Profile2D CloneTranslated(double u, double v)
        {
            var clone = this.MemberwiseClone() as Profile2D;
            clone._points2d = new List<UV>();
            foreach (var p in this._points2d)
            {
                clone._points2d.Add(new UV(p.U + u, p.V + v));
            }
            clone._fillets = new List<double>(this._fillets);

            clone.CurrentPoint = new UV(this.CurrentPoint.U + u, this.CurrentPoint.V + v);

            return clone;
        }

        public Profile2D NewPoint(UV point2d, int index = -1)
        {
            return NewPointImpl(point2d, 0, index);
        }

        public Profile2D NewPointFilleted(UV point2d, double radius, int index = -1)
        {
            return NewPointImpl(point2d, radius, index);
        }

        /// <summary>
        /// An index of -1 appends a point. Any other index inserts before the vertex at that
        /// position after wrapping. Either way the point and its radius go in at the same spot.
        /// </summary>
        private Profile2D NewPointImpl(UV point2d, double filletRad, int index)
        {
            var count = _points2d.Count;
            if (index == -1)
            {
                if (count > 0)
                {
                    // The appended point closes the loop, so it is checked against both the last
                    // and the first vertex. For example, with a tolerance of 0.01 and vertices
                    // (0,0) and (1,0), adding (1.005,0) is ignored.
                    if (_points2d.Last().DistanceTo(point2d) < _shortCurveTolerance
                        || _points2d.First().DistanceTo(point2d) < _shortCurveTolerance)
                    {
                        return this;
                    }
                }
                _points2d.Add(point2d);
                _fillets.Add(filletRad);
            }
            else
            {
                if (count > 0)
                {
                    // Wraps the index into range. With 5 points, -1 becomes 4 (before the last
                    // vertex) and 0 stays 0 (the front). An index equal to the count also wraps to
                    // 0, so this branch cannot append.
                    index = (index + _points2d.Count()) % _points2d.Count();
                    // Checks the vertex that will follow the new point and the one that will
                    // precede it. The modulo makes index 0 compare against the last vertex.
                    if (_points2d[index].DistanceTo(point2d) < _shortCurveTolerance
                        || _points2d[(index - 1 + count) % count].DistanceTo(point2d) < _shortCurveTolerance)
                    {
                        return this;
                    }
                }
                _points2d.Insert(index, point2d);
                _fillets.Insert(index, filletRad);
            }

            // Reached only when the point was stored. A dropped point leaves CurrentPoint where it
            // was.
            CurrentPoint = point2d;
            return this;
        }

        public Profile2D NextPointOffseted(double u, double v, bool addAtEnd = true)
        {
            // Offsets smaller than float.Epsilon on both axes count as no move and add nothing.
            if (Math.Abs(u) < float.Epsilon && Math.Abs(v) < float.Epsilon)
            {
                return this;
            }

            var p = new UV(CurrentPoint.U + u, CurrentPoint.V + v);
            // When addAtEnd is false the point is inserted at the front. A chain of such calls
            // therefore grows the outline backwards from its first vertex.
            NewPoint(p, addAtEnd ? -1 : 0);
            return this;
        }

        public Profile2D NextPointLeft(double dist, bool addAtEnd = true)
        {
            return NextPointOffseted(-dist, 0, addAtEnd);
        }

        public Profile2D NextPointRight(double dist, bool addAtEnd = true)
        {
            return NextPointOffseted(dist, 0, addAtEnd);
        }

        public Profile2D NextPointUp(double dist, bool addAtEnd = true)
        {
            return NextPointOffseted(0, dist, addAtEnd);
        }

        public Profile2D NextPointDown(double dist, bool addAtEnd = true)
        {
            return NextPointOffseted(0, -dist, addAtEnd);
        }
    }
}
