#pragma warning restore 1591
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.Design{
	/// <summary>
	///   A OBDELIXShortcutEditor object is the UI type editor.
	/// </summary>	
	/// <remarks>
	///   <para><b>Required imports (C#):</b></para>
	///   <code>using System.ComponentModel;
	/// using System.ComponentModel.Design;
	/// using System.Drawing.Design;
	/// using System.Windows.Forms.Design;</code>
	///   <para><b>Required imports (VB.NET):</b></para>
	///   <code>Imports System.ComponentModel
	/// Imports System.ComponentModel.Design
	/// Imports System.Drawing.Design
	/// Imports System.Windows.Forms.Design</code>
	/// </remarks>
	[ComVisible(false)]
		
	public class OBDELIXShortcutEditor : UITypeEditor{
		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
		private System.Windows.Forms.ListBox listBox = null;
        private const string noneString = "(none)";

		/// <summary>
		///   You must create an instance of the OBDELIXShortcutEditor object to hant it to the item's property grid.
		/// </summary>	
        public OBDELIXShortcutEditor()
		{
			listBox = new System.Windows.Forms.ListBox();
			listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
			listBox.BorderStyle = BorderStyle.None;
			listBox.HorizontalScrollbar = true;
			// Sorted puts every entry, "(none)" included, in alphabetical order; because '(' sorts
			// before letters, "(none)" stays at index 0, and EditValue relies on that position.
			listBox.Sorted = true;
			listBox.BeginUpdate();
            listBox.Items.Add(OBDELIXShortcutEditor.noneString);

            #region Shortcuts
            // This runs over the Keys codes from D0 to Z, which match the ASCII codes for '0' to
            // 'Z', so Convert.ToChar turns each code into its character and the punctuation codes
            // in between fall through both branches.
            for (int i = (int)Keys.D0; i <= (int)Keys.Z; i++)
            {
                char c = System.Convert.ToChar(i);
                if (char.IsLetter(c))
                {
                    listBox.Items.Add("Ctrl+" + Globals.ToUpperOBDELIXChar(c));
                    listBox.Items.Add("Shift+" + Globals.ToUpperOBDELIXChar(c));
                    listBox.Items.Add("Ctrl+Shift+" + Globals.ToUpperOBDELIXChar(c));
                }
                else if (char.IsDigit(c))
                {
                    // Digit entries use the Keys enum names, for example "Ctrl+D5" for Keys.D5,
                    // not the plain digit.
                    listBox.Items.Add("Ctrl+D" + Globals.ToUpperOBDELIXChar(c));
                    listBox.Items.Add("Shift+D" + Globals.ToUpperOBDELIXChar(c));
                    listBox.Items.Add("Ctrl+Shift+D" + Globals.ToUpperOBDELIXChar(c));
                }
            }
            // This covers function keys F1 to F12 only, each with Ctrl, Shift and Ctrl+Shift.
            for (int i = 1; i <= 12; i++)
            {
                listBox.Items.Add("Ctrl+F" + i);
                listBox.Items.Add("Shift+F" + i);
                listBox.Items.Add("Ctrl+Shift+F" + i);
            }
            AddAdditionalShortcuts("Ctrl");
            AddAdditionalShortcuts("Shift");
            AddAdditionalShortcuts("Ctrl+Shift");
            #endregion

            listBox.EndUpdate();
			listBox.Height = 180;
			listBox.Width = 150;
		}
        /// <summary>
        /// The extension is the modifier prefix and each entry joins it to a Keys enum member name
        /// with "+", for example "Ctrl+Shift+Insert".
        /// </summary>
        private void AddAdditionalShortcuts(string extension)
        {
            listBox.Items.Add(extension + "+" + "Insert");
            listBox.Items.Add(extension + "+" + "Delete");
            listBox.Items.Add(extension + "+" + "Back");
            listBox.Items.Add(extension + "+" + "Divide");
            listBox.Items.Add(extension + "+" + "Multiply");
            listBox.Items.Add(extension + "+" + "Subtract");
            listBox.Items.Add(extension + "+" + "Clear");
            listBox.Items.Add(extension + "+" + "Add");
            listBox.Items.Add(extension + "+" + "Escape");
            listBox.Items.Add(extension + "+" + "Space");
            listBox.Items.Add(extension + "+" + "LWin");
            listBox.Items.Add(extension + "+" + "RWin");
            listBox.Items.Add(extension + "+" + "Apps");
            listBox.Items.Add(extension + "+" + "NumLock");
            listBox.Items.Add(extension + "+" + "Up");
            listBox.Items.Add(extension + "+" + "Down");
            listBox.Items.Add(extension + "+" + "Right");
            listBox.Items.Add(extension + "+" + "Left");
            listBox.Items.Add(extension + "+" + "Home");
            listBox.Items.Add(extension + "+" + "End");
            listBox.Items.Add(extension + "+" + "Pause");
            listBox.Items.Add(extension + "+" + "Cancel");
            listBox.Items.Add(extension + "+" + "Prior");
            listBox.Items.Add(extension + "+" + "Next");
            listBox.Items.Add(extension + "+" + "Oemtilde");
            listBox.Items.Add(extension + "+" + "OemMinus");
            listBox.Items.Add(extension + "+" + "OemPlus");
            listBox.Items.Add(extension + "+" + "Oemcomma");
            listBox.Items.Add(extension + "+" + "OemPeriod");
            listBox.Items.Add(extension + "+" + "OemQuestion");
            listBox.Items.Add(extension + "+" + "OemPipe");
            listBox.Items.Add(extension + "+" + "Enter");
            listBox.Items.Add(extension + "+" + "OemSemicolon");
            listBox.Items.Add(extension + "+" + "OemQuotes");
        }
        private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			edSvc.CloseDropDown();
		}
		
		#region UITypeEditor overrides
		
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
						if (value != null){
							String shortcut = (string)value;
							if (shortcut == String.Empty){
								listBox.SelectedIndex = 0;
							}
							else
                            {
                                // FindString finds the first entry that starts with the stored
                                // text, so a partial or unknown value may select a longer entry or
                                // fall back to "(none)"; index 0 is "(none)" itself, so it is not
                                // counted as a match.
                                int index = listBox.FindString(shortcut);
								if (index > 0)
								  listBox.SelectedIndex = index;
								else
								  listBox.SelectedIndex = 0;
							}
						}
						else
							listBox.SelectedIndex = -1;
                        edSvc.DropDownControl(listBox);
						// Index 0 stores an empty string, not the "(none)" text; when nothing is
						// selected (-1) the incoming value is returned unchanged.
						if (listBox.SelectedIndex > 0){
							value = listBox.Items[listBox.SelectedIndex];
                            return value;
                        }
						else if (listBox.SelectedIndex == 0)
							value = String.Empty;
					}
				}
				catch(System.Exception ex){
					System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
			}
			return value;
		}
		
		///<summary>
		/// The GetEditStyle call indicates to the designer which edit style we're using—
		///System.Drawing.Design.UITypeEditorEditStyle.DropDown for example.
		///</summary>
		///<param name="context"> An ITypeDescriptorContext that provides a format context.</param> 
		///<returns> A member of System.Drawing.Design.UITypeEditorEditStyle.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
			if (context != null && context.Instance != null)
				return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
			
			return base.GetEditStyle(context);
		}

		#endregion
	}
}
