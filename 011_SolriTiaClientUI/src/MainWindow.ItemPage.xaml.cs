/*
 * Builds the HTML page for a catalogue node (a category, an item or a supplier root) and writes it
 * to a "~"-prefixed copy of its template. It then tells the scripting object that the page is
 * ready. renderItemPage first resolves the node in the supplier dataset, following build-up
 * redirection and imported-GUID mapping. It merges property values from the dataset, from stored
 * user edits and from a DXF parameter file, then selects the node through setSelectedItem. Next it
 * loads the node's template, which may be localized, and replaces its placeholder tokens with
 * generated property tables, an item grid, a select-item table and JavaScript. It reads and
 * rewrites shared window state along the way (_itemsOnSelectItemPage, UserEditedPropertyValues,
 * each supplier window's _propertyValuesWithInfos, PreviousHtmlFile), so the order of the steps
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Media;


using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

using CefSharp;

using ElreRia;
using VeldeVo;

using SolriTia.UserManager;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {      
        /// <summary>
        /// Renders the page for itemGUID inside the supplier window for supplierGUID.
        /// originalSupplierGuid is only set when the call has been redirected to the build-up
        /// supplier. It then decides three things: which window records the last click, which
        /// supplier GUID goes to setSelectedItem, and which supplier MapExternalGuid maps from. The
        /// method returns without writing anything in these cases: no window exists, the lookups
        /// throw, the node is neither a category nor an item (the "Supplier_" path excepted), or
        /// the node has no HTML file.
        /// </summary>
        private void renderItemPage(string supplierGUID,string itemGUID,string originalSupplierGuid=null)
        {
            bool isroot;
            bool isbuildup;
            // buildUpInPage sets two flags. isroot decides the redirect just below. isbuildup
            // together with isroot decides at the end whether the build-up script tag is injected.
            buildUpInPage(supplierGUID,itemGUID, out isroot, out isbuildup);

            if (isroot)
            {
                // Re-renders the same item under the build-up supplier and passes the current
                // supplier along as originalSupplierGuid. The nested call runs buildUpInPage again
                // with the new supplier GUID, and its result decides whether it redirects again.
                renderItemPage(SystemExtension.BuildUpSupplierGUID, itemGUID, supplierGUID);
                return;
            }
            			
            SupplierWindow SelectedSupplierWindow = GetSupplierWindow(supplierGUID);            
            // Nothing can be looked up without the supplier window, so the method leaves silently.
            if (SelectedSupplierWindow == null) return;
            // Looked up only for redirected calls. It receives LastClickedItemGUID below, so the
            // last click is remembered in the window the user actually works in.
            SupplierWindow originalSupplierWindow = originalSupplierGuid != null ? GetSupplierWindow(originalSupplierGuid) : null;

            // ii carries the resolved node through the rest of the method: its HTML file GUID,
            // whether it is a category, any carried-over selected child, and RepresentorGUID.
            // RepresentorGUID is only reassigned here when an imported GUID is mapped, and all
            // later dataset lookups use it.
            ItemInformation ii=new ItemInformation(itemGUID,"",false);
                
            try
            {                    
                // Categories are searched first, and items only when no category has this GUID, so
                // at most one of ctgR and iR is set.
                SupplierDataset.CategoriesRow ctgR = SelectedSupplierWindow._supplierdataset.Categories.FindByGUID(itemGUID);            
                SupplierDataset.ItemsRow iR = ctgR == null ? SelectedSupplierWindow._supplierdataset.Items.FindByGUID(itemGUID) : null;
                // A GUID found in neither table may belong to an imported node that this dataset
                // represents under a different GUID.
                if( (iR==null) && (ctgR==null) )
                {
                    // case Imported Items
                    string t=itemGUID;
                    // MapExternalGuid may rewrite t to a local GUID. Only when it returns true are
                    // both tables searched again with t, and t becomes the representor for
                    // property, file and filter lookups.
                    if(SystemExtension.MapExternalGuid(originalSupplierGuid,SelectedSupplierWindow._supplierdataset,ref t))
                    {
                        ctgR = SelectedSupplierWindow._supplierdataset.Categories.FindByGUID(t);            
                        iR = ctgR == null ? SelectedSupplierWindow._supplierdataset.Items.FindByGUID(t) : null;

                        ii.RepresentorGUID = t;
                    }

                    
                }
                
                // For a category, the HTML file comes from the category row and IsCategory
                // switches on the category-page logic further down.
                if (ctgR != null)
                {
                    // The window's previously selected child item is carried into ii. The grid,
                    // the selection at 359 and the override collection at 368 use it to
                    // re-highlight that child.
                    if(!string.IsNullOrEmpty(SelectedSupplierWindow.SelectedItemGUID))
                    {
                        ii.SelectedItemGUID = SelectedSupplierWindow.SelectedItemGUID;
                    }
                    ii.HTMLFileGUID = ctgR.HTMLFileGUID;
                    ii.IsCategory = true;
                }
                else if (iR != null)
                {                
                    ii.HTMLFileGUID = iR.HTMLFileGUID;            
                }                                               
                else                    
                {
                    // Neither a category nor an item. Only nodes whose GUID starts with
                    // "Supplier_" get a page prepared here; every other node ends at the return
                    // below. A GUID shorter than nine characters makes Substring throw, and the
                    // outer catch turns that into a silent return.
                    if(itemGUID.Substring(0,9)=="Supplier_")
                    {
                        try
                        {
                            // The supplier dataset is fetched through the scripting object by the
                            // node GUID. Its first Supplier row supplies the page template.
                            SupplierDataset dts = _objectForScripting.GetSupplierDataset(itemGUID);
                            if (dts != null)
                            {
                                SupplierDataset.SupplierRow supRow = dts.Supplier.FirstOrDefault();
                                if (supRow != null)
                                {
                                    string nodePage = Helpers.GetFullFilePathOnDisk(dts, supRow.HTMLFileGUID);
                                    // Only the file name gets the "~" prefix. For example,
                                    // ...\html\supplier.html becomes ...\html\~supplier.html, so
                                    // the template itself is never overwritten.
                                    string[] sArr = nodePage.Split('\\');
                                    sArr[sArr.Length - 1] = "~" + sArr.Last();
                                    string filterFilepath = string.Join("\\", sArr);

                                    // Without the template nothing is written, yet
                                    // setNodePageReady below is still called as long as the
                                    // supplier row exists.
                                    if (File.Exists(nodePage))
                                    {
                                        string html = "";
                                        using (StreamReader sr = new StreamReader(nodePage))
                                            html = sr.ReadToEnd();

                                        // The web root is the template's folder with forward
                                        // slashes and a trailing slash, e.g. C:\lib\html\x.html
                                        // gives C:/lib/html/. Both the spaced and the unspaced
                                        // token spellings are replaced.
                                        string webRoot = Path.GetDirectoryName(nodePage).Replace('\\', '/') + "/";

                                        html = html.Replace("{{ webroot }}", webRoot);
                                        html = html.Replace("{{webroot}}", webRoot);

                                        // Any older output is deleted before writing, and
                                        // PreviousHtmlFile records the path of the page just
                                        // produced.
                                        if (File.Exists(filterFilepath))
                                            File.Delete(filterFilepath);
                                        PreviousHtmlFile = filterFilepath;
                                        using (StreamWriter sw = new StreamWriter(filterFilepath))
                                            sw.Write(html);
                                    }
                                    // Signals the browser side that the page for this node GUID
                                    // can be loaded.
                                    _objectForScripting.setNodePageReady(itemGUID);
                                }
                            }
                                
                        }
                        catch (Exception)
                        {
                        }
                    }
                    
                    // Supplier pages end here. None of the property merging, selection or
                    // item-page generation below runs for them, and neither do unknown GUIDs.
                    return;   
                }

            }
            catch { return; }


            // The list behind the select-item table is cleared for every render. It is refilled
            // only at 358, for categories shown as an item page, so a plain item page finds it
            // empty. The null-conditional covers the case where no list has been built yet.
            _itemsOnSelectItemPage?.Clear();

            // The last click goes to the window the user clicked in: the original supplier's
            // window after a build-up redirect, otherwise the rendering window.
            if (originalSupplierWindow != null)
                originalSupplierWindow.LastClickedItemGUID = ii.NodeGUID;
            else
                SelectedSupplierWindow.LastClickedItemGUID = ii.NodeGUID;
   
            Boolean hasOutputs = false;
            string inputDxf = "";
            string paramFilePath = "";
            try
            {
                // hasOutputs is true when any attachment in the whole supplier dataset, not just
                // this node's, has a file and a relationship type that does not start with
                // "rel_params_input".
                hasOutputs = SelectedSupplierWindow._supplierdataset.Attachments.Where(a => (a.IsFileGUIDNull()==false)&&(a.RelationshipTypeGUID.StartsWith("rel_params_input")==false) ).Any(a => a.IsFileGUIDNull() == false);
                // inputDxf is the file of the first "rel_params_input_dxf" attachment. First
                // throws when there is none; the three assignments run in order inside one try, so
                // hasOutputs keeps its computed value while inputDxf and paramFilePath stay "".
                inputDxf = Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._supplierdataset.Attachments.Where(a => (a.IsFileGUIDNull() == false) && (a.RelationshipTypeGUID == "rel_params_input_dxf")).First().FileGUID);
                paramFilePath = VeldeVo.FreeCADHelper.getParamFilePath(inputDxf);                
            }
            catch { }

            // Loads this node's property values grouped by property type and stores the list of
            // groups on the window. Note that 617 later replaces this list per listed item, so its
            // contents at the end depend on the last item rendered.
            SelectedSupplierWindow._propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._solritiadataset, ii.RepresentorGUID, _selectedlocalization, MainSupplierGUID);
            // Stored user edits are keyed by node GUID and then by property name. They override
            // the dataset values, e.g. an edit Width=120 sets Width's FinalValue to "120".
            if(UserEditedPropertyValues!=null && UserEditedPropertyValues.Count>0 && UserEditedPropertyValues.ContainsKey(ii.NodeGUID))
            {
                foreach (List<PropertyValueInfo> pgn in SelectedSupplierWindow._propertyValuesWithInfos)
                {
                    foreach (PropertyValueInfo pviii in pgn)
                    {
                        if (UserEditedPropertyValues[ii.NodeGUID].ContainsKey(pviii.PropertyName))
                        {
                            pviii.FinalValue = UserEditedPropertyValues[ii.NodeGUID][pviii.PropertyName];                            
                        }
                    }                    
                }
            }
            // The DXF parameter file is applied after the user edits, so its values win whenever
            // both name the same property.
            if ((paramFilePath != "") && File.Exists(paramFilePath))
            {
                List<string> properties = VeldeVo.FreeCADHelper.getCurrentDxfProperties(inputDxf);
                if(properties != null)
                {
                    bool hasChanged = false;
                    // DXF inputs and outputs are "name=value" strings, and each becomes a
                    // key/value pair from the first two '=' parts, e.g. "Length=2400" gives
                    // ("Length", "2400"). Inputs come before outputs in the combined list.
                    List<KeyValuePair<string, string>> propertiesValues = properties.Concat(VeldeVo.FreeCADHelper.getCurrentDxfOutputs(inputDxf)).Select(s => s.Split('=')).Select(s2 => new KeyValuePair<string, string>(s2[0], s2[1])).ToList();
                    foreach (List<PropertyValueInfo> pviGroup in SelectedSupplierWindow._propertyValuesWithInfos)
                    {
                        foreach(PropertyValueInfo pvi in pviGroup)
                        {
                            // Only properties named in the DXF are touched. If a name occurs
                            // twice, First picks the earlier pair, so an input value wins over an
                            // output with the same name.
                            if (propertiesValues.Any(l => l.Key == pvi.PropertyName))
                            {
                                string dxfValue = propertiesValues.First(l => l.Key == pvi.PropertyName).Value;
                                if (dxfValue != pvi.FinalValue)
                                {                                    
                                    pvi.FinalValue = dxfValue;
                                    hasChanged = true;
                                }
                            }
                        }
                        
                    }
                    // When any value differed, every DXF pair (not just the changed ones) is
                    // written into this node's user-edit entry. This creates the entry if it is
                    // missing, so later renders and the per-item pass at 631 start from the DXF
                    // values.
                    if (hasChanged)
                    {
                        if (!UserEditedPropertyValues.ContainsKey(ii.NodeGUID))
                        {
                            UserEditedPropertyValues.Add(ii.NodeGUID, new Dictionary<string, string>());
                        }
                        foreach (KeyValuePair<string,string> kv in propertiesValues)
                        {
                            if(!UserEditedPropertyValues[ii.NodeGUID].ContainsKey(kv.Key))
                            {
                                UserEditedPropertyValues[ii.NodeGUID].Add(kv.Key, kv.Value);
                            }
                            else
                            {
                                UserEditedPropertyValues[ii.NodeGUID][kv.Key] = kv.Value;
                            }
                        }
                    }
                }
            }

            // Output values are written straight into the page currently loaded in the documents
            // browser, before the new page file is produced.
            if (hasOutputs)
            {
                List<string> outputProperties = VeldeVo.FreeCADHelper.getCurrentDxfOutputs(inputDxf);
                // The output list is serialized to a JSON array and parsed in the page. Each
                // "name=value" entry fills every cell of row #prodlib-propertytablerow-name except
                // the property-name cell.
                wb_documents.ExecuteScriptAsync(@"
{
    let outputProperties = JSON.parse('" + new JavaScriptSerializer().Serialize(outputProperties) + @"');
    outputProperties.forEach(op => {
        let name = op.split('=')[0];
        let value = op.split('=')[1];
        $( '#prodlib-propertytablerow-' + name + ' td:not(.prodlib-propertyname)' ).html(value);
    });
    console.log(outputProperties);
}
");
            }

            // A flat list of the same PropertyValueInfo objects as the groups loaded at 152, so
            // later in-place value changes show through it. It is used for the filename filter and
            // for walking dependency chains at 887.
            List<PropertyValueInfo> allProperties = new List<PropertyValueInfo>();
            foreach (List<PropertyValueInfo> pgn in SelectedSupplierWindow._propertyValuesWithInfos)
            {
                foreach (PropertyValueInfo pviii in pgn)
                {
                    allProperties.Add(pviii);
                }
            }

            string filterString = "";
            // Only items can carry a filename filter. Every <%Name%> token is replaced by that
            // property's current value, e.g. "panel_<%Width%>" with Width=600 becomes "panel_600".
            if (ii.IsCategory == false)
            {
                SupplierDataset.ItemsRow itemrow2 = SelectedSupplierWindow._supplierdataset.Items.FindByGUID(ii.RepresentorGUID);
                if (itemrow2 != null && itemrow2.IsFileNameFilterNull() == false && itemrow2.FileNameFilter != "")
                {
                    filterString = itemrow2.FileNameFilter;
                    foreach(PropertyValueInfo cpvi in allProperties)
                    {
                        filterString = filterString.Replace($"<%{cpvi.PropertyName}%>", cpvi.FinalValue);
                    }
                }
            }

            // Selects the node with the computed filter. A redirected call passes the original
            // supplier GUID, so the selection lands in the user's supplier.
            if (originalSupplierGuid != null)
                setSelectedItem(originalSupplierGuid, ii.NodeGUID, ii.IsCategory, false, filterString, _selectedlocalization, true, false);
            else
                setSelectedItem(SelectedSupplierWindow.SupplierGUID, ii.NodeGUID, ii.IsCategory, false, filterString, _selectedlocalization, true, false);
            
            if (hasOutputs)
            {
                var outputList = SelectedSupplierWindow._supplierdataset.ValueListValues
                    .Where(v => (v.DisplayedValue.Contains("output")) && (v.DisplayedValue.Contains("=")))                    
                    .ToList().Select(v => new { FinalValue = (v.ParameterValue.Contains("List") || v.ParameterValue.Contains("Float") ? (Convert.ToDouble(v.DisplayedValue.Split('=')[1], CultureInfo.InvariantCulture)/100).ToString() : v.DisplayedValue.Split('=')[1]), FinalUnitName = Helpers.getUnitMultiplyer(v.DisplayedValue.Split('=')[1]).Item3 }).ToList().Distinct().ToList();
                // Builds a map from a value-list parameter value to the number after '=' in its
                // displayed value. Only entries are used that are not outputs, contain '=', and
                // whose parameter value names neither Float nor List. For example, ParameterValue
                // "Steel" with DisplayedValue "mat=2" maps "Steel" to "2". When several numbers
                // share a key, GroupBy keeps the first.
                Dictionary<string, string> changeValuesDictionary = SelectedSupplierWindow._supplierdataset.ValueListValues
                    .Where(v => (v.DisplayedValue.Contains("output") == false) && (v.DisplayedValue.Contains("=")) && (v.ParameterValue.Contains("Float") == false) && (v.ParameterValue.Contains("List") == false))
                    .Select(v => new { HashCode = Convert.ToDouble(v.DisplayedValue.Split('=')[1], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), DisplayedValue = v.ParameterValue }).Distinct()                    
                    .GroupBy(v => v.DisplayedValue)
                    .ToDictionary(g => g.Key, g => g.First().HashCode);
                // Any property whose final value equals a key in the map is rewritten to that
                // number in place, which also changes the shared allProperties entries.
                foreach (List<PropertyValueInfo> propertyValueGroups in SelectedSupplierWindow._propertyValuesWithInfos)
                {
                    foreach (PropertyValueInfo pvi in propertyValueGroups)
                    {
                        if (changeValuesDictionary.ContainsKey(pvi.FinalValue))
                        {
                            pvi.FinalValue = changeValuesDictionary[pvi.FinalValue];
                        }
                    }                    
                }
            }

            // Holds the path of the template actually read (localized or base). It stays "" when
            // that file is missing, and the dropdown builders receive it.
            string attchmentsWar = "";
            // Without an HTML file GUID or a matching Files row, nothing below runs: no page is
            // written and setNodePageReady is not called.
            if (ii.HTMLFileGUID != null && ii.HTMLFileGUID != "")
            {
                var rws = SelectedSupplierWindow._supplierdataset.Files.Where(f => (f.GUID == ii.HTMLFileGUID));
                if (rws.Count() > 0)
                {
                    SupplierDataset.FilesRow file = rws.First();
                    string p = Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, file.GUID);
                    string filename = "";
                    // With centralized storage the output name includes the Windows user name,
                    // e.g. item.html becomes ~item_<user>.html, so users sharing one folder each
                    // get their own file. Otherwise it is ~item.html.
                    if (UseCentralizedDataStorage)
                    {
                        string fn = Path.GetFileNameWithoutExtension(file.Filename);
                        filename = "~" + fn + "_" + System.Environment.UserName + Path.GetExtension(file.Filename);
                    }
                    else
                    {
                        filename = "~" + file.Filename;
                    }
                    FileInfo fi = new FileInfo(p);
                    string dirName = fi.DirectoryName;
                    // The output always sits next to the base template, even when a localized
                    // template is loaded, and the web root at 1124 uses this same folder.
                    var filterFilepath = Path.Combine(dirName, filename);
                    string loadFile = p;
                    // A localized template is name_loc.ext in the same folder, e.g. item.html with
                    // localization "de" gives item_de.html. It is used only if it exists;
                    // otherwise the base template is loaded.
                    if (_selectedlocalization != "")
                    {
                        string localizationFile = dirName + "\\" + Path.GetFileNameWithoutExtension(fi.Name) + "_" + _selectedlocalization + fi.Extension;
                        if (File.Exists(localizationFile)) loadFile = localizationFile;
                    }

                    string html = "";
                    // A missing template only shows an error. Processing continues with an empty
                    // html string, so an empty page is still written and announced at the end.
                    if (!File.Exists(loadFile))
                    {
                        MessageBox.Show("File "+ loadFile + " is missing from the library.\nPlease use the Library Manager to force the update of this library.","Broken library",MessageBoxButton.OK,MessageBoxImage.Error);
                    }
                    else
                    {
                        attchmentsWar = loadFile;
                        using (StreamReader sr = new StreamReader(loadFile))
                            html = sr.ReadToEnd();
                    }
                    html = html.Replace("<%prodlib_localization%>", _selectedlocalization);
                    // Groups override rows by property GUID. It is filled at 368 only on category
                    // item pages and consulted at 810 for select-item table cells.
                    Dictionary<string, List<SupplierDataset.OverriddenPropertyValuesRow>> overriddenPropertiesDictionary = new Dictionary<string, List<SupplierDataset.OverriddenPropertyValuesRow>>();
                    // Despite its name, this becomes the number of rows in the select-item table.
                    // It stays 1 for plain pages, so the table loop at 611 runs exactly once
                    // there.
                    int numberItemsPerLine = 1;
                    bool displayItems = false;
                    string productImagePropertyGuid = "";
                    string displayColumnPropertyGuid = "";
                    List<CategoryWithItems> itemsSubCategories = null;
                    SupplierDataset.CategoriesRow thisCategory = SelectedSupplierWindow._supplierdataset.Categories.FindByGUID(ii.RepresentorGUID);
                    // The item-page layout is built only for categories flagged
                    // DisplaySubItemsAsPage, and never when rendering under the build-up supplier.
                    if ((thisCategory != null) && (thisCategory.IsDisplaySubItemsAsPageNull() == false) && (thisCategory.DisplaySubItemsAsPage == true) && (supplierGUID != SystemExtension.BuildUpSupplierGUID))
                    {
                        displayItems = true;                        
                        // Candidate items are the direct children of this category whose
                        // HugePreview is explicitly false; a null flag or a null parent excludes
                        // an item.
                        var itemsInThisCategory = SelectedSupplierWindow._supplierdataset.Items.Cast<SupplierDataset.ItemsRow>().Where(i =>i.IsHugePreviewNull()==false && i.HugePreview==false && i.IsParentCategoryGUIDNull()==false && i.ParentCategoryGUID==thisCategory.GUID );
                        List<SupplierDataset.ItemsRow> prepareItemList = new List<SupplierDataset.ItemsRow>();
                        foreach(SupplierDataset.ItemsRow ir in itemsInThisCategory)
                        {
                            // CADPlatforms is a bit mask, and an item is kept only when it shares
                            // a bit with RelatedCadSoftware. For example, 6 & 2 is nonzero, so the
                            // item is kept. A null mask excludes the item here, unlike the grid
                            // check at 452.
                            if(ir.IsCADPlatformsNull()==false && (ir.CADPlatforms & (int)RelatedCadSoftware) != 0)
                            {
                                if(ir.IsExcludeFromLanguagesNull()==true  || ir.ExcludeFromLanguages.Trim().Equals("") )
                                {
                                    prepareItemList.Add(ir);
                                }
                                else
                                {
                                    // ExcludeFromLanguages is a comma list, lowercased and trimmed
                                    // before comparison. For example, "DE, fi" excludes the item
                                    // when the localization is "fi". The comparison is exact
                                    // against _selectedlocalization, so only a lowercase
                                    // localization can match.
                                    string[] excludedLangs = ir.ExcludeFromLanguages.ToLower().Split(',');
                                    bool isExcluded = false;
                                    foreach(string ssp in excludedLangs)
                                    {
                                        if (ssp.Trim() == _selectedlocalization)
                                        {
                                            isExcluded = true;
                                            break;
                                        }
                                    }
                                    if(!isExcluded)
                                    {
                                        prepareItemList.Add(ir);
                                    }
                                }                                
                            }
                        }
                        if (prepareItemList.Count()>0)
                        {
                            // One table row per listed item. _itemsOnSelectItemPage and
                            // prepareItemList are the same list from here on, so the sort below
                            // also reorders the loop at 366.
                            numberItemsPerLine = prepareItemList.Count();
                            _itemsOnSelectItemPage = prepareItemList;
                            // The default selection is the first listed item in dataset order,
                            // replaced by the carried-over selection when that item is in the
                            // list. The selection is made before the sort at 365.
                            string selectOther = _itemsOnSelectItemPage[0].GUID;
                            if(_itemsOnSelectItemPage.FirstOrDefault(i => i.GUID == ii.SelectedItemGUID)!=null)
                            {
                                selectOther = ii.SelectedItemGUID;
                            }
                            setSelectedItem(SelectedSupplierWindow.SupplierGUID, selectOther, false, true, "", "", true, false);
                            _itemsOnSelectItemPage.Sort(new ItemsRowIndexComparer());
                            foreach (var itemsrow2 in prepareItemList)
                            {
                                // Collects override rows whose ItemGUID is the carried-over
                                // selected item and whose ParentGUID is one of the listed items.
                                foreach (var r in SelectedSupplierWindow._supplierdataset.OverriddenPropertyValues.Cast<SupplierDataset.OverriddenPropertyValuesRow>().Where(o => (o.ItemGUID == ii.SelectedItemGUID) && (o.ParentGUID == itemsrow2.GUID)))
                                {
                                    if (overriddenPropertiesDictionary.ContainsKey(r.PropertyGUID) == false)
                                    {
                                        overriddenPropertiesDictionary.Add(r.PropertyGUID, new List<SupplierDataset.OverriddenPropertyValuesRow>());
                                    }
                                    overriddenPropertiesDictionary[r.PropertyGUID].Add(r);
                                }
                            }
                        }
                        // Finds the GUIDs of the "productimage" and "prodlib_htmlitemcolumns"
                        // properties; if a name repeats, the last match wins. Null names are set
                        // to "" in the dataset rows themselves so the comparisons cannot fail.
                        foreach (SupplierDataset.PropertiesRow pr in SelectedSupplierWindow._supplierdataset.Properties)
                        {
                            if (pr.IsNameNull()) pr.Name = "";
                            if (pr.Name == "productimage")
                            {
                                productImagePropertyGuid = pr.GUID;
                            }
                            if (pr.Name == "prodlib_htmlitemcolumns")
                            {
                                displayColumnPropertyGuid = pr.GUID;
                            }
                        }

                        // Sub-categories with their items feed the card grid built below.
                        itemsSubCategories = getItemsInSubCategories(SelectedSupplierWindow._supplierdataset, thisCategory);                        
                    }

                    String clickcatchersTableCellsHtmlTable = "";
                    String htmlproperties = "";
                    String htmlproperties_short = "";
                    string changedValueScript = "";
                    string htmlitemoptions = "";
                    string htmlitemscripts = "";
                    string htmlitemlinkscripts = "";
                    string htmlfiltservercriptds = "";
                    string htmlbodyparameters = "";
                    // An initialisation function whose body collects dropdown setup calls at 932
                    // and 937; it is closed at 1107.
                    string dropdownListAllInItemContainer = "\n\nfunction initializeDropdownValues() {\n";
                    htmlbodyparameters = "onload='setFirst();'";

                    htmlitemoptions += "<div>";
                    clickcatchersTableCellsHtmlTable += "<table class='prodlibitems' style='padding:0px;' cellspacing='0'>";
                    htmlproperties_short += "<table  class='prodlib_propertytable' >";
                    // The card grid is generated only when there is more than one listed item or
                    // at least one sub-category. Both conditions can only arise on the item-page
                    // branch, where itemsSubCategories is set.
                    if (numberItemsPerLine > 1 || (itemsSubCategories != null && itemsSubCategories.Count>0))
                    {                   
                        // Cards per row default to 3 and are replaced by the category's
                        // prodlib_htmlitemcolumns value, e.g. 4 gives four cards per row.
                        int itemsInHtmlLineDefinedByListView = 3;
                        var pviis = Helpers.GetAllItemPropertiesWithOverriddenValues(SelectedSupplierWindow._supplierdataset, ii.RepresentorGUID, _selectedlocalization);
                        foreach (PropertyValueWithFinalValue pvii in pviis)
                        {
                            if (pvii.PropertyValueRow.PropertyGUID == displayColumnPropertyGuid)
                            {                                                               
                                Int32.TryParse(pvii.FinalValue, out itemsInHtmlLineDefinedByListView);
                                break;
                            }
                        }
                        string currentlySelectedItem=null;
                        // When a carried-over child differs from the node, only the first
                        // sub-category that passes the platform check is searched. If the child is
                        // there it stays highlighted; otherwise no specific item is remembered.
                        if (ii.SelectedItemGUID != ii.NodeGUID)
                        {
                            var peekHere = itemsSubCategories.GetEnumerator();                            
                            while(peekHere.MoveNext())
                            {
                                if(peekHere.Current.CategoriesRow == null || peekHere.Current.CategoriesRow.IsCADPlatformsNull() || (peekHere.Current.CategoriesRow.CADPlatforms & (int)RelatedCadSoftware) != 0)
                                {
                                    if (peekHere.Current.ItemsRows.FirstOrDefault(f => f.GUID == ii.SelectedItemGUID) == null) break;
                                    currentlySelectedItem = ii.SelectedItemGUID;
                                    break;
                                }                                                           
                            }
                        }
                        // Without a remembered item, the first card rendered is highlighted
                        // instead; 517 clears the flag after that card.
                        bool Selectlastitem=currentlySelectedItem==null;

                        foreach (var cap in itemsSubCategories)
                        {                            
                            // Sub-categories without a row or without a platform mask are always
                            // shown. Only those with a description get an h2 heading row.
                            if(cap.CategoriesRow == null || cap.CategoriesRow.IsCADPlatformsNull() || (cap.CategoriesRow.CADPlatforms & (int)RelatedCadSoftware) != 0)
                            {
                                if ((cap.CategoriesRow != null) && (cap.CategoriesRow.IsDescriptionNull() == false))
                                {                                
                                    htmlitemoptions += "\n<tr class='prodlib_newUI_gridviewhack'>";
                                    htmlitemoptions += "\n<td colspan='3' >";
                                    htmlitemoptions += "\n<h2>" + getLocalizedText(cap.CategoriesRow.Description) + "</h2>";
                                    htmlitemoptions += "\n</td>";
                                    htmlitemoptions += "\n</tr>";
                                }
                                int currentItemOnCallCount = 0;
                                foreach (SupplierDataset.ItemsRow itemsrow in cap.ItemsRows)
                                {
                                    if (itemsrow.IsCADPlatformsNull() || ((itemsrow.CADPlatforms & (int)RelatedCadSoftware) != 0))
                                    {
                                        string sourcefilepathThumbnail = "";
                                        // The thumbnail comes from the item's product image path,
                                        // falling back to the value of the "productimage"
                                        // property.
                                        sourcefilepathThumbnail = getProductImagePath(SelectedSupplierWindow._supplierdataset, itemsrow.GUID);
                                        if (sourcefilepathThumbnail == "")
                                        {
                                            var propertyValuesForThisItem = Helpers.GetAllItemPropertiesWithOverriddenValues(SelectedSupplierWindow._supplierdataset, itemsrow.GUID, _selectedlocalization);
                                            foreach (PropertyValueWithFinalValue tpvi in propertyValuesForThisItem)
                                            {
                                                if (tpvi.PropertyValueRow.PropertyGUID == productImagePropertyGuid)
                                                {
                                                    sourcefilepathThumbnail = tpvi.FinalValue; break;
                                                }
                                            }
                                        }
                                        string selectedLastItem = "";
                                        // The highlighted card also fills
                                        // <%prodlib_firstitemguid%>. Replace consumes the token,
                                        // so only the first highlighted card's GUID reaches the
                                        // page.
                                        if (Selectlastitem || currentlySelectedItem == itemsrow.GUID)
                                        {
                                            selectedLastItem = "prodlib_itemselected";
                                            html = html.Replace("<%prodlib_firstitemguid%>", itemsrow.GUID);
                                        }
                                        // A row opens at count 0 and closes after
                                        // itemsInHtmlLineDefinedByListView cards. For example, 7
                                        // cards at 3 per row give rows of 3, 3 and 1, and the last
                                        // row is closed at 520.
                                        if (currentItemOnCallCount == 0)
                                            htmlitemoptions += "\n<tr class='prodlib_newUI_gridviewhack'>";
                                        htmlitemoptions += "\n<td class='prodlib_itemcolumn'>";
                                        string description_text = "";
                                        // For items described by structural layers, each sub-item
                                        // adds a "name quantity unit" line followed by <br />.
                                        // Otherwise the localized description is used and
                                        // HTML-encoded.
                                        if ((itemsrow.IsDescriptionFromStructuralLayersNull() == false) && (itemsrow.DescriptionFromStructuralLayers == true))
                                        {
                                            List<SupplierDataset.SubItemsRow> subItems = Helpers.GetAllSubItems(SelectedSupplierWindow._supplierdataset, itemsrow.GUID, true);
                                            var subItemValues = Helpers.GetSubItemsFinalValues(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._solritiadataset, subItems, itemsrow.GUID);
                                            foreach (SupplierDataset.SubItemsRow row in subItems)
                                            {
                                                SubItemValues siv = subItemValues[row.GUID];
                                                description_text += siv.Name + " " + siv.Quantity + " " + siv.UnitName + "<br />";

                                            }
                                        }
                                        else
                                        {
                                            if (itemsrow.IsDescriptionNull() == false)
                                                description_text = getLocalizedText(itemsrow.Description);
                                            description_text = WebUtility.HtmlEncode(description_text);
                                        }

                                        string n = "";
                                        if (itemsrow.IsNameNull() == false)
                                            n = getLocalizedText(itemsrow.Name);
                                        n = WebUtility.HtmlEncode(n);



                                        // The card carries the description and the encoded name as
                                        // data attributes, alongside the thumbnail and the name
                                        // heading.
                                        htmlitemoptions += "\n<div id='prodlib_item_" + itemsrow.GUID + "' class='prodlib_card' data-description='" + description_text + "' data-name='" + n + "'>";
                                        htmlitemoptions += "<div class='gridItem' id='" + itemsrow.GUID + "' class='prodlib_itemdescription " + selectedLastItem + "' style='padding:10px;'>";
                                        htmlitemoptions += "\n<img id='prodlib_img_" + itemsrow.GUID + "' src='" + sourcefilepathThumbnail + "' alt='pic' class='prodlib_productimagestyle' border=1 >";
                                        htmlitemoptions += "\n<h3>" + n + "</h3>";


                                        htmlitemoptions += "\n</div>";
                                        htmlitemoptions += "\n</div>";
                                        htmlitemoptions += "\n</td>";
                                        currentItemOnCallCount++;
                                        if (currentItemOnCallCount == itemsInHtmlLineDefinedByListView)
                                        {
                                            htmlitemoptions += "\n</tr>";
                                            currentItemOnCallCount = 0;
                                        }
                                        Selectlastitem = false;
                                    }
                                }
                                if (currentItemOnCallCount < itemsInHtmlLineDefinedByListView)
                                    htmlitemoptions += "\n</tr>";
                            }
                        }
                    }
                    htmlitemoptions += "</div>";
                    htmlproperties += "<table class='prodlib_propertytable'>";

                    // Three header rows are built. headerLine3 holds the category name across all
                    // columns, headerLine1 one spanning cell per property group, and headerLine2
                    // one cell per property column. They are joined in the order 3, 1, 2 at 586.
                    string headerLine1 = "<tr class='prodlib_selectitemtable_categoryheaderrow'><td></td>";
                    // Starts at 1 for the item-name column and grows by one per property column.
                    Int32 columncount2 = 1;
                    string headerLine2 = "<tr>";

                    headerLine2 += "<td class='prodlib_selectitemtable_itemnameheadercolumn'>" +getLocalizedText("Item") + "</td>"; 
                    foreach (List<PropertyValueInfo> propertyValuesWithInfoGroup in SelectedSupplierWindow._propertyValuesWithInfos)
                    {                        
                        Int32 actualcolspanGroup = 0;
                        foreach (PropertyValueInfo thisPvi in propertyValuesWithInfoGroup)
                        {
                            // A column appears only for table-view properties that are visible and
                            // match the related CAD platform. The value cells at 723 use the same
                            // test, which keeps headers and cells aligned.
                            if (thisPvi.BelongsToTableView && !thisPvi.HideProperty && ((thisPvi.CADPlatforms & RelatedCadSoftware) != 0))
                            {
                                headerLine2 += "<td class='prodlib_selectitemtable_propertyheadercolumn'> <table style='font-size: inherit; font-family: inherit; font-weight: inherit;'><tr><td>";
                                string subHeaderLine = "";
                                if (!string.IsNullOrEmpty(thisPvi.UnitName) && (thisPvi.UnitName != "<none>"))
                                {
                                    subHeaderLine = " [" + thisPvi.UnitName + "]";
                                }
                                headerLine2 += getLocalizedText(thisPvi.PropertyName) + subHeaderLine + "</td>";



                                string tooltipprefix = "";
                                string tooltipsuffix = "";
                                if (thisPvi.PropertyValueRow.ToolTip != null && thisPvi.PropertyValueRow.ToolTip != "")
                                {
                                    tooltipprefix = "<td><span class='tooltip'>";
                                    tooltipsuffix = "<span class='tooltiptext'>" + getLocalizedText(thisPvi.PropertyValueRow.ToolTip) + "</span> </span></td>";
                                }
                                // The info icon with its tooltip is added only when the property
                                // has a tooltip and the supplier has an info image; otherwise the
                                // tooltip text is dropped.
                                if (tooltipprefix != "" && !SelectedSupplierWindow._supplierdataset.Supplier[0].IsInfoImageFileGUIDNull())
                                {
                                    string p2 = Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._supplierdataset.Supplier[0].InfoImageFileGUID);
                                    headerLine2 += tooltipprefix;

                                    headerLine2 += "<img src='" + p2 + "' alt='Info'>";
                                    headerLine2 += tooltipsuffix;
                                }
                                headerLine2 += " </tr></table> </td>";
                                actualcolspanGroup++;
                                columncount2++;
                            }
                        }
                        // Groups without any visible table column get no group header cell, so the
                        // colspans add up to the property columns.
                        if (actualcolspanGroup > 0)
                            headerLine1 += "<td colspan=" + actualcolspanGroup.ToString() + " class='prodlib_selectitemtable_categoryheadercolumn' >" + getLocalizedPropertyTypeName(SelectedSupplierWindow._solritiadataset, propertyValuesWithInfoGroup[0].PropertyTypeGUID, propertyValuesWithInfoGroup[0].PropertyTypeName) + "</td>";
                    }
                    headerLine1 += "</tr>";
                    headerLine2 += "</tr>";

                    String headerLine3 = "\n<tr class='prodlib_selectitemtable_headerrow' >";
                    headerLine3 += "<td colspan=" + columncount2.ToString() + ">";
                    if (thisCategory != null)
                    {

                        headerLine3 += getLocalizedText(thisCategory.Name);
                    }
                    headerLine3 += "</td>";
                    headerLine3 += "</tr>";

                    clickcatchersTableCellsHtmlTable += headerLine3 + headerLine1 + headerLine2;

                    // ppasses holds the names of properties already emitted. When the loop below
                    // runs once per listed item, non-table properties therefore reach the long and
                    // short property tables only for the first item processed.
                    HashSet<String> ppasses = new HashSet<string>();
                    // Indices into _itemsOnSelectItemPage, in processing order. In update mode
                    // with a selected child, its index is swapped with 0 so its values are emitted
                    // first. For example, 4 items with the selection at index 2 are processed in
                    // the order 2, 1, 0, 3.
                    List<int> iteratorOverItems = Enumerable.Range(0, numberItemsPerLine).ToList();
                    if (updateMode == true)
                    {
                        iteratorOverItems = Enumerable.Range(0, numberItemsPerLine).ToList();
                        if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count >= numberItemsPerLine)
                        {
                            if (ii.SelectedItemGUID != ii.NodeGUID)
                            {
                                int posOfSelectedItem = 0;
                                for (int po = 0; po < numberItemsPerLine; po++)
                                {
                                    if (_itemsOnSelectItemPage[po].GUID == ii.SelectedItemGUID)
                                    {
                                        posOfSelectedItem = po;
                                        break;
                                    }
                                }
                                iteratorOverItems[0] = iteratorOverItems[posOfSelectedItem];
                                iteratorOverItems[posOfSelectedItem] = 0;
                            }
                        }
                    }
                    foreach (int numberIterator in iteratorOverItems)
                    {
                        int actualColspan = 0;
                        // With listed items, each pass reloads that item's property values and
                        // replaces the window's list. Without them, the node's list from 152 is
                        // rendered.
                        if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count > 0)
                        {
                            SupplierDataset.ItemsRow itemsrow2 = _itemsOnSelectItemPage[numberIterator];
                            SelectedSupplierWindow._propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._solritiadataset, itemsrow2.GUID, _selectedlocalization);

                            Dictionary<string, PropertyValueInfo> propertyValueInfoPerName = new Dictionary<string, PropertyValueInfo>();

                            foreach (List<PropertyValueInfo> propertyValuesWithInfoGroup in SelectedSupplierWindow._propertyValuesWithInfos)
                            {
                                foreach (PropertyValueInfo thisPvi in propertyValuesWithInfoGroup)
                                {
                                    // Property names must be unique across all groups, because Add
                                    // throws on a repeated key.
                                    propertyValueInfoPerName.Add(thisPvi.PropertyName, thisPvi);
                                }
                            }
                            List<SupplierDataset.AttachmentsRow> attchmnts = Helpers.GetAllAttachments(SelectedSupplierWindow._supplierdataset, itemsrow2.GUID, MainSupplierGUID);
                            // SolveAreaProperties receives the name map and the item's
                            // attachments. The map holds the same objects as the groups, so any
                            // values it sets are the ones rendered below.
                            Helpers.SolveAreaProperties(SelectedSupplierWindow._supplierdataset, propertyValueInfoPerName, attchmnts, itemsrow2.GUID);

                            if (UserEditedPropertyValues != null && UserEditedPropertyValues.Count > 0 && UserEditedPropertyValues.ContainsKey(itemsrow2.GUID))
                            {
                                foreach (List<PropertyValueInfo> pgn in SelectedSupplierWindow._propertyValuesWithInfos)
                                {
                                    foreach (PropertyValueInfo pviii in pgn)
                                    {
                                        if (UserEditedPropertyValues[itemsrow2.GUID].ContainsKey(pviii.PropertyName))
                                        {
                                            pviii.FinalValue = UserEditedPropertyValues[itemsrow2.GUID][pviii.PropertyName];
                                        }
                                        // Edits are also looked up under the modified parameter
                                        // name. That lookup runs second, so it wins when both
                                        // forms are stored.
                                        if (UserEditedPropertyValues[itemsrow2.GUID].ContainsKey(Helpers.ModifyParameterName(pviii.PropertyName)))
                                        {
                                            pviii.FinalValue = UserEditedPropertyValues[itemsrow2.GUID][Helpers.ModifyParameterName(pviii.PropertyName)];
                                        }
                                    }
                                }
                            }

                            
                            // The main supplier's filter bindings that target this item supply
                            // hashes. They are joined with '|' into data-groupfilter, e.g.
                            // "h1|h2".
                            SupplierDataset.FilterBindingDataTable filter = MainSupplierDataset.FilterBinding;
                            List<string> hashes = new List<string>();
                            if (filter != null)
                            {
                                foreach (SupplierDataset.FilterBindingRow fbr in filter)
                                {
                                    if (fbr.TargetGUID.Equals(itemsrow2.GUID))
                                    {
                                        hashes.Add(fbr.HashCode);
                                    }
                                }
                            }
                            if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count > 0)
                            {
                                clickcatchersTableCellsHtmlTable += "\n<tr class='prodlib_selectitemtable_itemrow' data-groupfilter='" + String.Join("|", hashes.ToArray()) + "' data-itemguid='" + itemsrow2.GUID + "'>";
                                clickcatchersTableCellsHtmlTable += "\n<td class='prodlib_selectitemtable_itemnamecolumn'>" ;
                                clickcatchersTableCellsHtmlTable +=  getLocalizedText(_itemsOnSelectItemPage[numberIterator].Name);
                                clickcatchersTableCellsHtmlTable += "\n</td>";
                            }

                        }

                        foreach (List<PropertyValueInfo> propertyValueInfoList in SelectedSupplierWindow._propertyValuesWithInfos)
                        {
                            // hasNonTableViewProperty decides below whether the group gets a
                            // heading in the long property table.
                            bool hasNonTableViewProperty=false;
                            bool hasTableViewProperty=false;
                            foreach (PropertyValueInfo propertyValueInfoInList in propertyValueInfoList)
                            {
                                if (propertyValueInfoInList.BelongsToTableView == true)
                                    hasTableViewProperty = true;
                                else
                                    hasNonTableViewProperty = true;                                    
                            }

                            PropertyValueInfo firstPropertyValueInfoInList = propertyValueInfoList.First();
                            string groupName = getLocalizedPropertyTypeName(SelectedSupplierWindow._solritiadataset, firstPropertyValueInfoInList.PropertyTypeGUID, firstPropertyValueInfoInList.PropertyTypeName);
                            {


                                // A group counts as displayed when at least one of its properties
                                // matches the CadSoftware mask and is not hidden.
                                bool groupDisplayedOnClientui = false;
                                foreach (PropertyValueInfo propertyValueInfoInList in propertyValueInfoList)
                                {
                                    if ((((int)propertyValueInfoInList.CADPlatforms) & ((int)CadSoftware)) > 0)
                                    {
                                        if (propertyValueInfoInList.HideProperty == false)
                                        {
                                            groupDisplayedOnClientui = true;
                                            break;
                                        }
                                    }
                                }

                                // Group headings go into the long table only on pages without the
                                // item grid, where the loop runs once, and only for groups holding
                                // a non-table property.
                                if (groupDisplayedOnClientui && !displayItems)
                                {
                                    if (hasNonTableViewProperty)
                                    {
                                        htmlproperties += "\n<tr>";
                                        htmlproperties += "\n<td colspan=2>";
                                        htmlproperties += "\n<h2>" + groupName + "</h2>";
                                        htmlproperties += "\n</td>";
                                        htmlproperties += "\n</tr>";
                                    }
                                }

                                foreach (PropertyValueInfo thisPvi in propertyValueInfoList)
                                {
                                    string originalPropertyName = thisPvi.PropertyName;
                                    string modifiedPropertyName = Helpers.ModifyParameterName(originalPropertyName);
                                    string finalPropertyName = getLocalizedText(originalPropertyName);
                                    bool determinantTopPart = false;
                                    // Table-view properties become cells of the select-item row.
                                    // All others become label and value rows in the long and short
                                    // property tables.
                                    if (thisPvi.BelongsToTableView == true)
                                        determinantTopPart = true;

                                    if (determinantTopPart && ((((int)thisPvi.CADPlatforms) & ((int)RelatedCadSoftware)) > 0) && !thisPvi.HideProperty)
                                    {
                                        actualColspan++;
                                        clickcatchersTableCellsHtmlTable += "\n<td class='prodlib_selectitemtable_itempropertyvaluecolumn' >";
                                    }
                                    string finalValue = thisPvi.FinalValue;

                                    // The localized text replaces the raw value when the lookup
                                    // returns a different, non-null string.
                                    string locValue = getLocalizedText(thisPvi.FinalValue);
                                    if (locValue != null && !(finalValue.Equals(locValue)))
                                    {
                                        finalValue = locValue;
                                    }
                                    if (((((int)thisPvi.CADPlatforms) & ((int)RelatedCadSoftware)) > 0) && !thisPvi.HideProperty)
                                    {
                                        // A missing editing mode is written back to the row as
                                        // ReadOnly, so the checks below and later renders see a
                                        // definite mode.
                                        if (!thisPvi.PropertyValueRow.UIEditingMode.HasValue)
                                        {
                                            thisPvi.PropertyValueRow.UIEditingMode = (int)ConstsAndEnums.VisualiseProperty.ReadOnly;
                                        }
                                        // Only EditEnabled and ReadOnly properties are rendered.
                                        // The token replacement at 1068 still runs for every
                                        // property.
                                        if (thisPvi.PropertyValueRow.UIEditingMode == (int)ConstsAndEnums.VisualiseProperty.EditEnabled ||
                                           thisPvi.PropertyValueRow.UIEditingMode == (int)ConstsAndEnums.VisualiseProperty.ReadOnly)
                                        {
                                            if (!determinantTopPart && !ppasses.Contains(originalPropertyName))
                                            {

                                                string valign = "top";


                                                if (thisPvi.PropertyValueRow.PropertyNameVerticalAlignment != null && thisPvi.PropertyValueRow.PropertyNameVerticalAlignment != "")
                                                {
                                                    Int32 vAlign = 0;
                                                    // A numeric alignment is turned into the lowercased
                                                    // name of the matching VerticalAlignment member.
                                                    // Text that does not parse keeps "top".
                                                    if (Int32.TryParse(thisPvi.PropertyValueRow.PropertyNameVerticalAlignment, NumberStyles.Any, CultureInfo.InvariantCulture, out vAlign))
                                                    {
                                                        valign = Enum.GetName(typeof(ConstsAndEnums.VerticalAlignment), vAlign).ToLower();
                                                    }
                                                }

                                                string tooltipprefix = "";
                                                string tooltipsuffix = "";
                                                if (thisPvi.PropertyValueRow.ToolTip != null && thisPvi.PropertyValueRow.ToolTip != "")
                                                {
                                                    tooltipprefix = "<td><span class='tooltip'>";
                                                    tooltipsuffix = "<span class='tooltiptext'>" + getLocalizedText(thisPvi.PropertyValueRow.ToolTip) + "</span> </span></td>";
                                                }

                                                htmlproperties += "\n<tr>";
                                                htmlproperties += "\n<td style='padding: 0px 10px 0px 0px; text-align: left; vertical-align: " + valign + ";'><table style='font-size: inherit; font-family: inherit; font-weight: inherit;'><tr><td><b>" + finalPropertyName;
                                                if (!string.IsNullOrEmpty(thisPvi.UnitName) && (thisPvi.UnitName != "<none>"))
                                                {
                                                    htmlproperties += " (" + thisPvi.UnitName + ")";
                                                }
                                                htmlproperties += "\n</b></td>";

                                                if (tooltipprefix != "" && !SelectedSupplierWindow._supplierdataset.Supplier[0].IsInfoImageFileGUIDNull())
                                                {
                                                    string p2 = Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._supplierdataset.Supplier[0].InfoImageFileGUID);
                                                    htmlproperties += tooltipprefix;
                                                    htmlproperties += "<img src='" + p2 + "' alt='Info'>";
                                                    htmlproperties += tooltipsuffix;
                                                }
                                                htmlproperties += "</tr></table></td>";

                                                // The short table receives the same label cell as
                                                // the long one; both get the same value cell below.
                                                htmlproperties_short += "\n<tr>";
                                                htmlproperties_short += "\n<td style='padding: 0px 10px 0px 0px; text-align: left; vertical-align: " + valign + ";'><table style='font-size: inherit; font-family: inherit; font-weight: inherit;'><tr><td><b>" + finalPropertyName;
                                                if (!string.IsNullOrEmpty(thisPvi.UnitName) && (thisPvi.UnitName != "<none>"))
                                                {
                                                    htmlproperties_short += " (" + thisPvi.UnitName + ")";
                                                }
                                                htmlproperties_short += "\n</b></td>";

                                                if (tooltipprefix != "" && !SelectedSupplierWindow._supplierdataset.Supplier[0].IsInfoImageFileGUIDNull())
                                                {
                                                    string p2 = Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, SelectedSupplierWindow._supplierdataset.Supplier[0].InfoImageFileGUID);
                                                    htmlproperties_short += tooltipprefix;
                                                    htmlproperties_short += "<img src='" + p2 + "' alt='Info'>";
                                                    htmlproperties_short += tooltipsuffix; ;
                                                }
                                                htmlproperties_short += "</tr></table></td>";

                                            }

                                            // Opens the value cell only for non-table properties
                                            // not emitted yet; 1054 and 1061 close it under the
                                            // same condition.
                                            if (!determinantTopPart && !ppasses.Contains(originalPropertyName))
                                            {
                                                htmlproperties += "\n<td>";
                                                htmlproperties_short += "\n<td>";
                                            }
                                            // On item pages, table cells take an override value
                                            // whose ParentGUID is this row's item and whose
                                            // Languages match the property row's. If several rows
                                            // match, the last one wins.
                                            if (determinantTopPart && _itemsOnSelectItemPage != null)
                                            {
                                                if (overriddenPropertiesDictionary.Count > 0)
                                                {
                                                    SupplierDataset.ItemsRow itemsrow2 = _itemsOnSelectItemPage[numberIterator];
                                                    if (overriddenPropertiesDictionary.ContainsKey(thisPvi.PropertyGUID))
                                                    {
                                                        foreach (SupplierDataset.OverriddenPropertyValuesRow story in overriddenPropertiesDictionary[thisPvi.PropertyGUID])
                                                        {
                                                            if (story.ParentGUID == itemsrow2.GUID && story.Languages == thisPvi.PropertyValueRow.Languages)
                                                            {
                                                                finalValue = story.Value;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (thisPvi.ValueTypeGUID == "valuetype_hyperlink")
                                            {
                                                // Hyperlink values have the form "text|target": the
                                                // first segment is the link text and the last the
                                                // target passed to shellExecute. For example,
                                                // "Datasheet|C:\docs\a.pdf" shows "Datasheet".
                                                String[] a = finalValue.Split('|');
                                                string link = "<a href='' onclick=\"shellExecute('" + a[a.Length - 1] + "');\" >" + a[0] + "</a>";
                                                if (determinantTopPart)
                                                    clickcatchersTableCellsHtmlTable += link;
                                                else if (!ppasses.Contains(originalPropertyName))
                                                {
                                                    htmlproperties += link;
                                                    htmlproperties_short += link;
                                                }

                                                // The shellExecute bridge to dotNetInterface is
                                                // added once, however many links the page has.
                                                if (htmlitemlinkscripts == "")
                                                {
                                                    htmlitemlinkscripts = "\n\nfunction shellExecute(linkaddress){dotNetInterface.shellExecute(linkaddress);}";
                                                }
                                            }
                                            else if (thisPvi.ValueTypeGUID == "valuetype_boolean")
                                            {
                                                string editdisabled = "";

                                                // An empty value counts as false. The box is checked
                                                // for "true" in any case or for "1", both after
                                                // trimming, and it is disabled in ReadOnly mode.
                                                if (string.IsNullOrEmpty(finalValue))
                                                    finalValue = "false";
                                                if (thisPvi.PropertyValueRow.UIEditingMode == (int)ConstsAndEnums.VisualiseProperty.ReadOnly)
                                                {
                                                    editdisabled = "disabled";

                                                }
                                                string checkedstring = "";
                                                if (finalValue.ToLower().Trim() == "true" || finalValue.Trim() == "1")
                                                {
                                                    checkedstring = "checked";

                                                }
                                                
                                                string htmlstuff = "<input id='prodlib-propertyinput-" + modifiedPropertyName + "' type='checkbox' class='prodlib_inputfield prodlib-propertyvalue' name='booleanproperty' data-propertyname='" + modifiedPropertyName + "' " + checkedstring + " " + editdisabled + " >";
                                                // The value-changed script is generated once, using
                                                // the determinantTopPart of the first property that
                                                // needs it.
                                                if (changedValueScript == "")
                                                {
                                                    changedValueScript = getValueChangedScript(determinantTopPart);
                                                }

                                                if (determinantTopPart)
                                                    clickcatchersTableCellsHtmlTable += htmlstuff;
                                                else if (!ppasses.Contains(originalPropertyName))
                                                {
                                                    htmlproperties += htmlstuff;
                                                    htmlproperties_short += htmlstuff;
                                                }
                                            }
                                            else if (thisPvi.ValueTypeGUID == "valuetype_dependingpropertydropdown")
                                            {
                                                string propertyValueListGuid = thisPvi.ValueListGUID;
                                                // Walks the dependency chain from this property by
                                                // repeatedly finding a property whose
                                                // DependingOnPropertyValueGUID is the current one's
                                                // GUID, for at most 10 steps. For example, A ← B ← C
                                                // gives the path [A, B, C].
                                                List<PropertyValueInfo> pathToGoWithingThisPropertyGroup = new List<PropertyValueInfo>();
                                                pathToGoWithingThisPropertyGroup.Add(thisPvi);
                                                PropertyValueInfo dependingOnPvi = thisPvi;
                                                int depth = 0;
                                                bool playagain;
                                                do
                                                {
                                                    depth++;
                                                    playagain = false;
                                                    foreach (PropertyValueInfo couldDependOnPvi in allProperties)
                                                    {
                                                        if ((couldDependOnPvi.PropertyValueRow.DependingOnPropertyValueGUID != null) && (couldDependOnPvi.PropertyValueRow.DependingOnPropertyValueGUID == dependingOnPvi.PropertyValueRow.GUID))
                                                        {
                                                            pathToGoWithingThisPropertyGroup.Add(couldDependOnPvi);
                                                            dependingOnPvi = couldDependOnPvi;
                                                            playagain = true;
                                                            break;
                                                        }
                                                    }
                                                } while (playagain && depth < 10);

                                                // The option lists for the whole chain are added as
                                                // script; setChildSelectItem reads them by
                                                // subvaluelist GUID.
                                                string subValueListOptions = getValueListHTMLOptions(SelectedSupplierWindow._supplierdataset, propertyValueListGuid, pathToGoWithingThisPropertyGroup);
                                                htmlitemscripts += "\n\n" + subValueListOptions;
                                                string htmlpart = getSelectWithValueList(SelectedSupplierWindow.SupplierGUID, thisPvi, originalPropertyName, "prodlib_inputfield", false, attchmentsWar, true);
                                                if (changedValueScript == "")
                                                {
                                                    changedValueScript = getValueChangedScript(determinantTopPart);
                                                }

                                                if (determinantTopPart)
                                                    clickcatchersTableCellsHtmlTable += htmlpart;
                                                else if (!ppasses.Contains(originalPropertyName))
                                                {
                                                    htmlproperties += htmlpart;
                                                    htmlproperties_short += htmlpart;
                                                }

                                                // Copies the sub-list chosen by the parent's
                                                // selected option into the child dropdown's
                                                // container div.
                                                string setSubList = "function setChildSelectItem(parentpropertyname, childpropertyname) {\n" +
                                                    "   // get the selected option\n" +
                                                    "   var selected = $('select#prodlib-valuelistdropdown-' + parentpropertyname).find('option:selected');\n" +
                                                    "   // get subvaluelist guid\n" +
                                                    "   var subvaluelistguid = selected.data('subvaluelistguid');\n" +
                                                    "   // get the subvaluelist based on the guid data-subvaluelistguid\n" +
                                                    "   var subvaluelist = subvaluelists[subvaluelistguid];\n" +
                                                    "   // set the subvaluelist to Pituus-select\n" +
                                                    "   $('div#prodlib-valuelistdropdown-' + childpropertyname + '_div').html(subvaluelist);\n" +
                                                    "}\n";

                                                htmlitemscripts += "\n\n" + setSubList;

                                                // For the path [A, B, C], initialisation gets
                                                // setChildSelectItem('A','B') and ('B','C'), then
                                                // setPropertyValue for A, B and C.
                                                for (int i1 = 0; i1 < pathToGoWithingThisPropertyGroup.Count - 1; i1++)
                                                {
                                                    string srcPropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i1].PropertyName);
                                                    string dstPropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i1 + 1].PropertyName);
                                                    dropdownListAllInItemContainer += "   setChildSelectItem('" + srcPropertyName + "', '" + dstPropertyName + "');\n";
                                                }
                                                for (int i1 = 0; i1 < pathToGoWithingThisPropertyGroup.Count; i1++)
                                                {
                                                    string srcPropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i1].PropertyName);
                                                    dropdownListAllInItemContainer += "   setPropertyValue('" + srcPropertyName + "');\n";
                                                }
                                                // Each dropdown in the chain gets a change handler
                                                // that refreshes everything after it. For example,
                                                // A's handler updates B from A and C from B,
                                                // reapplies msDropDown, and pushes A, B and C; C's
                                                // handler only pushes C.
                                                for (int i1 = 0; i1 < pathToGoWithingThisPropertyGroup.Count; i1++)
                                                {
                                                    string prePropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i1].PropertyName);
                                                    string dropdownChange = "function prodlib_valuelistdropdown_" + prePropertyName + "_change() {\n";
                                                    for (int i2 = i1; i2 < pathToGoWithingThisPropertyGroup.Count; i2++)
                                                    {
                                                        string srcPropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i2].PropertyName);
                                                        if (i2 < pathToGoWithingThisPropertyGroup.Count - 1)
                                                        {
                                                            string dstPropertyName = Helpers.ModifyParameterName(pathToGoWithingThisPropertyGroup[i2+ 1].PropertyName);
                                                            dropdownChange += "   setChildSelectItem('" + srcPropertyName + "', '" + dstPropertyName + "');\n";
                                                            dropdownChange += "   $('body select').msDropDown();\n";
                                                        }
                                                        dropdownChange += "   setPropertyValue('" + srcPropertyName + "');\n";
                                                    }
                                                    dropdownChange += "}\n";
                                                    htmlitemscripts += "\n" + dropdownChange;
                                                }
                                                // Sends a dropdown's current value to the .NET side
                                                // under the modified property name.
                                                string sProptery = "function setPropertyValue(propertyname) {\n" +
                                                        "   var dropdown = document.getElementById('prodlib-valuelistdropdown-' + propertyname);\n" +
                                                        "   dotNetInterface.setPropertyValue(propertyname, dropdown.value);\n" +
                                                        "}\n";
                                                htmlitemscripts += "\n\n" + sProptery;
                                            }
                                            else if (thisPvi.ValueTypeGUID == "valuetype_multipropertydropdown")
                                            {
                                                // A multi-property dropdown is rendered only when
                                                // the property has a value; otherwise its cell stays
                                                // empty.
                                                if (string.IsNullOrEmpty(finalValue) == false)
                                                {
                                                    if (changedValueScript == "")
                                                    {
                                                        changedValueScript = getValueChangedScript(determinantTopPart);
                                                    }
                                                    string htmlpart = getMultiPropertySelectWithValueList(thisPvi, modifiedPropertyName, "prodlib_inputfield", false, attchmentsWar);

                                                    if (determinantTopPart)
                                                        clickcatchersTableCellsHtmlTable += htmlpart;
                                                    else if (!ppasses.Contains(originalPropertyName))
                                                    {
                                                        htmlproperties += htmlpart;
                                                        htmlproperties_short += htmlpart;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                string htmlpart = "";
                                                if (!string.IsNullOrEmpty(thisPvi.ValueListGUID))
                                                {

                                                    string additionClass = "prodlib_inputfield";
                                                    // Properties with an attachment filename pattern use
                                                    // the filter class and the filter script instead of
                                                    // the plain value-changed script.
                                                    if (thisPvi.PropertyValueRow.AttachmentFilenamePattern != null && thisPvi.PropertyValueRow.AttachmentFilenamePattern != "")
                                                    {
                                                        if (htmlfiltservercriptds == "")
                                                        {
                                                            htmlfiltservercriptds = getValueChangedFilterScript();
                                                        }                                                        
                                                        additionClass = "prodlib_inputfilterfield";
                                                    }
                                                    else
                                                    {
                                                        if (changedValueScript == "")
                                                        {
                                                            changedValueScript = getValueChangedScript(determinantTopPart);
                                                        }
                                                    }
                                                    // True when this property depends on another
                                                    // property value; getSelectWithValueList receives it
                                                    // as its last argument.
                                                    bool isSomethingDependsOnIt = (thisPvi.PropertyValueRow.DependingOnPropertyValueGUID != null) && (thisPvi.PropertyValueRow.DependingOnPropertyValueGUID != "");
                                                    htmlpart = getSelectWithValueList(SelectedSupplierWindow.SupplierGUID, thisPvi, originalPropertyName, additionClass, true, attchmentsWar, isSomethingDependsOnIt);
                                                    if (changedValueScript == "")
                                                    {
                                                        changedValueScript = getValueChangedScript(determinantTopPart);
                                                    }

                                                }
                                                else
                                                {
                                                    // Read-only properties without a value list are
                                                    // shown as plain localized text instead of an input.
                                                    if (thisPvi.PropertyValueRow.UIEditingMode == (int)ConstsAndEnums.VisualiseProperty.ReadOnly)
                                                    {
                                                        htmlpart += getLocalizedText(finalValue);
                                                    }
                                                    else
                                                    {
                                                        string additionalTextParameters = "";
                                                        string spinnerOptions = "";
                                                        string typeofinputvalue = "";
                                                        if (thisPvi.ValueTypeGUID == "valuetype_double" || thisPvi.ValueTypeGUID == "valuetype_integer")
                                                        {
                                                            typeofinputvalue = " prodlib_numericfield";
                                                            double vMin;
                                                            // Min and max accept a decimal comma, e.g. "0,5"
                                                            // parses as 0.5. They are emitted as data-minvalue
                                                            // and data-maxvalue on numeric fields.
                                                            if ((thisPvi.PropertyValueRow.MinValue != null) && ((thisPvi.PropertyValueRow.MinValue != "")) && double.TryParse(thisPvi.PropertyValueRow.MinValue.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out vMin))
                                                            {
                                                                additionalTextParameters = " data-minvalue='" + vMin.ToString() + "'";
                                                            }
                                                            double vMax;
                                                            if ((thisPvi.PropertyValueRow.MaxValue != null) && (thisPvi.PropertyValueRow.MaxValue != "") && double.TryParse(thisPvi.PropertyValueRow.MaxValue.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out vMax))
                                                            {
                                                                spinnerOptions = " data-maxvalue='" + vMax.ToString() + "'";
                                                            }
                                                        }
                                                        // The value is placed unchanged inside a
                                                        // single-quoted attribute, and data-propertyname
                                                        // uses the modified name.
                                                        htmlpart += "<input id='prodlib-propertyinput-" + modifiedPropertyName + "' type='text' class='inputfield prodlib_inputfield" + typeofinputvalue + "' value='" + finalValue + "' data-propertyname='" + modifiedPropertyName + "'" + additionalTextParameters + spinnerOptions + " />";
                                                        if (changedValueScript == "")
                                                        {
                                                            changedValueScript = getValueChangedScript(determinantTopPart);
                                                        }
                                                    }


                                                }
                                                if (determinantTopPart)
                                                    clickcatchersTableCellsHtmlTable += htmlpart;
                                                else if (!ppasses.Contains(originalPropertyName))
                                                {
                                                    htmlproperties += htmlpart;
                                                    htmlproperties_short += htmlpart;
                                                }
                                            }
                                            if (!determinantTopPart && !ppasses.Contains(originalPropertyName))
                                            {
                                                htmlproperties += "\n</td>";
                                                htmlproperties_short += "\n</td>";
                                            }


                                            if (!determinantTopPart && !ppasses.Contains(originalPropertyName))
                                            {
                                                htmlproperties += "\n</tr>";
                                                htmlproperties_short += "\n</tr>";
                                            }
                                        }
                                    }
                                    // Every property's <%Name%> token is replaced, rendered or
                                    // not. Replace consumes the token, so with several listed
                                    // items the first item processed supplies the value.
                                    string valuereplacestring = "<%" + originalPropertyName + "%>";
                                    html = html.Replace(valuereplacestring, finalValue);
                                    if (determinantTopPart == true && ((((int)thisPvi.CADPlatforms) & ((int)RelatedCadSoftware)) > 0) && !thisPvi.HideProperty)
                                    {

                                        clickcatchersTableCellsHtmlTable += "\n</td>";
                                    }
                                    // The name is recorded only after the property is fully
                                    // emitted, so later items skip its label, cell and row in the
                                    // property tables.
                                    if (ppasses.Contains(thisPvi.PropertyName) == false)
                                        ppasses.Add(thisPvi.PropertyName);


                                }
                            }
                        }
                        // Pads the row to the header width, subtracting one for the item-name
                        // cell. For example, columncount2 = 5 with 3 value cells adds 1 empty
                        // cell.
                        if (actualColspan < columncount2)
                        {
                            for (int addEmpty = 0; addEmpty < columncount2 - actualColspan - 1; addEmpty++)
                            {
                                clickcatchersTableCellsHtmlTable += "<td></td>";
                            }
                        }
                        if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count > 0)
                            clickcatchersTableCellsHtmlTable += "\n</tr>";
                    }
                    htmlproperties += "\n</table> ";
                    clickcatchersTableCellsHtmlTable += "</table>";
                    htmlproperties_short += "</table>";
                    htmlitemoptions += "</ul>";


                    // Both the hyphen and the underscore spelling of each token are replaced.
                    html = html.Replace("<%prodlib-propertytable%>", htmlproperties);
                    html = html.Replace("<%prodlib_propertytable%>", htmlproperties);
                    html = html.Replace("<%prodlib-propertytable-short%>", htmlproperties_short);
                    html = html.Replace("<%prodlib_propertytable-short%>", htmlproperties_short);
                    html = html.Replace("<%prodlib-selectitemtable%>", clickcatchersTableCellsHtmlTable);
                    html = html.Replace("<%prodlib_selectitemtable%>", clickcatchersTableCellsHtmlTable);
                    html = html.Replace("<%prodlib-selectitemgrid%>", htmlitemoptions);
                    html = html.Replace("<%prodlib_selectitemgrid%>", htmlitemoptions);

                    // Closes the initialisation function. The script block then holds the
                    // localization variable, initialisation, link bridge, value-changed script and
                    // filter script, in that order.
                    dropdownListAllInItemContainer += "}\n";
                    htmlitemscripts += "\n\nvar prodlib_selectedlocalization='"+_selectedlocalization+"';";
                    htmlitemscripts += "\n\n"+dropdownListAllInItemContainer;
                    htmlitemscripts += htmlitemlinkscripts;
                    htmlitemscripts += "\n\n" + changedValueScript;
                    htmlitemscripts += "\n\n" + htmlfiltservercriptds;

                    html = html.Replace("<%prodlib-htmlscripts%>", htmlitemscripts);
                    html = html.Replace("<%prodlib_htmlscripts%>", htmlitemscripts);

                    html = html.Replace("<%prodlib-bodyparameters%>", htmlbodyparameters);
                    html = html.Replace("<%prodlib_bodyparameters%>", htmlbodyparameters);
                    // The product image for the node's representor fills the page's main image
                    // token.
                    string productImagePath = getProductImagePath(SelectedSupplierWindow._supplierdataset, ii.RepresentorGUID);
                    html = html.Replace("<%prodlib-productimage%>", productImagePath);
                    html = html.Replace("<%prodlib_productimage%>", productImagePath);
                    html = html.Replace("<%prodlib_selectedlocalization%>", _selectedlocalization);
                    html = html.Replace("<%prodlib_useremail%>", ClientLogInController.GetUserEmail());
                    // The web root is the output folder with forward slashes, e.g. C:\lib\html
                    // becomes C:/lib/html/.
                    string webRootPath = dirName.Replace('\\', '/') + "/";

                    html = html.Replace("{{ webroot }}", webRootPath);
                    html = html.Replace("{{webroot}}", webRootPath);
                    // Non-root build-up nodes get a script tag for the build-up supplier's
                    // BuildUp.js; every other page gets the token removed.
                    if(isbuildup && !isroot)
                        html = html.Replace("<%buildup_script%>", "<script type='text/javascript' src='" + FileHelpers.PathCombine(Helpers.GetSupplierFilesPath(SystemExtension.BuildUpSupplierGUID), "html/js/BuildUp.js") + "'></script>");
                    else
                        html = html.Replace("<%buildup_script%>", "");
                    try
                    {
                        // The WebGL preview path comes from the HTML attachment of the first
                        // HugePreview item and points into the public folder. Without such an item
                        // or attachment, First throws and the tokens remain in the page.
                        SupplierDataset.ItemsRow items = SelectedSupplierWindow._supplierdataset.Items.Where(i=>{return((i.IsHugePreviewNull() == false) && (i.HugePreview == true));}).First();
                        SupplierDataset.AttachmentsRow f = SelectedSupplierWindow._supplierdataset.Attachments.Where(d => { return ((d.ParentGUID == items.GUID) && d.RelationshipTypeGUID == RelationshipTypes.rel_htmlattachment_html); }).First();
                        string webgl = string.Join(".", Helpers.GetFullFilePathOnDisk(SelectedSupplierWindow._supplierdataset, f.FileGUID).Split('\\').Last().Split('.').First()) + ".html";
                        string hugepreviewPath = Helpers.GetPublicDMDFolderPath() + "\\" + webgl;
                        html = html.Replace("<%prodlib-productwebgl%>", hugepreviewPath);
                        html = html.Replace("<%prodlib_productwebgl%>", hugepreviewPath);
                    }
                    catch
                    {

                    }
                    // The output file is deleted, recorded in PreviousHtmlFile and rewritten. A
                    // failure is shown and then rethrown, so setNodePageReady is not reached.
                    try
                    {
                        if (File.Exists(filterFilepath))
                        {
                            File.Delete(filterFilepath);
                        }
                        PreviousHtmlFile = filterFilepath;
                        using (StreamWriter sw = new StreamWriter(filterFilepath))
                        {
                            sw.Write(html);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Could not write ~ file. Error: " + ex.Message);

                        throw ex;
                    }
                    // Tells the scripting object that the page for the requested itemGUID can be
                    // loaded.
                    _objectForScripting.setNodePageReady(itemGUID);
                }
            }		
        }
    }
}
