using System;
using System.Collections.Generic;

namespace VeldeVo.CommandLine
{
    /// <summary>
    /// The program's command line: named arguments given as /Name=value or -Name:value (names in
    /// any case), and every argument as it was given, by position.
    /// </summary>
    public static class Args
    {
        private static string[] _args = new string[0];
        private static Dictionary<string, string> _named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads the arguments. A named argument starts with '/' or '-' followed by prefix; its
        /// value runs from the first '=' or ':' to the end. Other arguments are positional only.
        /// </summary>
        public static void Parse(string[] args, string prefix)
        {
            _args = args ?? new string[0];
            _named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in _args)
            {
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-') || !arg.Substring(1).StartsWith(prefix ?? "", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string text = arg.Substring(1 + (prefix ?? "").Length);
                int separator = text.IndexOfAny(new[] { '=', ':' });
                if (separator > 0)
                {
                    _named[text.Substring(0, separator)] = text.Substring(separator + 1);
                }
                else if (separator < 0)
                {
                    _named[text] = "";
                }
            }
        }

        /// <summary>
        /// The argument at index as it was given; null when there are fewer arguments.
        /// </summary>
        public static string GetFullArgAt(int index)
        {
            return index >= 0 && index < _args.Length ? _args[index] : null;
        }

        public static string AsString(string name, string defaultValue)
        {
            string value;
            return _named.TryGetValue(name, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The named argument as a number; defaultValue when it is missing or not a number.
        /// </summary>
        public static long AsLong(string name, long defaultValue)
        {
            long value;
            return long.TryParse(AsString(name, null), out value) ? value : defaultValue;
        }
    }
}
