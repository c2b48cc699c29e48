/*
 * Event arguments naming a supplier by name and GUID, plus a user configuration to load.
 */
using System;

namespace ElreRia
{
    public class RestartUIEventArgs : EventArgs
    {
        public string SupplierName { get; set; }
        public string SupplierGUID { get; set; }

        public string UserConfigurationToLoad { get; set; }
    }
}
