/*
 * Declares the sink for an Outlook Folder's move events, raised before the folder itself or one of
 * its items is moved. In both events moveTo is the destination folder, and setting cancel to true
 * stops the move.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Outlook.Folder event sink.
    /// Folder_12
    /// </summary>
    [ComImport, Guid("000630F7-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFolderEvents12 {
        [DispId(64424)]
        [PreserveSig]
        void BeforeFolderMove(
            [In, MarshalAs(UnmanagedType.Interface)] object moveTo,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// item is the item being moved; moveTo is null when the item is being deleted permanently.
        /// </summary>
        [DispId(64425)]
        [PreserveSig]
        void BeforeItemMove(
            [In, MarshalAs(UnmanagedType.IDispatch)] object item,
            [In, MarshalAs(UnmanagedType.Interface)] object moveTo,
            [In, Out] ref bool cancel);
    }
}
