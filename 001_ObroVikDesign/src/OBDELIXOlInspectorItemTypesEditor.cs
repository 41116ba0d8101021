/*
 * Gives the property grid a drop-down for choosing a combination of OBDELIXOlInspectorItemTypes
 * flags from a checked list. The constructor builds one CheckedListBox with eighteen entries, and
 * their order is the index map that EditValue uses. EditValue sets the check boxes from the
 * incoming flags and hands the list to the editor service as a drop-down. When the drop-down
 * closes, it rebuilds the flags from whatever is checked. GetEditStyle reports DropDown only when
 * a component instance is being edited, which is what leads the grid to call EditValue with this
 * drop-down behaviour.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ObroVik.MSO;

namespace ObroVik.Design
{
    /// <summary>
    /// The OBDELIXOlInspectorItemTypesEditor class is used to edit the collection of options to determine OBDELIXCommandBarButton, OBDELIXCommandBarComboBox standard action buttons and OBDELIXMenu items visible in the main inspector (a message window, a meeting window, an appointment window, a task window, a contact window, or a note window or a window for any type of messages and forms).
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXOlInspectorItemTypesEditor : UITypeEditor
    {
        /// <summary>
        /// Editor service taken from the provider on each EditValue call; it is overwritten every
        /// time and used only within that call to show the drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// A single list is created in the constructor and reused by every edit, so each EditValue
        /// call sets all eighteen check states rather than relying on what an earlier edit left.
        /// </summary>
        private CheckedListBox listBox = null;

        /// <summary>
        /// Creates the drop-down list of Outlook item types.
        /// </summary>
        public OBDELIXOlInspectorItemTypesEditor()
        {
            // The position of each entry below is its index in EditValue, from Recipient at index
            // 0 to Report at index 17. Adding, removing or reordering an entry here means shifting
            // the matching SetItemCheckState and GetItemCheckState lines too, or a check box would
            // map to the wrong flag.
            listBox = new CheckedListBox();
            listBox.BorderStyle = BorderStyle.None;
            // BeginUpdate and EndUpdate bracket the eighteen additions so the control redraws once
            // instead of after each Add.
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
            listBox.Width = 180;
        }
        /// <summary>
        /// Called to edit the ApplicableItemTypes property.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">An object representing the given value of the property to edit.</param>
        /// <returns>An object that represents the new value of the property.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // All three must be non-null; otherwise no drop-down is shown and the incoming value
            // is returned untouched.
            if (context != null && context.Instance != null && provider != null)
            {
                // Any exception inside, including a failed unboxing of value, is reported in a
                // message box and the original value is returned.
                try
                {
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    // Without the service there is no way to show a drop-down, so the value passes
                    // through unchanged.
                    if (edSvc != null)
                    {
                        // Unboxing throws if value is null or is not this enum type, which lands
                        // in the catch block below.
                        OBDELIXOlInspectorItemTypes a = (OBDELIXOlInspectorItemTypes)value;
                        // Each line checks box i only when every bit of its flag is present in the
                        // current value. Example: a value of olMail | olTask checks indexes 9 and
                        // 11 and clears the other sixteen.
                        listBox.SetItemCheckState(0, (a & OBDELIXOlInspectorItemTypes.olRecipient) == OBDELIXOlInspectorItemTypes.olRecipient ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, (a & OBDELIXOlInspectorItemTypes.olAppointment) == OBDELIXOlInspectorItemTypes.olAppointment ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, (a & OBDELIXOlInspectorItemTypes.olMeetingRequest) == OBDELIXOlInspectorItemTypes.olMeetingRequest ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, (a & OBDELIXOlInspectorItemTypes.olMeetingCancellation) == OBDELIXOlInspectorItemTypes.olMeetingCancellation ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, (a & OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) == OBDELIXOlInspectorItemTypes.olMeetingResponseNegative ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(5, (a & OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) == OBDELIXOlInspectorItemTypes.olMeetingResponsePositive ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(6, (a & OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) == OBDELIXOlInspectorItemTypes.olMeetingResponseTentative ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(7, (a & OBDELIXOlInspectorItemTypes.olContact) == OBDELIXOlInspectorItemTypes.olContact ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(8, (a & OBDELIXOlInspectorItemTypes.olJournal) == OBDELIXOlInspectorItemTypes.olJournal ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(9, (a & OBDELIXOlInspectorItemTypes.olMail) == OBDELIXOlInspectorItemTypes.olMail ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(10, (a & OBDELIXOlInspectorItemTypes.olPost) == OBDELIXOlInspectorItemTypes.olPost ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(11, (a & OBDELIXOlInspectorItemTypes.olTask) == OBDELIXOlInspectorItemTypes.olTask ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(12, (a & OBDELIXOlInspectorItemTypes.olTaskRequest) == OBDELIXOlInspectorItemTypes.olTaskRequest ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(13, (a & OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) == OBDELIXOlInspectorItemTypes.olTaskRequestUpdate ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(14, (a & OBDELIXOlInspectorItemTypes.olTaskRequestAccept) == OBDELIXOlInspectorItemTypes.olTaskRequestAccept ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(15, (a & OBDELIXOlInspectorItemTypes.olTaskRequestDecline) == OBDELIXOlInspectorItemTypes.olTaskRequestDecline ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(16, (a & OBDELIXOlInspectorItemTypes.olDistributionList) == OBDELIXOlInspectorItemTypes.olDistributionList ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(17, (a & OBDELIXOlInspectorItemTypes.olReport) == OBDELIXOlInspectorItemTypes.olReport ? CheckState.Checked : CheckState.Unchecked);

                        // Blocks until the user closes the drop-down, so the check boxes are read
                        // only after the user has finished.
                        edSvc.DropDownControl(listBox);

                        // Starting from no flags makes the result reflect only the boxes checked
                        // now, and any bit in the old value that has no entry in the list is
                        // dropped. Continuing the example, if the user unchecks Task and checks
                        // Report, the lines below yield olMail | olReport.
                        a = 0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olRecipient;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olAppointment;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMeetingRequest;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMeetingCancellation;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olContact;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olJournal;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olMail;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olPost;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olTask;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olTaskRequest;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olDistributionList;
                        if (listBox.GetItemCheckState(17) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.olReport;

                        // Assigning back to value makes the new flags the return result; on every
                        // early exit, value keeps what was passed in.
                        value = a;
                    }
                }
                catch (Exception ex)
                {
                    // The dialog shows the exception's message and takes its Source as the title.
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return value;
        }
        /// <summary>
        /// Retrieves the style used to edit the value of the specified object.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>An UITypeEditorEditStyle value that indicates the style of editor used by EditValue.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Only a real component instance gets the drop-down arrow in the property grid. A
            // missing context or instance falls back to the base UITypeEditor style, which is
            // None, so no editor is offered.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            else
            {
                return base.GetEditStyle(context);
            }
        }
    }
}
