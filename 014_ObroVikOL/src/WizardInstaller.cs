/*
 * Installs and removes Visual Studio item-wizard files (.vsz and .vsdir) that add form items for
 * Outlook, Excel, Word and PowerPoint projects, in both C# and Visual Basic. The dispatch methods
 * (CreateOLWizards, DeleteXLWizards and their peers) turn an index string into a version string
 * such as "12.0" and call a per-version or Express worker. The *Wizards2 methods instead take an
 * integer version of 15 or more and write into every install folder the setup configuration API
 * reports. Each worker reads template text from VelbeNiaGenerator.GetItemData, fills placeholders
 * through RenderFile and writes three files per language. Delete methods remove the same names and
 * then the folders, so both sides must agree on the VSADXPaths and Consts values.
 * CreateVSTOWizards and DeleteVSTOWizards handle a separate set of zip templates taken from
 * embedded resources.
 */
using System;
using PelteLor;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.IO;
using Microsoft.VisualStudio.Setup.Configuration;

namespace ObroVik.OL
{
	/// <summary>
	/// Static-only helper with no fields, so each call depends only on its arguments, the file
	/// system and the VSADXPaths, Consts and VelbeNiaGenerator lookups. A Delete call only finds
	/// what a Create call wrote with the same version string and the same resolved paths.
	/// </summary>
	internal class WizardInstaller
	{
		/// <summary>
		/// Hosts that get a form item. The numeric values are not read in this class, but the image
		/// IDs from GetFormImageID end in the value plus one: Outlook 0 gives x01 and PowerPoint 3
		/// gives x04.
		/// </summary>
		internal enum FormHost : int
		{
			Outlook = 0,
			Excel = 1,
			Word = 2,
			PowerPoint = 3,
		}

		/// <summary>
		/// Returns the image-ID text for a host's .vsdir entry, chosen by an exact string match on
		/// vsVersion. "11.0", "12.0", "14.0", "15.0", "16.0" and "17.0" give the 300 series;
		/// anything else, including "10.0", "13.0", "8.0", "16" without ".0" or null, gives the 100
		/// series. For example, Excel with "10.0" returns "102" and Excel with "16.0" returns
		/// "302". RenderFile puts the result in place of Consts.ImageIDTemplate.
		/// </summary>
		internal static string GetFormImageID(FormHost formHost, string vsVersion)
		{
			switch (formHost)
			{
				// Each case repeats its own version list, so a new Visual Studio version must be
				// added to all four lists for the hosts to change series together.
				case FormHost.Outlook:
					if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0" || vsVersion == "15.0"
						|| vsVersion == "16.0" || vsVersion == "17.0")
						return "301";
					else
						return "101";
				// Excel follows the same split as Outlook, with the last digit 2 in both series.
				case FormHost.Excel:
					if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0" || vsVersion == "15.0"
						|| vsVersion == "16.0" || vsVersion == "17.0")
						return "302";
					else
						return "102";
				// Word uses the last digit 3, so "14.0" gives "303" and "9.0" gives "103".
				case FormHost.Word:
					if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0" || vsVersion == "15.0"
						|| vsVersion == "16.0" || vsVersion == "17.0")
						return "303";
					else
						return "103";
				// PowerPoint uses the last digit 4, so "17.0" gives "304".
				case FormHost.PowerPoint:
					if (vsVersion == "11.0" || vsVersion == "12.0" || vsVersion == "14.0" || vsVersion == "15.0"
						|| vsVersion == "16.0" || vsVersion == "17.0")
						return "304";
					else
						return "104";
				// Reached only with a FormHost cast from an integer outside 0 to 3, such as
				// (FormHost)7. Every call in this class passes a named member.
				default:
					throw new Exception("Unknown FormHost. (GetFormImageID)");
			}
		}

		/// <summary>
		/// Extracts eight embedded zip templates, four archives each for C# and Visual Basic, into
		/// the folder that VSADXPaths.VSTOItemObroVikLocaleFolder returns for the version and
		/// language. The index is a year string: "2005" selects "8.0", "2008" selects "9.0" and
		/// "2010" selects "10.0". Any other value, including null, matches no branch and writes
		/// nothing. Each resource is saved under the file name that follows its resource prefix, so
		/// renaming a resource also means changing DeleteVSTOWizards.
		/// </summary>
		internal static void CreateVSTOWizards(string index)
		{
			if (index == "2005")
			{
				// folder is assigned the C# locale folder first and then reassigned to the
				// VisualBasic one, so the two sets of writes never share a target folder.
				string folder = string.Empty;

				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "CSharp");
				{
					// The four C# archive names differ only in the two letters before
					// "FormVSTOCS". DeleteVSTOWizards removes exactly these four names from the
					// same folder.
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip", Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip", Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
				}
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "VisualBasic");
				{
					// The same four archives in their VB build, written to the VisualBasic locale
					// folder for "8.0".
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip", Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip", Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
				}
			}
			// The year checks are separate ifs, not else-ifs. Because the strings differ, at most
			// one block runs per call.
			if (index == "2008")
			{
				string folder = string.Empty;

				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "CSharp");
				{
					// Same C# extraction as the 2005 block, but into the "9.0" locale folder.
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip", Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip", Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
				}
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "VisualBasic");
				{
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip", Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip", Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
				}
			}
			// "2010" is the newest year handled here. A later year string falls through all three
			// checks and returns without writing.
			if (index == "2010")
			{
				string folder = string.Empty;

				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "CSharp");
				{
					// C# archives for "10.0". An existing file of the same name is handled as
					// ExtractFileFromResourceAndSaveIt decides.
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOCS.zip", Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOCS.zip", Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOCS.zip", Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
				}
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "VisualBasic");
				{
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXOlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXXlFormVSTOVB.zip", Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXWdFormVSTOVB.zip", Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.ExtractFileFromResourceAndSaveIt("ObroVik.OL.Resources.OBDELIXPpFormVSTOVB.zip", Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
				}
			}
		}

		/// <summary>
		/// Reverses CreateVSTOWizards for the same year-string index. For each language it removes
		/// the four archives, then the locale folder, then the folder from VSTOItemObroVikFolder.
		/// Files go before DeleteDir on the folder that held them, and the locale folder goes
		/// before the VSTOItemObroVikFolder one. An unknown index does nothing.
		/// </summary>
		internal static void DeleteVSTOWizards(string index)
		{
			if (index == "2005")
			{
				string folder = string.Empty;
				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "CSharp");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
					// Runs only after the four archives this class wrote here are gone. Anything
					// else in the folder is not touched by the calls above.
					FileInstaller.DeleteDir(folder);
				}
				// CreateVSTOWizards never writes into this folder directly. It is cleared here
				// only after its locale folder has been handled.
				folder = VSADXPaths.VSTOItemObroVikFolder("8.0", "CSharp");
				FileInstaller.DeleteDir(folder);
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("8.0", "VisualBasic");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
					FileInstaller.DeleteDir(folder);
				}
				// The VB pass mirrors the C# pass and does not depend on its success.
				folder = VSADXPaths.VSTOItemObroVikFolder("8.0", "VisualBasic");
				FileInstaller.DeleteDir(folder);
			}
			// Year "2008" maps to "9.0", matching the mapping used by CreateVSTOWizards.
			if (index == "2008")
			{
				string folder = string.Empty;
				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "CSharp");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
					FileInstaller.DeleteDir(folder);
				}
				folder = VSADXPaths.VSTOItemObroVikFolder("9.0", "CSharp");
				FileInstaller.DeleteDir(folder);
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("9.0", "VisualBasic");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
					FileInstaller.DeleteDir(folder);
				}
				folder = VSADXPaths.VSTOItemObroVikFolder("9.0", "VisualBasic");
				FileInstaller.DeleteDir(folder);
			}
			// Year "2010" maps to "10.0", the last year DeleteVSTOWizards handles.
			if (index == "2010")
			{
				string folder = string.Empty;
				// CS
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "CSharp");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOCS.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOCS.zip"));
					FileInstaller.DeleteDir(folder);
				}
				// Removed after the "10.0" C# locale folder, in the same order as the other years.
				folder = VSADXPaths.VSTOItemObroVikFolder("10.0", "CSharp");
				FileInstaller.DeleteDir(folder);
				// VB
				folder = VSADXPaths.VSTOItemObroVikLocaleFolder("10.0", "VisualBasic");
				{
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXOlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXXlFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXWdFormVSTOVB.zip"));
					FileInstaller.DeleteFile(Path.Combine(folder, "OBDELIXPpFormVSTOVB.zip"));
					FileInstaller.DeleteDir(folder);
				}
				folder = VSADXPaths.VSTOItemObroVikFolder("10.0", "VisualBasic");
				FileInstaller.DeleteDir(folder);
			}
		}

		/// <summary>
		/// Maps an index string to an Outlook worker call. "2010" becomes "10.0", and "11", "12",
		/// "14", "15", "16" and "17" become that number plus ".0"; there is no "13". Express
		/// indices such as "VB12EXPRESS" or "VCS12EXPRESS" go to CreateOLWizardsForExpress with the
		/// index unchanged as language and "12.0" as version; Express stops at 15. An unmatched
		/// index does nothing. wizarduifile and wizardprogid become placeholder values in
		/// RenderFile.
		/// </summary>
		internal static void CreateOLWizards(string index, string wizarduifile, string wizardprogid)
		{
			// "2010" is the one plain index given as a year. The rest use the major number, so
			// "10" would match nothing.
			if (index == "2010") { CreateOLWizardsForOneVersion("10.0", wizarduifile, wizardprogid); }
			if (index == "11") { CreateOLWizardsForOneVersion("11.0", wizarduifile, wizardprogid); }
			if (index == "12") { CreateOLWizardsForOneVersion("12.0", wizarduifile, wizardprogid); }
			if (index == "14") { CreateOLWizardsForOneVersion("14.0", wizarduifile, wizardprogid); }
			if (index == "15") { CreateOLWizardsForOneVersion("15.0", wizarduifile, wizardprogid); }
			if (index == "16") { CreateOLWizardsForOneVersion("16.0", wizarduifile, wizardprogid); }
			if (index == "17") { CreateOLWizardsForOneVersion("17.0", wizarduifile, wizardprogid); }

			// The whole index is passed on as language so the Express worker can tell VB from C#
			// by prefix. Only one language is written per call.
			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { CreateOLWizardsForExpress(index, "10.0", wizarduifile, wizardprogid); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { CreateOLWizardsForExpress(index, "11.0", wizarduifile, wizardprogid); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { CreateOLWizardsForExpress(index, "12.0", wizarduifile, wizardprogid); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { CreateOLWizardsForExpress(index, "14.0", wizarduifile, wizardprogid); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { CreateOLWizardsForExpress(index, "15.0", wizarduifile, wizardprogid); }
		}

		/// <summary>
		/// Same index table as CreateOLWizards, routed to the Excel workers. "16" and "17" reach
		/// CreateXLWizardsForOneVersion, whose switch accepts them with offset 2.
		/// </summary>
		internal static void CreateXLWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2010") { CreateXLWizardsForOneVersion("10.0", wizarduifile, wizardprogid); }
			if (index == "11") { CreateXLWizardsForOneVersion("11.0", wizarduifile, wizardprogid); }
			if (index == "12") { CreateXLWizardsForOneVersion("12.0", wizarduifile, wizardprogid); }
			if (index == "14") { CreateXLWizardsForOneVersion("14.0", wizarduifile, wizardprogid); }
			if (index == "15") { CreateXLWizardsForOneVersion("15.0", wizarduifile, wizardprogid); }
			if (index == "16") { CreateXLWizardsForOneVersion("16.0", wizarduifile, wizardprogid); }
			if (index == "17") { CreateXLWizardsForOneVersion("17.0", wizarduifile, wizardprogid); }

			// Express Excel calls stop at "15.0", matching the version switch in
			// CreateXLWizardsForExpress.
			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { CreateXLWizardsForExpress(index, "10.0", wizarduifile, wizardprogid); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { CreateXLWizardsForExpress(index, "11.0", wizarduifile, wizardprogid); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { CreateXLWizardsForExpress(index, "12.0", wizarduifile, wizardprogid); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { CreateXLWizardsForExpress(index, "14.0", wizarduifile, wizardprogid); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { CreateXLWizardsForExpress(index, "15.0", wizarduifile, wizardprogid); }
		}

		/// <summary>
		/// Same index table, routed to the Word workers with unchanged wizarduifile and
		/// wizardprogid.
		/// </summary>
		internal static void CreateWDWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2010") { CreateWDWizardsForOneVersion("10.0", wizarduifile, wizardprogid); }
			if (index == "11") { CreateWDWizardsForOneVersion("11.0", wizarduifile, wizardprogid); }
			if (index == "12") { CreateWDWizardsForOneVersion("12.0", wizarduifile, wizardprogid); }
			if (index == "14") { CreateWDWizardsForOneVersion("14.0", wizarduifile, wizardprogid); }
			if (index == "15") { CreateWDWizardsForOneVersion("15.0", wizarduifile, wizardprogid); }
			if (index == "16") { CreateWDWizardsForOneVersion("16.0", wizarduifile, wizardprogid); }
			if (index == "17") { CreateWDWizardsForOneVersion("17.0", wizarduifile, wizardprogid); }

			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { CreateWDWizardsForExpress(index, "10.0", wizarduifile, wizardprogid); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { CreateWDWizardsForExpress(index, "11.0", wizarduifile, wizardprogid); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { CreateWDWizardsForExpress(index, "12.0", wizarduifile, wizardprogid); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { CreateWDWizardsForExpress(index, "14.0", wizarduifile, wizardprogid); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { CreateWDWizardsForExpress(index, "15.0", wizarduifile, wizardprogid); }
		}

		/// <summary>
		/// Same index table, routed to the PowerPoint workers.
		/// </summary>
		internal static void CreatePPWizards(string index, string wizarduifile, string wizardprogid)
		{
			if (index == "2010") { CreatePPWizardsForOneVersion("10.0", wizarduifile, wizardprogid); }
			if (index == "11") { CreatePPWizardsForOneVersion("11.0", wizarduifile, wizardprogid); }
			if (index == "12") { CreatePPWizardsForOneVersion("12.0", wizarduifile, wizardprogid); }
			if (index == "14") { CreatePPWizardsForOneVersion("14.0", wizarduifile, wizardprogid); }
			if (index == "15") { CreatePPWizardsForOneVersion("15.0", wizarduifile, wizardprogid); }
			if (index == "16") { CreatePPWizardsForOneVersion("16.0", wizarduifile, wizardprogid); }
			if (index == "17") { CreatePPWizardsForOneVersion("17.0", wizarduifile, wizardprogid); }

			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { CreatePPWizardsForExpress(index, "10.0", wizarduifile, wizardprogid); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { CreatePPWizardsForExpress(index, "11.0", wizarduifile, wizardprogid); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { CreatePPWizardsForExpress(index, "12.0", wizarduifile, wizardprogid); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { CreatePPWizardsForExpress(index, "14.0", wizarduifile, wizardprogid); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { CreatePPWizardsForExpress(index, "15.0", wizarduifile, wizardprogid); }
		}

		/// <summary>
		/// Uses the same index table as CreateOLWizards, so an index used to install also removes.
		/// The Express branch again passes the index as language, so only that language's files are
		/// deleted.
		/// </summary>
		internal static void DeleteOLWizards(string index)
		{
			if (index == "2010") { DeleteOLWizardsForOneVersion("10.0"); }
			if (index == "11") { DeleteOLWizardsForOneVersion("11.0"); }
			if (index == "12") { DeleteOLWizardsForOneVersion("12.0"); }
			if (index == "14") { DeleteOLWizardsForOneVersion("14.0"); }
			if (index == "15") { DeleteOLWizardsForOneVersion("15.0"); }
			if (index == "16") { DeleteOLWizardsForOneVersion("16.0"); }
			if (index == "17") { DeleteOLWizardsForOneVersion("17.0"); }

			// A VB Express index removes only the VB Express Outlook files, even if C# Express
			// files for that version also exist.
			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { DeleteOLWizardsForExpress(index, "10.0"); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { DeleteOLWizardsForExpress(index, "11.0"); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { DeleteOLWizardsForExpress(index, "12.0"); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { DeleteOLWizardsForExpress(index, "14.0"); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { DeleteOLWizardsForExpress(index, "15.0"); }
		}

		/// <summary>
		/// Excel removal with the same index-to-version mapping as CreateXLWizards.
		/// </summary>
		internal static void DeleteXLWizards(string index)
		{
			if (index == "2010") { DeleteXLWizardsForOneVersion("10.0"); }
			if (index == "11") { DeleteXLWizardsForOneVersion("11.0"); }
			if (index == "12") { DeleteXLWizardsForOneVersion("12.0"); }
			if (index == "14") { DeleteXLWizardsForOneVersion("14.0"); }
			if (index == "15") { DeleteXLWizardsForOneVersion("15.0"); }
			if (index == "16") { DeleteXLWizardsForOneVersion("16.0"); }
			if (index == "17") { DeleteXLWizardsForOneVersion("17.0"); }

			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { DeleteXLWizardsForExpress(index, "10.0"); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { DeleteXLWizardsForExpress(index, "11.0"); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { DeleteXLWizardsForExpress(index, "12.0"); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { DeleteXLWizardsForExpress(index, "14.0"); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { DeleteXLWizardsForExpress(index, "15.0"); }
		}

		/// <summary>
		/// Word removal with the same mapping as CreateWDWizards.
		/// </summary>
		internal static void DeleteWDWizards(string index)
		{
			if (index == "2010") { DeleteWDWizardsForOneVersion("10.0"); }
			if (index == "11") { DeleteWDWizardsForOneVersion("11.0"); }
			if (index == "12") { DeleteWDWizardsForOneVersion("12.0"); }
			if (index == "14") { DeleteWDWizardsForOneVersion("14.0"); }
			if (index == "15") { DeleteWDWizardsForOneVersion("15.0"); }
			if (index == "16") { DeleteWDWizardsForOneVersion("16.0"); }
			if (index == "17") { DeleteWDWizardsForOneVersion("17.0"); }

			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { DeleteWDWizardsForExpress(index, "10.0"); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { DeleteWDWizardsForExpress(index, "11.0"); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { DeleteWDWizardsForExpress(index, "12.0"); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { DeleteWDWizardsForExpress(index, "14.0"); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { DeleteWDWizardsForExpress(index, "15.0"); }
		}

		/// <summary>
		/// PowerPoint removal with the same mapping as CreatePPWizards.
		/// </summary>
		internal static void DeletePPWizards(string index)
		{
			if (index == "2010") { DeletePPWizardsForOneVersion("10.0"); }
			if (index == "11") { DeletePPWizardsForOneVersion("11.0"); }
			if (index == "12") { DeletePPWizardsForOneVersion("12.0"); }
			if (index == "14") { DeletePPWizardsForOneVersion("14.0"); }
			if (index == "15") { DeletePPWizardsForOneVersion("15.0"); }
			if (index == "16") { DeletePPWizardsForOneVersion("16.0"); }
			if (index == "17") { DeletePPWizardsForOneVersion("17.0"); }

			if (index == "VB2010EXPRESS" || index == "VCS2010EXPRESS") { DeletePPWizardsForExpress(index, "10.0"); }
			if (index == "VB11EXPRESS" || index == "VCS11EXPRESS") { DeletePPWizardsForExpress(index, "11.0"); }
			if (index == "VB12EXPRESS" || index == "VCS12EXPRESS") { DeletePPWizardsForExpress(index, "12.0"); }
			if (index == "VB14EXPRESS" || index == "VCS14EXPRESS") { DeletePPWizardsForExpress(index, "14.0"); }
			if (index == "VB15EXPRESS" || index == "VCS15EXPRESS") { DeletePPWizardsForExpress(index, "15.0"); }
		}

		internal static void RegisterDelphi10Wizards(string wizarduifile)
		{
		}

		/// <summary>
		/// Returns the install paths of setup-API instances whose installation version starts with
		/// the given major number and a dot, for versions 15 and up. Below 15 the list is empty.
		/// With vsVersion 16, "16.11.2" matches but "17.0.1" and "160.1" do not. Instances whose
		/// display name contains "build tools" in any case are skipped. Any exception ends the scan
		/// silently; the paths already gathered are still returned, and the list is never null.
		/// </summary>
		internal static List<string> GetVSInstallDir(int vsVersion)
		{
			List<string> result = new List<string>();
			if (vsVersion >= 15)
			{
				try
				{
					var setup = new SetupConfiguration();
					IEnumSetupInstances instances = setup.EnumInstances();
					// Reset moves the enumerator back to the first instance, so each call scans
					// from the start.
					instances.Reset();
					// A one-slot buffer. Next fetches one instance per call and sets pceltFetched
					// to 1, or to 0 when none remain, which ends the while loop.
					ISetupInstance[] rgInstances = new ISetupInstance[1];
					var pceltFetched = 1;
					while (pceltFetched == 1)
					{
						instances.Next(1, rgInstances, out pceltFetched);
						// After each instance is released its slot is set to null. A final Next
						// that fetches nothing leaves the slot null, and this test skips it
						// instead of reusing the last instance.
						if (rgInstances.Length > 0 && rgInstances[0] != null)
						{
							string displayName = rgInstances[0].GetDisplayName(0);
							// GetDisplayName(0) reads the name for locale ID 0. ToLower lets
							// "Build Tools" and "BUILD TOOLS" match the same way.
							if (!string.IsNullOrEmpty(displayName) && displayName.ToLower().Contains("build tools"))
							{
								// Released and cleared before continue, because continue skips the
								// release at the bottom of the loop.
								Marshal.ReleaseComObject(rgInstances[0]);
								rgInstances[0] = null;
								continue;
							}
							string version = rgInstances[0].GetInstallationVersion();
							// vsVersion + "." is string concatenation, so 17 gives the prefix
							// "17.". An empty or null version is skipped without adding a path.
							if (!string.IsNullOrEmpty(version) && version.StartsWith(vsVersion + "."))
								result.Add(rgInstances[0].GetInstallationPath());
							// Each COM instance is released right after its data is read, so no
							// wrapper is held across iterations.
							Marshal.ReleaseComObject(rgInstances[0]);
							rgInstances[0] = null;
						}
					}
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Walks the same setup-API instances with the same filters as GetVSInstallDir and returns
		/// their instance identifiers.
		/// </summary>
		internal static List<string> GetVSInstanceID(int vsVersion)
		{
			// Same shape as GetVSInstallDir: empty for versions below 15, and never null.
			List<string> result = new List<string>();
			if (vsVersion >= 15)
			{
				try
				{
					var setup = new SetupConfiguration();
					IEnumSetupInstances instances = setup.EnumInstances();
					instances.Reset();
					ISetupInstance[] rgInstances = new ISetupInstance[1];
					var pceltFetched = 1;
					while (pceltFetched == 1)
					{
						instances.Next(1, rgInstances, out pceltFetched);
						if (rgInstances.Length > 0 && rgInstances[0] != null)
						{
							string displayName = rgInstances[0].GetDisplayName(0);
							// Build-tools instances are skipped here with the same
							// case-insensitive test as GetVSInstallDir.
							if (!string.IsNullOrEmpty(displayName) && displayName.ToLower().Contains("build tools"))
							{
								Marshal.ReleaseComObject(rgInstances[0]);
								rgInstances[0] = null;
								continue;
							}
							string version = rgInstances[0].GetInstallationVersion();
							if (!string.IsNullOrEmpty(version) && version.StartsWith(vsVersion + "."))
								result.Add(rgInstances[0].GetInstanceId());
							Marshal.ReleaseComObject(rgInstances[0]);
							rgInstances[0] = null;
						}
					}
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Writes the Outlook form-wizard files for one version string, C# first and then Visual
		/// Basic, each only when that version's items-templates path is non-empty. The version sets
		/// an offset i added to the base key: "7.1" gives 1 and "8.0" to "17.0" give 2. Per
		/// language, GetItemData(base+i, 1) feeds the .vsz, GetItemData((base+i)*10, 2) the items
		/// .vsdir, and GetItemData(base+i, 2) the host .vsdir. The first two go to the path from
		/// the items-path call with true, the third to the call with false.
		/// </summary>
		internal static void CreateOLWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "7.1":
					i = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
				case "16.0":
				case "17.0":
					i = 2;
					break;
				default:
					// If DoError returns rather than throwing, i stays 0 and the keys below become
					// 6100, 61000, 6200 and 62000.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				// Trace for "12.0": i is 2, so this reads 6102 with second argument 1. The next
				// call reads 61020 and the third reads 6102 with second argument 2.
				string data = VelbeNiaGenerator.GetItemData(6100 + i, 1);
				// An empty string from GetItemData skips only this file. The other two are still
				// tried.
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				// The items .vsdir gets three placeholders replaced: the wizard UI file,
				// Consts.CompileVersion, and the image ID, which depends on the exact version
				// string.
				data = VelbeNiaGenerator.GetItemData((6100 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
				// This host .vsdir goes under the path from the false argument.
				// DeleteOLWizardsForOneVersion removes it from there before deleting that folder.
				data = VelbeNiaGenerator.GetItemData(6100 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
			}

			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				// The VB half repeats the C# steps with base 6200 and the VBADX paths. It is gated
				// only by VBItemsTemplatesPath, so one language can be written without the other.
				string data = VelbeNiaGenerator.GetItemData(6200 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((6200 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
				data = VelbeNiaGenerator.GetItemData(6200 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
			}
		}

		/// <summary>
		/// For version 15 and later, writes the three Outlook files into each matching install from
		/// GetVSInstallDir. They go under "VB\VBProjectItems\ObroVik Items" and
		/// "VC#\CSharpProjectItems\ObroVik Items". Keys are fixed at the i = 2 values of
		/// CreateOLWizardsForOneVersion (6202/62020 for VB, 6102/61020 for C#). The image ID uses
		/// vsVersion plus ".0", so 16 gives "16.0" and "301", while 18 would give "101". Versions
		/// below 15 or no matching install write nothing.
		/// </summary>
		internal static void CreateOLWizards2(int vsVersion, string wizarduifile, string wizardprogid)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			// GetVSInstallDir never returns null, so the count test decides. An empty list skips
			// the loop.
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					// The relative part uses backslashes and follows Windows path rules;
					// Path.Combine appends it to the install path.
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					// Created if missing. CreateDirectory also builds any missing parents such as
					// VBProjectItems, and failures propagate as exceptions.
					if (!Directory.Exists(dirname))
						Directory.CreateDirectory(dirname);
					if (Directory.Exists(dirname))
					{
						// 6202 with second argument 1 is the same key CreateOLWizardsForOneVersion
						// computes for VB with any version from "8.0" up.
						string data = VelbeNiaGenerator.GetItemData(6202, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixOLNewFolderForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(62020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixOLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(6202, 2);
						// The host .vsdir goes into an "Outlook" subfolder, which RenderFile
						// creates on the first write.
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname, "Outlook"), Consts.obdelixOLNewFolderForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion + ".0") });
					}
					string dirname2;
					// The C# block runs after the VB block for the same install, with keys 6102
					// and 61020.
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname2))
						Directory.CreateDirectory(dirname2);
					if (Directory.Exists(dirname2))
					{
						string data = VelbeNiaGenerator.GetItemData(6102, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixOLNewFolderForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(61020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixOLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(6102, 2);
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname2, "Outlook"), Consts.obdelixOLNewFolderForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion + ".0") });
					}
				}
			}
		}

		/// <summary>
		/// Excel counterpart of CreateOLWizardsForOneVersion, with base keys 7100 for C# and 7200
		/// for VB and the Excel file names from Consts. For "10.0" the C# keys become 7102, 71020
		/// and 7102, and GetFormImageID returns "102".
		/// </summary>
		internal static void CreateXLWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "7.1":
					i = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
				case "16.0":
				case "17.0":
					i = 2;
					break;
				default:
					// A reported version leaves i at 0. If execution continues, the keys become
					// 7100, 71000, 7200 and 72000.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				string data = VelbeNiaGenerator.GetItemData(7100 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				// (7100 + 2) * 10 is 71020. Multiplying by ten gives the items .vsdir its own key,
				// separate from the host .vsdir key.
				data = VelbeNiaGenerator.GetItemData((7100 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
				// The host .vsdir uses the false-argument Excel path; the other two files use the
				// true-argument path.
				data = VelbeNiaGenerator.GetItemData(7100 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
			}

			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				// VB keys for "15.0" are 7202, 72020 and 7202, with image ID "302".
				string data = VelbeNiaGenerator.GetItemData(7200 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((7200 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
				data = VelbeNiaGenerator.GetItemData(7200 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
			}
		}

		/// <summary>
		/// Excel version of CreateOLWizards2, using keys 7202/72020 and 7102/71020 and an "Excel"
		/// subfolder for the host .vsdir. The "ObroVik Items" folders are shared with the other
		/// hosts' Wizards2 methods, so several hosts' files can sit side by side there.
		/// </summary>
		internal static void CreateXLWizards2(int vsVersion, string wizarduifile, string wizardprogid)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname))
						Directory.CreateDirectory(dirname);
					if (Directory.Exists(dirname))
					{
						string data = VelbeNiaGenerator.GetItemData(7202, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(72020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixXLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(7202, 2);
						// The "Excel" subfolder keeps this host .vsdir apart from the Outlook,
						// Word and PowerPoint ones in the same parent.
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname, "Excel"), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion + ".0") });
					}
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname2))
						Directory.CreateDirectory(dirname2);
					if (Directory.Exists(dirname2))
					{
						string data = VelbeNiaGenerator.GetItemData(7102, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						// With vsVersion 17 the image ID comes from "17.0", giving "302".
						data = VelbeNiaGenerator.GetItemData(71020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixXLItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(7102, 2);
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname2, "Excel"), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion + ".0") });
					}
				}
			}
		}

		/// <summary>
		/// Word counterpart with base keys 8100 and 8200. For "14.0" these become 8102, 81020 and
		/// 8102, then 8202, 82020 and 8202, and the image ID is "303".
		/// </summary>
		internal static void CreateWDWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "7.1":
					i = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
				case "16.0":
				case "17.0":
					i = 2;
					break;
				default:
					// A reported version leaves i at 0, so the Word keys would start at 8100 and
					// 8200.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				string data = VelbeNiaGenerator.GetItemData(8100 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((8100 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
				// Written to the false-argument Word path, which DeleteWDWizardsForOneVersion
				// deletes before the true-argument one.
				data = VelbeNiaGenerator.GetItemData(8100 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
			}

			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				// The VB pass uses the VBADX Word paths and is gated only by VBItemsTemplatesPath.
				string data = VelbeNiaGenerator.GetItemData(8200 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((8200 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
				data = VelbeNiaGenerator.GetItemData(8200 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
			}
		}

		/// <summary>
		/// Word version of CreateOLWizards2, using keys 8202/82020 and 8102/81020 and a "Word"
		/// subfolder for the host .vsdir, for each install GetVSInstallDir returns.
		/// </summary>
		internal static void CreateWDWizards2(int vsVersion, string wizarduifile, string wizardprogid)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname))
						Directory.CreateDirectory(dirname);
					if (Directory.Exists(dirname))
					{
						string data = VelbeNiaGenerator.GetItemData(8202, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(82020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixWDItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(8202, 2);
						// RenderFile creates the "Word" subfolder under "ObroVik Items" when this
						// file is first written.
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname, "Word"), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion + ".0") });
					}
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname2))
						Directory.CreateDirectory(dirname2);
					if (Directory.Exists(dirname2))
					{
						string data = VelbeNiaGenerator.GetItemData(8102, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(81020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixWDItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(8102, 2);
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname2, "Word"), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion + ".0") });
					}
				}
			}
		}

		/// <summary>
		/// Resolves the COM class registered under the ProgID "ADXOLUtils.VelbeNiaGenerator" to a
		/// Type. With throwOnError set to true a lookup failure raises an exception, and a null
		/// result becomes an exception naming the class. Callers get either a Type or an exception.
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

		/// <summary>
		/// PowerPoint counterpart with base keys 9100 and 9200. For "11.0" they become 9102, 91020
		/// and 9102, then 9202, 92020 and 9202, and the image ID is "304".
		/// </summary>
		internal static void CreatePPWizardsForOneVersion(string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "7.1":
					i = 1;
					break;
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
				case "16.0":
				case "17.0":
					i = 2;
					break;
				default:
					// A reported version leaves i at 0, giving keys 9100, 91000, 9200 and 92000 if
					// execution continues.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				string data = VelbeNiaGenerator.GetItemData(9100 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((9100 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
				// The host .vsdir goes to the false-argument PowerPoint path, apart from the .vsz
				// and items .vsdir.
				data = VelbeNiaGenerator.GetItemData(9100 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
			}

			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				// The VB pass writes under the VBADX PowerPoint paths with key 9200 plus the
				// offset.
				string data = VelbeNiaGenerator.GetItemData(9200 + i, 1);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
						new string[] { "[%wizardprogid%]" },
						new string[] { wizardprogid });
				data = VelbeNiaGenerator.GetItemData((9200 + i) * 10, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
				data = VelbeNiaGenerator.GetItemData(9200 + i, 2);
				if (data != "")
					RenderFile(data, Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
						new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
						new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
			}
		}

		/// <summary>
		/// PowerPoint version of CreateOLWizards2, using keys 9202/92020 and 9102/91020 and a
		/// "PowerPoint" subfolder for the host .vsdir.
		/// </summary>
		internal static void CreatePPWizards2(int vsVersion, string wizarduifile, string wizardprogid)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname))
						Directory.CreateDirectory(dirname);
					if (Directory.Exists(dirname))
					{
						string data = VelbeNiaGenerator.GetItemData(9202, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(92020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname, Consts.obdelixPPItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(9202, 2);
						// The image ID uses vsVersion plus ".0", so 15 gives "15.0" and "304".
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname, "PowerPoint"), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion + ".0") });
					}
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					if (!Directory.Exists(dirname2))
						Directory.CreateDirectory(dirname2);
					if (Directory.Exists(dirname2))
					{
						string data = VelbeNiaGenerator.GetItemData(9102, 1);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
								new string[] { "[%wizardprogid%]" },
								new string[] { wizardprogid });
						data = VelbeNiaGenerator.GetItemData(91020, 2);
						if (data != "")
							RenderFile(data, Path.Combine(dirname2, Consts.obdelixPPItems_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion + ".0") });
						data = VelbeNiaGenerator.GetItemData(9102, 2);
						if (data != "")
							RenderFile(data, Path.Combine(Path.Combine(dirname2, "PowerPoint"), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
								new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
								new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion + ".0") });
					}
				}
			}
		}

		/// <summary>
		/// Express worker: writes the Outlook files for one language, chosen by the language
		/// string, into the Express items paths. Versions "8.0" to "15.0" (not "13.0" or "7.1") set
		/// i to 2, so the keys match the full-edition ones, for example 6102/61020 for C#. The
		/// language lists also accept the 2005 and 2008 names, though the dispatchers here pass
		/// only 2010 and the numbered ones. A language outside both lists writes nothing.
		/// </summary>
		internal static void CreateOLWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
					i = 2;
					break;
				default:
					// "16.0" and "17.0" are not listed here; the dispatchers never send them to
					// the Express workers.
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS"
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				// Besides the language match, the Express C# templates path for the version must
				// be non-empty. If it is empty, nothing is written for C#.
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(6100 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((6100 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(6100 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
				}
			}

			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS"
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				// The VB Express branch needs both a VB language name and a non-empty
				// VBExpressItemsTemplatesPath.
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(6200 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((6200 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(6200 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Outlook, vsVersion) });
				}
			}
		}

		/// <summary>
		/// Excel Express worker, with keys 7102/71020 for C# and 7202/72020 for VB, and files
		/// placed under the Express Excel paths.
		/// </summary>
		internal static void CreateXLWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
					i = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS" 
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				// C# Express files are written only when the Express C# templates path for this
				// version is non-empty.
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(7100 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((7100 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(7100 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
				}
			}

			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS" 
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				// VB Express Excel files use base 7200; for "12.0" the image ID is "302".
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(7200 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((7200 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(7200 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Excel, vsVersion) });
				}
			}
		}

		/// <summary>
		/// Word Express worker, with keys 8102/81020 for C# and 8202/82020 for VB and the same
		/// language and path gates as the other Express workers.
		/// </summary>
		internal static void CreateWDWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
					i = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS" 
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				// For "10.0" this branch writes Word files with image ID "103", since "10.0" is
				// outside the 300-series list.
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(8100 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((8100 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(8100 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
				}
			}

			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS" 
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				// The VB Express Word branch mirrors the C# one, with base 8200.
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(8200 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((8200 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(8200 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.Word, vsVersion) });
				}
			}
		}

		/// <summary>
		/// PowerPoint Express worker, with keys 9102/91020 for C# and 9202/92020 for VB.
		/// </summary>
		internal static void CreatePPWizardsForExpress(string language, string vsVersion, string wizarduifile, string wizardprogid)
		{
			int i = 0;
			switch (vsVersion)
			{
				case "8.0":
				case "9.0":
				case "10.0":
				case "11.0":
				case "12.0":
				case "14.0":
				case "15.0":
					i = 2;
					break;
				default:
					OBDELIXExceptionManager.DoError(new Exception("Version is not defined."), null, "CreateWizards");
					break;
			}

			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS" 
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				// Only the C# Express paths are touched here; a VB language string skips this
				// block completely.
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(9100 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((9100 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(9100 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
				}
			}

			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS" 
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				// The VB Express PowerPoint branch writes three files, like every other worker.
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					string data = VelbeNiaGenerator.GetItemData(9200 + i, 1);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName),
							new string[] { "[%wizardprogid%]" },
							new string[] { wizardprogid });
					data = VelbeNiaGenerator.GetItemData((9200 + i) * 10, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
					data = VelbeNiaGenerator.GetItemData(9200 + i, 2);
					if (data != "")
						RenderFile(data, Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName),
							new string[] { "[%wizardui%]", "[%compileversion%]", Consts.ImageIDTemplate },
							new string[] { wizarduifile, Consts.CompileVersion, GetFormImageID(FormHost.PowerPoint, vsVersion) });
				}
			}
		}

		/// <summary>
		/// Removes the three Outlook files CreateOLWizardsForOneVersion wrote for the same version,
		/// then the false-path folder, then the true-path folder. It uses the same template-path
		/// guards, so if a path resolves empty at uninstall time, that language's files stay in
		/// place.
		/// </summary>
		internal static void DeleteOLWizardsForOneVersion(string vsVersion)
		{
			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));
				// The folder from the false argument is deleted before the one from the true
				// argument, the reverse of the order the files went into them.
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true));
			}
			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				// VB removal runs whatever happened to the C# removal, since each half has its own
				// guard.
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));
				FileInstaller.DeleteDir(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true));
			}
		}

		/// <summary>
		/// Undoes CreateOLWizards2 for each install GetVSInstallDir reports. For VB and C# it
		/// deletes the .vsz, the items .vsdir and the host .vsdir, then the "Outlook" subfolder,
		/// then the "ObroVik Items" folder. The install list is rebuilt at removal time, so an
		/// install no longer reported is skipped.
		/// </summary>
		internal static void DeleteOLWizards2(int vsVersion)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname, "Outlook"), Consts.obdelixOLNewFolderForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname, "Outlook"));
					// Called last, once the subfolder is gone. The Excel, Word and PowerPoint
					// Wizards2 methods also write into this folder.
					FileInstaller.DeleteDir(dirname);
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname2, "Outlook"), Consts.obdelixOLNewFolderForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname2, "Outlook"));
					// The C# folder is handled after the VB one, in the same file-then-folder
					// order.
					FileInstaller.DeleteDir(dirname2);
				}
			}
		}

		/// <summary>
		/// Excel removal for one version, with the same paths, names and guards as
		/// CreateXLWizardsForOneVersion and files deleted before folders.
		/// </summary>
		internal static void DeleteXLWizardsForOneVersion(string vsVersion)
		{
			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
				// The false-path folder that held the Excel host .vsdir goes first, then the
				// true-path folder.
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXExcelItemsPath(vsVersion, true));
			}
			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
				FileInstaller.DeleteDir(VSADXPaths.VBADXExcelItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXExcelItemsPath(vsVersion, true));
			}
		}

		/// <summary>
		/// Excel counterpart of DeleteOLWizards2, using the "Excel" subfolder.
		/// </summary>
		internal static void DeleteXLWizards2(int vsVersion)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname, "Excel"), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
					// The "Excel" subfolder is removed before the shared "ObroVik Items" parent.
					FileInstaller.DeleteDir(Path.Combine(dirname, "Excel"));
					FileInstaller.DeleteDir(dirname);
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname2, "Excel"), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname2, "Excel"));
					FileInstaller.DeleteDir(dirname2);
				}
			}
		}

		/// <summary>
		/// Word removal for one version, matching CreateWDWizardsForOneVersion file for file.
		/// </summary>
		internal static void DeleteWDWizardsForOneVersion(string vsVersion)
		{
			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
				// Folder order is false path, then true path, as in the other host removals.
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXWordItemsPath(vsVersion, true));
			}
			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
				FileInstaller.DeleteDir(VSADXPaths.VBADXWordItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXWordItemsPath(vsVersion, true));
			}
		}

		/// <summary>
		/// Word counterpart of DeleteOLWizards2, removing the "Word" subfolder and then "ObroVik
		/// Items" in each install.
		/// </summary>
		internal static void DeleteWDWizards2(int vsVersion)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname, "Word"), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
					// The "Word" subfolder goes after its only file written here and before the
					// parent folder.
					FileInstaller.DeleteDir(Path.Combine(dirname, "Word"));
					FileInstaller.DeleteDir(dirname);
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname2, "Word"), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname2, "Word"));
					FileInstaller.DeleteDir(dirname2);
				}
			}
		}

		/// <summary>
		/// PowerPoint removal for one version, matching CreatePPWizardsForOneVersion file for file.
		/// </summary>
		internal static void DeletePPWizardsForOneVersion(string vsVersion)
		{
			// CS
			if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
				// Removed after the host .vsdir inside it, and before the true-path folder.
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXPowerPointItemsPath(vsVersion, true));
			}
			// VB
			if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != "")
			{
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
				FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
				FileInstaller.DeleteDir(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, false));
				FileInstaller.DeleteDir(VSADXPaths.VBADXPowerPointItemsPath(vsVersion, true));
			}
		}

		/// <summary>
		/// PowerPoint counterpart of DeleteOLWizards2, using the "PowerPoint" subfolder.
		/// </summary>
		internal static void DeletePPWizards2(int vsVersion)
		{
			List<string> dirs = GetVSInstallDir(vsVersion);
			if (dirs != null && dirs.Count > 0)
			{
				foreach (string dir in dirs)
				{
					string dirname;
					dirname = Path.Combine(dir, "VB\\VBProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname, Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname, "PowerPoint"), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname, "PowerPoint"));
					// Deleted after the "PowerPoint" subfolder and this host's two files at its
					// top level.
					FileInstaller.DeleteDir(dirname);
					string dirname2;
					dirname2 = Path.Combine(dir, "VC#\\CSharpProjectItems\\ObroVik Items");
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(dirname2, Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(Path.Combine(dirname2, "PowerPoint"), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
					FileInstaller.DeleteDir(Path.Combine(dirname2, "PowerPoint"));
					FileInstaller.DeleteDir(dirname2);
				}
			}
		}

		/// <summary>
		/// Express Outlook removal for one language: the same three files and two folders
		/// CreateOLWizardsForExpress wrote, behind the same language-list and template-path checks.
		/// </summary>
		internal static void DeleteOLWizardsForExpress(string language, string vsVersion)
		{
			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS"
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));
					// The false-path Express folder goes before the true-path one.
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXOutlookItemsPath(vsVersion, true));
				}
			}
			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS"
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				// Only VB language names reach this block, so a C# index leaves VB Express files
				// alone.
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLNewFolderForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true), Consts.obdelixOLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false), Consts.obdelixOLNewFolderForm_vsdir_FileName));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXOutlookItemsPath(vsVersion, true));
				}
			}
		}

		/// <summary>
		/// Express Excel removal, mirroring CreateXLWizardsForExpress paths and file names.
		/// </summary>
		internal static void DeleteXLWizardsForExpress(string language, string vsVersion)
		{
			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS"
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
					// The false-path Express Excel folder goes before the true-path one.
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXExcelItemsPath(vsVersion, true));
				}
			}
			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS"
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLNewOBDELIXXlForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true), Consts.obdelixXLItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false), Consts.obdelixXLNewOBDELIXXlForm_vsdir_FileName));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXExcelItemsPath(vsVersion, true));
				}
			}
		}

		/// <summary>
		/// Express Word removal, mirroring CreateWDWizardsForExpress paths and file names.
		/// </summary>
		internal static void DeleteWDWizardsForExpress(string language, string vsVersion)
		{
			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS"
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
					// The false-path Express Word folder goes before the true-path one.
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXWordItemsPath(vsVersion, true));
				}
			}
			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS"
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDNewOBDELIXWdForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true), Consts.obdelixWDItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false), Consts.obdelixWDNewOBDELIXWdForm_vsdir_FileName));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXWordItemsPath(vsVersion, true));
				}
			}
		}

		/// <summary>
		/// Express PowerPoint removal, mirroring CreatePPWizardsForExpress paths and file names.
		/// </summary>
		internal static void DeletePPWizardsForExpress(string language, string vsVersion)
		{
			// CS
			if (language == "VCS2005EXPRESS" || language == "VCS2008EXPRESS" || language == "VCS2010EXPRESS"
				|| language == "VCS11EXPRESS" || language == "VCS12EXPRESS" || language == "VCS14EXPRESS" || language == "VCS15EXPRESS")
			{
				if (VSADXPaths.CSharpExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
					// The false-path Express PowerPoint folder goes before the true-path one.
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.CSharpExpressOBDELIXPowerPointItemsPath(vsVersion, true));
				}
			}
			// VB
			if (language == "VB2005EXPRESS" || language == "VB2008EXPRESS" || language == "VB2010EXPRESS"
				|| language == "VB11EXPRESS" || language == "VB12EXPRESS" || language == "VB14EXPRESS" || language == "VB15EXPRESS")
			{
				if (VSADXPaths.VBExpressItemsTemplatesPath(vsVersion) != "")
				{
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPNewOBDELIXPpForm_vsz_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true), Consts.obdelixPPItems_vsdir_FileName));
					FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false), Consts.obdelixPPNewOBDELIXPpForm_vsdir_FileName));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, false));
					FileInstaller.DeleteDir(VSADXPaths.VBExpressOBDELIXPowerPointItemsPath(vsVersion, true));
				}
			}
		}

		/// <summary>
		/// Fills a template and writes it to newName. Returns newName after writing, or "" when
		/// data is empty. Each template[i] is replaced by value[i] in array order, with the loop
		/// bounded by value.Length. A failing Replace, such as an empty template string or a
		/// template array shorter than value, is swallowed and that pair skipped. The text is then
		/// split on ';' and each piece written as a line.
		/// </summary>
		internal static string RenderFile(string data, string newName, string[] template, string[] value)
		{
			FileStream file = null;
			StreamWriter writer = null;
			if (data != "")
			{
				// Replacements run in order, so if the wizard UI path contained
				// "[%compileversion%]", the next pair would replace it too.
				for (int i = 0; i < value.Length; i++)
				{
					try
					{
						// String.Replace swaps every occurrence, so a placeholder used twice in a
						// template gets the value twice.
						data = data.Replace(template[i], value[i]);
					}
					catch (Exception)
					{
					}
				}
				// Path.GetDirectoryName gives the folder to create. This is how host subfolders
				// such as "Outlook" come into being.
				if (!Directory.Exists(Path.GetDirectoryName(newName)))
					Directory.CreateDirectory(Path.GetDirectoryName(newName));
				// FileMode.Create truncates an existing file, so a repeat install rewrites each
				// file instead of appending.
				file = new FileStream(newName, FileMode.Create, FileAccess.Write);
				if (file != null)
				{
					// StreamWriter with no encoding argument writes UTF-8 without a byte-order
					// mark.
					writer = new StreamWriter(file);
					if (writer != null)
					{
						// A semicolon is the line separator, so "a;b" becomes two lines, and a
						// semicolon inside a substituted value also breaks the line. WriteLine
						// adds a line ending after every piece, the last one included.
						string[] s = data.Split(';');
						for (int ii = 0; ii < s.Length; ii++)
							writer.WriteLine(s[ii]);
						// Closing the writer flushes the text and closes the underlying
						// FileStream; the file.Close below is a second close on the same stream.
						writer.Close();
					}
					file.Close();
					return newName;
				}
			}
			// Reached only when data is the empty string. No file is created or changed.
			return "";
		}
	}
}
