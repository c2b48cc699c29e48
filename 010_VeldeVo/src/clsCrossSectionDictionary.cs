/*
 * Looks up cross sections by a key made of catalog, group and section names joined with
 * backslashes.
 */
using System.Collections.Generic;

namespace VeldeVo
{
    /// <summary>
    /// Cross sections by their Key, "catalog\group\name".
    /// </summary>
    public class clsCrossSectionDictionary : Dictionary<string, CrossSection>
    {
        public CrossSection ItemByKey(string sKey)
        {
            return this[sKey];
        }

        /// <summary>
        /// For example "A", "B", "C" looks up "A\B\C"; a missing key throws KeyNotFoundException.
        /// </summary>
        public CrossSection Item(string sCatalogName, string sGroupName, string sSectionName)
        {
            return this[sCatalogName + "\\" + sGroupName + "\\" + sSectionName];
        }
    }
}
