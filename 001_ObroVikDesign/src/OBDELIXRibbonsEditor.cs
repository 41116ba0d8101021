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
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
        private System.Windows.Forms.CheckedListBox listBox = null;

		/// <summary>
		///   You must create an instance of the OBDELIXRibbonsEditor object to hant it to the item's property grid.
		/// </summary>	
		public OBDELIXRibbonsEditor(){
			listBox = new System.Windows.Forms.CheckedListBox();
			listBox.BorderStyle = BorderStyle.None;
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

			listBox.Items.Add("ExcelWorkbook");
			listBox.Items.Add("WordDocument");
			listBox.Items.Add("AccessDatabase");
			listBox.Items.Add("PowerPointPresentation");

			listBox.EndUpdate();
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
			if (context != null && context.Instance != null && provider != null){
				try{
					edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService) provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
					if (edSvc != null){
						// The value is cast straight to OBDELIXRibbons; a value of another type
						// throws, the error is shown, and the value comes back unchanged.
						OBDELIXRibbons ribbons = (OBDELIXRibbons)value;
						// Each item is checked only when all the bits of its flag are set, so a
						// flag made of several bits does not show as checked when only some of
						// them are set.
						listBox.SetItemCheckState(0, ((OBDELIXRibbons.OutlookMailRead & ribbons) == OBDELIXRibbons.OutlookMailRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(1, ((OBDELIXRibbons.OutlookMailCompose & ribbons) == OBDELIXRibbons.OutlookMailCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(2, ((OBDELIXRibbons.OutlookMeetingRequestRead & ribbons) == OBDELIXRibbons.OutlookMeetingRequestRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(3, ((OBDELIXRibbons.OutlookMeetingRequestSend & ribbons) == OBDELIXRibbons.OutlookMeetingRequestSend) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(4, ((OBDELIXRibbons.OutlookAppointment & ribbons) == OBDELIXRibbons.OutlookAppointment) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(5, ((OBDELIXRibbons.OutlookContact & ribbons) == OBDELIXRibbons.OutlookContact) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(6, ((OBDELIXRibbons.OutlookJournal & ribbons) == OBDELIXRibbons.OutlookJournal) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(7, ((OBDELIXRibbons.OutlookTask & ribbons) == OBDELIXRibbons.OutlookTask) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(8, ((OBDELIXRibbons.OutlookDistributionList & ribbons) == OBDELIXRibbons.OutlookDistributionList) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(9, ((OBDELIXRibbons.OutlookReport & ribbons) == OBDELIXRibbons.OutlookReport) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(10, ((OBDELIXRibbons.OutlookResend & ribbons) == OBDELIXRibbons.OutlookResend) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(11, ((OBDELIXRibbons.OutlookResponseRead & ribbons) == OBDELIXRibbons.OutlookResponseRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(12, ((OBDELIXRibbons.OutlookResponseCompose & ribbons) == OBDELIXRibbons.OutlookResponseCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(13, ((OBDELIXRibbons.OutlookResponseCounterPropose & ribbons) == OBDELIXRibbons.OutlookResponseCounterPropose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(14, ((OBDELIXRibbons.OutlookRSS & ribbons) == OBDELIXRibbons.OutlookRSS) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(15, ((OBDELIXRibbons.OutlookPostRead & ribbons) == OBDELIXRibbons.OutlookPostRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(16, ((OBDELIXRibbons.OutlookPostCompose & ribbons) == OBDELIXRibbons.OutlookPostCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(17, ((OBDELIXRibbons.OutlookSharingRead & ribbons) == OBDELIXRibbons.OutlookSharingRead) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(18, ((OBDELIXRibbons.OutlookSharingCompose & ribbons) == OBDELIXRibbons.OutlookSharingCompose) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(19, ((OBDELIXRibbons.OutlookExplorer & ribbons) == OBDELIXRibbons.OutlookExplorer) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(20, ((OBDELIXRibbons.ExcelWorkbook & ribbons) == OBDELIXRibbons.ExcelWorkbook) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(21, ((OBDELIXRibbons.WordDocument & ribbons) == OBDELIXRibbons.WordDocument) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(22, ((OBDELIXRibbons.AccessDatabase & ribbons) == OBDELIXRibbons.AccessDatabase) ? CheckState.Checked : CheckState.Unchecked);
						listBox.SetItemCheckState(23, ((OBDELIXRibbons.PowerPointPresentation & ribbons) == OBDELIXRibbons.PowerPointPresentation) ? CheckState.Checked : CheckState.Unchecked);
						edSvc.DropDownControl(listBox);
						// The result is rebuilt only from the checked items, so any bits in the
						// original value that have no list entry are dropped when the value is
						// returned.
						ribbons = 0;
						if (listBox.GetItemCheckState(0) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookMailRead;
						if (listBox.GetItemCheckState(1) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookMailCompose;
						if (listBox.GetItemCheckState(2) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookMeetingRequestRead;
						if (listBox.GetItemCheckState(3) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookMeetingRequestSend;
						if (listBox.GetItemCheckState(4) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookAppointment;
						if (listBox.GetItemCheckState(5) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookContact;
						if (listBox.GetItemCheckState(6) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookJournal;
						if (listBox.GetItemCheckState(7) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookTask;
						if (listBox.GetItemCheckState(8) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookDistributionList;
						if (listBox.GetItemCheckState(9) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookReport;
						if (listBox.GetItemCheckState(10) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookResend;
						if (listBox.GetItemCheckState(11) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookResponseRead;
						if (listBox.GetItemCheckState(12) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookResponseCompose;
						if (listBox.GetItemCheckState(13) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookResponseCounterPropose;
						if (listBox.GetItemCheckState(14) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookRSS;
						if (listBox.GetItemCheckState(15) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookPostRead;
						if (listBox.GetItemCheckState(16) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookPostCompose;
						if (listBox.GetItemCheckState(17) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookSharingRead;
						if (listBox.GetItemCheckState(18) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookSharingCompose;
						if (listBox.GetItemCheckState(19) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.OutlookExplorer;
						if (listBox.GetItemCheckState(20) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.ExcelWorkbook;
						if (listBox.GetItemCheckState(21) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.WordDocument;
						if (listBox.GetItemCheckState(22) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.AccessDatabase;
						if (listBox.GetItemCheckState(23) == CheckState.Checked)
							ribbons = ribbons | OBDELIXRibbons.PowerPointPresentation;
						value = ribbons;
					}
				}
				catch(System.Exception ex){
					System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
			}
			return value;
		}

		/// <summary>
		/// Represents The GetEditStyle call that indicates to the designer which edit style we're using — for example, 
		/// System.Drawing.Design.UITypeEditorEditStyle.DropDown.
		/// </summary>
		/// <param name="context"> An ITypeDescriptorContext that provides a format context.</param>
		/// <returns> A member of System.Drawing.Design.UITypeEditorEditStyle.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			
			return base.GetEditStyle(context);
		}
	}
}
