/*
 * Holds one family of parallel hatch lines: angle, origin, delta and optional dash lengths. The
 * constructor sets angle 0 and origin (0, 0) but leaves Delta and DashPattern null.
 */
using System;
using System.Collections.Generic;

namespace VeldeVo.Drawing
{
    public class DrawingHatchPatternLineDefinition
    {
        public DrawingHatchPatternLineDefinition()
        {
            this.Angle = 0;
            this.Origin = new Vector2D(0, 0);
        }

        public double Angle { get; set; }

        public List<Double> DashPattern { get; set; }

        /// <summary>
        /// Sums the absolute dash values, so {10, -10} gives 20; a null list gives 0.
        /// </summary>
        public double DashPatternLength()
        {
            double patternLen = 0;
            if (DashPattern != null)
            {
                DashPattern.ForEach(x => patternLen += Math.Abs(x));
            }
            return patternLen;
        }

        public Vector2D Delta { get; set; }

        public Vector2D Origin { get; set; }
    }
}
