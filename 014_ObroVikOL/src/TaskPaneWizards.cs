/*
 * Builds the text of the .vsz and .vsdir files that list the Word and PowerPoint task pane items
 * as new-item wizards. In each class, Vsz gives the wizard launch file and Vsdir gives one
 * pipe-separated entry. The per-version and per-language accessors only choose the relative path
 * prefix and the file extension. The [%...%] tokens stay in the text unexpanded, and every line
 * ends with VelbeNiaGenerator.Delimeter.
 */
namespace ObroVik.OL
{
	/// <summary>
	/// Builds the .vsz and .vsdir text for the Word task pane item, with the field layout and
	/// path-depth rules of the Excel builder.
	/// </summary>
	internal class ADXXWdFormWizards
	{
		/// <summary>
		/// These are mutable static fields that Vsdir reads on every call, so assigning them
		/// changes all entries built afterwards.
		/// </summary>
		internal static string ItemName = "OBDELIX Word Task Pane";
		internal static string ItemDesc = "An Advanced Word Task Pane";

		/// <summary>
		/// The three lines are the same for both items except the WIZARD_NAME value, which is the
		/// only thing telling the Word launch file from the PowerPoint one.
		/// </summary>
		private static string Vsz()
		{
			return "VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter + "Wizard=[%wizardprogid%]" + VelbeNiaGenerator.Delimeter + "PARAM=WIZARD_NAME = ADXXWDFORM" + VelbeNiaGenerator.Delimeter;
		}

		/// <summary>
		/// For example, Vsdir("..\\", "cs") gives
		/// "..\ADXWD[%compileversion%]NewOBDELIXWordTaskPane.vsz|0|OBDELIX Word Task Pane|10|An
		/// Advanced Word Task Pane|[%wizardui%]|[%imageid%]|0|OBDELIXWordTaskPane.cs" plus the
		/// delimiter. The up prefix says how many folders above the .vsdir the .vsz lies.
		/// </summary>
		private static string Vsdir(string up, string ext)
		{
			return up + "ADXWD[%compileversion%]NewOBDELIXWordTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXWordTaskPane." + ext + VelbeNiaGenerator.Delimeter;
		}

		/// <summary>
		/// For 2003, the C#, VB and J# entries go up two folders and the _total entries up one.
		/// Chrome goes up one, or none for its total.
		/// </summary>
		internal static string NewOBDELIXWdForm_vsz_2003() { return Vsz(); }
		internal static string NewOBDELIXWdForm_vsdir_2003_CSharp() { return Vsdir("..\\..\\", "cs"); }
		internal static string NewOBDELIXWdForm_vsdir_2003_CSharp_total() { return Vsdir("..\\", "cs"); }
		internal static string NewOBDELIXWdForm_vsdir_2003_VB() { return Vsdir("..\\..\\", "vb"); }
		internal static string NewOBDELIXWdForm_vsdir_2003_VB_total() { return Vsdir("..\\", "vb"); }
		internal static string NewOBDELIXWdForm_vsdir_2003_JSharp() { return Vsdir("..\\..\\", "jsl"); }
		/// <summary>
		/// Returns only a delimiter, so C++ gets an empty line instead of an entry.
		/// </summary>
		internal static string NewOBDELIXWdForm_vsdir_2003_Cpp() { return VelbeNiaGenerator.Delimeter; }
		internal static string NewOBDELIXWdForm_vsdir_2003_Chrome() { return Vsdir("..\\", "pas"); }
		internal static string NewOBDELIXWdForm_vsdir_2003_Chrome_total() { return Vsdir("", "pas"); }
		/// <summary>
		/// The C#, VB and J# prefixes here are one folder shallower than their 2003 counterparts,
		/// while Chrome's match 2003's.
		/// </summary>
		internal static string NewOBDELIXWdForm_vsz_2005() { return Vsz(); }
		internal static string NewOBDELIXWdForm_vsdir_2005_CSharp() { return Vsdir("..\\", "cs"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_CSharp_total() { return Vsdir("", "cs"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_VB() { return Vsdir("..\\", "vb"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_VB_total() { return Vsdir("", "vb"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_JSharp() { return Vsdir("..\\", "jsl"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_Cpp() { return VelbeNiaGenerator.Delimeter; }
		internal static string NewOBDELIXWdForm_vsdir_2005_Chrome() { return Vsdir("..\\", "pas"); }
		internal static string NewOBDELIXWdForm_vsdir_2005_Chrome_total() { return Vsdir("", "pas"); }
	}

	/// <summary>
	/// Builds the .vsz and .vsdir text for the PowerPoint task pane item, with the field layout and
	/// path-depth rules of the Excel builder.
	/// </summary>
	internal class ADXXPpFormWizards
	{
		/// <summary>
		/// Read at each Vsdir call like the Word fields, so assignments affect later output.
		/// </summary>
		internal static string ItemName = "OBDELIX PowerPoint Task Pane";
		internal static string ItemDesc = "An Advanced PowerPoint Task Pane";

		private static string Vsz()
		{
			return "VSWIZARD 7.0" + VelbeNiaGenerator.Delimeter + "Wizard=[%wizardprogid%]" + VelbeNiaGenerator.Delimeter + "PARAM=WIZARD_NAME = ADXXPPFORM" + VelbeNiaGenerator.Delimeter;
		}

		private static string Vsdir(string up, string ext)
		{
			// Same field layout as the Word entry, with the ADXPP prefix and PowerPoint names and
			// file name.
			return up + "ADXPP[%compileversion%]NewOBDELIXPowerPointTaskPane.vsz|0|" + ItemName + "|10|" + ItemDesc + "|[%wizardui%]|[%imageid%]|0|OBDELIXPowerPointTaskPane." + ext + VelbeNiaGenerator.Delimeter;
		}

		/// <summary>
		/// These prefixes mirror the Word accessors one for one, so a path-depth change in one
		/// class should be made in the other too.
		/// </summary>
		internal static string NewOBDELIXPpForm_vsz_2003() { return Vsz(); }
		internal static string NewOBDELIXPpForm_vsdir_2003_CSharp() { return Vsdir("..\\..\\", "cs"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_CSharp_total() { return Vsdir("..\\", "cs"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_VB() { return Vsdir("..\\..\\", "vb"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_VB_total() { return Vsdir("..\\", "vb"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_JSharp() { return Vsdir("..\\..\\", "jsl"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_Cpp() { return VelbeNiaGenerator.Delimeter; }
		internal static string NewOBDELIXPpForm_vsdir_2003_Chrome() { return Vsdir("..\\", "pas"); }
		internal static string NewOBDELIXPpForm_vsdir_2003_Chrome_total() { return Vsdir("", "pas"); }
		internal static string NewOBDELIXPpForm_vsz_2005() { return Vsz(); }
		internal static string NewOBDELIXPpForm_vsdir_2005_CSharp() { return Vsdir("..\\", "cs"); }
		internal static string NewOBDELIXPpForm_vsdir_2005_CSharp_total() { return Vsdir("", "cs"); }
		internal static string NewOBDELIXPpForm_vsdir_2005_VB() { return Vsdir("..\\", "vb"); }
		internal static string NewOBDELIXPpForm_vsdir_2005_VB_total() { return Vsdir("", "vb"); }
		internal static string NewOBDELIXPpForm_vsdir_2005_JSharp() { return Vsdir("..\\", "jsl"); }
		/// <summary>
		/// Like the Word C++ accessor, this yields an empty line.
		/// </summary>
		internal static string NewOBDELIXPpForm_vsdir_2005_Cpp() { return VelbeNiaGenerator.Delimeter; }
		internal static string NewOBDELIXPpForm_vsdir_2005_Chrome() { return Vsdir("..\\", "pas"); }
		internal static string NewOBDELIXPpForm_vsdir_2005_Chrome_total() { return Vsdir("", "pas"); }
	}
}
