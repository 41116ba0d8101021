/*
 * Holds the fixed strings that the rest of the assembly reads directly. These cover version and
 * assembly display names, product and company labels, key and value names, item folder paths for
 * several IDE languages and editions, template file names, names of install and uninstall steps,
 * resource type names and message templates. Members are either compile-time constants or static
 * fields that are set once, in textual order, when the type is first initialized. Fields built
 * from other fields therefore depend on where they sit in the file. There are no methods.
 */
using System;


namespace ObroVik.OL {
	#region class Consts
	/// <summary>
	/// Declared as an ordinary internal class rather than a static one, so it can be instantiated
	/// even though every member is static or const.
	/// </summary>
	internal class Consts {
		/// <summary>
		/// Constants are copied into any code compiled against them, so changing one needs that
		/// code rebuilt. Unlike the static fields below, constants can serve as switch case labels.
		/// </summary>
		internal const string index_D9 = "D9";
		internal const string index_D10 = "D10";

		internal const string index_crypt2003OL = "crypt2003OL";
		internal const string index_crypt2005OL = "crypt2005OL";
		internal const string index_crypt2003XL = "crypt2003XL";
		internal const string index_crypt2005XL = "crypt2005XL";

		internal const string index_2005 = "2005";
		internal const string index_2008 = "2008";
		internal const string index_encrypt = "encrypt";
		internal const string index_CHR2003 = "CHR2003";
		internal const string index_CHR2005 = "CHR2005";

		internal const string index_VS2005Express = "2005EXPRESS";
		internal const string index_VS2008Express = "2008EXPRESS";
		internal const string index_VB2005Express = "VB2005EXPRESS";
		internal const string index_VCS2005Express = "VCS2005EXPRESS";
		internal const string index_VB2008Express = "VB2008EXPRESS";
		internal const string index_VCS2008Express = "VCS2008EXPRESS";

		/// <summary>
		/// Spliced into both assembly display names below, so it must stay declared above them. If
		/// it were moved lower, those names would be built while this field is still null. Example:
		/// "ObroVik.OL.2003, Version=4.4.939.2003, Culture=neutral, PublicKeyToken=…".
		/// </summary>
		private static string currentVersion = "Version=4.4.939.2003";
		/// <summary>
		/// This is read only once, when ProductVersionAndPackage is initialized, which gives
		/// "4.4.0939 Professional". A later assignment to ProductVersion does not change that
		/// combined text.
		/// </summary>
		internal static string ProductVersion = "4.4.0939";
		/// <summary>
		/// The two display names differ only in their simple name, ObroVik.OL.2003 or
		/// ObroVik.XL.2003, and share currentVersion and the key token. Both are built once, so
		/// reassigning currentVersion afterwards leaves them unchanged.
		/// </summary>
		internal static string ADXXNETOLVersionFull = "ObroVik.OL.2003, " + Consts.currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
		internal static string ADXXNETXLVersionFull = "ObroVik.XL.2003, " + Consts.currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";

		internal static string ProductVersionAndPackage = Consts.ProductVersion + " Professional";
		internal static string ProductNameForActivation = "OBDELIX NET 3 Professional";

		internal static string CommandsKey = "VS2003 Commands";

		internal static string commandNewADXOLFormsManager = "Add Outlook Forms Manager";
		internal static string commandNewADXXLFormsManager = "Add Excel Task Panes Manager";

		internal static string CompanyName = "ObroVik";

		internal static string OBDELIXOlFormsManagerType = "ObroVik.OL.OBDELIXOlFormsManager";
		internal static string OBDELIXXlFormsManagerType = "ObroVik.XL.OBDELIXExcelTaskPanesManager";

		internal static string ADXXProductName = "OBDELIX Extensions .NET";
		internal static string ADXXOLProductName = "OBDELIX Extensions .NET for Microsoft Outlook";
		internal static string ADXXXLProductName = "OBDELIX Extensions .NET for Microsoft Excel";

		internal static string InsProdKey = "InstalledProducts";
		internal static string ObroVikKey = "ObroVik 2008 for .NET";
		internal static string CompileVersion = "";

		/// <summary>
		/// In these regular string literals, "\\" is a single backslash, so the value is
		/// LocalProjectItems\ObroVikItems. The VB71 paths below use "Local Project Items" with
		/// spaces instead.
		/// </summary>
		internal static string CSharp71ObroVikItems	= "LocalProjectItems\\ObroVikItems";
		internal static string CSharp71ObroVikItemsOutlook	= "LocalProjectItems\\ObroVikItems\\Outlook";
		internal static string CSharp71ObroVikItemsExcel = "LocalProjectItems\\ObroVikItems\\Excel";
		/// <summary>
		/// The 80 and 90 values, and their VB, Express and Chrome counterparts, hold the same text.
		/// They are separate fields, though, so editing one leaves the others as they are.
		/// </summary>
		internal static string CSharp80ObroVikItems	= "ObroVikItems";
		internal static string CSharp80ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string CSharp80ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string CSharp90ObroVikItems	= "ObroVikItems";
		internal static string CSharp90ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string CSharp90ObroVikItemsExcel = "ObroVikItems\\Excel";

		internal static string VB71ObroVikItems	= "Local Project Items\\ObroVikItems";
		internal static string VB71ObroVikItemsOutlook	= "Local Project Items\\ObroVikItems\\Outlook";
		internal static string VB71ObroVikItemsExcel = "Local Project Items\\ObroVikItems\\Excel";
		internal static string VB80ObroVikItems	= "ObroVikItems";
		internal static string VB80ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string VB80ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string VB90ObroVikItems	= "ObroVikItems";
		internal static string VB90ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string VB90ObroVikItemsExcel = "ObroVikItems\\Excel";

		internal static string CSharpExpress80ObroVikItems	= "ObroVikItems";
		internal static string CSharpExpress80ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string CSharpExpress80ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string VBExpress80ObroVikItems	= "ObroVikItems";
		internal static string VBExpress80ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string VBExpress80ObroVikItemsExcel = "ObroVikItems\\Excel";

		internal static string CSharpExpress90ObroVikItems	= "ObroVikItems";
		internal static string CSharpExpress90ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string CSharpExpress90ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string VBExpress90ObroVikItems	= "ObroVikItems";
		internal static string VBExpress90ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string VBExpress90ObroVikItemsExcel = "ObroVikItems\\Excel";

		internal static string Chrome71ObroVikItems	= "ObroVikItems";
		internal static string Chrome71ObroVikItemsOutlook	= "ObroVikItems\\Outlook";
		internal static string Chrome71ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string Chrome80ObroVikItems		= "ObroVikItems";
		internal static string Chrome80ObroVikItemsOutlook = "ObroVikItems\\Outlook";
		internal static string Chrome80ObroVikItemsExcel = "ObroVikItems\\Excel";
		internal static string Chrome90ObroVikItems		= "ObroVikItems";
		internal static string Chrome90ObroVikItemsOutlook = "ObroVikItems\\Outlook";
		internal static string Chrome90ObroVikItemsExcel = "ObroVikItems\\Excel";

		/// <summary>
		/// CompileVersion is placed between a fixed prefix and suffix when these six names are
		/// initialized. Assignments to CompileVersion made after type initialization do not reach
		/// them.
		/// </summary>
		internal static string obdelixOLNewFolderForm_vsz_FileName = "ADXOL" +	Consts.CompileVersion + "NewFolderForm.vsz";
		internal static string obdelixOLNewFolderForm_vsdir_FileName = "ADXOL" + Consts.CompileVersion + "NewFolderForm.vsdir";
		internal static string obdelixOLItems_vsdir_FileName = "ADXOL" +	Consts.CompileVersion + "Items.vsdir";

		/// <summary>
		/// These use the ADXXL prefix where the three names above use ADXOL; the suffixes follow
		/// the same pattern.
		/// </summary>
		internal static string obdelixXLNewOBDELIXXlForm_vsz_FileName = "ADXXL" +	Consts.CompileVersion + "NewOBDELIXExcelTaskPane.vsz";
		internal static string obdelixXLNewOBDELIXXlForm_vsdir_FileName = "ADXXL" + Consts.CompileVersion + "NewOBDELIXExcelTaskPane.vsdir";
		internal static string obdelixXLItems_vsdir_FileName = "ADXXL" +	Consts.CompileVersion + "Items.vsdir";

		internal static string InstallDirValue = "InstallDir";
		internal static string VersionValue = "Version";

		/// <summary>
		/// All four Express key fields carry identical text, yet each is its own field. Changing
		/// one does not change the others.
		/// </summary>
		internal static string ObroVikVCS2005ExpressKey = "ObroVik 2008 for VS Express";
		internal static string ObroVikVB2005ExpressKey = "ObroVik 2008 for VS Express";

		internal static string ObroVikVCS2008ExpressKey = "ObroVik 2008 for VS Express";
		internal static string ObroVikVB2008ExpressKey = "ObroVik 2008 for VS Express";

		internal static string PluginsKey = "Plugins";
		internal static string SWKey = "Software";

		/// <summary>
		/// Each of these step names is a plain string value, so code that looks up a step has to
		/// use exactly this spelling and capitalization.
		/// </summary>
		internal static string operationInstall = "Install";
		internal static string operationUnInstall = "UnInstall";
		internal static string typeObjectUpdate = "Update";
		internal static string typeObjectMacros = "Macros";
		internal static string typeObjectCheckADXMSOVersion = "CheckADXMSOVersion"; 
		internal static string typeObjectDeleteFile = "DeleteFile";
		internal static string typeObjectDeleteDir = "DeleteDir";
		internal static string typeObjectExtractFile = "ExtractFile";
		internal static string typeObjectExtractCryptFile = "ExtractCryptFile";
		internal static string typeObjectExtractResourceFile = "ExtractResourceFile";
		internal static string typeObjectUncryptFiles = "UncryptFiles";
		internal static string typeObjectUncryptDirectory = "UncryptDirectory";
		internal static string typeObjectWizards = "Wizards";
		internal static string typeObjectVSTOWizards = "VSTOWizards";
		internal static string typeObjectADXMSOCommand = "ADXMSOCommand"; 
		internal static string typeObjectRegisterPackage = "RegisterPackage"; 
		internal static string typeObjectRegisterComponent = "RegisterComponent"; 
		internal static string typeObjectRegisterAssembly = "RegisterAssembly";
		internal static string typeObjectRegister = "Register";
		internal static string typeObjectUnRegisterComponent = "UnRegisterComponent"; 
		internal static string typeObjectUnRegisterAssembly = "UnRegisterAssembly";
		internal static string typeObjectAssemblyFolder = "AssemblyFolder";
		internal static string typeObjectActivation = "Activation";
		/// <summary>
		/// The value is the short form ADXOLUTILS, which differs from the field name.
		/// </summary>
		internal static string typeObjectOBDELIXUtils = "ADXOLUTILS";

		internal static string productFullName = "ObroVik .NET Extensions";
		internal static string OLproductFullName = "ObroVik .NET Extensions for Microsoft Outlook";
		internal static string XLproductFullName = "ObroVik .NET Extensions for Microsoft Excel";

		/// <summary>
		/// Short product codes, kept separate from the full type names in the resource fields
		/// below.
		/// </summary>
		internal static string productOBDELIXOlFormsManager = "ADXOLFM";
		internal static string productOBDELIXXlFormsManager = "ADXXLFM";

		/// <summary>
		/// Same text as OBDELIXOlFormsManagerType above. A rename has to change both fields.
		/// </summary>
		internal static string recourceOBDELIXOlFormsManager = "ObroVik.OL.OBDELIXOlFormsManager";
		/// <summary>
		/// Same text as OBDELIXXlFormsManagerType above. A rename has to change both fields.
		/// </summary>
		internal static string recourceOBDELIXXlFormsManager = "ObroVik.XL.OBDELIXExcelTaskPanesManager";
		/// <summary>
		/// These two names differ only in their namespace part, OL or XL; the final ADXOLEncrypt
		/// segment is the same in both.
		/// </summary>
		internal static string recourceOBDELIXOlEncrypt = "ObroVik.OL.ADXOLEncrypt";
		internal static string recourceOBDELIXXlEncrypt = "ObroVik.XL.ADXOLEncrypt";

		internal static string productANY = "ANY";
		internal static string productVSTO = "VSTO";
		/// <summary>
		/// This is a static field, unlike index_2005 and index_2008 above, so it cannot be used as
		/// a switch case label or in a constant expression.
		/// </summary>
		internal static string index_2003 = "2003";

		internal static string cryptext = "crypt";
		internal static string OLADXXName = "OBDELIX Extensions for Outlook";
		internal static string XLADXXName = "OBDELIX Extensions for Outlook";

		/// <summary>
		/// The {0} is a composite-format placeholder. For example, String.Format with
		/// ProductVersion would end the message with "version 4.4.0939 or higher installed."
		/// </summary>
		internal static string msgNotCompatibleVersion_ADXMSO2003 = "OBDELIX Extensions for Outlook requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2005 = "OBDELIX Extensions for Outlook requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2008 = "OBDELIX Extensions for Outlook requires ObroVik .NET version {0} or higher installed.";

		/// <summary>
		/// This takes the same single {0} argument as the three messages above, and its text
		/// differs from them only in naming the Express Edition.
		/// </summary>
		internal static string msgNotCompatibleVersion_ADXMSO2005Express = "OBDELIX Extensions for Outlook (Express Edition) requires ObroVik .NET version {0} or higher installed.";

		/// <summary>
		/// The marker is literal text of eleven characters, including the square brackets and
		/// percent signs. Any search for it must match all of them.
		/// </summary>
		internal static string ImageIDTemplate = "[%imageid%]";
		/// <summary>
		/// Although declared public, this member cannot be reached from outside the assembly,
		/// because the enclosing class is internal. The value includes the .dll extension.
		/// </summary>
		public static string OBDELIXAssemblyFileWithoutExt = "ObroVik.MSO.dll";

	}
	#endregion
}
