/*
 * Loads unit definitions from units.xml beside the assembly into a name-keyed dictionary and
 * filters them by quantity type. IsRead turns true only once every node has loaded without
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VeldeVo
{
    public class clsUnitDictionary : Dictionary<string, clsUnit>
    {
        #region Properties
        public bool IsRead { get; set; }
        #endregion

        #region Methods
        public void ReadUnitsFromLibrary()
        {
            // CodeBase is a URI; LocalPath turns it into a file path whose directory holds
            // units.xml.
            string sPath = System.IO.Path.GetDirectoryName(new Uri(typeof(clsUnitDictionary).Assembly.CodeBase).LocalPath);
            if (!sPath.EndsWith("\\")) sPath += "\\";

            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sPath + "units.xml");
            foreach (XmlNode oNode in oDoc.SelectNodes("Units/*"))
            {
                clsUnit oUnit = new clsUnit();
                // A missing Name, Factor or Type attribute makes GetNamedItem return null and
                // .Value throw; only Offset is optional, else 0.
                oUnit.Name = oNode.Attributes.GetNamedItem("Name").Value;
                oUnit.Factor = clsStringNumberParser.StringToDouble(oNode.Attributes.GetNamedItem("Factor").Value);
                if (oNode.Attributes.GetNamedItem("Offset") != null)
                    oUnit.Offset = clsStringNumberParser.StringToDouble(oNode.Attributes.GetNamedItem("Offset").Value);

                oUnit.Type = clsUnit.GetUnitTypeWithName(oNode.Attributes.GetNamedItem("Type").Value);
                // Add throws on a repeated name, so calling this twice fails at the first unit
                // already present.
                Add(oUnit.Name, oUnit);
            }
            IsRead = true;
        }
        public IEnumerable<clsUnit> GetUnitsWithType(clsUnit.UnitTypes nUnitType)
        {
            // A new list per call; an unmatched type gives an empty list.
            List<clsUnit> oUnitList = new List<clsUnit>();
            foreach (var KeyValuePair in this)
            {
                if (KeyValuePair.Value.Type == nUnitType)
                    oUnitList.Add(KeyValuePair.Value);
            }
            return oUnitList;
        }
        #endregion
    }
}
