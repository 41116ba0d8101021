using System;

namespace ObroVik.RTD {	
	/// <summary>Constants used internally by ObroVik.</summary>
	internal class Consts {
		/// <summary>Interface ID of the RTD update event.</summary>
		public const string RTDUpdateEventID = "A43788C1-D91B-11D3-8F39-00C04F3651B8";
		/// <summary>Interface ID of the RTD server.</summary>
		public const string RtdServerID = "EC0E6191-DB51-11D3-8F3E-00C04F3651B8";
		/// <summary>OBDELIX Library ID.</summary>
		public const string OBDELIXLibraryID = "00000000-0000-0000-0000-000000000000";
		/// <summary>Create Type Library Guid.</summary>
		public const string CreateITypeLibID = "00020406-0000-0000-C000-000000000046";
		/// <summary>Assembly cache ID.</summary>
		public const string AssemblyCacheID = "E707DCDE-D1CD-11D2-BAB9-00C04F8ECEAE";
		/// <summary>Assembly name ID.</summary>
		public const string AssemblyNameID = "CD193BC0-B4BC-11d2-9833-00C04FC31D2E";
		/// <summary>Install reference item ID.</summary>
		public const string InstallReferenceItemID = "582DAC66-E678-449F-ABA6-6FAAEC8A9394";
		/// <summary>Install reference enumerator ID.</summary>
		public const string InstallReferenceEnumID = "56B1A988-7C0C-4AA2-8639-C3EB5A90226F";
		/// <summary>Excel ID - Excel.Application.</summary>
		public const string ExcelID = "{00020813-0000-0000-C000-000000000046}";
		/// <summary>Word ID - Word.Application.</summary>
		public const string WordID = "{00020905-0000-0000-C000-000000000046}";
		/// <summary>Outlook ID - Outlook.Application.</summary>
		public const string OutlookID = "{00062FFF-0000-0000-C000-000000000046}";
		/// <summary>PowerPoint ID - PowerPoint.Application.</summary>
		public const string PowerPointID = "{91493440-5A91-11CF-8700-00AA0060263B}";
		/// <summary>Access ID - Access.Application.</summary>
		public const string AccessID = "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}";
		/// <summary>Project ID - MSProject.Application.</summary>
		public const string ProjectID = "{A7107640-94DF-1068-855E-00DD01075445}";
		/// <summary>FrontPage ID – FrontPage.Application.</summary>
		public const string FrontPageID = "{3824BCD5-7042-11CE-8E17-0020AF9F9648}";
		/// <summary>MapPoint ID - MapPoint.Application.</summary>
		public const string MapPointID = "{15A40120-24D2-4FDB-8155-5F65FCE7017F}";
		/// <summary>Visio ID - Visio.InvisibleApp.</summary>
		public const string VisioID = "{00021A98-0000-0000-C000-000000000046}";
		/// <summary>Publisher ID - Publisher.Application.</summary>
		public const string PublisherID = "{0002123C-0000-0000-C000-000000000046}";
		/// <summary>The root key for ObroVik product registration (HKCU and HKLM)</summary>
		public const string obdelixProductRegKey = @"SOFTWARE\ObroVik\OBDELIX NET 2009 Standard\";
		/// <summary>The root key for ObroVik installed products information (HKLM)</summary>
		public const string obdelixInstRegKey = @"SOFTWARE\ObroVik\InstalledProducts\";
		/// <summary>The root key for the current product installed information (HKLM)</summary>
		public const string obdelixProductInstRegKey = @"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\";
		/// <summary>The format string for the COM Add-ins root Key</summary>
		public const string obdelixAddInRegKey = @"Software\Microsoft\Office\{0}\AddIns\{1}";
		/// <summary>The format string for the MapPoint and Visio COM Add-ins root key</summary>
		public const string obdelixMapPointAndVisioRegKey = @"Software\Microsoft\{0}\AddIns\{1}";
        /// <summary>The format string for the Automation Add-in registry key path</summary>
		public const string obdelixExcelAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Options";
		/// <summary>The format string for the Automation Add-in registry key path</summary>
		public const string obdelixWordAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Word\Options";
		/// <summary>Add-in display values for the VS wizards and designers</summary>
		public static readonly string[] obdelixStartModeNames = new string[]{"FIRSTSTART","NORMAL","UNINSTALL"};
		/// <summary>Added display names for VS.NET IDE</summary>
		public static readonly string[] obdelixOfficeAppNames = new string[]{"(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "Microsoft Project", "FrontPage", "Microsoft MapPoint", "Visio", "Microsoft Publisher"};
		/// <summary>Added display keys for VS.NET IDE</summary>
		public static readonly string[] obdelixOfficeAppKeys = new string[]{"(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "MS Project", "FrontPage", "MapPoint", "Visio", "Publisher"};
		/// <summary>Office ProgIDs</summary>
		public static readonly string[] obdelixOfficeProgIDs = new string[]{"(None)", "Excel.Application", "Word.Application", "Outlook.Application", "PowerPoint.Application", "Access.Application", "MSProject.Application", "FrontPage.Application", "MapPoint.Application", "Visio.InvisibleApp", "Publisher.Application"};
	}
}
