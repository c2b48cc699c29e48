/*
 * Holds a dictionary from line type names to clsDrawingLineType.LineTypes values, which starts
 * empty.
 */
using System.Collections.Generic;
using VeldeVo;

namespace SolriTia.CADTools
{
    public class DxfImportSettings
    {
        public Dictionary<string, clsDrawingLineType.LineTypes> LineTypeNameDictionary = new Dictionary<string, clsDrawingLineType.LineTypes>();
    }
}
