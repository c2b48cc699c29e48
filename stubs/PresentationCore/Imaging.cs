// Plain stand-in for the WPF image types that the CAD plug-ins' ribbon and toolbar code touches (015,
// 018 through DaldeVo.UIHelpers), so that it runs under Mono, which has no WPF. An image keeps the
// stream it was given; nothing is decoded or drawn.
using System.IO;

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
        public ImageSource Clone()
        {
            return (ImageSource)MemberwiseClone();
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption { Default, OnDemand, OnLoad, None }

    public class BitmapSource : ImageSource { }

    public class BitmapImage : BitmapSource
    {
        public Stream StreamSource { get; set; }
        public Uri UriSource { get; set; }
        public BitmapCacheOption CacheOption { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BitmapSizeOptions
    {
        public static BitmapSizeOptions FromWidthAndHeight(int pixelWidth, int pixelHeight)
        {
            return new BitmapSizeOptions();
        }
    }
}

namespace System.Windows.Interop
{
    public static class Imaging
    {
        public static Media.Imaging.BitmapSource CreateBitmapSourceFromHBitmap(IntPtr bitmap, IntPtr palette, Int32Rect sourceRect, Media.Imaging.BitmapSizeOptions sizeOptions)
        {
            return new Media.Imaging.BitmapSource();
        }
    }
}
