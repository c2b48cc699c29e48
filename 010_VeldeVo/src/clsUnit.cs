/*
 * Describes a unit by name, factor, offset and quantity type, and holds one shared dictionary of
 * units. Value parsing finds units there by name and multiplies the number by Factor, so text with
 * a unit loses that unit if the dictionary is unfilled.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace VeldeVo
{
    public class clsUnit
    {
        #region Basic Constructors
        public clsUnit()
        {
        }
        public clsUnit(string sName, double dFactor, double dOffset, UnitTypes nUnittype)
        {
            Name = sName;
            Factor = dFactor;
            Offset = dOffset;
            Type = nUnittype;
        }
        #endregion

        #region Properties
        public string Name { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }
        public UnitTypes Type { get; set; }
        #endregion

        #region Static Parameters
        /// <summary>
        /// Static, so all callers share one instance; null until assigned, and kept out of XML
        /// serialization and property grids.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public static clsUnitDictionary Units { get; set; }
        #endregion

        #region Methods
        public static UnitTypes GetUnitTypeWithName(string sName)
        {
            // Enum.Parse is case-sensitive here and throws for unknown names, e.g. "Length" gives
            // 1 while "length" fails.
            return (UnitTypes)Enum.Parse(typeof(clsUnit.UnitTypes), sName);
        }
        #endregion

        #region Enumerations
        public enum UnitTypes
        {
            None = 0,
            Length = 1,
            Force = 2,
            Moment = 3,
            Mass = 4,
            Stress = 5,
            Area = 6,
            Inertia = 7,
            Angle = 8,
            Speed = 9,
            Density = 10,
            MassPerLength = 11,
            AreaAtDistance = 12,
            Temperature = 13
        }
        #endregion
    }
}
