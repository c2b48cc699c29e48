/*
 * Describes a request sent to a window, named by OwnerWindowGUID, telling it which Action to
 * perform and carrying that action's input. Each constructor fills exactly one kind of input: up
 * to three strings, a dictionary, an Alternative, a settings object, or one of the event argument
 * types. It sets the three string fields to empty strings and the unrelated reference fields to
 * null. Whoever handles the request reads Action first and then the matching property. The
 * parameterless constructor sets nothing, so every property keeps its type's default.
 */
using System;
using System.Collections.Generic;

namespace ElreRia
{
    public class ActionInformation
    {
        /// <summary>
        /// Members get integer values by position, starting at 0. Adding a member anywhere but the
        /// end shifts the numbers of all later members, which matters wherever an action is stored
        /// or compared as an integer.
        /// </summary>
        public enum Actions {   SetSelectedItem, SetSelectedItemWithIndex, SetSelectedItemGUID, SetAttachmentFilter, SetAttachmentFilter2, 
                                HideLoadingMessage, HideLoadingMessage2, SetPropertyValue, SetPropertyValueWithItemIndex, RefreshUI,
                                RecomputeDMD, UpdateSavedConfigurations, OpenSavedConfiguration, RegenerateAfterFamilyEdit, RefreshSuppliers, 
                                RenderNodePage, UnselectItem, CreateAlternatives, CreateAlternativesInitial, csToPng, 
                                AnnounceDownloadCompleted, DragDropItem, OpenItem, InsertItem, InsertItemWithPropertyValues, 
                                CheckSoftwareVersion, UpdateSoftware, CheckLibraryVersion, UpdateLibrary, ChangeLibrarySettings, 
                                ChangeSoftwareSettings, RevitExtension_Insert, RevitExtension_Edit, RestartUI, Unhide, ShowSolriTiaLicense,
                                CallCADExtension, DownloadAttachment, ActivateConfiguratorBrowser, HideConfiguratorBrowsers,
                                ExecuteJSCodeInMainWindowBrowser,
                                RevitExtension_SetShemaToElements,
                                Insert, NoGraphics, BOM,
                                GroupButtonPressed, Back, ResizeBrowser, LibraryHTMLLoaded, OpenOpenCADExpress, enableBackButton, DeleteAllSavedConfigurations,
                                Restart_ButtonsAndMenu, Callback,
                                // The Revit plug-in's (002) queue of work for Idling, and its calls to the main window.
                                update_suppliers, update_fisp_info, InsertRequest, EditRequest, Modeltransfer_Request, Store_fisp,
                                set_Qs_focus, ShowToastNotification
                              }

        /// <summary>
        /// This is the plain string form, and data2 and data3 are optional. For example, new
        /// ActionInformation(guid, Actions.OpenItem, "x") leaves Data2 and Data3 as empty strings,
        /// not null, so handlers can read them without a null check.
        /// </summary>
        public ActionInformation(string ownerwindowguid, Actions action, string data = "", string data2 = "", string data3 = "")
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = data;
            Data2 = data2;
            Data3 = data3;
            DataDict = null;
            Alternative = null;
            Action = action;
        }

        /// <summary>
        /// Carries named values of any type instead of positional strings. The dictionary is stored
        /// as passed, and the string fields are set to empty.
        /// </summary>
        public ActionInformation(string ownerwindowguid, Actions action, Dictionary<string, object> dataDict)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = dataDict;
            Alternative = null;
            Action = action;
        }

        public ActionInformation(string ownerwindowguid, Actions action, Alternative alternative)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = alternative;
            Action = action;
        }

        /// <summary>
        /// Only LibrarySettingsData is set among the settings fields. SoftwareSettingsData and the
        /// event argument properties are never assigned here, so they stay null by default.
        /// </summary>
        public ActionInformation(string ownerwindowguid, Actions action, LibrarySettingsData librarySettingsData)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = null;
            LibrarySettingsData = librarySettingsData;
            Action = action;
        }

        /// <summary>
        /// Mirrors the library settings constructor for software settings. It never touches
        /// LibrarySettingsData, so that property stays null.
        /// </summary>
        public ActionInformation(string ownerwindowguid, Actions action, SoftwareSettingsData softwareSettingsData)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = null;
            SoftwareSettingsData = softwareSettingsData;
            Action = action;
        }

        /// <summary>
        /// This constructor and the next two clear LibrarySettingsData explicitly and store their
        /// event arguments in the matching property.
        /// </summary>
        public ActionInformation(string ownerwindowguid, Actions action, InsertRequestEventArgs e)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = null;
            LibrarySettingsData = null;
            InsertRequestEventArgs = e;
            Action = action;
        }

        public ActionInformation(string ownerwindowguid, Actions action, CADRequestEventArgs e)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = null;
            LibrarySettingsData = null;
            CADRequestEventArgs = e;
            Action = action;
        }

        public ActionInformation(string ownerwindowguid, Actions action, RestartUIEventArgs e)
        {
            OwnerWindowGUID = ownerwindowguid;
            Data = "";
            Data2 = "";
            Data3 = "";
            DataDict = null;
            Alternative = null;
            LibrarySettingsData = null;
            RestartUIEventArgs = e;
            Action = action;
        }

        /// <summary>
        /// All strings stay null here, unlike in the other constructors, and Action defaults to
        /// SetSelectedItem, the enum's zero value.
        /// </summary>
        public ActionInformation()
        {

        }

        public string OwnerWindowGUID { get; set; }
        public string Data { get; set; }
        public string Data2 { get; set; }
        public string Data3 { get; set; }
        public Dictionary<string, object> DataDict { get; set; }
        public Alternative Alternative { get; set; }
        public LibrarySettingsData LibrarySettingsData { get; set; }
        public SoftwareSettingsData SoftwareSettingsData { get; set; }
        public InsertRequestEventArgs InsertRequestEventArgs { get; set; }
        public CADRequestEventArgs CADRequestEventArgs { get; set; }
        public RestartUIEventArgs RestartUIEventArgs { get; set; }
        public Actions Action { get; set; }


    }
}
