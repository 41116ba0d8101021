/*
 * Builds the text of wizard-launch (.vsz) files and one-line pipe-delimited directory (.vsdir)
 * entries for new project items, chosen by an integer item code. GetItemData is the single entry
 * point: Index picks the kind of text and Item picks which static builder in the wizard classes to
 * call, and any pair it does not match yields an empty string. Each builder joins fixed text, its
 * class's ItemName and ItemDesc, and the shared Delimeter. Bracketed placeholders such as
 * [%compileversion%] are emitted verbatim and are not replaced here. The builders keep no state
 * beyond those static strings, so they can be called in any order.
 */
using System;
using System.Text;

namespace ObroVik.OL
{
	internal class VelbeNiaGenerator
	{
		/// <summary>
		/// Line terminator appended after every generated line, in every wizard class. It is a
		/// mutable static, so reassigning it changes all later output. For example, setting it to
		/// "\n" makes each .vsdir entry end in a bare line feed instead of Environment.NewLine.
		/// </summary>
		internal static string Delimeter = Environment.NewLine;
        
        #region IDE Items
        /// <summary>
        /// Resolves a COM class by its ProgID so callers can create it late-bound. Passing true
        /// asks GetTypeFromProgID to throw when the ProgID cannot be resolved, and a null result is
        /// also turned into an Exception that names the class.
        /// </summary>
        internal static Type CreateTypeOfVelbeNiaGenerator()
        {
            Type type = Type.GetTypeFromProgID("ADXOLUtils.VelbeNiaGenerator", true);
            if (type == null)
            {
                throw new Exception("Class ADXOLUtils.VelbeNiaGenerator is not registered.");
            }
            return type;
        }

        static private string InternalGetItemData(int Item, int Index)
        {
            return "";
        }

        /// <summary>
        /// Dispatches on Index first and then on Item. Item codes follow a digit pattern: the
        /// leading digit picks the wizard class (6 for the folder form, 7 for the Excel pane, and 8
        /// and 9 for the two other form classes), the second digit picks the language (1 C#, 2 VB,
        /// 3 J#, 4 C++, 8 Chrome), and the last two digits pick 2003 (01) or 2005 (02). A trailing
        /// extra 0 asks for the _total entry, which exists only under Index 2. For example, (72020,
        /// 2) returns the 2005 VB _total Excel entry, while (61010, 1) falls through and returns
        /// "".
        /// </summary>
        internal static string GetItemData(int Item, int Index)
        {
            switch (Index)
            {
                // Index 1 returns the .vsz launch text. It depends only on the wizard class and
                // the year, so all five language digits for a class and year map to the same
                // builder.
                case 1:                        //VSZ
                    switch (Item)
                    {
                        // Folder-form codes ending in 01 (C#, VB, J#, C++, Chrome) all share the
                        // 2003 .vsz text.
                        case 6101:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2003();
                        case 6201:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2003();
                        case 6301:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2003();
                        case 6401:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2003();
                        case 6801:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2003();
                        // Folder-form codes ending in 02 all share the 2005 .vsz text.
                        case 6102:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2005();
                        case 6202:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2005();
                        case 6302:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2005();
                        case 6402:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2005();
                        case 6802:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsz_2005();
                        // The Excel-pane class follows the same 01/02 year split as the folder
                        // form above.
                        case 7101:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2003();
                        case 7201:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2003();
                        case 7301:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2003();
                        case 7401:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2003();
                        case 7801:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2003();
                        case 7102:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2005();
                        case 7202:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2005();
                        case 7302:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2005();
                        case 7402:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2005();
                        case 7802:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsz_2005();
                        // Codes starting with 8 are served by ADXXWdFormWizards, using the same
                        // year and language layout.
                        case 8101:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2003();
                        case 8201:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2003();
                        case 8301:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2003();
                        case 8401:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2003();
                        case 8801:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2003();
                        case 8102:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2005();
                        case 8202:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2005();
                        case 8302:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2005();
                        case 8402:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2005();
                        case 8802:
                            return ADXXWdFormWizards.NewOBDELIXWdForm_vsz_2005();
						// Codes starting with 9 are served by ADXXPpFormWizards, using the same
						// layout.
						case 9101:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2003();
						case 9201:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2003();
						case 9301:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2003();
						case 9401:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2003();
						case 9801:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2003();
						case 9102:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2005();
						case 9202:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2005();
						case 9302:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2005();
						case 9402:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2005();
						case 9802:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsz_2005();
                    }
                    // Breaking out of the outer case lets an unmatched Item reach the shared
                    // return of "" below instead of throwing.
                    break;
                // Index 2 returns a .vsdir entry, so every language needs its own builder.
                // Five-digit codes (a four-digit code times 10) pick the _total variant, which
                // points one directory level shallower.
                case 2:
                    switch (Item)
                    {
                        // 6101 is the folder-form C# 2003 entry, and 61010 just below is its
                        // _total form. C++ (6401) and J# (6301) have no _total code.
                        case 6101:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_CSharp();
                        case 61010:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_CSharp_total();
                        case 6201:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_VB();
                        case 62010:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_VB_total();
                        case 6301:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_JSharp();
                        case 6401:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_Cpp();
                        case 6801:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_Chrome();
                        case 68010:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2003_Chrome_total();
                        // These are the 2005 folder-form entries. The _total codes again append a
                        // 0 to the base code, for example 6102 becomes 61020.
                        case 6102:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_CSharp();
                        case 61020:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_CSharp_total();
                        case 6202:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_VB();
                        case 62020:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_VB_total();
                        case 6302:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_JSharp();
                        case 6402:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_Cpp();
                        case 6802:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_Chrome();
                        case 68020:
                            return OBDELIXOlFolderFormWizards.NewFolderForm_vsdir_2005_Chrome_total();
                        // Excel-pane .vsdir entries use the same code scheme as the folder form,
                        // with a leading digit of 7.
                        case 7101:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_CSharp();
                        case 71010:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_CSharp_total();
                        case 7201:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_VB();
                        case 72010:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_VB_total();
                        case 7301:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_JSharp();
                        case 7401:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_Cpp();
                        case 7801:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_Chrome();
                        case 78010:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2003_Chrome_total();
                        case 7102:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_CSharp();
                        case 71020:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_CSharp_total();
                        case 7202:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_VB();
                        case 72020:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_VB_total();
                        case 7302:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_JSharp();
                        case 7402:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_Cpp();
                        case 7802:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_Chrome();
                        case 78020:
                            return ADXXXlFormWizards.NewOBDELIXXlForm_vsdir_2005_Chrome_total();
						// Leading digit 8 is served by ADXXWdFormWizards, using identical
						// language, year and _total suffixes.
						case 8101:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_CSharp();
						case 81010:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_CSharp_total();
						case 8201:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_VB();
						case 82010:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_VB_total();
						case 8301:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_JSharp();
						case 8401:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_Cpp();
						case 8801:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_Chrome();
						case 88010:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2003_Chrome_total();
						case 8102:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_CSharp();
						case 81020:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_CSharp_total();
						case 8202:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_VB();
						case 82020:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_VB_total();
						case 8302:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_JSharp();
						case 8402:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_Cpp();
						case 8802:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_Chrome();
						case 88020:
							return ADXXWdFormWizards.NewOBDELIXWdForm_vsdir_2005_Chrome_total();
						// Leading digit 9 is served by ADXXPpFormWizards, again with identical
						// suffixes.
						case 9101:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_CSharp();
						case 91010:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_CSharp_total();
						case 9201:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_VB();
						case 92010:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_VB_total();
						case 9301:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_JSharp();
						case 9401:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_Cpp();
						case 9801:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_Chrome();
						case 98010:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2003_Chrome_total();
						case 9102:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_CSharp();
						case 91020:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_CSharp_total();
						case 9202:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_VB();
						case 92020:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_VB_total();
						case 9302:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_JSharp();
						case 9402:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_Cpp();
						case 9802:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_Chrome();
						case 98020:
							return ADXXPpFormWizards.NewOBDELIXPpForm_vsdir_2005_Chrome_total();
                    }
                    break;
            }
            // Reached for any Index other than 1 or 2, or for any Item that matches no case.
            // Callers get an empty string rather than an exception or null.
            return "";
        }
        #endregion
    }

	#region Item Wizards
	/// <summary>
	/// Builders for the folder-form item. The entry's relative path depth depends on year and
	/// variant: 2003 entries start with "..\..\" and their _total forms with "..\". 2005 entries
	/// start with "..\" and their _total forms with no prefix. Chrome follows the 2005 depths in
	/// both years.
	/// </summary>
	internal class OBDELIXOlFolderFormWizards 
	{
		/// <summary>
		/// Spliced into the third pipe-separated field of every .vsdir entry built by this class.
		/// Because it is a mutable static, changing it renames all of this class's entries.
		/// </summary>
		internal static string  ItemName = "OBDELIX Outlook Form";
		/// <summary>
		/// Spliced into the fifth pipe-separated field of each entry, after the literal 10.
		/// </summary>
		internal static string  ItemDesc = "An Advanced Outlook Form";
		/// <summary>
		/// Returns three Delimeter-terminated lines. Unlike the 2005 version and the Excel
		/// builders, each of these lines ends with a semicolon.
		/// </summary>
		internal static string NewFolderForm_vsz_2003()
		{
			//VSWIZARD 7.0
			//Wizard=[%wizardprogid%];
			//PARAM=WIZARD_NAME = ADXOLFOLDERFORM;
			StringBuilder sb = new StringBuilder();
			sb.Append("VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter);
			sb.Append("Wizard=[%wizardprogid%];" + VelbeNiaGenerator.Delimeter);
			sb.Append("PARAM=WIZARD_NAME = ADXOLFOLDERFORM;" + VelbeNiaGenerator.Delimeter);

			return sb.ToString();
		}

		/// <summary>
		/// Two levels up ("..\..\") and a .cs target file name. The other fields come from ItemName
		/// and ItemDesc, so the entry tracks any change to them.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_CSharp()
		{
			//..\..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The _total form of the 2003 C# entry: the same fields with the path one level shallower
		/// ("..\").
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_CSharp_total()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// The same as the 2003 C# entry except that the target file ends in .vb.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_VB()
		{
			//..\..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The VB _total form, one directory level shallower than NewFolderForm_vsdir_2003_VB.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_VB_total()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// A J# entry with a .jsl target. It has no _total counterpart, and GetItemData has no
		/// 63010 code.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_JSharp()
		{
			//..\..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.jsl
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.jsl" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Returns only a Delimeter, so Item 6401 under Index 2 yields a single blank line rather
		/// than "". This separates the C++ case from an unmatched code.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_Cpp()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Unlike the other 2003 languages, the Chrome entry starts one level up ("..\"), matching
		/// the 2005 depth, and names a .pas file.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_Chrome()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The Chrome _total entry has no relative prefix at all, so the .vsz is expected in the
		/// same directory as the .vsdir.
		/// </summary>
		internal static string NewFolderForm_vsdir_2003_Chrome_total()
		{
			//ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		//*************************************************************************
		//2005
		
		internal static string NewFolderForm_vsz_2005()
		{
			//VSWIZARD 7.0
			//Wizard=[%wizardprogid%]
			//PARAM=WIZARD_NAME = ADXOLFOLDERFORM

			StringBuilder sb = new StringBuilder();
			// This header block matches NewFolderForm_vsz_2003 except that none of the lines ends
			// with a semicolon.
			sb.Append("VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter);
			sb.Append("Wizard=[%wizardprogid%]" + VelbeNiaGenerator.Delimeter);
			sb.Append("PARAM=WIZARD_NAME = ADXOLFOLDERFORM" + VelbeNiaGenerator.Delimeter);

			return sb.ToString();
		}

		/// <summary>
		/// The 2005 entries sit one level up ("..\"), one level shallower than the 2003 C# entry.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_CSharp()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The 2005 _total entries drop the relative prefix entirely.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_CSharp_total()
		{
			//ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}


		/// <summary>
		/// A VB entry at the 2005 depth ("..\") with a .vb target.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_VB()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The VB _total entry for 2005, with no path prefix.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_VB_total()
		{
			//ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// The 2005 J# entry has no _total counterpart, the same as in 2003.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_JSharp()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.jsl
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.jsl" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Like the 2003 C++ builder, it returns just the Delimeter, so code 6402 produces a blank
		/// line.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_Cpp()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// The Chrome 2005 entry is the same as the 2003 Chrome entry, since Chrome already used
		/// the "..\" depth there.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_Chrome()
		{
			//..\ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The Chrome 2005 _total entry is the same as the 2003 one, with no prefix.
		/// </summary>
		internal static string NewFolderForm_vsdir_2005_Chrome_total()
		{
			//ADXOL[%compileversion%]NewFolderForm.vsz|0|OBDELIX Outlook Form|10|An Advanced Outlook Form|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXOL[%compileversion%]NewFolderForm.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXOlForm.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
	}

	/// <summary>
	/// Builders for the Excel task-pane item. They mirror the folder-form class: the same field
	/// layout and path-depth rules, with the ADXXL…NewOBDELIXExcelTaskPane.vsz launch file and
	/// OBDELIXExcelTaskPane.* targets.
	/// </summary>
	internal class ADXXXlFormWizards
	{
		/// <summary>
		/// Name field for every Excel-pane .vsdir entry. It is independent of
		/// OBDELIXOlFolderFormWizards.ItemName, so changing one does not affect the other.
		/// </summary>
		internal static string ItemName = "OBDELIX Excel Task Pane";
		internal static string ItemDesc = "An Advanced Excel Task Pane";
		/// <summary>
		/// Writes the three-line header naming the ADXXXLFORM wizard, with no trailing semicolons.
		/// GetItemData uses it for every 2003 code starting with 7.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsz_2003()
		{
			//VSWIZARD 7.0
			//Wizard=[%wizardprogid%]
			//PARAM=WIZARD_NAME = ADXXXLFORM
			StringBuilder sb = new StringBuilder();
			sb.Append("VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter);
			sb.Append("Wizard=[%wizardprogid%]" + VelbeNiaGenerator.Delimeter);
			sb.Append("PARAM=WIZARD_NAME = ADXXXLFORM" + VelbeNiaGenerator.Delimeter);

			return sb.ToString();
		}

		/// <summary>
		/// A 2003 C# entry two levels up ("..\..\").
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_CSharp()
		{
			//..\..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The _total form of the 2003 C# entry, one level up.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_CSharp_total()
		{
			//..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// A 2003 VB entry two levels up with a .vb target.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_VB()
		{
			//..\..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The 2003 VB _total entry, one level up.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_VB_total()
		{
			//..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// A 2003 J# entry; it has no _total variant and no 73010 code.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_JSharp()
		{
			//..\..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.jsl
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.jsl" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Returns only the Delimeter, so code 7401 gives a blank line instead of an entry.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_Cpp()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// There is no sample-output comment here. It builds a one-level-up ("..\") entry with a
		/// .pas target, like the folder-form Chrome builder.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_Chrome()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The Chrome _total entry with no prefix, reached through code 78010.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2003_Chrome_total()
		{
			//ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		//*************************************************************************
		//2005
		
		internal static string NewOBDELIXXlForm_vsz_2005()
		{
			//VSWIZARD 7.0
			//Wizard=[%wizardprogid%]
			//PARAM=WIZARD_NAME = ADXXXLFORM
			StringBuilder sb = new StringBuilder();
			// Writes text identical to NewOBDELIXXlForm_vsz_2003, so 7101 and 7102 under Index 1
			// return the same string.
			sb.Append("VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter);
			sb.Append("Wizard=[%wizardprogid%]" + VelbeNiaGenerator.Delimeter);
			sb.Append("PARAM=WIZARD_NAME = ADXXXLFORM" + VelbeNiaGenerator.Delimeter);

			return sb.ToString();
		}

		/// <summary>
		/// The 2005 C# entry at "..\", one level shallower than its 2003 counterpart.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_CSharp()
		{
			//..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The 2005 C# _total entry, with no path prefix.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_CSharp_total()
		{
			//ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.cs" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}


		/// <summary>
		/// The 2005 VB entry at "..\".
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_VB()
		{
			//..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// The 2005 VB _total entry, with no prefix.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_VB_total()
		{
			//ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.vb" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// The 2005 J# entry; like 2003, it has no _total form.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_JSharp()
		{
			//..\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.jsl
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.jsl" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Returns only the Delimeter, the same as the other C++ builders.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_Cpp()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}

		/// <summary>
		/// Produces exactly the same string as NewOBDELIXXlForm_vsdir_2003_Chrome.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_Chrome()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("..\\ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
		/// <summary>
		/// Produces exactly the same string as NewOBDELIXXlForm_vsdir_2003_Chrome_total, reached
		/// through code 78020.
		/// </summary>
		internal static string NewOBDELIXXlForm_vsdir_2005_Chrome_total()
		{
			//ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|OBDELIX Excel Task Pane|10|An Advanced Excel Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas
			StringBuilder sb = new StringBuilder();
			sb.Append("ADXXL[%compileversion%]NewOBDELIXExcelTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXExcelTaskPane.pas" + VelbeNiaGenerator.Delimeter);
			
			return sb.ToString();
		}
	}
	#endregion
}
