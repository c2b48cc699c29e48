/*
 * Places a DrawingBlock with an insertion point, a rotation and a scale, and reports its bounds by
 * combining the extents of the inherited Children entries. Each Get method passes scaleFactor down
 * unchanged and returns 0.0 when Children is null.
 */
using System;
using System.Windows;

namespace VeldeVo.Drawing {
    public class DrawingBlockReference : DrawingPrimitiveBase {
        public DrawingBlockReference() {
            // Defaults to unit scale, so a new reference starts unscaled.
            Scale = new Vector2D(1, 1);
        }

        public DrawingBlockReference(DrawingBlock block)
            : this() {
            Block = block;
        }

        public Point2D InsertionPoint {
            get;
            set;
        }

        public double Rotation {
            get;
            set;
        }

        public DrawingBlock Block {
            get;
            set;
        }

        public Vector2D Scale {
            get;
            set;
        }

        public override double GetMaxX(double scaleFactor) {
            // Starts below any expected coordinate, so an empty Children returns the -1E7 sentinel
            // itself. For children whose max X values are 3 and 5, the result is 5.
            double max = -1E7;

            if (Children == null) {
                return 0.0;
            }

            foreach (var entity in Children.Values) {
                max = Math.Max(max, entity.GetMaxX(scaleFactor));
            }

            return max;
        }

        public override double GetMaxY(double scaleFactor) {
            double max = -1E7;

            if (Children == null) {
                return 0.0;
            }

            foreach (var entity in Children.Values) {
                max = Math.Max(max, entity.GetMaxY(scaleFactor));
            }

            return max;
        }

        public override double GetMinX(double scaleFactor) {
            // Mirrors the max case: it starts at 1E7, and that value is returned when Children is
            // empty.
            double min = 1E7;

            if (Children == null) {
                return 0.0;
            }

            foreach (var entity in Children.Values) {
                min = Math.Min(min, entity.GetMinX(scaleFactor));
            }

            return min;
        }

        public override double GetMinY(double scaleFactor) {
            double min = 1E7;

            if (Children == null) {
                return 0.0;
            }

            foreach (var entity in Children.Values) {
                min = Math.Min(min, entity.GetMinY(scaleFactor));
            }

            return min;
        }
    }
}
