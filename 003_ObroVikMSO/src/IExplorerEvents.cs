/*
 * Declares the dispatch-only sink for an Outlook Explorer window. It reports activation, folder
 * and view switches, selection changes and closing. BeforeFolderSwitch and BeforeViewSwitch fire
 * first and pass the incoming folder or view with a cancel flag that can veto the switch.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Explorer event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("0006304F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExplorerEvents {
        [DispId(61441)]
        void Activate();

        [DispId(61442)]
        void FolderSwitch();

        [DispId(61443)]
        void BeforeFolderSwitch(
            object newFolder,
            ref bool cancel);

        [DispId(61444)]
        void ViewSwitch();

        [DispId(61445)]
        void BeforeViewSwitch(
            object newView,
            ref bool cancel);

        [DispId(61446)]
        void Deactivate();

        /// <summary>
        /// Carries no data, so read the Explorer's Selection to find the items.
        /// </summary>
        [DispId(61447)]
        void SelectionChange();

        [DispId(61448)]
        void Close();
    }
}
