/*
 * Shows a supplier's licence agreement and records whether the user accepts it. On load, the
 * supplier is looked up by GUID in the local dataset. If it is found, its logo, name and
 * description are shown and the licence is downloaded as RTF from the web service. If not, the
 * custom installed suppliers file is searched and a built-in logo is shown instead. Failures show
 * a message and close the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using ElreRia;
using VeldeVo;
using DaldeVo;
using SolriTia.Logger;
using TextRange = System.Windows.Documents.TextRange;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Interaction logic for InstallSupplierDatabase.xaml
	/// </summary>
	public partial class InstallSupplierDatabase
	{
		#region Constructor
		#region --InstallSupplierDatabase
		public InstallSupplierDatabase(string supplierGUID)
		{
			InitializeComponent();
			SupplierGUID = supplierGUID;
		}
		#endregion
		#endregion

		#region Members
		#region --SupplierGUID (string)
		public string SupplierGUID { get; set; }
		/// <summary>
		/// Only Button_IAgree_Click sets this to true, so error paths and closing the window leave
		/// it false.
		/// </summary>
		public bool UserAgreed = false;

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			//read the solritia sources
            string pldataset_userpath = Helpers.GetSolriTiaDatasetPath();

			SolriTiaDataset pldataset = new SolriTiaDataset();
			// Without the dataset file there is nothing to look up, so the window closes right
			// away.
			if (File.Exists(pldataset_userpath))
				pldataset.SafeReadXml(pldataset_userpath, ReadXmlExtension.Mode.ReadSchema);

			else
			{
				MessageBox.Show("Oops! There's something wrong. SolriTia database was not found!");
				Close();
				return;
			}
			
			IEnumerable<SolriTiaDataset.SuppliersRow> suppliersrows = pldataset.Suppliers.Cast<SolriTiaDataset.SuppliersRow>().Where(suppliersrow => suppliersrow.GUID == SupplierGUID);
			// If several rows share the GUID, the first one is used.
			if (suppliersrows.Count() > 0)
			{
				var supplierrow = suppliersrows.First();
                System.Windows.Media.ImageSource source = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(supplierrow.GUID));
				Image_SupplierLogo.Source = source;
				TextBlock_Supplier.Text = supplierrow.Name;
				if(!supplierrow.IsDescriptionNull()) TextBlock_Description.Text = supplierrow.Description;

				//Download content of the EULA file from the web server
				bool useworkingfolder = false;

				// A registry value of 1 adds useworkingfolder=true to the request, and a missing
				// value reads as 0.
				if ((int)RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "download_workingfolder", 0) == 1) useworkingfolder = true;

				string web_address = Helpers.GetWebAddress(Helpers.WebMethods.SolriTiaWebService);
				// An empty address means no service address is available, so no request is made.
				if (web_address == "")
				{
					MessageBox.Show("Could not connect to SolriTia web server. Check your connection", "No connection", MessageBoxButton.OK, MessageBoxImage.Hand);
					Close();
					return;
				}

				// The result is address?supplierguid=<supplier>&fileguid=<EULA file GUID>.
				string url = web_address + "?supplierguid=" + SupplierGUID + "&fileguid=" + supplierrow.EULAFileGUID;
				if (useworkingfolder) url += "&useworkingfolder=true";

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				// The timeout is in milliseconds, so the request waits up to 50 seconds.
				request.Timeout = 50000;

				try
				{
					WebResponse response = request.GetResponse();

					if (response != null)
					{
						using (Stream responsestream = response.GetResponseStream())
						{
							// Selecting everything first makes the loaded RTF replace the whole
							// document instead of being inserted at the caret.
							RichTextBox_EULA.SelectAll();
							try
							{
								RichTextBox_EULA.Selection.Load(responsestream, System.Windows.DataFormats.Rtf);
							}
							catch
							{
								MessageBox.Show("Could not download the EULA file. Cannot continue.");
								response.Close();
								Close();
							}
							response.Close();
						}
					}
					else
					{
						MessageBox.Show("Oops! Could not connect to SolriTia server. Please try again later");
						Close();
					}
				}
				catch (Exception ex)
				{
					// This catches network errors and timeouts from GetResponse, and the message
					// is also written to the log.
					MessageBox.Show("Oops! Could not connect to SolriTia server. Please try again later");
					CommonHelpers.WriteLogLine(ex.Message);
					Close();
				}

			}
			else
			{
				//the supplier may be a custom installed one
				string custom_installed_supplier_database_path = Helpers.GetCustomInstalledSuppliersDatasetPath(true);

				InstalledSuppliersDataset currentcustomdb = new InstalledSuppliersDataset();
				if (File.Exists(custom_installed_supplier_database_path))
				{
                    currentcustomdb.SafeReadXml(custom_installed_supplier_database_path, ReadXmlExtension.Mode.InferSchema);

					var installedsupplier = currentcustomdb.InstalledSuppliers.Where(x => x.SupplierGUID.Equals(SupplierGUID)).FirstOrDefault();
					if (installedsupplier != null)
					{
                        System.Windows.Media.ImageSource source = UIHelpers.ImageToImageSource(CommonHelpers.Base64StringToImage(Helpers.MylibLogoAsString()));
						Image_SupplierLogo.Source = source;
						// Custom installed suppliers have no name here, so the GUID is shown in
						// its place.
						TextBlock_Supplier.Text = installedsupplier.SupplierGUID;
					}
				}
				else
				{
					MessageBox.Show("CustomInstalledSupplierDatabase not found!");
					Close();
				}
			}
		}
		#endregion
		#endregion

		#region Events
		#region --Button_IDoNotAgree_Click
		private void Button_IDoNotAgree_Click(object sender, RoutedEventArgs e)
		{
			UserAgreed = false;
			Close();
		}
		#endregion

		#region --Button_IAgree_Click
		private void Button_IAgree_Click(object sender, RoutedEventArgs e)
		{
			UserAgreed = true;
			Close();
		}
		#endregion
		#endregion
	}
}
