using System;

namespace VeldeVo
{
    /// <summary>
    /// The product's version, which is the version this assembly is built with. Downloads send
    /// it to the server and the update checks compare it with the latest version there.
    /// </summary>
    public static class SolriTiaVersion
    {
        public static Version GetVersion()
        {
            return typeof(SolriTiaVersion).Assembly.GetName().Version;
        }

        public static string GetVersionString()
        {
            return GetVersion().ToString();
        }
    }
}
