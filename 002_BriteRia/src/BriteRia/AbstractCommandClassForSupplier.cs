/*
 * Opens the product-library window for a Revit command and connects it back to the model.
 * ExecuteImpl reads stored XML from a selected family instance, collects its parameter values and
 * the project levels, loads the main, custom and supplier datasets chosen by the concrete
 * command's type name, then shows the window. Window events only enqueue actions on
 * ApplicationClass.ProcessActions, while the instance handlers do the work through InsertEditTools
 * or an extension DLL. Lengths cross to the window in millimetres, converted from Revit's internal
 * feet by 304.8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Media.TextFormatting;
using System.Xml;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ElreRia;
using MelsaZa;
using SolriTia.IPCCommon;
using VeldeVo;
using System.Globalization;


namespace BriteRia
{
    /// <summary>
    /// Concrete commands pick their library by type name: exactly CommandClass uses the main
    /// library, names containing CommandClassCL use the custom library, and any other name supplies
    /// a supplier index after its prefix.
    /// </summary>
    public abstract class AbstractCommandClassForSupplier : AbstractCommandClass
    {
        /// <summary>
        /// Order matters: the previous window is closed first, the static current instance is set
        /// so the insert handlers that consult it see this command, and the selection is read
        /// before the new window is created. Any early return leaves the window unshown.
        /// </summary>
        public Autodesk.Revit.UI.Result ExecuteImpl(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // If the previous window cannot be closed, the command fails before touching any
            // shared state.
            if (!IPCWrapper_MainWindow.CloseLastInstance()) return Result.Failed;


            _currentCommandClassInstance = this;
            this.SetCommandEntryPoint(commandData);

            FamilyInstanceData fid = new FamilyInstanceData();


            // Only the first selected element is examined, and only a FamilyInstance switches the
            // command into edit mode; family2editid stays 0 for a new insert.
            ICollection<ElementId> ids = UIApp.ActiveUIDocument.Selection.GetElementIds();
            int family2editid = 0;
            bool modify = false;
            if (ids.Count > 0)
            {
                Object firstId = UIDoc.Document.GetElement(ids.First());
                if (firstId is FamilyInstance)
                {
                    FamilyInstance selected = (FamilyInstance)firstId;
                    family2editid = selected.Id.IntegerValue;
                    String xml = "";
                    // The stored data is the value of the first parameter named ProdLibData; an
                    // empty value skips parsing.
                    foreach (Parameter param in selected.Parameters)
                    {
                        if (param.Definition.Name == "ProdLibData")
                        {
                            xml = param.AsString();
                            break;
                        }
                    }
                    if (xml != "")
                    {
                        // A parse failure shows an error and logs it, but family2editid stays set,
                        // so the command still continues in edit mode with whatever fid holds.
                        try
                        {
                            StringReader reader = new StringReader(xml);
                            // DTD processing is prohibited and no resolver is set, so a document
                            // containing a DTD throws into the catch below and no external
                            // resources are fetched.
                            fid.ReadXml(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));

                        }
                        catch (Exception ee)
                        {
                            MessageBox.Show("Could not retrieve the existing parameter values", "Error parsing xml", MessageBoxButton.OK, MessageBoxImage.Error);
                            CommonHelpers.WriteLogLine(ee.Message);
                        }
                    }


                }
            }

            // For a new insert propvalues stays null, and that null is what the window receives;
            // prevHtmlFile is always passed as empty.
            PropertyValues propvalues = null;
            string prevHtmlFile = "";

            window = new IPCWrapper_MainWindow();

            if (family2editid != 0)
            {
                modify = true;

                // IsUpdatingFamily is static, so it is set on both branches to replace the value a
                // previous run left behind.
                IPCWrapper_MainWindow.IsUpdatingFamily = true;

                if (propvalues == null) propvalues = new PropertyValues();

                // Fills the edit values keyed by the item GUID from the XML; getPropertyValues
                // sets the override order.
                getPropertyValues(propvalues, family2editid, fid);
            }
            else IPCWrapper_MainWindow.IsUpdatingFamily = false;







            // Checked before any dataset file is read, so a cancelled window returns Cancelled
            // without loading anything.
            if (window.Cancelled)
            {
                return Result.Cancelled;
            }


            CADData cadData = new CADData();
            // Levels arrive in millimetres, with door flags from the stored LevelOpenings rows
            // applied by index.
            cadData.Levels = GetLevels(UIDoc.Document, fid);
            window.CadData = cadData;

            // overr is only used when EditIn parses; Enum.TryParse is case-sensitive here and also
            // accepts numeric text, so "2" becomes UITab value 2 even if no member has that value.
            ElreRia.UITab overr = ElreRia.UITab.Size;
            if (fid.Singles.Count > 0 && Enum.TryParse<ElreRia.UITab>(fid.Singles[0].EditIn, out overr)) window.OverrideOpenInUITab = overr;

            // Each handler only enqueues an ActionInformation; the CAD request goes to the static
            // queue handler, not to the OnCADEXtensionRequested override.
            window.OnInsertRequested += new EventHandler<InsertRequestEventArgs>(queue_window_OnInsertRequested);
            window.OnCADEXtensionRequested += new EventHandler<CADRequestEventArgs>(queue_window_OnCADEXtensionRequested);
            window.OnRestartUI += new EventHandler<RestartUIEventArgs>(window_OnRestartUI);

            window.CadSoftware = ConstsAndEnums.CADSoftware.Revit;
            // Parsed with the invariant culture so a dot separator works in any locale;
            // non-numeric text throws FormatException.
            window.SoftwareVersion = Convert.ToDecimal(ApplicationClass.CADVersion, CultureInfo.InvariantCulture);

            // The main dataset is required; the custom one is tried at its default path, then at
            // the alternate path from GetCustomSolriTiaDatasetPath(true), and the command fails
            // only if both are missing.
            string loc = ElreRia.Helpers.GetSolriTiaDatasetPath();
            if (!File.Exists(loc))
            {
                MessageBox.Show("Could not find ProdLib database");
                return Autodesk.Revit.UI.Result.Failed;
            }
            string customloc = ElreRia.Helpers.GetCustomSolriTiaDatasetPath();
            if (!File.Exists(customloc))
            {
                customloc = ElreRia.Helpers.GetCustomSolriTiaDatasetPath(true);
                if (!File.Exists(customloc))
                {
                    MessageBox.Show("Could not find MyLibProdLib database");
                    return Autodesk.Revit.UI.Result.Failed;
                }
            }

            bool centralizedlibraries = false;

            // Centralized libraries stay off when the settings file is absent or the flag is null;
            // only the first Singles row is read.
            ElreRia.ClientSettings settings = new ElreRia.ClientSettings();
            string settingspath = ElreRia.Helpers.GetClientSettingsDatasetPath();
            if (File.Exists(settingspath))
            {
                ReadXmlExtension.SafeReadXml(settings, settingspath);
                centralizedlibraries = !settings.Singles[0].IsUseCentralizedDataPathNull() && settings.Singles[0].UseCentralizedDataPath;
            }



            // Both library datasets are reread from disk on every run and kept in fields for later
            // handlers.
            _customProdlibdataset = new ElreRia.SolriTiaDataset();
            ReadXmlExtension.SafeReadXml(_customProdlibdataset, customloc, ReadXmlExtension.Mode.IncludeSchema);

            _prodlibdataset = new ElreRia.SolriTiaDataset();
            ReadXmlExtension.SafeReadXml(_prodlibdataset, loc, ReadXmlExtension.Mode.IncludeSchema);

            // Worked example: CommandClass3 has 12 characters before its digit, so Substring(12)
            // gives "3" and supplier Index 3; CommandClassCL5 uses Substring(14) for index 5.
            // int.Parse throws if the suffix is not a number.
            if (GetType().Name == "CommandClass")
            {
                IPCWrapper_MainWindow.MainSupplierGUID = "ProdLib";
            }
            else if (!GetType().Name.Contains("CommandClassCL"))
            {
                String indstr = GetType().Name;
                int classnumber = int.Parse(indstr.Substring(12));
                //load supplier dataset
                var e = _prodlibdataset.Suppliers.Cast<ElreRia.SolriTiaDataset.SuppliersRow>().Where(row => row.Index == classnumber);
                if (e.Count() == 0)
                {
                    MessageBox.Show("Could not find supplier index from ProdLib database");
                    return Result.Failed;

                }
                SolriTiaDataset.SuppliersRow s = e.First();
                IPCWrapper_MainWindow.MainSupplierGUID = s.GUID;

                string loc2 = ElreRia.Helpers.GetSupplierDatasetPath(s.GUID);
                _supplierDataset = new ElreRia.SupplierDataset();
                ReadXmlExtension.SafeReadXml(_supplierDataset, loc2, ReadXmlExtension.Mode.IncludeSchema);



            }
            else
            {
                String indstr = GetType().Name;
                int classnumber = int.Parse(indstr.Substring(14));
                //load supplier dataset
                var e = _customProdlibdataset.Suppliers.Cast<ElreRia.SolriTiaDataset.SuppliersRow>().Where(row => row.Index == classnumber);

                if (e.Count() == 0)
                {
                    // The centralized list continues the local numbering: with 3 local custom
                    // suppliers, class index 5 is looked up as Index 2 in the centralized dataset.
                    if (centralizedlibraries)
                    {
                        SolriTiaDataset sp = new SolriTiaDataset();
                        ReadXmlExtension.SafeReadXml(sp, ElreRia.Helpers.GetCustomSolriTiaDatasetPath(true));
                        e = sp.Suppliers.Cast<ElreRia.SolriTiaDataset.SuppliersRow>().Where(row => row.Index == classnumber - _customProdlibdataset.Suppliers.Count);
                    }
                    else
                    {
                        MessageBox.Show("Could not find supplier index from ProdLib database");
                        return Result.Failed;
                    }
                }
                SolriTiaDataset.SuppliersRow s = e.First();
                IPCWrapper_MainWindow.MainSupplierGUID = s.GUID;

                // The supplier file comes from the custom supplier path even when the row came
                // from the centralized dataset.
                string loc2 = ElreRia.Helpers.GetCustomSupplierDatasetPath(s.GUID);
                _supplierDataset = new ElreRia.SupplierDataset();
                ReadXmlExtension.SafeReadXml(_supplierDataset, loc2, ReadXmlExtension.Mode.IncludeSchema);

            }


            window.UserEditedPropertyValues = propvalues;
            window.PreviousHtmlFile = prevHtmlFile;

            // The configuration saved by a UI restart is consumed once and cleared, so later runs
            // start without it.
            if (ApplicationClass.AfterRestartUI != null)
            {
                window.UserConfigurationToLoad = ApplicationClass.AfterRestartUI.UserConfigurationToLoad;
                ApplicationClass.AfterRestartUI = null;
            }


            window.Show();

            return Result.Succeeded;
        }

        /// <summary>
        /// Replaced by each ExecuteImpl run.
        /// </summary>
        public SolriTia.IPCCommon.IPCWrapper_MainWindow window;

        /// <summary>
        /// Loaded from the main and supplier files by ExecuteImpl; null until a run reaches that
        /// step.
        /// </summary>
        public SolriTiaDataset _prodlibdataset;
        public SupplierDataset _supplierDataset;
        private SolriTiaDataset _customProdlibdataset;





        /// <summary>
        /// InsertEditTools runs first; if no insert is left pending afterwards, the static current
        /// command decides the follow-up: a WebLibCommandClass shows its web library, and any other
        /// command queues a toast notification.
        /// </summary>
        public override void OnInsertRequested(InsertRequestEventArgs e)
        {
            InsertEditTools.OnInsertRequested(e, this);
            if( _insertInProgress == null)
            {
                if (_currentCommandClassInstance is WebLibCommandClass) ((WebLibCommandClass)_currentCommandClassInstance).ShowWebLib();
                else IPCWrapper_MainWindow.EnqueueAction(new ActionInformation(null, ActionInformation.Actions.ShowToastNotification, "", "", ""));

            }

        }

        /// <summary>
        /// The argument e is not passed on; the pending _insertInProgress request is used instead.
        /// </summary>
        public override void AfterInsertRequested(List<ElementId> addedElements, InsertRequestEventArgs e)
        {

            InsertEditTools.AfterInsertRequested(addedElements, _insertInProgress, this);
        }

        
        /// <summary>
        /// Queues a model-transfer request carrying e instead of running the extension inside the
        /// event.
        /// </summary>
        public static void queue_window_OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {
            ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.Modeltransfer_Request, e));

        }

        /// <summary>
        /// Runs the extension with this command's stored CommandData and reports the returned text
        /// under the request GUID; error text from a failing Execute is reported with the same true
        /// flag as a normal result.
        /// </summary>
        public override void OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {

            ExtensionCallData calldata = e.Data;
        
            string data = launchCADExtension(CommandData, calldata);
            IPCWrapper_MainWindow.UpdateExtensionCallData(e.RequestGUID, true, data);
            

        }

        /// <summary>
        /// The first exported type implementing ICADExtension is created through its parameterless
        /// constructor, and its Execute(commandData, parameters) is invoked with the return cast to
        /// string. No matching type or method gives an empty string.
        /// </summary>
        public static string launchCADExtension(ExternalCommandData commandData, ExtensionCallData calldata)
        {
            string result = "";
            // Loading happens outside the try, so a bad path or file throws to the caller; the
            // loaded assembly stays in the process.
            Assembly asm = Assembly.UnsafeLoadFrom(calldata.DllFilePath);
            Type[] templist = asm.GetExportedTypes();
            Type extensionclass = null;
            foreach (var a in templist)
            {
                Type[] fulllist = a.GetInterfaces();
                foreach (var b in fulllist)
                {
                    if (b == typeof(ICADExtension))
                    {
                        extensionclass = a;
                        break;
                    }
                }
                if (extensionclass != null)
                {
                    break;
                }
            }
            MethodInfo minfo = null;
            // GetMethod by name alone throws AmbiguousMatchException if Execute is overloaded.
            if (extensionclass != null) minfo = extensionclass.GetMethod("Execute");
            if (minfo != null)
            {
                object[] param = new object[2];
                param[0] = commandData;
                param[1] = calldata.Parameters;
                try
                {
                    object o = Activator.CreateInstance(extensionclass);
                    result = (string)minfo.Invoke(o, param);
                }
                catch (Exception e)
                {

                    // Exceptions from Invoke arrive wrapped in TargetInvocationException, so
                    // walking InnerException yields the wrapper message and then the extension's
                    // own message, one per line.
                    string message = "";
                    Exception pp = e;
                    do
                    {
                        message += pp.Message + "\n";
                        pp = pp.InnerException;
                    } while (pp != null);
                    return "Error in Execute()-method. File: " + calldata.DllFilePath + ", Message: \n" + message;

                }

            }
            return result;
        }

        /// <summary>
        /// The first member in SuppliersTab_Members with a matching GUID supplies the command id,
        /// and null groups and members are skipped. Otherwise supplier name X gives
        /// CustomCtrl_%CustomCtrl_%SolriTia%Libraries%X.
        /// </summary>
        public static string GetRevitCommandId(string supplierGUID, string supplierName)
        {
            //First see if the supplier is defined in the companies tab of the panel
            if (Generator.SuppliersTab_Members != null)
            {
                foreach (var g in Generator.SuppliersTab_Members)
                {
                    if (g.Value != null)
                    {
                        foreach (var f in g.Value)
                        {
                            if (f != null)
                            {
                                if (f.GUID == supplierGUID) return f.CommandId;
                            }
                        }
                    }
                }
            }

            //Else return the custom control by the supplier name
            return "CustomCtrl_%CustomCtrl_%SolriTia%Libraries%" + supplierName;

        }

        /// <summary>
        /// Values are layered in order: instance parameters, then type parameters overwriting
        /// same-named ones, then non-null custom values from the XML overwriting both. Nothing
        /// happens when the XML had no Singles row. The element is cast to FamilyInstance, which
        /// ExecuteImpl checked before setting the id.
        /// </summary>
        protected void getPropertyValues(Dictionary<string, Dictionary<string, string>> propertyvalues, int family2editid, FamilyInstanceData fid)
        {
            if (fid.Singles.Count == 0) return;
            string instanceguid = fid.Singles[0].ItemGUID;
            Dictionary<string, string> di = null;
            if (!propertyvalues.ContainsKey(instanceguid))
            {
                di = new Dictionary<string, string>();
                propertyvalues.Add(instanceguid, di);

            }
            else di = propertyvalues[instanceguid];

            FamilyInstance fi = (FamilyInstance)UIDoc.Document.GetElement(new ElementId(family2editid));
         
            foreach (Parameter param in fi.Parameters)
            {
                if (di.ContainsKey(param.Definition.Name)) di[param.Definition.Name] = getParameterValue(param);
                else di.Add(param.Definition.Name, getParameterValue(param));
            }
            foreach (Parameter param in fi.Symbol.Parameters)
            {
                if (di.ContainsKey(param.Definition.Name)) di[param.Definition.Name] = getParameterValue(param);
                else di.Add(param.Definition.Name, getParameterValue(param));
            }

            foreach (FamilyInstanceData.CustomPropertyValuesRow row in fid.CustomPropertyValues)
            {
                if (!row.IsValueNull())
                {
                    if (di.ContainsKey(row.PropertyName)) di[row.PropertyName] = row.Value;
                    else di.Add(row.PropertyName, row.Value);
                }
            }

        }

        /// <summary>
        /// Every Double is multiplied by 304.8 whatever it measures, so a length of 1.5 internal
        /// feet becomes "457.2"; integers use the current culture, and ElementId and other storage
        /// types use Revit's formatted text.
        /// </summary>
        private string getParameterValue(Parameter parameter)
        {
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    double d = parameter.AsDouble() * 304.8;
                    return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return parameter.AsInteger().ToString();
                case StorageType.String:
                    return parameter.AsString();

                default:
                    return parameter.AsValueString();
            }
        }

        /// <summary>
        /// The false flag keeps Level elements rather than excluding them; the result is lazy and
        /// ordered by ascending elevation in internal feet, with ties kept in collector order.
        /// </summary>
        public static IOrderedEnumerable<Level> FindAndSortLevels(Document doc)
        {
            ElementClassFilter filter = new ElementClassFilter(typeof(Level), false);
            FilteredElementCollector col = new FilteredElementCollector(doc).WherePasses(filter);

            IEnumerable<Level> levels = col.Cast<Level>();

            // Sort them:

            IOrderedEnumerable<Level> sorted
              = levels.OrderBy(e => e.Elevation);
            return sorted;
        }

        /// <summary>
        /// Elevations are converted to millimetres, so 10 feet becomes 3048. LevelOpenings rows set
        /// door flags by position in the sorted list, so they match only while the levels keep that
        /// order; indexes past the end are ignored.
        /// </summary>
        public static List<CADLevel> GetLevels(Document doc, FamilyInstanceData fid)
        {
            IOrderedEnumerable<Level> sorted = FindAndSortLevels(doc);

            List<CADLevel> calevels = new List<CADLevel>();
            double scale = 304.8;
            if (sorted != null)
            {
                foreach (Level le in sorted)
                {
                    calevels.Add(new CADLevel(le.Name, le.Elevation * scale));
                }
            }
            foreach (FamilyInstanceData.LevelOpeningsRow r in fid.LevelOpenings)
            {
                if (r.Index >= calevels.Count) continue;
                calevels[r.Index].FrontDoor = r.Front;
                calevels[r.Index].RearDoor = r.Rear;
            }
            return calevels;
        }



        /// <summary>
        /// Only the first family whose name contains familyname is searched, because of the break;
        /// instance names from all its types are collected, queried in UIDoc.Document rather than
        /// doc.
        /// </summary>
        private List<String> getFamilyInstances(Document doc, String familyname)
        {
            List<String> familyl = new List<string>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ICollection<Element> collection = collector.OfClass(typeof(Family)).ToElements();
            foreach (Family fam in collection)
            {
                if (fam.Name.Contains(familyname))
                {
                    ISet<ElementId> items = fam.GetFamilySymbolIds();
                    if (items.Count > 0)
                    {
                        foreach (ElementId eid in items)
                        {
                            FamilySymbol symbol = fam.Document.GetElement(eid) as FamilySymbol;
                            FamilyInstanceFilter fif = new FamilyInstanceFilter(UIDoc.Document, symbol.Id);
                            FilteredElementCollector col = new FilteredElementCollector(UIDoc.Document);
                            ICollection<Element> list = col.WherePasses(fif).ToElements();

                            if (list.Count > 0)
                            {
                                foreach (Element e in list)
                                {
                                    familyl.Add(e.Name);
                                }
                            }
                        }
                    }

                    break;
                }
            }
            return familyl;
        }

        /// <summary>
        /// Parses "x,y,z" in millimetres into feet at 0.0032808399 per mm, adding 200 mm to x, so
        /// "100,0,0" gives about (0.984, 0, 0). A missing key or a part count other than three
        /// falls back to an unscaled (10, 0, 0); non-numeric parts throw.
        /// </summary>
        private Vector3D getIncrementVector(Dictionary<string, PropertyValueInfo> propvalues)
        {
            if (propvalues.ContainsKey("prodlib_itemarrayincrementvector"))
            {
                String[] parts = propvalues["prodlib_itemarrayincrementvector"].FinalValue.Split(new char[] { ',' });
                if (parts.Length == 3)
                {
                    double x = double.Parse(parts[0].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    double y = double.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                    double z = double.Parse(parts[2].Trim(), System.Globalization.CultureInfo.InvariantCulture);

                    return new Vector3D ((x+200)* 0.0032808399, y * 0.0032808399, z * 0.0032808399);
                }
                else return new Vector3D(10, 0, 0); //10, 0, 0;
            }
            else return new Vector3D(10, 0, 0); //10, 0, 0;
        }


        /// <summary>
        /// Queues the restart with its arguments instead of handling it inside the event.
        /// </summary>
        protected void window_OnRestartUI(object sender, RestartUIEventArgs e)
        {
            ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.RestartUI, e));

        }

        /// <summary>
        /// Queues the insert request as an InsertRequest action rather than inserting inside the
        /// event.
        /// </summary>
        protected void queue_window_OnInsertRequested(object sender, InsertRequestEventArgs e)
        {
            ApplicationClass.ProcessActions.Enqueue(new ActionInformation(null, ActionInformation.Actions.InsertRequest, e));

        }


    }
}
