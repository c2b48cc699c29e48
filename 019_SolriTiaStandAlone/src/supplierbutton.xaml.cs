/*
 * A WPF control that shows one supplier as a clickable tile with a logo, header and description,
 * and offers a single action choice. A left click on the background raises Clicked, and a change
 * in the action drop-down is raised again as OnSelectedActionIndexChanged; both pass this control
 * as sender and null arguments. A context-menu command writes a desktop shortcut that starts the
 * running executable with this tile's supplier GUID as its only argument. SupplierGUID must be set
 * before that command runs, which the constructor does.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DaldeVo;
using SolriTia.ClientUI;
using ElreRia;
using System.IO;
using System.Reflection;
using IWshRuntimeLibrary;

namespace SolriTia.StandAlone
{
    /// <summary>
    /// Interaction logic for SupplierButton.xaml
    /// </summary>
    public partial class SupplierButton : UserControl
    {
        /// <summary>
        /// Public wrapper over the private _onClicked event, so outside code can subscribe while
        /// only this control can raise it.
        /// </summary>
        public event EventHandler Clicked
        {
            add { _onClicked += value; }
            remove { _onClicked -= value; }
        }

        private event EventHandler _onClicked;

        public event EventHandler OnSelectedActionIndexChanged
        {
            add { _onSelectedActionIndexChanged += value; }
            remove { _onSelectedActionIndexChanged -= value; }
        }

        private event EventHandler _onSelectedActionIndexChanged;

        private ImageSource _logoImageSource;

        private String _headerText;

        private String _description;

        /// <summary>
        /// The getter finds the selected item by reference and returns its position. If nothing
        /// matches, it returns 0, the same as for the first item.
        /// </summary>
        public int SelectedActionIndex
        {
            get
            {
                int index = 0;
                foreach (SolriTiaDropDownItem item in this.SolriTiaDropDownList_Action.Items)
                {
                    if (this.SolriTiaDropDownList_Action.SelectedItem == item)
                        return index;

                    index++;
                }

                return 0;
            }
            // Values at or past the item count fall back to item 0. With the single "Standalone"
            // item, setting 3 selects item 0.
            set
            {
                if (value < this.SolriTiaDropDownList_Action.Items.Count)
                    this.SolriTiaDropDownList_Action.SelectedItem = this.SolriTiaDropDownList_Action.Items[value];
                else
                    this.SolriTiaDropDownList_Action.SelectedItem = this.SolriTiaDropDownList_Action.Items[0];
            }
        }

        /// <summary>
        /// InitializeComponent runs first so that the named drop-down exists. The handler is
        /// attached only after the first selection is made, so building the control never raises
        /// OnSelectedActionIndexChanged.
        /// </summary>
        public SupplierButton(String supplierGUID, bool isDDEavailable)
        {
            InitializeComponent();

            this.SupplierGUID = supplierGUID;

            this.SolriTiaDropDownList_Action.Items.Add(new SolriTiaDropDownItem("Standalone", "standalone"));

            this.SolriTiaDropDownList_Action.SelectedItem = this.SolriTiaDropDownList_Action.Items[0];

            this.SolriTiaDropDownList_Action.OnSelectedItemChanged += SolriTiaDropDownList_Action_OnSelectedItemChanged;
        }

        private void SolriTiaDropDownList_Action_OnSelectedItemChanged(object sender, EventArgs e)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (this._onSelectedActionIndexChanged != null)
                this._onSelectedActionIndexChanged(this, null);
        }

        public string SupplierGUID { get; set; }

        public System.Windows.Media.ImageSource LogoImageSource 
        {
            get { return this._logoImageSource; }
            set { this._logoImageSource = value; this.Image_Logo.Source = value; }
        }

        public String HeaderText
        {
            get { return this._headerText; }
            set { this._headerText = value; this.TextBlock_Header.Text = value; }
        }

        public String Description 
        {
            get { return this._description; }
            set { this._description = value; this.TextBlock_Description.Text = value; }
        }

        private void Border_Background_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover tint at alpha 200. MouseLeave keeps the same colour at alpha 0, so the tile
            // goes fully transparent again.
            this.Border_Background.Background = new SolidColorBrush(Color.FromArgb(200, 200, 200, 250));
        }

        private void Border_Background_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Border_Background.Background = new SolidColorBrush(Color.FromArgb(0, 200, 200, 250));
        }

        private void Border_Background_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._onClicked != null)
                this._onClicked(this, null);
        }

        /// <summary>
        /// Reads the supplier dataset only to find its icon file. The shortcut is named from the
        /// header text currently shown, so the tile's HeaderText should be set before this runs.
        /// </summary>
        private void MenuItem_AddShortcut_Click(object sender, RoutedEventArgs e)
        {
            String datasetPath = Helpers.GetSupplierDatasetPath(this.SupplierGUID);
            if (System.IO.File.Exists(datasetPath))
            {
                SupplierDataset supplierDataset = new SupplierDataset();
                supplierDataset.SafeReadXml(datasetPath);

                String currentPath = Assembly.GetExecutingAssembly().Location;
                String supplierHeader = this.TextBlock_Header.Text;

                // An empty path means the supplier has no icon GUID, so the shortcut keeps the
                // executable's default icon.
                String logoPath = "";
                if (!supplierDataset.Supplier[0].IsIcoFileGUIDNull())
                    logoPath = ElreRia.Helpers.GetFullFilePathOnDisk(supplierDataset, supplierDataset.Supplier[0].IcoFileGUID);

                Object shDesktop = (Object)"Desktop";
                WshShell shell = new WshShell();

                // The WSH SpecialFolders lookup resolves the user's Desktop folder, and the result
                // is cast from the COM object it returns.
                String shortcutAddress = (string)shell.SpecialFolders.Item(ref shDesktop) + "\\" + supplierHeader + " Library.lnk";

                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutAddress);

                shortcut.Description = "New shortcut for " + supplierHeader + " Library";
                // Targeting the executing assembly with the GUID as its argument makes the
                // shortcut open that one library directly through the Args[0] branch of OnStartup.
                shortcut.TargetPath = currentPath;
                shortcut.Arguments = this.SupplierGUID;

                if (logoPath != "")
                    shortcut.IconLocation = logoPath;

                shortcut.Save();

                System.Windows.MessageBox.Show("Shortcut added to Desktop", "Add shortcut", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("Supplier library not found on disk", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        { }
    }
}
