using System;
using System.Linq;

namespace SolriTia.LogRequestModels
{
    /// <summary>
    /// Model passed to the Logger service to save an activity made from GDL
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// GUID of the manufacturer
        /// </summary>
        public string GUID { get; set; }
        /// <summary>
        /// Can be "gsm" or "lcf"
        /// </summary>
        public string Extension { get; set; }
        /// <summary>
        /// Supposed to be "w", "d" or "m"
        /// </summary>
        public string StructType { get; set; }
        /// <summary>
        /// Not used
        /// </summary>
        public string CadPlatform { get; set; }
        /// <summary>
        /// Possible values: 
        /// 0: Unknown
        /// 1: Insert through "APILSERVER_DownloadcontentbyGUID" function
        /// 2: Downloaded by the ArchiCAD plugin
        /// 3: Caller object linked to an external library
        /// 4: Caller object copied from an unlinked external library
        /// </summary>
        public LogTypes Type { get; set; }
        /// <summary>
        /// If downloaded by plugin, this is the calling project's name
        /// </summary>
        public string Extra { get; set; }

        /// <summary>
        /// Type as string
        /// </summary>
        public string TypeString { get { return Type.ToString(); } }

        /// <summary>
        /// Possible values:
        /// Unknown, Insert, Archicad, Link, Copy
        /// </summary>
        [Serializable]
        public enum LogTypes
        {
            /// <summary>
            /// The declaration order fixes the numbers 0 to 4 that the Type comment lists.
            /// Reordering changes the stored integers. Renaming changes TypeString and so the text
            /// after the last ";". A cast value with no name, such as 7, prints as "7".
            /// </summary>
            Unknown, Insert, Archicad, Link, Copy
        }
    }
}
