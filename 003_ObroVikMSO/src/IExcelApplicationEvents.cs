/*
 * Declares the dispatch-only interface that an Excel Application connection point calls back into,
 * so a managed sink that implements it receives application-wide workbook, sheet, window, XML
 * import/export and calculation notifications. Each method is matched to its incoming event by its
 * DispId, not by name or position, so the DispIds must stay as they are even if methods are
 * renamed or reordered. Handlers with a ref bool cancel parameter can set it to true to stop the
 * pending action; the [In, Out] marshaling carries that value back to Excel. Excel objects arrive
 * as object, and the handler casts them to the interop types.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Excel.Application event sink.
    /// </summary>
    [ComImport, Guid("00024413-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(false)]
    public interface IExcelApplicationEvents {
        /// <summary>
        /// The new workbook arrives as a COM interface reference wrapped in a runtime callable
        /// wrapper; cast it to the interop Workbook type to use it.
        /// </summary>
        [DispId(1565)]
        [PreserveSig]
        void NewWorkbook(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook);
        
        /// <summary>
        /// Raised for a sheet in any open workbook, so the sheet argument tells which one; range is
        /// the new selection.
        /// </summary>
        [DispId(1558)]
        [PreserveSig]
        void SheetSelectionChange(
            [In, MarshalAs(UnmanagedType.Interface)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object range);
        
        /// <summary>
        /// Setting cancel to true suppresses Excel's default double-click action, such as editing
        /// the cell in place.
        /// </summary>
        [DispId(1559)]
        [PreserveSig]
        void SheetBeforeDoubleClick(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object range,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// Setting cancel to true suppresses the built-in context menu.
        /// </summary>
        [DispId(1560)]
        [PreserveSig]
        void SheetBeforeRightClick(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object range,
            [In, Out] ref bool cancel);
        
        [DispId(1561)]
        [PreserveSig]
        void SheetActivate(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet);
        
        [DispId(1562)]
        [PreserveSig]
        void SheetDeactivate(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet);
        
        /// <summary>
        /// Fires once for each sheet that recalculates; AfterCalculate instead fires once, after
        /// all pending calculation has finished.
        /// </summary>
        [DispId(1563)]
        [PreserveSig]
        void SheetCalculate(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet);
        
        /// <summary>
        /// range covers the cells that were edited; recalculated formula results do not raise this
        /// event.
        /// </summary>
        [DispId(1564)]
        [PreserveSig]
        void SheetChange(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object range);
        
        /// <summary>
        /// Fires only for workbooks opened after the sink is connected, so workbooks that are
        /// already open produce no event.
        /// </summary>
        [DispId(1567)]
        [PreserveSig]
        void WorkbookOpen(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook);
        
        [DispId(1568)]
        [PreserveSig]
        void WorkbookActivate(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook);
        
        [DispId(1569)]
        [PreserveSig]
        void WorkbookDeactivate(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook);
        
        /// <summary>
        /// Setting cancel to true keeps the workbook open.
        /// </summary>
        [DispId(1570)]
        [PreserveSig]
        void WorkbookBeforeClose(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// saveAsUI is true when Excel is about to show the Save As dialog; setting cancel to true
        /// stops the save.
        /// </summary>
        [DispId(1571)]
        [PreserveSig]
        void WorkbookBeforeSave(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In] bool saveAsUI,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// Setting cancel to true stops the print job.
        /// </summary>
        [DispId(1572)]
        [PreserveSig]
        void WorkbookBeforePrint(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// sheet is the sheet that has just been added to workbook.
        /// </summary>
        [DispId(1573)]
        [PreserveSig]
        void WorkbookNewSheet(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object sheet);
        
        [DispId(1574)]
        [PreserveSig]
        void WorkbookAddinInstall(
            [In, MarshalAs( UnmanagedType.Interface)] object workbook);
        
        [DispId(1575)]
        [PreserveSig]
        void WorkbookAddinUninstall(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook);
        
        /// <summary>
        /// Window events pass both the workbook and the window, because one workbook can be shown
        /// in several windows.
        /// </summary>
        [DispId(1554)]
        [PreserveSig]
        void WindowResize(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object window);		

        [DispId(1556)]
        [PreserveSig]
        void WindowActivate(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object window);		

        [DispId(1557)]
        [PreserveSig]
        void WindowDeactivate(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object window);		

        /// <summary>
        /// hyperlink is the Hyperlink object that was followed on sheet.
        /// </summary>
        [DispId(1854)]
        [PreserveSig]
        void SheetFollowHyperlink(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object hyperlink);
        
        /// <summary>
        /// target is the pivot table that was updated.
        /// </summary>
        [DispId(2157)]
        [PreserveSig]
        void SheetPivotTableUpdate(
            [In, MarshalAs(UnmanagedType.IDispatch)] object sheet,
            [In, MarshalAs(UnmanagedType.Interface)] object target);
        
        [DispId(2160)]
        [PreserveSig]
        void WorkbookPivotTableCloseConnection(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object target);
        
        [DispId(2161)]
        [PreserveSig]
        void WorkbookPivotTableOpenConnection(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object target);
        
        /// <summary>
        /// The sync event type arrives as an enum value; OBDELIXSyncEventType must keep the same
        /// underlying numbering as the values sent.
        /// </summary>
        [DispId(2289)]
        [PreserveSig]
        void WorkbookSync(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In] OBDELIXSyncEventType syncEventType);
        
        /// <summary>
        /// url is the source of the XML data, and isRefresh is true when an existing map is
        /// refreshed rather than newly imported; setting cancel to true aborts the import.
        /// </summary>
        [DispId(2290)]
        [PreserveSig]
        void WorkbookBeforeXmlImport(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object map,
            [In, MarshalAs(UnmanagedType.BStr)] string url,
            [In] bool isRefresh,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// result arrives as an integer and is read as ADXxlXmlImportResult, so that enum's
        /// numbering must match the values sent.
        /// </summary>
        [DispId(2291)]
        [PreserveSig]
        void WorkbookAfterXmlImport(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object map,
            [In] bool isRefresh,
            [In] ADXxlXmlImportResult result);
        
        /// <summary>
        /// url is the export destination; setting cancel to true aborts the export.
        /// </summary>
        [DispId(2292)]
        [PreserveSig]
        void WorkbookBeforeXmlExport(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object map,
            [In, MarshalAs(UnmanagedType.BStr)] string url,
            [In, Out] ref bool cancel);
        
        /// <summary>
        /// result is marshaled as an ADXxlXmlExportResult value, and its numbering must match the
        /// values sent.
        /// </summary>
        [DispId(2293)]
        [PreserveSig]
        void WorkbookAfterXmlExport(                                      
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.Interface)] object map,
            [In, MarshalAs(UnmanagedType.BStr)] string url,
            [In] ADXxlXmlExportResult result);
        
        /// <summary>
        /// description and sheet arrive as BSTR strings; success reports whether the rowset
        /// operation completed.
        /// </summary>
        [DispId(2611)]
        [PreserveSig]
        void WorkbookRowsetComplete(
            [In, MarshalAs(UnmanagedType.Interface)] object workbook,
            [In, MarshalAs(UnmanagedType.BStr)] string description,
            [In, MarshalAs(UnmanagedType.BStr)] string sheet,
            [In] bool success);
        
        /// <summary>
        /// Takes no arguments because it marks the end of all pending calculation, not the
        /// calculation of one sheet.
        /// </summary>
        [DispId(2612)]
        [PreserveSig]
        void AfterCalculate();
    }
}
