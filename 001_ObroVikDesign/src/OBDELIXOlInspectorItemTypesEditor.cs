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
        /// Kept in a field for the duration of the drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Created in the constructor and shared by every edit through this editor instance.
        /// </summary>
        private CheckedListBox listBox = null;

        /// <summary>
        /// Creates the drop-down list of Outlook item types.
        /// </summary>
        public OBDELIXOlInspectorItemTypesEditor()
        {
            // Eighteen items. Their order defines indices 0 to 17 used by both the read and write
            // passes in EditValue.
            listBox = new CheckedListBox();
            listBox.BorderStyle = BorderStyle.None;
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
            // The "DistributionList" label maps to ohmDLists at index 16.
            listBox.Items.Add("DistributionList");
            listBox.Items.Add("Report");
            listBox.EndUpdate();
            // Height 290 fits eighteen rows. Width 180 fits the longest label,
            // "MeetingResponseTentative".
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
            // No instance or provider means no edit, and the value is returned as given.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    // If there is no editor service, the drop-down is skipped and the value is
                    // unchanged.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // The unboxing cast throws on null or on another type. The exception is
                        // caught below.
                        OBDELIXOlInspectorItemTypes a = (OBDELIXOlInspectorItemTypes)value;
                        // Each index here must name the same flag as the matching line after the
                        // drop-down closes. A mismatch silently swaps item types.
                        listBox.SetItemCheckState(0, (a & OBDELIXOlInspectorItemTypes.ohmRecipient) == OBDELIXOlInspectorItemTypes.ohmRecipient ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, (a & OBDELIXOlInspectorItemTypes.ohmAppointment) == OBDELIXOlInspectorItemTypes.ohmAppointment ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, (a & OBDELIXOlInspectorItemTypes.ohmMeetingRequest) == OBDELIXOlInspectorItemTypes.ohmMeetingRequest ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, (a & OBDELIXOlInspectorItemTypes.ohmMeetingCancellation) == OBDELIXOlInspectorItemTypes.ohmMeetingCancellation ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, (a & OBDELIXOlInspectorItemTypes.ohmMeetingResponseNegative) == OBDELIXOlInspectorItemTypes.ohmMeetingResponseNegative ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(5, (a & OBDELIXOlInspectorItemTypes.ohmMeetingResponsePositive) == OBDELIXOlInspectorItemTypes.ohmMeetingResponsePositive ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(6, (a & OBDELIXOlInspectorItemTypes.ohmMeetingResponseTentative) == OBDELIXOlInspectorItemTypes.ohmMeetingResponseTentative ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(7, (a & OBDELIXOlInspectorItemTypes.ohmContact) == OBDELIXOlInspectorItemTypes.ohmContact ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(8, (a & OBDELIXOlInspectorItemTypes.ohmJournal) == OBDELIXOlInspectorItemTypes.ohmJournal ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(9, (a & OBDELIXOlInspectorItemTypes.ohmMail) == OBDELIXOlInspectorItemTypes.ohmMail ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(10, (a & OBDELIXOlInspectorItemTypes.ohmPost) == OBDELIXOlInspectorItemTypes.ohmPost ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(11, (a & OBDELIXOlInspectorItemTypes.ohmTask) == OBDELIXOlInspectorItemTypes.ohmTask ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(12, (a & OBDELIXOlInspectorItemTypes.ohmTaskRequest) == OBDELIXOlInspectorItemTypes.ohmTaskRequest ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(13, (a & OBDELIXOlInspectorItemTypes.ohmTaskRequestUpdate) == OBDELIXOlInspectorItemTypes.ohmTaskRequestUpdate ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(14, (a & OBDELIXOlInspectorItemTypes.ohmTaskRequestAccept) == OBDELIXOlInspectorItemTypes.ohmTaskRequestAccept ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(15, (a & OBDELIXOlInspectorItemTypes.ohmTaskRequestDecline) == OBDELIXOlInspectorItemTypes.ohmTaskRequestDecline ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(16, (a & OBDELIXOlInspectorItemTypes.ohmDLists) == OBDELIXOlInspectorItemTypes.ohmDLists ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(17, (a & OBDELIXOlInspectorItemTypes.ohmReport) == OBDELIXOlInspectorItemTypes.ohmReport ? CheckState.Checked : CheckState.Unchecked);

                        // Blocks until the user closes the list.
                        edSvc.DropDownControl(listBox);

                        // Starting from 0 discards any bits that no box represents. With nothing
                        // checked the result is 0.
                        a = 0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmRecipient;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmAppointment;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMeetingRequest;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMeetingCancellation;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMeetingResponseNegative;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMeetingResponsePositive;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMeetingResponseTentative;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmContact;
                        if (listBox.GetItemCheckState(8) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmJournal;
                        if (listBox.GetItemCheckState(9) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmMail;
                        if (listBox.GetItemCheckState(10) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmPost;
                        if (listBox.GetItemCheckState(11) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmTask;
                        if (listBox.GetItemCheckState(12) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmTaskRequest;
                        if (listBox.GetItemCheckState(13) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmTaskRequestUpdate;
                        if (listBox.GetItemCheckState(14) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmTaskRequestAccept;
                        if (listBox.GetItemCheckState(15) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmTaskRequestDecline;
                        if (listBox.GetItemCheckState(16) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmDLists;
                        if (listBox.GetItemCheckState(17) == CheckState.Checked) a = a | OBDELIXOlInspectorItemTypes.ohmReport;

                        // The assembled flags become the new property value.
                        value = a;
                    }
                }
                catch (Exception ex)
                {
                    // Shown as a message box. The property keeps its old value.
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
            // Drop-down only for a real component instance.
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
