/*
 * Converts an image file path, a System.Drawing image or an icon into a WPF ImageSource. Paths are
 * loaded into a BitmapImage with the whole image read at load time. If loading fails, a message
 * box is shown, the error is logged, and the BitmapImage is still returned. Images are encoded as
 * PNG into memory and decoded from a copy of those bytes. Icons go through a GDI bitmap handle,
 * which is released through the gdi32 DeleteObject import.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.IO;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace DaldeVo
{
    /// <summary>
    /// help methods to concert image file path or System.Drawing objekts into WBF Imagesource objekt
    /// </summary>
    public class UIHelpers
    {
        public static ImageSource ImagePathToImageSource(string imagefile)
        {
            BitmapImage image = new BitmapImage();
            try
            {
                image.BeginInit();
                // The string is parsed as a relative URI. Any exception here or at EndInit is
                // handled by the catch below.
                image.UriSource = new System.Uri(imagefile, System.UriKind.Relative);
                // OnLoad reads the whole image during EndInit, so the file is not kept open
                // afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File '" + imagefile + "' is invalid");
                VeldeVo.CommonHelpers.WriteLogLine(ex.Message, true);
            }
            // Returned even after a failure, so callers receive a BitmapImage instead of null.
            return image;
        }

        public static ImageSource ImageToImageSource(System.Drawing.Image image)
        {
            // A null image gives a null result.
            if (image == null)
                return null;

            BitmapImage bitmapImage;
            using (MemoryStream memory = new MemoryStream())
            {
                // PNG keeps transparency from the source image.
                image.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // The bytes are copied into a second stream that the using block does not dispose.
                // With the default cache option, the BitmapImage may still read its StreamSource
                // after EndInit.
                bitmapImage.StreamSource = new MemoryStream(memory.ToArray());
                bitmapImage.EndInit();
            }
            return bitmapImage;
        }

        public static ImageSource ToImageSource(System.Drawing.Icon icon)
        {
            // GetHbitmap creates a GDI bitmap, which is deleted after conversion, and the ToBitmap
            // result is disposed. Int32Rect.Empty converts the whole image at its own size.
            using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
            {
                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
        }

        /// <summary>
        /// Frees the GDI bitmap made by GetHbitmap. The result is not checked by the caller.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
