// Plain stand-in for the few WPF PresentationCore types that the drawing model touches, so that
// the project's own logic runs under Mono, which has no WPF. It renders nothing.
using System.Globalization;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public struct FontStyle { internal int Value; }
    public static class FontStyles
    {
        public static FontStyle Normal { get { return new FontStyle { Value = 0 }; } }
        public static FontStyle Italic { get { return new FontStyle { Value = 1 }; } }
        /// <summary>
        /// Any nonzero value is drawn as italic, both by FormattedText here and by
        /// Geometry.FromText, so oblique text comes out italic rather than slanted as WPF would
        /// draw it.
        /// </summary>
        public static FontStyle Oblique { get { return new FontStyle { Value = 2 }; } }
    }
    /// <summary>
    /// Has no fields here, so every weight equals every other; WPF's weights such as Bold differ.
    /// </summary>
    public struct FontWeight { }
    public static class FontWeights { public static FontWeight Normal { get { return new FontWeight(); } } }
    public struct FontStretch { }
    public static class FontStretches { public static FontStretch Normal { get { return new FontStretch(); } } }
    public enum FlowDirection { LeftToRight, RightToLeft }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public static Color FromRgb(byte r, byte g, byte b) { return FromArgb(255, r, g, b); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromRgb(0, 0, 0); } }
        public static Color White { get { return Color.FromRgb(255, 255, 255); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
    }

    public class Brush { }
    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }
    public static class Brushes
    {
        public static SolidColorBrush Transparent { get { return new SolidColorBrush(Colors.Transparent); } }
        public static SolidColorBrush Black { get { return new SolidColorBrush(Colors.Black); } }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; }
    }

    public class Typeface
    {
        public Typeface(string typefaceName) : this(new FontFamily(typefaceName), FontStyles.Normal, new FontWeight(), new FontStretch()) { }
        /// <summary>
        /// Weight and stretch are dropped, while WPF's Typeface keeps both and uses them to pick
        /// the face.
        /// </summary>
        public Typeface(FontFamily fontFamily, FontStyle style, FontWeight weight, FontStretch stretch)
        {
            FontFamily = fontFamily;
            Style = style;
        }
        public FontFamily FontFamily { get; }
        public FontStyle Style { get; }
    }

    /// <summary>
    /// Measures the text with System.Drawing in the typeface's family, scaled to emSize; its outline
    /// comes from System.Drawing too (Geometry.FromText).
    /// </summary>
    public class FormattedText
    {
        public FormattedText(string textToFormat, CultureInfo culture, FlowDirection flowDirection, Typeface typeface, double emSize, Brush foreground)
        {
            _text = textToFormat;
            _typeface = typeface;
            _emSize = emSize;
            const float fMeasureSize = 100f;
            Drawing.FontStyle eStyle = typeface.Style.Value == 0 ? Drawing.FontStyle.Regular : Drawing.FontStyle.Italic;
            using (Drawing.Bitmap oBitmap = new Drawing.Bitmap(1, 1))
            using (Drawing.Graphics oGraphics = Drawing.Graphics.FromImage(oBitmap))
            using (Drawing.Font oFont = new Drawing.Font(typeface.FontFamily.Source, fMeasureSize, eStyle, Drawing.GraphicsUnit.Pixel))
            {
                Drawing.SizeF oSize = oGraphics.MeasureString(textToFormat, oFont, Drawing.PointF.Empty, Drawing.StringFormat.GenericTypographic);
                Width = oSize.Width * emSize / fMeasureSize;
                // One line's height of the font, scaled; WPF's FormattedText.Height reaches from
                // the first line's top to the last line's bottom, so for text with several lines
                // it is larger than this value.
                Height = oFont.GetHeight(oGraphics) * emSize / fMeasureSize;
            }
        }
        readonly string _text;
        readonly Typeface _typeface;
        readonly double _emSize;
        public double Width { get; }
        public double Height { get; }
        public Geometry BuildGeometry(Point origin) { return Geometry.FromText(_text, _typeface, _emSize, origin); }
    }
}
