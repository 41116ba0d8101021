/*
 * Lets a property grid edit an OBDELIXOlExplorerAllowedDropRegions value as a drop-down of
 * checkboxes. GetEditStyle asks the grid for a drop-down when a component instance is being
 * edited, and the grid then calls EditValue. EditValue ticks boxes from the incoming bits, waits
 * in the editor service's drop-down until the user closes it, and ORs the ticked members into the
 * returned value. The list field is reused, so every box is rewritten before each drop-down.
 */
namespace ObroVik.OL.Design
{
    using System;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using ObroVik.OL;

    /// <summary>
    /// Property-grid editor for OBDELIXOlExplorerAllowedDropRegions, with 13 checkboxes packed
    /// into a flag value. The list is built once per editor instance and reused.
    /// </summary>
    public class OBDELIXOlExplorerAllowedDropRegionsEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Fetched anew from the provider on every EditValue call before it is used.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Built once. Index i is tested against mask 1 &lt;&lt; i when ticking (index 0 with 1,
        /// index 12 with 4096) and is paired with one enum member when reading back, so the
        /// Items.Add order must stay in step with both.
        /// </summary>
        private CheckedListBox listBox = null;

        public OBDELIXOlExplorerAllowedDropRegionsEditor()
        {
            listBox = new CheckedListBox();
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Suspends redrawing while the thirteen items are added.
            listBox.BeginUpdate();
            listBox.Items.Add("TopSubpane");
            listBox.Items.Add("BottomSubpane");
            listBox.Items.Add("RightSubpane");
            listBox.Items.Add("LeftSubpane");
            listBox.Items.Add("BottomOutlookBar");
            listBox.Items.Add("BottomNavigationPane");
            listBox.Items.Add("BottomTodoBar");
            listBox.Items.Add("TopReadingPane");
            listBox.Items.Add("BottomReadingPane");
            listBox.Items.Add("LeftReadingPane");
            listBox.Items.Add("RightReadingPane");
            listBox.Items.Add("ReadingPane");
            listBox.Items.Add("FolderView");
            listBox.EndUpdate();
            listBox.Height = 290;
            listBox.Width = 170;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With a null context, instance or provider, nothing is shown and the incoming value
            // is returned as is.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // A null or incompatible value throws on this unboxing cast, and the catch
                        // below then leaves value unchanged.
                        OBDELIXOlExplorerAllowedDropRegions selectedValue = (OBDELIXOlExplorerAllowedDropRegions)value;
                        // Each box is set explicitly, which clears ticks left from the previous
                        // edit. Example: value 5 (bits 1 and 4) ticks TopSubpane and RightSubpane
                        // and unticks the other eleven.
                        listBox.SetItemCheckState(0, ((int)selectedValue & 1) == 1 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, ((int)selectedValue & 2) == 2 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, ((int)selectedValue & 4) == 4 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, ((int)selectedValue & 8) == 8 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, ((int)selectedValue & 16) == 16 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(5, ((int)selectedValue & 32) == 32 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(6, ((int)selectedValue & 64) == 64 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(7, ((int)selectedValue & 128) == 128 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(8, ((int)selectedValue & 256) == 256 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(9, ((int)selectedValue & 512) == 512 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(10, ((int)selectedValue & 1024) == 1024 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(11, ((int)selectedValue & 2048) == 2048 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(12, ((int)selectedValue & 4096) == 4096 ? CheckState.Checked : CheckState.Unchecked);
                        // Blocks until the drop-down closes, so the states read below are what the
                        // user left.
                        edSvc.DropDownControl(listBox);
                        // Rebuilding from zero keeps only ticked members. Old bits outside the
                        // thirteen items are dropped, and with nothing ticked the result is 0.
                        selectedValue = (OBDELIXOlExplorerAllowedDropRegions)0;
                        // The value round-trips only while each member carries the bit its index
                        // was tested against above. Continuing the example, unticking TopSubpane
                        // yields OBDELIXOlAllowDropInRightSubpane alone.
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomOutlookBar;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomNavigationPane;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomTodoBar;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopReadingPane;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomReadingPane;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftReadingPane;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightReadingPane;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInReadingPane;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInFolderView;
                        value = selectedValue;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported in a message box rather than passed to the grid.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            // Reached on every path, including after a caught exception.
            return value;
        }

        /// <summary>
        /// Uses the same context and instance test as EditValue, so the drop-down arrow appears
        /// only when a component is being edited; otherwise the base class picks the style.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle (context);
        }
    }
}
