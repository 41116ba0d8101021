/*
 * Offers, in a property grid drop-down, the menu bar names of the Office host given by the edited
 * object's SupportedApp property, and stores the picked name as a string. EditValue reads
 * SupportedApp through TypeDescriptor, refills a reused ListBox with that host's bar names,
 * preselects the current value and opens the list through the editor service. A mouse-up on the
 * list closes the drop-down, which ends the blocking DropDownControl call. EditValue can then read
 * the selection. edSvc lives in a field so the handler can reach it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using ObroVik.MSO;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXMainMenuEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc = null;
        private ListBox listBox = null;
        public OBDELIXMainMenuEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                try
                {
                    OBDELIXOfficeHostApp supApp = OBDELIXOfficeHostApp.ohaUnknown;
                    // Looked up by exact name. If the instance has no SupportedApp property,
                    // supApp stays ohaUnknown.
                    PropertyDescriptor desc = TypeDescriptor.GetProperties(context.Instance).Find("SupportedApp", false);
                    if (desc != null)
                    {
                        supApp = (OBDELIXOfficeHostApp)desc.GetValue(context.Instance);
                    }
                    // The list and its MouseUp handler are created once, so the handler is
                    // attached only once however often the editor opens.
                    if (this.listBox == null)
                    {
                        listBox = new ListBox();
                        listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
                        listBox.BorderStyle = BorderStyle.None;
                        listBox.Height = 10;
                    }
                    // For ohaUnknown the list is not cleared, so it keeps the items from an
                    // earlier call, or none on first use.
                    if (supApp != OBDELIXOfficeHostApp.ohaUnknown && listBox != null)
                    {
                        listBox.BeginUpdate();
                        listBox.Items.Clear();
                        // Host values without a case here leave the list cleared and empty.
                        switch (supApp)
                        {
                            case OBDELIXOfficeHostApp.ohaExcel:
                                listBox.Items.Add("Worksheet Menu Bar");
                                listBox.Items.Add("Chart Menu Bar");
                                listBox.Height = 40;
                                break;
                            case OBDELIXOfficeHostApp.ohaPowerPoint:
                                listBox.Items.Add("Menu Bar");
                                listBox.Items.Add("Menu Bar (Slide Show)");
                                listBox.Height = 40;
                                break;
                            case OBDELIXOfficeHostApp.ohaVisio:
                                listBox.Items.Add("Menu Bar");
                                listBox.Items.Add("Stencil Menu Bar");
                                listBox.Items.Add("ShapeSheet Menu Bar");
                                listBox.Items.Add("Icon Editor Menu Bar");
                                listBox.Items.Add("Print Preview Menu Bar");
                                listBox.Height = 80;
                                break;
                            case OBDELIXOfficeHostApp.ohaAccess:
                            case OBDELIXOfficeHostApp.ohaWord:
                            case OBDELIXOfficeHostApp.ohaOutlook:
                            case OBDELIXOfficeHostApp.ohaProject:
                            case OBDELIXOfficeHostApp.ohaPublisher:
                            case OBDELIXOfficeHostApp.ohaOneNote:
                            case OBDELIXOfficeHostApp.ohaWordPad:
                            case OBDELIXOfficeHostApp.ohaSmartTag:
                                listBox.Items.Add("Menu Bar");
                                listBox.Height = 30;
                                break;
                        }
                        listBox.EndUpdate();
                    }
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                    if (edSvc != null)
                    {
                        string val = (string)value;
                        // FindString matches the first item that starts with the trimmed text,
                        // ignoring case. With no match, the selection is left as it is.
                        if (val != string.Empty & val != null)
                        {
                            int selIndex = listBox.FindString(val.Trim());
                            if (selIndex > -1)
                            {
                                listBox.SelectedIndex = selIndex;
                            }
                        }
                        edSvc.DropDownControl(listBox);
                        // With nothing selected when the drop-down closes, the incoming value is
                        // returned unchanged. Picking "Chart Menu Bar" for Excel returns that
                        // exact string.
                        if (listBox.SelectedIndex != -1)
                        {
                            value = (string)listBox.SelectedItem;
                        }
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, error.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }

        /// <summary>
        /// Fires on any mouse release over the list, so one click both selects an item and commits
        /// it.
        /// </summary>
        private void listBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
                edSvc.CloseDropDown();
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down is offered only when an instance is being edited. Otherwise the base
            // style applies.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }
    }
}
