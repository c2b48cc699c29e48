/*
 * Represents a text item whose bounding box is measured with WPF text layout. SetNonScaledSize
 * measures the text at font size 1; it runs whenever Text is set and again before each box
 * calculation, and the result is multiplied by FontSize. GetTextBoundingBox then places the box
 * around InsertionPoint according to the horizontal and vertical alignment and YAxisUp. Each of
 * the four bound overrides builds a fresh box and returns one of its corner coordinates.
 */
using System;
using System.Windows.Media;

namespace VeldeVo
{
    public class DrawingText : DrawingPrimitiveBase
    {
        /// <summary>
        /// Text size measured at em size 1, so multiplying by FontSize gives the size at that font
        /// size.
        /// </summary>
        public double NonScaledWidth { get; set; }
        public double NonScaledHeight { get; set; }

        /// <summary>
        /// Sets the actual text to be displayed
        /// </summary>
        private String p_sText;
        public String Text
        {
            get { return p_sText; }
            set
            {
                p_sText = value;
                // Remeasuring here keeps the non-scaled size in step with the text; FontFamily and
                // FontStyle changes are picked up only at the next measure.
                SetNonScaledSize();
            }
        }

        /// <summary>
        /// The alignment position for the text, modified by the alignment settings
        /// </summary>
        public Point2D InsertionPoint { get; set; }

        /// <summary>
        /// Sets the common font family for a block of text
        /// </summary>
        public String FontFamily { get; set; }

        private double _fontSize = 12.0;
        /// <summary>
        /// Sets the common font size for a section of text - overrides formatting in Text.  Use MTextCharHeight though typically.
        /// </summary>
        public double FontSize { get { return _fontSize; } set { _fontSize = value; } }

        public double AcadWidthFactor { get; set; } = 1;

        /// <summary>
        /// Empty override, so Rotate leaves the text unchanged.
        /// </summary>
        public override void Rotate(double angle, Point2D bypoint)
        {
        }

        public enum HorizontalTextAlignments
        {
            Left,
            Center,
            Right
        }

        public enum VerticalTextAlignments
        {
            Top,
            Center,
            Bottom
        }

        public enum FontStyles
        {
            Normal,
            Italic,
            Oblique,
            Bold
        }
        public double RotationAngle { get; set; }

        public double RotateAroundWidthFactor { get; set; }

        public double RotateAroundHeightFactor { get; set; }
        public HorizontalTextAlignments HorizontalTextAlignment { get; set; }
        public VerticalTextAlignments VerticalTextAlignment { get; set; }
        public bool YAxisUp { get; set; }
        public bool IsHeightInModelUnits { get; set; }
        public FontStyles FontStyle { get; set; }

        public DrawingText() { FontFamily = "Arial"; FontStyle = FontStyles.Normal; }

        private clsBoundingBox2D GetTextBoundingBox(double dScaleFactor)
        {
            // Remeasured on every call so the box reflects the current text, font family and
            // style.
            this.SetNonScaledSize();

            // Model-unit heights ignore the caller's scale factor, so the box keeps the same size
            // at any zoom.
            if (IsHeightInModelUnits)
                dScaleFactor = 1.0;

            // NonScaledWidth 2, NonScaledHeight 1.2 and FontSize 10 give a 20 by 12 box before
            // scaling.
            double dTextWidth = NonScaledWidth * FontSize;
            double dTextHeight = NonScaledHeight * FontSize;

            // Calculate how the text is justified and where that makes its BaseAlignment ends up
            double dLeftToAlignment = InsertionPoint.x;
            switch (HorizontalTextAlignment)
            {
                case HorizontalTextAlignments.Center:
                    // With insertion x 100, width 20 and scale 2, Center moves the left edge to
                    // 100 - 20/2/2 = 95.
                    dLeftToAlignment -= (dTextWidth / 2.0) / dScaleFactor;
                    break;
                case HorizontalTextAlignments.Right:
                    dLeftToAlignment -= (dTextWidth / dScaleFactor);
                    break;
                case HorizontalTextAlignments.Left: break;
                default: break;
            }

            double dBottomToAlignment = InsertionPoint.y;
            // With YAxisUp the value after this switch is the top edge, so Bottom adds the height.
            // Insertion y 50, height 12 and scale 1 give a top of 62 and a bottom edge of 50,
            // putting the text's bottom on the insertion point.
            switch (VerticalTextAlignment)
            {
                case VerticalTextAlignments.Center:
                    if (YAxisUp)
                        dBottomToAlignment += (dTextHeight / 2.0) / dScaleFactor;
                    else
                        dBottomToAlignment -= (dTextHeight / 2.0) / dScaleFactor;
                    break;
                case VerticalTextAlignments.Bottom:
                    if (YAxisUp)
                        dBottomToAlignment += dTextHeight / dScaleFactor;
                    else
                        dBottomToAlignment -= (dTextHeight / dScaleFactor);
                    break;
                case VerticalTextAlignments.Top: break;
                default: break;
            }

            // The right edge is fixed before the rotation shift below, so rotation moves only the
            // left edge.
            double dRightEdge = dLeftToAlignment + dTextWidth / dScaleFactor;
            double dBottomEdge;
            // Without YAxisUp the bottom edge gets the larger y, so MinCorner.y ends up greater
            // than MaxCorner.y; GetExtents reorders such values.
            if (YAxisUp)
                dBottomEdge = dBottomToAlignment - dTextHeight / dScaleFactor;
            else
                dBottomEdge = dBottomToAlignment + dTextHeight / dScaleFactor;

            // now there is potentially the effect of rotation
            dLeftToAlignment += dTextWidth * RotateAroundWidthFactor * Math.Abs(Math.Sin(RotationAngle * Math.PI / 180.0));

            // create the bounding box
            clsBoundingBox2D result = new clsBoundingBox2D
            {
                MinCorner = new Point2D(dLeftToAlignment, dBottomEdge),
                MaxCorner = new Point2D(dRightEdge, dBottomToAlignment)
            };

            return result;
        }

        public override double GetMaxX(double dScaleFactor)
        {
            // Each bound call remeasures the text and rebuilds the whole box.
            return GetTextBoundingBox(dScaleFactor).MaxCorner.x;
        }

        public override double GetMaxY(double dScaleFactor)
        {
            return GetTextBoundingBox(dScaleFactor).MaxCorner.y;
        }

        public override double GetMinX(double dScaleFactor)
        {
            return GetTextBoundingBox(dScaleFactor).MinCorner.x;
        }

        public override double GetMinY(double dScaleFactor)
        {
            return GetTextBoundingBox(dScaleFactor).MinCorner.y;
        }

        public override void Translate(Vector2D translation)
        {
            // Only InsertionPoint moves; the box follows because it is derived from it.
            InsertionPoint += translation;
        }
        private void SetNonScaledSize()
        {
            System.Windows.Media.FontFamily ff = new System.Windows.Media.FontFamily(this.FontFamily);
            System.Windows.FontStyle fontStyle = System.Windows.FontStyles.Normal;
            // Bold has no case here, so it is measured as Normal style, and the Typeface weight is
            // always Normal.
            switch (FontStyle)
            {
                case FontStyles.Normal:
                    fontStyle = System.Windows.FontStyles.Normal;
                    break;
                case FontStyles.Italic:
                    fontStyle = System.Windows.FontStyles.Italic;
                    break;
                case FontStyles.Oblique:
                    fontStyle = System.Windows.FontStyles.Oblique;
                    break;
                default:
                    break;
            }

            Typeface ty = new Typeface(ff, fontStyle, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal);

            // Em size 1 makes the measured width and height per unit of font size.
            FormattedText ft = new FormattedText(this.Text,
                 System.Globalization.CultureInfo.CurrentCulture,
                 System.Windows.FlowDirection.LeftToRight, ty, 1, System.Windows.Media.Brushes.Transparent);

            this.NonScaledWidth = ft.Width;
            this.NonScaledHeight = ft.Height;
        }
    }
}
