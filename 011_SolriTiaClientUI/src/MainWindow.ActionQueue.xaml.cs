/*
 * Runs the main window's message pump: a timer tick takes one queued message from
 * ThreadMessageHandler and carries out its action on the window. Actions include running browser
 * scripts, selecting items, storing property edits, building alternative lists for the scripting
 * object, inserting and opening items, updating libraries and writing settings. When the queue is
 * empty, the tick watches the FreeCAD helper process and refreshes every supplier window once,
 * after that process exits. The file also holds static localization lookups over a shared language
 * dictionary, owner and parent helpers for mixing WPF and WinForms windows, and mouse handlers
 * that resize and drag the borderless window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Data;
using System.Xml.Linq;
using SolriTia.TemplateEngine;
using VeldeVo;
using SolriTia.Logger;
using ElreRia;
using CefSharp;
using CefSharp.WinForms;
using SolriTia.CADTools;
using SolriTia.PDFTools;
using DaldeVo;
using System.Windows.Forms.Integration;
using SolriTia.UserManager;
using System.Security.AccessControl;

namespace SolriTia.ClientUI
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Handles at most one message per tick, so a backlog of messages drains over several ticks in
    /// arrival order. Most actions read the target supplier window's state and then call
    /// setSelectedItem or renderItemPage to redraw the page.
    /// </summary>
    private void _actionTimer_Tick(object sender, EventArgs e)
    {
      // The queue branch and the FreeCAD watch branch never run in the same tick; the process
      // check happens only on ticks that find the queue empty.
      if (ThreadMessageHandler.MessageQueue.Count > 0)
      {
        MessageInformation info = new MessageInformation(ThreadMessageHandler.MessageQueue.Dequeue());

        // A window matches only if both its selected item GUID and its supplier GUID equal the
        // message's. Any other message falls back to MainSupplierWindow, so s is never null below.
        SupplierWindow s = _suppliersWindows.Find(p => p.SelectedItemGUID == info.SelectItemGUID && p.SupplierGUID == info.SupplierGUID);
        if (s == null)
        {
          s = MainSupplierWindow;
        }
        // log the last info
        MainWindow mw = GetMainWindow();
        // When no main window is found the version reads as the NotValid enum name; otherwise it
        // is the CAD software name and its version, joined by one space.
        string version = (mw == null) ? ConstsAndEnums.CADSoftware.NotValid.ToString() : mw.CadSoftware.ToString() + " " + mw.SoftwareVersion.ToString();
        // Logging happens for every message before its action runs, so it records the property
        // values the window held before this action changes them.
        MaterialInsertsLogger.LogMaterialInserts(version, s.SupplierGUID, s.SelectedItemGUID, info, s._propertyValuesWithInfos);

        switch (info.Action)
        {
          case ActionInformation.Actions.ExecuteJSCodeInMainWindowBrowser: // comes from the browser as object JavaScript like object
            // The script runs asynchronously and its result is not awaited, so the tick goes on at
            // once.
            wb_documents.ExecuteScriptAsync(info.Data);
            break;
          case ActionInformation.Actions.SetSelectedItemGUID: // a menu item was selected
            setSelectedItemGUID(s.SupplierGUID, info.Data);
            break;
          case ActionInformation.Actions.UnselectItem: // ObjectForScripting.unselectItem: no item selected, as before the first
            // An empty GUID is how a cleared selection is passed on.
            setSelectedItemGUID(s.SupplierGUID, "");
            break;
          case ActionInformation.Actions.GroupButtonPressed: // a group item was selected
            // The property values are recomputed for the group name before the page is redrawn.
            // The return leaves the tick; nothing follows the switch, so it ends the tick just as
            // break would.
            string groupname = info.Data;
            {
              s._propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(
                s._supplierdataset, s._solritiadataset, groupname, _selectedlocalization, null, false);
              setSelectedItem(s.SupplierGUID, groupname, false, true, "", _selectedlocalization, true, false);
            }
            return;
          case ActionInformation.Actions.SetSelectedItemWithIndex:
            if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count > 0)
            {
              // Data carries the item's position on the select-item page as text; a non-numeric
              // value makes Int32.Parse throw.
              SupplierDataset.ItemsRow item = _itemsOnSelectItemPage[Int32.Parse(info.Data)];
              s._propertyValuesWithInfos = Helpers.GetPropertyValuesWithInfo(
                s._supplierdataset, s._solritiadataset, item.GUID, _selectedlocalization, null, false);
              string attachmentsFilePattern = "";
              // The user's edited values overlay the freshly computed final values, so the
              // attachment pattern below is built from what the user sees.
              var propvals = GetModifiedPropertyValues(item.GUID, s.SupplierGUID);
              foreach (var pair in s._propertyValuesWithInfos)
              {
                foreach (PropertyValueInfo info2 in pair)
                {
                  if (propvals.ContainsKey(info2.PropertyName))
                    info2.FinalValue = propvals[info2.PropertyName].FinalValue;
                  // Each property with a non-empty pattern overwrites the previous result, so the
                  // last such property wins. Example: pattern "part_<%value%>" with FinalValue
                  // "M8" gives the filter "part_M8".
                  if (info2.PropertyValueRow.AttachmentFilenamePattern != null &&
                    info2.PropertyValueRow.AttachmentFilenamePattern != "")
                    attachmentsFilePattern = info2.PropertyValueRow.AttachmentFilenamePattern
                        .Replace("<%value%>", info2.FinalValue);
                }
              }
              setSelectedItem(s.SupplierGUID, item.GUID, false, true, attachmentsFilePattern, _selectedlocalization, false, false);
            }
            break;
          case ActionInformation.Actions.SetAttachmentFilter:
            // The filter text from the page is applied to the item already selected, and the page
            // keeps its current localization because an empty string is passed.
            setSelectedItem(s.SupplierGUID, s.SelectedItemGUID, false, false, info.Data, "", true, false);
            break;
          case ActionInformation.Actions.SetAttachmentFilter2:
            // try to find the Name pattern of the item and use it to trigger the UPClicked command
            SupplierDataset.ItemsRow itemrow = s._supplierdataset.Items.FindByGUID(s.SelectedItemGUID);
            // Only an item with a non-null, non-empty FileNameFilter triggers a redraw; otherwise
            // this message does nothing.
            if (itemrow != null && itemrow.IsFileNameFilterNull() == false && itemrow.FileNameFilter != "")
            {
              setSelectedItem(s.SupplierGUID, s.SelectedItemGUID, false, false, itemrow.FileNameFilter, "", true, false);
            }
            break;
          case ActionInformation.Actions.HideLoadingMessage:
            // Hidden keeps the text block's layout space; only its drawing is removed.
            TextBlock_Loading.Visibility = System.Windows.Visibility.Hidden;
            break;
          case ActionInformation.Actions.RecomputeDMD: // ObjectForScripting.recomputeDMD: the selected item again, its DMD recomputed
          case ActionInformation.Actions.Back:
            // Back and RecomputeDMD redraw the same item; the last flag is true only for this pair
            // of actions.
            setSelectedItem(s.SupplierGUID, s.SelectedItemGUID, false, false, "", "", false, true);
            break;
          case ActionInformation.Actions.SetPropertyValue:
            string itemguid = s.SelectedItemGUID; // we can safely use _selectedItemGUID because we pass here the nameline of the item only
            string valuename = info.Data;
            string value = info.Data2;
            // UserEditedPropertyValues maps item GUID to property name to value. The inner
            // dictionary is created on first use, and a repeated name overwrites the earlier
            // value.
            if (UserEditedPropertyValues.ContainsKey(itemguid) == false)
              UserEditedPropertyValues.Add(itemguid, new Dictionary<string, string>());
            if (UserEditedPropertyValues[itemguid].ContainsKey(valuename))
            {
              UserEditedPropertyValues[itemguid][valuename] = value;
            }
            else
              UserEditedPropertyValues[itemguid].Add(valuename, value);

            // Redraws the selected item so the stored edit takes effect at once.
            setSelectedItem(s.SupplierGUID, s.SelectedItemGUID, false, false, "", "", false, false);
            break;
          case ActionInformation.Actions.ResizeBrowser:
            // Measure, Arrange and UpdateLayout at the border's current actual size force a full
            // layout pass of the border and its children in this tick.
            Size sizeBorder = new Size(Border_WindowBackground.ActualWidth, Border_WindowBackground.ActualHeight);
            Border_WindowBackground.Measure(sizeBorder);
            Border_WindowBackground.Arrange(new Rect(new System.Windows.Point(), sizeBorder));
            Border_WindowBackground.UpdateLayout();
            break;
          case ActionInformation.Actions.SetPropertyValueWithItemIndex:
            if (_itemsOnSelectItemPage != null && _itemsOnSelectItemPage.Count > 0)
            {
              string itemguid2 = _itemsOnSelectItemPage[Int32.Parse(info.Data)].GUID; // this is not the selectedItemGUID because it comes from the menu
              // Unlike SetPropertyValue, this path only stores the value and does not redraw the
              // page.
              string valuename2 = info.Data2;
              string value2 = info.Data3;
              if (UserEditedPropertyValues.ContainsKey(itemguid2) == false)
                UserEditedPropertyValues.Add(itemguid2, new Dictionary<string, string>());
              if (UserEditedPropertyValues[itemguid2].ContainsKey(valuename2))
              {
                UserEditedPropertyValues[itemguid2][valuename2] = value2;
              }
              else
                UserEditedPropertyValues[itemguid2].Add(valuename2, value2);
            }
            break;
          case ActionInformation.Actions.RenderNodePage:
            // The node GUID comes from Data, and the third argument is passed as null.
            renderItemPage(s.SupplierGUID, info.Data, null);
            break;
          case ActionInformation.Actions.CreateAlternatives:
            {
              // Only the most recent request is answered. A message whose requestId no longer
              // matches alternativeRequestId is dropped. Example: requests 4 and 5 are queued;
              // when message 4 runs, the id is already 5, so 4 is skipped.
              int resId = (int)((Dictionary<string, object>)info.DataDict)["requestId"];
              if (_objectForScripting.alternativeRequestId != resId)
                break;
              List<ElreRia.Alternative> alternativesFromObjectForScripting = CreateAlternatives(s.SupplierGUID, s.SelectedItemGUID, (bool)((Dictionary<string, object>)info.DataDict)["alwaysHideAlternatives"], "", "", true, false);
              // BuildUp alternatives are added only when the key is present and the BuildUp
              // extension reports a representor whose _addBuildUpAttachments flag is set.
              if(((Dictionary<string, object>)info.DataDict).ContainsKey("addBuildUpAlternatives"))
              {
                ISystemExtension.RepresentorInfo buildupRepInfo = new ISystemExtension.RepresentorInfo();
                string repGuid = ((ISystemExtension)SystemExtension.Get(SystemExtension.BuildUpSupplierGUID)).GetRepresentorGuid(s.SelectedItemGUID, buildupRepInfo);
                if(repGuid != null && buildupRepInfo._addBuildUpAttachments)
                {
                  List<Alternative> buildupAlternatives = CreateAlternatives(SystemExtension.BuildUpSupplierGUID, s.SelectedItemGUID,
                    (bool)((Dictionary<string, object>)info.DataDict)["alwaysHideAlternatives"], "", "", true, false);
                  if(buildupAlternatives != null)
                    alternativesFromObjectForScripting.AddRange(buildupAlternatives);
                }
              }
              // The rules filter the combined list, so BuildUp alternatives are filtered too.
              filterAlternativesByRules(s, alternativesFromObjectForScripting);
              // The id is checked again after the computation, so a request that arrived while it
              // ran is not answered with this list. The response id is set before the list is
              // published.
              if (_objectForScripting.alternativeRequestId != resId)
                break;
              _objectForScripting.alternativeResponseId = resId;
              _objectForScripting.alternatives = alternativesFromObjectForScripting;
            }
            break;
          case ActionInformation.Actions.CreateAlternativesInitial:
            {
              int resId = (int)((Dictionary<string, object>)info.DataDict)["requestId"];
              if (_objectForScripting.alternativeRequestId != resId)
                break;
              // Differs from CreateAlternatives only in passing true as the last flag for the
              // supplier's own alternatives.
              List<ElreRia.Alternative> alternativesFromObjectForScripting = CreateAlternatives(s.SupplierGUID, s.SelectedItemGUID, (bool)((Dictionary<string, object>)info.DataDict)["alwaysHideAlternatives"], "", "", true, true);
              if (((Dictionary<string, object>)info.DataDict).ContainsKey("addBuildUpAlternatives"))
              {
                ISystemExtension.RepresentorInfo buildupRepInfo = new ISystemExtension.RepresentorInfo();
                string repGuid = ((ISystemExtension)SystemExtension.Get(SystemExtension.BuildUpSupplierGUID)).GetRepresentorGuid(s.SelectedItemGUID, buildupRepInfo);
                if (repGuid != null && buildupRepInfo._addBuildUpAttachments)
                {
                  List<Alternative> buildupAlternatives = CreateAlternatives(SystemExtension.BuildUpSupplierGUID, s.SelectedItemGUID,
                    (bool)((Dictionary<string, object>)info.DataDict)["alwaysHideAlternatives"], "", "", true, false);
                  if (buildupAlternatives != null)
                    alternativesFromObjectForScripting.AddRange(buildupAlternatives);
                }
                // Here filtering and sorting sit inside the addBuildUpAlternatives branch, so
                // without that key the list is published neither filtered nor sorted.
                filterAlternativesByRules(s, alternativesFromObjectForScripting);
                // Sorts by Index in ascending order. List.Sort is not stable, so alternatives with
                // equal Index may change their order.
                alternativesFromObjectForScripting.Sort((x, y) => x.Index == y.Index ? 0 : x.Index < y.Index ? -1 : 1);
              }
              if (_objectForScripting.alternativeRequestId != resId)
                break;
              _objectForScripting.alternativeResponseId = resId;
              _objectForScripting.alternatives = alternativesFromObjectForScripting;
            }
            break;
          case ActionInformation.Actions.csToPng: // TemplateNetScripting: a script or DXF attachment's drawing, written as a PNG where its image path points
            // The drawing's objects are rendered to PNG at the placeholder canvas size.
            // File.Create overwrites any file at the target path, and both streams are disposed
            // when the copy ends.
            using (Stream png = GDIHelpers.GetShapePNGContents(((DrawingObjectDictionary)info.DataDict["drawing"]).Values.ToList(), (int)PlaceholderCanvas.Width, (int)PlaceholderCanvas.Height))
            using (FileStream file = File.Create((string)info.DataDict["target"]))
              png.CopyTo(file);
            break;
          case ActionInformation.Actions.AnnounceDownloadCompleted:
            {
              // With ShellExecuteDownloads set, the downloaded file opens in its associated
              // program. Otherwise it is offered on the page as the only alternative.
              if (ObjectForScripting.ShellExecuteDownloads)
              {
                Process proc = new System.Diagnostics.Process();
                proc.StartInfo = new ProcessStartInfo(info.Data);
                proc.StartInfo.CreateNoWindow = false;
                proc.StartInfo.UseShellExecute = true;
                proc.Start();
              }
              else
              {
                ElreRia.Alternative extalternative = new ElreRia.Alternative();
                // Removes the dot from the extension: "C:\a\b.dxf" gives "dxf". A file without an
                // extension gives "", so the type GUID looked up is "Filetype_".
                string filetype = new string(Path.GetExtension(info.Data).Where(c => c != '.').ToArray());
                if (filetype == null)
                  filetype = "";
                extalternative.Filetype = filetype;
                getAlternativeTypesWithFileTypeGUID("Filetype_" + filetype, ref extalternative);
                extalternative.setAlternativeFunctionality(CadSoftware, SoftwareVersion);
                extalternative.ItemGUID = "external_download";
                extalternative.FilePath = info.Data;
                extalternative.ImagePath = filetypeToImage(extalternative.Filetype);
                extalternative.Index = 0; // we force that the first version is selected
                extalternative.Text = Path.GetFileName(info.Data);

                // Clearing first replaces any alternatives already listed, so the page sees only
                // the download when notifyDownloadReady runs.
                _objectForScripting.alternatives.Clear();
                _objectForScripting.alternatives.Add(extalternative);
                wb_documents.EvaluateScriptAsync("notifyDownloadReady();");
              }
            }
            break;
          case ActionInformation.Actions.DragDropItem:
            dragAlternative(s._supplierdataset, info.Alternative);
            break;
          case ActionInformation.Actions.OpenItem:
            {
              try
              {
                // A failed DXF text replacement is logged, and the item is still opened with
                // whatever TextInDXF held before.
                info.Alternative.TextInDXF = ChangeTextInDxf(info.Alternative);
              }
              catch(Exception ex)
              {
                CommonHelpers.WriteLogLine(ex.Message, true, "", false);
              }
              openAlternative(s._supplierdataset, info.Alternative);
            }
            break;
          case ActionInformation.Actions.InsertItem:
            // An alternative with no supplier is attributed to the supplier of the window that
            // received the message.
            if(string.IsNullOrEmpty(info.Alternative.SupplierGUID))
            {
              info.Alternative.SupplierGUID = s.SupplierGUID;
            }
            insertAlternative(info.Alternative);
            break;
          case ActionInformation.Actions.InsertItemWithPropertyValues:
            // Both values are read with as-casts, so an entry of another type becomes null. A null
            // alt throws on the SupplierGUID access below.
            ElreRia.Alternative altExternal = (((Dictionary<string, object>)info.DataDict)["alt"] as ElreRia.Alternative);
            Dictionary<string, PropertyValueInfo> pvalsExternal = ((Dictionary<string, object>)info.DataDict)["pvals"] as Dictionary<string, PropertyValueInfo>;
            if (string.IsNullOrEmpty(altExternal.SupplierGUID))
            {
              altExternal.SupplierGUID = s.SupplierGUID;
            }
            insertAlternative(altExternal, pvalsExternal);
            break;
          case ActionInformation.Actions.LibraryHTMLLoaded:
            Task.Run(() => // do this on separate thread so the ui update can come through first (they seem to block each other)
            {
                bool cef_support_available = KeyManager.IsChromiumProductFreePlusLibAllowed();
                // Two license checks run. The message names the outdated component if Chromium
                // support is missing, and the CAD license only when that first check passed.
                bool central_license_supports_CADSoftware = KeyManager.IsCadSoftwareAuthorized(getCommercialModule(), KeyManager.GetComputerRegistrationID());
                if (!cef_support_available || !central_license_supports_CADSoftware)
                {
                    string message = "";
                    if (!cef_support_available)
                    {
                        message = "An installed component is outdated.\r\nPlease run 'SolriTia_SetupAll.exe' to update. If you're not root of your computer try to run with elevated admin privileges. Continue?";
                    }
                    else if (!central_license_supports_CADSoftware)
                    {
                        message = "Your central license is not valid for the CAD software '" + getCalDescriptionByEnum(getCommercialModule()) +
                            ".'\r\n" +
                            "If you do not want to purchase another license for this software, you can continue using your Freemium license.\r\n\r\n\r\n" +
                            "Do you want to continue?";
                    }
                    if (System.Windows.MessageBox.Show(message, "SolriTia", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        // On OK, the purchase page opens only when just the central license
                        // failed. In both cases the latest setup is downloaded, the window closes
                        // and return skips the page render.
                        if (cef_support_available && !central_license_supports_CADSoftware)
                        {
                            ProcessStartInfo s4 = new ProcessStartInfo()
                            {
                                FileName = "explorer.exe",
                                UseShellExecute = true,
                                Arguments = KeyManager.GetSolriTiaPurchaseUrl()
                            };
                            Process.Start(s4);
                        }
                        UpdateManager m = new UpdateManager();
                        m.DownloadAndInstallLatestSetup();
                        Close();
                        return;
                    }
                }
                // Reached when both checks pass or the user picks Cancel; the library page is then
                // rendered as usual.
                renderItemPage(s.SupplierGUID, s.SelectedItemGUID);
            });
            break;
          case ActionInformation.Actions.CheckLibraryVersion: // ObjectForScripting.requestLibraryVersionCheck and
          case ActionInformation.Actions.CheckSoftwareVersion: // requestSoftwareVersionCheck: the answer for their poll
            // UpdateManager compares the versions itself and answers through the scripting object,
            // and the message goes along to it unchanged.
            UpdateManager.CheckVersion(_objectForScripting, s._solritiadataset, info);
            break;
          case ActionInformation.Actions.UpdateSoftware:
            UpdateManager m2 = new UpdateManager();
            // The window closes right after the setup download and install call returns.
            m2.DownloadAndInstallLatestSetup();
            Close();
            break;
          case ActionInformation.Actions.OpenOpenCADExpress:
            {
              // An unknown supplier GUID ends the action without any message.
              Supplier supplier = s._solritiadataset.Suppliers.FindByGUID(info.Data);
              if(supplier == null)
                break;
              Task.Run(() =>
              {
                  KeyManager km = new KeyManager();
                  // The check runs on a worker thread. On a mismatch it only writes a log line and
                  // starts nothing.
                  if(!km.ComparePassword(supplier.Licensor))
                  {
                      Thread.Sleep(2171);
                      KeyManager.WriteLog("Can not find GUID. Check SupplierGuid in your configuration file.");
                      return;
                  }
                  try
                  {
                      // Start failures, such as a missing program, are logged and not shown to the
                      // user.
                      System.Diagnostics.Process.Start(GetConfigElement(supplier.Path), ConfigHelper.GenerateArgs(supplier.SupplierGUID, s.SelectedItemGUID));
                  }
                  catch(Exception exp)
                  {
                      CommonHelpers.WriteLogLine(exp.Message, true, "", false);
                  }
              });
            }
            break;
          case ActionInformation.Actions.RestartUI:
            try
            {
              // When no CAD host is present the window closes first, and OnRestartUI is still
              // raised afterwards with the message's arguments. Exceptions in either step are
              // caught with no log.
              if (CadSoftware == ConstsAndEnums.CADSoftware.NotValid)
              {
                Close();
              }

              if (OnRestartUI != null)
                OnRestartUI(this, info.RestartUIEventArgs);
            }
            catch (Exception ex)
            {
            }
            break;
          case ActionInformation.Actions.UpdateLibrary:
            {
              string supplierGUID = info.Data;
              string supplierName = s._supplierdataset.Supplier.FindByGUID(supplierGUID).Name;
              // Library updates run only with local storage; with centralized storage the user
              // just sees a notice.
              if (!UseCentralizedDataStorage)
              {
                // In standalone mode, a BuildUp-enabled supplier's update is handed to
                // CalneNor.exe next to the assembly, and this process is killed. If that program
                // is missing, the normal update below runs instead.
                if (CadSoftware == ConstsAndEnums.CADSoftware.NotValid && UpdateManager.IsBuildUpEnabledSupplier(supplierGUID))
                {
                  string postinstallerPath = VeldeVo.FileHelpers.PathCombine(AssemblyDirectory, "CalneNor.exe");
                  if (File.Exists(postinstallerPath))
                  {
                    Process.Start(postinstallerPath, "/updatesupplier /restartstandalone " + supplierGUID);
                    Process.GetCurrentProcess().Kill();
                    break;
                  }
                }

                UpdateManager m3 = new UpdateManager();
                m3.runFrom = CadSoftware;
                // For a standard library, a false result from the update returns at once and
                // leaves the window open with no restart. A custom library closes the window first
                // and then updates.
                if (s._isCustomLibrary == false)
                {
                  if (m3.UpdateSupplierDatabase(supplierGUID, supplierName, false, false) == false)
                    return;
                }
                else
                {
                  Close();
                  m3.UpdateMyLibSupplierDatabase(supplierGUID);
                }
                // The restart depends on the host. Standalone restarts the whole application
                // through WinForms. Solid Edge closes and passes only the supplier name. Other
                // hosts pass both name and GUID.
                switch (CadSoftware)
                {
                  case ConstsAndEnums.CADSoftware.NotValid:
                    {
                      System.Windows.Forms.Application.Restart();
                    }
                    break;
                  case ConstsAndEnums.CADSoftware.SolidEdge:
                    {
                      Close();
                      if (OnRestartUI != null)
                        OnRestartUI(this, new RestartUIEventArgs() { SupplierName = supplierName });
                    }
                    break;
                  default:
                    {
                      Close();
                      if (OnRestartUI != null)
                        OnRestartUI(this, new RestartUIEventArgs() { SupplierName = supplierName, SupplierGUID = supplierGUID });
                    }
                    break;
                }
              }
              else
              {
                System.Windows.MessageBox.Show("While connected to centralized data storage you do not have the privileges to update libraries.", "SolriTia", MessageBoxButton.OK);
              }
            }
            break;
          case ActionInformation.Actions.ChangeLibrarySettings:
            {
              LibrarySettingsData newLibSettings = info.LibrarySettingsData;

              // The supplier's Languages list is split on commas, trimmed and lowercased: " DE,
              // en" gives "de" and "en". The selected value is compared as given, so an uppercase
              // selection never matches this list.
              List<string> suppliesLocalizations = s._solritiadataset.Suppliers.FindByGUID(s.SupplierGUID).Languages.Split(',').Select(l => l.Trim().ToLower()).ToList();
              List<string> machineLocalizations = newLibSettings.localization.available.ToList();
              //check the new resulting _selectedlocalization:
              if (suppliesLocalizations.Contains(newLibSettings.localization.selected))
              {
                _selectedlocalization = newLibSettings.localization.selected;
              }
              else if (machineLocalizations.Contains(newLibSettings.localization.selected))
              {
                _selectedlocalization = newLibSettings.localization.selected;
              }

              ElreRia.LibrarySettings.LibrariesRow librow = _librarysettingsdataset.Libraries.FindBySupplierGUID(s.SupplierGUID);
              // A missing library row is created with the localization and two zero values; the
              // whole settings dataset is then written to _librarysettingspath.
              if (librow == null)
                librow = _librarysettingsdataset.Libraries.AddLibrariesRow(s.SupplierGUID, _selectedlocalization, 0, 0);
              else
                librow.Localization = _selectedlocalization;

              _librarysettingsdataset.WriteXml(_librarysettingspath);
            }
            break;
          case ActionInformation.Actions.ChangeSoftwareSettings:
            {
              SoftwareSettingsData softwareSettings = info.SoftwareSettingsData;

              // Singles[0] is the single settings row, and every setting is written into it.
              _usersettings.Singles[0].ReOpenUIAfterInsert = softwareSettings.reopenAfterInsertion.selected;
              _usersettings.Singles[0].UseProxy = softwareSettings.useProxy.selected;

              // An empty address clears the proxy. Any other value is parsed as a URI and given
              // the chosen port.
              if (softwareSettings.proxyAddress.selected == "")
              {
                _usersettings.Singles[0].ProxyServerAndPort = "";
              }
              else
              {
                try
                {
                  UriBuilder uribuilder = new UriBuilder(new Uri(softwareSettings.proxyAddress.selected));
                  uribuilder.Port = softwareSettings.proxyPort.selected;
                  _usersettings.Singles[0].ProxyServerAndPort = uribuilder.Uri.AbsoluteUri;
                }
                catch (Exception ex)
                {
                  CommonHelpers.WriteLogLine(ex.Message, true, "", false);
                  if (softwareSettings.proxyAddress.selected.Length > 1 
                    && !softwareSettings.proxyAddress.selected.StartsWith("http://")
                    && !softwareSettings.proxyAddress.selected.StartsWith("https://"))
                  {
                    try
                    {
                      UriBuilder uribuilder = new UriBuilder(new Uri("https://" + softwareSettings.proxyAddress.selected));
                      uribuilder.Port = softwareSettings.proxyPort.selected;
                      _usersettings.Singles[0].ProxyServerAndPort = uribuilder.Uri.AbsoluteUri;
                    }
                    catch (Exception ex2)
                    {
                      CommonHelpers.WriteLogLine(ex2.Message, true, "", false);
                      _usersettings.Singles[0].ProxyServerAndPort = "";
                    }
                  }
                  else
                  {
                    _usersettings.Singles[0].ProxyServerAndPort = "";
                  }
                }
              }

              _usersettings.Singles[0].ProxyUsername = softwareSettings.proxyUsername.selected;
              _usersettings.Singles[0].ProxyPassword = softwareSettings.proxyPassword.selected;

              // The settings are saved before _reopenUI changes, so the running session and the
              // saved file agree.
              writeUserSettings();

              _reopenUI = softwareSettings.reopenAfterInsertion.selected;
            }
            break;
          case ActionInformation.Actions.Unhide:
            this.Visibility = System.Windows.Visibility.Visible;
            // Listeners get true to signal that the window was shown.
            if (OnShow != null)
              OnShow(this, true);
            break;
          case ActionInformation.Actions.set_Qs_focus: // 002 after an insert that reopens the window: hidden for the insert, shown again with the focus
            Show();
            // Show alone may leave the window behind another; these native calls on WindowHandle
            // bring it to the front and give it focus.
            SetForegroundWindow(WindowHandle);
            SetFocus(WindowHandle);
            break;
          case ActionInformation.Actions.ShowSolriTiaLicense:
            string infoAboutText = SolriTiaVersion.GetVersionString();
            AboutBox box = new AboutBox(infoAboutText);
            // ShowDialog blocks until the box closes, so this tick and any further queued messages
            // wait for it.
            box.ShowDialog();
            break;
          case ActionInformation.Actions.CallCADExtension:
            {
              string requestGUID = info.Data;
              // Requests are found by the GUID carried in Data; an unknown GUID is ignored. The
              // event handler gets the stored call data, and the result comes back through
              // UpdateExtensionCallData.
              if (ThreadMessageHandler.ExtensionCallDatas.ContainsKey(requestGUID))
              {
                ExtensionCallData eventContent = ThreadMessageHandler.ExtensionCallDatas[requestGUID];
                if (_onCADExtensionRequested != null)
                  _onCADExtensionRequested(this, new CADRequestEventArgs() { RequestGUID = requestGUID, Data = eventContent });
              }
            } break;
          case ActionInformation.Actions.DownloadAttachment:
            {
              // The page is told of the finished download by attachment GUID only after
              // downloadAttachmentFiles returns.
              downloadAttachmentFiles(info.Alternative);
              _objectForScripting.attachmentDownloadFinished(info.Alternative.AttachmentGUID);
            }
            break;
          case ActionInformation.Actions.ActivateConfiguratorBrowser:
            {
              string configurableGUIName = info.Data; // is the GUI to use for the configurator
              string configurableItemGuid = info.Data2; // is the itemguid to be configurated
              activateConfiguratorBrowser(configurableGUIName, configurableItemGuid);
            }
            break;
          case ActionInformation.Actions.HideConfiguratorBrowsers:
            // Data passes to hideConfiguratorBrowsers unchanged.
            hideConfiguratorBrowsers(info.Data);
            break;
          case ActionInformation.Actions.OpenSavedConfiguration: // a SavedConfiguration tile (owner "savedconfigurations": the main supplier's window)
            {
              string configurationItemGUID;
              // Data is the path of a saved configuration file. Its GUID goes to
              // loadUserConfiguration, and a null item GUID means no page is rendered.
              using (StreamReader reader = new StreamReader(info.Data))
                configurationItemGUID = _objectForScripting.loadUserConfiguration(UserConfiguration.Deserialize(reader).GUID);
              if (configurationItemGUID != null)
                renderItemPage(s.SupplierGUID, configurationItemGUID);
            }
            break;
          default:
            break;
        }
      }
      else
      {
        // processWasActive holds whether FreeCAD was running at the previous empty-queue tick. The
        // refresh runs only on the first tick after the process exits, because the flag turns
        // false right after.
        if (processWasActive == true && FreeCADHelper.process != null && FreeCADHelper.process.HasExited == true)
        {
          // refresh all selected items
          foreach(SupplierWindow tmp in _suppliersWindows)
          {
            // Every supplier window redraws its selected item, so results produced by the external
            // process show up.
            setSelectedItem(tmp.SupplierGUID, tmp.SelectedItemGUID, false, false, "", "", false, false);
          }
          wb_documents.ExecuteScriptAsync("updateItemPage();");
          DMDNotInitialized = false;
        }
        processWasActive = (FreeCADHelper.process != null && FreeCADHelper.process.HasExited == false);
      }
    }

    /// <summary>
    /// Records a CAD extension request's outcome on the shared entry for its GUID. TryGetValue
    /// leaves e null for an unknown GUID, so that call changes nothing.
    /// </summary>
    public static void UpdateExtensionCallData(string requestGUID, bool finished, string result)
    {
      ExtensionCallData e = null;
      ThreadMessageHandler.ExtensionCallDatas.TryGetValue(requestGUID, out e);
      if (e != null)
      {
        e.HasFinished = finished;
        e.ResultValue = result;
      }
    }

    private void wb_ConsoleMessage(object sender, CefSharp.ConsoleMessageEventArgs e)
    {
      // Each browser console message opens its own modal box.
      System.Windows.MessageBox.Show("Console message: " + e.Message);
    }

    /// <summary>
    /// Lets a WinForms form own this WPF window through its native handle; the overload below is
    /// the reverse direction.
    /// </summary>
    public static void setOwner(System.Windows.Forms.Form ownerForm, System.Windows.Window window)
    {
      var windowInterop = new WindowInteropHelper(window);
      windowInterop.Owner = ownerForm.Handle;
    }

    public static void setOwner(System.Windows.Window ownerwindow, System.Windows.Forms.Form childForm)
    {
      var windowInterop = new WindowInteropHelper(ownerwindow);
      // Makes the WinForms form a native child of the WPF window, passing both handles as 32-bit
      // integers.
      SetParent(childForm.Handle.ToInt32(), windowInterop.Handle.ToInt32());
    }

    /// <summary>
    /// An empty group includes every item. An item with no group bindings shows in every group. An
    /// item with bindings shows only if one of them is the selected group.
    /// </summary>
    private bool includeItem(string selectedgroup, string itemguid, Dictionary<string, Dictionary<string, SupplierDataset.GroupBindingsRow>> allgroupbindings)
    {
      if (selectedgroup == "")
        return true;

      if (allgroupbindings.ContainsKey(itemguid))
      {
        if (allgroupbindings[itemguid].ContainsKey(selectedgroup))
          return true;
        else return false;
      }
      else return true;
    }

    public static string getLocalization()
    {
      return _selectedlocalization;
    }
    public static string getLocalizedText(string nativeword)
    {
      // With no localization selected, or a null word, the input comes back unchanged.
      if (_selectedlocalization == "" || nativeword == null)
      {
        return nativeword;
      }
      string natWord = nativeword;
      string front = "";
      string back = "";
      // Surrounding whitespace is split off and kept. Example: "  Length " gives front "  ",
      // lookup word "Length" and back " ". A translation T then returns "  T ".
      string natWordTrimmed = nativeword.TrimStart();
      if (natWordTrimmed != nativeword)
        front = nativeword.Substring(0, nativeword.Length - natWordTrimmed.Length);
      natWord = natWordTrimmed.TrimEnd();
      if (natWord != natWordTrimmed)
        back = natWordTrimmed.Substring(natWord.Length);

      if (front != "" || back != "")
      {
        if (_languagedictionary.ContainsKey(natWord) && _languagedictionary[natWord].ContainsKey(_selectedlocalization))
        {
          return front + _languagedictionary[natWord][_selectedlocalization] + back;
        }
      }

      // When the trimmed lookup finds nothing, the untrimmed text is tried as a key; failing that,
      // the word comes back unchanged.
      if (_languagedictionary.ContainsKey(nativeword) && _languagedictionary[nativeword].ContainsKey(_selectedlocalization))
      {
        return _languagedictionary[nativeword][_selectedlocalization];
      }
      return nativeword;
    }

    public static Dictionary<string, string> getLocalizedTranslations()
    {
      // Returns null rather than an empty dictionary when no localization is selected. Otherwise
      // only words that have a translation into that language are included.
      if (string.IsNullOrEmpty(_selectedlocalization))
        return null;
      var dict = new Dictionary<string, string>();

      foreach (var pair in _languagedictionary)
      {
        if (pair.Value.ContainsKey(_selectedlocalization))
        {
          dict.Add(pair.Key, pair.Value[_selectedlocalization]);
        }
      }
      return dict;
    }

    private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Get the image from the sender object.
      var image = sender as System.Windows.Controls.Image;

      if (image != null)
      {
        var position = e.GetPosition(image);
        // The start point is kept in screen coordinates, so later moves are measured from a fixed
        // origin while the window itself resizes.
        startPosition = image.PointToScreen(new Point(position.X, position.Y));

        startSize = new Size(Width, Height);
        isResizing = true;
        // Capturing the mouse keeps move and up events coming to the image after the pointer
        // leaves it.
        image.CaptureMouse();
      }
    }

    private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var image = sender as System.Windows.Controls.Image;

      if (image != null)
      {
        isResizing = false;
        image.ReleaseMouseCapture();
      }
    }

    private void Image_MouseMove(object sender, MouseEventArgs e)
    {
      if (isResizing)
      {
        var image = sender as System.Windows.Controls.Image;

        if (image != null)
        {
          image.CaptureMouse();

          var position = e.GetPosition(image);
          var mp = image.PointToScreen(new Point(position.X, position.Y));

          // The new size is the start size plus the pointer's screen offset. Each side changes
          // only above its limit: width over 320 and height over 460. Example: a start width of
          // 400 dragged 100 to the left gives 300, so the width stays where it was.
          var xDelta = mp.X - startPosition.X;
          var yDelta = mp.Y - startPosition.Y;

          if (startSize.Width + xDelta > 320)
          {
            Width = startSize.Width + xDelta;
          }
          if (startSize.Height + yDelta > 460)
          {
            Height = startSize.Height + yDelta;
          }
        }
      }
    }

    private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // During a resize the border ignores the press, so the drag does not fight the resize.
      if (isResizing == true)
        return;
      // Marking the event handled stops it from bubbling up before DragMove starts the window
      // drag.
      e.Handled = true;
      DragMove();
    }

    private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // The wait cursor shows while Close runs; Quit is set before closing.
      Cursor = Cursors.Wait;
      Quit = true;
      Close();
    }

    public void callbackmethod(IAsyncResult result)
    {
    }

    private void Window_MouseEnter(object sender, MouseEventArgs e)
    {
      RemoveWindowTransparency();
    }

    public void RemoveWindowTransparency()
    {
      // Does nothing unless opacity-on-mouse-leave is enabled; otherwise the window goes back to
      // full opacity.
      if (!enableWindowOpacityOnMouseLeave)
        return;

      allowWindowOpacity = true;
      this.Opacity = 1;
    }

    // The licensed module is the CAD program this window runs in.
    private ConstsAndEnums.CADSoftware getCommercialModule()
    {
      return CadSoftware;
    }

    private string getCalDescriptionByEnum(ConstsAndEnums.CADSoftware module)
    {
      // The enum name itself serves as the description shown in the license message.
      return module.ToString();
    }

    // The program a supplier's configuration names, with environment variables expanded.
    private string GetConfigElement(string path)
    {
      // A null path is treated as empty. Variables such as %ProgramFiles% are replaced with their
      // values from the environment.
      return Environment.ExpandEnvironmentVariables(path ?? "");
    }
  }
}
