/*
 * Turns a release key such as "2008" or "VCS2005EXPRESS" into Visual Studio item-template files on
 * disk, and removes them again. The Create…Wizards and Delete…Wizards dispatchers map the key to a
 * version string from "7.1" to "10.0". They then call a per-version or Express worker for one
 * FormHost. Each create worker builds one late-bound generator, reads texts from it by numeric id,
 * and hands each text to RenderFile, which fills in placeholders and writes the file. The matching
 * delete worker removes the same paths, files before folders. CreateVSTOWizards and
 * DeleteVSTOWizards instead copy and remove embedded zip archives, and no state is kept between
 * calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	/// <summary>
	/// Adds and removes the template files and folders that offer custom form regions for Outlook,
	/// Excel, Word and PowerPoint in the Visual Studio "add new item" dialogs. Every member is
	/// static, and every path comes from VSADXPaths. The text written into .vsz and .vsdir files
	/// comes from the COM class ADXOLUtils.VelbeNiaGenerator.
	/// </summary>
	class WizardInstaller
	{
		#region internal static methods

		/// <summary>
		/// Chooses the image id that GetFormImageID returns. Each create worker passes its own
		/// member, so files written for Outlook get "101" and files written for PowerPoint get
		/// "104". The member order matters only when a value is cast from an integer: 0 is Outlook
		/// and 3 is PowerPoint.
		/// </summary>
		internal enum FormHost
		{
			Outlook,
			Excel,
			Word,
			PowerPoint
		};

		/// <summary>
		/// Maps a host to the string that RenderFile puts in place of Consts.ImageIDTemplate in
		/// every .vsdir file; for example, Excel gives "102". The result is a string because it is
		/// spliced straight into the rendered text.
		/// </summary>
		internal static string GetFormImageID(FormHost formHost)
		{
			// Each case returns directly, so no break is needed and control reaches the throw
			// below only when no case matches.
			switch (formHost)
			{
				case FormHost.Outlook:
					return "101";
				case FormHost.Excel:
					return "102";
				case FormHost.Word:
					return "103";
				case FormHost.PowerPoint:
					return "104";
			}
			// Reached only for a value outside the four named members, such as (FormHost)7 cast
			// from an integer. The create workers call this inside their try block, so the
			// exception leaves the worker and its finally block still releases the generator.
			throw new Exception("Unknown FormHost. (GetFormImageID)");
		}

		#region CreateVSTOWizards
		/// <summary>
		/// Copies eight embedded zip archives, one per host for C# and one per host for Visual
		/// Basic, into the VSTO item locale folders of one Visual Studio release. "2005" selects
		/// "8.0", "2008" selects "9.0" and "2010" selects "10.0"; any other key writes nothing. The
		/// resource name and the target file name share the same base name, so each archive lands
		/// under the name that DeleteVSTOWizards later removes.
		/// </summary>
		internal static void CreateVSTOWizards(string index)
		{
			if (index == "2003")
			{
			}

			// The release branches are separate if statements rather than else-if, but a string
			// can equal at most one key, so at most one branch runs per call.
			if (index == "2005")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				// The locale folder comes from VSADXPaths for this version and language pair. All
				// four C# archives go into it, so the variable must be recomputed before the
				// Visual Basic archives are written.
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "CSharp");

				// Takes the manifest resource name, built from the namespace ObroVik.OL, the
				// Resources folder and the file name, plus the full target path from Path.Combine.
				// A renamed archive needs both strings changed together, and the delete side as
				// well.
				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));

				// The Excel archive follows the same pattern: same base name for the resource and
				// the target, same locale folder.
				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				// Reassigned to the Visual Basic locale folder of the same version. The four
				// archives that follow carry the VB suffix in both the resource name and the file
				// name, mirroring the C# set.
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "VisualBasic");

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));
			}
			// Same eight archives as the "2005" branch, written into the "9.0" folders. Only the
			// version string differs, so a change to the archive list has to be repeated in all
			// three branches and in DeleteVSTOWizards.
			if (index == "2008")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "CSharp");

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				// Switches to the "9.0" Visual Basic locale folder before the four VB archives.
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "VisualBasic");

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));
			}
			// Branch for "10.0"; same shape as the two above, with the version string as the only
			// difference.
			if (index == "2010")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "CSharp");

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				// Switches to the "10.0" Visual Basic locale folder before the four VB archives.
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "VisualBasic");

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));

				FileInstaller.ExtractFileFromResourceAndSaveIt
					("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip",
					Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));
			}
		}

		#endregion CreateVSTOWizards

		#region DeleteVSTOWizards
		/// <summary>
		/// Reverses CreateVSTOWizards for one release key. For each language it deletes the four
		/// archives, then the locale folder, then VSTOItemObroVikFolder. Keys that
		/// CreateVSTOWizards ignores are ignored here as well.
		/// </summary>
		internal static void DeleteVSTOWizards(string index)
		{
			if (index == "2003")
			{
			}

			// Uses the same "8.0" folder and the same four C# file names that CreateVSTOWizards
			// writes for the "2005" key, so each DeleteFile call here targets a file the matching
			// create step wrote.
			if (index == "2005")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				// Recomputed from VSADXPaths rather than stored anywhere, so it lines up with the
				// create side only while VSADXPaths returns the same folder for the same
				// arguments.
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "CSharp");

				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				// Directories go only after their files, and the locale folder before
				// VSTOItemObroVikFolder, so each folder is emptied of this code's files before it
				// is removed.
				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("8.0", "CSharp"));

				// VBNet
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "VisualBasic");

				// Mirrors the C# half with the VB archive names. The locale variable was
				// reassigned just above, so these paths point into the "VisualBasic" folders and
				// not the C# ones.
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));

				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("8.0", "VisualBasic"));
			}
			// Key "2008" removes the "9.0" set written by the matching create branch, in the same
			// file-then-folder order.
			if (index == "2008")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "CSharp");

				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("9.0", "CSharp"));

				// VBNet
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "VisualBasic");

				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));

				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("9.0", "VisualBasic"));
			}
			// Key "2010" removes the "10.0" set, again files first, then the locale folder, then
			// its parent.
			if (index == "2010")
			{
				string szVSTOItemLocaleLCID = string.Empty;

				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "CSharp");

				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOCS.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOCS.zip"));

				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("10.0", "CSharp"));

				// VBNet
				szVSTOItemLocaleLCID = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "VisualBasic");

				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXOlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXXlFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXWdFormVSTOVB.zip"));
				FileInstaller.DeleteFile(Path.Combine(szVSTOItemLocaleLCID, "OBDELIXPpFormVSTOVB.zip"));

				FileInstaller.DeleteDir(szVSTOItemLocaleLCID);
				FileInstaller.DeleteDir(VSADXPaths.VSTOItemObroVikFolder("10.0", "VisualBasic"));
			}
		}

		#endregion DeleteVSTOWizards

		#region Create OLWizards
		/// <summary>
		/// Routes one release key to the Outlook workers. "2003", "2005", "2008" and "2010" become
		/// "7.1", "8.0", "9.0" and "10.0" for the full product, and the four Express keys go to
		/// CreateOLWizardsForExpress with "8.0" or "9.0". A key that matches none of these writes
		/// nothing. wizarduifile and wizardprogid are passed through unchanged to be substituted
		/// into the rendered files.
		/// </summary>
		internal static void CreateOLWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2003")
				CreateOLWizardsForOneVersion("7.1", wizarduifile, wizardprogid);
			if (index == "2005")
				CreateOLWizardsForOneVersion("8.0", wizarduifile, wizardprogid);
			if (index == "2008")
				CreateOLWizardsForOneVersion("9.0", wizarduifile, wizardprogid);
			if (index == "2010")
				CreateOLWizardsForOneVersion("10.0", wizarduifile, wizardprogid);
			// The key itself is passed on as the language argument. The Express worker compares it
			// against the VCS and VB keys to pick exactly one language, and both 2005 keys share
			// the version "8.0".
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				CreateOLWizardsForExpress(index, "8.0", wizarduifile, wizardprogid);
			// The 2008 Express keys share "9.0"; there is no Express mapping to "7.1" or "10.0".
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				CreateOLWizardsForExpress(index, "9.0", wizarduifile, wizardprogid);
			if (index == "D9")
			{
			}
		}
		#endregion Create OLWizards

		#region Create XLWizards
		/// <summary>
		/// Excel counterpart of CreateOLWizards with the same key-to-version mapping; only the
		/// workers it calls differ. A new release key therefore has to be added to all four create
		/// dispatchers and all four delete dispatchers to stay symmetric.
		/// </summary>
		internal static void CreateXLWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2003")
				CreateXLWizardsForOneVersion("7.1", wizarduifile, wizardprogid);
			if (index == "2005")
				CreateXLWizardsForOneVersion("8.0", wizarduifile, wizardprogid);
			if (index == "2008")
				CreateXLWizardsForOneVersion("9.0", wizarduifile, wizardprogid);
			if (index == "2010")
				CreateXLWizardsForOneVersion("10.0", wizarduifile, wizardprogid);
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				CreateXLWizardsForExpress(index, "8.0", wizarduifile, wizardprogid);
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				CreateXLWizardsForExpress(index, "9.0", wizarduifile, wizardprogid);
			if (index == "D9")
			{
			}
		}
		#endregion Create XLWizards

		#region Create WDWizards
		/// <summary>
		/// Word counterpart of CreateOLWizards; same keys, same versions, with the Word workers as
		/// targets.
		/// </summary>
		internal static void CreateWDWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2003")
				CreateWDWizardsForOneVersion("7.1", wizarduifile, wizardprogid);
			if (index == "2005")
				CreateWDWizardsForOneVersion("8.0", wizarduifile, wizardprogid);
			if (index == "2008")
				CreateWDWizardsForOneVersion("9.0", wizarduifile, wizardprogid);
			if (index == "2010")
				CreateWDWizardsForOneVersion("10.0", wizarduifile, wizardprogid);
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				CreateWDWizardsForExpress(index, "8.0", wizarduifile, wizardprogid);
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				CreateWDWizardsForExpress(index, "9.0", wizarduifile, wizardprogid);
			if (index == "D9")
			{
			}
		}
		#endregion Create WDWizards

		#region Create PPWizards
		/// <summary>
		/// PowerPoint counterpart of CreateOLWizards; same keys, same versions, with the PowerPoint
		/// workers as targets.
		/// </summary>
		internal static void CreatePPWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2003")
				CreatePPWizardsForOneVersion("7.1", wizarduifile, wizardprogid);
			if (index == "2005")
				CreatePPWizardsForOneVersion("8.0", wizarduifile, wizardprogid);
			if (index == "2008")
				CreatePPWizardsForOneVersion("9.0", wizarduifile, wizardprogid);
			if (index == "2010")
				CreatePPWizardsForOneVersion("10.0", wizarduifile, wizardprogid);
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				CreatePPWizardsForExpress(index, "8.0", wizarduifile, wizardprogid);
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				CreatePPWizardsForExpress(index, "9.0", wizarduifile, wizardprogid);
			if (index == "D9")
			{
			}
		}
		#endregion Create PPWizards

		#region Delete OLWizards
		/// <summary>
		/// Removes the Outlook template files for one release key, using the same mapping as
		/// CreateOLWizards, so a key given to both reaches the same version folders. Here the
		/// Express checks come after the full-product checks, but the keys are disjoint, so the
		/// order has no effect.
		/// </summary>
		internal static void DeleteOLWizards(string index)
		{
			if (index == "2003")
				DeleteOLWizardsForOneVersion("7.1");
			if (index == "2005")
				DeleteOLWizardsForOneVersion("8.0");
			if (index == "2008")
				DeleteOLWizardsForOneVersion("9.0");
			if (index == "2010")
				DeleteOLWizardsForOneVersion("10.0");
			if (index == "D9")
			{
			}
			// Express keys again double as the language argument, so DeleteOLWizardsForExpress
			// removes only the C# set or only the VB set, matching what the Express create wrote
			// for that key.
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				DeleteOLWizardsForExpress(index, "8.0");
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				DeleteOLWizardsForExpress(index, "9.0");
		}
		#endregion Delete OLWizards

		#region Delete XLWizards
		/// <summary>
		/// Excel deletion dispatcher with the same mapping as DeleteOLWizards.
		/// </summary>
		internal static void DeleteXLWizards(string index)
		{
			if (index == "2003")
				DeleteXLWizardsForOneVersion("7.1");
			if (index == "2005")
				DeleteXLWizardsForOneVersion("8.0");
			if (index == "2008")
				DeleteXLWizardsForOneVersion("9.0");
			if (index == "2010")
				DeleteXLWizardsForOneVersion("10.0");
			if (index == "D9")
			{
			}
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				DeleteXLWizardsForExpress(index, "8.0");
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				DeleteXLWizardsForExpress(index, "9.0");
		}
		#endregion Delete XLWizards

		#region Delete WDWizards
		/// <summary>
		/// Word deletion dispatcher with the same mapping as DeleteOLWizards.
		/// </summary>
		internal static void DeleteWDWizards(string index)
		{
			if (index == "2003")
				DeleteWDWizardsForOneVersion("7.1");
			if (index == "2005")
				DeleteWDWizardsForOneVersion("8.0");
			if (index == "2008")
				DeleteWDWizardsForOneVersion("9.0");
			if (index == "2010")
				DeleteWDWizardsForOneVersion("10.0");
			if (index == "D9")
			{
			}
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				DeleteWDWizardsForExpress(index, "8.0");
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				DeleteWDWizardsForExpress(index, "9.0");
		}
		#endregion Delete WDWizards

		#region Delete PPWizards
		/// <summary>
		/// PowerPoint deletion dispatcher with the same mapping as DeleteOLWizards.
		/// </summary>
		internal static void DeletePPWizards(string index)
		{
			if (index == "2003")
				DeletePPWizardsForOneVersion("7.1");
			if (index == "2005")
				DeletePPWizardsForOneVersion("8.0");
			if (index == "2008")
				DeletePPWizardsForOneVersion("9.0");
			if (index == "2010")
				DeletePPWizardsForOneVersion("10.0");
			if (index == "D9")
			{
			}
			if (index == "VB2005EXPRESS" || index == "VCS2005EXPRESS")
				DeletePPWizardsForExpress(index, "8.0");
			if (index == "VB2008EXPRESS" || index == "VCS2008EXPRESS")
				DeletePPWizardsForExpress(index, "9.0");
		}
		#endregion DeletePPWizards

		internal static void RegisterDelphi10Wizards(string wizarduifile)
		{
		}

		#region CreateOLWizardsForOneVersion
		/// <summary>
		/// Writes the Outlook wizard files for one full Visual Studio version into up to three
		/// language trees: C#, Chrome and VB. For each tree with a non-empty templates path it
		/// renders four texts. The .vsz goes into the templates root, a .vsdir with "..\" removed
		/// also goes into the root, the same .vsdir unchanged goes into the true subfolder, and the
		/// new-form .vsdir goes into the false subfolder. A text that comes back empty is not
		/// written.
		/// </summary>
		internal static void CreateOLWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			// Declared outside the try so the finally block can see it. It stays null if resolving
			// the COM type or creating the instance throws.
			object objWizardGenerator = null;
			// Offset added to each base id: 1 for "7.1" and 2 for the later versions. For "8.0"
			// the C# ids are 6102 for the .vsz and the new-form .vsdir, and 61020 for the items
			// .vsdir; for "7.1" they are 6101 and 61010.
			int index = 0;

			switch (vsVersion)
			{
				case "7.1":
					index = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					// Runs before the try, so no generator exists yet. If DoError returns rather
					// than throws, index stays 0 and the ids fall back to the bare bases, such as
					// 6100 and 61000.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// Everything that touches the generator sits inside this try, so its release in the
			// finally block happens whether the writes succeed or not.
			try
			{
				// Resolves the generator's type from its ProgID. If the class cannot be resolved,
				// the exception is raised here and nothing is written.
				Type myType = CreateTypeOfVelbeNiaGenerator();
				// One COM instance is created per call and reused for every GetItemData read in
				// all three language trees.
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXOlFormWizardsCS
				// An empty templates path skips all four files of this tree.
				// DeleteOLWizardsForOneVersion applies the same test, so creation and removal act
				// on the same set of trees.
				if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					// GetItemData is read as an indexed property through late binding with two
					// arguments, an id and a selector. Here 6100 + index with selector 1 yields
					// the .vsz text. Convert.ToString turns a null result into an empty string,
					// which the next test treats as nothing to write.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6100 + index, 1 }));
					// Empty text means RenderFile is not called and no file is created, so an
					// entry the generator lacks leaves any existing file in place.
					if (szItemData != string.Empty)
					{
						// The text is copied into szInitialData because szItemData is about to
						// receive RenderFile's return value, the written path or an empty string.
						szInitialData = szItemData;
						// The .vsz gets a single substitution, the ProgID passed in as
						// wizardprogid, which is why its template and value arrays hold one
						// element each while the .vsdir files use three.
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					// The id times ten, 61020 for "8.0", with selector 2 returns the items .vsdir
					// text. The same id and selector are read again below for the subfolder copy.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6100 + index) * 10, 2 }));
					// Removes every "..\" from this root copy only, so relative paths in it no
					// longer climb one folder; the subfolder copy read next keeps them. Doing this
					// before the emptiness test is harmless because an empty string stays empty.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						// Three placeholders are replaced by position: the wizard UI file,
						// Consts.CompileVersion and the Outlook image id "101". The template and
						// value arrays must keep the same order and length for the pairing in
						// RenderFile to hold.
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					#region CS Wizard

					// Read a second time instead of reused, because szItemData now holds
					// RenderFile's result rather than the text. This unstripped copy goes to the
					// true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6100 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						// The true subfolder receives the items .vsdir under the same file name as
						// the root copy; only the "..\" handling differs between them.
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					// The base id with selector 2, 6102 for "8.0", returns the new-form .vsdir,
					// which is written into the false subfolder under the NewFolderForm file name.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6100 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}
					#endregion CS Wizard
				}
				#endregion OBDELIXOlFormWizardsCS

				#region OBDELIXOlFormWizardsCHROME
				// The Chrome tree uses the 6800 range, so "8.0" reads 6802 and 68020, with the
				// Chrome templates path and Chrome subfolder paths. Its four steps match the C#
				// tree one for one.
				if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					// .vsz text for Chrome, written to the Chrome templates root with only the
					// ProgID substituted.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6800 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6800 + index) * 10, 2 }));
					// Same root-only removal of "..\" as in the C# tree.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					#region CHROME Wizard

					// Unstripped copy of 68020 (for "8.0") for the Chrome true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6800 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					// New-form .vsdir for Chrome, base id with selector 2, into the false
					// subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6800 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}
					#endregion CHROME Wizard
				}
				#endregion OBDELIXOlFormWizardsCHROME

				#region OBDELIXOlFormWizardsVB
				// VB uses the 6200 range: 6202 and 62020 for 8.0. The subfolder paths come from
				// the VBADX... members of VSADXPaths rather than the OBDELIX ones the other
				// languages use.
				if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					// .vsz text for VB, selector 1, written to the VB templates root with the
					// ProgID substituted.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6200 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					// Items .vsdir for the VB templates root, with the same "..\" removal on the
					// next line.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6200 + index) * 10, 2 }));
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					#region VB Wizard

					// Read again without the removal for the VBADX true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (6200 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}

					// New-form .vsdir for the VBADX false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 6200 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
					}
					#endregion VB Wizard

				}
				#endregion OBDELIXOlFormWizardsVB	
			}
			finally
			{
				// Drops this code's reference to the COM object now rather than waiting for
				// garbage collection. It runs on success and on failure alike. The null test
				// covers the case where CreateTypeOfVelbeNiaGenerator or CreateInstance threw.
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateOLWizardsForOneVersion

		#region CreateXLWizardsForOneVersion
		/// <summary>
		/// Excel twin of CreateOLWizardsForOneVersion: the same four files per tree, using base
		/// 7100 for C#, 7800 for Chrome and 7200 for VB, the Excel file names from Consts, and
		/// image id "102". For "9.0" the C# ids are 7102 and 71020.
		/// </summary>
		internal static void CreateXLWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			// Same offset rule as the Outlook worker: 1 for "7.1", 2 for "8.0" through "10.0", and
			// a DoError call for anything else.
			switch (vsVersion)
			{
				case "7.1":
					index = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				// One generator instance serves all Excel reads in this call and is released in
				// the finally block.
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXXlFormWizardsCS
				if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					// .vsz for C#, id 7100 + index with selector 1, saved under
					// obdelixXLNewOBDELIXXlForm_vsz_FileName.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7100 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					// Items .vsdir, 71010 for "7.1" or 71020 for later versions, destined for the
					// C# templates root.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7100 + index) * 10, 2 }));
					// Root-only removal of "..\", as in the Outlook worker; the subfolder copy
					// below keeps them.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// Unstripped items .vsdir for the C# Excel true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7100 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// New-form Excel .vsdir, base id with selector 2, into the false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7100 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}
				}
				#endregion OBDELIXXlFormWizardsCS

				#region OBDELIXXlFormWizardsCHROME
				// Chrome tree for Excel, reading 7800 + index and (7800 + index) * 10, for example
				// 7802 and 78020 for "8.0".
				if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7800 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7800 + index) * 10, 2 }));
					// Root-only "..\" removal for the Chrome copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// Chrome true-subfolder copy, read again without the removal.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7800 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// Chrome new-form .vsdir into the false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7800 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}
				}
				#endregion OBDELIXXlFormWizardsCHROME

				#region OBDELIXXlFormWizardsVB
				// VB tree for Excel, reading 7200 + index and (7200 + index) * 10, with
				// VBADXExcelItemsPath for both subfolders.
				if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7200 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7200 + index) * 10, 2 }));
					// Root-only "..\" removal for the VB copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// VB true-subfolder copy, read again without the removal.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (7200 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}

					// VB new-form .vsdir into the false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 7200 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
					}
				}
				#endregion OBDELIXXlFormWizardsVB
			}
			finally
			{
				// Releases the generator even when a GetItemData read, a RenderFile write or
				// GetFormImageID throws, matching the other create workers.
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateXLWizardsForOneVersion

		#region CreateWDWizardsForOneVersion
		/// <summary>
		/// Word twin of CreateOLWizardsForOneVersion: base 8100 for C#, 8800 for Chrome and 8200
		/// for VB, the Word file names from Consts, and image id "103". For "10.0" the VB ids are
		/// 8202 and 82020.
		/// </summary>
		internal static void CreateWDWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			// Same version-to-offset rule as the other full-product workers.
			switch (vsVersion)
			{
				case "7.1":
					index = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXWdFormWizardsCS
				if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					// .vsz for C#, 8100 + index with selector 1, named by
					// obdelixWDNewOBDELIXWdForm_vsz_FileName.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 8100 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8100 + index) * 10, 2 }));
					// Root-only "..\" removal for the C# Word copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					// Unstripped C# Word items .vsdir for the true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8100 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					// C# Word new-form .vsdir into the false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 8100 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}
				}
				#endregion OBDELIXWdFormWizardsCS

				#region OBDELIXWdFormWizardsCHROME
				// Chrome tree for Word, reading 8800 + index and its tenfold id.
				if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 8800 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8800 + index) * 10, 2 }));
					// Root-only "..\" removal for the Chrome Word copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8800 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] {  8800 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}
				}
				#endregion OBDELIXWdFormWizardsCHROME

				#region OBDELIXWdFormWizardsVB
				// VB tree for Word, reading 8200 + index and its tenfold id, with
				// VBADXWordItemsPath subfolders.
				if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 8200 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8200 + index) * 10, 2 }));
					// Root-only "..\" removal for the VB Word copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (8200 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 8200 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
					}
				}
				#endregion OBDELIXWdFormWizardsVB	
			}
			finally
			{
				// Releases the Word generator on every exit path, as in the other create workers.
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateWDWizardsForOneVersion

		#region CreateTypeOfVelbeNiaGenerator
		/// <summary>
		/// Returns the COM type registered under the ProgID ADXOLUtils.VelbeNiaGenerator; every
		/// create worker calls it at the top of its try block. Passing true to GetTypeFromProgID
		/// makes an unresolvable ProgID raise an exception from that call, so a worker fails before
		/// it writes any file.
		/// </summary>
		internal static Type CreateTypeOfVelbeNiaGenerator()
		{
			Type myType = Type.GetTypeFromProgID("ADXOLUtils.VelbeNiaGenerator", true);
			if (myType == null)
			{
				throw new Exception("Class ADXOLUtils.VelbeNiaGenerator is not registered.");
			}
			return myType;
		}
		#endregion CreateTypeOfVelbeNiaGenerator

		#region CreatePPWizardsForOneVersion
		/// <summary>
		/// PowerPoint twin of CreateOLWizardsForOneVersion: base 9100 for C#, 9800 for Chrome and
		/// 9200 for VB, the PowerPoint file names from Consts, and image id "104". For "7.1" the C#
		/// ids are 9101 and 91010.
		/// </summary>
		internal static void CreatePPWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			switch (vsVersion)
			{
				case "7.1":
					index = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXPpFormWizardsCS
				// C# tree for PowerPoint; skipped entirely when the C# templates path is empty.
				if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9100 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9100 + index) * 10, 2 }));
					// Root-only "..\" removal for the C# PowerPoint copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					// Unstripped C# PowerPoint items .vsdir for the true subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9100 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					// C# PowerPoint new-form .vsdir into the false subfolder.
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9100 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}
				}
				#endregion OBDELIXPpFormWizardsCS

				#region OBDELIXPpFormWizardsCHROME
				// Chrome tree for PowerPoint, reading 9800 + index and its tenfold id.
				if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9800 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9800 + index) * 10, 2 }));
					// Root-only "..\" removal for the Chrome PowerPoint copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9800 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9800 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}
				}
				#endregion OBDELIXPpFormWizardsCHROME

				#region OBDELIXPpFormWizardsVB
				// VB tree for PowerPoint, reading 9200 + index and its tenfold id, with
				// VBADXPowerPointItemsPath subfolders.
				if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
				{
					szItemData = string.Empty;
					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9200 + index, 1 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9200 + index) * 10, 2 }));
					// Root-only "..\" removal for the VB PowerPoint copy.
					szItemData = szItemData.Replace(@"..\", string.Empty);
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { (9200 + index) * 10, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}

					szItemData = Convert.ToString(
						objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
						null, objWizardGenerator, new object[] { 9200 + index, 2 }));
					if (szItemData != string.Empty)
					{
						szInitialData = szItemData;
						szItemData = RenderFile(
							szInitialData,
							Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
					}
				}
				#endregion OBDELIXPpFormWizardsVB	
			}
			finally
			{
				// Releases the PowerPoint generator on every exit path.
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreatePPWizardsForOneVersion

		#region CreateOLWizardsForExpress
		/// <summary>
		/// Writes Outlook files for one Express edition, where each key names a single language.
		/// Unlike the full-product worker, it has no Chrome tree, writes no .vsdir into the
		/// templates root and applies no "..\" removal. It writes only the .vsz at the Express
		/// templates root and the items and new-form .vsdir files in the two Express subfolders.
		/// </summary>
		internal static void CreateOLWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			// There is no "7.1" case. The dispatchers only map Express keys to "8.0" or "9.0", and
			// any version without a case reaches DoError with index left at 0.
			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXOlFormWizardsCS
				// Matches the whole key string, so "VCS2005EXPRESS" runs only this C# block and
				// the VB block below is skipped; one call never writes both languages.
				if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
					if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						// .vsz for C# Express, id 6100 + index with selector 1, 6102 for both
						// Express versions since index is always 2 here.
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 6100 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						// The items .vsdir, (6100 + index) * 10, goes straight to the true
						// subfolder, since the Express layout has no root copy to strip.
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (6100 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
						}

						// New-form .vsdir into the C# Express false subfolder.
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 6100 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
						}
					}
				#endregion OBDELIXOlFormWizardsCS
				
				#region OBDELIXOlFormWizardsVB
				// VB Express block: the same three files from the 6200 range, written into the
				// VBExpress paths.
				if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
					if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 6200 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (6200 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 6200 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook) });
						}
					}
				#endregion OBDELIXOlFormWizardsVB
			}
			finally
			{
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateOLWizardsForExpress

		#region CreateXLWizardsForExpress
		/// <summary>
		/// Excel Express twin of CreateOLWizardsForExpress, using ids 7102 and 71020 for C# or 7202
		/// and 72020 for VB, with image id "102".
		/// </summary>
		internal static void CreateXLWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXXlFormWizardsCS
				// C# Express block for Excel, chosen only by the two VCS keys.
				if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
					if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 7100 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (7100 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 7100 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
						}
					}
				#endregion OBDELIXXlFormWizardsCS
				
				#region OBDELIXXlFormWizardsVB
				// VB Express block for Excel, chosen only by the two VB keys.
				if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
					if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 7200 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (7200 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 7200 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel) });
						}
					}
				#endregion OBDELIXXlFormWizardsVB
			}
			finally
			{
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateXLWizardsForExpress

		#region CreateWDWizardsForExpress
		/// <summary>
		/// Word Express twin, using ids 8102 and 81020 for C# or 8202 and 82020 for VB, with image
		/// id "103".
		/// </summary>
		internal static void CreateWDWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXWdFormWizardsCS
				// C# Express block for Word, chosen only by the two VCS keys.
				if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
					if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 8100 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (8100 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 8100 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
						}
					}
				#endregion OBDELIXWdFormWizardsCS
				
				#region OBDELIXWdFormWizardsVB
				// VB Express block for Word, chosen only by the two VB keys.
				if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
					if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 8200 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (8200 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 8200 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word) });
						}
					}
				#endregion OBDELIXWdFormWizardsVB	
			}
			finally
			{
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreateWDWizardsForExpress

		#region CreatePPWizardsForExpress
		/// <summary>
		/// PowerPoint Express twin, using ids 9102 and 91020 for C# or 9202 and 92020 for VB, with
		/// image id "104".
		/// </summary>
		internal static void CreatePPWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			object objWizardGenerator = null;
			int index = 0;

			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
					index = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			try
			{
				Type myType = CreateTypeOfVelbeNiaGenerator();
				objWizardGenerator = Activator.CreateInstance(myType);

				string szItemData;
				string szInitialData;

				#region OBDELIXPpFormWizardsCS
				// C# Express block for PowerPoint, chosen only by the two VCS keys.
				if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
					if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 9100 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (9100 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 9100 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
						}
					}
				#endregion OBDELIXPpFormWizardsCS
				
				#region OBDELIXPpFormWizardsVB
				// VB Express block for PowerPoint, chosen only by the two VB keys.
				if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
					if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
					{
						szItemData = string.Empty;
						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 9200 + index, 1 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { (9200 + index) * 10, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
						}

						szItemData = Convert.ToString(
							objWizardGenerator.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
							null, objWizardGenerator, new object[] { 9200 + index, 2 }));
						if (szItemData != string.Empty)
						{
							szInitialData = szItemData;
							szItemData = RenderFile(
								szInitialData,
								Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint) });
						}
					}

				#endregion OBDELIXPpFormWizardsVB	
			}
			finally
			{
				if (objWizardGenerator != null)
					Marshal.ReleaseComObject(objWizardGenerator);
			}
		}
		#endregion CreatePPWizardsForExpress

		#region DeleteOLWizardsForOneVersion
		/// <summary>
		/// Undoes CreateOLWizardsForOneVersion for one version. For each of the C#, Chrome and VB
		/// trees with a non-empty templates path, it removes the two root files and the .vsdir in
		/// each subfolder, then the false subfolder and then the true one. Paths are rebuilt from
		/// VSADXPaths and Consts, so they match the create side only while those return the same
		/// values.
		/// </summary>
		internal static void DeleteOLWizardsForOneVersion(string vsVersion)
		{
			//CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
			{
				// The root .vsz and the stripped root .vsdir go first; they sit directly in the
				// templates folder, which is itself never removed.
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));

				// Subfolders are removed only after their .vsdir files, the false one before the
				// true one.
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true));
			}

			//CHROME
			if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
			{
				// Chrome removal mirrors the C# steps with the Chrome paths.
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXOutlookItemsPath(vsVersion, true));
			}

			//VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
			{
				// VB removal uses the VBADX subfolders, the same ones the create worker writes to.
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(
					VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true));
			}
		}
		#endregion DeleteOLWizardsForOneVersion

		#region DeleteXLWizardsForOneVersion
		/// <summary>
		/// Excel counterpart of DeleteOLWizardsForOneVersion, removing the Excel file names from
		/// the same three trees in the same file-then-folder order.
		/// </summary>
		internal static void DeleteXLWizardsForOneVersion(string vsVersion)
		{
			//CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true));
			}

			//CHROME
			if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXExcelItemsPath(vsVersion, true));
			}

			//VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.VBADXExcelItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXExcelItemsPath(vsVersion, true));
			}
		}
		#endregion DeleteXLWizardsForOneVersion

		#region DeleteWDWizardsForOneVersion
		/// <summary>
		/// Word counterpart of DeleteOLWizardsForOneVersion, removing the Word file names in the
		/// same order.
		/// </summary>
		internal static void DeleteWDWizardsForOneVersion(string vsVersion)
		{
			//CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true));
			}

			//CHROME
			if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXWordItemsPath(vsVersion, true));
			}

			//VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.VBADXWordItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXWordItemsPath(vsVersion, true));
			}
		}
		#endregion DeleteWDWizardsForOneVersion

		#region DeletePPWizardsForOneVersion
		/// <summary>
		/// PowerPoint counterpart of DeleteOLWizardsForOneVersion, removing the PowerPoint file
		/// names in the same order.
		/// </summary>
		internal static void DeletePPWizardsForOneVersion(string vsVersion)
		{
			//CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true));
			}

			//CHROME
			if (VSADXPaths.ChromeItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.ChromeOBDELIXPowerPointItemsPath(vsVersion, true));
			}

			//VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));

				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));

				FileInstaller.DeleteDir(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true));
			}
		}
		#endregion DeletePPWizardsForOneVersion

		#region DeleteOLWizardsForExpress
		/// <summary>
		/// Removes what CreateOLWizardsForExpress wrote: the root .vsz and the two subfolder .vsdir
		/// files, then the false and the true subfolders. No root .vsdir is deleted, because the
		/// Express create writes none. As on creation, the key selects exactly one of the two
		/// blocks.
		/// </summary>
		internal static void DeleteOLWizardsForExpress(string language, string vsVersion)
		{
			//CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					// The .vsz is the only file at the Express templates root; the two .vsdir
					// files live in the subfolders.
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));

					// Folders go after their files, false before true, as in the full-product
					// delete workers.
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true));
				}
			//VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					// The VB Express block deletes the same three names from the VBExpress paths.
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true));
				}
		}
		#endregion DeleteOLWizardsForExpress

		#region DeleteXLWizardsForExpress
		/// <summary>
		/// Excel counterpart of DeleteOLWizardsForExpress, with the Excel file names and paths.
		/// </summary>
		internal static void DeleteXLWizardsForExpress(string language, string vsVersion)
		{
			//CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true));
				}
			//VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true));
				}
		}
		#endregion DeleteXLWizardsForExpress

		#region DeleteWDWizardsForExpress
		/// <summary>
		/// Word counterpart of DeleteOLWizardsForExpress, with the Word file names and paths.
		/// </summary>
		internal static void DeleteWDWizardsForExpress(string language, string vsVersion)
		{
			//CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true));
				}
			//VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true));
				}
		}
		#endregion DeleteWDWizardsForExpress

		#region DeletePPWizardsForExpress
		/// <summary>
		/// PowerPoint counterpart of DeleteOLWizardsForExpress, with the PowerPoint file names and
		/// paths.
		/// </summary>
		internal static void DeletePPWizardsForExpress(string language, string vsVersion)
		{
			//CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS")
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true));
				}
			//VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS")
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != string.Empty)
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressItemsTemplatesPath(vsVersion), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));

					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true));
				}
		}
		#endregion DeletePPWizardsForExpress

		#region RenderFile
		/// <summary>
		/// Fills placeholders in generator text, writes the result to newName and returns newName.
		/// It returns an empty string without touching the disk when data is empty. Each
		/// template[i] is replaced by value[i] for every i below value.Length, and then every ';'
		/// becomes a line break. For example, "a [%wizardprogid%];b" with value "X.Y" is written as
		/// the two lines "a X.Y" and "b".
		/// </summary>
		internal static string RenderFile(string data, string newName, string[] template, string[] value)
		{
			// Declared up front and closed explicitly below rather than through using blocks.
			FileStream fs = null;
			StreamWriter sw = null;

			// Callers pass text from Convert.ToString, which yields an empty string rather than
			// null, so the empty case is the only one tested here.
			if (data != string.Empty)
			{
				// Loops over value, not template, so the arrays are paired by position. A template
				// array shorter than value throws IndexOutOfRangeException inside the try, and the
				// catch skips that substitution like any other failure.
				for (int i = 0; i < value.Length; i++)
				{
					try
					{
						// Replacements run in array order on the already updated text, so a value
						// that contains a later placeholder would itself be replaced.
						// String.Replace throws on a null or empty placeholder, and the catch
						// turns that into a skipped substitution.
						data = data.Replace(template[i], value[i]);
					}
					catch (Exception) { };
				}

				// CreateDirectory builds every missing level, so the subfolders need not exist
				// before the first render into them.
				if (!Directory.Exists(Path.GetDirectoryName(newName)))
					Directory.CreateDirectory(Path.GetDirectoryName(newName));

				// FileMode.Create truncates an existing file, so running the install again
				// overwrites earlier output instead of appending to it.
				fs = new FileStream(newName, FileMode.Create, FileAccess.Write);
				if (fs != null)
				{
					// No encoding is given, so the writer uses UTF-8 without a byte order mark.
					sw = new StreamWriter(fs);
					if (sw != null)
					{
						// Every ';' becomes a line break, so the generator's text arrives as
						// ';'-joined lines. A trailing ';' adds an empty last line, and text
						// without ';' is written as one line. A semicolon meant to stay in the
						// file cannot survive this step.
						foreach (var s in data.Split(';'))
						{
							sw.WriteLine(s);
						}
						// Closing the writer flushes its buffer into fs before the file stream
						// itself is closed.
						sw.Close();
					}
					// Закрываем поток
					fs.Close();
					// Returns the full path that was just written; callers store it in szItemData.
					return newName;
				}
			}

			// Reached only when data was empty; in that case no folder or file is created.
			return "";
		}
		#endregion

		#endregion internal static methods
	}
}
