using VeldeVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ElreRia
{
    public class PropertyValues : Dictionary<string, Dictionary<string,string>>
    {
        /// <summary>
        /// Merges this instance with another property values.
        /// Takes over only the items, which are listed in the given parameter itemsToMerge
        /// </summary>
        public void MergeWith(PropertyValues other, IList<string> itemsToMerge, HashSet<string> modifiedItems)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> keyItemPair in other)
            {
                if (
                    itemsToMerge == null || 
                    itemsToMerge.Contains(keyItemPair.Key))
                {
                    //copy the properties of user edits to destination for this item
                    var properties = other[keyItemPair.Key];

                    // check if values are actually changed
                    bool changed = true;
                    if (ContainsKey(keyItemPair.Key))
                    {
                        var cur = this[keyItemPair.Key];
                        if (properties.Count == cur.Count)
                        {
                            changed = false;

                            foreach (var x in properties)
                            {
                                string curV;
                                if (!cur.TryGetValue(x.Key, out curV) || curV != x.Value)
                                {
                                    changed = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (changed)
                    {
                        this[keyItemPair.Key] = properties;
                        modifiedItems.Add(keyItemPair.Key);
                    }
                }
            }
        }

    }
}
