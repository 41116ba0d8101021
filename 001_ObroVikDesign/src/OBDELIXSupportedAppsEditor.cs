/*
 * Gives the property grid a drop-down for choosing which Office host applications are set in an
 * OBDELIXOfficeHostApp flags value. The checked list is created on the first EditValue call, and
 * its entries depend on the type of the component being edited at that moment: a task pane, a
 * document inspector, or any other component. EditValue then takes the same three-way branch to
 * set the check boxes from the incoming flags, show the list through the editor service and
 * rebuild the flags from the checked entries. GetEditStyle reports DropDown only when a component
 * instance is present.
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
    /// The OBDELIXSupportedAppsEditor class is used to edit the collection of options to determine which Microsoft Office applications are supported by an OBDELIXStandardToolbar, OBDELIXContextMenu, OBDELIXCommandBarButton or OBDELIXCommandBarComboBox object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXSupportedAppsEditor : UITypeEditor
    {
        /// <summary>
        /// Editor service fetched from the provider on each call and used only for that call's
        /// drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Null until the first EditValue call builds it. After that, the same list, with the
        /// entries chosen on that first call, is reused by every later call on this editor.
        /// </summary>
        private CheckedListBox listBox = null;

        /// <summary>
        /// Called to edit the SupportedApps property.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">An object representing the given value of the property to edit.</param>
        /// <returns>An object that represents the new value of the property.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Unlike GetEditStyle, this guard does not test context.Instance, so a null instance
            // matches neither type test below and takes the general branch. If context or provider
            // is null, the value is returned unchanged.
            if (context != null && provider != null)
            {
                try
                {
                    // Building happens only on the first call; later calls go straight to setting
                    // check states from the incoming value.
                    if (listBox == null)
                    {
                        listBox = new CheckedListBox();
                        listBox.BorderStyle = BorderStyle.None;
                        listBox.BeginUpdate();
                        // Excel and Word are always entries 0 and 1; the later entries and their
                        // indexes depend on which branch is taken.
                        listBox.Items.Add("Excel");
                        listBox.Items.Add("Word");
                        // Task pane list: six entries, Excel, Word, Outlook, PowerPoint, Access
                        // and InfoPath, at indexes 0 to 5.
                        if (context.Instance is OBDELIXTaskPane)
                        {
                            listBox.Items.Add("Outlook");
                            listBox.Items.Add("PowerPoint");
                            listBox.Items.Add("Access");
                            listBox.Items.Add("InfoPath");
                            // EndUpdate is called inside each branch after its last Add, so every
                            // path closes the BeginUpdate above.
                            listBox.EndUpdate();
                            listBox.Height = 140;
                        }
                        else if (context.Instance is OBDELIXDocumentInspector)
                        {
                            // The document inspector list has only three entries, so PowerPoint
                            // sits at index 2 here rather than at index 3 as in the other two
                            // lists.
                            listBox.Items.Add("PowerPoint");
                            listBox.EndUpdate();
                            listBox.Height = 90;
                        }
                        else
                        {
                            // General list of eleven entries. Project, FrontPage, MapPoint, Visio
                            // and Publisher appear only here, at indexes 5 to 9, with InfoPath
                            // last at index 10.
                            listBox.Items.Add("Outlook");
                            listBox.Items.Add("PowerPoint");
                            listBox.Items.Add("Access");
                            listBox.Items.Add("Project");
                            listBox.Items.Add("FrontPage");
                            listBox.Items.Add("MapPoint");
                            listBox.Items.Add("Visio");
                            listBox.Items.Add("Publisher");
                            listBox.Items.Add("InfoPath");
                            listBox.EndUpdate();
                            listBox.Height = 195;
                        }
                    }

                    // Without the editor service no drop-down can be shown, and value passes
                    // through unchanged.
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        // Unboxing throws when value is null or of another type; the catch block
                        // then reports it and the original value is returned.
                        OBDELIXOfficeHostApp a = (OBDELIXOfficeHostApp)value;
                        // This branch repeats the type test from the build step so that the
                        // indexes used here match the entries that were added.
                        if (context.Instance is OBDELIXTaskPane)
                        {
                            // A box is checked only when every bit of its flag is present.
                            // Example: for a task pane, ohaExcel | ohaInfoPath checks indexes 0
                            // and 5.
                            listBox.SetItemCheckState(0, (a & OBDELIXOfficeHostApp.ohaExcel) == OBDELIXOfficeHostApp.ohaExcel ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(1, (a & OBDELIXOfficeHostApp.ohaWord) == OBDELIXOfficeHostApp.ohaWord ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(2, (a & OBDELIXOfficeHostApp.ohaOutlook) == OBDELIXOfficeHostApp.ohaOutlook ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(3, (a & OBDELIXOfficeHostApp.ohaPowerPoint) == OBDELIXOfficeHostApp.ohaPowerPoint ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(4, (a & OBDELIXOfficeHostApp.ohaAccess) == OBDELIXOfficeHostApp.ohaAccess ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(5, (a & OBDELIXOfficeHostApp.ohaInfoPath) == OBDELIXOfficeHostApp.ohaInfoPath ? CheckState.Checked : CheckState.Unchecked);

                            // Blocks until the drop-down closes; the check boxes are read
                            // afterwards.
                            edSvc.DropDownControl(listBox);

                            // Rebuilding from zero keeps only the flags of checked entries, so
                            // bits for applications absent from this list, such as Project on a
                            // task pane, are cleared.
                            a = 0;
                            if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaExcel;
                            if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaWord;
                            if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaOutlook;
                            if (listBox.GetItemCheckState(3) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaPowerPoint;
                            if (listBox.GetItemCheckState(4) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaAccess;
                            if (listBox.GetItemCheckState(5) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaInfoPath;
                        }
                        else if (context.Instance is OBDELIXDocumentInspector)
                        {
                            listBox.SetItemCheckState(0, (a & OBDELIXOfficeHostApp.ohaExcel) == OBDELIXOfficeHostApp.ohaExcel ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(1, (a & OBDELIXOfficeHostApp.ohaWord) == OBDELIXOfficeHostApp.ohaWord ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(2, (a & OBDELIXOfficeHostApp.ohaPowerPoint) == OBDELIXOfficeHostApp.ohaPowerPoint ? CheckState.Checked : CheckState.Unchecked);

                            edSvc.DropDownControl(listBox);

                            // This reset also drops any Outlook, Access or other bit in the
                            // incoming value, since this list offers only Excel, Word and
                            // PowerPoint.
                            a = 0;
                            if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaExcel;
                            if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaWord;
                            if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaPowerPoint;
                        }
                        else
                        {
                            // The eleven indexes follow the general list order. For example, a
                            // value of ohaWord | ohaVisio checks indexes 1 and 8.
                            listBox.SetItemCheckState(0, (a & OBDELIXOfficeHostApp.ohaExcel) == OBDELIXOfficeHostApp.ohaExcel ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(1, (a & OBDELIXOfficeHostApp.ohaWord) == OBDELIXOfficeHostApp.ohaWord ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(2, (a & OBDELIXOfficeHostApp.ohaOutlook) == OBDELIXOfficeHostApp.ohaOutlook ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(3, (a & OBDELIXOfficeHostApp.ohaPowerPoint) == OBDELIXOfficeHostApp.ohaPowerPoint ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(4, (a & OBDELIXOfficeHostApp.ohaAccess) == OBDELIXOfficeHostApp.ohaAccess ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(5, (a & OBDELIXOfficeHostApp.ohaProject) == OBDELIXOfficeHostApp.ohaProject ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(6, (a & OBDELIXOfficeHostApp.ohaFrontPage) == OBDELIXOfficeHostApp.ohaFrontPage ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(7, (a & OBDELIXOfficeHostApp.ohaMapPoint) == OBDELIXOfficeHostApp.ohaMapPoint ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(8, (a & OBDELIXOfficeHostApp.ohaVisio) == OBDELIXOfficeHostApp.ohaVisio ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(9, (a & OBDELIXOfficeHostApp.ohaPublisher) == OBDELIXOfficeHostApp.ohaPublisher ? CheckState.Checked : CheckState.Unchecked);
                            listBox.SetItemCheckState(10, (a & OBDELIXOfficeHostApp.ohaInfoPath) == OBDELIXOfficeHostApp.ohaInfoPath ? CheckState.Checked : CheckState.Unchecked);

                            edSvc.DropDownControl(listBox);

                            // Continuing the example, unchecking Visio and checking Publisher
                            // before closing yields ohaWord | ohaPublisher.
                            a = 0;
                            if (listBox.GetItemCheckState(0) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaExcel;
                            if (listBox.GetItemCheckState(1) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaWord;
                            if (listBox.GetItemCheckState(2) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaOutlook;
                            if (listBox.GetItemCheckState(3) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaPowerPoint;
                            if (listBox.GetItemCheckState(4) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaAccess;
                            if (listBox.GetItemCheckState(5) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaProject;
                            if (listBox.GetItemCheckState(6) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaFrontPage;
                            if (listBox.GetItemCheckState(7) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaMapPoint;
                            if (listBox.GetItemCheckState(8) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaVisio;
                            if (listBox.GetItemCheckState(9) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaPublisher;
                            if (listBox.GetItemCheckState(10) == CheckState.Checked) a = a | OBDELIXOfficeHostApp.ohaInfoPath;
                        }
                        // The rebuilt flags become the return value; every exit before this point
                        // returns the value as passed in.
                        value = a;
                    }
                }
                catch (Exception ex)
                {
                    // The dialog is titled with the exception's Source and shows its message.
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
            // The drop-down style is reported only when a component instance exists. Otherwise the
            // base UITypeEditor style, None, is returned and the grid offers no editor button.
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
