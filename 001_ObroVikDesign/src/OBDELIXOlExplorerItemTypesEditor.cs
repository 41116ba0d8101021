using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ObroVik.MSO;

namespace ObroVik.Design
{
    /// <summary>
    /// The OBDELIXOlExplorerItemTypesEditor class is used to edit the collection of options to determine OBDELIXCommandBarButton, OBDELIXCommandBarComboBox standard action buttons and OBDELIXMenu items visible in Outlook 2000-2003 folders when its user interface is activated.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXOlExplorerItemTypesEditor : UITypeEditor
    {
        /// <summary>
        /// Cached so the result can be read after the drop-down closes.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Created once per editor instance in the constructor and reused on every edit.
        /// </summary>
        private CheckedListBox listBox = null;

        /// <summary>
        /// Creates the drop-down list of Outlook item types.
        /// </summary>
        public OBDELIXOlExplorerItemTypesEditor()
        {
            // Item order defines the indices 0 to 7 used in EditValue. Changing it requires
            // updating both the SetItemCheckState and the GetItemCheckState lists.
            listBox = new CheckedListBox();
            listBox.BorderStyle = BorderStyle.None;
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
            // Tall enough for the eight items.
            listBox.Height = 150;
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
            // This editor also requires an instance, matching the condition under which
            // GetEditStyle offers a drop-down.
            if (context != null && context.Instance != null && provider != null)
            {
                try
                {
                    // If the service is unavailable, the value is returned unchanged.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // A null or mistyped value throws here. The error is then shown, and the
                        // original value is kept.
                        OBDELIXOlExplorerItemTypes a = (OBDELIXOlExplorerItemTypes)value;
                        // A box is checked only when all bits of its flag are present in the
                        // current value.
                        listBox.SetItemCheckState(0, (a & OBDELIXOlExplorerItemTypes.olMailItem) == OBDELIXOlExplorerItemTypes.olMailItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(1, (a & OBDELIXOlExplorerItemTypes.olAppointmentItem) == OBDELIXOlExplorerItemTypes.olAppointmentItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(2, (a & OBDELIXOlExplorerItemTypes.olContactItem) == OBDELIXOlExplorerItemTypes.olContactItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(3, (a & OBDELIXOlExplorerItemTypes.olTaskItem) == OBDELIXOlExplorerItemTypes.olTaskItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(4, (a & OBDELIXOlExplorerItemTypes.olJournalItem) == OBDELIXOlExplorerItemTypes.olJournalItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(5, (a & OBDELIXOlExplorerItemTypes.olNoteItem) == OBDELIXOlExplorerItemTypes.olNoteItem ? CheckState.Checked : CheckState.Unchecked);
                        listBox.SetItemCheckState(6, (a & OBDELIXOlExplorerItemTypes.olPostItem) == OBDELIXOlExplorerItemTypes.olPostItem ? CheckState.Checked : CheckState.Unchecked);
                        // Index 7 is the "DistributionList" item, which maps to ohkbarDLists.
                        listBox.SetItemCheckState(7, (a & OBDELIXOlExplorerItemTypes.olDistributionListItem) == OBDELIXOlExplorerItemTypes.olDistributionListItem ? CheckState.Checked : CheckState.Unchecked);

                        // Returns when the user closes the drop-down.
                        edSvc.DropDownControl(listBox);

                        // Rebuilt only from the eight boxes, so any other bits in the old value
                        // are dropped.
                        a = 0;
                        if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olMailItem;
                        if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olAppointmentItem;
                        if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olContactItem;
                        if (listBox.GetItemCheckState(3) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olTaskItem;
                        if (listBox.GetItemCheckState(4) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olJournalItem;
                        if (listBox.GetItemCheckState(5) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olNoteItem;
                        if (listBox.GetItemCheckState(6) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olPostItem;
                        if (listBox.GetItemCheckState(7) == CheckState.Checked) a = a | OBDELIXOlExplorerItemTypes.olDistributionListItem;

                        // An edit with nothing checked yields 0.
                        value = a;
                    }
                }
                catch (Exception ex)
                {
                    // Reported, not rethrown, so the designer keeps running and the value stays as
                    // it was.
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
            // Drop-down only when a component instance exists, otherwise the base style.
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
