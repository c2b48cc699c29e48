/*
 * Builds three supplier lists filtered by a CAD platform bit mask: installed regular suppliers,
 * preinstalled suppliers and custom suppliers. ReadXml first clears all three. It then reads the
 * standard installed and supplier datasets, and after that the custom ones from paths chosen by
 * the centralized-data setting. An exception in the first stage is shown and reading moves on to
 * the custom stage. An exception in the custom stage is shown and ReadXml returns false. GetLogo
 * and GetLogoImagePath decode a supplier's base64 logo and cache it as a PNG file.
 */
using ElreRia;
using VeldeVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Media;
using static VeldeVo.ConstsAndEnums;

namespace ProdLib_TeklaExtension
{
    class SuppliersLists
    {
        /// <summary>
        /// Cast to int and ANDed with each row's CADPlatforms; a row is kept only if they share a
        /// set bit.
        /// </summary>
        public CADSoftware _cadSoftware;

        public List<SolriTiaDataset.SuppliersRow> _preinstalled = new List<SolriTiaDataset.SuppliersRow>();

        public List<SolriTiaDataset.SuppliersRow> _suppliers = new List<SolriTiaDataset.SuppliersRow>();
        /// <summary>
        /// Unlike the two lists above, kept in installed-index order rather than sorted by name.
        /// </summary>
        public List<SolriTiaDataset.SuppliersRow> _custom = new List<SolriTiaDataset.SuppliersRow>();

        public SuppliersLists(CADSoftware cadSoftware)
        {
            _cadSoftware = cadSoftware;

        }

        public bool ReadXml()
        {
            // Cleared so repeated calls don't append to earlier results; an early return leaves
            // them partly filled.
            _preinstalled = new List<SolriTiaDataset.SuppliersRow>();
            _suppliers = new List<SolriTiaDataset.SuppliersRow>();
            _custom = new List<SolriTiaDataset.SuppliersRow>();

            try
            {
                var installedSuppliersPath = Helpers.GetInstalledSuppliersDatasetPath();
                var installedSuppliersDataset = new InstalledSuppliersDataset();
                installedSuppliersDataset.SafeReadXml(installedSuppliersPath,
                ReadXmlExtension.Mode.Excluded);

                var prodlibPath = Helpers.GetSolriTiaDatasetPath();
                var prodlibDataset = new SolriTiaDataset();

                // Without the main dataset file, _suppliers and _preinstalled stay empty but the
                // custom stage still runs.
                if (File.Exists(prodlibPath))
                {
                    if (!prodlibDataset.SafeReadXml(prodlibPath,
                        ReadXmlExtension.Mode.Excluded)) return false;

                    // A row is added once per matching installed entry, so a GUID listed twice is
                    // added twice. Only rows whose PreInstalled is null or false count here.
                    foreach (var installedSupplier in installedSuppliersDataset.InstalledSuppliers)
                    {
                        foreach (var suppliersRow in prodlibDataset.Suppliers)
                        {
                            if (suppliersRow.GUID == installedSupplier.SupplierGUID)
                            {
                                if (suppliersRow.IsPreInstalledNull() || suppliersRow.PreInstalled == false)
                                {
                                   if (!suppliersRow.IsCADPlatformsNull() && ((suppliersRow.CADPlatforms & (int)_cadSoftware) > 0))
                                        _suppliers.Add(suppliersRow);
                                }
                            }
                        }
                    }

                    // Preinstalled rows are taken from the dataset whether or not they appear in
                    // the installed list.
                    foreach (var suppliersRow in prodlibDataset.Suppliers)
                    {
                        if (!suppliersRow.IsPreInstalledNull() && suppliersRow.PreInstalled == true)
                        {
                            if (!suppliersRow.IsCADPlatformsNull() && ((suppliersRow.CADPlatforms & (int)_cadSoftware) > 0))
                                _preinstalled.Add(suppliersRow);
                        }
                    }

                    _preinstalled.Sort((SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2) => emp1.Name.CompareTo(emp2.Name));
                    _suppliers.Sort((SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2) => emp1.Name.CompareTo(emp2.Name));
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }

            try
            {
                // True only if the settings file exists and its first Singles row has
                // UseCentralizedDataPath set and true.
                bool isCentralized = false;

                var clientSettingsCentralizedPath = Helpers.GetClientSettingsDatasetPath();
                var clientSettingsCentralized = new ClientSettings();

                if(File.Exists(clientSettingsCentralizedPath))
                {
                    clientSettingsCentralized.SafeReadXml(Helpers.GetClientSettingsDatasetPath(),
                   ReadXmlExtension.Mode.CentralizedDataPathCheck);

                    if (clientSettingsCentralized.Singles.Count > 0 && !clientSettingsCentralized.Singles[0].IsUseCentralizedDataPathNull() && clientSettingsCentralized.Singles[0].UseCentralizedDataPath)
                    {
                        isCentralized = true;
                    }
                }

                var customInstalledSuppliersPath = Helpers.GetCustomInstalledSuppliersDatasetPath(isCentralized);
                var CustomProdLibPath = Helpers.GetCustomSolriTiaDatasetPath(isCentralized);

                var customInstalledSuppliersDataset = new InstalledSuppliersDataset();
                customInstalledSuppliersDataset.SafeReadXml(customInstalledSuppliersPath,
                ReadXmlExtension.Mode.All);

                if (customInstalledSuppliersDataset.InstalledSuppliers.Count > 0)
                {
                    // Rows without an Index are numbered 0, 1, 2 in the order met, e.g. null, 5,
                    // null becomes 0, 5, 1. The numbers go only into the in-memory rows.
                    int index = 0;
                    foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in customInstalledSuppliersDataset.InstalledSuppliers)
                    {
                        if (row.IsIndexNull())
                        {
                            row.Index = index++;
                        }
                    }

                    var sortedRows = customInstalledSuppliersDataset.InstalledSuppliers.ToList();
                    // This sort fixes the order in which custom suppliers enter _custom.
                    sortedRows.Sort(new InstalledSuppliersRowIndexComparer());

                    var customProdlibDataset = new SolriTiaDataset();

                    if (File.Exists(CustomProdLibPath))
                    {
                        try
                        {
                            // Plain ReadXml throws on a malformed file, which is reported with its
                            // path before returning false.
                            customProdlibDataset.ReadXml(CustomProdLibPath);
                        }
                        catch
                        {
                            ShowError("The file '" + CustomProdLibPath + "' is not valid. Try deleting the file to fix the problem.");
                            return false;
                        }


                        foreach (var row in sortedRows)
                        {
                            var suppliersRows = (from suppliersrow in customProdlibDataset.Suppliers.Cast<SolriTiaDataset.SuppliersRow>()
                                                 where suppliersrow.GUID == row.SupplierGUID
                                                 select suppliersrow);

                            // Only the first supplier row with the GUID is used.
                            if (suppliersRows.Count() > 0)
                            {
                                var suppliersRow = suppliersRows.First();
                                if (!suppliersRow.IsCADPlatformsNull() && ((suppliersRow.CADPlatforms & (int)_cadSoftware) > 0))
                                    _custom.Add(suppliersRow);
                            }
                        }
                    }
                }

                // Also true when the custom files are absent and _custom stays empty.
                return true;
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
        }

        public static System.Drawing.Image GetLogo(SolriTiaDataset.SuppliersRow supplierRow)
        {
            return CommonHelpers.Base64StringToImage(supplierRow.LogoAsString);
		}
	
        /// <summary>
        /// The folder is DMD next to the public ProdLib data folder. The file name is lowercased
        /// with spaces as underscores, e.g. "Steel Parts" gives logo_steel_parts.png.
        /// </summary>
        public static string GetLogoImagePath(string supplierName, System.Drawing.Image img)
        {
            var appfolder = FreeCADHelper.fixPath(System.IO.Path.GetFullPath(FreeCADHelper.fixPath(Helpers.GetPublicDataFolderPath("ProdLib", "ProdLib")) + "/../DMD"));
            var logoImagePath = System.IO.Path.Combine(appfolder, "logo_" + supplierName.ToLower().Replace(" ", "_") + ".png");
            // An existing file is reused, not overwritten. A failed save is ignored and the path
            // is still returned.
            if (!System.IO.File.Exists(logoImagePath))
            {
                try
                {
                    img.Save(logoImagePath, System.Drawing.Imaging.ImageFormat.Png);
                }
                catch
                {

                }
            }
            return logoImagePath;
        }

        /// <summary>
        /// Shows a modal WinForms error box and returns once it is closed.
        /// </summary>
        private static void ShowError(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
