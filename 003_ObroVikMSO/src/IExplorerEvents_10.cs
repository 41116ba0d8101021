/*
 * Declares an extended Outlook Explorer sink that repeats the eight base events with the same
 * DispIds. It adds maximize, minimize, move and resize notifications for the window, and copy, cut
 * and paste notifications for items. Each added event takes a cancel flag that lets the handler
 * veto the action.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Explorer event sink.
    /// Explorer_10
    /// </summary>
    [ComImport, ComVisible(false), Guid("0006300F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExplorerEvents_10 {
        [DispId(61441)]
        int Activate();

        [DispId(61442)]
        int FolderSwitch();

        [DispId(61443)]
        int BeforeFolderSwitch(object newFolder, ref bool cancel);

        [DispId(61444)]
        int ViewSwitch();

        [DispId(61445)]
        int BeforeViewSwitch(object newView, ref bool cancel);

        [DispId(61446)]
        int Deactivate();

        [DispId(61447)]
        int SelectionChange();

        [DispId(61448)]
        int Close();

        /// <summary>
        /// Setting cancel to true keeps the window in its current state.
        /// </summary>
        [DispId(64017)]
        int BeforeMaximize(ref bool cancel);

        [DispId(64018)]
        int BeforeMinimize(ref bool cancel);

        [DispId(64019)]
        int BeforeMove(ref bool cancel);

        [DispId(64020)]
        int BeforeSize(ref bool cancel);

        [DispId(64014)]
        void BeforeItemCopy(ref bool cancel);

        [DispId(64015)]
        void BeforeItemCut(ref bool cancel);

        /// <summary>
        /// clipboardContent is the data being pasted and folder is the paste destination; setting
        /// cancel to true blocks the paste.
        /// </summary>
        [DispId(64016)]
        void BeforeItemPaste(object clipboardContent, object folder, ref bool cancel);
    }
}
