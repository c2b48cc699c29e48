/*
 * Event arguments pairing a request GUID with the ExtensionCallData to pass.
 */
using System;

namespace ElreRia
{
    public class CADRequestEventArgs : EventArgs
    {
        public string RequestGUID { get; set; }
        public ExtensionCallData Data { get; set; }
    }
}
