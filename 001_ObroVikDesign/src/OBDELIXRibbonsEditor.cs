/*
 * Provides a drop-down property-grid editor that shows 24 ribbon names as a checked list and turns
 * the user's ticks into one OBDELIXRibbons flag combination. The constructor builds the list once.
 * Each EditValue call copies the flags of the incoming value into the check boxes by index, opens
 * the drop-down, and rebuilds the value from whatever is checked when it closes. The list box and
 * the editor service live in fields, so the same list is reused by every edit made through this
 * editor instance. GetEditStyle asks for a drop-down under the same context-and-instance condition
 * that EditValue checks before it does anything.
 */
#pragma warning restore 1591
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.MSO;

namespace ObroVik.Design{
	/// <summary>
	///  Represents the UI type editor for the OBDELIXRibbons property.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXRibbonsEditor : UITypeEditor{
        /// <summary>
        /// Fetched again from the provider on every EditValue call; the drop-down is opened through
        /// it and nowhere else.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Created once and reused; every one of its 24 check states is overwritten at the start of
        /// each edit, so ticks left over from an earlier session never reach the new value.
        /// </summary>
        private System.Windows.Forms.CheckedListBox listBox = null;

		/// <summary>
		///   You must create an instance of the OBDELIXRibbonsEditor object to hant it to the item's property grid.
		/// </summary>	
		public OBDELIXRibbonsEditor(){
			// A CheckedListBox is used, with no MouseUp handler closing the drop-down, so several
			// items can be ticked in one session.
			listBox = new System.Windows.Forms.CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
			// Adding the items inside a BeginUpdate/EndUpdate pair keeps the control from
			// redrawing once per item.
			listBox.BeginUpdate();

			// The position of each entry is its index in EditValue, so the order here must match
			// the OBDELIXRibbons flag mapped to each index there.
			listBox.Items.Add("OutlookMailRead");
			listBox.Items.Add("OutlookMailCompose");

			listBox.Items.Add("OutlookMeetingRequestRead");
			listBox.Items.Add("OutlookMeetingRequestSend");
			listBox.Items.Add("OutlookAppointment");

			listBox.Items.Add("OutlookContact");

			listBox.Items.Add("OutlookJournal");
			
			listBox.Items.Add("OutlookTask");

			listBox.Items.Add("OutlookDistributionList");
			listBox.Items.Add("OutlookReport");
			listBox.Items.Add("OutlookResend");

			listBox.Items.Add("OutlookResponseRead");
			listBox.Items.Add("OutlookResponseCompose");
			listBox.Items.Add("OutlookResponseCounterPropose");
			
			listBox.Items.Add("OutlookRSS");

			listBox.Items.Add("OutlookPostRead");
			listBox.Items.Add("OutlookPostCompose");

			listBox.Items.Add("OutlookSharingRead");
			listBox.Items.Add("OutlookSharingCompose");

			listBox.Items.Add("OutlookExplorer");

			// Indices 20 to 23 hold the four non-Outlook entries; the flag blocks in EditValue use
			// these same positions.
			listBox.Items.Add("ExcelWorkbook");
			listBox.Items.Add("WordDocument");
			listBox.Items.Add("AccessDatabase");
			listBox.Items.Add("PowerPointPresentation");

			listBox.EndUpdate();
			// The fixed size decides how much of the 24-item list the drop-down shows before it
			// needs to scroll.
			listBox.Height = 400;
			listBox.Width = 170;
        }
        /// <summary>
        /// Show the dialog that allows the user to select and change new values for the property.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides context about a property's formatting context.</param>
        /// <param name="provider">An IServiceProvider that is used to allocate editor resources during the current editing session.</param>
        /// <param name="value">A value to edit.</param> 
        /// <returns>The new value of the property, if the value of the property was changed; otherwise, the old value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){
			// With no context, no instance or no provider, no list is shown and the incoming value
			// is returned untouched.
			if (context != null && context.Instance != null && provider != null){
				try{
					// If the host does not supply the editor service, the cast yields null, the
					// block is skipped and the value comes back unchanged.
					edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService) provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
					if (edSvc != null){
						// The value is cast straight to OBDELIXRibbons; a value of another type
						// throws, the error is shown, and the value comes back unchanged.
						OBDELIXRibbons ribbons = (OBDELIXRibbons)value;
						// An item is ticked only when all bits of its flag are set in the value,
						// since the test is (flag & ribbons) == flag. For example, if the value is
						// msrOutlookMailRead | msrOutlookTask, only items 0 and 7 end up checked.
						listBox.SetItemCheckState(0, ((OBDELIXRibbons.msrOutlookMailRead & ribbons) == OBDELIXRibbons.msrOutlookMailRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(1, ((OBDELIXRibbons.msrOutlookMailCompose & ribbons) == OBDELIXRibbons.msrOutlookMailCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(2, ((OBDELIXRibbons.msrOutlookMeetingRequestRead & ribbons) == OBDELIXRibbons.msrOutlookMeetingRequestRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(3, ((OBDELIXRibbons.msrOutlookMeetingRequestSend & ribbons) == OBDELIXRibbons.msrOutlookMeetingRequestSend) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(4, ((OBDELIXRibbons.msrOutlookAppointment & ribbons) == OBDELIXRibbons.msrOutlookAppointment) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(5, ((OBDELIXRibbons.msrOutlookContact & ribbons) == OBDELIXRibbons.msrOutlookContact) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(6, ((OBDELIXRibbons.msrOutlookJournal & ribbons) == OBDELIXRibbons.msrOutlookJournal) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(7, ((OBDELIXRibbons.msrOutlookTask & ribbons) == OBDELIXRibbons.msrOutlookTask) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(8, ((OBDELIXRibbons.msrOutlookDistributionList & ribbons) == OBDELIXRibbons.msrOutlookDistributionList) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(9, ((OBDELIXRibbons.msrOutlookReport & ribbons) == OBDELIXRibbons.msrOutlookReport) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(10, ((OBDELIXRibbons.msrOutlookResend & ribbons) == OBDELIXRibbons.msrOutlookResend) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(11, ((OBDELIXRibbons.msrOutlookResponseRead & ribbons) == OBDELIXRibbons.msrOutlookResponseRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(12, ((OBDELIXRibbons.msrOutlookResponseCompose & ribbons) == OBDELIXRibbons.msrOutlookResponseCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(13, ((OBDELIXRibbons.msrOutlookResponseCounterPropose & ribbons) == OBDELIXRibbons.msrOutlookResponseCounterPropose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(14, ((OBDELIXRibbons.msrOutlookRSS & ribbons) == OBDELIXRibbons.msrOutlookRSS) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(15, ((OBDELIXRibbons.msrOutlookPostRead & ribbons) == OBDELIXRibbons.msrOutlookPostRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(16, ((OBDELIXRibbons.msrOutlookPostCompose & ribbons) == OBDELIXRibbons.msrOutlookPostCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(17, ((OBDELIXRibbons.msrOutlookSharingRead & ribbons) == OBDELIXRibbons.msrOutlookSharingRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(18, ((OBDELIXRibbons.msrOutlookSharingCompose & ribbons) == OBDELIXRibbons.msrOutlookSharingCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(19, ((OBDELIXRibbons.msrOutlookExplorer & ribbons) == OBDELIXRibbons.msrOutlookExplorer) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(20, ((OBDELIXRibbons.msrExcelWorkbook & ribbons) == OBDELIXRibbons.msrExcelWorkbook) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(21, ((OBDELIXRibbons.msrWordDocument & ribbons) == OBDELIXRibbons.msrWordDocument) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(22, ((OBDELIXRibbons.msrAccessDatabase & ribbons) == OBDELIXRibbons.msrAccessDatabase) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(23, ((OBDELIXRibbons.msrPowerPointPresentation & ribbons) == OBDELIXRibbons.msrPowerPointPresentation) ? CheckState.Checked : CheckState.Unchecked);
						// DropDownControl returns only after the drop-down has closed, so the
						// check states read below are the user's final choices.
						edSvc.DropDownControl(listBox);
						// The result is rebuilt from zero using only the current check states. Any
						// bit of the incoming value that no list item maps to is therefore
						// dropped. For example, if the value was MailRead | ExcelWorkbook and the
						// user unticks item 20, the result is MailRead alone.
						ribbons = 0;
						// These index-to-flag pairs must match the SetItemCheckState calls above
						// and the order of items in the constructor. Adding an entry means
						// changing all three places at the same index.
						if (listBox.GetItemCheckState(0) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookMailRead;
						if (listBox.GetItemCheckState(1) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookMailCompose;
						if (listBox.GetItemCheckState(2) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookMeetingRequestRead;
						if (listBox.GetItemCheckState(3) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookMeetingRequestSend;
						if (listBox.GetItemCheckState(4) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookAppointment;
						if (listBox.GetItemCheckState(5) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookContact;
						if (listBox.GetItemCheckState(6) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookJournal;
						if (listBox.GetItemCheckState(7) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookTask;
						if (listBox.GetItemCheckState(8) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookDistributionList;
						if (listBox.GetItemCheckState(9) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookReport;
						if (listBox.GetItemCheckState(10) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookResend;
						if (listBox.GetItemCheckState(11) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookResponseRead;
						if (listBox.GetItemCheckState(12) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookResponseCompose;
						if (listBox.GetItemCheckState(13) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookResponseCounterPropose;
						if (listBox.GetItemCheckState(14) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookRSS;
						if (listBox.GetItemCheckState(15) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookPostRead;
						if (listBox.GetItemCheckState(16) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookPostCompose;
						if (listBox.GetItemCheckState(17) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookSharingRead;
						if (listBox.GetItemCheckState(18) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookSharingCompose;
						if (listBox.GetItemCheckState(19) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrOutlookExplorer;
						if (listBox.GetItemCheckState(20) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrExcelWorkbook;
						if (listBox.GetItemCheckState(21) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrWordDocument;
						if (listBox.GetItemCheckState(22) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrAccessDatabase;
						if (listBox.GetItemCheckState(23) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.msrPowerPointPresentation;
						// The rebuilt enum replaces the caller's value only here, as the last
						// step, so a failure anywhere earlier leaves the original value in place.
						value = ribbons;
					}
				}
				catch(System.Exception ex){
					// The exception's message and source are shown in a Stop-icon box. Control
					// then falls through and returns the value, which by then has not been
					// reassigned.
					System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
			}
			// Unchanged input comes back either when the guards failed or when an error was
			// caught.
			return value;
		}

		/// <summary>
		/// Represents The GetEditStyle call that indicates to the designer which edit style we're using — for example, 
		/// System.Drawing.Design.UITypeEditorEditStyle.DropDown.
		/// </summary>
		/// <param name="context"> An ITypeDescriptorContext that provides a format context.</param>
		/// <returns> A member of System.Drawing.Design.UITypeEditorEditStyle.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
			// The drop-down style is reported only when there is an instance to edit. Otherwise
			// the base UITypeEditor style, None, applies, and the grid shows no drop-down button.
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			
			return base.GetEditStyle(context);
		}
	}
}
