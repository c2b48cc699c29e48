/*
 * Static helpers shared across the library: converting images and text to and from base 64,
 * rotating an image onto a new canvas, reading typed values from a string-keyed parameter
 * dictionary with an alternate key and a default, building a country list from the installed
 * cultures, and appending timestamped lines to a debug log. The country methods report each step
 * through WriteLogLine, which writes only while EnableLogging is set or a call forces it. The log
 * folder comes from GetPublicDataFolderPath, which prefers a registry value and otherwise builds
 * and creates a folder beside the all-users Documents folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;

namespace VeldeVo
{
    public class CommonHelpers
    {
        /// <summary>
        /// Process-wide switch read by WriteLogLine; it starts false, so nothing is logged until a
        /// caller sets it or passes forceLogWriting.
        /// </summary>
        public static Boolean EnableLogging = false;
        /// <summary>
        /// Used to convert image to base 64 string
        /// </summary>
        /// <param name="img"></param>
        /// <param name="imageformat"></param>
        /// <returns></returns>
        public static String ImageToBase64String(System.Drawing.Image img, ImageFormat imageformat)
        {
            TypeConverter bitmapConverter = TypeDescriptor.GetConverter(typeof(Bitmap));

            using (MemoryStream stream = new MemoryStream())
            {

                if (img != null)
                {
                    try
                    {
                        // The image is copied into a new Bitmap and that copy is encoded in
                        // imageformat; any exception from copying, saving or encoding is
                        // swallowed, so a failure looks the same to the caller as a null image.
                        Bitmap bitmap = new Bitmap(img);
                        bitmap.Save(stream, imageformat);
                        return Convert.ToBase64String(stream.ToArray());
                    }
                    catch (Exception)
                    {
                    }
                }


            }

            // Reached for a null image and for every swallowed failure.
            return null;
        }

        /// <summary>
        /// Convert Base64 String to Image
        /// </summary>
        /// <param name="base64string"></param>
        /// <returns></returns>
        public static System.Drawing.Image Base64StringToImage(String base64string)
        {
            // Malformed or null input throws from the decoder rather than returning null; an empty
            // string decodes to zero bytes and falls through to the null return.
            Byte[] bytes = Convert.FromBase64String(base64string);
            if (bytes.Length > 0)
            {
                // The stream must stay open for the lifetime of the image
                MemoryStream ms = new MemoryStream(bytes);
                System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
                return image;
            }

            return null;
        }

        /// <summary>
        /// Rotates an image.
        /// </summary>
        /// <param name="img">Source image.</param>
        /// <param name="angleDegCW">Rotation angle in degrees (clockwise).</param>
        /// <param name="upsizeOk">Specifies whether or not to enlarge the image if the corners stick out.</param>
        /// <param name="clipOk">Specifies whether or not clipping can take place to maintain the original image size.</param>
        /// <param name="bgColor">Color of any empty space that results from the rotation.  Must be a solid color.</param>
        /// <returns>A rotated version of the source image.</returns>
        public static Bitmap RotateImage(System.Drawing.Image img, Single angleDegCW, bool upsizeOk, bool clipOk, Color bgColor)
        {
            // Test for zero rotation and return a clone of the input image
            if (angleDegCW == 0f)
                return (Bitmap)img.Clone();

            int oldWd = img.Width;
            int oldHt = img.Height;
            int newWd = oldWd;
            int newHt = oldHt;
            Single scaleFactor = 1f;

            // Computes the bounding box of the rotated rectangle, needed when the canvas may grow
            // or must hold the whole image. For 100×50 at 90 degrees c is 0 and s is 1, giving
            // 50×100; at 45 degrees both are about 0.7071, giving 106×106. With upsizing off and
            // clipping allowed this is skipped, the canvas keeps the old size and corners are cut
            // off.
            if (upsizeOk || !clipOk)
            {
                double theta = angleDegCW * Math.PI / 180.0;
                double c = Math.Abs(Math.Cos(theta));
                double s = Math.Abs(Math.Sin(theta));
                newWd = (int)Math.Round(oldWd * c + oldHt * s);
                newHt = (int)Math.Round(oldWd * s + oldHt * c);
            }

            // If upsizing not wanted and clipping not allowed, just always use original image size
            if (!upsizeOk && !clipOk)
            {
                // Shrinks the drawing so the rotated bounding box fits the original canvas. For
                // 100×50 at 90 degrees the box is 50×100, so the factor is min(100/50, 50/100) =
                // 0.5 and the canvas stays 100×50.
                scaleFactor = Math.Min((Single)oldWd / newWd, (Single)oldHt / newHt);
                newWd = oldWd;
                newHt = oldHt;
            }

            // Create a new empty bitmap to hold rotated image. 
            Bitmap newImg = new Bitmap(newWd, newHt,
                (bgColor == Color.Transparent) ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);

            // Matching the source resolution keeps DrawImage(img, 0, 0) below at one source pixel
            // per canvas pixel, since that overload scales by the ratio of resolutions.
            newImg.SetResolution(img.HorizontalResolution, img.VerticalResolution);

            // Make a graphics object from the empty bitmap
            using (Graphics g = Graphics.FromImage(newImg))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // Only the named Color.Transparent takes the transparent path, because Color
                // equality also compares the name; a zero-alpha color built with FromArgb gets the
                // 24bpp canvas and is cleared like any other color.
                if (bgColor != Color.Transparent)
                    g.Clear(bgColor); // Backfill the empty bitmap as needed
                
                // These transforms are prepended, so a source point is handled in reverse call
                // order: moved so the image center sits at the origin, rotated, scaled, then moved
                // to the canvas center.
                g.TranslateTransform(newWd / 2f, newHt / 2f); // Move rotation point to center of image
                if (scaleFactor != 1f)
                    g.ScaleTransform(scaleFactor, scaleFactor); // Zoom the image as needed
                 
                g.RotateTransform(angleDegCW); // Rotate
                g.TranslateTransform(-oldWd / 2f, -oldHt / 2f); // Move image back

                // The source image gets drawn at the new Graphics location

                g.DrawImage(img, 0, 0);
            }

            // The caller owns the returned bitmap and must dispose it; the source image is only
            // read.
            return newImg;
        }

        /// <summary>
        /// Encodes a string as base 64
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public static string Base64Encode(string plainText)
        {
            // Text is taken as UTF-8 bytes before encoding, so "Hi" becomes "SGk=" and a non-ASCII
            // character can take two or more bytes.
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Decodes a base 64 string
        /// </summary>
        /// <param name="base64EncodedData"></param>
        /// <returns></returns>
        public static string Base64Decode(string base64EncodedData)
        {
            // Inverse of Base64Encode; invalid base 64 throws, and bytes that are not valid UTF-8
            // come back as replacement characters.
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        /// <summary>
        /// Parameter getters
        /// </summary>
        /// <param name="par"></param>
        /// <param name="name"></param>
        /// <param name="defaultval"></param>
        /// <param name="alt"></param>
        /// <returns></returns>
        public static string GetParameter(Dictionary<string, object> par, string name, string defaultval = "", string alt="")
        {
            // Lookup order is name, then alt when alt is non-empty, then defaultval. A null
            // dictionary or a key whose value is null throws inside the try and also yields
            // defaultval; when name is present, alt is never tried, even if that value is null.
            try
            {
                if (par.ContainsKey(name)) return par[name].ToString();
                else
                {
                    if (!string.IsNullOrEmpty(alt))
                    {
                        if (par.ContainsKey(alt)) return par[alt].ToString();
                        else return defaultval;
                    }
                    else return defaultval;
                }
            }
            catch { return defaultval; }
        }



        public static double GetParameter(Dictionary<string, object> par, string name, double defaultval = 0, string alt="")
        {
            try
            {
                double outnum;
                if (par.ContainsKey(name))
                {
                    // Parsing uses the current culture and allows thousands separators, so "1,5"
                    // gives 15 under a dot-decimal culture and 1.5 under a comma-decimal one. An
                    // unparsable value under name returns defaultval without trying alt.
                    if (double.TryParse(par[name].ToString(), out outnum)) return outnum;
                    else return defaultval;
                }
                else
                {
                    if (!string.IsNullOrEmpty(alt))
                    {
                        if (par.ContainsKey(alt))
                        {
                            if (double.TryParse(par[alt].ToString(), out outnum)) return outnum;
                            else return defaultval;
                        }
                        else return defaultval;
                    }
                    else return defaultval;
                }
            }
            catch { return defaultval; }
        }

        public static bool GetParameter(Dictionary<string, object> par, string name, bool defaultval = false, string alt="")
        {
            try
            {
                if (par.ContainsKey(name))
                {
                    // Matching ignores case: "Yes" and "ON" give true, "off" and "0" give false,
                    // and anything else, such as "2" or an empty string, gives defaultval rather
                    // than falling back to alt.
                    string val = par[name].ToString().ToLowerInvariant();
                    if (val == "1" || val == "true" || val == "on" || val == "yes") return true;
                    else if (val == "0" || val == "false" || val == "off" || val == "no") return false;
                    else return defaultval;
                }
                else
                {
                    if (!string.IsNullOrEmpty(alt))
                    {
                        if (par.ContainsKey(alt))
                        {
                            string val = par[alt].ToString().ToLowerInvariant();
                            if (val == "1" || val == "true" || val == "on" || val == "yes") return true;
                            else if (val == "0" || val == "false" || val == "off" || val == "no") return false;
                            else return defaultval;
                        }
                        else return defaultval;
                    }
                    else return defaultval;
                }
            }
            catch { return defaultval; }
        }

        /// <summary>
        /// Used to get list of countries
        /// </summary>
        public static List<string> GetCountryList()
        {
            WriteLogLine("VeldeVo.CommonHelpers: GetCountryList start");
            Dictionary<string, string> countries = GetCountryDictionary();

            WriteLogLine("VeldeVo.CommonHelpers: countries.Count=" + countries.Count);
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, string> pair in countries)
            {
                WriteLogLine("VeldeVo.CommonHelpers: GetCountryList: Key=" + pair.Key + ", Value=" + pair.Value);
                // Each entry is "EnglishName|code", such as "Germany|DE", so sorting orders by
                // country name and callers split on the bar to get the code.
                list.Add(pair.Value + "|" + pair.Key);
            }

            WriteLogLine("VeldeVo.CommonHelpers: GetCountryList: list.Sort()");
            // The default string comparer is culture-sensitive, so the order follows the current
            // culture's rules.
            list.Sort();
            WriteLogLine("VeldeVo.CommonHelpers: GetCountryList end");
            
            return list;
        }

        public static Dictionary<string, string> GetCountryDictionary()
        {
            WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary start");
            Dictionary<string, string> countries = new Dictionary<string, string>();
            

            // Only specific cultures carry a region; neutral ones are left out. Several cultures
            // can map to one region, such as en-US and es-US, so the ContainsKey check keeps the
            // first and drops the rest; a culture whose name RegionInfo rejects is skipped
            // silently.
            CultureInfo[] cultureinfos = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary: cultureinfos.Count=" + cultureinfos.Length);
            foreach (CultureInfo cultureinfo in cultureinfos)
            {
                WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary: LCID=" + cultureinfo.LCID);
                try
                {
                    RegionInfo region = new RegionInfo(cultureinfo.Name);

                    WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary: TwoLetterISORegionName=" + region.TwoLetterISORegionName);
                    WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary: EnglishName=" + region.EnglishName);
                    if (!countries.ContainsKey(region.TwoLetterISORegionName))
                        countries.Add(region.TwoLetterISORegionName, region.EnglishName);
                }
                catch
                {

                }

            }

            WriteLogLine("VeldeVo.CommonHelpers: GetCountryDictionary end");
            return countries;
        }

        public static void WriteLogLine(string message, bool append = true, string filenamePrefix = "", bool forceLogWriting = false)
        {
            if (!forceLogWriting && !EnableLogging)
                return;
            // The folder is resolved on every call, which reads the registry and may create the
            // directory each time a line is logged.
            string logdir = CommonHelpers.GetPublicDataFolderPath("SolriTia", "SolriTia");
            // filenamePrefix goes after DebugLog, so "_x" writes to DebugLog_x.txt.
            string logfile = Path.Combine(logdir, "DebugLog" + filenamePrefix + ".txt");
            bool continue_ = true;
            while (continue_)
            {
                try
                {
                    // With append false the file is truncated, leaving only this line.
                    using (StreamWriter w = new StreamWriter(logfile, append))
                    {
                        w.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + ": " + message);
                    }
                    continue_ = false;
                }
                catch
                {
                    // Both branches end the loop, so one attempt is made; a failed write, such as
                    // to a locked file, is dropped without error.
                    continue_ = false;
                }
            }

        }

        public static string GetPublicDataFolderPath(string manufacturer, string product)
        {
            // A non-empty data_path value is returned unchanged: manufacturer and product are then
            // ignored and the folder is neither checked nor created.
            string pt = RegistryHelpers.ReadRegistryValue(
                @"hkey_local_machine\SOFTWARE\SolriTia\SolriTia",
                "data_path", "") as string;
            if (!string.IsNullOrEmpty(pt))
                return pt;
            DirectoryInfo pi = new DirectoryInfo(GetCommonDocumentsFolder());
            // Otherwise the path is the parent of the all-users Documents folder, then
            // manufacturer, then product, as in parent\manufacturer\product, created below if
            // missing.
            string returnpath = FileHelpers.PathCombine(FileHelpers.PathCombine(pi.Parent.FullName, manufacturer), product);

            if (!Directory.Exists(returnpath))
                Directory.CreateDirectory(returnpath);
            return returnpath;
        }

        public static string GetCommonDocumentsFolder()
        {
            return System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        }
    }
}
