using System.Windows;
using System.Windows.Controls;
using ElreRia;
using VeldeVo;

namespace SolriTia.StandAlone
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Started with a supplier GUID (CalneNor /restartstandalone, the desktop shortcuts, 011) it
        /// opens that library; started with none it lists the installed libraries, a SupplierButton
        /// each, and a click opens that library.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (e.Args.Length > 0)
            {
                OpenLibrary(e.Args[0]);
                return;
            }

            StackPanel list = new StackPanel();
            InstalledSuppliersDataset installed = new InstalledSuppliersDataset();
            installed.SafeReadXml(Helpers.GetInstalledSuppliersDatasetPath());
            foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in installed.InstalledSuppliers)
            {
                SupplierDataset supplier = new SupplierDataset();
                if (!supplier.SafeReadXml(Helpers.GetSupplierDatasetPath(row.SupplierGUID)) || supplier.Supplier.Count == 0)
                    continue;
                SupplierButton button = new SupplierButton(row.SupplierGUID, false);
                button.HeaderText = supplier.Supplier[0].Name;
                button.Clicked += (sender, args) => OpenLibrary(((SupplierButton)sender).SupplierGUID);
                list.Children.Add(button);
            }
            new Window { Title = "SolriTia", Width = 500, Height = 600, Content = new ScrollViewer { Content = list } }.Show();
        }

        /// <summary>
        /// 011's window for the supplier, opened as the other hosts open it (001, 021 Commands.OpenUI).
        /// </summary>
        private static void OpenLibrary(string supplierGUID)
        {
            ClientUI.MainWindow window = new ClientUI.MainWindow();
            window.CadSoftware = ConstsAndEnums.CADSoftware.Standalone;
            ClientUI.MainWindow.MainSupplierGUID = supplierGUID;
            window.Show();
        }
    }
}
