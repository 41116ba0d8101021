/*
 * Lets a property grid edit an OBDELIXOlInspectorAllowedDropRegions value through a drop-down of
 * five checkboxes. EditValue, offered when GetEditStyle reports a drop-down, maps each box to a
 * fixed bit mask to tick it. It then blocks while the editor service shows the list and ORs the
 * members of the ticked boxes into the returned value.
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
    /// Property-grid editor for OBDELIXOlInspectorAllowedDropRegions. Unlike the other editors,
    /// list order does not follow bit order here.
    /// </summary>
    public class OBDELIXOlInspectorAllowedDropRegionsEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Reassigned from the provider on every EditValue call.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// The masks tested per index are 2, 8, 4, 1, 16 for BottomSubpane, LeftSubpane,
        /// RightSubpane, TopSubpane and InspectorRegion, so moving an item means changing its mask
        /// and its member line as well.
        /// </summary>
        private CheckedListBox listBox = null;

        public OBDELIXOlInspectorAllowedDropRegionsEditor()
        {
            listBox = new CheckedListBox();
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listBox.BeginUpdate();
            listBox.Items.Add("BottomSubpane");
            listBox.Items.Add("LeftSubpane");
            listBox.Items.Add("RightSubpane");
            listBox.Items.Add("TopSubpane");
            listBox.Items.Add("InspectorRegion");
            listBox.EndUpdate();
            listBox.Height = 290;
            listBox.Width = 170;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        OBDELIXOlInspectorAllowedDropRegions selectedValue = (OBDELIXOlInspectorAllowedDropRegions)value;
                        // Example: value 9 (1 | 8) ticks index 3, TopSubpane, and index 1,
                        // LeftSubpane. The other three are unticked, which clears any earlier
                        // ticks.
                        listBox.SetItemCheckState(0, ((int)selectedValue & 2) == 2 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, ((int)selectedValue & 8) == 8 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, ((int)selectedValue & 4) == 4 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, ((int)selectedValue & 1) == 1 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, ((int)selectedValue & 16) == 16 ? CheckState.Checked : CheckState.Unchecked);
                        // Waits until the user closes the drop-down.
                        edSvc.DropDownControl(listBox);
                        // Starting at zero drops any incoming bit outside the five masks, and
                        // nothing ticked yields 0.
                        selectedValue = (OBDELIXOlInspectorAllowedDropRegions)0;
                        // Each index ORs the member named like its item. This keeps the value
                        // unchanged only while that member has the mask tested for the same index
                        // above.
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInLeftSubpane;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInRightSubpane;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInTopSubpane;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInInspectorRegion;
                        value = selectedValue;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return value;
        }

        /// <summary>
        /// Uses the drop-down style whenever a component instance is being edited; otherwise it
        /// takes the base class's style.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle (context);
        }
    }
}
