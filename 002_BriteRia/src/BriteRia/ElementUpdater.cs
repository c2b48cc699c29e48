using System;
using Autodesk.Revit.DB;

namespace BriteRia
{
    /// <summary>
    /// The add-in's updater for family instances (registered at startup, unregistered at shutdown); its id
    /// is the same for every instance made with the same add-in id.
    /// </summary>
    public class ElementUpdater : IUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("{5C4E1B0A-7D2F-4E8B-9A61-3F0D2C8B7E14}");

        private readonly UpdaterId _updaterId;

        public ElementUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }
    }
}
