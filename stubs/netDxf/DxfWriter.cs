// Small working replacement for the netDxf library, written from its callers in this project:
// writes a DxfDocument as DXF text (group code right-aligned in three columns, then its value).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Tables;

namespace netDxf
{
    /// <summary>
    /// Writes the document as DXF text in the section order HEADER, TABLES, BLOCKS, ENTITIES, with
    /// each pair as a code line padded to three columns followed by a value line. Line types and
    /// layers that any entity refers to go into the tables even when they are not in the document's
    /// own lists. Unlike netDxf, no handles, no BLOCK_RECORD, STYLE or other tables, and no OBJECTS
    /// section are written.
    /// </summary>
    internal class DxfWriter
    {
        private readonly DxfDocument doc;
        private readonly TextWriter w;

        internal DxfWriter(DxfDocument doc, TextWriter w)
        {
            this.doc = doc;
            this.w = w;
        }

        internal void Write()
        {
            List<EntityObject> all = doc.Entities.Concat(doc.Blocks.SelectMany(b => b.Entities)).ToList();

            Pair(0, "SECTION"); Pair(2, "HEADER");
            Pair(9, "$ACADVER"); Pair(1, "AC" + (int)doc.DrawingVariables.AcadVer);
            Pair(9, "$INSUNITS"); Pair(70, (int)doc.DrawingVariables.InsUnits);
            Pair(0, "ENDSEC");

            Pair(0, "SECTION"); Pair(2, "TABLES");
            if (doc.Viewport.ViewHeight > 0)
            {
                Pair(0, "TABLE"); Pair(2, "VPORT"); Pair(70, 1);
                Pair(0, "VPORT"); Pair(2, "*ACTIVE"); Pair(70, 0); Pair(40, doc.Viewport.ViewHeight);
                Pair(0, "ENDTAB");
            }
            // Every line type and layer that something refers to is listed, the document's own first.
            List<LineType> lineTypes = Distinct(doc.LineTypes.Concat(new[] { new LineType("CONTINUOUS", "Solid line") })
                .Concat(doc.Layers.Select(l => l.LineType)).Concat(all.Select(e => e.LineType)), lt => lt.Name);
            Pair(0, "TABLE"); Pair(2, "LTYPE"); Pair(70, lineTypes.Count);
            foreach (LineType lt in lineTypes)
            {
                Pair(0, "LTYPE"); Pair(2, lt.Name); Pair(70, 0); Pair(3, lt.Description ?? "");
                Pair(72, 65); Pair(73, lt.Segments.Count); Pair(40, lt.Segments.Sum(s => Math.Abs(s)));
                foreach (double s in lt.Segments)
                    Pair(49, s);
            }
            Pair(0, "ENDTAB");
            List<Layer> layers = Distinct(new[] { new Layer("0") }.Concat(doc.Layers).Concat(all.Select(e => e.Layer)), l => l.Name);
            Pair(0, "TABLE"); Pair(2, "LAYER"); Pair(70, layers.Count);
            foreach (Layer layer in layers)
            {
                Pair(0, "LAYER"); Pair(2, layer.Name); Pair(70, 0);
                Pair(62, layer.Color == null ? 7 : layer.Color.Index);
                if (layer.Color != null && layer.Color.Rgb.HasValue)
                    Pair(420, layer.Color.Rgb.Value);
                Pair(6, layer.LineType == null ? "CONTINUOUS" : layer.LineType.Name);
            }
            Pair(0, "ENDTAB");
            Pair(0, "ENDSEC");

            Pair(0, "SECTION"); Pair(2, "BLOCKS");
            foreach (Block block in doc.Blocks)
            {
                Pair(0, "BLOCK"); Pair(8, "0"); Pair(2, block.Name); Pair(70, 0); Point(10, new Vector3()); Pair(3, block.Name);
                block.Entities.ForEach(Entity);
                Pair(0, "ENDBLK"); Pair(8, "0");
            }
            Pair(0, "ENDSEC");

            Pair(0, "SECTION"); Pair(2, "ENTITIES");
            doc.Entities.ForEach(Entity);
            Pair(0, "ENDSEC");
            Pair(0, "EOF");
        }

        /// <summary>
        /// Keeps the first of each name (names compare without case) and drops nulls.
        /// </summary>
        private static List<T> Distinct<T>(IEnumerable<T> items, Func<T, string> name) where T : class
        {
            return items.Where(i => i != null).GroupBy(name, StringComparer.OrdinalIgnoreCase).Select(g => g.First()).ToList();
        }

        private void Entity(EntityObject e)
        {
            string layer = e.Layer == null ? "0" : e.Layer.Name;
            Pair(0, Type(e));
            Pair(8, layer);
            if (e.LineType != null)
                Pair(6, e.LineType.Name);
            // Only layer, line type and line type scale are written as common properties, whereas
            // netDxf also writes the entity's colour (code 62).
            if (e.LineTypeScale != 1)
                Pair(48, e.LineTypeScale);

            switch (e)
            {
                case Line l:
                    Point(10, l.StartPoint); Point(11, l.EndPoint);
                    break;
                case Circle c:
                    Point(10, c.Center); Pair(40, c.Radius);
                    break;
                case Arc a:
                    Point(10, a.Center); Pair(40, a.Radius); Pair(50, a.StartAngle); Pair(51, a.EndAngle);
                    break;
                case Ellipse el:
                    double rotation = el.Rotation * Math.PI / 180;
                    Point(10, el.Center);
                    Point(11, new Vector3(el.MajorAxis / 2 * Math.Cos(rotation), el.MajorAxis / 2 * Math.Sin(rotation), 0));
                    Point(210, el.Normal);
                    Pair(40, el.MinorAxis / el.MajorAxis);
                    Pair(41, el.IsFullEllipse ? 0 : EllipseParameter(el, el.StartAngle));
                    Pair(42, el.IsFullEllipse ? 2 * Math.PI : EllipseParameter(el, el.EndAngle));
                    break;
                case Text t:
                    int alignment = (int)t.Alignment;
                    Point(10, t.Position); Pair(40, t.Height); Pair(1, t.Value ?? ""); Pair(50, t.Rotation);
                    Pair(41, t.WidthFactor); Pair(7, t.Style); Pair(72, alignment & 7);
                    if (alignment != 0)
                        Point(11, t.Position);
                    Pair(73, alignment >> 3);
                    break;
                case Polyline p:
                    Pair(66, 1); Point(10, new Vector3()); Pair(70, p.IsClosed ? 1 : 0);
                    foreach (PolylineVertex v in p.Vertexes)
                    {
                        Pair(0, "VERTEX"); Pair(8, layer); Point(10, v.Location);
                    }
                    Pair(0, "SEQEND"); Pair(8, layer);
                    break;
                case LwPolyline lw:
                    Pair(90, lw.Vertexes.Count); Pair(70, lw.IsClosed ? 1 : 0);
                    foreach (LwPolylineVertex v in lw.Vertexes)
                    {
                        // Only the location of each vertex is written, with no bulge (code 42) or
                        // width, unlike netDxf.
                        Pair(10, v.Location.X); Pair(20, v.Location.Y);
                    }
                    break;
                case Insert i:
                    Pair(2, i.Block == null ? "" : i.Block.Name); Point(10, i.Position);
                    Pair(41, i.Scale.X); Pair(42, i.Scale.Y); Pair(43, i.Scale.Z); Pair(50, i.Rotation);
                    break;
                case Hatch h:
                    WriteHatch(h);
                    break;
            }
        }

        private static string Type(EntityObject e)
        {
            return e is LwPolyline ? "LWPOLYLINE" : e.GetType().Name.ToUpperInvariant();
        }

        /// <summary>
        /// DXF stores the ellipse's ends as parameters in radians, not as angles.
        /// </summary>
        private static double EllipseParameter(Ellipse el, double angle)
        {
            double a = angle * Math.PI / 180;
            double t = Math.Atan2(el.MajorAxis * Math.Sin(a), el.MinorAxis * Math.Cos(a));
            return t < 0 ? t + 2 * Math.PI : t;
        }

        private void WriteHatch(Hatch h)
        {
            bool solid = string.Equals(h.Pattern.Name, "SOLID", StringComparison.OrdinalIgnoreCase);
            Point(10, new Vector3()); Point(210, new Vector3(0, 0, 1));
            Pair(2, h.Pattern.Name); Pair(70, solid ? 1 : 0); Pair(71, 0);
            Pair(91, h.BoundaryPaths.Count);
            foreach (HatchBoundaryPath path in h.BoundaryPaths)
            {
                if (path.Edges.Count == 1 && path.Edges[0] is HatchBoundaryPath.Polyline pl)
                {
                    Pair(92, 2); Pair(72, pl.Vertexes.Any(v => v.Z != 0) ? 1 : 0); Pair(73, pl.IsClosed ? 1 : 0); Pair(93, pl.Vertexes.Count);
                    foreach (Vector3 v in pl.Vertexes)
                    {
                        Pair(10, v.X); Pair(20, v.Y);
                        if (v.Z != 0)
                            Pair(42, v.Z);
                    }
                }
                else
                {
                    // A polyline among other edges is written as its straight segments.
                    List<HatchBoundaryPath.Edge> edges = path.Edges.SelectMany(Segments).ToList();
                    Pair(92, 0); Pair(93, edges.Count);
                    foreach (HatchBoundaryPath.Edge edge in edges)
                    {
                        if (edge is HatchBoundaryPath.Line l)
                        {
                            Pair(72, 1); Pair(10, l.Start.X); Pair(20, l.Start.Y); Pair(11, l.End.X); Pair(21, l.End.Y);
                        }
                        else if (edge is HatchBoundaryPath.Arc a)
                        {
                            Pair(72, 2); Pair(10, a.Center.X); Pair(20, a.Center.Y); Pair(40, a.Radius);
                            Pair(50, a.StartAngle); Pair(51, a.EndAngle); Pair(73, a.IsCounterclockwise ? 1 : 0);
                        }
                    }
                }
                Pair(97, 0);
            }
            Pair(75, 0); Pair(76, 2);
            if (!solid)
            {
                Pair(52, 0); Pair(41, 1); Pair(77, 0); Pair(78, h.Pattern.LineDefinitions.Count);
                foreach (HatchPatternLineDefinition d in h.Pattern.LineDefinitions)
                {
                    Pair(53, d.Angle); Pair(43, d.Origin.X); Pair(44, d.Origin.Y); Pair(45, d.Delta.X); Pair(46, d.Delta.Y);
                    Pair(79, d.DashPattern.Count);
                    foreach (double dash in d.DashPattern)
                        Pair(49, dash);
                }
            }
            Pair(98, 0);
        }

        private static IEnumerable<HatchBoundaryPath.Edge> Segments(HatchBoundaryPath.Edge edge)
        {
            if (!(edge is HatchBoundaryPath.Polyline pl))
                return new[] { edge };
            int n = pl.Vertexes.Count;
            return Enumerable.Range(0, pl.IsClosed ? n : n - 1).Select(i => (HatchBoundaryPath.Edge)new HatchBoundaryPath.Line
            {
                Start = new Vector2(pl.Vertexes[i].X, pl.Vertexes[i].Y),
                End = new Vector2(pl.Vertexes[(i + 1) % n].X, pl.Vertexes[(i + 1) % n].Y)
            });
        }

        private void Point(int code, Vector3 p)
        {
            Pair(code, p.X); Pair(code + 10, p.Y); Pair(code + 20, p.Z);
        }

        private void Pair(int code, double value)
        {
            Pair(code, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private void Pair(int code, int value)
        {
            Pair(code, value.ToString(CultureInfo.InvariantCulture));
        }

        private void Pair(int code, string value)
        {
            w.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            w.WriteLine(value);
        }
    }
}
