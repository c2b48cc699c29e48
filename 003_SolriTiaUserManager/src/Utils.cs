/*
 * Static string helpers for re-encoding text, converting to and from Base64, and merging
 * dictionaries.
 */
using System;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;
using System.Linq;


namespace SolriTia.UserManager
{
    public class Utils
    {
        public static string ConvertToUtf8(string text)
        {
            text.Trim().ToCharArray();
            // Encodes the text as UTF-16 little-endian, decodes those bytes as UTF-8, then strips
            // NUL characters. For ASCII, "Ab" becomes bytes 41 00 62 00 and comes back as "Ab".
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
            return Regex.Replace(new string(Encoding.UTF8.GetChars(bytes)), "\\0", "");
        }

        public static string ConvertFromB64(string b64text)
        {
            var textEncoded = Encoding.UTF8;
            // Input that is not valid Base64 throws a FormatException. The decoded bytes are read
            // as UTF-8.
            var data = Convert.FromBase64String(b64text);
            return textEncoded.GetString(data);
        }

        public static string ConvertToB64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
        public static Dictionary<string, string> MergeDictionaries(Dictionary<string, string> d1, Dictionary<string, string> d2)
        {
            // On duplicate keys d1's value wins, because its entries come first. For example, d1
            // {a:1} and d2 {a:2, b:3} give {a:1, b:3}.
            return d1.Concat(d2)
                    .ToLookup(x => x.Key, x => x.Value)
                    .ToDictionary(x => x.Key, g => g.First());
        }
    }
}
