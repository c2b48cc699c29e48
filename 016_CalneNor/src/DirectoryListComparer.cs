using System.Collections.Generic;
using System.IO;

namespace CalneNor
{
    /// <summary>
    /// Orders groups of ArchiCAD top-level folders (one entry per .apx file found under the folder)
    /// so that the folder holding the most add-ons comes first: that is where ArchiCAD keeps its
    /// add-ons.
    /// </summary>
    public class DirectoryListComparer : IComparer<List<DirectoryInfo>>
    {
        public int Compare(List<DirectoryInfo> x, List<DirectoryInfo> y)
        {
            return y.Count.CompareTo(x.Count);
        }
    }
}
