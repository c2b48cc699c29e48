using System.Windows;
using System.Windows.Controls;

namespace SolriTia.ClientUI.Controls
{
    /// <summary>
    /// The "loading" overlay of an alternative tile (AlternativeItem.xaml): shown while the tile's
    /// file is being made.
    /// </summary>
    public class LoadingPanel : UserControl
    {
        public LoadingPanel()
        {
            Content = new TextBlock
            {
                Text = "Loading...",
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
        }
    }
}
