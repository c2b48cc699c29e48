
/*
 * Holds an ellipse or elliptical arc as plain get/set properties: center, major and minor axis,
 * rotation, start and end angles, a 3D normal and a full-ellipse flag. Translate is the only base
 * member overridden here.
 */
namespace VeldeVo
{
  public class DrawingEllipse: DrawingPrimitiveBase
    {
        Point2D _oCenterPoint;
        double _oMajorAxis;
        double _oMinorAxis;
        double p_dRotation;
        double p_dStartAngle;
        double p_dEndAngle;
        Vector3D p_dNormal;
        /// <summary>
        /// Set independently of StartAngle and EndAngle; nothing in this class keeps the two
        /// consistent.
        /// </summary>
        bool p_dIsFullEllipse;

        public Point2D CenterPoint
        {
            get { return _oCenterPoint; }
            set { _oCenterPoint = value; }
        }
        public double MajorAxis
        {
            get { return _oMajorAxis; }
            set { _oMajorAxis = value; }
        }
        public double MinorAxis
        {
            get { return _oMinorAxis; }
            set { _oMinorAxis = value; }
        }
        public double Rotation
        {
            get { return p_dRotation; }
            set { p_dRotation = value; }
        }
        public double StartAngle
        {
            get { return p_dStartAngle; }
            set { p_dStartAngle = value; }
        }
        public double EndAngle
        {
            get { return p_dEndAngle; }
            set { p_dEndAngle = value; }
        }
        public Vector3D Normal
        {
            get { return p_dNormal; }
            set { p_dNormal = value; }
        }
        public bool IsFullEllipse
        {
            get { return p_dIsFullEllipse; }
            set { p_dIsFullEllipse = value; }
        }
       



        /// <summary>
        /// Moves only the center; the axes, angles, rotation and normal describe the shape relative
        /// to it and stay unchanged.
        /// </summary>
        public override void Translate(Vector2D translation)
        {
            this.CenterPoint = this.CenterPoint + translation;
        }

    }
}
