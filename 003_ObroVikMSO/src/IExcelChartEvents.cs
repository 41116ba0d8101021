/*
 * Declares the dispatch-only sink for events raised by a single Excel Chart: activation, resizing,
 * mouse input, dragging, selection, series edits and recalculation. Each method is bound to its
 * event by DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    /// <summary>
    /// Microsoft.Office.Interop.Excel.Chart event sink.
    /// </summary>
    [ComImport, ComVisible(false), Guid("0002440F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExcelChartEvents {
        [DispId(304)]
        void Activate();
        
        [DispId(1530)]
        void Deactivate();
        
        [DispId(256)]
        void Resize();
        
        /// <summary>
        /// button and shift are bit flags for the pressed mouse buttons and modifier keys; x and y
        /// give the pointer position.
        /// </summary>
        [DispId(1531)]
        void MouseDown(
            int button,
            int shift,
            int x,
            int y);
        
        [DispId(1532)]
        void MouseUp(
            int button,
            int shift,
            int x,
            int y);
        
        [DispId(1533)]
        void MouseMove(
            int button,
            int shift,
            int x,
            int y);
        
        [DispId(1534)]
        void BeforeRightClick(
            ref bool cancel);
        
        [DispId(1535)]
        void DragPlot();
        
        [DispId(1536)]
        void DragOver();
        
        /// <summary>
        /// elementID identifies the chart element that was clicked, and the meaning of arg1 and
        /// arg2 depends on that element; setting cancel to true suppresses the default action.
        /// </summary>
        [DispId(1537)]
        void BeforeDoubleClick(
            int elementID,
            int arg1,
            int arg2,
            ref bool cancel);
        
        [DispId(235)]
        void Select(
            int elementID,
            int arg1,
            int arg2);
        
        /// <summary>
        /// seriesIndex and pointIndex identify the data point whose value was changed.
        /// </summary>
        [DispId(1538)]
        void SeriesChange(
            int seriesIndex,
            int pointIndex);
        
        [DispId(279)]
        void Calculate();
    }
}
