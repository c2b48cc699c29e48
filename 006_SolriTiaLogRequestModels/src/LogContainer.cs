using System;
using System.Linq;

namespace SolriTia.LogRequestModels
{
    /// <summary>
    /// Model passed to the Logger service when 1 or more logs must be saved from GDL
    /// </summary>
    public class LogContainer
    {
        /// <summary>
        /// Logs data
        /// </summary>
        public LogData[] Logs { get; set; }
        /// <summary>
        /// Email of the user who generated the activity (empty if user not logged)
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// This property may contain the time as string
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Logs data in single strings (delimiter: ";")
        /// </summary>
        public string[] LogsStrings
        {
            // Rebuilt on every read, so changes to Logs show up in the next result. Null Logs or a
            // null entry throws.
            get
            {
                // One line per entry, e.g. "abc;gsm;Insert". Extension must not be null, and any
                // ";" inside a value is not escaped.
                return Logs
                //Compact log data in a single string with delimiter ";"
                .Select(x => x.GUID + ";" + x.Extension.ToString() + ";" + x.TypeString).ToArray();
            }
        }
    }
 
}
