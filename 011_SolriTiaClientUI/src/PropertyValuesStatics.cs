namespace SolriTia.ClientUI
{
    /// <summary>
    /// The values of a property value's UIEditingMode: the first three are ConstsAndEnums.VisualiseProperty's;
    /// onlyCalculated marks a value that a script computes and the page never shows.
    /// </summary>
    public static class PropertyValuesStatics
    {
        public enum UIEditingModes
        {
            hidden = VeldeVo.ConstsAndEnums.VisualiseProperty.Hidden,
            readOnly = VeldeVo.ConstsAndEnums.VisualiseProperty.ReadOnly,
            editEnabled = VeldeVo.ConstsAndEnums.VisualiseProperty.EditEnabled,
            onlyCalculated = 2
        }
    }
}
