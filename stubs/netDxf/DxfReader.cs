// Small working replacement for the netDxf library, written from its callers in this project:
// reads DXF text into a DxfDocument (header, line types, layers, the active viewport, blocks and
// the entities that the callers use; other records are skipped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf
{
    /// <summary>
    /// Turns DXF text into a DxfDocument in two passes. First the pairs are grouped into records,
    /// each starting at a code 0 pair. Then the records are walked in order while the current
    /// section, the open BLOCK and the open POLYLINE are tracked, so VERTEX records attach to the
    /// last POLYLINE and the block names of inserts are resolved only at the end. Only the header
    /// variables, tables and entity types handled here are read, whereas netDxf also reads other
    /// records such as MTEXT, POINT and SPLINE.
    /// </summary>
    internal class DxfReader
    {
        private struct Pair
        {
            public int Code;
            public string Value;
        }

        private readonly TextReader reader;
        private readonly DxfDocument doc = new DxfDocument();
        private readonly Dictionary<Insert, string> insertBlockNames = new Dictionary<Insert, string>();

        internal DxfReader(TextReader reader)
        {
            this.reader = reader;
        }

        internal DxfDocument Read()
        {
            // Each record is a code 0 pair (its type) and the pairs up to the next code 0.
            List<List<Pair>> records = new List<List<Pair>>();
            string code, value;
            // Each code line is parsed as an integer, so a binary DXF file fails here, unlike
            // netDxf, which also loads binary DXF.
            while ((code = reader.ReadLine()) != null && (value = reader.ReadLine()) != null)
            {
                Pair pair = new Pair { Code = int.Parse(code.Trim(), CultureInfo.InvariantCulture), Value = value };
                if (pair.Code == 0 && value.Trim() == "EOF")
                    break;
                if (pair.Code == 0)
                    records.Add(new List<Pair>());
                if (records.Count > 0)
                    records[records.Count - 1].Add(pair);
            }

            int version = 0;
            string section = null;
            Block block = null;
            Polyline polyline = null;
            foreach (List<Pair> record in records)
            {
                string type = record[0].Value.Trim();
                switch (type)
                {
                    case "SECTION":
                        section = Str(record, 2);
                        if (section == "HEADER")
                            version = ReadHeader(record);
                        continue;
                    case "ENDSEC":
                        section = null;
                        continue;
                    case "VERTEX":
                        if (polyline != null)
                            polyline.Vertexes.Add(new PolylineVertex(Point(record, 10)));
                        continue;
                    case "SEQEND":
                        polyline = null;
                        continue;
                }
                if (section == "TABLES")
                    ReadTableEntry(type, record);
                else if (section == "BLOCKS" && type == "BLOCK")
                    block = new Block(Str(record, 2));
                else if (section == "BLOCKS" && type == "ENDBLK")
                    doc.Blocks.Add(block);
                else if (section == "BLOCKS" || section == "ENTITIES")
                {
                    EntityObject entity = ReadEntity(type, record);
                    if (entity == null)
                        continue;
                    polyline = entity as Polyline;
                    if (section == "BLOCKS")
                        block.Entities.Add(entity);
                    else
                        doc.AddEntity(entity);
                }
            }
            if (version < (int)DxfVersion.AutoCad2000)
                return null;
            doc.DrawingVariables.AcadVer = (DxfVersion)version;

            // Blocks may be defined after the inserts that use them.
            foreach (KeyValuePair<Insert, string> insert in insertBlockNames)
                insert.Key.Block = doc.Blocks.FirstOrDefault(b => Same(b.Name, insert.Value)) ?? new Block(insert.Value);
            return doc;
        }

        /// <summary>
        /// Returns the version number in $ACADVER (e.g. 1024 for "AC1024"), 0 when absent.
        /// </summary>
        private int ReadHeader(List<Pair> record)
        {
            int version = 0;
            for (int i = 0; i < record.Count - 1; i++)
            {
                if (record[i].Code != 9)
                    continue;
                string value = record[i + 1].Value.Trim();
                if (record[i].Value == "$ACADVER" && value.StartsWith("AC"))
                    int.TryParse(value.Substring(2), out version);
                if (record[i].Value == "$INSUNITS")
                    doc.DrawingVariables.InsUnits = (Units.DrawingUnits)int.Parse(value, CultureInfo.InvariantCulture);
            }
            return version;
        }

        private void ReadTableEntry(string type, List<Pair> record)
        {
            string name = Str(record, 2);
            if (type == "LTYPE" && FindLineType(name) == null)
            {
                LineType lineType = new LineType(name, Str(record, 3) ?? "");
                lineType.Segments.AddRange(record.Where(p => p.Code == 49).Select(p => Num(p.Value)));
                doc.LineTypes.Add(lineType);
            }
            else if (type == "LAYER" && FindLayer(name) == null)
            {
                Layer layer = new Layer(name);
                int? rgb = Has(record, 420) ? (int?)Int(record, 420) : null;
                layer.Color = new AciColor((short)Math.Abs(Int(record, 62)), rgb);
                if (Has(record, 6))
                    layer.LineType = FindLineType(Str(record, 6)) ?? new LineType(Str(record, 6), "");
                doc.Layers.Add(layer);
            }
            else if (type == "VPORT" && Same(name, "*ACTIVE"))
                doc.Viewport.ViewHeight = Num(record, 40);
        }

        private EntityObject ReadEntity(string type, List<Pair> record)
        {
            EntityObject entity;
            switch (type)
            {
                case "LINE":
                    entity = new Line { StartPoint = Point(record, 10), EndPoint = Point(record, 11) };
                    break;
                case "CIRCLE":
                    entity = new Circle { Center = Point(record, 10), Radius = Num(record, 40) };
                    break;
                case "ARC":
                    entity = new Arc { Center = Point(record, 10), Radius = Num(record, 40), StartAngle = Num(record, 50), EndAngle = Num(record, 51) };
                    break;
                case "ELLIPSE":
                    entity = ReadEllipse(record);
                    break;
                case "TEXT":
                    int horizontal = Int(record, 72);
                    int alignment = horizontal >= 3 ? horizontal : horizontal | (Int(record, 73) << 3);
                    entity = new Text
                    {
                        Position = alignment != 0 && Has(record, 11) ? Point(record, 11) : Point(record, 10),
                        Height = Num(record, 40),
                        Value = Str(record, 1),
                        Rotation = Num(record, 50),
                        WidthFactor = Has(record, 41) ? Num(record, 41) : 1,
                        Style = Str(record, 7) ?? "Standard",
                        Alignment = (TextAlignment)alignment
                    };
                    break;
                case "POLYLINE":
                    entity = new Polyline { IsClosed = (Int(record, 70) & 1) != 0 };
                    break;
                case "LWPOLYLINE":
                    LwPolyline lw = new LwPolyline { IsClosed = (Int(record, 70) & 1) != 0 };
                    // Only the 10 and 20 coordinates of each vertex are kept. Bulges (code 42) and
                    // widths are not read, so arc segments come back straight, unlike netDxf,
                    // which keeps the bulge on each vertex.
                    foreach (Pair p in record)
                    {
                        if (p.Code == 10)
                            lw.Vertexes.Add(new LwPolylineVertex(new Vector2(Num(p.Value), 0)));
                        else if (p.Code == 20 && lw.Vertexes.Count > 0)
                            lw.Vertexes.Last().Location = new Vector2(lw.Vertexes.Last().Location.X, Num(p.Value));
                    }
                    entity = lw;
                    break;
                case "INSERT":
                    Insert insert = new Insert(null)
                    {
                        Position = Point(record, 10),
                        Scale = new Vector3(Has(record, 41) ? Num(record, 41) : 1, Has(record, 42) ? Num(record, 42) : 1, Has(record, 43) ? Num(record, 43) : 1),
                        Rotation = Num(record, 50)
                    };
                    insertBlockNames[insert] = Str(record, 2);
                    entity = insert;
                    break;
                case "HATCH":
                    entity = ReadHatch(record);
                    break;
                // Any other entity type, for example MTEXT, POINT or SPLINE, is dropped here,
                // while netDxf reads these into entities.
                default:
                    return null;
            }
            // Layer, line type and line type scale are the only common properties read. The
            // entity's colour (code 62) is not, while netDxf sets it on the entity.
            if (Has(record, 8))
                entity.Layer = FindLayer(Str(record, 8)) ?? new Layer(Str(record, 8));
            if (Has(record, 6))
                entity.LineType = FindLineType(Str(record, 6)) ?? new LineType(Str(record, 6), "");
            if (Has(record, 48))
                entity.LineTypeScale = Num(record, 48);
            return entity;
        }

        /// <summary>
        /// DXF gives the major axis as a vector from the centre, the minor axis as a ratio and the
        /// ends as parameters in radians; they become lengths and angles in degrees.
        /// </summary>
        private static Ellipse ReadEllipse(List<Pair> record)
        {
            Vector3 major = Point(record, 11);
            double majorAxis = 2 * Math.Sqrt(major.X * major.X + major.Y * major.Y + major.Z * major.Z);
            Ellipse ellipse = new Ellipse
            {
                Center = Point(record, 10),
                MajorAxis = majorAxis,
                MinorAxis = majorAxis * Num(record, 40),
                Rotation = Math.Atan2(major.Y, major.X) * 180 / Math.PI,
                Normal = Has(record, 210) ? Point(record, 210) : new Vector3(0, 0, 1)
            };
            double start = Num(record, 41), end = Has(record, 42) ? Num(record, 42) : 2 * Math.PI;
            if (Math.Abs(end - start - 2 * Math.PI) > 1e-9)
            {
                ellipse.StartAngle = EllipseAngle(ellipse, start);
                ellipse.EndAngle = EllipseAngle(ellipse, end);
            }
            return ellipse;
        }

        private static double EllipseAngle(Ellipse ellipse, double parameter)
        {
            double a = Math.Atan2(ellipse.MinorAxis * Math.Sin(parameter), ellipse.MajorAxis * Math.Cos(parameter)) * 180 / Math.PI;
            return a < 0 ? a + 360 : a;
        }

        /// <summary>
        /// Reads the boundary paths and pattern lines in the order DXF writes them; only line
        /// and arc edges and polyline paths are known.
        /// </summary>
        private static Hatch ReadHatch(List<Pair> record)
        {
            int i = 0;
            Func<int, string> next = code =>
            {
                while (record[i].Code != code)
                    i++;
                return record[i++].Value;
            };
            Func<int, double> nextNum = code => Num(next(code));
            Func<int, int> nextInt = code => (int)Num(next(code));

            HatchPattern pattern = new HatchPattern(next(2), "");
            List<HatchBoundaryPath> paths = new List<HatchBoundaryPath>();
            int pathCount = nextInt(91);
            for (int p = 0; p < pathCount; p++)
            {
                HatchBoundaryPath path = new HatchBoundaryPath();
                if ((nextInt(92) & 2) != 0)
                {
                    nextInt(72);
                    HatchBoundaryPath.Polyline polyline = new HatchBoundaryPath.Polyline { IsClosed = nextInt(73) != 0 };
                    int vertexCount = nextInt(93);
                    for (int v = 0; v < vertexCount; v++)
                    {
                        double x = nextNum(10), y = nextNum(20);
                        polyline.Vertexes.Add(new Vector3(x, y, record[i].Code == 42 ? Num(record[i++].Value) : 0));
                    }
                    path.Edges.Add(polyline);
                }
                else
                {
                    int edgeCount = nextInt(93);
                    for (int e = 0; e < edgeCount; e++)
                    {
                        int edgeType = nextInt(72);
                        if (edgeType == 1)
                            path.Edges.Add(new HatchBoundaryPath.Line { Start = new Vector2(nextNum(10), nextNum(20)), End = new Vector2(nextNum(11), nextNum(21)) });
                        else if (edgeType == 2)
                            path.Edges.Add(new HatchBoundaryPath.Arc
                            {
                                Center = new Vector2(nextNum(10), nextNum(20)),
                                Radius = nextNum(40),
                                StartAngle = nextNum(50),
                                EndAngle = nextNum(51),
                                IsCounterclockwise = nextInt(73) != 0
                            });
                        else
                            throw new NotSupportedException("Hatch edge type " + edgeType + " is not read.");
                    }
                }
                paths.Add(path);
            }
            if (record.FindIndex(i, r => r.Code == 78) >= 0)
            {
                int lineCount = nextInt(78);
                for (int l = 0; l < lineCount; l++)
                {
                    HatchPatternLineDefinition line = new HatchPatternLineDefinition
                    {
                        Angle = nextNum(53),
                        Origin = new Vector2(nextNum(43), nextNum(44)),
                        Delta = new Vector2(nextNum(45), nextNum(46))
                    };
                    int dashCount = nextInt(79);
                    for (int d = 0; d < dashCount; d++)
                        line.DashPattern.Add(nextNum(49));
                    pattern.LineDefinitions.Add(line);
                }
            }
            return new Hatch(pattern, paths, false);
        }

        private Layer FindLayer(string name)
        {
            return doc.Layers.FirstOrDefault(l => Same(l.Name, name));
        }

        private LineType FindLineType(string name)
        {
            return doc.LineTypes.FirstOrDefault(l => Same(l.Name, name));
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static bool Has(List<Pair> record, int code)
        {
            return record.Any(p => p.Code == code);
        }

        private static string Str(List<Pair> record, int code)
        {
            return record.Where(p => p.Code == code).Select(p => p.Value).FirstOrDefault();
        }

        private static double Num(List<Pair> record, int code)
        {
            string value = Str(record, code);
            return value == null ? 0 : Num(value);
        }

        private static int Int(List<Pair> record, int code)
        {
            return (int)Num(record, code);
        }

        private static double Num(string value)
        {
            return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static Vector3 Point(List<Pair> record, int code)
        {
            return new Vector3(Num(record, code), Num(record, code + 10), Num(record, code + 20));
        }
    }
}
