/*
 * Appends log text to one static in-memory list shared by all callers.
 */
using System.Collections.Generic;

namespace MyLibrary
{
    class Logger
    {
        static List<string> loglines = new List<string>();
        public static void Add(string text)
        {
            loglines.Add(text);
        }
    }
}
