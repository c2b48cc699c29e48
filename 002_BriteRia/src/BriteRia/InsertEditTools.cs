/*
 * Carries out supplier-item insert requests against the active Revit document. OnInsertRequested
 * picks a path from the file extension and the request's StructuralType: it runs a type from an
 * extension assembly, loads or duplicates a loadable family type, builds a wall, floor or roof
 * type from supplier sub-items, copies schedules from another file, switches the shared parameter
 * file or exports IFC. Placement is only posted to Revit, so anything that needs the placed
 * elements happens later in AfterInsertRequested, using the element ids ApplicationClass has
 * gathered. The static _instance carries the posted flag and the set of written parameter names
 * from the first call to the second. Supplier and library datasets are cached in static fields
 * once read from disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows ;
using System.Runtime.InteropServices;
using Autodesk.Revit ;
using Autodesk.Revit.DB ;
using Autodesk.Revit.UI ;
using Autodesk.Revit.UI.Events ;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.ApplicationServices ;
using VelleTra ;
using ElreRia ;
using static ElreRia.Alternative;
using System.Data;
using RevitUtils;
using RevitUtilsUI;
using FamilyUtils;
using VeldeVo;

namespace BriteRia
{
    /// <summary>
    /// One instance serves one insert request. It holds the document, the command data and the two
    /// datasets, and keeps per-request state that AfterInsertRequested reads back through the
    /// static _instance.
    /// </summary>
    public class InsertEditTools
    {

        /// <summary>
        /// Filled lazily by GetSolriTiaDataset. It stays null while the dataset file is missing, so
        /// every later call checks the disk again until the file appears.
        /// </summary>
        private static SolriTiaDataset _solriTiaDataset = null;
        /// <summary>
        /// Cache of supplier datasets keyed by supplier GUID. An entry is added on the first
        /// request for a GUID and is never reloaded or removed for the rest of the session.
        /// </summary>
        private static IDictionary<string, SupplierDataset> _suppliersDatasets = new Dictionary<string, SupplierDataset>();
        /// <summary>
        /// Replaced on every OnInsertRequested. AfterInsertRequested reuses it so
        /// _insertRequestPosted and _setRevitPropertyNames from the same request are still there,
        /// and builds a new one only when it is null.
        /// </summary>
        private static InsertEditTools _instance = null;

        private UIDocument _uiDoc ;
        private Document _doc ;
        private ExternalCommandData _commandData;
        private SupplierDataset _supplierDataset;
        /// <summary>
        /// Instance copy of the library dataset, passed in by the constructor. It is separate from
        /// the static cache above and may be null when the command object is not an
        /// AbstractCommandClassForSupplier.
        /// </summary>
        private SolriTiaDataset _solritiaDataset;
        /// <summary>
        /// Names of Revit type parameters that SetFamilySymbolParams has already written.
        /// insertFamilyObject resets it and afterInsertedFamilyObject passes it to
        /// CommonUtils.SetParametersValues.
        /// </summary>
        private HashSet<string> _setRevitPropertyNames = new HashSet<string>();

        /// <summary>
        /// Set to true only after PostRequestForElementTypePlacement succeeds in
        /// insertFamilyObject. While it is false, insertFamilyObject writes instance parameters
        /// straight away. While it is true, that step is left to AfterInsertRequested, so it runs
        /// exactly once per request.
        /// </summary>
        public bool _insertRequestPosted = false;

        #region Constructors
        //------------------------------------------------------------------

        public static SolriTiaDataset GetSolriTiaDataset()
        {
            // Reads the dataset only on the first successful call. After that the same object is
            // returned, even if the file on disk changes.
            if (_solriTiaDataset == null)
            {
                string solritiadataset_path = Helpers.GetSolriTiaDatasetPath();
                if (File.Exists(solritiadataset_path))
                {
                    _solriTiaDataset = new SolriTiaDataset();
                    // The object goes into the cache before the read, so a read that fails inside
                    // SafeReadXml still leaves a non-null dataset cached.
                    _solriTiaDataset.SafeReadXml(solritiadataset_path);
                }
            }
            return _solriTiaDataset;
        }

        public static SupplierDataset GetSupplierDataset(string supplierGuid)
        {
            // There is no existence check here. The dataset is cached after SafeReadXml whatever
            // the read produced, so a second request for the same GUID never touches the file
            // again.
            if (!_suppliersDatasets.ContainsKey(supplierGuid))
            {
                SupplierDataset suppldata = new SupplierDataset();
                string suppldataset_path = Helpers.GetSupplierDatasetPath(supplierGuid);
                suppldata.SafeReadXml(suppldataset_path);
                _suppliersDatasets.Add(supplierGuid, suppldata);
            }
            return _suppliersDatasets[supplierGuid];
        }

        /// <summary>
        /// uiDoc must not be null, because its Document is read at once. The two datasets may be
        /// null; they are only used by the insert paths that need them.
        /// </summary>
        public InsertEditTools(UIDocument uiDoc, ExternalCommandData commandData, SupplierDataset supplierDataset, SolriTiaDataset solritiaDataset) : base()
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
            _commandData = commandData;
            _supplierDataset = supplierDataset;
            _solritiaDataset = solritiaDataset;
        }

        //------------------------------------------------------------------
        #endregion

        #region Launching of ItemExtension
        //------------------------------------------------------------------
        public string launchItemExtension(InsertRequestEventArgs e, List<ElementId> afterInsertAddedElementsIds = null)
        {
            // Runs the extension's hook and returns its message, or "" when no type implementing
            // IItemRevitExtension or no matching method is found. With no id list it calls
            // OnInsertRequested(commandData, e). With an id list it calls
            // AfterInsertRequested(commandData, e, ids). Any failure, including loading the file,
            // is turned into a returned error text instead of an exception.
            string result = "";
            try
            {
                // The extension file named in the request is loaded into the running add-in. Its
                // public types are searched in the order GetExportedTypes gives them, and the
                // first type that lists the interface wins.
                Assembly test_dll = System.Reflection.Assembly.UnsafeLoadFrom(e.FullFilename);
                Type[] vasTypes = test_dll.GetExportedTypes();
                Type vasType = null;
                foreach (Type currentType in vasTypes)
                {
                    Type[] intrefaces = currentType.GetInterfaces();
                    foreach(Type interfaceCurrent in intrefaces)
                    {
                        // Type equality is exact. The interface must be the very
                        // IItemRevitExtension type this code was built against, so a type that
                        // implements a same-named interface from another assembly does not match.
                        if (interfaceCurrent == typeof(IItemRevitExtension))
                        {
                            vasType = currentType;
                            break;
                        }
                    }
                    // Ends the outer loop once a type has matched. Without this break a later
                    // exported type could overwrite the choice.
                    if (vasType != null)
                    {
                        break;
                    }
                }

                // The caller picks the hook by the second argument: OnInsertRequested passes
                // nothing (before placement), while AfterInsertRequested passes the ids of the
                // newly added elements.
                if (afterInsertAddedElementsIds == null)
                {
                    MethodInfo MI = null;
                    if (vasType != null)
                    {
                        // GetMethod looks for a public method by name only. If the extension type
                        // overloads it, reflection throws an ambiguous-match exception, which the
                        // catch below turns into the error text.
                        MI = vasType.GetMethod("OnInsertRequested");
                    }
                    if (MI != null)
                    {
                        object[] parameters = new object[2];
                        parameters[0] = _commandData;
                        parameters[1] = e;
                        // A fresh instance is made for each hook call, so the extension object
                        // keeps no state between OnInsertRequested and AfterInsertRequested. The
                        // type needs a public parameterless constructor.
                        object vasObj = Activator.CreateInstance(vasType);

                        // The hook must return a string; another return type makes the cast throw
                        // into the catch. A null return passes through as null, which the callers
                        // then compare with "".
                        result = (string)MI.Invoke(vasObj, parameters);
                    }
                }
                else
                {
                    MethodInfo MI = null;
                    if (vasType != null)
                    {
                        MI = vasType.GetMethod("AfterInsertRequested");
                    }
                    if (MI != null)
                    {
                        object[] parameters = new object[3];
                        parameters[0] = _commandData;
                        parameters[1] = e;
                        // Ids are handed over as plain integers, so the extension gets no Revit
                        // ElementId objects. For example, ids 34512 and 34513 become the list
                        // [34512, 34513].
                        IList<int> addedElementsIds = new List<int>();
                        foreach (ElementId id in afterInsertAddedElementsIds)
                        {
                            addedElementsIds.Add(id.IntegerValue);
                        }
                        parameters[2] = addedElementsIds;
                        object vasObj = Activator.CreateInstance(vasType);

                        result = (string)MI.Invoke(vasObj, parameters);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps an exception thrown inside the invoked hook in an outer
                // invocation exception. Walking the InnerException chain adds the extension's own
                // message after the wrapper's, one line per level.
                string displaymsg = "";
                Exception innerex = ex;
                do
                {
                    displaymsg += innerex.Message + "\n";
                    innerex = innerex.InnerException;
                } while (innerex != null);
                // The same text is returned for both hooks, so a failure in AfterInsertRequested
                // is also reported under the OnInsertRequested name.
                return "Error in OnInsertRequested()-method. File: " + e.FullFilename + ", Message: \n" + displaymsg;
            }
            return result;
        }

        //------------------------------------------------------------------
        #endregion

        #region Inserting different types

        public bool insertFamilyObject(InsertRequestEventArgs e, bool importToProjectOnly = false)
        {
            // Inserts a loadable family type. With a selected element id it swaps the type of that
            // existing instance; with id 0 it posts an interactive placement. Steps: find or load
            // the family, find or duplicate the target type, write type parameters, then edit
            // instance defaults and post, or retype the selection.
            FamilyInstance sel = null;
            if (e.SelectedObjectId != 0)
            {
                // The cast throws if the selected element is not a FamilyInstance. When GetElement
                // returns null, sel stays null and the request is handled as a new placement.
                sel = (FamilyInstance)_doc.GetElement(new ElementId(e.SelectedObjectId));
            }

            // Cleared first, so every early return leaves the flag false and AfterInsertRequested
            // will not treat this request as posted.
            _insertRequestPosted = false;

            // The same transaction object is started and committed twice in this block: once for
            // loading and duplicating the type and once for parameter values. The later retype
            // step uses its own transaction.
            using (Transaction importtransact = new Transaction(_doc, "inserting family"))
            {
                importtransact.Start();

                #region Find family and familysymbol
                FamilySymbol symbol = null;

                // The family is looked up by the file name without its extension, with an exact
                // and case-sensitive name match. For example, "C:\lib\Door A.rfa" looks for a
                // family named "Door A"; any other spelling loads the file again.
                Element findfamilyelem = FindElementByName(_doc, typeof(Family), Path.GetFileNameWithoutExtension(e.FullFilename));

                Family family = null;
                if (findfamilyelem == null)
                {
                    // LoadFamily hands back the loaded family in its out argument. If nothing
                    // comes back, the method returns while the transaction is still open, and
                    // disposing it rolls back the changes made so far.
                    bool loadok = _doc.LoadFamily(e.FullFilename, out family);
                    if (family == null)
                    {
                        MessageBox.Show("Could not load family from file" + e.FullFilename);
                        return false;
                    }
                }
                else
                {
                    family = (Family)findfamilyelem;
                }

                string typename = e.TypeName;
                // An empty name only raises a message. Execution goes on with the empty string as
                // the base of the type name.
                if (typename == "")
                {
                    MessageBox.Show("Revit type name is empty string... cannot continue");
                }

                if (e.GenerateUniqueTypeName)
                {
                    // Appends an underscore and a new GUID, so every request gets its own type
                    // instead of reusing an existing one with the same name.
                    typename = typename + "_" + ElreRia.Helpers.CreateGUID();
                }
                // The postfix is a template: each "<%PropertyName%>" is replaced by that
                // property's FinalValue. For example, postfix " <%Width%>x<%Height%>" with Width
                // 900 and Height 2100 turns type "Door" into "Door 900x2100". Placeholders with no
                // matching property stay in the text.
                if (e.PropertyValueInfos.ContainsKey("solritia_typenamepostfix"))
                {
                    string typenamePostfix = e.PropertyValueInfos["solritia_typenamepostfix"].FinalValue;
                    foreach (ElreRia.PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        typenamePostfix = typenamePostfix.Replace("<%" + pviCur.PropertyName + "%>", pviCur.FinalValue);
                    }
                    typename = typename + typenamePostfix;
                }

                string typename_clean = typename;
                // From here on only the cleaned copy is used, for matching as well as for
                // Duplicate, so the name in Revit is the one with prohibited characters replaced.
                CommonUtilsUI.ReplaceProhibitedCharactersInTypeName_ShowMessage(ref typename_clean);


                ISet<ElementId> id_set = family.GetFamilySymbolIds();
                foreach (ElementId symp_id in id_set)
                {
                    //Document here taken from complete class: "family"
                    FamilySymbol symp = family.Document.GetElement(symp_id) as FamilySymbol;

                    // Case-insensitive match, with the request name trimmed but the existing type
                    // name not trimmed. "DOOR 900" therefore matches an existing "Door 900", while
                    // an existing "Door 900 " does not match.
                    if (symp.Name.ToLower() == typename_clean.ToLower().Trim())
                    {
                        symbol = symp;
                        break;
                    }

                }

                // With no matching type, the first symbol in the family's id set is duplicated
                // under the new name. The new type starts with that symbol's parameter values
                // before the request's own values are written.
                if (symbol == null)
                {
                    FamilySymbol first_symbol = null;

                    foreach (ElementId symp_id in id_set)
                    {
                        //Document here taken from complete class: "family"
                        first_symbol = family.Document.GetElement(symp_id) as FamilySymbol;
                        break;
                    }

                    symbol = first_symbol.Duplicate(typename_clean) as FamilySymbol;

                }
                // Committed before parameters are written, so the family and the new type exist in
                // the document even if writing parameters fails later.
                importtransact.Commit();
                #endregion

                #region Set SolriTia properties in family in project
                //temporary solution for avoiding multi-registering parameters in Revit type declaration
                _setRevitPropertyNames = new HashSet<string>();
                // The set is reset for each family insert and only filled when the request asks
                // for properties. That way afterInsertedFamilyObject only learns the type-level
                // names written by this request.
                if (e.SetProperties)
                {
                    importtransact.Start();
                    SetFamilySymbolParams(_doc, _solritiaDataset, symbol, e, ref _setRevitPropertyNames);
                    importtransact.Commit();
                }

                #endregion

                //--------------------------------
                if (sel == null)
                {
                    // Instance defaults are edited through FamilySymbolEditor. It takes symbol by
                    // ref, so the type posted below is whatever symbol the editor leaves in that
                    // variable.
                    using (new WarningsHandler(_commandData.Application.Application))
                    {
                        using (FamilySymbolEditor symbolEditor = new FamilySymbolEditor(_doc, ref symbol))
                        {
                            try
                            {
                                // Only properties mapped to a Revit parameter name are tried. An
                                // exception during editing is logged, and the method still goes on
                                // to post the placement.
                                if (symbolEditor.StartEditing())
                                {
                                    foreach (PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                                    {
                                        if (pviCur.RevitPropertyName != "")
                                        {
                                            symbolEditor.TrySetInstanceParameterValue(pviCur, _solritiaDataset);
                                        }
                                    }
                                    symbolEditor.EndEditing();
                                }
                            }
                            catch (Exception ex)
                            {
                                CommonHelpers.WriteLogLine(ex.Message, true);
                            }
                        }
                    }

                    // insert in Autodesk Revit
                    try
                    {
                        // The collected ids are cleared just before posting, so that what
                        // AfterInsertRequested later finds through ApplicationClass comes from
                        // this placement only.
                        ApplicationClass.ClearAddedElementsIds();

                        // Posting only queues the placement; Revit runs it after the current API
                        // call returns. That is why no placed instance exists here and why its
                        // parameters are written later.
                        _uiDoc.PostRequestForElementTypePlacement(symbol);

                        // Set only when posting did not throw. AfterInsertRequested reads this
                        // flag to decide whether family parameters still need to be written.
                        _insertRequestPosted = true;
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // Any other posting error is shown and the method returns false without
                        // running afterInsertedFamilyObject.
                        MessageBox.Show(ex.Message);
                        return false;
                    }
                }
                else
                {
                    // Existing-instance path: the selected instance gets the new type, and the
                    // supplier schema entity is saved on it in one transaction.
                    using (Transaction editTransaction = new Transaction(_doc, "set symbol and schema"))
                    {
                        editTransaction.Start();
                        sel.Symbol = symbol;
                        SchemaDbObject schemaDbObject = SchemaDbObject.CreateSupplierItemSchema(e);
                        schemaDbObject.Save(sel);
                        editTransaction.Commit();
                    }
                    // The added-id list is replaced with just the retyped instance.
                    // afterInsertedFamilyObject, called below because nothing was posted, then
                    // writes instance parameters on exactly that element.
                    ApplicationClass.ClearAddedElementsIds();
                    ApplicationClass.NewAddedElementId(sel.Id);
                }
            }

            // False either for the retype path or when posting was canceled; in both cases
            // parameters are written now. After a cancel the list was just cleared, so there is
            // nothing to update.
            if (!_insertRequestPosted)
                afterInsertedFamilyObject(e);

            // Returns true also when the user canceled the placement. Only load and posting
            // failures return false.
            return true;
        }

        public void afterInsertedFamilyObject(InsertRequestEventArgs e)
        {
            // Writes instance parameter values on every element id ApplicationClass holds. It is
            // called from insertFamilyObject when nothing was posted, and from
            // AfterInsertRequested after a posted placement has finished.
            List<ElementId> addedElements = ApplicationClass.GetAddedElementsIds();

            // Set Revit parameters afterwards because they need the element to exist
            if (addedElements.Count > 0)
            {
                // One transaction object is started and committed once per FamilyInstance. Ids of
                // other element kinds, or of elements no longer in the document, are skipped
                // without opening it.
                using (Transaction trans = new Transaction(_doc, "modifying parameters"))
                {
                    foreach (ElementId addedId in addedElements)
                    {
                        object addedElement = _doc.GetElement(addedId);
                        if (addedElement is FamilyInstance)
                        {
                            FamilyInstance famInst = (FamilyInstance)addedElement;
                            trans.Start();
                            // The names already written on the type are passed along, so
                            // CommonUtils gets the parameters set at type level by
                            // SetFamilySymbolParams for this request.
                            CommonUtils.SetParametersValues(_doc, _solritiaDataset, famInst, e, _setRevitPropertyNames);
                            trans.Commit();
                        }
                    }
                }
            }

            List<PropertyValueInfo> pvis_project = new List<PropertyValueInfo>();
            foreach (PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
            {
                if (pviCur.RevitPropertyName != "")
                    pvis_project.Add(pviCur);
            }
            if (_setRevitPropertyNames.Count < pvis_project.Count)
            {
                foreach (PropertyValueInfo pviCur in pvis_project)
                {
                    bool key_exists = _setRevitPropertyNames.Contains(pviCur.RevitPropertyName);
                }
            }

        }

        public bool insertSystemFamilyFloor(InsertRequestEventArgs e)
        {
            // Builds or reuses a floor type whose compound layers come from the item's sub-items,
            // then retypes a selected floor or posts placement of the type. The returned value is
            // the initial false on every path.
            bool result = false;
            // The order of this list becomes the layer order of the compound structure built
            // below, one layer per sub-item row.
            List<SupplierDataset.SubItemsRow> subItems = Helpers.GetAllSubItems(_supplierDataset, e.ItemGUID, true);

            // Per sub-item GUID, the resolved Quantity and MaterialGUID strings. Both are read for
            // each layer below.
            Dictionary<string, SubItemValues> finalValues = Helpers.GetSubItemsFinalValues(_supplierDataset, _solritiaDataset, subItems, e.ItemGUID); //Key: SubItem GUID

            using (Transaction importtransact = new Transaction(_doc, "inserting family"))
            {
                importtransact.Start();

                List<FloorType> walltypes_list = new FilteredElementCollector(_doc)
                    .OfClass(typeof(FloorType))
                    .Cast<FloorType>()
                    .ToList();

                FloorType bestfittype = null;

                // The postfix template is filled in the same way as for families. There is no
                // unique GUID suffix and no empty-name warning on this path.
                string typename = e.TypeName;
                if (e.PropertyValueInfos.ContainsKey("solritia_typenamepostfix"))
                {
                    string typenamePostfix = e.PropertyValueInfos["solritia_typenamepostfix"].FinalValue;
                    foreach (ElreRia.PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        typenamePostfix = typenamePostfix.Replace("<%" + pviCur.PropertyName + "%>", pviCur.FinalValue);
                    }
                    typename += typenamePostfix;
                }

                // Prohibited characters are replaced in place, so the type is searched and created
                // under the cleaned name.
                CommonUtilsUI.ReplaceProhibitedCharactersInTypeName_ShowMessage(ref typename);



                //Find bestfit
                foreach (var wt in walltypes_list)
                {
                    // Exact, case-sensitive name match, unlike the case-insensitive family lookup.
                    // There is no break, so if names repeat, the last match in collector order is
                    // used.
                    if (wt.Name == typename)
                        bestfittype = wt;
                }

                // Layers, materials and parameters are built only for a new type. An existing type
                // with the same name is reused exactly as it is, so changed supplier data does not
                // reach it.
                if (bestfittype == null)
                {
                    // The base is the first floor type the collector returns; First throws when
                    // the document has none. Its layers are discarded below, so only its other
                    // properties carry over to the new type.
                    FloorType basetype = null;
                    //find BASE
                    basetype = walltypes_list.First();

                    //Duplicate it
                    bestfittype = basetype.Duplicate(typename) as FloorType;

                    CompoundStructure cmps = bestfittype.GetCompoundStructure();

                    if (cmps == null)
                        MessageBox.Show("Error: compoundstructure is null");

                    IList<CompoundStructureLayer> layers = cmps.GetLayers();
                    // The existing layers are dropped, so the new type ends up with exactly one
                    // layer per sub-item.
                    layers.Clear();
                    for (int count = 0; count < subItems.Count; count++)
                    {
                        CompoundStructureLayer lay = new CompoundStructureLayer();
                        SupplierDataset.SubItemsRow subitemrow = subItems[count];
                        string subguid = subitemrow.ItemGUID;

                        Dictionary<string, SupplierDataset.PropertyValuesRow> pvrs_dictwithname = Helpers.GetPropertyValuesByName(_supplierDataset, subguid);

                        // Commas become dots and the text is parsed with the invariant culture, so
                        // "0,15" and "0.15" both give 0.15. Text that is not a number throws out
                        // of the method with the transaction still open.
                        double qty = double.Parse(finalValues[subitemrow.GUID].Quantity.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        SupplierDataset.ItemsRow itemrow = _supplierDataset.Items.FindByGUID(subguid);
                        double unitfactor = 1;
                        if (!itemrow.IsUnitGUIDNull())
                        {
                            // Width is the quantity divided by the unit's factor relative to a
                            // metre, then converted to feet. For example, 150 in a unit with
                            // factor 1000 gives 0.15 m, and 0.15 / 0.3048 ≈ 0.492 ft. With no unit
                            // the factor stays 1, so the quantity is read as metres.
                            string factor_str = _solritiaDataset.Units.FindByGUID(itemrow.UnitGUID).Factor;//factor relative meter
                            unitfactor = double.Parse(factor_str.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        lay.Width = 1 / 0.3048 * qty / unitfactor; //in feet
                        // Widths under 0.8 mm are raised to 0.8 mm, about 0.002625 ft. A quantity
                        // of 0 therefore still yields a thin layer rather than a zero-width one.
                        if (lay.Width < (0.0008 / 0.3048))
                            lay.Width = (0.0008 / 0.3048); //Revit min width

                        // All property values of the sub-item's item are flattened into one map
                        // keyed by PropertyName. The first value seen for a name wins and later
                        // duplicates are ignored.
                        List<List<PropertyValueInfo>> pvisss = Helpers.GetPropertyValuesWithInfo(_supplierDataset, _solritiaDataset, itemrow.GUID, "", null);

                        Dictionary<string, string> dictionary = new Dictionary<string, string>(); //revitpropertyname -> finalvalue
                        foreach (List<ElreRia.PropertyValueInfo> pvis in pvisss)
                        {
                            foreach (ElreRia.PropertyValueInfo pviCur in pvis)
                            {
                                if (!dictionary.ContainsKey(pviCur.PropertyName))
                                    dictionary.Add(pviCur.PropertyName, pviCur.FinalValue);
                            }
                        }

                        // A layer defaults to Structure unless the item carries a
                        // RevitMaterialFunction value that parses as a member name such as
                        // "Finish1"; the parse is case-sensitive.
                        MaterialFunctionAssignment matfuncass = MaterialFunctionAssignment.Structure;
                        if (dictionary.ContainsKey("RevitMaterialFunction"))
                            Enum.TryParse(dictionary["RevitMaterialFunction"], out matfuncass);
                        lay.Function = matfuncass;
                        // Membrane layers are set to zero thickness. This comes after the
                        // minimum-width clamp, so a membrane stays at 0.
                        if (lay.Function == MaterialFunctionAssignment.Membrane)
                            lay.Width = 0.0;

                        // A material is assigned only when the item row or the resolved sub-item
                        // values give a non-empty material GUID. Otherwise the layer is added with
                        // no material id set.
                        if ((!itemrow.IsMaterialGUIDNull() && itemrow.MaterialGUID != "") || (finalValues[subitemrow.GUID].MaterialGUID != ""))
                        {
                            // A null MaterialGUID is written back as "" on the dataset row itself,
                            // so the in-memory supplier dataset is changed by this step.
                            if (itemrow.IsMaterialGUIDNull())
                                itemrow.MaterialGUID = "";
                            string matguid = itemrow.MaterialGUID;
                            // The resolved sub-item material wins over the item's own material
                            // whenever it is non-empty.
                            if (finalValues[subitemrow.GUID].MaterialGUID != "")
                                matguid = finalValues[subitemrow.GUID].MaterialGUID;

                            SupplierDataset.MaterialsRow materialrow = _supplierDataset.Materials.FindByGUID(matguid);

                            // The material name is the item name plus, when present, the colour
                            // value and the hatch spacings. For example, item "Panel" with colour
                            // "Red" and a vertical spacing of 600 in unit "mm" gives "Panel Red
                            // h=600mm". Materials are later matched by this name.
                            string matname = itemrow.Name;

                            List<Material> materials_list = new FilteredElementCollector(_doc)
                            .OfClass(typeof(Material))
                            .Cast<Material>()
                            .ToList();

                            Material foundmaterial = null;

                            string mathex = "";
                            if (!materialrow.IsColorNull())
                            {
                                mathex = materialrow.Color; //Default Value
                            }

                            PropertyValueInfo colorproperty = null;
                            // The sub-item's "ColorPropertyName" value names the request property
                            // that holds the colour. The colour is used only if the request
                            // actually has a property with that name.
                            if (pvrs_dictwithname.ContainsKey("ColorPropertyName"))
                            {
                                SupplierDataset.PropertyValuesRow colorpvr = ((Dictionary<string, SupplierDataset.PropertyValuesRow>)pvrs_dictwithname)["ColorPropertyName"];
                                if (!colorpvr.IsValueNull())
                                {
                                    string colorvaluename = colorpvr.Value;
                                    if (e.PropertyValueInfos.ContainsKey(colorvaluename))
                                        colorproperty = e.PropertyValueInfos[colorvaluename];
                                }
                            }

                            if (colorproperty != null)
                            {
                                matname += " " + colorproperty.FinalValue;
                            }

                            //Distribute?
                            PropertyValueInfo distProp = null;
                            // Spacings are read from the request's properties, not from the
                            // sub-item. Every layer that gets a material in this request therefore
                            // shares the same h= and w= parts and the same hatch.
                            if (e.PropertyValueInfos.ContainsKey("RevitHatchDistribution"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distProp = e.PropertyValueInfos["RevitHatchDistribution"];
                                matname += " h=" + distProp.FinalValue + distProp.UnitName;
                            }

                            PropertyValueInfo distPropHorizontal = null;
                            if (e.PropertyValueInfos.ContainsKey("RevitHatchDistributionHorizontal"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distPropHorizontal = e.PropertyValueInfos["RevitHatchDistributionHorizontal"];
                                matname += " w=" + distPropHorizontal.FinalValue + distPropHorizontal.UnitName;
                            }


                            // Case-insensitive lookup by the composed name. A found material is
                            // reused with its current colour and surface pattern; nothing below
                            // updates it.
                            foreach (Material mat in materials_list)
                            {
                                if (mat.Name.ToLower() == matname.ToLower())
                                {
                                    foundmaterial = mat;
                                    break;
                                }
                            }

                            // A new material is duplicated from the first material in the document
                            // and starts as grey 100,100,100 until a colour is parsed.
                            if (foundmaterial == null)
                            {
                                //Duplicate it
                                foundmaterial = materials_list[0].Duplicate(matname);
                                byte R = 100;
                                byte G = 100;
                                byte B = 100;

                                if (colorproperty != null)
                                {
                                    // For value-list colours, the first list entry that equals
                                    // FinalValue, or starts with FinalValue followed by "|",
                                    // supplies its Data as the colour text. For example, "Red"
                                    // matches "Red" or "Red|Dark". All ValueListValues rows are
                                    // searched, not only those of the property's list.
                                    if (colorproperty.ValueListGUID != "")
                                    {
                                        //find finalvalue or "finalvalue|"

                                        foreach (SupplierDataset.ValueListValuesRow valuelistvalue in _supplierDataset.ValueListValues)
                                        {
                                            if (!valuelistvalue.IsValueNull())
                                            {
                                                if (valuelistvalue.Value == colorproperty.FinalValue || valuelistvalue.Value.StartsWith(colorproperty.FinalValue + "|"))
                                                {
                                                    if (!valuelistvalue.IsDataNull())
                                                    {
                                                        mathex = valuelistvalue.Data;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a value list, the property's final value is
                                        // itself taken as the colour text.
                                        mathex = colorproperty.FinalValue;
                                    }
                                }


                                // Colour text must be three comma-separated parts, such as
                                // "200,30,30". Any other count keeps the grey default, or the
                                // material row's colour if it already split into three parts.
                                string[] colorparts = mathex.Split(',');

                                if (colorparts.Length == 3)
                                {
                                    // byte.TryParse sets its out value to 0 when a part fails to
                                    // parse, so "255,abc,0" gives 255,0,0 rather than keeping 100
                                    // for G.
                                    byte.TryParse(colorparts[0], out R);
                                    byte.TryParse(colorparts[1], out G);
                                    byte.TryParse(colorparts[2], out B);
                                }

                                foundmaterial.Color = new Color(R, G, B);

                                // A surface pattern is made only when the vertical spacing
                                // property is present. The horizontal spacing is only looked at
                                // inside this branch.
                                if (distProp != null)
                                {
                                    double dist = 0.0;
                                    // A value that does not parse leaves 0, and a zero spacing
                                    // adds no grid line family below.
                                    double.TryParse(distProp.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dist);

                                    double diststad = 0.0;
                                    if (null != distPropHorizontal)
                                    {
                                        double.TryParse(distPropHorizontal.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out diststad);
                                    }


                                    //FILLPATTERN
                                    FillPattern fp = new FillPattern("HorPanel", FillPatternTarget.Model, FillPatternHostOrientation.ToHost);
                                    // A new model pattern is created for every new material that
                                    // has spacing. Each grid below is one family of parallel
                                    // lines.
                                    List<FillGrid> fgs = new List<FillGrid>();
                                    if (dist != 0)
                                    {
                                        FillGrid grid = new FillGrid();
                                        grid.Angle = 0;
                                        // Spacing is converted to feet through the property's unit
                                        // factor. For example, 600 with UnitFactor 1000 gives 0.6
                                        // m, and 0.6 / 0.3048 ≈ 1.969 ft between horizontal (angle
                                        // 0) lines.
                                        grid.Offset = (1 / .3048) * dist / distProp.UnitFactor; //for vertical
                                        grid.Shift = 0;
                                        fgs.Add(grid);
                                    }

                                    if (diststad != 0)
                                    {
                                        FillGrid grid = new FillGrid();
                                        // 90° in radians is π/2 ≈ 1.5708, so this grid draws lines
                                        // at right angles to the first, spaced by the horizontal
                                        // value.
                                        grid.Angle = 90 * Math.PI / 180;
                                        grid.Offset = (1 / .3048) * diststad / distPropHorizontal.UnitFactor;
                                        grid.Shift = 0;
                                        fgs.Add(grid);
                                    }

                                    // When both spacings are zero, an empty grid list is set and
                                    // the pattern is still created and assigned.
                                    fp.SetFillGrids(fgs);

                                    FillPatternElement fpe = FillPatternElement.Create(_doc, fp);
                                    foundmaterial.SurfacePatternId = fpe.Id;
                                }
                            }
                            lay.MaterialId = foundmaterial.Id;
                        }

                        layers.Add(lay);
                    }

                    // Layers are written into the structure and then back onto the type; the new
                    // type only changes once SetCompoundStructure runs.
                    cmps.SetLayers(layers);

                    bestfittype.SetCompoundStructure(cmps);


                    #region create families and values

                    // Each project property that the new type does not already expose as a
                    // parameter gets a project parameter. It is created as Text in the Data group,
                    // bound as a type parameter to walls, floors and roofs.
                    foreach (PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        if (pviCur.PropertyValueRow.IsProjectProperty)
                        {
                            if (!hasTypeParameter(bestfittype, pviCur.PropertyName))
                            {
                                ParamTypeWrapper.ParamType paramtype = ParamTypeWrapper.ParamType.Text;
                                BuiltInParameterGroup group = BuiltInParameterGroup.PG_DATA;
                                getRevitParameterTypeAndGroup(pviCur.PropertyTypeGUID, pviCur.ValueTypeGUID, ref paramtype, ref group);
                                createProjectParameter(pviCur.PropertyName, paramtype, group);

                            }
                        }
                    }

                    // Every parameter of the new type whose name matches a request property key
                    // gets that property's value.
                    foreach (Autodesk.Revit.DB.Parameter param in bestfittype.Parameters)
                    {
                        if (e.PropertyValueInfos.ContainsKey(param.Definition.Name))
                        {
                            PropertyValueInfo pvralfany = e.PropertyValueInfos[param.Definition.Name];
                            CommonUtils.SetParameterValue(param, pvralfany, _doc, _solritiaDataset);
                        }
                    }
                    #endregion
                }

                try
                {
                    // An internal Revit error on commit is shown and logged, and the method goes
                    // on to the retype or placement step.
                    importtransact.Commit();
                }
                catch (Autodesk.Revit.Exceptions.InternalException ex)
                {
                    MessageBox.Show("Revit internal exception has occurred. Make sure you have installed the latest Revit Update Releases (Update Release 4 or later required)", "Revit internal error", MessageBoxButton.OK, MessageBoxImage.Error);
                    CommonHelpers.WriteLogLine(ex.Message, true);
                }


                // Update mode with a selection retypes that floor and saves the schema entity on
                // it. If the selected element is not a Floor, nothing happens.
                if (e.UpdateMode && e.SelectedObjectId != 0)
                {
                    SchemaDbObject schemaDbObject = SchemaDbObject.CreateSupplierItemSchema(e);
                    Floor sel = _doc.GetElement(new ElementId(e.SelectedObjectId)) as Floor;
                    if (sel != null)
                    {
                        using (Transaction editTransaction = new Transaction(_doc, "set floor type and entity"))
                        {
                            editTransaction.Start();
                            sel.FloorType = bestfittype;
                            schemaDbObject.Save(sel);
                            editTransaction.Commit();
                        }
                    }
                }
                else
                {
                    // Otherwise placement of the type is posted. The schema entity is saved on the
                    // placed floor later by AfterInsertRequested.
                    _commandData.Application.ActiveUIDocument.PostRequestForElementTypePlacement(bestfittype);
                }
            }

            return result;
        }

        public bool insertSchedule(InsertRequestEventArgs e)
        {
            string fullfilename = e.FullFilename;
            if (!File.Exists(fullfilename))
                return false;

            try
            {
                var projectparameters = GetAllProjectParameters(_doc);

                Document fromDoc = _commandData.Application.Application.OpenDocumentFile(fullfilename);

                FilteredElementCollector col = new FilteredElementCollector(fromDoc);

                var filter = new ElementMulticlassFilter(new List<Type> {
                    typeof(ViewSchedule),
                    typeof(ViewDrafting),
                });
                col.WherePasses(filter);
                col.WhereElementIsViewIndependent();

                List<ElementId> fromIds = col.OfType<ViewSchedule>()
                    .AsEnumerable()
                    .ToList()
                    .ConvertAll(view =>
                    {
                        return ViewConvertToElementId(view);
                    });

                var copiedIdispairs = DuplicateElementsAcrossDocuments(
                    fromDoc,
                    fromIds,
                    _doc,
                    findMatchingElements: true);

                fromDoc.Close();

                try
                {
                    foreach (var kvp in copiedIdispairs)
                    {
                        ElementId newId = kvp.Value;

                        ViewSchedule target = _doc.GetElement(newId) as ViewSchedule;
                        if (target != null)
                        {
                            var sd = target.Definition;
                            foreach (var fsid in sd.GetFieldOrder())
                            {
                                ElementId column_id = sd.GetField(fsid).ParameterId;
                                if (column_id != null && column_id != ElementId.InvalidElementId)
                                {
                                    foreach (var existing_project_parameter_id in projectparameters)
                                    {
                                        if (AreDuplicatedProjectParameters(_doc, column_id, existing_project_parameter_id))
                                        {
                                            using (Transaction tr = new Transaction(_doc, "remove project parameter"))
                                            {
                                                tr.Start();
                                                SharedParameterElement old_spe = _doc.GetElement(existing_project_parameter_id) as SharedParameterElement;
                                                InternalDefinition oldintdef = old_spe.GetDefinition();

                                                InternalDefinition newintdef = (_doc.GetElement(column_id) as SharedParameterElement).GetDefinition();

                                                if (_doc.ParameterBindings.Contains(oldintdef) && _doc.ParameterBindings.Contains(newintdef))
                                                {
                                                    ElementBinding eb_old = _doc.ParameterBindings[oldintdef] as ElementBinding;
                                                    ElementBinding eb_new = _doc.ParameterBindings[newintdef] as ElementBinding;

                                                    if (eb_old != null && eb_new != null)
                                                    {
                                                        bool updated_new_binding_categories = false;

                                                        foreach (Category ct in eb_old.Categories)
                                                        {
                                                            if (!eb_new.Categories.Contains(ct))
                                                            {
                                                                eb_new.Categories.Insert(ct);
                                                                updated_new_binding_categories = true;
                                                            }
                                                        }

                                                        if (updated_new_binding_categories)
                                                        {
                                                            _doc.ParameterBindings.ReInsert(newintdef, eb_new);
                                                        }

                                                        bool foundall_new_values = true;
                                                        foreach (Category ct in eb_old.Categories)
                                                        {
                                                            var elcol = new FilteredElementCollector(_doc).OfCategoryId(ct.Id).ToElements();
                                                            foreach (Element item in elcol)
                                                            {
                                                                Parameter param_old = item.get_Parameter(oldintdef);
                                                                if (param_old != null && param_old.HasValue)
                                                                {
                                                                    string value = param_old.AsValueString();

                                                                    Parameter param_new = item.get_Parameter(newintdef);
                                                                    if (param_new != null)
                                                                    {
                                                                        if (!param_new.SetValueString(value))
                                                                        {
                                                                            foundall_new_values = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        foundall_new_values = false;
                                                                    }
                                                                }

                                                            }

                                                        }

                                                        if (foundall_new_values)
                                                        {
                                                            _doc.Delete(old_spe.Id);
                                                        }
                                                    }
                                                }

                                                tr.Commit();
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception e_inner)
                {
                    string message = e_inner.Message;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        private static List<ElementId> GetAllProjectParameters(Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfClass(typeof(SharedParameterElement))
                .ToElementIds()
                .ToList();
        }

        private static bool AreDuplicatedProjectParameters(Document doc, ElementId id0, ElementId id1)
        {
            SharedParameterElement spe0 = doc.GetElement(id0) as SharedParameterElement;
            SharedParameterElement spe1 = doc.GetElement(id1) as SharedParameterElement;

            if (spe0 == null || spe1 == null)
            {
                return false;
            }
            if (spe0.Id == spe1.Id)
            {
                return false;
            }
            if (spe0.Name != spe1.Name)
            {
                return false;
            }
            InternalDefinition definition0 = spe0.GetDefinition();
            InternalDefinition definition1 = spe1.GetDefinition();
            if (definition0.ParameterGroup != definition1.ParameterGroup)
            {
                return false;
            }
            if (definition0.ParameterType != definition1.ParameterType)
            {
                return false;
            }
            if (doc.ParameterBindings.Contains(definition0) && doc.ParameterBindings.Contains(definition1))
            {
                ElementBinding b0 = doc.ParameterBindings[definition0] as ElementBinding;
                ElementBinding b1 = doc.ParameterBindings[definition1] as ElementBinding;

                if (b0 != null && b1 != null)
                {
                    if ((b0 is InstanceBinding && b1 is InstanceBinding) || (b0 is TypeBinding && b1 is TypeBinding))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private static ElementId ViewConvertToElementId(View view)
        {
            return view.Id;
        }

        private static Dictionary<ElementId, ElementId> DuplicateElementsAcrossDocuments(Document fromDocument, ICollection<ElementId> elementIds, Document toDocument, bool findMatchingElements)
        {
            Dictionary<ElementId, ElementId> result = new Dictionary<ElementId, ElementId>();
            ICollection<ElementId> copiedElementIds;

            using (Transaction trans3 = new Transaction(toDocument, "Duplicate elements"))
            {
                trans3.Start();

                CopyPasteOptions cpOptions = new CopyPasteOptions();
                cpOptions.SetDuplicateTypeNamesHandler(new HideAndAcceptDuplicateTypeNamesHandler());
                copiedElementIds = ElementTransformUtils.CopyElements(
                    fromDocument,
                    elementIds,
                    toDocument,
                    Transform.Identity,
                    cpOptions);

                FailureHandlingOptions failOpt = trans3.GetFailureHandlingOptions();
                failOpt.SetFailuresPreprocessor(new HidePasteDuplicateTypesPreprocessor());
                trans3.Commit(failOpt);
            }

            if (findMatchingElements)
            {
                Dictionary<string, ElementId> elementNameMap0 = new Dictionary<string, ElementId>();

                foreach (ElementId id in elementIds)
                {
                    string name = fromDocument.GetElement(id).Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        elementNameMap0.Add(name, id);
                    }
                }

                Dictionary<string, ElementId> elementNameMap1 = new Dictionary<string, ElementId>();

                foreach (ElementId id in copiedElementIds)
                {
                    string name = toDocument.GetElement(id).Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        elementNameMap1.Add(name, id);
                    }
                }

                foreach (string name in elementNameMap0.Keys)
                {
                    ElementId matchingElementId;
                    if (elementNameMap1.TryGetValue(name, out matchingElementId))
                    {
                        result.Add(elementNameMap0[name], matchingElementId);
                    }
                }
            }

            return result;
        }

        public bool importParameterFile(InsertRequestEventArgs e)
        {
            // Shared parameters
            string sharedParamsFile = _doc.Application.SharedParametersFilename;
            string sharedParamsFileNew = e.FullFilename;

            if (sharedParamsFile.ToLower() == sharedParamsFileNew.ToLower())
            {
                MessageBox.Show("Revit already uses the parameter file you are trying to assign to Revit: " + sharedParamsFile, "Parameter file already in use", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                if (_doc.Application.SharedParametersFilename.Trim() != "")
                {
                    if (MessageBox.Show("Revit now uses the parameter file:\n" + sharedParamsFile + "\n\nDo you want to assign Revit to instead use the file:\n" + sharedParamsFileNew, "Assign parameter file", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        _doc.Application.SharedParametersFilename = e.FullFilename;
                    }
                }
                else
                {
                    _doc.Application.SharedParametersFilename = e.FullFilename;
                }
            }


            return true;
        }

        private bool ExportIFC(InsertRequestEventArgs e)
        {
            bool exportedOK = true;
            try
            {
                exportedOK = IFCExportUIOverrideWrapper.DoIFCExport(_uiDoc.Application, e.FullFilename);
            }
            catch (System.IO.FileNotFoundException e_ifcexportui)
            {
                try
                {
                    exportedOK = IFCExportUIWrapper.DoIFCExport(_uiDoc.Application, e.FullFilename);
                }
                catch (System.IO.FileNotFoundException e_ifcexportuioverride)
                {
                    System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                    sfd.AddExtension = true;
                    sfd.DefaultExt = "ifc";
                    sfd.Filter = "IFC(*.ifc)|*.ifc";
                    sfd.InitialDirectory = _doc.PathName;
                    if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            IFCExportOptions options = new IFCExportOptions();
                            if (File.Exists(e.FullFilename))
                            {
                                options.AddOption("ExportUserDefinedPsets", "true");
                                options.AddOption("ExportUserDefinedPsetsFileName", e.FullFilename);
                            }                            

                            string dirname = Path.GetDirectoryName(sfd.FileName);
                            string filename = Path.GetFileName(sfd.FileName);

                            using (Transaction exportTransaction = new Transaction(_doc, "IFC export"))
                            {
                                exportTransaction.Start();
                                exportedOK = _doc.Export(dirname, filename, options);
                                exportTransaction.Commit();
                            }

                            return exportedOK;
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }
                }
                
            }
            return false;
        }

        public bool insertSystemFamilyRoof(InsertRequestEventArgs e)
        {
            // Same steps as insertSystemFamilyFloor, applied to roof types: find by exact name, or
            // duplicate a base type and rebuild its layers, materials and parameters, then retype
            // a selected roof or post placement. It returns the initial false on every path.
            bool result = false;
            // Sub-item order becomes layer order, as in the floor method.
            List<SupplierDataset.SubItemsRow> subItems = Helpers.GetAllSubItems(_supplierDataset, e.ItemGUID, true);

            Dictionary<string, SubItemValues> finalValues = Helpers.GetSubItemsFinalValues(_supplierDataset, _solritiaDataset, subItems, e.ItemGUID); //Key: SubItem GUID

            using (Transaction importtransact = new Transaction(_doc, "inserting family"))
            {
                importtransact.Start();

                List<RoofType> wallsystemtypes_list = new FilteredElementCollector(_doc)
                    .OfClass(typeof(RoofType))
                    .Cast<RoofType>()
                    .ToList();

                RoofType bestfittype = null;

                string typename = e.TypeName;
                // The type name postfix template is filled from the request's properties exactly
                // as for floors.
                if (e.PropertyValueInfos.ContainsKey("solritia_typenamepostfix"))
                {
                    string typenamePostfix = e.PropertyValueInfos["solritia_typenamepostfix"].FinalValue;
                    foreach (ElreRia.PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        typenamePostfix = typenamePostfix.Replace("<%" + pviCur.PropertyName + "%>", pviCur.FinalValue);
                    }
                    typename += typenamePostfix;
                }
                CommonUtilsUI.ReplaceProhibitedCharactersInTypeName_ShowMessage(ref typename);


                //Find bestfit
                foreach (var wt in wallsystemtypes_list)
                {
                    // Exact, case-sensitive name match; with duplicate names the last match in
                    // collector order wins.
                    if (wt.Name == typename)
                        bestfittype = wt;
                }

                // A roof type that already exists under this name is reused as it is, without
                // rebuilding its layers.
                if (bestfittype == null)
                {
                    // The base is the last roof type whose family name contains "basic" in any
                    // case, because the loop has no break. It stays null when no roof family name
                    // contains that text.
                    RoofType basetype = null;
                    //find BASE
                    foreach (var wt in wallsystemtypes_list)
                    {
                        if (wt.FamilyName.ToLower().Contains("basic"))
                        {
                            basetype = wt;
                        }
                    }


                    //Duplicate it
                    bestfittype = basetype.Duplicate(typename) as RoofType;

                    #region Do Layers

                    CompoundStructure cmps = bestfittype.GetCompoundStructure();

                    if (cmps == null)
                        MessageBox.Show("Error: compoundstructure is null");

                    IList<CompoundStructureLayer> layers = cmps.GetLayers();
                    // The base type's layers are dropped; one new layer per sub-item is added
                    // below.
                    layers.Clear();
                    for (int count = 0; count < subItems.Count; count++)
                    {
                        CompoundStructureLayer lay = new CompoundStructureLayer();
                        SupplierDataset.SubItemsRow subitemrow = subItems[count];
                        string subguid = subitemrow.ItemGUID;
                        Dictionary<string, SupplierDataset.PropertyValuesRow> pvrs_dictwithname = Helpers.GetPropertyValuesByName(_supplierDataset, subguid);

                        // The quantity is parsed with comma or dot as decimal separator under the
                        // invariant culture; non-numeric text throws.
                        double qty = double.Parse(finalValues[subitemrow.GUID].Quantity.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        SupplierDataset.ItemsRow itemrow = _supplierDataset.Items.FindByGUID(subguid);
                        double unitfactor = 1;
                        if (!itemrow.IsUnitGUIDNull())
                        {
                            string factor_str = _solritiaDataset.Units.FindByGUID(itemrow.UnitGUID).Factor;//factor relative meter
                            unitfactor = double.Parse(factor_str.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // Same metres-to-feet rule as for floors, for example 200 in a unit with
                        // factor 1000 gives 0.2 / 0.3048 ≈ 0.656 ft, with the same 0.8 mm minimum.
                        lay.Width = 1 / 0.3048 * qty / unitfactor; //in feet
                        if (lay.Width < (0.0008 / 0.3048))
                            lay.Width = (0.0008 / 0.3048); //Revit min width

                        // Item properties are flattened into a name-to-final-value map; the first
                        // value seen for a name is kept.
                        List<List<PropertyValueInfo>> pvisss = Helpers.GetPropertyValuesWithInfo(_supplierDataset, _solritiaDataset, itemrow.GUID, "", null);

                        Dictionary<string, string> dictionary = new Dictionary<string, string>(); //revitpropertyname -> finalvalue
                        foreach (List<ElreRia.PropertyValueInfo> pvis in pvisss)
                        {
                            foreach (ElreRia.PropertyValueInfo pviCur in pvis)
                            {
                                if (!dictionary.ContainsKey(pviCur.PropertyName))
                                    dictionary.Add(pviCur.PropertyName, pviCur.FinalValue);
                            }
                        }

                        // Layer function defaults to Structure. A membrane layer is set to zero
                        // width after the minimum clamp.
                        MaterialFunctionAssignment matfuncass = MaterialFunctionAssignment.Structure;
                        if (dictionary.ContainsKey("RevitMaterialFunction"))
                            Enum.TryParse(dictionary["RevitMaterialFunction"], out matfuncass);
                        lay.Function = matfuncass;
                        if (lay.Function == MaterialFunctionAssignment.Membrane)
                            lay.Width = 0.0;

                        // A material is set only when the item row or the resolved sub-item values
                        // give a non-empty material GUID; the resolved value has priority.
                        if ((!itemrow.IsMaterialGUIDNull() && itemrow.MaterialGUID != "") || (finalValues[subitemrow.GUID].MaterialGUID != ""))
                        {
                            if (itemrow.IsMaterialGUIDNull())
                                itemrow.MaterialGUID = "";
                            string matguid = itemrow.MaterialGUID;
                            if (finalValues[subitemrow.GUID].MaterialGUID != "")
                                matguid = finalValues[subitemrow.GUID].MaterialGUID;

                            SupplierDataset.MaterialsRow materialrow = _supplierDataset.Materials.FindByGUID(matguid);

                            // The material name is composed from item name, colour and hatch
                            // spacings as for floors, and reused when a material with that name
                            // already exists in any case.
                            string matname = itemrow.Name;

                            List<Material> materials_list = new FilteredElementCollector(_doc)
                                .OfClass(typeof(Material))
                                .Cast<Material>()
                                .ToList();

                            Material foundmaterial = null;

                            string mathex = "";
                            if (!materialrow.IsColorNull())
                            {
                                mathex = materialrow.Color; //Default Value
                            }

                            PropertyValueInfo colorproperty = null;
                            // The colour is taken from the request property named by the
                            // sub-item's "ColorPropertyName" value, when that property exists.
                            if (pvrs_dictwithname.ContainsKey("ColorPropertyName"))
                            {
                                SupplierDataset.PropertyValuesRow colorpvr = ((Dictionary<string, SupplierDataset.PropertyValuesRow>)pvrs_dictwithname)["ColorPropertyName"];
                                if (!colorpvr.IsValueNull())
                                {
                                    string colorvaluename = colorpvr.Value;
                                    if (e.PropertyValueInfos.ContainsKey(colorvaluename))
                                        colorproperty = e.PropertyValueInfos[colorvaluename];
                                }
                            }


                            if (colorproperty != null)
                            {
                                matname += " " + colorproperty.FinalValue;
                            }

                            //Distribute?
                            PropertyValueInfo distProp = null;
                            // Both spacings come from the request and so apply to every material
                            // created for this roof type.
                            if (e.PropertyValueInfos.ContainsKey("RevitHatchDistribution"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distProp = e.PropertyValueInfos["RevitHatchDistribution"];
                                matname += " h=" + distProp.FinalValue + distProp.UnitName;
                            }

                            PropertyValueInfo distPropHorizontal = null;
                            if (e.PropertyValueInfos.ContainsKey("RevitHatchDistributionHorizontal"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distPropHorizontal = e.PropertyValueInfos["RevitHatchDistributionHorizontal"];
                                matname += " w=" + distPropHorizontal.FinalValue + distPropHorizontal.UnitName;
                            }


                            foreach (Material mat in materials_list)
                            {
                                if (mat.Name.ToLower() == matname.ToLower())
                                {
                                    foundmaterial = mat;
                                    break;
                                }
                            }

                            // New materials are duplicated from the first document material,
                            // default to grey 100,100,100 and take the parsed "R,G,B" colour when
                            // it has three parts.
                            if (foundmaterial == null)
                            {
                                //Duplicate it
                                foundmaterial = materials_list[0].Duplicate(matname);
                                byte R = 100;
                                byte G = 100;
                                byte B = 100;

                                if (colorproperty != null)
                                {
                                    if (colorproperty.ValueListGUID != "")
                                    {
                                        //find finalvalue or "finalvalue|"

                                        foreach (SupplierDataset.ValueListValuesRow valuelistvalue in _supplierDataset.ValueListValues)
                                        {
                                            if (!valuelistvalue.IsValueNull())
                                            {
                                                // First value-list entry equal to the final value,
                                                // or starting with it plus "|", supplies the colour
                                                // text.
                                                if (valuelistvalue.Value == colorproperty.FinalValue || valuelistvalue.Value.StartsWith(colorproperty.FinalValue + "|"))
                                                {
                                                    if (!valuelistvalue.IsDataNull())
                                                    {
                                                        mathex = valuelistvalue.Data;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        mathex = colorproperty.FinalValue;
                                    }
                                }


                                string[] colorparts = mathex.Split(',');

                                if (colorparts.Length == 3)
                                {
                                    byte.TryParse(colorparts[0], out R);
                                    byte.TryParse(colorparts[1], out G);
                                    byte.TryParse(colorparts[2], out B);
                                }

                                foundmaterial.Color = new Color(R, G, B);

                                // The surface pattern is built only when a vertical spacing
                                // exists. Zero or unparsed spacings add no grid, and an empty grid
                                // list still produces a pattern.
                                if (distProp != null)
                                {
                                    double dist = 0.0;
                                    double.TryParse(distProp.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dist);

                                    double diststad = 0.0;
                                    if (null != distPropHorizontal)
                                    {
                                        double.TryParse(distPropHorizontal.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out diststad);
                                    }


                                    //FILLPATTERN
                                    FillPattern fp = new FillPattern("HorPanel", FillPatternTarget.Model, FillPatternHostOrientation.ToHost);
                                    List<FillGrid> fgs = new List<FillGrid>();
                                    if (dist != 0)
                                    {
                                        FillGrid grid = new FillGrid();
                                        grid.Angle = 0;
                                        // For example, 300 with UnitFactor 1000 gives 0.3 / 0.3048
                                        // ≈ 0.984 ft between lines.
                                        grid.Offset = (1 / .3048) * dist / distProp.UnitFactor; //for vertical
                                        grid.Shift = 0;
                                        fgs.Add(grid);
                                    }

                                    if (diststad != 0)
                                    {
                                        FillGrid grid = new FillGrid();
                                        grid.Angle = 90 * Math.PI / 180;
                                        grid.Offset = (1 / .3048) * diststad / distPropHorizontal.UnitFactor;
                                        grid.Shift = 0;
                                        fgs.Add(grid);
                                    }

                                    fp.SetFillGrids(fgs);

                                    FillPatternElement fpe = FillPatternElement.Create(_doc, fp);
                                    foundmaterial.SurfacePatternId = fpe.Id;
                                }
                            }
                            lay.MaterialId = foundmaterial.Id;
                        }

                        layers.Add(lay);
                    }

                    // The rebuilt structure takes effect on the roof type only through
                    // SetCompoundStructure.
                    cmps.SetLayers(layers);

                    bestfittype.SetCompoundStructure(cmps);

                    #endregion


                    #region create families and values

                    // Missing project properties become text type parameters bound to walls,
                    // floors and roofs, after which matching type parameters receive the request
                    // values.
                    foreach (PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        if (pviCur.PropertyValueRow.IsProjectProperty)
                        {
                            if (!hasTypeParameter(bestfittype, pviCur.PropertyName))
                            {
                                ParamTypeWrapper.ParamType paramtype = ParamTypeWrapper.ParamType.Text;
                                BuiltInParameterGroup group = BuiltInParameterGroup.PG_DATA;
                                getRevitParameterTypeAndGroup(pviCur.PropertyTypeGUID, pviCur.ValueTypeGUID, ref paramtype, ref group);
                                createProjectParameter(pviCur.PropertyName, paramtype, group);

                            }
                        }
                    }

                    foreach (Autodesk.Revit.DB.Parameter param in bestfittype.Parameters)
                    {
                        if (e.PropertyValueInfos.ContainsKey(param.Definition.Name))
                        {
                            PropertyValueInfo pvralfany = e.PropertyValueInfos[param.Definition.Name];
                            CommonUtils.SetParameterValue(param, pvralfany, _doc, _solritiaDataset);
                        }
                    }
                    #endregion
                }

                try
                {
                    // On an internal Revit error the commit failure is reported and logged, and
                    // the retype or placement step still runs.
                    importtransact.Commit();
                }
                catch (Autodesk.Revit.Exceptions.InternalException ex)
                {
                    MessageBox.Show("Revit internal exception has occurred. Make sure you have installed the latest Revit Update Releases (Update Release 4 or later required)", "Revit internal error", MessageBoxButton.OK, MessageBoxImage.Error);
                    CommonHelpers.WriteLogLine(ex.Message, true);
                }

                // Retypes a selected RoofBase in update mode and saves the schema entity on it;
                // otherwise the new type's placement is posted.
                if (e.UpdateMode && e.SelectedObjectId != 0)
                {
                    SchemaDbObject schemaDbObject = SchemaDbObject.CreateSupplierItemSchema(e);
                    RoofBase sel = _doc.GetElement(new ElementId(e.SelectedObjectId)) as RoofBase;
                    if (sel != null)
                    {
                        using (Transaction editTransaction = new Transaction(_doc, "set roof type and entity"))
                        {
                            editTransaction.Start();
                            sel.RoofType = bestfittype;
                            schemaDbObject.Save(sel);
                            editTransaction.Commit();
                        }
                    }
                }
                else
                {
                    _commandData.Application.ActiveUIDocument.PostRequestForElementTypePlacement(bestfittype);
                }
            }
            return result;
        }

        public bool insertSystemFamilyWall(InsertRequestEventArgs e)
        {
            // Same flow as insertSystemFamilyFloor for wall types. The differences are the base
            // type, chosen as the first basic wall, and the surface-pattern step, which is guarded
            // by its own try and reuses a solid fill pattern when no spacing grids exist. It
            // returns the initial false on every path.
            bool result = false;
            List<SupplierDataset.SubItemsRow> subItems = Helpers.GetAllSubItems(_supplierDataset, e.ItemGUID, true);

            Dictionary<string, SubItemValues> finalValues = Helpers.GetSubItemsFinalValues(_supplierDataset, _solritiaDataset, subItems, e.ItemGUID); //Key: SubItem GUID

            using (Transaction importtransact = new Transaction(_doc, "inserting family"))
            {
                importtransact.Start();

                List<WallType> wallsystemtypes_list = new FilteredElementCollector(_doc)
                    .OfClass(typeof(WallType))
                    .Cast<WallType>()
                    .ToList();

                WallType bestfittype = null;

                // The type name is the request's type name plus the filled postfix template, then
                // cleaned of prohibited characters.
                string typename = e.TypeName;
                if (e.PropertyValueInfos.ContainsKey("solritia_typenamepostfix"))
                {
                    string typenamePostfix = e.PropertyValueInfos["solritia_typenamepostfix"].FinalValue;
                    foreach (ElreRia.PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        typenamePostfix = typenamePostfix.Replace("<%" + pviCur.PropertyName + "%>", pviCur.FinalValue);
                    }
                    typename += typenamePostfix;
                }

                CommonUtilsUI.ReplaceProhibitedCharactersInTypeName_ShowMessage(ref typename);


                //Find bestfit
                foreach (var wt in wallsystemtypes_list)
                {
                    // Exact, case-sensitive name match; the last match wins when names repeat.
                    if (wt.Name == typename)
                        bestfittype = wt;
                }

                // Only a new wall type gets layers, materials and parameters; an existing one is
                // reused unchanged.
                if (bestfittype == null)
                {
                    // The base is the first wall type of kind Basic, so curtain and stacked walls
                    // are never duplicated. The variable stays null if the document has no basic
                    // wall type.
                    WallType basetype = null;
                    //find BASE
                    foreach (var wt in wallsystemtypes_list)
                    {
                        if (wt.Kind == WallKind.Basic)
                        {
                            basetype = wt;
                            break;
                        }
                    }


                    //Duplicate it
                    bestfittype = basetype.Duplicate(typename) as WallType;

                    #region Do Layers

                    CompoundStructure cmps = bestfittype.GetCompoundStructure();

                    if (cmps == null)
                        MessageBox.Show("Error: compoundstructure is null");

                    IList<CompoundStructureLayer> layers = cmps.GetLayers();
                    // Old layers are removed and one layer per sub-item is appended in list order.
                    layers.Clear();
                    for (int count = 0; count < subItems.Count; count++)
                    {
                        CompoundStructureLayer lay = new CompoundStructureLayer();
                        SupplierDataset.SubItemsRow subitemrow = subItems[count];
                        string subguid = subitemrow.ItemGUID;

                        Dictionary<string, SupplierDataset.PropertyValuesRow> pvrs_dictwithname = Helpers.GetPropertyValuesByName(_supplierDataset, subguid);

                        // Quantity accepts either decimal separator and is parsed with the
                        // invariant culture; text that is not a number throws.
                        double qty = double.Parse(finalValues[subitemrow.GUID].Quantity.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        SupplierDataset.ItemsRow itemrow = _supplierDataset.Items.FindByGUID(subguid);
                        double unitfactor = 1;
                        if (!itemrow.IsUnitGUIDNull())
                        {
                            string factor_str = _solritiaDataset.Units.FindByGUID(itemrow.UnitGUID).Factor;//factor relative meter
                            unitfactor = double.Parse(factor_str.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // Width in feet is quantity / unit factor / 0.3048. For example, 100 in a
                        // unit with factor 1000 gives 0.1 m ≈ 0.328 ft, and the 0.8 mm floor
                        // applies.
                        lay.Width = 1 / 0.3048 * qty / unitfactor; //in feet
                        if (lay.Width < (0.0008 / 0.3048))
                            lay.Width = (0.0008 / 0.3048); //Revit min width

                        // All property values of the sub-item's item, flattened by property name;
                        // the first value per name is kept.
                        List<List<PropertyValueInfo>> pvisss = Helpers.GetPropertyValuesWithInfo(_supplierDataset, _solritiaDataset, itemrow.GUID, "", null);

                        Dictionary<string, string> dictionary = new Dictionary<string, string>(); //revitpropertyname -> finalvalue
                        foreach (List<ElreRia.PropertyValueInfo> pvis in pvisss)
                        {
                            foreach (ElreRia.PropertyValueInfo pviCur in pvis)
                            {
                                if (!dictionary.ContainsKey(pviCur.PropertyName))
                                    dictionary.Add(pviCur.PropertyName, pviCur.FinalValue);
                            }
                        }

                        // Defaults to Structure; a RevitMaterialFunction value naming Membrane
                        // also forces a zero width.
                        MaterialFunctionAssignment matfuncass = MaterialFunctionAssignment.Structure;
                        if (dictionary.ContainsKey("RevitMaterialFunction"))
                            Enum.TryParse(dictionary["RevitMaterialFunction"], out matfuncass);
                        lay.Function = matfuncass;
                        if (lay.Function == MaterialFunctionAssignment.Membrane)
                            lay.Width = 0.0;

                        // A material is looked up or created only when a non-empty material GUID
                        // is known for this sub-item.
                        if ((!itemrow.IsMaterialGUIDNull() && itemrow.MaterialGUID != "") || (finalValues[subitemrow.GUID].MaterialGUID != ""))
                        {
                            if (itemrow.IsMaterialGUIDNull())
                                itemrow.MaterialGUID = "";
                            string matguid = itemrow.MaterialGUID;
                            if (finalValues[subitemrow.GUID].MaterialGUID != "")
                                matguid = finalValues[subitemrow.GUID].MaterialGUID;

                            SupplierDataset.MaterialsRow materialrow = _supplierDataset.Materials.FindByGUID(matguid);

                            // The composed name (item name, colour, h= and w= parts) is the key
                            // under which the material is found or created.
                            string matname = itemrow.Name;

                            List<Material> materials_list = new FilteredElementCollector(_doc)
                                .OfClass(typeof(Material))
                                .Cast<Material>()
                                .ToList();

                            Material foundmaterial = null;

                            string mathex = "";
                            if (!materialrow.IsColorNull())
                            {
                                mathex = materialrow.Color; //Default Value
                            }

                            PropertyValueInfo colorproperty = null;
                            // The colour source is the request property named by the sub-item's
                            // "ColorPropertyName" value.
                            if (pvrs_dictwithname.ContainsKey("ColorPropertyName"))
                            {
                                SupplierDataset.PropertyValuesRow colorpvr = ((Dictionary<string, SupplierDataset.PropertyValuesRow>)pvrs_dictwithname)["ColorPropertyName"];
                                if (!colorpvr.IsValueNull())
                                {
                                    string colorvaluename = colorpvr.Value;
                                    if (e.PropertyValueInfos.ContainsKey(colorvaluename))
                                        colorproperty = e.PropertyValueInfos[colorvaluename];
                                }
                            }

                            if (colorproperty != null)
                            {
                                matname += " " + colorproperty.FinalValue;
                            }
                            
                            //Distribute?
                            PropertyValueInfo distProp = null;
                            // Both spacings come from the request, not the sub-item, and are
                            // appended to the material name with their unit names.
                            if(e.PropertyValueInfos.ContainsKey("RevitHatchDistribution"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distProp = e.PropertyValueInfos["RevitHatchDistribution"];
                                matname += " h=" + distProp.FinalValue + distProp.UnitName;
                            }
                            
                            PropertyValueInfo distPropHorizontal = null;
                            if (e.PropertyValueInfos.ContainsKey("RevitHatchDistributionHorizontal"))
                            {
                                //Now the target DistributionProp and UnitDistributionProp are only inserted in 
                                //out PropertyValueInfos if the SubItem has "RevitPropertyName" "RevitHatchDistribution"
                                distPropHorizontal = e.PropertyValueInfos["RevitHatchDistributionHorizontal"];
                                matname += " w=" + distPropHorizontal.FinalValue + distPropHorizontal.UnitName;
                            }


                            foreach (Material mat in materials_list)
                            {
                                if (mat.Name.ToLower() == matname.ToLower())
                                {
                                    foundmaterial = mat;
                                    break;
                                }
                            }

                            // A new material starts as a copy of the first material in the
                            // document, coloured grey 100,100,100 unless a three-part colour
                            // parses.
                            if (foundmaterial == null)
                            {
                                //Duplicate it
                                foundmaterial = materials_list[0].Duplicate(matname);
                                byte R = 100;
                                byte G = 100;
                                byte B = 100;

                                if (colorproperty != null)
                                {
                                    if (colorproperty.ValueListGUID != "")
                                    {
                                        //find finalvalue or "finalvalue|"

                                        foreach (SupplierDataset.ValueListValuesRow valuelistvalue in _supplierDataset.ValueListValues)
                                        {
                                            if (!valuelistvalue.IsValueNull())
                                            {
                                                // The first value-list entry matching the final
                                                // value, exactly or as "value|…", gives the colour
                                                // text from its Data.
                                                if (valuelistvalue.Value == colorproperty.FinalValue || valuelistvalue.Value.StartsWith(colorproperty.FinalValue + "|"))
                                                {
                                                    if (!valuelistvalue.IsDataNull())
                                                    {
                                                        mathex = valuelistvalue.Data;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        mathex = colorproperty.FinalValue;
                                    }
                                }


                                // "R,G,B" text; a part that fails to parse becomes 0, and a text
                                // without three parts leaves the default.
                                string[] colorparts = mathex.Split(',');

                                if (colorparts.Length == 3)
                                {
                                    byte.TryParse(colorparts[0], out R);
                                    byte.TryParse(colorparts[1], out G);
                                    byte.TryParse(colorparts[2], out B);
                                }

                                foundmaterial.Color = new Color(R, G, B);

                                // Pattern work is wrapped in its own try. Any failure there leaves
                                // the material with its colour but no new surface pattern, and the
                                // layer is still added.
                                if (distProp != null)
                                {
                                    try
                                    {
                                        double dist = 0.0;
                                        double.TryParse(distProp.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dist);

                                        double diststad = 0.0;
                                        if (null != distPropHorizontal)
                                        {
                                            double.TryParse(distPropHorizontal.FinalValue.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out diststad);
                                        }


                                        //FILLPATTERN
                                        List<FillGrid> fgs = new List<FillGrid>();
                                        if (dist != 0)
                                        {
                                            FillGrid grid = new FillGrid();
                                            grid.Angle = 0;
                                            // For example, 600 with UnitFactor 1000 gives 0.6 /
                                            // 0.3048 ≈ 1.969 ft between horizontal lines; the
                                            // second grid at π/2 uses the horizontal spacing.
                                            grid.Offset = (1 / .3048) * dist / distProp.UnitFactor; //for vertical
                                            grid.Shift = 0;
                                            fgs.Add(grid);
                                        }

                                        if (diststad != 0)
                                        {
                                            FillGrid grid = new FillGrid();
                                            grid.Angle = 90 * Math.PI / 180;
                                            grid.Offset = (1 / .3048) * diststad / distPropHorizontal.UnitFactor;
                                            grid.Shift = 0;
                                            fgs.Add(grid);
                                        }

                                        FillPatternElement fpe = null;
                                        // With both spacings zero, the first existing solid fill
                                        // pattern element is reused. If the document has none,
                                        // First throws and the try ends the pattern step.
                                        if (fgs.Count == 0)
                                        {
                                            //if no distribution lines we use an existing solid fill pattern to avoid 
                                            //unneccesarely creation of lot of same Fill Patterns
                                            var collectorFillPattern = new FilteredElementCollector(_doc);
                                            fpe = collectorFillPattern.OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>().First(a => a.GetFillPattern().IsSolidFill);
                                        }

                                        // A new "HorPanel" model pattern is created only when
                                        // there are grids, or when no solid pattern was picked.
                                        if (null == fpe)
                                        {
                                            FillPattern fp = new FillPattern("HorPanel", FillPatternTarget.Model, FillPatternHostOrientation.ToHost);
                                            fp.SetFillGrids(fgs);                                            
                                            fpe = FillPatternElement.Create(_doc, fp);
                                        }

                                        foundmaterial.SurfacePatternId = fpe.Id;
                                    }
                                    catch (Exception fe)
                                    {
                                        string messge = fe.Message;
                                    }                                                                        
                                }
                            }
                            lay.MaterialId = foundmaterial.Id;
                        }

                        layers.Add(lay);
                    }

                    // The new layers reach the wall type only through SetCompoundStructure.
                    cmps.SetLayers(layers);

                    bestfittype.SetCompoundStructure(cmps);
                    #endregion


                    #region create families and values
                    // Project properties the wall type lacks are created as text type parameters
                    // for walls, floors and roofs, then every matching type parameter gets its
                    // value.
                    foreach (PropertyValueInfo pviCur in e.PropertyValueInfos.Values)
                    {
                        if (pviCur.PropertyValueRow.IsProjectProperty)
                        {
                            if (!hasTypeParameter(bestfittype, pviCur.PropertyName))
                            {
                                ParamTypeWrapper.ParamType paramtype = ParamTypeWrapper.ParamType.Text;
                                BuiltInParameterGroup group = BuiltInParameterGroup.PG_DATA;
                                getRevitParameterTypeAndGroup(pviCur.PropertyTypeGUID, pviCur.ValueTypeGUID, ref paramtype, ref group);
                                createProjectParameter(pviCur.PropertyName, paramtype, group);

                            }
                        }
                    }

                    foreach (Autodesk.Revit.DB.Parameter param in bestfittype.Parameters)
                    {
                        if (e.PropertyValueInfos.ContainsKey(param.Definition.Name))
                        {
                            PropertyValueInfo pvralfany = e.PropertyValueInfos[param.Definition.Name];
                            CommonUtils.SetParameterValue(param, pvralfany, _doc, _solritiaDataset);
                        }
                    }
                    #endregion
                }

                try
                {
                    // On an internal Revit error the commit failure is shown and logged, and the
                    // method then retypes or posts anyway.
                    importtransact.Commit();
                }
                catch (Autodesk.Revit.Exceptions.InternalException ex)
                {
                    MessageBox.Show("Revit internal exception has occurred. Make sure you have installed the latest Revit Update Releases (Update Release 4 or later required)", "Revit internal error", MessageBoxButton.OK, MessageBoxImage.Error);
                    CommonHelpers.WriteLogLine(ex.Message, true);
                }

                // Update mode with a selected Wall swaps its type and saves the schema entity; any
                // other request posts placement of the new type.
                if (e.UpdateMode && e.SelectedObjectId != 0)
                {
                    SchemaDbObject schemaDbObject = SchemaDbObject.CreateSupplierItemSchema(e);
                    Wall sel = _doc.GetElement(new ElementId(e.SelectedObjectId)) as Wall;
                    if (sel != null)
                    {
                        using (Transaction editTransaction = new Transaction(_doc, "set wall type and entity"))
                        {
                            editTransaction.Start();
                            sel.WallType = bestfittype;
                            schemaDbObject.Save(sel);
                            editTransaction.Commit();
                        }
                    }
                }
                else
                {
                    _commandData.Application.ActiveUIDocument.PostRequestForElementTypePlacement(bestfittype);
                }
            }
            return result;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Linear scan of the type's parameters by exact, case-sensitive definition name. The roof
        /// and wall overloads below do the same for their type classes.
        /// </summary>
        private bool hasTypeParameter(Autodesk.Revit.DB.FloorType walltype, string parametername)
        {
            foreach (Autodesk.Revit.DB.Parameter _param in walltype.Parameters)
            {
                if (_param.Definition.Name == parametername)
                {
                    return true;
                }
            }
            return false;
        }

        private bool hasTypeParameter(Autodesk.Revit.DB.RoofType walltype, string parametername)
        {
            foreach (Autodesk.Revit.DB.Parameter _param in walltype.Parameters)
            {
                if (_param.Definition.Name == parametername)
                {
                    return true;
                }
            }
            return false;
        }

        private bool hasTypeParameter(Autodesk.Revit.DB.WallType walltype, string parametername)
        {
            foreach (Autodesk.Revit.DB.Parameter _param in walltype.Parameters)
            {
                if (_param.Definition.Name == parametername)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The two GUIDs are not used; every project parameter is therefore created as Text in the
        /// Data group.
        /// </summary>
        private void getRevitParameterTypeAndGroup(string propertytypeguid, string propertyvaluetypeguid, ref ParamTypeWrapper.ParamType parametertype, ref BuiltInParameterGroup parametergroup)
        {
            parametertype = ParamTypeWrapper.ParamType.Text;
            parametergroup = BuiltInParameterGroup.PG_DATA;
        }

        /// <summary>
        /// Every created parameter is bound to the Walls, Floors and Roofs categories, visible, as
        /// a type binding (inst false). It must run inside an open transaction, as the
        /// system-family methods do.
        /// </summary>
        private void createProjectParameter(string propertyname, ParamTypeWrapper.ParamType parametertype, BuiltInParameterGroup builtInParameterGroup)
        {
            Category cat = _doc.Settings.Categories[BuiltInCategory.OST_Walls];
            CategorySet catSet = _commandData.Application.Application.Create.NewCategorySet();
            catSet.Insert(cat);
            catSet.Insert(_doc.Settings.Categories[BuiltInCategory.OST_Floors]);
            catSet.Insert(_doc.Settings.Categories[BuiltInCategory.OST_Roofs]);
            RawCreateProjectParameter(_commandData.Application.Application, propertyname, parametertype, true, catSet, builtInParameterGroup, false);
        }
        #endregion

        #region Family helpers
        /// <summary>
        /// Helper function to set family parameters
        /// </summary>
        public static void SetFamilySymbolParams(Document document, SolriTiaDataset solritiadataset, FamilySymbol symbol, InsertRequestEventArgs insert, ref HashSet<string> propertynames)
        {
            // For each type parameter, the first property whose RevitPropertyName equals the
            // parameter name sets its value, and that name is recorded. Parameters named
            // "SolriTiaID" and "SolriTiaLink" are set directly from the request. The caller must
            // have a transaction open.
            foreach (Parameter p in symbol.Parameters)
            {
                foreach (PropertyValueInfo pvi in insert.PropertyValueInfos.Values)
                {
                    if (pvi.RevitPropertyName != "" && p.Definition.Name == pvi.RevitPropertyName)
                    {
                        CommonUtils.SetParameterValue(p, pvi, document, solritiadataset);
                        // The name is recorded only once per request, whichever of the matching
                        // parameters writes it.
                        if (propertynames.Contains(pvi.RevitPropertyName))
                            break;
                        propertynames.Add(pvi.RevitPropertyName);
                        break;
                    }
                }
                if (p.Definition.Name == "SolriTiaID")
                {
                    p.Set(insert.SolriTiaID);
                }
                if (p.Definition.Name == "SolriTiaLink")
                {
                    p.Set(insert.SolriTiaLink);
                }
            }
        }

        /// <summary>
        /// Helper function to find a suitable supplier element in the project
        /// </summary>
        public static Element FindElementByName(Document doc, Type targetType, string targetName)
        {
            // Returns the first element of the given class whose name equals targetName exactly
            // and case-sensitively, or null when there is none.
            return new FilteredElementCollector(doc)
              .OfClass(targetType)
              .FirstOrDefault<Element>(e => e.Name.Equals(targetName));
        }
        #endregion

        #region Parameters helper methods
        // Create a new project parameter on category set using application object variable
        public static void RawCreateProjectParameter(
          Autodesk.Revit.ApplicationServices.Application app, string name,
          ParamTypeWrapper.ParamType type, bool visible, CategorySet cats,
          BuiltInParameterGroup group, bool inst)
        {

            // temporary file path name:

            string tmp = app.SharedParametersFilename;

            // A new definition can only be created through a shared parameter file. The
            // application is therefore pointed at a new empty temporary file, the definition is
            // created there, and the user's file path saved in tmp is put back afterwards.
            string filename = Path.GetTempFileName() + ".txt";
            // and create the file:

            using (File.Create(filename)) { }

            // set the temporary shared param file:

            app.SharedParametersFilename = filename;

            // Converts the wrapper's parameter type into the API's ParameterType; the cast below
            // assumes that is what the conversion returns.
            object convParamType = ParamTypeWrapper.ConvertToAPI(type);

            // create a new group type:
            ExternalDefinitionCreationOptions opt
              = new ExternalDefinitionCreationOptions(name, (ParameterType)convParamType);

            opt.Visible = visible;


            // The group lives only in the temporary file, so the user's shared parameter file gets
            // no entry for these definitions.
            DefinitionGroup dg = app.OpenSharedParameterFile().Groups.Create("TemporaryDefinitionGroup");

            // ExternalDefinition (Autodesk.Revit.DB.ExternalDefinition) is derived from Definition 
            //(Autodesk.Revit.DB.Definition), so it can be passed to the methods expecting Definition as an argument. 

            ExternalDefinition def = dg.Definitions.Create(opt) as ExternalDefinition;

            // reconnect back with the original group:

            app.SharedParametersFilename = tmp;

            // delete the temporary group:

            File.Delete(filename);

            // Instance Binding (Autodesk.Revit.DB.InstanceBinding) is derived from ElementBinding, 
            //so it can be passed to the methods expecting ElementBinding as an argument. 
            Binding acb = app.Create.NewTypeBinding(cats);
            //
            if (inst)
            {
                // A type binding is the default; only inst true switches to an instance binding on
                // the same categories.
                acb = (Binding)app.Create.NewInstanceBinding(cats);
            }

            UIApplication uiapp = new UIApplication(app);
            Document doc = uiapp.ActiveUIDocument.Document;
            // Binds the definition in the active UI document of the application, not in a document
            // passed by the caller. The definition object is used here after its temporary file
            // has been deleted.
            doc.ParameterBindings.Insert(def, acb, group);


        }

        #endregion

        #region InsertEditTools extra methods


        public FillPatternElement CreateCutFillPattern(Document doc, ConstsAndEnums.MaterialCrossSectionTypes hatchtype, double hatchfactor, double componentsize)
        {

            // Builds a drafting pattern named after the hatch type and its width. Hollow gives no
            // pattern (null). EPS gives one 45° line set. MineralWool gives crossed ±45° lines.
            // Every other type gives a pattern with no grids.
            switch (hatchtype)
            {
                case ConstsAndEnums.MaterialCrossSectionTypes.Hollow:
                    return null;
                case ConstsAndEnums.MaterialCrossSectionTypes.EPS:
                    // Spacing is 10 mm times hatchfactor, converted to feet. For example,
                    // hatchfactor 1.5 gives 15 mm, 0.015 / 0.3048 ≈ 0.0492 ft, and a pattern named
                    // "EPS 15 mm".
                    double _fillPatternWidthEPS = 10 * hatchfactor;/*mm*/
                    double offsetEPS = (1 / .3048) * 0.001 * (_fillPatternWidthEPS); //mm to feet
                    FillPattern fillPatternEPS = new FillPattern(hatchtype.ToString() + " " + _fillPatternWidthEPS.ToString() + " mm", FillPatternTarget.Drafting, FillPatternHostOrientation.ToHost);
                    List<FillGrid> fillGridsEPS = new List<FillGrid>();
                    FillGrid gridEPS = new FillGrid();
                    gridEPS.Angle = 45 * Math.PI / 180;
                    gridEPS.Offset = offsetEPS;
                    gridEPS.Shift = 0;
                    fillGridsEPS.Add(gridEPS);
                    fillPatternEPS.SetFillGrids(fillGridsEPS);

                    return FillPatternElement.Create(doc, fillPatternEPS);
                case ConstsAndEnums.MaterialCrossSectionTypes.MineralWool:
                    // Same 10 mm × hatchfactor spacing as EPS, but with a second grid at −45°,
                    // giving a cross-hatch.
                    double _fillPatternWidth = 10 * hatchfactor;/*mm*/
                    double offset = (1 / .3048) * 0.001 * (_fillPatternWidth); //mm to feet
                    FillPattern fillPattern = new FillPattern(hatchtype.ToString() + " " + _fillPatternWidth.ToString() + " mm", FillPatternTarget.Drafting, FillPatternHostOrientation.ToHost);
                    List<FillGrid> fillGrids2 = new List<FillGrid>();
                    FillGrid fillgrid = new FillGrid();
                    fillgrid.Angle = 45 * Math.PI / 180;
                    fillgrid.Offset = offset;
                    fillgrid.Shift = 0;
                    fillGrids2.Add(fillgrid);
                    FillGrid fillgrid2 = new FillGrid();
                    fillgrid2.Angle = -45 * Math.PI / 180;
                    fillgrid2.Offset = offset;
                    fillgrid2.Shift = 0;
                    fillGrids2.Add(fillgrid2);

                    fillPattern.SetFillGrids(fillGrids2);

                    return FillPatternElement.Create(doc, fillPattern);
            }

            // Any hatch type not handled above gets a grid-less drafting pattern named with its
            // width, for example "X 10 mm" for hatchfactor 1.
            double _fillPatternWidthOther = 10 * hatchfactor;/*mm*/
            FillPattern fillPatternOther = new FillPattern(hatchtype.ToString() + " " + _fillPatternWidthOther.ToString() + " mm", FillPatternTarget.Drafting, FillPatternHostOrientation.ToHost);
            fillPatternOther.SetFillGrids(new List<FillGrid>());
            return FillPatternElement.Create(doc, fillPatternOther);


        }

        public void CreateComplexFillPattern(Document doc, Material foundmaterial, double verticaldist, double horizontaldist)
        {
            // Assigns the material a new model pattern of horizontal and vertical lines. The
            // distances are used directly as feet offsets, with no unit conversion, unlike the
            // insert methods.
            FillPattern panelPattern = new FillPattern("API-created", FillPatternTarget.Model, FillPatternHostOrientation.ToHost);

            List<FillGrid> gridList = new List<FillGrid>();
            gridList.Add(CreateGrid(new UV(0.0, 0.0), verticaldist, 0, 0.0, 1.0, 0.0));
            gridList.Add(CreateGrid(new UV(0.0, 0.0), horizontaldist, 90 * Math.PI/180, 0.0, 1.0, 0.0));
            panelPattern.SetFillGrids(gridList);
            FillPatternElement fpatternElem = FillPatternElement.Create(doc, panelPattern);
            foundmaterial.SurfacePatternId = fpatternElem.Id;
        }

        private FillGrid CreateGrid(UV origin, double offset, double angle, double shift, params double[] segments)
        {
            // Segments are dash and gap lengths along each line. Passing 1.0 and 0.0 gives a 1 ft
            // dash with no gap, which draws as a continuous line.
            FillGrid fGrid = new FillGrid();
            fGrid.Origin = origin;
            fGrid.Offset = offset;
            fGrid.Angle = angle;
            fGrid.Shift = shift;

            List<double> seglist = new List<double>();
            foreach (double value in segments)
            {
                seglist.Add(value);
            }
            fGrid.SetSegments(seglist);
            return fGrid;

        }

        public static ConstsAndEnums.StructuralTypes? GetStructuralType(Element elem)
        {
            // Maps an element to the request's type enum. Walls, floors and roofs map directly.
            // Structural columns map to FamilyInstance, structural framing to Furniture, and any
            // other family instance to UserInterface. Every other element, such as a ceiling,
            // gives null.
            ConstsAndEnums.StructuralTypes? result = null;
            if (elem is Wall)
                result = ConstsAndEnums.StructuralTypes.Wall;
            else if (elem is Floor)
                result = ConstsAndEnums.StructuralTypes.Floor;
            else if (elem is RoofBase)
                result = ConstsAndEnums.StructuralTypes.Roof;
            else if (elem is FamilyInstance)
            {
                Categories cats = elem.Document.Settings.Categories;
                FamilyInstance fi = elem as FamilyInstance;
                if (fi.Category.Id == cats[BuiltInCategory.OST_StructuralColumns].Id)
                    result = ConstsAndEnums.StructuralTypes.FamilyInstance;
                else if (fi.Category.Id == cats[BuiltInCategory.OST_StructuralFraming].Id)
                    result = ConstsAndEnums.StructuralTypes.Furniture;
                else
                    result = ConstsAndEnums.StructuralTypes.UserInterface;
            }
            return result;
        }

        public static void OnInsertRequested(InsertRequestEventArgs e, AbstractCommandClass acc)
        {
            try
            {
                // Entry point for a request. It checks for an active document and a non-sheet
                // view, builds a new _instance, hooks document changes, and dispatches on
                // extension and StructuralType. Errors are shown and then rethrown.
                acc.SetCommandEntryPoint(null);
                if (acc.UIDoc == null)
                {
                    MessageBox.Show("No active document.");

                    return;
                }

                

                AbstractCommandClassForSupplier accSupp = acc as AbstractCommandClassForSupplier;

                // Placement cannot be posted on a sheet, so such requests stop here before any
                // document change.
                if (acc.UIDoc.ActiveGraphicalView is ViewSheet)
                {
                    MessageBox.Show("Can't place objects in a sheet view");
                    return;
                }

                // The datasets come from the command object only when it is a supplier command
                // class; otherwise both are null.
                _instance = new InsertEditTools(acc.UIDoc, acc.CommandData, accSupp?._supplierDataset, accSupp?._prodlibdataset);

                // Registered before any branch runs, so ApplicationClass's handler sees the
                // changes made by these steps and by a later posted placement.
                acc.CommandData.Application.Application.DocumentChanged += new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ApplicationClass.applicationOnDocumentChanged);

                // The request is kept on the command object while the insert is in progress.
                acc._insertInProgress = e;

                // A ".dll" file, in any letter case, always goes to the extension hook, whatever
                // StructuralType says. A non-empty return string is shown to the user.
                if (Path.GetExtension(e.FullFilename).ToLower() == ".dll")
                {
                    string resultmsg = _instance.launchItemExtension(e);
                    if (resultmsg != "")
                    {
                        MessageBox.Show(resultmsg);
                    }

                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Furniture || e.StructuralType == ConstsAndEnums.StructuralTypes.FamilyInstance || e.StructuralType == ConstsAndEnums.StructuralTypes.UserInterface)
                {
                    // Furniture, FamilyInstance and UserInterface requests load the family and
                    // post placement.
                    _instance.insertFamilyObject(e);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.AnnotationSymbol || e.StructuralType == ConstsAndEnums.StructuralTypes.Specialty)
                {
                    // AnnotationSymbol and Specialty requests take the same family path, with
                    // importToProjectOnly set to true.
                    _instance.insertFamilyObject(e, importToProjectOnly: true);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Wall)
                {
                    _instance.insertSystemFamilyWall(e);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Floor)
                {
                    _instance.insertSystemFamilyFloor(e);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Roof)
                {
                    _instance.insertSystemFamilyRoof(e);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Schedule)
                {
                    _instance.insertSchedule(e);
                }
                else if (e.StructuralType == ConstsAndEnums.StructuralTypes.Unspecified)
                {
                    // Unspecified requests use the alternative type. Parameter files are assigned
                    // as the shared parameter file, IFC requests start an export, and any other
                    // alternative does nothing.
                    if(e.AlternativeType == AlternativeTypes.ParameterFile)
                        _instance.importParameterFile(e);
                    else if(e.AlternativeType == AlternativeTypes.IFC)
                        _instance.ExportIFC(e);
                }
            }
            catch (Exception ex)
            {
                // The error is shown, then rethrown to the caller.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                throw ex;
            }
        }

        public static void AfterInsertRequested(List<ElementId> addedElements, InsertRequestEventArgs e, AbstractCommandClass acc)
        {
            try
            {
                // Runs after Revit reports added elements. With no active document it does
                // nothing.
                if (acc.UIDoc == null)
                    return;
                
                Document doc = acc.UIDoc.Document;

                AbstractCommandClassForSupplier accSupp = acc as AbstractCommandClassForSupplier;
                // Reuses the instance from OnInsertRequested so its posted flag and parameter
                // names apply. A new instance has the flag false, which skips the family parameter
                // step.
                if (_instance == null)
                {
                    _instance = new InsertEditTools(acc.UIDoc, acc.CommandData, accSupp?._supplierDataset, accSupp?._prodlibdataset);                   
                }

                // Nothing happens unless ApplicationClass holds at least one added element id.
                List<ElementId> newaddedelements = ApplicationClass.GetAddedElementsIds();

                if (newaddedelements.Count > 0)
                {
                    // Family parameters are written here only after a posted placement. Unposted
                    // inserts already ran afterInsertedFamilyObject inside insertFamilyObject, so
                    // it never runs twice.
                    if (_instance._insertRequestPosted)
                    {
                        if (e.StructuralType == ConstsAndEnums.StructuralTypes.Furniture || e.StructuralType == ConstsAndEnums.StructuralTypes.FamilyInstance || e.StructuralType == ConstsAndEnums.StructuralTypes.UserInterface)
                        {
                            _instance.afterInsertedFamilyObject(e);
                        }
                    }
                    

                    // One schema object, built from the request, is saved on every added element
                    // that is a family instance, wall, floor, roof or element type, all inside a
                    // single transaction. Other added elements are skipped.
                    SchemaDbObject schemaDbObject = SchemaDbObject.CreateSupplierItemSchema(e);

                    using (Transaction newtrans = new Transaction(doc, "set schema"))
                    {
                        newtrans.Start();
                        foreach (ElementId id in newaddedelements)
                        {
                            Element newel = doc.GetElement(id);
                            if (newel != null)
                                if (newel is FamilyInstance || newel is Wall || newel is Floor || newel is RoofBase
                                    || newel is ElementType)
                                    schemaDbObject.Save(newel);
                        }
                        newtrans.Commit();
                    }

                    // For ".dll" requests the extension's AfterInsertRequested hook gets the added
                    // ids; its message is shown when non-empty.
                    if (Path.GetExtension(e.FullFilename).ToLower() == ".dll")
                    {
                        string resultmsg = _instance.launchItemExtension(e, newaddedelements);
                        if (resultmsg != "")
                        {
                            MessageBox.Show(resultmsg);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Errors propagate to the caller without a message box here.
                throw ex;
            }
        }
        #endregion
    }
}
