/*
 * Describes a hatch pattern as a name, a description and a list of line definitions, each giving
 * an angle, an origin, a delta and optional dash lengths. The static properties build a new
 * ready-made pattern on each read. Patterns can also come from .PAT text. GetPatDefinition finds a
 * '*name' header in a file and returns the rows up to the next header. The CreateFromPatDefinition
 * overloads turn text into rows, rows into numbers and numbers into definitions, applying scale,
 * offset and rotation. Errors while reading the file or parsing rows are caught and give null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace VeldeVo.Drawing
{
    public class DrawingHatchPattern
    {
        private static DrawingHatchPattern _loopsHorizontal = null;

        public string Name { get; set; }
        public IList<DrawingHatchPatternLineDefinition> LineDefinitions { get; }

        public string Description { get; set; }

        /// <summary>
        /// This constructor leaves LineDefinitions null, and since the property has no setter it
        /// stays null. Adding definitions needs one of the other constructors.
        /// </summary>
        public DrawingHatchPattern()
        {
            Name = "";
            Description = "";
        }

        /// <summary>
        /// Starts with an empty list that the built-in patterns and the parser fill through Add.
        /// </summary>
        public DrawingHatchPattern(string name, string description = "")
        {
            Name = name;
            LineDefinitions = new List<DrawingHatchPatternLineDefinition>();
            Description = description;
        }

        /// <summary>
        /// Uses the given list itself as LineDefinitions.
        /// </summary>
        public DrawingHatchPattern(string name, IList<DrawingHatchPatternLineDefinition> lineDefinitions, string description = "")
        {
            Name = name;
            LineDefinitions = lineDefinitions;
            Description = description;
        }

        /// <summary>
        /// Spaces are removed before a case-sensitive comparison, so 'Lines Diagonal' and
        /// 'LinesDiagonal' both match. An unknown name gives null, and a null name throws on
        /// Replace.
        /// </summary>
        public static DrawingHatchPattern GetPredefinedPattern_obsolete(string name)
        {
            name = name.Replace(" ", string.Empty);

            if (name == "DotsFew") return DrawingHatchPattern.DotsFew;
            if (name == "LinesDiagonal") return DrawingHatchPattern.LinesDiagonal;
            if (name == "LinesHorizontal") return DrawingHatchPattern.LinesHorizontal;
            if (name == "LinesVertical") return DrawingHatchPattern.LinesVertical;

            if (name == "LoopsHorizontal") return DrawingHatchPattern.LoopsHorizontal;
            if (name == "LoopsVertical") return DrawingHatchPattern.LoopsVertical;
            if (name == "ZigZag") return DrawingHatchPattern.ZigZag;

            return null;
        }

        /// <summary>
        /// All built-in patterns use origin (0, 0) and a Delta of (0, 10) or (10, 10); they differ
        /// in angle and dashes.
        /// </summary>
        public static DrawingHatchPattern LinesVertical
        {
            get
            {
                DrawingHatchPatternLineDefinition def0 = new DrawingHatchPatternLineDefinition();
                def0.Angle = 90;
                def0.Delta = new Vector2D(0, 10);
                def0.Origin = new Vector2D(0, 0);
                // The collection initializer calls Add on the list created by the constructor
                // rather than assigning a new list.
                DrawingHatchPattern pat0 = new DrawingHatchPattern("Lines Vertical")
                {
                    LineDefinitions = { def0 }
                };

                return pat0;
            }
        }

        public static DrawingHatchPattern LinesHorizontal
        {
            get
            {
                DrawingHatchPatternLineDefinition def0 = new DrawingHatchPatternLineDefinition();
                def0.Angle = 0;
                def0.Delta = new Vector2D(0, 10);
                def0.Origin = new Vector2D(0, 0);
                DrawingHatchPattern pat0 = new DrawingHatchPattern("Lines Horizontal")
                {
                    LineDefinitions = { def0 }
                };

                return pat0;
            }
        }

        public static DrawingHatchPattern LinesDiagonal
        {
            get
            {
                DrawingHatchPatternLineDefinition definition = new DrawingHatchPatternLineDefinition();
                definition.Angle = 45;
                definition.Delta = new Vector2D(0, 10);
                definition.Origin = new Vector2D(0, 0);
                DrawingHatchPattern pattern = new DrawingHatchPattern("Lines Diagonal")
                {
                    LineDefinitions = { definition }
                };

                return pattern;
            }
        }

        public static DrawingHatchPattern LoopsVertical
        {
            get
            {
                DrawingHatchPatternLineDefinition def0 = new DrawingHatchPatternLineDefinition();
                def0.Angle = 90;
                def0.Delta = new Vector2D(10, 10);
                def0.Origin = new Vector2D(0, 0);
                // One 10-unit dash followed by a 10-unit gap (negative value), so
                // DashPatternLength gives 20.
                def0.DashPattern = new List<Double>() { 10, -10 };
                DrawingHatchPattern pat0 = new DrawingHatchPattern("Loops Vertical")
                {
                    LineDefinitions = { def0 }
                };

                return pat0;
            }
        }

        public static DrawingHatchPattern LoopsHorizontal
        {
            get
            {
                // Apart from the name, this builds the same definition as LoopsVertical.
                DrawingHatchPatternLineDefinition lineDef = new DrawingHatchPatternLineDefinition();
                lineDef.Angle = 90;         // 90 is good angle for horizontal loops since they are always vertical, independently of the line geometry and scale
                lineDef.Delta = new Vector2D(10, 10);
                lineDef.Origin = new Vector2D(0, 0);
                lineDef.DashPattern = new List<Double>() { 10, -10 };
                DrawingHatchPattern pat0 = new DrawingHatchPattern("Loops Horizontal")
                {
                    LineDefinitions = { lineDef }
                };

                return pat0;
            }
        }

        public static DrawingHatchPattern ZigZag
        {
            get
            {
                DrawingHatchPatternLineDefinition definition0 = new DrawingHatchPatternLineDefinition();
                // Together with the 330-degree family below, this gives two line families mirrored
                // about the horizontal, at +30 and -30 degrees.
                definition0.Angle = 30;
                definition0.Delta = new Vector2D(0, 10);
                definition0.Origin = new Vector2D(0, 0);

                DrawingHatchPatternLineDefinition definition1 = new DrawingHatchPatternLineDefinition();
                definition1.Angle = 330;
                definition1.Delta = new Vector2D(0, 10);
                definition1.Origin = new Vector2D(0, 0);

                DrawingHatchPattern pattern = new DrawingHatchPattern("ZigZag")
                {
                    LineDefinitions =
                    {
                        definition0,
                        definition1
                    }
                };

                return pattern;
            }
        }

        public static DrawingHatchPattern DotsFew
        {
            get
            {
                DrawingHatchPatternLineDefinition definition = new DrawingHatchPatternLineDefinition();
                definition.Angle = 0;
                definition.Delta = new Vector2D(0, 10);
                definition.Origin = new Vector2D(0, 0);
                // A zero-length dash followed by a 10-unit gap, which in .PAT terms is a dot every
                // 10 units; the pattern length is 10.
                definition.DashPattern = new List<Double>() { 0, -10 };

                DrawingHatchPattern pattern = new DrawingHatchPattern("Dots Few")
                {
                    LineDefinitions =
                    {
                        definition
                    }
                };

                return pattern;
            }
        }

        /// <summary>
        /// Shorthand for CreateFromPatFileEx with no offset and no rotation.
        /// </summary>
        public static DrawingHatchPattern CreateFromPatFile(string name, string patFilePath, double scale = 1.0)
        {
            return CreateFromPatFileEx(name, patFilePath, scale, 0, 0, 0);
        }

        /// <summary>
        /// Locates definition for a pattern: returns a list of strings, where each one represents a
        /// single hatching line definition - a row in .PAT file
        /// </summary>
        /// <param name="name">Pattern name (case sensitive)</param>
        /// <param name="patFilePath">Path to .PAT file</param>
        /// <returns>List of strings representing row lines</returns>
        public static List<string> GetPatDefinition(string name, string patFilePath, out string description)
        {
            // Set first so that every early return leaves the out value defined.
            description = null;

            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(patFilePath))
            {
                return null;
            }

            StreamReader sr = null;

            try
            {
                List<string> lines = null;

                string prefixedName = "*" + name;
                int prefixedNameLen = prefixedName.Count();

                sr = new StreamReader(patFilePath);

                string sLine;

                while ((sLine = sr.ReadLine()) != null)
                {
                    if(sLine.Count() >= prefixedNameLen && sLine.Substring(0, prefixedNameLen) == prefixedName)
                    {
                        // The header must be '*' plus the exact name, followed by the end of the
                        // line, a comma, a space or a tab, so a lookup of 'Brick' does not match
                        // '*BrickWall'. Text after a comma becomes the untrimmed description:
                        // '*Brick, red' gives ' red'. A header that ends after the name, or has a
                        // space after it, gives null.
                        if(sLine.Count() == prefixedNameLen || sLine[prefixedNameLen] == ',' || sLine[prefixedNameLen] == ' ' || sLine[prefixedNameLen] == '\t')
                        {
                            // correct line found
                            description = (sLine.Count() > prefixedNameLen && sLine[prefixedNameLen] == ',') ? sLine.Substring(prefixedNameLen + 1) : null;
                            lines = new List<string>();

                            // Rows are read until the next line starting with '*' or the end of
                            // the file. Empty lines are skipped, but every other row, including
                            // rows of spaces or rows starting with ';', is returned for the parser
                            // to filter. A header with no rows gives an empty list, not null.
                            while((sLine = sr.ReadLine()) != null)
                            {
                                if (sLine.Count() == 0) continue;   // .pat definition files contains a white row between pattern definitions
                                if (sLine[0] == '*') break;         // another pattern definition found
                                lines.Add(sLine);   // add pat definition row
                            }

                            return lines;
                        }
                    }
                }

                // correct line not found
                return null;
            }
            catch (Exception)
            {
                // A missing file or a read error is reported as null, the same as a name that is
                // not found.
                return null;
            }
            finally
            {
                // Runs on every exit, including the return of the found rows, so a reader that was
                // opened is always closed.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// Locates definition for a pattern: returns a list of strings, where each one represents a
        /// single hatching line definition - a row in .PAT file and creates DrawingHatchPattern using these data
        /// </summary>
        /// <param name="name">Pattern name (case sensitive)</param>
        /// <param name="patFilePath">Path to .PAT file</param>
        /// <param name="scale">Scale ratio</param>
        /// <param name="offsetX">Position offset on X axis</param>
        /// <param name="offsetY">Position offset on Y axis</param>
        /// <param name="rotationDeg">Rotation ratio (degrees)</param>
        /// <returns>Instance of the DrawingHatchPattern, otherwise NULL value is returnend</returns>
        public static DrawingHatchPattern CreateFromPatFileEx(string name, string patFilePath, double scale,
            double offsetX, double offsetY, double rotationDeg)
        {
            try
            {
                string description;
                List<string> lines = GetPatDefinition(name, patFilePath, out description);

                // A null from GetPatDefinition becomes null here too. A description, when present,
                // is trimmed at both ends, so ' red' is stored as 'red'.
                if (lines != null)
                {
                    DrawingHatchPattern pattern = CreateFromPatDefinition(name, lines, scale, offsetX, offsetY, rotationDeg);

                    if (pattern != null && description != null)
                    {
                        pattern.Description = description.TrimStart().TrimEnd();
                    }

                    return pattern;
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Create a pattern from a .PAT file hatching row collection
        /// </summary>
        /// <param name="name">Pattern name to be created</param>
        /// <param name="def">.PAT row collection to be used for creating the pattern.</param>
        public static DrawingHatchPattern CreateFromPatDefinition(string name, string def, double scale = 1.0,
            double offsetX = 0.0, double offsetY = 0.0, double rotationDeg = 0.0)
        {
            List<string> rows = new List<string>();

            // Keeps only lines with non-whitespace content before handing them to the row parser.
            using (StringReader reader = new StringReader(def))
            {
                string row;

                while ((row = reader.ReadLine()) != null)
                {
                    if (!String.IsNullOrWhiteSpace(row))
                    {
                        rows.Add(row);
                    }
                }
            }

            return CreateFromPatDefinition(name, rows, scale, offsetX, offsetY, rotationDeg);
        }

        /// <summary>
        /// Create a pattern from a .PAT file hatching row collection
        /// </summary>
        /// <param name="name">Pattern name to be created</param>
        /// <param name="lines">.PAT row collection to be used for creating the pattern.</param>
        public static DrawingHatchPattern CreateFromPatDefinition(string name, List<string> lines, double scale = 1.0,
            double offsetX = 0.0, double offsetY = 0.0, double rotationDeg = 0.0)
        {
            try
            {
                // parsing the data and filling the list
                List<List<double>> data = new List<List<double>>();

                foreach (string line in lines)
                {
                    if (String.IsNullOrWhiteSpace(line)) continue;

                    List<double> chars = new List<double>();

                    // Each comma-separated piece is parsed as an invariant-culture number, so the
                    // decimal separator is a dot and surrounding spaces are allowed. Example: '45,
                    // 0,0, 0,.125' gives [45, 0, 0, 0, 0.125]. A single unparsable piece drops the
                    // whole row; such a piece can be text, a ';' comment or the empty piece after
                    // a trailing comma.
                    foreach (string numStr in line.Split(new char[] { ',' }))
                    {
                        double value;
                        if (Double.TryParse(numStr, NumberStyles.Number,
                            CultureInfo.InvariantCulture.NumberFormat, out value))
                        {
                            chars.Add(value);
                        }
                        else
                        {
                            chars.Clear();
                            break;
                        }
                    }

                    // Rows with fewer than five numbers are dropped here, so they never reach the
                    // overload below, where they would fail the whole pattern.
                    if (chars.Count >= 5)
                    {
                        data.Add(chars);
                    }   
                }

                return CreateFromPatDefinition(name, data, scale, offsetX, offsetY, rotationDeg);
            }
            catch (Exception exception)
            {
                // Any exception here, such as one from a null row list, is logged and turns into
                // null.
                CommonHelpers.WriteLogLine(exception.Message);
                // exception occured while parsing hatch
                return null;
            }
        }

        /// <summary>
        /// Create a pattern from a .PAT file hatching line parameter collection
        /// </summary>
        /// <param name="name">Pattern name to be created</param>
        /// <param name="lines">.PAT line parameter collection to be used for creating the pattern.</param>
        public static DrawingHatchPattern CreateFromPatDefinition(string name, 
            List<List<double>> lines, double scale = 1.0, double offsetX = 0.0, double offsetY = 0.0, double rotationDeg = 0.0)
        {
            try
            {
                DrawingHatchPattern pattern = new DrawingHatchPattern(name);

                foreach (IList<double> chars in lines)
                {
                    // A short row throws, and the catch below turns that into null for the whole
                    // pattern, not just a skipped row.
                    if (chars.Count < 5)
                    {
                        throw new Exception("Wrong pattern line: " + chars.ToString());
                    }

                    // Column layout: 0 is the angle in degrees, 1-2 the origin, 3-4 the delta and
                    // 5 onward the dash lengths. Scale multiplies the origin, delta and dashes but
                    // not the angle, and the offsets are added to the origin after scaling. A
                    // rotation adds its degrees to Angle and passes the radian value to
                    // Origin.rotateBy; Delta is not rotated. Example: [45, 1, 2, 0, 0.5] with
                    // scale 2 and offset (10, 0) gives Angle 45, Origin (12, 4) and Delta (0, 1).
                    DrawingHatchPatternLineDefinition definition = new DrawingHatchPatternLineDefinition();
                    definition.Angle = chars[0];
                    definition.Origin = new Vector2D(chars[1] * scale + offsetX, chars[2] * scale + offsetY);
                    definition.Delta = new Vector2D(chars[3] * scale, chars[4] * scale);

                    // rotate pattern
                    if (rotationDeg != 0)
                    {
                        // rotate angle
                        definition.Angle += rotationDeg;

                        // rotate hatch origin or offset
                        definition.Origin.rotateBy(rotationDeg / 180 * Math.PI);
                    }
                    
                    // A row of exactly five numbers leaves DashPattern null, which
                    // DashPatternLength treats as length 0.
                    if (chars.Count > 5)
                    {
                        // Dash lengths are multiplied by the scale
                        definition.DashPattern = new List<double>();

                        for (int elementIdx = 5; elementIdx < chars.Count; elementIdx++)
                        {
                            definition.DashPattern.Add(chars[elementIdx] * scale);
                        }
                    }

                    pattern.LineDefinitions.Add(definition);
                }

                return pattern;
            }
            catch (Exception exception)
            {
                // The exception message is logged and the partly built pattern is discarded.
                CommonHelpers.WriteLogLine(exception.Message);
                // exception occured while parsing hatch
                return null;
            }
        }
    }
}
