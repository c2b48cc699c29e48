namespace DaldeVo
{
    /// <summary>
    /// class for a combobox item
    /// </summary>
    public class SolriTiaDropDownItem
    {
        public string Value { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Text is what the list shows. Value is carried along for the caller and is not used by
        /// the list.
        /// </summary>
        public SolriTiaDropDownItem(string text , string value)
        {
            this.Text = text;
            this.Value = value;
        }
    }

}
