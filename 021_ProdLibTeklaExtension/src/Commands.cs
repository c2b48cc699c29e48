/*
 * Connects the product-library window to Tekla Structures. OpenUI creates the window and
 * subscribes static handlers to its events. Each insert request is routed by file extension to a
 * routine that either places content (DXF geometry, a custom component, or a profile part) at
 * points the user picks, or copies or imports a catalog or support file. Model and drawing changes
 * are committed only after the objects are inserted. Failures show up either as message boxes or
 * as exceptions that propagate out of the event handler, depending on the routine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using SolriTia.ClientUI;
using ElreRia;
using VeldeVo;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Point = Tekla.Structures.Geometry3d.Point;

namespace ProdLib_TeklaExtension
{
    public class Commands
    {
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                string path = new Uri(codeBase).LocalPath;
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// mainWindow is passed by ref so the caller holds the new window. It is left unchanged
        /// when supplierGuid is null or empty, and it is assigned but left without event handlers
        /// when the window reports Cancelled.
        /// </summary>
        public static void OpenUI(ref MainWindow mainWindow,  string supplierGuid, decimal teklaVersion, string userConfigurationToLoad = null)
        {
            if (String.IsNullOrEmpty(supplierGuid))
            {
                return;
            }
            mainWindow = new MainWindow();
            if (mainWindow.Cancelled)
            {
                return;
            }
            mainWindow.SoftwareVersion = teklaVersion;
            mainWindow.CadSoftware = ConstsAndEnums.CADSoftware.Tekla;
            // MainSupplierGUID is static, so it is shared by every MainWindow instance rather than
            // stored per window.
            MainWindow.MainSupplierGUID = supplierGuid;

            if (userConfigurationToLoad != null)
            {
                mainWindow.UserConfigurationToLoad = userConfigurationToLoad;
            }

            // The handlers are static methods, so each call to OpenUI attaches the same handlers
            // to the newly created window.
            mainWindow.OnInsertRequested += window_OnInsertRequested;
            mainWindow.OnCADEXtensionRequested += window_OnCADEXtensionRequested;
            mainWindow.OnRestartUI += window_OnRestartUI;
            mainWindow.UserEditedPropertyValues = null;
            mainWindow.PreviousHtmlFile = "";
        }

        private static void window_OnInsertRequested(object sender, InsertRequestEventArgs e)
        {
            // DXF goes into a drawing only when the plugin type value is 0 and Tekla has an open
            // drawing; otherwise it goes into the model.
            bool isDrawingActive = (int)Program._pluginType == 0 && IsActiveDrawing();

            // The extension is lower-cased so that ".DXF" and ".dxf" take the same case.
            string extension = Path.GetExtension(e.FullFilename).ToLower();
            switch (extension)
            {
                case ".dxf":
                    if (isDrawingActive)
                    {
                        InsertDxfToDrawing(e.FullFilename);
                    }
                    else
                    {
                        InsertDxfToModel(e.FullFilename);
                    }
                    break;
                case ".uel":
                    InsertUel(e);
                    break;
                case ".inp":
                    InsertInp(e);
                    break;
                case ".lis":
                    // The match is a substring test on the lower-cased file name: "Rules.LIS" and
                    // "myrules.lis" import a rule set, while "ipe.lis" is inserted as a profile.
                    if (Path.GetFileName(e.FullFilename).ToLower().Contains("rules.lis"))
                    {
                        ImportRulesSet(e);
                    }
                    else
                    {
                        InsertProfile(e);
                    }
                    break;
                default:
                    MessageBox.Show("Unsupported attachement extension: " + extension);
                    return;
            }
        }

        private static void window_OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {
            // Whatever message the extension returns is handed back to the window along with the
            // request GUID and a true flag.
            string message = ExtensionsTools.LaunchCADExtension(e.Data);
            MainWindow.UpdateExtensionCallData(e.RequestGUID, true, message);
        }

        private static void window_OnRestartUI(object sender, RestartUIEventArgs e)
        {

        }

        /// <summary>
        /// Returns true only when the drawing handler is connected and an active drawing exists.
        /// </summary>
        private static bool IsActiveDrawing()
        {
            DrawingHandler drawingHandler = new DrawingHandler();
            if (drawingHandler.GetConnectionStatus() == true && drawingHandler.GetActiveDrawing() != null)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }

        private static void InsertDxfToDrawing(string dxfFilePath)
        {
            DrawingHandler drawingHandler = new DrawingHandler();
            if (!drawingHandler.GetConnectionStatus())
            {
                MessageBox.Show("DrawingHandler.GetConnectionStatus() returned false.");
                return;
            }
            
            Drawing drawing = drawingHandler.GetActiveDrawing();
            if (drawing == null)
            {
                MessageBox.Show("A drawing must be opened in Tekla Structures model!");
                return;
            }

            Tekla.Structures.Drawing.ViewBase viewBase;
            // The picker returns both the point and the view it was picked in; the DWG object
            // needs the view to anchor to.
            drawingHandler.GetPicker().PickPoint("Pick insertion point", out Point point, out viewBase);

            // If nothing was picked, the method exits without a message.
            if (viewBase != null && point != null)
            {
                EmbeddedObjectAttributes attributes = new EmbeddedObjectAttributes();
                // Scales of 1 insert the file at its own units, with no stretching.
                attributes.XScale = 1;
                attributes.YScale = 1;
                DwgObject dwgObject = new DwgObject(viewBase, point, dxfFilePath, attributes);
                bool inserted = dwgObject.Insert();
                if (inserted)
                {
                    // Changes are committed only when Insert succeeded, so a failed insert leaves
                    // the drawing untouched.
                    drawing.CommitChanges();
                }
                else
                {
                    MessageBox.Show("Could not insert DwgObject");
                }
            }
        }

        private static void InsertDxfToModel(string dxfFilePath)
        {
            
            // Any exception, from loading the file, picking the point or adding entities, is
            // caught and shown as a message box instead of reaching the event raiser.
            try
            {
                netDxf.DxfDocument document = netDxf.DxfDocument.Load(dxfFilePath);
                // The insertion point is picked once before any geometry is added, and DxfToModel
                // is built with that point.
                DxfToModel toModel = new DxfToModel(new Picker().PickPoint());
                foreach (netDxf.Entities.Line line in document.Lines)
                {
                    toModel.AddLine(line.StartPoint, line.EndPoint);
                }
                foreach (netDxf.Entities.Polyline polyline in document.Polylines)
                {
                    bool isClosed = polyline.IsClosed;
                    int numVertexes = polyline.Vertexes.Count;
                    // A closed polyline gets one more segment than an open one. With 4 vertices, a
                    // closed loop runs i = 0..3, and the modulo makes the last segment join vertex
                    // 3 back to vertex 0; an open one runs i = 0..2. With 0 vertices, an open
                    // polyline gives -1, so the loop does not run.
                    int loopCount = isClosed ? numVertexes : numVertexes - 1;
                    for (int i = 0; i < loopCount; i++)
                    {
                        toModel.AddLine(polyline.Vertexes[i].Location, polyline.Vertexes[(i+1)%numVertexes].Location);
                    }
                }
                foreach (netDxf.Entities.Text text in document.Texts)
                {
                    toModel.AddText(text);
                }
                foreach (netDxf.Entities.Hatch hatch in document.Hatches)
                {
                    toModel.AddHatch(hatch);
                }
                // Nothing is committed to the model until every line, polyline, text and hatch has
                // been added.
                toModel.CommitChanges();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private static void InsertInp(InsertRequestEventArgs e)
        {
            // The .inp file is copied, under its own file name, into the folder of the open model.
            string modelPath = new Tekla.Structures.Model.Model().GetInfo().ModelPath;
            string inpModelPath = Path.Combine(modelPath, Path.GetFileName(e.FullFilename));

            if (File.Exists(inpModelPath))
            {
                // Identical MD5 hashes mean the file is already there, so no copy is made.
                // Different content with the same name needs the user's OK before it is
                // overwritten.
                if (VeldeVo.FileHelpers.GetMD5HashFromFile(e.FullFilename) == VeldeVo.FileHelpers.GetMD5HashFromFile(inpModelPath))
                {
                    MessageBox.Show("You already have " + Path.GetFileName(e.FullFilename) + " in the model folder", "Already imported");
                    return;
                }
                else if(MessageBox.Show("You already have " + Path.GetFileName(e.FullFilename) + " in the model folder. ee?", "Overwrite?", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            try
            {
                // The overwrite flag is true because the only way to reach this line with an
                // existing target is after the user agreed to replace it.
                File.Copy(e.FullFilename, inpModelPath, true);
                MessageBox.Show("Added " + Path.GetFileName(e.FullFilename) + " to the model folder. Reopen the model for the changes to take effect.");
            }
            catch (Exception ex)
            {
                // Concatenating the exception adds its full text, including the stack trace, to
                // the message.
                MessageBox.Show("Failed to copy .inp file to model folder\n\n" + ex);
            }
        }

        /// <summary>
        /// Unlike the DXF and .inp routines, failures here are thrown, so they propagate out of
        /// window_OnInsertRequested to whatever raised the event.
        /// </summary>
        private static void InsertUel(InsertRequestEventArgs e)
        {
            Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
            CatalogHandler catalogHandler = new CatalogHandler();
            
            if (!catalogHandler.GetConnectionStatus())
            {
                throw new Exception("Not connected to Tekla.");
            }

            string rPath = e.FullFilename;
            // The catalog import must succeed first, because the component is then looked up in
            // the catalog by the .uel file's base name.
            bool import = catalogHandler.ImportCustomComponentItems(rPath);
            if (!import)
            {
                throw new Exception("Could not import custom components from file: " + rPath);
            }

            string fileName = Path.GetFileNameWithoutExtension(e.FullFilename);

            ComponentItem componentItem = null;
            int maxComponentItemNumber = -1;
            ComponentItemEnumerator componentItemE = catalogHandler.GetComponentItems();
            int size1 = componentItemE.GetSize();
            while (componentItemE.MoveNext())
            {
                ComponentItem componentItemLoop = componentItemE.Current;
                string fName = componentItemLoop.Name;
                string fUIName = componentItemLoop.UIName;
                int number = componentItemLoop.Number;
                if (number > maxComponentItemNumber)
                {
                    maxComponentItemNumber = number;
                }

                // The name match ignores case, and the loop stops at the first match, so for
                // "MyComp.uel" an item named "mycomp" is used.
                if (string.Equals(fileName, fName, StringComparison.OrdinalIgnoreCase))
                {
                    componentItem = componentItemLoop;
                    break;
                }
            }

            if (componentItem == null)
            {
                throw new Exception("Could not find ComponentItem: " + fileName);
            }

            Picker picker = new Picker();
            
            Point point1 = picker.PickPoint();
            Point point2 = picker.PickPoint();
            // When both picks are the same point, the second is moved 50 along Y so that the
            // component gets two distinct input positions.
            if (point2.CompareTo(point1) == 0)
            {
                point2 = new Point(point1.X, point1.Y + 50, point1.Z);
            }

            ComponentInput componentInput = new ComponentInput();
            componentInput.AddOneInputPosition(point1);
            componentInput.AddOneInputPosition(point2);

            Component component = new Component(componentInput);
            component.Name = componentItem.Name; //Name when inserted to model
            component.Number = -1; //Will be set automatically to positive value

            // Only properties mapped to a Tekla attribute name are written; all of them are set
            // before Insert.
            IEnumerable<PropertyValueInfo> toSet = e.PropertyValueInfos.Values.Where(x => x.TeklaPropertyName != null && x.TeklaPropertyName != "");
            foreach (PropertyValueInfo propertyValueInfo in toSet)
            {
                SetParameterValue(component, propertyValueInfo);
            }

            bool inserted = component.Insert();
            if (!inserted)
            {
                throw new Exception("Could not insert Component.");
            }
            model.CommitChanges();
            
        }

        private static void SetParameterValue(BaseComponent component, PropertyValueInfo pvi)
        {
            if (pvi.TeklaPropertyName == null || pvi.TeklaPropertyName == "")
            {
                return;
            }

            string valueTypeGUID = pvi.ValueTypeGUID;
            string finalValue = pvi.FinalValue;
            string parameterName = pvi.TeklaPropertyName;

            switch (valueTypeGUID)
            {
                case "valuetype_double":
                    // Commas become dots and the result is parsed with the invariant culture, so
                    // "1,5" and "1.5" both give 1.5. If parsing fails, TryParse leaves 0, and 0 is
                    // written.
                    string valueAltered = finalValue.Replace(',', '.').Trim();
                    double valueDouble = 0;
                    double.TryParse(valueAltered, NumberStyles.Number, CultureInfo.InvariantCulture, out valueDouble);
                    component.SetAttribute(parameterName, valueDouble);
                    break;
                case "valuetype_integer":
                    int valueInteger = 0;
                    // This parse uses the current culture, and text that cannot be parsed is
                    // written as 0.
                    int.TryParse(finalValue, out valueInteger);
                    component.SetAttribute(parameterName, valueInteger);
                    break;
                // Any other value type is written as the raw FinalValue string.
                default:
                    component.SetAttribute(parameterName, finalValue);
                    break;
            }
        }

        private static void ImportRulesSet(InsertRequestEventArgs e)
        {
            CatalogHandler catalogHandler = new CatalogHandler();

            // The profile catalog is only changed when the user answers OK.
            if (MessageBox.Show("Add " + Path.GetFileName(e.FullFilename) + " to the profile catalog?", "Add new rules set?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                catalogHandler.AddProfileToCatalog(e.FullFilename);
                MessageBox.Show("Success");
            }
        }

        private static void InsertProfile(InsertRequestEventArgs e)
        {
            if (!File.Exists(Helpers.GetSupplierDatasetPath(e.SupplierGUID)))
            {
                throw new Exception("Could not find dataset of supplier: " + e.SupplierGUID);
            }

            string profileString = "";

            // TeklaProfileName holds the profile string, which may contain placeholders of the
            // form %property%GUID%endproperty% that are filled from other property values.
            PropertyValueInfo teklaProfile = e.PropertyValueInfos.Values.Where(x => x.PropertyName == "TeklaProfileName").FirstOrDefault();
            if (teklaProfile == null || teklaProfile.FinalValue == null || teklaProfile.FinalValue == "")
            {
                throw new Exception("Could not find TeklaProfileName property value for item: " + e.ItemGUID);
            }

            string string_ = teklaProfile.FinalValue;

            if (string_.Contains("%property%"))
            {
                // For "HEA%property%g1%endproperty%x%property%g2%endproperty%", the split gives
                // "HEA", "g1%endproperty%x" and "g2%endproperty%". Parts without the end marker
                // are copied as they are; the others contribute the value of the property with
                // that GUID plus the text after the marker. With g1 = 200 and g2 = 10, this builds
                // "HEA200x10".
                string[] texts = Regex.Split(string_, "%property%");
                foreach (string part in texts)
                {
                    int index = part.IndexOf("%endproperty%");
                    if (index != -1)
                    {
                        string propertyGUID = part.Substring(0, index);

                        // When no property has the GUID, FirstOrDefault gives null, and appending
                        // null adds nothing to the string.
                        string parameterValue = e.PropertyValueInfos.Where(x => x.Value.PropertyGUID == propertyGUID).Select(x => x.Value.FinalValue).FirstOrDefault();

                        profileString += parameterValue;

                        profileString += part.Substring(index + "%endproperty%".Length);
                    }
                    else
                    {
                        profileString += part;
                    }
                }
            }
            else
            {
                profileString = string_;
            }

            string profileSavePath = ElreRia.Helpers.GetSolriTiaTempFolder();

            CatalogHandler catalogHandler = new CatalogHandler();
            // Yes overwrites the catalog entry and No keeps the existing one; both go on to insert
            // a part with this profile name. Cancel stops before anything is placed.
            if (catalogHandler.ContainsProfile(profileString))
            {
                MessageBoxResult messageBoxResult = MessageBox.Show(profileString + " already exists in the profile catalog. Overwrite?", "Overwrite existing?", MessageBoxButton.YesNoCancel);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    catalogHandler.AddProfileToCatalog(e.FullFilename, profileString);
                }
                else if(messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            else
            {
                catalogHandler.AddProfileToCatalog(e.FullFilename, profileString);
            }
            Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
            Picker picker = new Picker();
            switch (e.StructuralType)
            {
                case ConstsAndEnums.StructuralTypes.Beam:
                    Point point1 = picker.PickPoint("Pick first position");
                    Point point2 = picker.PickPoint("Pick second position");
                    // Identical picks would give a zero-length beam, so the end point is moved
                    // 2000 along Y.
                    if (point1.CompareTo(point2) == 0)
                    {
                        point2.Y = point1.Y + 2000;
                    }
                    Beam beam = new Beam(Beam.BeamTypeEnum.BEAM) {StartPoint = point1, EndPoint = point2 };
                    beam.Profile.ProfileString = profileString;
                    // The beam is inserted before its properties are applied, and Modify then
                    // stores those properties on the inserted beam.
                    beam.Insert();
                    beam.SetProperties(e.PropertyValueInfos.Select(x => x.Value));
                    beam.Modify();
                    break;
                case ConstsAndEnums.StructuralTypes.Pile:
                    // The pile is a vertical column running 7700 up the Z axis from the picked
                    // point; only one pick is needed.
                    double pileHeight = 7700;
                    Point point = picker.PickPoint();
                    Beam pile = new Beam(Beam.BeamTypeEnum.COLUMN) { StartPoint = point, EndPoint = new Point(point.X, point.Y, point.Z + pileHeight) };
                    pile.Profile.ProfileString = profileString;
                    // Unlike the beam, the pile gets its properties before Insert, and Modify is
                    // still called afterwards.
                    pile.SetProperties(e.PropertyValueInfos.Select(x => x.Value));
                    pile.Insert();
                    pile.Modify();
                    break;
                default:
                    throw new Exception("Insertion of structural type: " + e.StructuralType.ToString() + " is not implemented.");
            }
            // A single commit covers the inserted part; any structural type without a case throws
            // before this point, so nothing is committed for it.
            model.CommitChanges();
        }
    }
}
