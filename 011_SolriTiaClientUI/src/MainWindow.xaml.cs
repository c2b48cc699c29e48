/*
 * Sets up and runs the client's main library window, with nearly all setup done in Window_Loaded
 * in a fixed order. That order is: client settings, supplier windows (the main one and, when the
 * supplier enables build-up, the build-up one), user and library settings, GUID repair,
 * localization and starting tab, then the documents browser with the supplier's HTML page. After
 * the browser starts, the scripting object gets the supplier and any preselected item,
 * translations from every supplier window are merged into one dictionary, a timer starts and
 * settings.json is read. writeProductCard is separate from that path: it loads a product card
 * extension from the supplier's files and has it render a card from a template.
 */
using CefSharp;
using CefSharp.WinForms;
using log4net;
using MyLibrary;

using ElreRia;
using DaldeVo;
using VeldeVo;
using System.Drawing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using DataTable = System.Data.DataTable;
using FlowDirection = System.Windows.FlowDirection;
using Form = System.Windows.Forms.Form;
using MessageBox = System.Windows.MessageBox;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using Size = System.Windows.Size;
using Application = System.Windows.Application;
using AnchorStyles = System.Windows.Forms.AnchorStyles;
using static VeldeVo.ConstsAndEnums;
using System.Windows.Interop;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Win32 imports for reparenting windows, moving focus and asking which process owns the
		/// foreground window.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetParent(int child, int parent);

		[DllImport("user32.dll")]
		private static extern nint SetForegroundWindow(nint hWnd);

		[DllImport("user32.dll")]
		private static extern nint SetFocus(nint hWnd);

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		static extern nint GetForegroundWindow();

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		static extern int GetWindowThreadProcessId(nint handle, out int processId);


		public bool Quit;
		public bool insertRequested;
		public InsertRequestEventArgs InsertInfo;
		public bool updateMode;
		public bool updateEnabled = false;
		public string PreselectedItemGUID = "";
		public string updateAttachmentName = "";
		/// <summary>
		/// Backing delegate for OnInsertRequested; the explicit add/remove accessors forward
		/// subscriptions here so code inside this class can raise the event through the field.
		/// </summary>
		private event OnInsertRequestedEventHandler _onInsertRequested;

		public event OnInsertRequestedEventHandler OnInsertRequested
		{
			add { _onInsertRequested += value; }
			remove { _onInsertRequested -= value; }
		}

		/// <summary>
		/// Backing delegate for OnCADEXtensionRequested, wired the same way as the insert event
		/// above.
		/// </summary>
		private event OnCADExtensionRequestedEventHandler _onCADExtensionRequested;

		public event OnCADExtensionRequestedEventHandler OnCADEXtensionRequested
		{
			add { _onCADExtensionRequested += value; }
			remove { _onCADExtensionRequested -= value; }
		}

		public event EventHandler<RestartUIEventArgs> OnRestartUI;

		private ObjectForScripting _objectForScripting;

		private TemplateNetScripting _templatenetscripting;

		private bool DMDNotInitialized;
		private DispatcherTimer _actionTimer;
		private List<SupplierDataset.ItemsRow> _itemsOnSelectItemPage;

		private UserSettings _usersettings = new UserSettings();

		public string UserConfigurationToLoad;
		public string PreviousHtmlFile = "";
		private ElreRia.LibrarySettings _librarysettingsdataset;

		public bool allowWindowOpacity;
		private bool enableWindowOpacityOnMouseLeave;

		/// <summary>
		/// Raised with true right after the window is shown and with false just before it is
		/// hidden, by the Show and Hide methods below.
		/// </summary>
		public event EventHandler<bool> OnShow;

		private bool _reopenUI = true;
		public PropertyValues UserEditedPropertyValues = new PropertyValues();

		public String FrameWindowInstanceGUID = Helpers.CreateGUID();

		public string RevitTypeToAdd = "";
		private bool _cancelled;

		public ConstsAndEnums.StructuralTypes StructuralType = ConstsAndEnums.StructuralTypes.Symbol;

		public Settings LibrarySettings;

		private string defaultwebpage = "";
		private String _librarysettingspath = "";

		private bool enableWebBrowser = true;
		private ChromiumWebBrowser wb_documents;
		/// <summary>
		/// Holds int.MaxValue until a caller sets SoftwareVersion.
		/// </summary>
		private decimal _softwareVersion = int.MaxValue;
		private ConstsAndEnums.CADSoftware _cadsoftware_ = ConstsAndEnums.CADSoftware.Undefined;

		private bool isResizing;
		private System.Windows.Point startPosition;
		private Size startSize;

		public Dictionary<string, ChromiumWebBrowser> ConfiguratorBrowsers = new Dictionary<string, ChromiumWebBrowser>();
		public Dictionary<string, IPlainBowserInstanceHandler> BrowserInstanceHandlers = new Dictionary<string, IPlainBowserInstanceHandler>();


	    public decimal SoftwareVersion
		{
			get { return _softwareVersion; }
			set { _softwareVersion = value; }
		}

	    public bool Cancelled
		{
			get { return _cancelled; }
			set { _cancelled = value; }
		}

	    public ConstsAndEnums.CADSoftware CadSoftware
		{
			get { return _cadsoftware_; }
			set { _cadsoftware_ = value; }
		}

	    public CADSoftware RelatedCadSoftware => GetRelatedCADSoftware(CadSoftware, SoftwareVersion);

	    /// <summary>
	    /// For Inventor_x64 the result is Inventor_x64 | Inventor_x32, so both flags are set; any
	    /// other value comes back unchanged.
	    /// </summary>
	    public static CADSoftware GetRelatedCADSoftware(CADSoftware cadSoftware, decimal cadSoftwareVersion)
	    {
		    var adjustedCadSoftwareEnum = cadSoftware;
	        if (cadSoftware == CADSoftware.Inventor_x64)
	        {
	            adjustedCadSoftwareEnum |= CADSoftware.Inventor_x32;
	        }

	        return adjustedCadSoftwareEnum;
	    }

		/// <summary>
		/// Turns the executing assembly's CodeBase URI into a local file path and returns its
		/// folder.
		/// </summary>
		public static string AssemblyDirectory
		{
			get
			{
				string codeBase = Assembly.GetExecutingAssembly().CodeBase;
				return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
			}
		}

		private string _mainSupplierName = "";
		public bool processWasActive;
		/// <summary>
		/// Looks up the supplier's CADExtensions row named ProductCardExtension, loads that file as
		/// an assembly, instantiates the first type implementing IProductCardExtension and lets it
		/// build the card from the template, a context and a data provider bound to this window.
		/// </summary>
		public String writeProductCard(string itemGuid, Dictionary<string, PropertyValueInfo> propvalues,
			string templateFilePath, SupplierDataset supplierdataset)
		{
			IProductCardExtension productCardExtension = null;
			string productCardExtensionFileId =
				supplierdataset.CADExtensions.FirstOrDefault(x =>
					x.Name == "ProductCardExtension")
					?.FileGUID;
			if (productCardExtensionFileId != null)
			{
				Assembly assembly =
					Assembly.UnsafeLoadFrom(
						Helpers.GetFullFilePathOnDisk(supplierdataset,
							productCardExtensionFileId));
				// The inner break only leaves the interface loop, so the null check after it is
				// what stops the scan over types once an instance exists.
				foreach (var type in assembly.GetTypes())
				{
					foreach (Type i in type.GetInterfaces())
					{
						if (i == typeof(IProductCardExtension))
						{
							// CreateInstance with only a type name uses the type's public
							// parameterless constructor.
							productCardExtension =
								assembly.CreateInstance(type.FullName)
									as IProductCardExtension;
							break;
						}
					}

					if (productCardExtension != null)
					{
						break;
					}
				}
			}

			// Reached both when the supplier lists no ProductCardExtension file and when the
			// loaded assembly has no implementing type; the caller then gets an empty string.
			if (productCardExtension == null)
			{
				System.Windows.MessageBox.Show("Could not find 'ProductCardExtension'.", "Error", MessageBoxButton.OK,
					MessageBoxImage.Error);
				return "";
			}

			ClientContext clientContext = new ClientContext();
			// Indexing Supplier[0] requires the dataset to hold at least one Supplier row.
			clientContext._supplierGuid = supplierdataset.Supplier[0].GUID;
			clientContext._itemGuid = itemGuid;
			clientContext._localization = _selectedlocalization;
			ClientDataProvider clientDataProvider = new ClientDataProvider(this, supplierdataset);


			return productCardExtension.CreateProductCard(clientContext, templateFilePath, clientDataProvider);

		}

		public UITab OverrideOpenInUITab { get; set; }
		public UITab SelectedUITab1 { get; set; }
		/// <summary>
		/// Static, so the tab chosen by openDefaultTab is shared by every MainWindow instance.
		/// </summary>
		public static UITab SelectedUITab2 { get; set; }


	    public MainWindow()
		{
			// The instance is stored in lastInstance before InitializeComponent runs.
			lastInstance = this;
			windowRunning = true;
			InitializeComponent();
			CommonHelpers.WriteLogLine("SolriTia.ClientUI.MainWindow: constructor start");
			OverrideOpenInUITab = UITab.NotDefined;
			windowRunning = true;
			CommonHelpers.WriteLogLine("SolriTia.ClientUI.MainWindow: constructor end");
		}

		public CADData CadData { get; set; }

		private void Show()
		{
		    base.Show();
		    OnShow?.Invoke(this, true);
		}

		private void Hide()
		{
			OnShow?.Invoke(this, false);
			base.Hide();
		}


		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Keeps the window on the primary screen: with a 1080-pixel screen height, a taller
			// window is cut to 1030 and moved to the top.
			if (Height > SystemParameters.PrimaryScreenHeight - 50)
			{
				Height = SystemParameters.PrimaryScreenHeight - 50;
				Top = 0;
			}

			// A testmode.txt file in the public data folder only triggers this notice; nothing
			// else here depends on it.
			string testmodefile = FileHelpers.PathCombine(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), "testmode.txt");
			if (File.Exists(testmodefile))
			{
				MessageBox.Show("You are running the software in test mode. Remove the file '" + testmodefile +
								"' to exit test mode.",
					"Entering testmode", MessageBoxButton.OK, MessageBoxImage.Information);
			}

			Quit = false;

			if (UserEditedPropertyValues == null)
			{
				UserEditedPropertyValues = new PropertyValues();
			}

			if (CadSoftware == CADSoftware.Bricscad)
			{
				ShowInTaskbar = true; // does not work inside the application. It has to become an independent application.
			}

			// Writes the window handle to standard output as a key=value line.
			Console.WriteLine("external_outputvalue_supplierwindowhandle=" + WindowHandle.ToString());


			if (CadSoftware == CADSoftware.Inventor_x64)
			{
				ShowInTaskbar = true; // does not work inside the application. It has to become an independent application.
			}

			_mainSupplierName = MainSupplierGUID;

			string localPath = Helpers.GetClientSettingsDatasetPath();
			ClientSettings clientSettingsDataset = new ClientSettings();
			ReadXmlExtension.SafeReadXml(clientSettingsDataset, localPath, ReadXmlExtension.Mode.StackCorruptionWorkaround);
			// Adds a default row when the file gave none, so Singles[0] can be indexed below.
			if (clientSettingsDataset.Singles.Count() == 0)
			{
				clientSettingsDataset.Singles.AddSinglesRow(false, "");
			}

			// Centralized storage is switched on only when the column is present and true; a null
			// value leaves the flag as it was.
			if (clientSettingsDataset.Singles[0].IsUseCentralizedDataPathNull() == false &&
				clientSettingsDataset.Singles[0].UseCentralizedDataPath == true)
			{
				UseCentralizedDataStorage = true;
			}

			_mainWindow = this;


			// The main supplier window must exist before the title uses its name and before
			// fixGUIDsInTables walks _suppliersWindows.
			SupplierWindow mainsupplierwindow = GetOrCreateSupplierWindow(MainSupplierGUID);

			Title = "SolriTia (beta) | " + mainsupplierwindow._supplierName + " library";

			SupplierDataset.SupplierRow buildupsupplier =
				mainsupplierwindow._supplierdataset.Supplier.FirstOrDefault();
			if (buildupsupplier != null)
			{
				if (buildupsupplier.IsEnableBuildUpNull() == false && buildupsupplier.EnableBuildUp > 0)
				{
					// The build-up supplier's window is created only when EnableBuildUp is set and
					// above zero; the returned window is not kept here.
					GetOrCreateSupplierWindow(SystemExtension.BuildUpSupplierGUID);

				}
			}


			readUserSettings();

			// Runs after the supplier windows are created, since it walks _suppliersWindows.
			fixGUIDsInTables();
			var rows = MainSupplierDataset.Supplier.Cast<SupplierDataset.SupplierRow>()
				.Where(row => row.GUID == MainSupplierGUID);
			// First() throws InvalidOperationException if no Supplier row carries
			// MainSupplierGUID.
			var mainsupplierrow = rows.First();


			_librarysettingspath = Helpers.GetLibrarySettingsDatasetPath();
			_librarysettingsdataset = new ElreRia.LibrarySettings();
			if (File.Exists(_librarysettingspath))
			{
				// Read errors are swallowed, leaving the dataset empty; openDefaultTab then finds
				// no row and falls back to the Configurator tab.
				try
				{
					_librarysettingsdataset.SafeReadXml(_librarysettingspath,
						ReadXmlExtension.Mode.RefreshMemoryLocationWorkaround);
				}
				catch
				{
				}
			}

			_selectedlocalization = getSelectedLocalization();


			// Must follow the assignment of _librarysettingsdataset above, because openDefaultTab
			// reads from it.
			openDefaultTab(mainsupplierrow);

			if (enableWebBrowser)
			{
				// Without a previous page, the supplier row's HTMLFileGUID picks the page; if no
				// file row matches, defaultwebpage stays empty.
				if (PreviousHtmlFile == "")
				{
					var filerows = MainSupplierDataset.Files.Cast<SupplierDataset.FilesRow>()
						.Where(row => row.GUID == mainsupplierrow.HTMLFileGUID);
					if (filerows.Count() > 0)
					{
						var filerow = filerows.First();
						string fullfilepath = Helpers.GetFullFilePathOnDisk(MainSupplierDataset, filerow.GUID);
						defaultwebpage = fullfilepath;
					}
				}
				else
				{
					defaultwebpage = PreviousHtmlFile;
				}

				try
				{
					bool issucces = initializeDocumentsBrowser(defaultwebpage);
					if (issucces == false)
					{
						// Returning here skips everything below, including the scripting setup,
						// the translation dictionary, the timer and settings.json.
						return;
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message);
					throw err;
				}
			}

			_objectForScripting.setSupplierGUID(MainSupplierGUID);




			// In update mode the caller's PreselectedItemGUID wins; otherwise a requested user
			// configuration is loaded and the item it returns, if any, is preselected.
			if (updateMode)
			{
				_objectForScripting.setPreselectedItemGuid(PreselectedItemGUID);
			}

			else if ((UserConfigurationToLoad != null) && (mainsupplierrow != null))
			{
				string itemguid = _objectForScripting.loadUserConfiguration(UserConfigurationToLoad);
				if (itemguid != null)
				{
					_objectForScripting.setPreselectedItemGuid(itemguid);
				}
			}

			// Falls back to "en" only when more than one localization is released and none is
			// selected: two released and "" gives "en", while exactly one released leaves ""
			// unchanged.
			int number_of_releasedlocalizations = 0;
			foreach (SupplierDataset.LocalizationsRow localization in MainSupplierDataset.Localizations)
			{
				if (localization.IsIsReleasedNull() == false && localization.IsReleased == true)
				{
					number_of_releasedlocalizations++;
				}
			}

			if (number_of_releasedlocalizations > 1 && _selectedlocalization == "")
			{
				_selectedlocalization = "en";
			}

			// Rebuilt on each load; supplier windows are visited in list order and the first
			// translation seen for a word and localization is kept.
			_languagedictionary = new Dictionary<string, Dictionary<string, string>>();

			foreach (SupplierWindow supplierWindow in _suppliersWindows)
			{
				foreach (SupplierDataset.TranslationsRow translation in supplierWindow._supplierdataset.Translations)
				{
					if (_languagedictionary.ContainsKey(translation.Word) == false)
					{
						_languagedictionary.Add(translation.Word, new Dictionary<string, string>());
					}

					// The word key is added above even when its translation is null, so a word can
					// map to an empty inner dictionary.
					if (translation.IsTranslationNull() == false &&
						_languagedictionary[translation.Word].ContainsKey(translation.LocalizationName) == false)
					{
						_languagedictionary[translation.Word].Add(translation.LocalizationName, translation.Translation);
					}
				}
			}

			createGroupSelectionItems(mainsupplierrow);

			enableWindowOpacityOnMouseLeave = false;

			_actionTimer = new DispatcherTimer(DispatcherPriority.Normal);
			// The single-argument TimeSpan constructor counts ticks of 100 ns, so 2000 gives an
			// interval of 0.2 ms.
			_actionTimer.Interval = new TimeSpan(2000);
			_actionTimer.Tick += _actionTimer_Tick;
			_actionTimer.Start();

			// Reads the user settings into a separate local dataset; the defaults set on it here
			// do not change _usersettings.
			String userfilepath = Helpers.GetUserSettingsDatasetPath();
			UserSettings usersettingsset = new UserSettings();
			ReadXmlExtension.SafeReadXml(usersettingsset, userfilepath, ReadXmlExtension.Mode.StackCorruptionWorkaround);
			if (usersettingsset.Singles.Count() == 0)
			{
				usersettingsset.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false,
					Helpers.GetArchiCADSolriTiaFolderPath(), "");
			}

			if (usersettingsset.Singles[0].IsInformAboutSoftwareUpdatesAutomaticallyNull())
			{
				usersettingsset.Singles[0].InformAboutSoftwareUpdatesAutomatically = true;
			}

			if (usersettingsset.Singles[0].InformAboutSoftwareUpdatesAutomatically)
			{
				setNewVersionIndicatorsAppearance(false);
			}

			// The UI reopens after insert when the setting is missing or true, but never in update
			// mode.
			if ((usersettingsset.Singles[0].IsReOpenUIAfterInsertNull() ||
				 usersettingsset.Singles[0].ReOpenUIAfterInsert) &&
				updateMode == false)
			{
				_reopenUI = true;
			}
			else
			{
			    _reopenUI = false;
			}

			String settingsFilePath = FileHelpers.PathCombine(Helpers.GetSupplierFilesPath(MainSupplierGUID),
				"settings.json");
			// When settings.json is missing, LibrarySettings keeps whatever value it already had.
			if (File.Exists(settingsFilePath))
			{
				using (StreamReader file = new StreamReader(settingsFilePath))
				{
					string settingsjson = file.ReadToEnd();
					JavaScriptSerializer srcserializer = new JavaScriptSerializer();

					LibrarySettings = (Settings)srcserializer.Deserialize(settingsjson, typeof(Settings));
				}
			}
		}


		/// <summary>
		/// Returns the supplier's template folder, or the library root when templatefiles is false,
		/// taken from the custom installed-suppliers dataset. The dataset read by
		/// GetCustomInstalledSuppliersDatasetPath(true) is checked first and the one from
		/// GetCustomInstalledSuppliersDatasetPath(false) second. A match counts only if that
		/// directory exists; otherwise the result is "".
		/// </summary>
		private static String checkCustomPath(string SupplierGUID, bool templatefiles = true)
		{
			string suppliersdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
			InstalledSuppliersDataset suppliersdataset = new InstalledSuppliersDataset();
			if (File.Exists(suppliersdatasetpath))
			{
				suppliersdataset.SafeReadXml(suppliersdatasetpath, ReadXmlExtension.Mode.MemoryDatasetReadWorkaround);
				foreach (var supplier in suppliersdataset.InstalledSuppliers)
				{
					if (supplier.SupplierGUID.Equals(SupplierGUID))
					{
						string templatefolder = Path.Combine(supplier.CustomLibraryPath,
							Helpers.MyLibFTemplateFolderName);
						if (!templatefiles)
						{
							templatefolder = supplier.CustomLibraryPath;
						}

						if (Directory.Exists(templatefolder))
						{
							return templatefolder;
						}
					}
				}
			}

			// The second lookup runs only with centralized data storage, and only after the first
			// dataset gave no existing folder.
			if (UseCentralizedDataStorage)
			{
				suppliersdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(false);
				suppliersdataset.SafeReadXml(suppliersdatasetpath, ReadXmlExtension.Mode.MemoryDatasetReadWorkaround);
				foreach (var supplier in suppliersdataset.InstalledSuppliers)
				{
					if (supplier.SupplierGUID.Equals(SupplierGUID))
					{
						string templatefolder = Path.Combine(supplier.CustomLibraryPath,
							Helpers.MyLibFTemplateFolderName);
						if (!templatefiles)
						{
							templatefolder = supplier.CustomLibraryPath;
						}

						if (Directory.Exists(templatefolder))
						{
							return templatefolder;
						}
					}
				}
			}

			return "";
		}

		/// <summary>
		/// Loads the user settings into _usersettings, adds a default row when the file has none,
		/// and turns null library-update, software-update and reopen-after-insert flags into true.
		/// </summary>
		private void readUserSettings()
		{
			String userfilepath = Helpers.GetUserSettingsDatasetPath();
			ReadXmlExtension.SafeReadXml(_usersettings, userfilepath, ReadXmlExtension.Mode.StackCorruptionWorkaround);
			if (_usersettings.Singles.Count() == 0)
			{
				_usersettings.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false,
					Helpers.GetArchiCADSolriTiaFolderPath(), "");
			}

			if (_usersettings.Singles[0].IsInformAboutLibraryUpdatesAutomaticallyNull())
			{
				_usersettings.Singles[0].InformAboutLibraryUpdatesAutomatically = true;
			}

			if (_usersettings.Singles[0].IsInformAboutSoftwareUpdatesAutomaticallyNull())
			{
				_usersettings.Singles[0].InformAboutSoftwareUpdatesAutomatically = true;
			}

			if (_usersettings.Singles[0].IsReOpenUIAfterInsertNull())
			{
				_usersettings.Singles[0].ReOpenUIAfterInsert = true;
			}
		}

		/// <summary>
		/// Writes the whole _usersettings dataset back, including any defaults filled in by
		/// readUserSettings.
		/// </summary>
		private void writeUserSettings()
		{
			String userfilepath = Helpers.GetUserSettingsDatasetPath();
			_usersettings.WriteXml(userfilepath);
		}

		/// <summary>
		/// Uses the stored SelectedTab2 for the main supplier but raises it to at least
		/// Configurator, so a stored value below Configurator opens Configurator; a missing row or
		/// null value also gives Configurator.
		/// </summary>
		private void openDefaultTab(SupplierDataset.SupplierRow mainsupplierrow)
		{
			ElreRia.LibrarySettings.LibrariesRow librarysettingsrow =
				_librarysettingsdataset.Libraries.FindBySupplierGUID(MainSupplierGUID);

			if (librarysettingsrow == null || librarysettingsrow.IsSelectedTab2Null())
			{
				SelectedUITab2 = UITab.Configurator;
			}
			else
			{
				SelectedUITab2 = (UITab) Math.Max(librarysettingsrow.SelectedTab2, (int) UITab.Configurator);
			}
		}

		/// <summary>
		/// Gives a new GUID to every Localizations, Words, Translations and OpenAttachmentBlacklist
		/// row that lacks one, across all supplier windows; the datasets are only changed in memory
		/// here.
		/// </summary>
		private void fixGUIDsInTables()
		{
			foreach (SupplierWindow supplierWindow in _suppliersWindows)
			{
				foreach (SupplierDataset.LocalizationsRow localization in supplierWindow._supplierdataset.Localizations)
				{
					if (localization.IsGUIDNull())
					{
						localization.GUID = Helpers.CreateGUID();
					}
				}

				foreach (SupplierDataset.WordsRow word in supplierWindow._supplierdataset.Words)
				{
					if (word.IsGUIDNull())
					{
						word.GUID = Helpers.CreateGUID();
					}
				}

				foreach (SupplierDataset.TranslationsRow translation in supplierWindow._supplierdataset.Translations)
				{
					if (translation.IsGUIDNull())
					{
						translation.GUID = Helpers.CreateGUID();
					}
				}

				foreach (var blacklistrow in supplierWindow._supplierdataset.OpenAttachmentBlacklist)
				{
					if (blacklistrow.IsGUIDNull())
					{
						blacklistrow.GUID = Helpers.CreateGUID();
					}
				}
			}
		}



		/// <summary>
		/// Runs the update manager's version read from file and the current version lookup.
		/// </summary>
		private void setNewVersionIndicatorsAppearance(bool informWithMsgBox)
		{
		    UpdateManager.GetSoftwareVersionFromFile();
		    SolriTiaVersion.GetVersion();
		}
	}
}
