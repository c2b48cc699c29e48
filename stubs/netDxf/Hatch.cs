// Small working replacement for the netDxf library, written from its callers in this project
// (024 SolriTia.CADTools, 021 Tekla extension): hatches, their boundary paths and patterns.
using System;
using System.Collections.Generic;
using System.Linq;

namespace netDxf.Entities
{
    public class Hatch : EntityObject
    {
        /// <summary>
        /// The associative argument is ignored in this stub, while netDxf keeps it in the hatch's
        /// Associative property.
        /// </summary>
        public Hatch(HatchPattern pattern, List<HatchBoundaryPath> paths, bool associative)
        {
            Pattern = pattern;
            BoundaryPaths = paths;
        }

        public HatchPattern Pattern { get; set; }
        public List<HatchBoundaryPath> BoundaryPaths { get; }
    }

    public class HatchBoundaryPath
    {
        public enum EdgeType { Line, Polyline, Arc }

        public abstract class Edge
        {
            public abstract EdgeType Type { get; }
        }

        public class Line : Edge
        {
            public override EdgeType Type { get { return EdgeType.Line; } }
            public Vector2 Start { get; set; }
            public Vector2 End { get; set; }
        }

        public class Arc : Edge
        {
            public override EdgeType Type { get { return EdgeType.Arc; } }
            public Vector2 Center { get; set; }
            public double Radius { get; set; }
            public double StartAngle { get; set; }
            public double EndAngle { get; set; }
            public bool IsCounterclockwise { get; set; } = true;
        }

        /// <summary>
        /// A whole path given as vertexes; Z holds the bulge.
        /// </summary>
        public class Polyline : Edge
        {
            public override EdgeType Type { get { return EdgeType.Polyline; } }
            public List<Vector3> Vertexes { get; } = new List<Vector3>();
            public bool IsClosed { get; set; }
        }

        internal HatchBoundaryPath() { }

        /// <summary>
        /// Lines, arcs and polylines become the path's edges.
        /// </summary>
        public HatchBoundaryPath(List<EntityObject> edges)
        {
            // Only lines, arcs and polylines are taken here; circles, ellipses, splines and
            // light-weight polylines throw, though netDxf accepts them as boundary edges.
            foreach (EntityObject entity in edges)
            {
                if (entity is netDxf.Entities.Line l)
                    Edges.Add(new Line { Start = new Vector2(l.StartPoint.X, l.StartPoint.Y), End = new Vector2(l.EndPoint.X, l.EndPoint.Y) });
                else if (entity is netDxf.Entities.Arc a)
                    Edges.Add(new Arc { Center = new Vector2(a.Center.X, a.Center.Y), Radius = a.Radius, StartAngle = a.StartAngle, EndAngle = a.EndAngle });
                else if (entity is netDxf.Entities.Polyline p)
                {
                    var pl = new Polyline { IsClosed = p.IsClosed };
                    pl.Vertexes.AddRange(p.Vertexes.Select(v => new Vector3(v.Location.X, v.Location.Y, 0)));
                    Edges.Add(pl);
                }
                else
                    throw new ArgumentException("A hatch boundary takes lines, arcs and polylines, not " + entity.GetType().Name);
            }
        }

        public List<Edge> Edges { get; } = new List<Edge>();
    }

    public class HatchPattern
    {
        public HatchPattern(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public List<HatchPatternLineDefinition> LineDefinitions { get; } = new List<HatchPatternLineDefinition>();
    }

    public class HatchPatternLineDefinition
    {
        public double Angle { get; set; }
        public Vector2 Origin { get; set; }
        public Vector2 Delta { get; set; }
        public List<double> DashPattern { get; } = new List<double>();
    }
}
