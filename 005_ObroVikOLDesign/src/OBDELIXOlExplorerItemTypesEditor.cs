/*
 * Lets a property grid edit an OBDELIXOlExplorerItemTypes value through a drop-down of eight
 * checkboxes. When GetEditStyle reports a drop-down, the grid calls EditValue. EditValue ticks
 * each box from one bit, blocks in the editor service until the drop-down closes, and rebuilds the
 * value by ORing the members whose boxes are ticked.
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
    /// Property-grid editor for OBDELIXOlExplorerItemTypes. It shows one checkbox per item type
    /// and packs the ticks into a flag value. The list is built once and reused for every edit of
    /// this editor instance.
    /// </summary>
    public class OBDELIXOlExplorerItemTypesEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Replaced from the provider at the start of each EditValue call.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Index i pairs with mask 1 &lt;&lt; i on the way in (Mail with 1, DistributionList with
        /// 128) and with one enum member on the way out, so adding or reordering items means
        /// changing both sequences.
        /// </summary>
        private CheckedListBox listBox = null;

        public OBDELIXOlExplorerItemTypesEditor()
        {
            listBox = new CheckedListBox();
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            listBox.BeginUpdate();
            listBox.Items.Add("Mail");
            listBox.Items.Add("Appointment");
            listBox.Items.Add("Contact");
            listBox.Items.Add("Task");
            listBox.Items.Add("Journal");
            listBox.Items.Add("Note");
            listBox.Items.Add("Post");
            listBox.Items.Add("DistributionList");
            listBox.EndUpdate();
            // Only the height is set, so the width stays at the control's default.
            listBox.Height = 150;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, instance or provider, the value is returned untouched.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // A null value makes this cast throw; the catch reports it and the
                        // original value is returned.
                        OBDELIXOlExplorerItemTypes selectedValue = (OBDELIXOlExplorerItemTypes)value;
                        // All eight boxes are set on every call, so the shared list never shows
                        // stale ticks. Example: value 12 (4 | 8) ticks Contact and Task.
                        listBox.SetItemCheckState(0, ((int)selectedValue & 1) == 1 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, ((int)selectedValue & 2) == 2 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, ((int)selectedValue & 4) == 4 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, ((int)selectedValue & 8) == 8 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, ((int)selectedValue & 16) == 16 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(5, ((int)selectedValue & 32) == 32 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(6, ((int)selectedValue & 64) == 64 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(7, ((int)selectedValue & 128) == 128 ? CheckState.Checked : CheckState.Unchecked);
                        edSvc.DropDownControl(listBox);
                        // The result is rebuilt from zero, so incoming bits outside the eight
                        // tested masks are not kept, and an all-unticked list gives 0.
                        selectedValue = (OBDELIXOlExplorerItemTypes)0;
                        // Ticking Mail in the example adds olMailItem to the Contact and Task
                        // members; this equals 13 only if the members hold the masks tested above.
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olMailItem;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olAppointmentItem;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olContactItem;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olTaskItem;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olJournalItem;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olNoteItem;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olPostItem;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlExplorerItemTypes.olDistributionListItem;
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
        /// Offers a drop-down whenever a component instance is being edited, matching the guard in
        /// EditValue; otherwise the base class decides.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle (context);
        }
    }
}
