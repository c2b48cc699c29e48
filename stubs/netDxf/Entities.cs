// Small working replacement for the netDxf library, written from its callers in this project
// (024 SolriTia.CADTools, 021 Tekla extension): the drawing entities. Angles are in degrees.
using System;
using System.Collections.Generic;
using netDxf.Tables;

namespace netDxf.Entities
{
    public abstract class EntityObject
    {
        public Layer Layer { get; set; } = new Layer("0");
        /// <summary>
        /// LineType starts null in this stub, while netDxf starts each entity on the ByLayer line
        /// type.
        /// </summary>
        public LineType LineType { get; set; }
        public double LineTypeScale { get; set; } = 1;
    }

    public class Line : EntityObject
    {
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
    }

    public class Circle : EntityObject
    {
        public Vector3 Center { get; set; }
        public double Radius { get; set; }
    }

    public class Arc : EntityObject
    {
        public Vector3 Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
    }

    /// <summary>
    /// Axes are full lengths; Rotation turns the major axis from the X axis.
    /// </summary>
    public class Ellipse : EntityObject
    {
        public Vector3 Center { get; set; }
        public double MajorAxis { get; set; }
        public double MinorAxis { get; set; }
        public double Rotation { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 360;
        public Vector3 Normal { get; set; } = new Vector3(0, 0, 1);
        public bool IsFullEllipse { get { return Math.Abs(EndAngle - StartAngle) % 360 < 1e-9; } }
    }

    /// <summary>
    /// The value holds the DXF horizontal justification (code 72) in its low three bits and the
    /// vertical one (code 73) above them.
    /// </summary>
    public enum TextAlignment
    {
        BaselineLeft = 0, BaselineCenter = 1, BaselineRight = 2, Aligned = 3, Middle = 4, Fit = 5,
        BottomLeft = 8, BottomCenter = 9, BottomRight = 10,
        MiddleLeft = 16, MiddleCenter = 17, MiddleRight = 18,
        TopLeft = 24, TopCenter = 25, TopRight = 26
    }

    public class Text : EntityObject
    {
        public Vector3 Position { get; set; }
        public double Height { get; set; } = 1;
        public double Rotation { get; set; }
        public string Value { get; set; }
        public TextAlignment Alignment { get; set; }
        public double WidthFactor { get; set; } = 1;
        /// <summary>
        /// A plain style name here; netDxf holds a TextStyle object, with the Standard style by
        /// default.
        /// </summary>
        public string Style { get; set; } = "Standard";
    }

    public class PolylineVertex
    {
        public PolylineVertex(Vector3 location) { Location = location; }
        public Vector3 Location { get; set; }
    }

    public class Polyline : EntityObject
    {
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
        public bool IsClosed { get; set; }
    }

    public class LwPolylineVertex
    {
        public LwPolylineVertex(Vector2 location) { Location = location; }
        public Vector2 Location { get; set; }
    }

    public class LwPolyline : EntityObject
    {
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
        public bool IsClosed { get; set; }
    }

    public class Insert : EntityObject
    {
        public Insert(Blocks.Block block) { Block = block; }

        public Blocks.Block Block { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);
        public double Rotation { get; set; }
    }
}
