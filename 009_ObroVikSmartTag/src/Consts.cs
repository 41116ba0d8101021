/*
 * Holds shared constants: interface GUIDs for the smart tag COM interfaces and for the
 * type-library and assembly-cache interfaces, CLSIDs of host applications, registry key paths and
 * format strings, and three tables of names for the host applications. The add-in registry paths
 * are composite-format strings, so callers fill them with string.Format before use.
 * Globals.IndexOfApp turns an OBDELIXOfficeHostApp value into a position in the host tables, and
 * IsHostAppInstalled reads obdelixOfficeProgIDs at that position.
 */
namespace ObroVik.SmartTag
{
	internal class Consts
	{
		//	smart tags
		public const string SmartTagRecognizerID = "3C6C0440-A27D-11D3-BD33-D80C46980A07";			// ISmartTagRecognizer
		public const string SmartTagPropertiesID = "54F37842-CDD7-11D3-B2D4-00500489D6A3";			// ISmartTagProperties
		public const string SmartTagRecognizerSiteID = "9BF068D0-B735-11D3-B2CF-00500489D6A3";		// ISmartTagRecognizerSite
		public const string SmartTagActionID = "3B744D8F-B8A5-11D3-B2CF-00500489D6A3";				// ISmartTagAction
		
		public const string SmartTagRecognizerSite2ID = "347958C0-E86F-4865-97C8-BED31E4C28E0";	// ISmartTagRecognizerSite2
		public const string SmartTagTokenPropertiesID = "9BF068D0-B736-11D3-B2CF-00500489D6A6";		// ISmartTagTokenProperties
		public const string SmartTagTokenListID = "9BF068D0-B736-11D3-B2CF-00500489D6A4";			// ISmartTagTokenList
		public const string SmartTagTokenID = "9BF068D0-B736-11D3-B2CF-00500489D6A5";				// ISmartTagToken
		public const string SmartTagRecognizer2ID = "D4C62D17-6162-41DE-BE24-5B1D3F529CC3";			// ISmartTagRecognizer2
		public const string SmartTagAction2ID = "5073BDEB-E480-4024-887E-22923C004444";				// ISmartTagAction2
		
		//	types creator
		public const string OBDELIXLibraryID = "00000000-0000-0000-0000-000000000000";					// _TLIBATTR
		public const string CreateITypeLibID = "00020406-0000-0000-C000-000000000046";				// ICreateTypeLib
		//	assembly cache
		public const string AssemblyCacheID = "E707DCDE-D1CD-11D2-BAB9-00C04F8ECEAE";				// IAssemblyCache
		public const string AssemblyNameID = "CD193BC0-B4BC-11d2-9833-00C04FC31D2E";				// IAssemblyName
		public const string InstallReferenceItemID = "582DAC66-E678-449F-ABA6-6FAAEC8A9394";		// IInstallReferenceItem
		public const string InstallReferenceEnumID = "56B1A988-7C0C-4AA2-8639-C3EB5A90226F";		// IInstallReferenceEnum

		//	host apps
		public const string ExcelID = "{00020813-0000-0000-C000-000000000046}";						//	NM_Excel
		public const string WordID =  "{00020905-0000-0000-C000-000000000046}";						//	NM_Word
		public const string OutlookID =  "{00062FFF-0000-0000-C000-000000000046}";					//	NM_Outlook
		public const string PowerPointID =  "{91493440-5A91-11CF-8700-00AA0060263B}";				//	NM_PowerPoint
		public const string AccessID =  "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}";					//	NM_Access
		public const string ProjectID =  "{A7107640-94DF-1068-855E-00DD01075445}";					//	NM_Project
		public const string FrontPageID =  "{3824BCD5-7042-11CE-8E17-0020AF9F9648}";				//	NM_FrontPage
		public const string MapPointID =  "{15A40120-24D2-4FDB-8155-5F65FCE7017F}";					//	NM_MapPoint
		public const string VisioID =  "{00021A98-0000-0000-C000-000000000046}";					//	NM_Visio
        public const string PublisherID = "{0002123C-0000-0000-C000-000000000046}";					//	NM_Publisher
		
		//	registry
		public const string obdelixProductRegKey = @"SOFTWARE\ObroVik\OBDELIX NET 2009 Standard\";
		public const string obdelixInstRegKey = @"SOFTWARE\ObroVik\InstalledProducts\";
		public const string obdelixProductInstRegKey = @"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\";
		/// <summary>
		/// {0} and {1} are string.Format placeholders: for example, arguments "V" and "N" give
		/// Software\Microsoft\Office\V\AddIns\N.
		/// </summary>
		public const string obdelixAddInRegKey = @"Software\Microsoft\Office\{0}\AddIns\{1}";
		/// <summary>
		/// Same layout as the Office add-in path but without the Office segment.
		/// </summary>
		public const string obdelixMapPointAndVisioRegKey = @"Software\Microsoft\{0}\AddIns\{1}";
		/// <summary>
		/// Only {0} is filled, and the pattern itself appends ".0", so a caller passes only the
		/// major number: an argument n gives Office\n.0\Excel\Options.
		/// </summary>
		public const string obdelixExcelAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Options";
		public const string obdelixWordAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Word\Options";
		public static readonly string[] obdelixStartModeNames = 
			new string[]{"FIRSTSTART", "NORMAL", "UNINSTALL"};
		
		//	host apps
		public static readonly string[] obdelixOfficeAppNames =  
			new string[11]{
							"(None)", 
							"Excel",
							"Word",
							"Outlook",
							"PowerPoint",
							"Access",
							"Microsoft Project",
						    "FrontPage",
						    "Microsoft MapPoint",
						    "Visio",
						    "Microsoft Publisher"
						   };
		
		/// <summary>
		/// These three arrays each hold 11 entries in OBDELIXOfficeHostApp order, with index 0
		/// "(None)". IndexOfApp relies on that, so a new enum member needs an entry at the same
		/// position in each array.
		/// </summary>
		public static readonly string[] obdelixOfficeAppKeys = 
			new string[11]{
							"(None)", 
							"Excel",
							"Word",
							"Outlook",
							"PowerPoint",
							"Access",
							"MS Project",
							"FrontPage",
							"MapPoint",
						    "Visio",
						    "Publisher"
						   };
		

		/// <summary>
		/// IsHostAppInstalled passes the entry to Type.GetTypeFromProgID and, if no type is found,
		/// retries with a version suffix appended, so each entry must be the version-independent
		/// ProgID. Visio is looked up through its invisible-application ProgID.
		/// </summary>
		public static readonly string[] obdelixOfficeProgIDs = 
			new string[11]{
							"(None)", 
							"Excel.Application",
							"Word.Application",
							"Outlook.Application",
							"PowerPoint.Application",
							"Access.Application",
							"MSProject.Application",
							"FrontPage.Application",
							"MapPoint.Application",
						    "Visio.InvisibleApp",
						    "Publisher.Application"
						   };
	}
}
