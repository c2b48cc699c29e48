/*
 * Displays one saved configuration as a clickable tile with a name, an optional description and an
 * image decoded from base64. A left click posts an OpenSavedConfiguration action carrying FilePath
 * to ThreadMessageHandler's queue. When EnableDelete is set, a context menu deletes the matching
 * XML file from the user configurations folder and then posts a DeleteAllSavedConfigurations
 * action.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElreRia;
using VeldeVo;
using DaldeVo;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for SavedConfiguration.xaml
    /// </summary>
    public partial class SavedConfiguration : UserControl
    {
        private string _text = "New configuration";
        private string _description = "";
        private string _imagebase64;
        private bool _enableDelete;

        public SavedConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stored only; none of this control's own logic branches on it.
        /// </summary>
        public ConfigurationType Type { get; set; }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // A non-empty value makes the name visible, but an empty value never hides it
                // again; the text is updated in both cases.
                if (value != "")
                {
                    TextBlock_Name.Visibility = Visibility.Visible;
                }
                TextBlock_Name.Text = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                // Same visibility rule as Text: an empty description leaves the block in whatever
                // state it was already in.
                if (value != "")
                {
                    TextBlock_Description.Visibility = Visibility.Visible;
                }
                TextBlock_Description.Text = value;
            }
        }

        public string ImageBase64
        {
            get
            {
                return _imagebase64;
            }
            set
            {
                _imagebase64 = value;
                // Decodes the string and converts it to an ImageSource in one step, so the
                // displayed image changes as soon as the property is set.
                Image_Image.Source = UIHelpers.ImageToImageSource(CommonHelpers.Base64StringToImage(_imagebase64));
            }
        }

        public bool EnableDelete
        {
            get
            {
                return _enableDelete;
            }
            set
            {
                _enableDelete = value;
                // Each true assignment builds a new menu that replaces any previous one, and false
                // removes the menu entirely.
                if (value)
                {
                    ContextMenu menu = new ContextMenu();
                    MenuItem menuitem = new MenuItem();
                    menuitem.Header = "Delete";
                    menuitem.Click += new RoutedEventHandler(menuitem_Click);
                    menu.Items.Add(menuitem);
                    Border_Main.ContextMenu = menu;
                }
                else
                {
                    Border_Main.ContextMenu = null;
                }
            }
        }

        public string FilePath { get; set; }

        public string SupplierGUID { get; set; } 

        /// <summary>
        /// The file to delete is derived from Text, not FilePath: a tile named Summer targets
        /// Summer.xml in the user configurations folder. The folder is created first if it is
        /// missing. Any deletion failure is swallowed, so the action below is queued whether or not
        /// a file was removed.
        /// </summary>
        private void menuitem_Click(object sender, RoutedEventArgs e)
        {
            string configurationsfolder = Helpers.GetUserConfigurationsPath();
            if(!Directory.Exists(configurationsfolder))
            {
                Directory.CreateDirectory(configurationsfolder);
            }
            string configurationFileName = FileHelpers.PathCombine(configurationsfolder, Text + ".xml");

            try
            {
                if(File.Exists(configurationFileName))
                {
                    File.Delete(configurationFileName);
                }
            }
            catch
            { }

            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation("savedconfigurations", ActionInformation.Actions.DeleteAllSavedConfigurations, "", "", ""));            
        }

        public enum ConfigurationType
        {
            UserSaved,
            SavedInLibrary
        }

        private void Border_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opening is left to the queue consumer; this control only passes FilePath, which is
            // null if it was never set.
            ThreadMessageHandler.MessageQueue.Enqueue(new ActionInformation("savedconfigurations", ActionInformation.Actions.OpenSavedConfiguration, FilePath, "", ""));            
        }
    }
}
