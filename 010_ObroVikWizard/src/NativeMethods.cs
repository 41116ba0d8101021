// The wizard's helpers that the files call through NativeMethods and the enums they name.
// The string helpers and GetInstalledExcelVersions are PelteLor's Globals (one copy for every part).
global using PelteLor;
global using VSLangProj;
global using TargetApplications = ObroVik.Wizard.OBDELIXOfficeHostApp;
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObroVik.Tests")]

namespace ObroVik.Wizard
{
	internal class NativeMethods : PelteLor.Globals
	{
		/// <summary>
		/// Reports an error of the wizard's own code in the shared error dialog; the wizard goes on.
		/// </summary>
		public static void DoError(object sender, Exception e)
		{
			OBDELIXExceptionManager.DoError(e, sender, "the ObroVik .NET wizard");
		}
	}

	internal enum OBDELIXProjectLang { CSharp, VB, CPP, JSharp, Chrome }

	internal enum OBDELIXNewProjectType { Addin, RTDServer, SmartTags, XLLAddin }

	/// <summary>
	/// The template generator's selectors of the Visual Basic item templates. Each selector follows
	/// the C# one of the same item, as AddinModule 1/2, RTDServerModule 23/24, SmartTagModule 31/32
	/// and XLLModule 188/189 in NewProject do (C#, VB, then C++ and J#).
	/// </summary>
	internal class TemplateType96
	{
		public const int AddinModuleVB = 2;
		public const int OlPropertyPageVB = 4;
		public const int RtdServerModuleVB = 24;
		public const int SmartTagModuleVB = 32;
		public const int SmartTagAdditionalModuleVB = 33;
		public const int AddinAdditionalModuleVB = 88;
		public const int ExcelAddinModuleVB = 95;
		public const int OlItemsEventsClassVB = 101;
		public const int OlFoldersEventsClassVB = 102;
		public const int OlItemEventsClassVB = 108;
		public const int XlWorksheetEventsClassVB = 115;
		public const int XlWorksheetModuleVB = 120;
		public const int WdDocumentModuleVB = 128;
		public const int XllModuleVB = 189;
		public const int ClickOnceModuleVB = 194;
		public const int XllAdditionalModuleVB = 200;
	}
}
