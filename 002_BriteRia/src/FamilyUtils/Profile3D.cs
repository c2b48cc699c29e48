/*
 * Places a Profile2D on a plane in model space, given by a unit normal and an origin, and turns it
 * into a closed Revit CurveArray. GetTransform builds a frame whose Z axis is the normal.
 * CreateRevitCurveArray first expands each filleted vertex into three points, then walks the
 * expanded list, emitting an arc for each fillet and a line for each other edge. Each point is
 * transformed and then converted to internal units.
 */
namespace FamilyUtils
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using RevitUtils;
    using Autodesk.Revit.DB;

    public class Profile3D : ICloneable
    {
        public XYZ Normal { get; set; }
        public XYZ Origin { get; set; }

        /// <summary>
        /// The same Profile2D instance is shared with every clone, so changes to its points appear
        /// in all of them.
        /// </summary>
        private Profile2D _profile2D;

        public Profile3D(Profile2D profile2D, XYZ normal, XYZ origin)
        {
            _profile2D = profile2D;
            Normal = normal.Normalize();
            Origin = origin;
        }

        public object Clone()
        {
            // Normal and Origin are copied into new XYZ objects, but _profile2D still refers to
            // the shared outline.
            var clone = this.MemberwiseClone() as Profile3D;
            clone.Normal = new XYZ(this.Normal.X, this.Normal.Y, this.Normal.Z);
            clone.Origin = new XYZ(this.Origin.X, this.Origin.Y, this.Origin.Z);
            return clone;
        }

        public void MoveAlongNormal(double dist)
        {
            Origin = Origin.Add(Normal.Multiply(dist));
        }

        private XYZ ToInternalPoint(UV uv, Transform transform, Units.UnitType units)
        {
            // The transform is applied before unit conversion, so Origin has to be in the same
            // units as the profile points, not in internal units.
            var res = transform.OfPoint(new XYZ(uv.U, uv.V, 0));
            return new XYZ(Units.ToInternalUnits(res.X, units), Units.ToInternalUnits(res.Y, units), Units.ToInternalUnits(res.Z, units));
        }

        public CurveArray CreateRevitCurveArray(Units.UnitType units)
        {
            var curveArray = new CurveArray();

            var transform = GetTransform();

            var newPoints = new List<UV>();
            // True only at the first tangent point of a fillet triple, which marks where an arc
            // starts.
            var isFillet = new List<bool>(); // isArc

            for (int i = 0, n = _profile2D.Points2d.Count; i < n; i++)
            {
                // A missing radius entry is treated as a sharp corner.
                var r = (i < _profile2D.Fillets.Count) ? _profile2D.Fillets[i] : 0; // radius

                if (r > float.Epsilon)
                {
                    var a = _profile2D.Points2d[(i - 1 + n) % n];
                    var p = _profile2D.Points2d[i];
                    var b = _profile2D.Points2d[(i + 1) % n];

                    // Half the corner angle gives the tangent distance r/tan and the
                    // vertex-to-centre distance r/sin. For a right angle with r = 1: half = 45°,
                    // each tangent point is 1 from the corner, and the centre is √2 away along the
                    // bisector.
                    var angle = (a - p).AngleTo(b - p) / 2;
                    var tangDist = r / Math.Tan(angle);
                    var hypo = r / Math.Sin(angle);

                    var t0 = p + (a - p).Normalize() * tangDist;
                    var t1 = p + (b - p).Normalize() * tangDist;

                    // The sum of the two edge vectors points along the corner bisector. The arc
                    // midpoint lies r from the centre toward the corner, about 0.414 from it in
                    // the right-angle example.
                    var center = p + (t0 - p + (t1 - p)).Normalize() * hypo;
                    var middle = center + (p - center).Normalize() * r;

                    newPoints.Add(t0);
                    newPoints.Add(middle);
                    newPoints.Add(t1);

                    isFillet.Add(true);
                    isFillet.Add(false);
                    isFillet.Add(false);
                }
                else
                {
                    newPoints.Add(_profile2D.Points2d[i]);
                    isFillet.Add(false);
                }
            }

            var pC = newPoints.Count;
            // i advances by a varying step, so the loop is controlled in its body rather than its
            // header.
            for (int i = 0; i < pC;)
            {
                if (isFillet[i])
                {
                    var c0 = ToInternalPoint(newPoints[i], transform, units);
                    var c1 = ToInternalPoint(newPoints[(i + 1) % pC], transform, units);
                    var c2 = ToInternalPoint(newPoints[(i + 2) % pC], transform, units);

                    // The arc runs from t0 to t1 and passes through the midpoint.
                    var curve = Arc.Create(c0, c2, c1);
                    curveArray.Append(curve);
                    // Skips the midpoint so that the next segment starts at t1 and joins the
                    // following vertex.
                    i += 2;
                }
                else
                {
                    var c0 = ToInternalPoint(newPoints[i], transform, units);
                    // The modulo joins the last point back to the first, which closes the outline.
                    var c1 = ToInternalPoint(newPoints[(i + 1) % pC], transform, units);
                    var curve = Line.CreateBound(c0, c1);
                    curveArray.Append(curve);

                    i++;
                }
            }

            return curveArray;
        }

        /// <summary>
        /// Supports only normals along the six Cartesian axis directions and throws for any other
        /// normal.
        /// </summary>
        private Transform GetTransform()
        {
            var res = Transform.Identity;

            XYZ bX = null;
            var z = this.Normal;

            if (z.IsAlmostEqualTo(XYZ.BasisZ))
            {
                bX = XYZ.BasisX;
            }
            else if (z.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
            {
                bX = XYZ.BasisX.Negate();
            }
            else if (z.IsAlmostEqualTo(XYZ.BasisY))
            {
                bX = XYZ.BasisX.Negate();
            }
            else if (z.IsAlmostEqualTo(XYZ.BasisY.Negate()))
            {
                bX = XYZ.BasisX;
            }
            else if (z.IsAlmostEqualTo(XYZ.BasisX))
            {
                bX = XYZ.BasisY;
            }
            else if (z.IsAlmostEqualTo(XYZ.BasisX.Negate()))
            {
                bX = XYZ.BasisY.Negate();
            }
            else
            {
                throw new System.Exception("Not implemented. Normal" + Normal.ToString() + " is not coincident to Cartesian CS axe.");
            }

            // Y = Z × X makes the frame right-handed. V maps to +Y for ±Z normals and to +Z for
            // the four horizontal normals; for example, normal +Y gives U → -X and V → +Z.
            var bY = z.CrossProduct(bX);

            res.BasisX = bX;
            res.BasisY = bY;
            res.BasisZ = z;
            res.Origin = this.Origin;

            return res;
        }
    }
}
