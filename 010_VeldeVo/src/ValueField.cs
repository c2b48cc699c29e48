using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldeVo
{
    /// <summary>
    /// Class for value display and storing in the xxRawData-files. The structure is used to analyze
    /// the input string and recognize, if it's pure numeric (then Unit=NULL) or followed with a Unit.
    /// The property dVAlue contains the numeric part of the string while dBaseValue the complete
    /// as, for example "1500 mm" will be analyzed as: dValue=1500, Unit=mm, dBaseValue = dValue * dUnitFactors
    /// 
    /// </summary>
    public class clsValueField
    {
        #region The stuff for the string stuff
        /// <summary>
        /// Signs and spaces are not listed, so they end the number part. The comma is kept, and
        /// conversion is left to StringToDouble.
        /// </summary>
        private const string sNumberCharacters = "0123456789,.";
        #endregion

        #region Basic Constructors
        public clsValueField()
        {

        }
        public clsValueField(double dBaseValue)
        {
            BaseValue = dBaseValue;
        }
        /// <summary>
        /// An unknown unit name throws KeyNotFoundException. Value stays 0; only BaseValue is set.
        /// </summary>
        public clsValueField(double dBaseValue, string sUnitName)
        {
            BaseValue = dBaseValue;
            Unit = clsUnit.Units[sUnitName];
        }
        public clsValueField(string sTextExpression)
        {
            SetValue(sTextExpression);
        }
        #endregion

        #region Properties
        public clsUnit Unit { get; set; }
        public double Value { get; set; }
        public double BaseValue { get; set; }
        public string TextValue { get; set; }
        public bool IsNumeric { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Passes no unit-less unit, so a plain number gets BaseValue = Value.
        /// </summary>
        public void SetValue(string sText)
        {
            clsValueField oValueField = ParseValue(sText, null);

            Value = oValueField.Value;
            BaseValue = oValueField.BaseValue;
            Unit = oValueField.Unit;
            TextValue = oValueField.TextValue;
            IsNumeric = oValueField.IsNumeric;

            oValueField = null;
        }
        /// <summary>
        /// sText must be non-null and non-empty after trimming, since Substring(0, 1) needs at
        /// least one character. A recognised unit takes precedence over oUnitLessValueUnit.
        /// </summary>
        public static clsValueField ParseValue(string sText, clsUnit oUnitLessValueUnit)
        {
            // Index of the last character of the number part; -1 means there is no number part.
            int nStringEndsAt = 0;

            sText = sText.Trim();


            for (long i = 0; i < sText.Length; i++)
            {
                string sCharacter = sText.Substring((int)i, 1);

                if (sNumberCharacters.Contains(sCharacter))
                {
                    nStringEndsAt = (int)i;
                }
                else
                {
                    // An 'e' followed by a number character is treated as an exponent, so "2.5e3m"
                    // splits into "2.5e3" and "m". With "5em" the scan stops before the 'e' and
                    // "em" becomes the unit name.
                    if (sCharacter.ToLower() == "e")
                    {
                        if (i < sText.Length - 1)
                        {
                            string sNextCharacter = sText.Substring((int)i + 1, 1);
                            if (sNumberCharacters.Contains(sNextCharacter))
                                continue;
                            else
                            {
                                nStringEndsAt = (int)i - 1;
                                break;
                            }
                        }
                        else
                            continue;
                    }
                    // A leading sign or letter stops the scan at index 0 with end -1. The whole
                    // text then becomes the unit name, and the number part is empty.
                    nStringEndsAt = (int)i - 1;
                    break;
                }
            }
            clsValueField oValueField = new clsValueField();
            oValueField.TextValue = sText;

            clsUnit oUnit = null;

            // Text after the number, with surrounding spaces trimmed, is the unit name. "1500 mm"
            // gives "mm".
            if (sText.Length > nStringEndsAt + 1)
            {
                string sUnitName = sText.Substring(nStringEndsAt + 1).Trim();

                // Any lookup failure, including an unknown name, leaves the unit null. The number
                // part is still parsed.
                try
                {
                    oUnit = clsUnit.Units[sUnitName];
                }
                catch (Exception oEx) { }
            }
            oValueField.Unit = oUnit;

            oValueField.Value = clsStringNumberParser.StringToDouble(sText.Substring(0, nStringEndsAt + 1));

            // A non-numeric result returns early, with BaseValue left at 0 but any recognised unit
            // kept.
            if (double.IsNaN(oValueField.Value))
            {
                oValueField.IsNumeric = false;
                return oValueField;
            }

            oValueField.IsNumeric = true;
            if (oUnit == null)
            {
                if (oUnitLessValueUnit == null)
                    oValueField.BaseValue = oValueField.Value;
                else
                    oValueField.BaseValue = oValueField.Value * oUnitLessValueUnit.Factor;
            }
            else
            {
                // Only Factor is applied. "1500 mm" with a factor of 0.001 gives BaseValue 1.5.
                oValueField.BaseValue = oValueField.Value * oUnit.Factor;
            }

            return oValueField;
        }
        #endregion
    }



    public class clsVertexLineSegment
    {
        public clsVertexLineSegment() { }
        public clsVertexLineSegment(clsVertex2D oStartVertex, clsVertex2D oEndVertex)
        {
            StartVertex = oStartVertex;
            EndVertex = oEndVertex;
        }

        public clsVertex2D StartVertex { get; set; }
        public clsVertex2D EndVertex { get; set; }

        /// <summary>
        /// Null until assigned. Because this is a SortedList, a repeated key throws
        /// ArgumentException.
        /// </summary>
        public SortedList<double, clsVertex2D> CutPoints { get; set; }

        /// <summary>
        /// Flag whether the line segment is common between two adjoining sheet metals
        /// </summary>
        public bool IsCommonSegment { get; set; }

        /// <summary>
        /// Index to identify the VertexLineSegment within a hull
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Flag to indicate, whether the direction is from lowest vertex index to highest vertex index for this vertex line segment
        /// </summary>
        public bool IsDirectionOk { get; set; }

        /// <summary>
        /// Calculate the length of the line segment
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            return StartVertex.Point.distanceTo(EndVertex.Point);
        }

        /// <summary>
        /// Determines the normal vector at the given position on the line segment
        /// </summary>
        /// <param name="dPosition"></param>
        /// <returns></returns>
        public Vector2D GetNormalAtPosition(double dPosition)
        {
            Vector2D start = StartVertex.Normal;
            Vector2D end = EndVertex.Normal;
            double dLength = Length();
            double x = start.i + (end.i - start.i) / dLength * dPosition;
            double y = start.j + (end.j - start.j) / dLength * dPosition;

            return new Vector2D(x, y, true);
        }

        /// <summary>
        /// Returns the cutpoint between the current and the given vertex line segment
        /// </summary>
        /// <param name="oLine"></param>
        /// <returns></returns>
        public Point2D getIntersectionWith(clsVertexLineSegment oLine)
        {
            // Tolerance on the segment parameters, so hits at the endpoints still count despite
            // rounding.
            const double fEpsilon = 1e-07;
            double dP0_X = StartVertex.Point.m_x;
            double dP0_Y = StartVertex.Point.m_y;
            double dP1_X = EndVertex.Point.m_x;
            double dP1_Y = EndVertex.Point.m_y;
            double dP2_X = oLine.StartVertex.Point.m_x;
            double dP2_Y = oLine.StartVertex.Point.m_y;
            double dP3_X = oLine.EndVertex.Point.m_x;
            double dP3_Y = oLine.EndVertex.Point.m_y;

            double denom = (dP3_Y - dP2_Y) * (dP1_X - dP0_X) - (dP3_X - dP2_X) * (dP1_Y - dP0_Y);
            double dAlpha = (dP3_X - dP2_X) * (dP0_Y - dP2_Y) - (dP3_Y - dP2_Y) * (dP0_X - dP2_X);
            double dBeta = (dP1_X - dP0_X) * (dP0_Y - dP2_Y) - (dP1_Y - dP0_Y) * (dP0_X - dP2_X);

            // Zero means the segments are parallel, collinear or degenerate. Overlapping collinear
            // segments also return null.
            if (denom == 0.0) return null;
            double dPositionAtCurrentLine = dAlpha / denom;
            double dPositionAtFollowingLine = dBeta / denom;

            if (dPositionAtCurrentLine >= -1 * fEpsilon && dPositionAtCurrentLine <= 1.0 + fEpsilon)
            {
                if (dPositionAtFollowingLine >= -1 * fEpsilon && dPositionAtFollowingLine <= 1.0 + fEpsilon)
                {
                    // The point is taken on this segment. For (0,0)-(2,0) against (1,-1)-(1,1):
                    // denom = 4, both parameters are 0.5, giving (1,0).
                    double dReturnX = dP0_X + dPositionAtCurrentLine * (dP1_X - dP0_X);
                    double dReturnY = dP0_Y + dPositionAtCurrentLine * (dP1_Y - dP0_Y);
                    return new Point2D(dReturnX, dReturnY);
                }
                else return null;
            }
            else return null;
        }
    }
}
