using System.Collections.Generic;

namespace VeldeVo
{
    public class DrawingObjectDictionary : Dictionary<string, DrawingPrimitiveBase>
    {
        public DrawingObjectDictionary() : base()
        {

        }

        /// <summary>
        /// Objects are keyed by GUID, so adding the same object twice, or two objects sharing a
        /// GUID, throws.
        /// </summary>
        public void Add(DrawingPrimitiveBase oDrawingObject)
        {
            this.Add(oDrawingObject.GUID, oDrawingObject);
        }

        /// <summary>
        /// Stops at the first duplicate GUID; objects added before it stay in this dictionary.
        /// </summary>
        public void Insert(DrawingObjectDictionary dictDrawingObjectDictionary)
        {
            foreach (DrawingPrimitiveBase child in dictDrawingObjectDictionary.Values)
            {
                Add(child);
            }
        }

        /// <summary>
        /// Drops the WPF objects held by each entry. Nested children are only visited when the
        /// parent still had WpfObjects, and each child's Children are cleared recursively.
        /// </summary>
        public void ClearWpfReferences()
        {
            foreach (DrawingPrimitiveBase child in this.Values)
            {
                if (child.WpfObjects != null)
                {
                    child.WpfObjects.Clear();
                    child.WpfObjects = null;
                    if (child.Children != null)
                    {
                        child.Children.ClearWpfReferences();
                    }
                }
            }
        }
    }
}
