using System;
using System.IO;
using System.Security.Cryptography;

namespace VeldeVo
{
    public static class FileHelpers
    {
        /// <summary>
        /// Joins two path parts with one separator, whichever separator either part already uses.
        /// </summary>
        public static string PathCombine(string sPath1, string sPath2)
        {
            if (string.IsNullOrEmpty(sPath1)) return sPath2;
            if (string.IsNullOrEmpty(sPath2)) return sPath1;
            return sPath1.TrimEnd('\\', '/') + Path.DirectorySeparatorChar + sPath2.TrimStart('\\', '/');
        }

        /// <summary>
        /// MD5 of the file's bytes as lower-case hex.
        /// </summary>
        public static string GetMD5HashFromFile(string sFileName)
        {
            using (MD5 oMD5 = MD5.Create())
            using (FileStream oStream = File.OpenRead(sFileName))
            {
                return BitConverter.ToString(oMD5.ComputeHash(oStream)).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>
        /// Turns URL escapes such as %20 in a path back into characters.
        /// </summary>
        public static string UnescapePath(string sPath)
        {
            return Uri.UnescapeDataString(sPath);
        }

        /// <summary>
        /// Returns sPath, or "name (n).ext" with the first n whose file is absent or writable.
        /// </summary>
        public static string AddSuffixIfCanNotWrite(string sPath)
        {
            string sCandidate = sPath;
            for (int n = 1; File.Exists(sCandidate); n++)
            {
                try
                {
                    using (File.Open(sCandidate, FileMode.Open, FileAccess.Write)) { }
                    break;
                }
                catch (IOException)
                {
                    sCandidate = Path.Combine(Path.GetDirectoryName(sPath), Path.GetFileNameWithoutExtension(sPath) + " (" + n + ")" + Path.GetExtension(sPath));
                }
            }
            return sCandidate;
        }

        public static string ConvertFileToBase64String(string sFileName)
        {
            return Convert.ToBase64String(File.ReadAllBytes(sFileName));
        }
    }
}
