using System;
using Autodesk.Revit.DB;

namespace BriteRia
{
    /// <summary>
    /// The add-in's updater for family instances (registered at startup, unregistered at shutdown); its id
    /// is the same for every instance made with the same add-in id. The instances added while an insert is
    /// in progress join the insert's list of added elements (NewAddedElementId), which its end hands on.
    /// </summary>
    public class ElementUpdater : IUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("{5C4E1B0A-7D2F-4E8B-9A61-3F0D2C8B7E14}");

        private readonly UpdaterId _updaterId;

        public ElementUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public void Execute(UpdaterData data)
        {
            if (AbstractCommandClass._currentCommandClassInstance?._insertInProgress == null)
                return;
            foreach (ElementId id in data.GetAddedElementIds())
                ApplicationClass.NewAddedElementId(id);
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "SolriTia element updater";
        }

        public string GetAdditionalInformation()
        {
            return "Collects the family instances that an insert adds.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FreeStandingComponents;
        }
    }
}
