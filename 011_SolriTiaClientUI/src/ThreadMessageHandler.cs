using ElreRia;
using System.Collections.Generic;
using System.Linq;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Process-wide static state shared between the CAD side and the dll. Every caller sees and
    /// changes the same queue, list and dictionary.
    /// </summary>
    public class ThreadMessageHandler
    {
        /// <summary>
        /// Used to send extension data to dll correctly. Data can be split and rejoined together because of the message passing mechanism.
        /// </summary>
        public static Queue<ActionInformation> MessageQueue = new Queue<ActionInformation>();

        /// <summary>
        /// Return values from CAD to dll
        /// </summary>
        public static List<ActionReturnValue> ActionReturnValues = new List<ActionReturnValue>();

        /// <summary>
        /// Keyed by string. Dictionary.Add throws on a duplicate key, but the indexer replaces the
        /// existing entry.
        /// </summary>
        public static Dictionary<string, ExtensionCallData> ExtensionCallDatas = new Dictionary<string, ExtensionCallData>();
    }
}
