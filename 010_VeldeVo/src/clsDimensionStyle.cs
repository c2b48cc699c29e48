/*
 * Plain settable settings for dimension text: decimal count, text height, line extension, font
 * name.
 */
namespace VeldeVo
{
    public class clsDimensionStyle
    {
        #region Properties
        public int Decimals { get; set; }
        public double TextHeight { get; set; }
        public double DimensionLineExtension { get; set; }
        public string FontFamilyName { get; set; }
        #endregion
    }
}
