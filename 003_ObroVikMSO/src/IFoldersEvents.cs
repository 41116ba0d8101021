/*
 * Declares the sink for an Outlook Folders collection. FolderAdd and FolderChange pass the
 * affected folder, but FolderRemove passes nothing, so the event alone cannot tell which folder
 * went away.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Folders event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("00063076-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFoldersEvents {
        [DispId(61441)]
        void FolderAdd(object folder);

        [DispId(61442)]
        void FolderChange(object folder);

        [DispId(61443)]
        void FolderRemove();
    }
}
