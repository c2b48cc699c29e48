/*
 * Loads application settings once from Settings.json in the web UI folder and caches them in a
 * static field. A missing file, or any exception while reading or parsing it, falls back to a
 * default instance whose feature mask is 0. Later calls return the cached object without reading
 * the file again.
 */
using System;
using System.IO;

namespace ElreRia
{
    public class SolriTiaAppSettings
    {
        private static SolriTiaAppSettings _settings;
        public static SolriTiaAppSettings Get()
        {
            if (_settings == null)
            {
                try
                {
                    string settingsFilePath = Path.Combine( Helpers.GetSolriTiaWebUIFolderPath(), "Settings.json");
                    if (File.Exists(settingsFilePath))
                    {
                        string fileContent = File.ReadAllText(settingsFilePath);
                        _settings = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<SolriTiaAppSettings>(fileContent);
                    }
                }
                catch (Exception)
                {

                }

                if (_settings == null)
                {
                    _settings = new SolriTiaAppSettings();
                }

            }

            return _settings;
        }

        public class Features
        {
            public WebLibInCad_ WebLibInCad = new WebLibInCad_();

            public class WebLibInCad_
            {
                public int platforms = 0;

                public bool IsEnabled(VeldeVo.ConstsAndEnums.CADSoftware platform)
                {
                    // platforms is a bit mask tested against the platform's integer value. For
                    // example, if platforms were 6 and a platform's value were 2, then 6 & 2 = 2,
                    // which is non-zero, so that platform would be enabled.
                    if ( (platforms & (int)platform) != 0)
                    {
                        return true;
                    }

                    return false;
                }

                public string name="Online search";
                public string description = "Online search";
            }


        }

        public Features features = new Features();
    }
}
