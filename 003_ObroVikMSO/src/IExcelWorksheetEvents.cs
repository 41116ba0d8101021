/*
 * Declares the dispatch-only sink for events of a single Excel Worksheet. Because the sheet itself
 * is the source, the events carry no sheet argument. Target parameters are plain objects that use
 * default VARIANT marshaling.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Excel.Worksheet event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("00024411-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExcelWorksheetEvents {
        [DispId(1543)]
        void SelectionChange(
            object target);
        
        /// <summary>
        /// Setting cancel to true suppresses Excel's built-in double-click action on target.
        /// </summary>
        [DispId(1537)]
        void BeforeDoubleClick(
            object target,
            ref bool cancel);
        
        [DispId(1534)]
        void BeforeRightClick(
            object target,
            ref bool cancel);
        
        [DispId(304)]
        void Activate();
        
        [DispId(1530)]
        void Deactivate();
        
        [DispId(279)]
        void Calculate();
        
        [DispId(1545)]
        void Change(
            object target);
        
        [DispId(1470)]
        void FollowHyperlink(
            object target);
        
        [DispId(2156)]
        void PivotTableUpdate(
            object target);
    }
}
