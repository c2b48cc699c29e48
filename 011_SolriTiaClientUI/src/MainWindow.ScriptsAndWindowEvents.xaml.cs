/*
 * Builds the jQuery scripts and select-list HTML that let the embedded browser pages send edited
 * property values back to .NET through dotNetInterface, and handles the main window's lifetime
 * events. The select builders emit elements whose class and data-propertyname attributes are what
 * the scripts read, so both sides must agree on class names and on the id produced by
 * Helpers.ModifyParameterName. Supplier windows live in a shared static list:
 * GetOrCreateSupplierWindow loads a supplier's datasets only when no window is found, and the
 * lookup helpers search that list. On shutdown, Window_Closing first releases the timer and
 * browsers, then Window_Closed saves the tab selection, shuts CefSharp down for most CAD hosts,
 * prunes old temp files and clears the static flags that CloseLastInstance checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml.XPath;
using System.Globalization;
using System.Windows.Threading;
using static VeldeVo.ConstsAndEnums;

using SolriTia.CADTools;
using SolriTia.PDFTools;

using VeldeVo;

using log4net;

using System.Resources;

using SolriTia.Logger;
using ElreRia;

using System.Windows.Interop;
using CefSharp;
using System.IO;
using System.Windows.Controls;

using SolriTia.TemplateEngine;
using SolriTia.UserManager;
using System.Diagnostics.Contracts;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MyLibrary;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Creates a new WindowInteropHelper on each read and returns its Win32 handle, which is
        /// IntPtr.Zero until the window's native window has been created.
        /// </summary>
        public IntPtr WindowHandle
        {
            get
            {
                return new WindowInteropHelper(this).Handle;
            }
        }

        /// <summary>
        /// This is called after the property has been changed in the browser UI.
        /// </summary>
        /// <param name="isInSelectItemTableView"></param>
        /// <returns></returns>
        private string getValueChangedScript(bool isInSelectItemTableView)
        {
            // Returns two jQuery handlers bound to every .solritia_inputfield. The change handler
            // alerts on invalid input and, when the value is valid, sends it to .NET and refreshes
            // the attachment filter. The input handler runs on each keystroke, marks errors only
            // by color, and sends valid values. Checkboxes send their checked state as "true" or
            // "false". Numbers are normalized before sending: "1,50" becomes "1.50" after the
            // comma swap, then 1.5 after parseFloat, and is sent as "1.5".
            StringBuilder sb = new StringBuilder();

            sb.Append("$('.solritia_inputfield').change(function(event) {\n");
            sb.Append("\tvar value = this.value;\n");
            sb.Append("\tvar success = true;\n");
            sb.Append(" if (this.type && this.type === 'checkbox')\n");
            sb.Append("     value = this.checked.toString();\n");
            sb.Append("\tif ($(this).hasClass('solritia_numericfield'))\n");
            sb.Append("\t{\n");
            // A JavaScript replace with a string pattern swaps only the first comma in the text.
            sb.Append("\t    value = value.replace(',', '.');\n");
            sb.Append("\t\tvar fvalue = parseFloat(value);\n");
            sb.Append("\t\tif (isNaN(fvalue)) {\n");
            sb.Append("\t\t\tsuccess = false;\n");
            sb.Append("\t\t\talert('The value is not a valid number');\n");
            sb.Append("\t\t}\n");
            sb.Append("\t\telse\n");
            sb.Append("\t\t{\n");
            sb.Append("\t\t    value = fvalue.toString();\n");
            // With both data-minvalue and data-maxvalue parseable, one combined range message is
            // shown. Otherwise each bound that parses is checked on its own, and a missing or
            // non-numeric attribute parses to NaN and is ignored. Example: with min 0, max 10 and
            // input 12, the range alert is shown and nothing is sent.
            sb.Append("\t\t\tvar minvalue = this.getAttribute('data-minvalue');\n");
            sb.Append("\t\t\tvar fminvalue = parseFloat(minvalue);\n");
            sb.Append("\t\t\tvar maxvalue = this.getAttribute('data-maxvalue');\n");
            sb.Append("\t\t\tvar fmaxvalue = parseFloat(maxvalue);\n");
            sb.Append("\t\t\tif (!isNaN(fminvalue) && !isNaN(fmaxvalue))\n");
            sb.Append("\t\t\t{\t\n");
            sb.Append("\t            if (fvalue < fminvalue || fvalue > fmaxvalue) {\n");
            sb.Append("\t\t            alert('The value must be between ' + fminvalue + ' and ' + fmaxvalue);\n");
            sb.Append("     \t\t\tsuccess = false;\n");
            sb.Append("             }\n");
            sb.Append("         }\n");
            sb.Append("         else\n");
            sb.Append("         {\n");
            sb.Append(" \t\t\t// handle min-value\n");
            sb.Append(" \t\t\tif (!isNaN(fminvalue))\n");
            sb.Append(" \t\t\t\tif (fvalue < fminvalue) {\n");
            sb.Append(" \t\t\t\t\talert('The minimum value for this field is ' + fminvalue);\n");
            sb.Append("     \t\t\t    success = false;\n");
            sb.Append("                 }\n");
            sb.Append(" \t\t\t// handle max-value\n");
            sb.Append(" \t\t\tif (!isNaN(fmaxvalue))\n");
            sb.Append(" \t\t\t\tif (fvalue > fmaxvalue) {\n");
            sb.Append(" \t\t\t\t\talert('The maximum value for this field is ' + fmaxvalue);\n");
            sb.Append("     \t\t\t    success = false;\n");
            sb.Append("                 }\n");
            sb.Append("         }\n");
            sb.Append("\t\t}\n");
            sb.Append("\t}\n");
            sb.Append("\t// inform .NET to set property value\n");
            // A failed check skips both calls, so the .NET property keeps its previous value while
            // the field still shows the rejected text.
            sb.Append("\tif (success) { \n");
            sb.Append("\t    var propertyname = this.getAttribute('data-propertyname');\n");
            sb.Append("\t    console.log(value)\t\n");
            sb.Append("\t    dotNetInterface.setPropertyValue(propertyname, value);\t\n");
            // setAttachmentFilterPattern2 follows every accepted change here, but the input
            // handler below never calls it.
            sb.Append("\t    dotNetInterface.setAttachmentFilterPattern2();\t\n");
            sb.Append(" }\n");
            sb.Append("});\n");
            // The input handler repeats the numeric parse but marks errors with a background color
            // instead of alerts. Typing therefore never opens a dialog, and a valid value resets
            // the background to white.
            sb.Append("$('.solritia_inputfield').on('input', function() {\n");
            sb.Append("\tvar value = this.value;\n");
            sb.Append("\tvar success = true;\n");
            sb.Append(" if (this.type && this.type === 'checkbox')\n");
            sb.Append("     value = this.checked.toString();\n");
            sb.Append("\tif ($(this).hasClass('solritia_numericfield'))\n");
            sb.Append("\t{\n");
            sb.Append("\t    value = value.replace(',', '.');\n");
            sb.Append("\t\tvar fvalue = parseFloat(value);\n");
            sb.Append("\t\tif (isNaN(fvalue))\n");
            sb.Append("\t\t{\n");
            sb.Append("\t\t\t$(this).css({'background-color' : '#FFDDDD'});\n");
            sb.Append("         success = false;\n");
            sb.Append("\t\t}\n");
            sb.Append("\t\telse\n");
            sb.Append("\t\t{\n");
            sb.Append("\t\t    value = fvalue.toString();\n");
            sb.Append("\t\t\t$(this).css({'background-color' : '#FFFFFF'});\n");
            sb.Append("\t\t\t\n");
            sb.Append("\t\t\t// handle min-value\n");
            sb.Append("\t\t\tvar minvalue = this.getAttribute('data-minvalue');\n");
            sb.Append("\t\t\tvar fminvalue = parseFloat(minvalue);\n");
            sb.Append("\t\t\tif (!isNaN(fminvalue))\n");
            sb.Append("\t\t\t\tif (fvalue < fminvalue) {\n");
            sb.Append("\t\t\t\t\t$(this).css({'background-color' : '#FFDDDD'});\n");
            sb.Append("                 success = false;\n");
            sb.Append("             }\n");
            sb.Append("\t\t\t// handle max-value\n");
            sb.Append("\t\t\tvar maxvalue = this.getAttribute('data-maxvalue');\n");
            sb.Append("\t\t\tvar fmaxvalue = parseFloat(maxvalue);\n");
            sb.Append("\t\t\tif (!isNaN(fmaxvalue))\n");
            sb.Append("\t\t\t\tif (fvalue > fmaxvalue) {\n");
            sb.Append("\t\t\t\t\t$(this).css({'background-color' : '#FFDDDD'});\n");
            sb.Append("                 success = false;\n");
            sb.Append("             }\n");
            sb.Append("\t\t}\n");
            sb.Append("\t}\n");
            if (isInSelectItemTableView)
            {
                // if inputfield was changed with mouse, first ensure that row is selected
                sb.Append("var index = 3;\n");
                // The row is the input's grandparent, or one level higher when that is a TD. Rows
                // with index below 3 end the handler before any value is sent. Otherwise, only
                // this row keeps the selected class, and selectItemWithIndex receives the index
                // minus 3, so row index 5 selects item 2.
                sb.Append("var rowelement = this.parentElement.parentElement;\n");
                sb.Append("if (rowelement.tagName == 'TD')\n");
                sb.Append("   rowelement = rowelement.parentElement;\n");
                sb.Append("if (rowelement != null)\n");
                sb.Append("{\n");
                sb.Append("\tindex = $(rowelement).index();\n");
                sb.Append("\tif (index < 3)\n");
                sb.Append("\t\treturn;\n");
                sb.Append("\t// first remove all selected-class from all rows\n");
                sb.Append("\t$('.solritiaitems tr').removeClass('selected');\n");
                sb.Append("\t$(rowelement).addClass('selected');\n");
                sb.Append("\tdotNetInterface.selectItemWithIndex(index - 3);\t\n");
                sb.Append("}\n");
            }

            sb.Append("\t// inform .NET to set property value\n");
            sb.Append("\tif (success) { \n");
            sb.Append("\t    var propertyname = this.getAttribute('data-propertyname');\n");
            sb.Append("\t    dotNetInterface.setPropertyValue(propertyname, value);\n");
            sb.Append(" }\n");

            // do this after setpropertyvalue(), because this handler needs the updated by setpropertyvalue
            if (isInSelectItemTableView)
            {
                // rowelement and index come from the earlier table-view block; JavaScript var
                // scoping makes them visible anywhere in the same handler.
                sb.Append("if (rowelement != null)\n");
                sb.Append("{\n");
                sb.Append("\tdotNetInterface.selectItemWithIndex(index - 3);\t\n");
                sb.Append("}\n");
            }
            sb.Append("});\n");

            // jQuery and dotNetInterface must already exist in the page when the script runs, and
            // the selectors bind only to elements that are present at that moment.
            return sb.ToString();
        }

        /// <summary>
        /// This script is for "select-filter" type inputfield. It defines the filter file pattern that is used to
        /// define the actual item shown in the list.
        /// </summary>
        string getValueChangedFilterScript()
        {
            // For .solritia_inputfilterfield selects, the option's visible text becomes the
            // property value while its value attribute goes to setAttachmentFilterPattern. With
            // lists built by getSelectWithValueList, these are the localized title and the
            // pattern-substituted value. The property is set before the pattern.
            StringBuilder sb = new StringBuilder();

            // for select, use change event, which syncs correctly with selected value in select field
            sb.Append("$('.solritia_inputfilterfield').change(function(event) {\n");
            sb.Append("\t    var propertyname = this.getAttribute('data-propertyname');\n");
            sb.Append("     dotNetInterface.setPropertyValue(propertyname, this.options[this.selectedIndex].text);\n");
            sb.Append("     dotNetInterface.setAttachmentFilterPattern(this.value);\n");
            sb.Append("});");

            return sb.ToString();
        }

        /// <summary>
        /// Returns html for multi value list dropdown selector
        /// </summary>
        string getMultiPropertySelectWithValueList(PropertyValueInfo info, string propertyname, string inputfieldclassname, bool setFirstItemSelected, string htmlfilepath)
        {
            // Builds one option per '|'-separated entry of info.OverriddenValue, each entry read
            // as value;title. Example: "a;Alpha|b" gives option a showing the localized "Alpha"
            // and option b showing the localized "b". No option is marked selected, so the browser
            // shows the first one.
            string ret = "";

            // The same modified name is used in the element id and in data-propertyname, which the
            // input scripts pass back to setPropertyValue.
            string validFieldId = Helpers.ModifyParameterName(propertyname);

            string elementId = "solritia-multipropertydropdown-" + validFieldId;

            // inputfieldclassname is appended after the fixed inputfield class. Passing a class
            // that the scripts above select on, such as solritia_inputfield, is what attaches
            // their handlers to this select.
            ret = "\n<div id='" + elementId + "_div'>\n" +
                      "<select id='" + elementId + "' class='inputfield " + inputfieldclassname + "' data-propertyname='" + validFieldId + "' >\n";

            // Text without '|' yields one entry, and an empty OverriddenValue yields a single
            // option with an empty value.
            string[] overriddenValueItems = info.OverriddenValue.Split(new char[] { '|' });
            foreach (string overriddenValueItem in overriddenValueItems)
            {
                string[] itemArray = overriddenValueItem.Split(new char[] { ';' });
                string itemValue = itemArray[0];

                string itemTitle = getLocalizedText(itemArray[0]);
                if (itemArray.Length > 1)
                    itemTitle = getLocalizedText(itemArray[1]);

                ret += "<option value='" + System.Net.WebUtility.HtmlEncode(itemValue) + "'>" + System.Net.WebUtility.HtmlEncode(itemTitle) + "</option>\n";
            }

            ret += "</select>\n</div>\n";

            return ret;
        }

        /// <summary>
        /// Returns html text to be used in select dropdown in CADexplorer and Extra configurator.
        /// </summary>
        string getSelectWithValueList(string supplierGUID, PropertyValueInfo info, string propertyname, string inputfieldclassname, bool setFirstItemSelected,
            string htmlfilepath, bool isdependingselect)
        {
            // Returns null when no supplier window matches. A null or empty supplierGUID falls
            // back to the first window, as GetSupplierWindow does.
            SupplierWindow w = GetSupplierWindow(supplierGUID);
            if (w == null)
                return null;

            string ret = "";

            // Keeps only rows of the property's value list, in dataset order.
            // ValueListValuesRowComparer is applied only when at least one row has a non-null,
            // non-zero Index; if every Index is null or zero, dataset order stays.
            List<SupplierDataset.ValueListValuesRow> valuelistvalues = ((from x in w._supplierdataset.ValueListValues.Cast<SupplierDataset.ValueListValuesRow>()
                                                                         where x.ValueListGUID == info.ValueListGUID
                                                                         select x)).ToList();

            // sort by index, if those available
            if (valuelistvalues.Any(x => !x.IsIndexNull() && x.Index != 0))
                valuelistvalues.Sort(new ValueListValuesRowComparer());

            string validFieldId = Helpers.ModifyParameterName(propertyname);

            // For a depending select, changing it calls solritia_valuelistdropdown_<id>_change, so
            // a function with exactly that name has to exist in the page.
            String dependingSelectJavascript = "";
            if (isdependingselect)
            {
                dependingSelectJavascript = " onchange='solritia_valuelistdropdown_" + validFieldId + "_change();'";
            }

            string elementId = "solritia-valuelistdropdown-" + validFieldId;

            ret = "\n\n<div id='" + elementId + "_div'>\n" +
                      "<select id='" + elementId + "' class='inputfield " + inputfieldclassname + "' data-propertyname='" + validFieldId + "'" +
                      dependingSelectJavascript + ">\n";

            // index counts the options rendered so far; only the first one, index 0, triggers
            // setSelectedItem below.
            int index = 0;
            foreach (SupplierDataset.ValueListValuesRow valuelistvalue in valuelistvalues)
            {
                // Here '|' separates value from title inside one row, unlike the multi-value list,
                // where it separates entries. Example: "10|Ten" with pattern "part_<%value%>.dxf"
                // gives option value "part_10.dxf" and the localized title of "Ten".
                string[] valueArray = valuelistvalue.Value.Split(new char[] { '|' });

                string itemValue = valueArray[0];
                // if we have pattern, use it for retrieving true title and (actual value)
                if (info.PropertyValueRow.AttachmentFilenamePattern != null && info.PropertyValueRow.AttachmentFilenamePattern != "")
                {
                    // With a pattern, the substituted string becomes the option value and is what
                    // gets compared with FinalValue. For the first row it is also passed to
                    // setSelectedItem while the HTML is still being built, so building this list
                    // changes the selection.
                    itemValue = info.PropertyValueRow.AttachmentFilenamePattern.Replace("<%value%>", itemValue);
                    if (index == 0)
                        setSelectedItem(w.SupplierGUID, w.SelectedItemGUID, false, false, itemValue, "", true, false);
                }

                string itemTitle = getLocalizedText(valueArray[0]); //translation
                if (valueArray.Length > 1)
                    itemTitle = getLocalizedText(valueArray[1]); //translation

                // An option is marked selected only when its value after substitution equals
                // info.FinalValue exactly; if none matches, the browser shows the first option.
                string selected = "";
                // check if this is the currently selected item
                if (itemValue == info.FinalValue)
                    selected = "selected";

                string imageAttribute = "";
                string itempartdescriptionald = "";
                // The description attribute is nested inside this image check, so a row that has
                // Data but no image gets no data-description.
                if (!valuelistvalue.IsImageFileGUIDNull() && valuelistvalue.ImageFileGUID != "") // add attribute with image name
                {
                    string imagefileguid = valuelistvalue.ImageFileGUID;
                    string fullfilepath = Helpers.GetFullFilePathOnDisk(w._supplierdataset, imagefileguid);

                    // Backslashes in the disk path become forward slashes, for example a\b.png
                    // becomes a/b.png, and the whole path is then HTML-encoded.
                    imageAttribute = " data-image='" + System.Net.WebUtility.HtmlEncode(fullfilepath.Replace("\\", "/")) + "'";

                    // handle also optional part data fetching
                    if (!valuelistvalue.IsDataNull())
                    {
                        itempartdescriptionald = " data-description='" + System.Net.WebUtility.HtmlEncode(valuelistvalue.Data) + "'";
                    }
                }

                string chainedselectlist = "";
                if (!valuelistvalue.IsSubValueListGUIDNull() && valuelistvalue.SubValueListGUID != "") // add attribute with sub value list
                {
                    // The sub value list GUID is emitted with a list_ prefix, so GUID g appears as
                    // list_g.
                    chainedselectlist = " data-subvaluelistguid='list_" + System.Net.WebUtility.HtmlEncode(valuelistvalue.SubValueListGUID) + "'";
                }

                // The value, the title and every data attribute value are HTML-encoded. The
                // selected flag and the data attributes follow the value in a fixed order.
                ret += "    <option value='" + System.Net.WebUtility.HtmlEncode(itemValue) + "' " + selected + imageAttribute + chainedselectlist + itempartdescriptionald + " >" + System.Net.WebUtility.HtmlEncode(itemTitle) + "</option>\n";

                ++index;
            }
            ret += "</select>\n</div>\n";

            return ret;
        }

        private void alternativeitem_OnAlternativeClicked(object sender, EventArgs e)
        {
            // Makes the clicked item the only selected one in StackPanel_Alternatives, like a
            // radio group. The foreach cast requires every child of that panel to be an
            // AlternativeItem.
            AlternativeItem ai = sender as AlternativeItem;

            ai.IsSelected = true;

            foreach (AlternativeItem vv in StackPanel_Alternatives.Children)
            {
                if (vv == ai) continue;
                vv.IsSelected = false;
            }
        }

        private void genericalternativeitem_OnAlternativeClicked(object sender, EventArgs e)
        {
            // Resolves a file for the clicked alternative and opens it with the shell's default
            // program. Shape files are written out as DXF from the values
            // GetModifiedPropertyValues returns for the selected item. DMD and general files use
            // CADFileGUID directly as the path. Any other type is first copied from the library
            // into the temp folder.
            AlternativeItem ai = sender as AlternativeItem;

            SupplierWindow w = GetSupplierWindow(ai.SupplierGUID);

            Dictionary<string, PropertyValueInfo> pvi = GetModifiedPropertyValues(w.SelectedItemGUID, w.SupplierGUID);

            string filename = "";

            if (ai.AlternativeType == AlternativeItem.AlternativeTypes.ShapeFile)
            {
                filename = writeDxfFile(w.SelectedItemGUID, pvi, ai.CADFileGUID, w._supplierdataset);
            }
            else if (ai.AlternativeType == AlternativeItem.AlternativeTypes.DMDFile || ai.AlternativeType == AlternativeItem.AlternativeTypes.GeneralFile)
            {
                filename = ai.CADFileGUID;
            }
            else
            {
                // do not open directly from the library folder, use a copy in the temp folder
                string sourcepath = Helpers.GetFullFilePathOnDisk(w._supplierdataset, ai.CADFileGUID);

                filename = FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), Path.GetFileName(sourcepath));
                // A failed delete or copy is ignored. If the delete fails, the older copy is still
                // there and gets opened; if the delete works but the copy fails, the check below
                // returns.
                try
                {
                    // remove previous -file
                    if (File.Exists(filename))
                        File.Delete(filename);
                    // and copy new one
                    File.Copy(sourcepath, filename);
                }
                catch
                {
                    // file was possibly already in use
                }
            }
            // An empty or missing path returns here without a message, before logging, so only
            // files that exist are logged and launched.
            if (!File.Exists(filename))
                return;

            // log event

            Logger.Logger.Log(w.SelectedItemGUID, CadSoftware + " " + SoftwareVersion, filename, StructuralTypes.Build_up, false);

            // open the file to be edited

            try
            {
                // UseShellExecute lets Windows choose the program from the file's extension. A
                // launch error is shown to the user instead of being thrown.
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo(filename);
                p.StartInfo.CreateNoWindow = false;
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to launch file: " + ex.Message, "Launch error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Saves the main supplier's two selected tabs into the library settings, adding a row
            // the first time. Every error during the update or the write is swallowed, so the rest
            // of the cleanup always runs.
            string path;
            try
            {
                LibrarySettings.LibrariesRow ll = _librarysettingsdataset.Libraries.FindBySupplierGUID(MainSupplierGUID);
                if (ll == null)
                {
                    // A new row also stores the current localization; an existing row has only its
                    // tab fields updated.
                    _librarysettingsdataset.Libraries.AddLibrariesRow(MainSupplierGUID, _selectedlocalization, (int)SelectedUITab1, (int)SelectedUITab2);
                }
                else
                {
                    ll.SelectedTab1 = (int)SelectedUITab1;
                    ll.SelectedTab2 = (int)SelectedUITab2;
                }
                try
                {
                    _librarysettingsdataset.WriteXml(_librarysettingspath);
                }
                catch
                {
                }
            }
            catch
            {
            }

            // CefSharp is not shut down for these CAD softwares
            if ((CadSoftware != CADSoftware.Revit) &&
                (CadSoftware != CADSoftware.LayoutBuilder))
            {
                // For Revit and LayoutBuilder, CEF stays initialized after this window closes. For
                // other hosts it is shut down here, and CefSharp does not allow initializing it
                // again in the same process.
                if (CefSharp.Cef.IsInitialized)
                    CefSharp.Cef.Shutdown();
            }

            // delete files from temp that are over 2 days old
            path = Helpers.GetSolriTiaTempFolder();
            // The cutoff is midnight two days before today, compared with creation time. Closing
            // at any hour today deletes files created before the start of the day before
            // yesterday. Files whose delete fails, for example because they are in use, are
            // skipped.
            if (Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                foreach (FileInfo f in di.GetFiles())
                {
                    try
                    {
                        if (f.CreationTime < DateTime.Today.AddDays(-2))
                        {
                            File.Delete(f.FullName);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // A close after an insert request sets Quit from _reopenUI and clears the request; any
            // other close sets Quit to true. Clearing windowRunning and lastInstance lets
            // CloseLastInstance report that no instance is open.
            if (insertRequested)
            {
                Quit = !_reopenUI;
                insertRequested = false;
            }
            else
            {
                Quit = true;
            }

            MainWindow.windowRunning = false;
            MainWindow.lastInstance = null;

            Console.WriteLine("exit()");

            return;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Stops the action timer and drops the reference before the browsers are torn down.
            if (_actionTimer != null)
            {
                _actionTimer.Stop();
                _actionTimer = null;
            }

            try
            {
                // For every host except LayoutBuilder, the documents browser and each configurator
                // browser are stopped and disposed. wb_documents is set to null, which
                // Window_LocationChanged checks. Exceptions are swallowed and e.Cancel is never
                // set, so this cleanup never cancels the close.
                if (CadSoftware != CADSoftware.LayoutBuilder)
                {
                    wb_documents.Stop();
                    wb_documents.Dispose();
                    wb_documents = null;
                    foreach (KeyValuePair<string, CefSharp.WinForms.ChromiumWebBrowser> k in ConfiguratorBrowsers)
                    {
                        k.Value.Stop();
                        k.Value.Dispose();
                    }
                }
            }
            catch { }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Tells the documents browser that the window is moving, then copies the new bounds
            // into the script object.
            if (wb_documents != null)
                wb_documents.GetBrowserHost().NotifyMoveOrResizeStarted();
            updateWindowPositionScriptVariables();
        }

        private void updateWindowPositionScriptVariables()
        {
            // Left, Top, ActualWidth and ActualHeight are WPF device-independent units, not
            // physical pixels.
            ObjectForScripting.WindowLeft = Left;
            ObjectForScripting.WindowTop = Top;
            ObjectForScripting.WindowWidth = ActualWidth;
            ObjectForScripting.WindowHeight = ActualHeight;
        }

        /// <summary>
        /// Returns true if the foreground window belongs to this process.
        /// </summary>
        public static bool ApplicationIsActivated()
        {
            // Compares the process that owns the Win32 foreground window with this process. A
            // window of another process, or no foreground window at all, gives false.
            IntPtr activatedHandle = GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
                return false;       // no window is currently activated

            int procId = Process.GetCurrentProcess().Id;
            int activeProcId;
            GetWindowThreadProcessId(activatedHandle, out activeProcId);

            return activeProcId == procId;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Holding left Shift while the window state changes, for example on minimize or
            // maximize, opens the developer tools of the documents browser.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                wb_documents.ShowDevTools();
            }
        }

        private void StackPanel_NotificationArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Starts the manager executable from the folder of this assembly when the file exists,
            // then sets Quit and closes whether or not it was started.
            string filepath = FileHelpers.PathCombine(AssemblyDirectory, "SolriTia Manager.exe");

            if (File.Exists(filepath))
                Process.Start(filepath);

            Quit = true;
            Close();
        }

        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }

        private String toStr(double value)
        {
            // Uses the invariant culture, so the decimal separator is always a dot: 1.5 gives
            // "1.5" even under a culture that writes "1,5".
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Renders the element into a png file, scaled with the given zoom.
        /// </summary>
        public static bool SnapShotPNG(UIElement source, Uri destination, double zoom)
        {
            try
            {
                // The bitmap is the render size times zoom, rounded up, at 96 DPI: a 200 by 100.3
                // element at zoom 1.5 gives 300 by 151 pixels. The scale transform draws the
                // element's whole area into it. Any failure is logged and returns false instead of
                // throwing.
                double actualHeight = source.RenderSize.Height;
                double actualWidth = source.RenderSize.Width;

                double renderHeight = actualHeight * zoom;
                double renderWidth = actualWidth * zoom;

                RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)Math.Ceiling(renderWidth), (int)Math.Ceiling(renderHeight), 96, 96, PixelFormats.Pbgra32);
                VisualBrush sourceBrush = new VisualBrush(source);

                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                using (drawingContext)
                {
                    drawingContext.PushTransform(new ScaleTransform(zoom, zoom));
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(actualWidth, actualHeight)));
                }
                renderTarget.Render(drawingVisual);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderTarget));
                // FileMode.Create overwrites any existing file at the destination's local path.
                using (FileStream stream = new FileStream(destination.LocalPath, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(stream);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonHelpers.WriteLogLine(ex.Message, true, "", false);
                return false;
            }
        }

        public static MainWindow GetMainWindow()
        {
            return _mainWindow;
        }

        public string ChangeTextInDxf(Alternative alternative)
        {
            SupplierWindow w = GetSupplierWindow(alternative.SupplierGUID);

            string text = alternative.Text;

            // Only for these Alsavio files whose text carries none of the listed W/K codes is the
            // "Pultin materiaali" value appended. A value the user edited is used before the
            // dataset's final value.
            if (alternative.FilePath.Contains("Supplier_Alsavio")
                && alternative.FilePath.Contains(@"CAD\Kiskot")
                && !text.Contains("JTA W") && !text.Contains("JTA K")
                && !text.Contains("JZA W") && !text.Contains("JZA K")
                && !text.Contains("JXA W") && !text.Contains("JXA K")
                && !text.Contains("JM W") && !text.Contains("JM K")
                )
            {
                // The first user-edited entry with the quoted property name wins, searched through
                // every item's dictionary without comparing item keys to this alternative. The
                // dataset's final values are tried only after that. The result is built from Text,
                // not TextInDXF.
                foreach (KeyValuePair<string, Dictionary<string, string>> u in UserEditedPropertyValues)
                {
                    foreach (KeyValuePair<string, string> o in u.Value)
                    {
                        if (o.Key.Equals("Pultin materiaali"))
                            return text + " " + o.Value;
                    }
                }

                foreach (var mu in w._propertyValuesWithInfos)
                    foreach (var oo in mu)
                        if (oo.PropertyName.Equals("Pultin materiaali"))
                            return text + " " + oo.FinalValue;
            }
            // When the path check fails or neither source has the property, TextInDXF is returned
            // rather than Text.
            return alternative.TextInDXF;
        }

        public static void EnqueueAction(ActionInformation ai)
        {
            // Only adds the action to the shared ThreadMessageHandler.MessageQueue; nothing is run
            // here.
            ThreadMessageHandler.MessageQueue.Enqueue(ai);
        }

        public static bool CloseLastInstance()
        {
            // Returns false and leaves the window open when the last instance is visible. A hidden
            // instance is closed, the running flag is cleared, and true is returned. With no
            // running window, true is returned right away.
            if (MainWindow.windowRunning)
            {
                if (lastInstance != null && lastInstance.Visibility == System.Windows.Visibility.Visible)
                    return false;

                if (lastInstance != null)
                    lastInstance.Close();

                MainWindow.windowRunning = false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first and probably only main supplier window.
        /// </summary>
        /// <returns></returns>
        public static SupplierWindow MainSupplierWindow
        {
            get
            {
                // Find returns the first window flagged as main, or null when the list has none.
                return _suppliersWindows.Find(x => x._itIsMainSupplierWindow);
            }
        }

        /// <summary>
        /// Returns the supplier dataset of the main supplier window.
        /// </summary>
        public static SupplierDataset MainSupplierDataset
        {
            get
            {
                // Reads through MainSupplierWindow, so a main supplier window must already be in
                // the list; otherwise this access throws a NullReferenceException.
                return MainSupplierWindow._supplierdataset;
            }
        }

        public static List<SupplierWindow> GetAllSuppliersWindows()
        {
            // Returns the shared list itself, not a copy, so a caller's changes affect every
            // lookup in this class.
            return _suppliersWindows;
        }

        public static List<string> GetSuppliersGuids()
        {
            List<string> ret = new List<string>();

            // GUIDs are returned in list order, one per window.
            _suppliersWindows.ForEach(x => ret.Add(x.SupplierGUID));

            return ret;
        }

        public static SupplierWindow GetSupplierWindow(string supplierGUID)
        {
            // A null or empty GUID returns the first window, or null when the list is empty.
            // Otherwise the first window with an exactly matching GUID is returned, or null.
            if (string.IsNullOrEmpty(supplierGUID))
                return _suppliersWindows.FirstOrDefault();

            return _suppliersWindows.Find(x => x.SupplierGUID == supplierGUID);
        }

        SupplierWindow GetOrCreateSupplierWindow(string supplierGUID)
        {
            // Returns the existing window when found, so an empty GUID returns whatever window is
            // first. Otherwise it builds a window, marked as main when the GUID equals
            // MainSupplierGUID, loads both datasets, resolves the name and adds it to the list.
            // Each failure shows a message, sets Quit, closes the main window and returns null, so
            // callers must handle null.
            SupplierWindow w = GetSupplierWindow(supplierGUID);

            if (w != null)
                return w;

            w = new SupplierWindow(supplierGUID, supplierGUID == MainSupplierGUID);

            // we fetch the supplierdataset too

            string path = Helpers.GetSolriTiaDatasetPath();

            w._solritiadataset = new SolriTiaDataset();
            w._solritiadataset.SafeReadXml(path);

            path = Helpers.GetSupplierDatasetPath(supplierGUID);

            // The GUID serves as the name until a Suppliers row supplies the real one.
            w._supplierName = supplierGUID;

            if (!File.Exists(path))
            {
                // if a custom path is set, read the supplier data from its template folder
                if (checkCustomPath(supplierGUID, true) != "")
                {
                    path = System.IO.Path.Combine(checkCustomPath(supplierGUID, false), Helpers.MyLibFTemplateFolderName, "SupplierData.xml");
                }
                else if (!w._isCustomLibrary)
                {
                    // The main window stays hidden during the download. It is shown again, and
                    // OnShow raised with true, only when the file exists afterwards.
                    this.Visibility = Visibility.Hidden;
                    UpdateManager um = new UpdateManager();
                    um.UpdateSupplierDatabase(supplierGUID, w._supplierName, false, false);

                    if (!File.Exists(path)) // not found still...failure
                    {
                        MessageBox.Show("Could not download the supplier libraries. Please try again later.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        Quit = true;
                        Close();
                        return null;
                    }
                    else
                    {
                        this.Visibility = Visibility.Visible;
                        OnShow?.Invoke(this, true);
                    }
                }
                else
                {
                    MessageBox.Show("Could not find MyLibrary template files, please update your library from LibraryManager", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Quit = true;
                    Close();
                    return null;
                }
            }

            w._supplierdataset = new SupplierDataset();
            w._supplierdataset.SafeReadXml(path);

            // When the shared dataset does not list the GUID, the custom dataset is tried: the
            // decentralized file first, then, with centralized storage on, the centralized file.
            // The dataset that has the GUID replaces _solritiadataset and marks the library
            // custom; the supplier dataset already read stays as is.
            SolriTiaDataset.SuppliersRow sr = w._solritiadataset.Suppliers.FindByGUID(supplierGUID);
            
            if (sr == null)
            {
                SolriTiaDataset solritiadataset2 = new SolriTiaDataset();

                path = Helpers.GetCustomSolriTiaDatasetPath(true); // prefer decentralized
                solritiadataset2.SafeReadXml(path);
                SolriTiaDataset.SuppliersRow sr2 = solritiadataset2.Suppliers.FindByGUID(supplierGUID);
                if (sr2 == null && UseCentralizedDataStorage)
                {
                    // lets' see if we have centralized data-folder while not finding from the original file
                    path = Helpers.GetCustomSolriTiaDatasetPath(false);
                    if (File.Exists(path))
                    {
                        solritiadataset2 = new SolriTiaDataset();
                        solritiadataset2.SafeReadXml(path);
                        sr2 = solritiadataset2.Suppliers.FindByGUID(supplierGUID); // now this fetches it if it exist in this read pass
                    }
                }

                if (sr2 == null)
                {
                    // An unknown GUID ends the session instead of returning a window with no
                    // supplier row.
                    MessageBox.Show("Unknown supplier GUID: " + supplierGUID);
                    Quit = true;
                    Close();
                    return null;
                }

                w._supplierName = sr2.Name;
                w._solritiadataset = solritiadataset2;

                w._isCustomLibrary = true;
            }
            else
            {
                w._supplierName = sr.Name;
            }

            // Only fully loaded windows reach the list, so later GetSupplierWindow calls return
            // this one instead of loading again.
            _suppliersWindows.Add(w);

            return w;
        }

        void buildUpInPage(string supplierGUID, string itemGUID, out bool showBuildUp, out bool includeBuildUp)
        {
            // Both flags stay false for the build-up supplier itself or when its window has not
            // been loaded. Otherwise the build-up dataset's extension is asked for a representor
            // of itemGUID. A non-null result sets includeBuildUp, and showBuildUp is read from the
            // info object after the call whether or not one was found.
            showBuildUp = false;
            includeBuildUp = false;

            // this is extra build-up from the local representation file.

            if (supplierGUID != SystemExtension.BuildUpSupplierGUID)
            {
                SupplierWindow w = GetSupplierWindow(SystemExtension.BuildUpSupplierGUID);
                if (w != null)
                {
                    ISystemExtension.RepresentorInfo ri = new ISystemExtension.RepresentorInfo();
                    if (((ISystemExtension)SystemExtension.Get(w._supplierdataset))
                            .GetRepresentorGuid(itemGUID, ri) != null)
                    {
                        includeBuildUp = true;
                    }

                    showBuildUp = ri._showBuildUpUI;
                }
            }
        }
    }
}
