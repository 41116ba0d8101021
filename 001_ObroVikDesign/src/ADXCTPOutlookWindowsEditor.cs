/*
 * Shows a drop-down checklist in a property grid for editing an ADXCTPOutlookWindow flag value.
 * EditValue builds a two-item CheckedListBox once and reuses it, sets the checks from the incoming
 * flags, and hands the list to the editor service. It then rebuilds the flags from the check
 * states. GetEditStyle is what makes the grid offer the drop-down.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ObroVik.MSO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

// Property Grid editor for CTP Outlook Windows - Explorers/Inspectors/Both/None

namespace ObroVik.Design {
	[ComVisible( false )]
	public class ADXCTPOutlookWindowsEditor : UITypeEditor {
		private IWindowsFormsEditorService edSvc = null;
		private CheckedListBox listBox = null;

		public ADXCTPOutlookWindowsEditor() { }

		public override object EditValue( 
			ITypeDescriptorContext context, IServiceProvider provider, object value ) 
		{
			if( context != null && provider != null ) {
				try {
					// Created on first edit only. Item order matters, because index 0 maps to
					// olExplorers and index 1 to olInspectors below.
					if( listBox == null ) {
						listBox = new CheckedListBox();
						listBox.BorderStyle = BorderStyle.None;
						
						listBox.BeginUpdate();
						listBox.Items.Add( "Explorers" );
						listBox.Items.Add( "Inspectors" );
						listBox.EndUpdate();
						
						listBox.Height = 50;
					}

					edSvc = ( IWindowsFormsEditorService )provider.GetService( typeof( IWindowsFormsEditorService ) );
					if( edSvc != null ) {
						ADXCTPOutlookWindow vm = ( ADXCTPOutlookWindow )value;	
						
						listBox.SetItemCheckState( 0, ( vm & ADXCTPOutlookWindow.olExplorers ) == ADXCTPOutlookWindow.olExplorers ? 
							CheckState.Checked : CheckState.Unchecked );
						listBox.SetItemCheckState( 1, ( vm & ADXCTPOutlookWindow.olInspectors ) == ADXCTPOutlookWindow.olInspectors ?
							CheckState.Checked : CheckState.Unchecked );
						
						// Blocks until the drop-down closes, so the check states read afterwards
						// are the user's choice.
						edSvc.DropDownControl( listBox );
						
						// Rebuilt from zero so that unchecked flags are cleared. With only
						// Inspectors checked, vm becomes olInspectors alone.
						vm = 0;
						if( listBox.GetItemCheckState( 0 ) == CheckState.Checked )
							vm |= ADXCTPOutlookWindow.olExplorers;
						
						if( listBox.GetItemCheckState( 1 ) == CheckState.Checked )
							vm |= ADXCTPOutlookWindow.olInspectors;
						
						value = vm;
					}
				}
				catch( Exception error ) {
					// A failing cast or service call shows the message and falls through to return
					// the value unchanged.
					MessageBox.Show( error.Message, error.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop );
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context ) {
			if( context != null && context.Instance != null )
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle( context );
		}
	}
}
