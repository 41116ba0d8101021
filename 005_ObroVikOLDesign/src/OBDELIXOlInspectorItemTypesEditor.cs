/*
 * Lets a property grid edit an OBDELIXOlInspectorItemTypes value as a drop-down of eighteen
 * checkboxes, one per bit from 1 to 131072. GetEditStyle reports a drop-down when a component
 * instance is being edited, and the grid then calls EditValue. That method ticks each box from its
 * bit and hands the shared list to the editor service, which blocks until the user closes it. It
 * then returns the members of the ticked boxes ORed together. Because the list is kept between
 * calls, every box is reset before each showing.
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
    /// Property-grid editor for OBDELIXOlInspectorItemTypes, with 18 checkboxes that are packed
    /// into one flag value. The list control is created once and shared across edits.
    /// </summary>
    public class OBDELIXOlInspectorItemTypesEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Looked up again from the provider on each EditValue call; the stored service is not used
        /// outside that call.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Item i corresponds to mask 1 &lt;&lt; i when ticking, from Recipient at 1 to Report at
        /// 131072 (index 17), and to one member in the OR chain when reading back. The Items.Add
        /// order, the masks and the member lines must move together.
        /// </summary>
        private CheckedListBox listBox = null;

        public OBDELIXOlInspectorItemTypesEditor()
        {
            listBox = new CheckedListBox();
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Redrawing is suspended while the eighteen items are added.
            listBox.BeginUpdate();
            listBox.Items.Add("Recipient");
            listBox.Items.Add("Appointment");
            listBox.Items.Add("MeetingRequest");
            listBox.Items.Add("MeetingCancellation");
            listBox.Items.Add("MeetingResponseNegative");
            listBox.Items.Add("MeetingResponsePositive");
            listBox.Items.Add("MeetingResponseTentative");
            listBox.Items.Add("Contact");
            listBox.Items.Add("Journal");
            listBox.Items.Add("Mail");
            listBox.Items.Add("Post");
            listBox.Items.Add("Task");
            listBox.Items.Add("TaskRequest");
            listBox.Items.Add("TaskRequestUpdate");
            listBox.Items.Add("TaskRequestAccept");
            listBox.Items.Add("TaskRequestDecline");
            listBox.Items.Add("DistributionList");
            listBox.Items.Add("Report");
            listBox.EndUpdate();
            listBox.Height = 290;
            listBox.Width = 170;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null context, instance or provider skips editing and returns the value passed in.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    // A null service also leaves the value unchanged.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // Unboxing cast: a null or incompatible value throws and is handled by the
                        // catch below.
                        OBDELIXOlInspectorItemTypes selectedValue = (OBDELIXOlInspectorItemTypes)value;
                        // Every one of the eighteen boxes is set explicitly, so ticks from an
                        // earlier edit are cleared. Example: value 513 (1 | 512) ticks Recipient
                        // (index 0) and Mail (index 9) and unticks the rest.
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
                        listBox.SetItemCheckState(13, ((int)selectedValue & 8192) == 8192 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(14, ((int)selectedValue & 16384) == 16384 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(15, ((int)selectedValue & 32768) == 32768 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(16, ((int)selectedValue & 65536) == 65536 ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(17, ((int)selectedValue & 131072) == 131072 ? CheckState.Checked : CheckState.Unchecked);
                        // Blocks until the drop-down closes, so the states read next are the
                        // user's final choice.
                        edSvc.DropDownControl(listBox);
                        // Building from zero keeps only ticked members, so bits beyond the
                        // eighteen tested masks are not carried over and an empty selection yields
                        // 0.
                        selectedValue = (OBDELIXOlInspectorItemTypes)0;
                        // Only CheckState.Checked counts. If nothing is toggled, the value comes
                        // back unchanged only while each member has the mask its index was tested
                        // against. Continuing the example, also ticking Task (index 11) adds
                        // olTask to olRecipient and olMail.
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olRecipient;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olAppointment;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMeetingRequest;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMeetingCancellation;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olContact;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olJournal;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olMail;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olPost;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olTask;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olTaskRequest;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olDistributionList;
                        // Report, the last item, contributes olReport. Adding an item means one
                        // more Add, mask line and OR line, each at the same index.
                        if (listBox.GetItemCheckState(17) == CheckState.Checked) selectedValue = selectedValue | OBDELIXOlInspectorItemTypes.olReport;
                        value = selectedValue;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is shown in a message box titled with the exception's source
                    // instead of reaching the grid, and value keeps its incoming content.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            // Returned on every path, including after a caught exception.
            return value;
        }

        /// <summary>
        /// Uses the same context and instance test as EditValue, so the drop-down arrow appears
        /// only when a component is being edited; otherwise the base class chooses.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle (context);
        }
    }
}
