/*
 * Models the pieces of a 2D outline: a base class that holds only a name, and line, arc and circle
 * subclasses that each compute their own length and copy themselves with Clone.
 */
using System;

namespace VeldeVo
{
    /// <summary>
    /// One piece of a Shape2D outline: a line, an arc or a full circle. Angles are in radians.
    /// </summary>
    public class clsShapeSegment
    {
        public string Name { get; set; }
    }

    public class clsShapeSegmentLine : clsShapeSegment
    {
        /// <summary>
        /// Leaves both points null until they are set, so GetLength and AsVector need them assigned
        /// first.
        /// </summary>
        public clsShapeSegmentLine()
        {
        }

        public clsShapeSegmentLine(string sName, Point2D oStartPoint, Point2D oEndPoint)
        {
            Name = sName;
            StartPoint = oStartPoint;
            EndPoint = oEndPoint;
        }

        public Point2D StartPoint { get; set; }
        public Point2D EndPoint { get; set; }

        public double GetLength()
        {
            return StartPoint.distanceTo(EndPoint);
        }

        public Vector2D AsVector()
        {
            return new Vector2D(StartPoint, EndPoint);
        }

        /// <summary>
        /// Calls Clone on both points rather than passing the same references to the copy.
        /// </summary>
        public clsShapeSegmentLine Clone()
        {
            return new clsShapeSegmentLine(Name, StartPoint.Clone(), EndPoint.Clone());
        }
    }

    public class clsShapeSegmentArc : clsShapeSegment
    {
        public clsShapeSegmentArc()
        {
        }

        public clsShapeSegmentArc(string sName, Point2D oCenterPoint, double dRadius, double dStartAngle, double dEndAngle)
        {
            Name = sName;
            CenterPoint = oCenterPoint;
            Radius = dRadius;
            StartAngle = dStartAngle;
            EndAngle = dEndAngle;
        }

        public Point2D CenterPoint { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double SmoothnessFactor { get; set; } = 1.0;

        /// <summary>
        /// Angle span times radius: from 0 to π/2 with radius 2 gives π. Abs lets the angles run
        /// either way, and a span beyond 2π is not reduced.
        /// </summary>
        public double GetLength()
        {
            return Math.Abs(EndAngle - StartAngle) * Radius;
        }

        public clsShapeSegmentArc Clone()
        {
            // SmoothnessFactor is not a constructor parameter, so the initializer copies it;
            // without that the clone would fall back to 1.0.
            return new clsShapeSegmentArc(Name, CenterPoint.Clone(), Radius, StartAngle, EndAngle) { SmoothnessFactor = SmoothnessFactor };
        }
    }

    public class clsShapeSegmentCircle : clsShapeSegment
    {
        public clsShapeSegmentCircle()
        {
        }

        public clsShapeSegmentCircle(string sName, Point2D oCenterPoint, double dRadius)
        {
            Name = sName;
            CenterPoint = oCenterPoint;
            Radius = dRadius;
        }

        public Point2D CenterPoint { get; set; }
        public double Radius { get; set; }
        public double SmoothnessFactor { get; set; } = 1.0;

        /// <summary>
        /// Full circumference: radius 1 gives about 6.283.
        /// </summary>
        public double GetLength()
        {
            return 2 * Math.PI * Radius;
        }

        /// <summary>
        /// Copies SmoothnessFactor the same way as the arc's Clone.
        /// </summary>
        public clsShapeSegmentCircle Clone()
        {
            return new clsShapeSegmentCircle(Name, CenterPoint.Clone(), Radius) { SmoothnessFactor = SmoothnessFactor };
        }
    }
}
