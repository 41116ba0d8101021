/*
 * Lets a property grid edit an OBDELIXOlInspectorMode value as a two-item checkbox drop-down.
 * EditValue ticks Read from bit 1 and Compose from bit 2, waits while the editor service shows the
 * list, and returns the members of the ticked boxes ORed together. GetEditStyle offers the
 * drop-down only when a component instance is being edited.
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
    /// Property-grid editor for OBDELIXOlInspectorMode. It shows two checkboxes, so both modes can
    /// be chosen at once.
    /// </summary>
    public class OBDELIXOlInspectorModeEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Refetched from the provider on each EditValue call.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Index 0 pairs with mask 1 and ach_Read, and index 1 with mask 2 and ach_Compose.
        /// </summary>
        private CheckedListBox listBox = null;

        public OBDELIXOlInspectorModeEditor()
        {
            listBox = new CheckedListBox();
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listBox.BeginUpdate();
            listBox.Items.Add("Read");
            listBox.Items.Add("Compose");
            listBox.EndUpdate();
            listBox.Height = 200;
            listBox.Width = 170;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A missing context, instance or provider returns the value unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        OBDELIXOlInspectorMode selectedValue = (OBDELIXOlInspectorMode)value;
                        // Example: value 3 ticks both boxes, and value 2 ticks only Compose. Both
                        // boxes are reset on every call.
                        listBox.SetItemCheckState(0, ((int)selectedValue & 1) == 1 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, ((int)selectedValue & 2) == 2 ? CheckState.Checked : CheckState.Unchecked);
                        edSvc.DropDownControl(listBox);
                        // Built from zero, so unticking both gives 0 and other incoming bits are
                        // dropped.
                        selectedValue = (OBDELIXOlInspectorMode)0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorMode.ach_Read;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorMode.ach_Compose;
                        value = selectedValue;
                    }
                }
                catch (Exception ex)
                {
                    // A failed cast or service call is reported here, and the original value is
                    // returned.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            return value;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle (context);
        }
    }
}
