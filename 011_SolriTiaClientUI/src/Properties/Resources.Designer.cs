namespace SolriTia.ClientUI.Properties
{
    /// <summary>
    /// The bitmaps the tree view and the bridge use, embedded from src/Resources (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static System.Drawing.Bitmap GetBitmap(string name)
        {
            return new System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("SolriTia.ClientUI.Resources." + name + ".png"));
        }

        internal static System.Drawing.Bitmap info_icon { get { return GetBitmap("info_icon"); } }
        internal static System.Drawing.Bitmap red_arrow { get { return GetBitmap("red_arrow"); } }
        internal static System.Drawing.Bitmap red_arrow_expanded { get { return GetBitmap("red_arrow_expanded"); } }
        internal static System.Drawing.Bitmap red_dot { get { return GetBitmap("red_dot"); } }
    }
}
