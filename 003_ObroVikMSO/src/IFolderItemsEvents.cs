/*
 * Declares the sink for an Outlook Items collection. ItemAdd and ItemChange pass the affected
 * item, but ItemRemove passes nothing, so the event alone cannot tell which item was removed.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Items event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("00063077-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFolderItemsEvents {
        [DispId(61441)]
        void ItemAdd(object item);

        [DispId(61442)]
        void ItemChange(object item);

        [DispId(61443)]
        void ItemRemove();
    }
}
