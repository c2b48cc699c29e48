/*
 * Bundles five text values describing a sub-item into one object, filled by the constructor and
 * changeable afterwards through public setters.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using VeldeVo;

namespace ElreRia
{
    public class SubItemValues
    {
       /// <summary>
       /// Arguments are stored in the order given, unchecked and unconverted, so null or empty
       /// values are kept as they are.
       /// </summary>
       public SubItemValues(string name, string index, string quantity,
            string materialguid, string unitname)
        {
            this.Name = name;
            this.Index = index;
            this.Quantity = quantity;
            this.MaterialGUID = materialguid;
            this.UnitName = unitname;
        }
        public string Name { get; set; }
        public string Index { get; set; }
        /// <summary>
        /// Quantity is held as text, so nothing here checks that it is numeric.
        /// </summary>
        public string Quantity { get; set; }
        public string MaterialGUID { get; set; }
        public string UnitName { get; set; }
    }
}
