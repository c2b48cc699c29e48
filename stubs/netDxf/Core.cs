// Small working replacement for the netDxf library, written from its callers in this project
// (024 SolriTia.CADTools, 021 Tekla extension): vectors, colours, header values, tables and blocks.
using System.Collections.Generic;
using System.Drawing;
using netDxf.Entities;

namespace netDxf
{
    public struct Vector2
    {
        public Vector2(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Vector3
    {
        public Vector3(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /// <summary>
    /// A DXF colour: the AutoCAD colour index (code 62) and, when known, the true colour (code 420).
    /// </summary>
    public class AciColor
    {
        private static readonly Color[] StandardColors = { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White };

        /// <summary>
        /// Index 1..7 of the nearest standard colour; black and white both map to 7.
        /// </summary>
        public AciColor(Color color)
        {
            Rgb = color.ToArgb() & 0xFFFFFF;
            int best = int.MaxValue;
            for (int i = 0; i < StandardColors.Length; i++)
            {
                Color c = StandardColors[i];
                int d = Distance(color, c);
                if (i == 6)
                    d = System.Math.Min(d, Distance(color, Color.Black));
                if (d < best)
                {
                    best = d;
                    Index = (short)(i + 1);
                }
            }
        }

        internal AciColor(short index, int? rgb) { Index = index; Rgb = rgb; }

        internal short Index { get; }
        internal int? Rgb { get; }

        private static int Distance(Color a, Color b)
        {
            return (a.R - b.R) * (a.R - b.R) + (a.G - b.G) * (a.G - b.G) + (a.B - b.B) * (a.B - b.B);
        }
    }
}

namespace netDxf.Header
{
    /// <summary>
    /// The value is the number in the $ACADVER string, e.g. AutoCad2010 is written "AC1024".
    /// </summary>
    public enum DxfVersion { AutoCad2000 = 1015, AutoCad2010 = 1024 }

    public class HeaderVariables
    {
        public DxfVersion AcadVer { get; set; } = DxfVersion.AutoCad2000;
        public Units.DrawingUnits InsUnits { get; set; }
    }
}

namespace netDxf.Units
{
    /// <summary>
    /// The value is the $INSUNITS code.
    /// </summary>
    public enum DrawingUnits { Unitless = 0, Millimeters = 4 }
}

namespace netDxf.Tables
{
    public class LineType
    {
        public LineType(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Dash lengths: positive is a dash, negative a gap.
        /// </summary>
        public List<double> Segments { get; } = new List<double>();
    }

    public class Layer
    {
        public Layer(string name) { Name = name; }

        public string Name { get; set; }
        public AciColor Color { get; set; }
        public LineType LineType { get; set; }
    }

    /// <summary>
    /// The active viewport (*ACTIVE in the VPORT table).
    /// </summary>
    public class VPort
    {
        public double ViewHeight { get; set; }
    }
}

namespace netDxf.Blocks
{
    public class Block
    {
        public Block(string name) { Name = name; }

        public string Name { get; set; }
        public List<EntityObject> Entities { get; } = new List<EntityObject>();
    }
}

namespace netDxf.Collections
{
    public class BlockRecords : List<Blocks.Block> { }
}
