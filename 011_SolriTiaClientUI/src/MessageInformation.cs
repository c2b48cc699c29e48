using ElreRia;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// An action taken off ThreadMessageHandler.MessageQueue, together with the supplier window it was
    /// queued for: the bridges queue their actions under that window's InstanceGUID (OwnerWindowGUID).
    /// SupplierGUID and SelectItemGUID stay null when no such window is open.
    /// </summary>
    public class MessageInformation : ActionInformation
    {
        public string SupplierGUID;
        public string SelectItemGUID;

        public MessageInformation(ActionInformation ai)
        {
            OwnerWindowGUID = ai.OwnerWindowGUID;
            Action = ai.Action;
            Data = ai.Data;
            Data2 = ai.Data2;
            Data3 = ai.Data3;
            DataDict = ai.DataDict;
            Alternative = ai.Alternative;
            LibrarySettingsData = ai.LibrarySettingsData;
            SoftwareSettingsData = ai.SoftwareSettingsData;
            InsertRequestEventArgs = ai.InsertRequestEventArgs;
            CADRequestEventArgs = ai.CADRequestEventArgs;
            RestartUIEventArgs = ai.RestartUIEventArgs;

            SupplierWindow w = MainWindow.GetAllSuppliersWindows().Find(p => p.InstanceGUID == ai.OwnerWindowGUID);
            if (w != null)
            {
                SupplierGUID = w.SupplierGUID;
                SelectItemGUID = w.SelectedItemGUID;
            }
        }
    }
}
