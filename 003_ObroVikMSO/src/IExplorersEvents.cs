/*
 * Declares the sink for an Outlook Explorers collection; its one event passes each newly opened
 * Explorer, which can then be connected to the Explorer sinks.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Explorers event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("00063078-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExplorersEvents {
        [DispId(61441)]
        void NewExplorer(object explorer);
    }
}
