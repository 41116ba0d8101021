/*
 * Holds the shared string values for the assembly: product and edition keys, assembly display
 * names, registry key and value names, template folder paths per language and edition, template
 * file names, operation and action tags, product names and user messages. Nothing here runs logic
 * except static field initialization, which builds some strings from others when the type is first
 * used. Static initializers run in declaration order, so each field built from another must be
 * declared below its source: the versioned assembly names, the package label and the template file
 * names. Only the index keys are compile-time constants; every other entry is a mutable static
 * field read at run time.
 */
using System;

namespace ObroVik.OL
{
    /// <summary>
    /// Class with constants
    /// </summary>
    internal class Consts
    {
        // index's Products
        internal const string index_2003 = "2003";
        /// <summary>
        /// The index keys are const, so the compiler copies each literal into every place that
        /// reads it. Editing one takes effect only where those call sites are recompiled, unlike
        /// the static fields below, which are read from the type at run time.
        /// </summary>
        internal const string index_D9 = "D9";
        internal const string index_D10 = "D10";
        /// <summary>
        /// Each crypt key joins the word held in cryptext further down, a year, and one of the host
        /// codes OL, XL, WD or PP. For example, index_crypt2005XL is "crypt" + "2005" + "XL".
        /// </summary>
        internal const string index_crypt2003OL = "crypt2003OL";
        internal const string index_crypt2005OL = "crypt2005OL";
        internal const string index_crypt2003XL = "crypt2003XL";
        internal const string index_crypt2005XL = "crypt2005XL";
        internal const string index_crypt2003WD = "crypt2003WD";
        internal const string index_crypt2005WD = "crypt2005WD";
        internal const string index_crypt2003PP = "crypt2003PP";
        internal const string index_crypt2005PP = "crypt2005PP";
        internal const string index_2005 = "2005";
        internal const string index_2008 = "2008";
        internal const string index_2010 = "2010";
        internal const string index_encrypt = "encrypt";
        internal const string index_exsources = "exsources";
        internal const string index_CHR2003 = "CHR2003";
        internal const string index_CHR2005 = "CHR2005";
        /// <summary>
        /// These Express keys are upper case. The VB and C# variants add a language prefix to the
        /// shared year form, so the VB 2008 value equals "VB" followed by the 2008 Express value
        /// above it.
        /// </summary>
        internal const string index_VS2005Express = "2005EXPRESS";
        internal const string index_VS2008Express = "2008EXPRESS";
        internal const string index_VB2005Express = "VB2005EXPRESS";
        internal const string index_VCS2005Express = "VCS2005EXPRESS";
        internal const string index_VB2008Express = "VB2008EXPRESS";
        internal const string index_VCS2008Express = "VCS2008EXPRESS";

        /// <summary>
        /// This field is private, and inside this class it is read only by the four assembly
        /// display names below. Changing it changes the version part of all four together when the
        /// type initializes. It carries its own "Version=" prefix, so it fills a whole
        /// comma-separated component of each name.
        /// </summary>
        private static string currentVersion = "Version=5.2.1194.2003";
        /// <summary>
        /// ProductVersion is independent of currentVersion: it has three numeric parts and no
        /// "Version=" prefix. Neither is derived from the other, so a version change has to edit
        /// both.
        /// </summary>
        internal static string ProductVersion = "5.2.1194";
        /// <summary>
        /// Each full name follows the .NET assembly display-name form "Name, Version=...,
        /// Culture=neutral, PublicKeyToken=...", the format that AssemblyName and Assembly.Load
        /// parse. All four share one version and one token and differ only in the OL, XL, WD or PP
        /// segment of the name.
        /// </summary>
        internal static string ADXXNETOLVersionFull = @"ObroVik.OL.2003, " + currentVersion + @", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ADXXNETXLVersionFull = @"ObroVik.XL.2003, " + currentVersion + @", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ADXXNETWDVersionFull = @"ObroVik.WD.2003, " + currentVersion + @", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ADXXNETPPVersionFull = @"ObroVik.PP.2003, " + currentVersion + @", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        /// <summary>
        /// This label is computed once at type initialization as ProductVersion followed by "
        /// Premium". Reassigning ProductVersion later leaves it unchanged, because the
        /// concatenation produced a new string at that moment.
        /// </summary>
        internal static string ProductVersionAndPackage = ProductVersion + " Premium";
        internal static string ProductNameForActivation = "OBDELIX NET 3 Premium";
        internal static string CommandsKey = "VS2003 Commands";
        internal static string commandNewADXOLFormsManager = "Add Outlook Forms Manager";
        internal static string commandNewADXXLFormsManager = "Add Excel Task Panes Manager";
        internal static string commandNewADXWDFormsManager = "Add Word Task Panes Manager";
        internal static string commandNewADXPPFormsManager = "Add PowerPoint Task Panes Manager";
        internal static string CompanyName = "ObroVik";
        /// <summary>
        /// These four type names hold the same strings as the recource entries further down. They
        /// are separate fields, so editing one set does not update the other.
        /// </summary>
        internal static string OBDELIXOlFormsManagerType = "ObroVik.OL.OBDELIXOlFormsManager";
        internal static string OBDELIXXlFormsManagerType = "ObroVik.XL.OBDELIXExcelTaskPanesManager";
        internal static string OBDELIXWdFormsManagerType = "ObroVik.WD.OBDELIXWordTaskPanesManager";
        internal static string OBDELIXPpFormsManagerType = "ObroVik.PP.OBDELIXPowerPointTaskPanesManager";
        internal static string ADXXProductName = "OBDELIX Extensions .NET";
        internal static string ADXXOLProductName = "OBDELIX Extensions .NET for Microsoft Outlook";
        internal static string ADXXXLProductName = "OBDELIX Extensions .NET for Microsoft Excel";
        internal static string ADXXWDProductName = "OBDELIX Extensions .NET for Microsoft Word";
        internal static string ADXXPPProductName = "OBDELIX Extensions .NET for Microsoft PowerPoint";
        internal static string InsProdKey = "InstalledProducts";
        internal static string ObroVikKey = "ObroVik 2009 for .NET";
        /// <summary>
        /// CompileVersion is spliced between the prefix and the base name of every template file
        /// name below. Those names are concatenated once during type initialization, so assigning
        /// CompileVersion afterwards does not change them. Moving this declaration below them would
        /// make them read its default null instead of its initializer.
        /// </summary>
        internal static string CompileVersion = "";
        /// <summary>
        /// For 7.1 the C# folder sits under "LocalProjectItems" with no spaces, while the VB folder
        /// sits under "Local Project Items" with spaces. From 8.0 on, both languages use the bare
        /// "ObroVikItems" folder.
        /// </summary>
        internal static string CSharp71ObroVikItems = @"LocalProjectItems\ObroVikItems";
        /// <summary>
        /// Every language and version group repeats one pattern: a root folder, plus one subfolder
        /// for each host application (Outlook, Excel, Word and PowerPoint), joined by a backslash.
        /// </summary>
        internal static string CSharp71ObroVikItemsOutlook = @"LocalProjectItems\ObroVikItems\Outlook";
        internal static string CSharp71ObroVikItemsExcel = @"LocalProjectItems\ObroVikItems\Excel";
        internal static string CSharp71ObroVikItemsWord = @"LocalProjectItems\ObroVikItems\Word";
        internal static string CSharp71ObroVikItemsPowerPoint = @"LocalProjectItems\ObroVikItems\PowerPoint";
        internal static string CSharp80ObroVikItems = @"ObroVikItems";
        internal static string CSharp80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharp80ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharp80ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharp80ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        /// <summary>
        /// The C# 9.0 and 10 groups hold exactly the same relative paths as the 8.0 group. A lookup
        /// that picks a group by version therefore gets identical folders for each release from 8.0
        /// on.
        /// </summary>
        internal static string CSharp90ObroVikItems = @"ObroVikItems";
        internal static string CSharp90ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharp90ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharp90ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharp90ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        internal static string CSharp10ObroVikItems = @"ObroVikItems";
        internal static string CSharp10ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharp10ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharp10ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharp10ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";


        /// <summary>
        /// The VB 7.1 root has spaces in "Local Project Items" while the C# 7.1 root does not. The
        /// two 7.1 groups therefore cannot share one prefix.
        /// </summary>
        internal static string VB71ObroVikItems = @"Local Project Items\ObroVikItems";
        internal static string VB71ObroVikItemsOutlook = @"Local Project Items\ObroVikItems\Outlook";
        internal static string VB71ObroVikItemsExcel = @"Local Project Items\ObroVikItems\Excel";
        internal static string VB71ObroVikItemsWord = @"Local Project Items\ObroVikItems\Word";
        internal static string VB71ObroVikItemsPowerPoint = @"Local Project Items\ObroVikItems\PowerPoint";
        internal static string VB80ObroVikItems = @"ObroVikItems";
        internal static string VB80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VB80ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VB80ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VB80ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";


        /// <summary>
        /// The VB 9.0 and 10 groups repeat the VB 8.0 paths unchanged, matching the C# groups for
        /// the same versions.
        /// </summary>
        internal static string VB90ObroVikItems = @"ObroVikItems";
        internal static string VB90ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VB90ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VB90ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VB90ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        internal static string VB10ObroVikItems = @"ObroVikItems";
        internal static string VB10ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VB10ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VB10ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VB10ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        /// <summary>
        /// The Express groups for both languages and all three versions repeat the same bare
        /// relative paths as the full editions from 8.0 on.
        /// </summary>
        internal static string CSharpExpress80ObroVikItems = @"ObroVikItems";
        internal static string CSharpExpress80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharpExpress80ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharpExpress80ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharpExpress80ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string VBExpress80ObroVikItems = @"ObroVikItems";
        internal static string VBExpress80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VBExpress80ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VBExpress80ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VBExpress80ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        internal static string CSharpExpress90ObroVikItems = @"ObroVikItems";
        internal static string CSharpExpress90ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharpExpress90ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharpExpress90ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharpExpress90ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string VBExpress90ObroVikItems = @"ObroVikItems";
        internal static string VBExpress90ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VBExpress90ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VBExpress90ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VBExpress90ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        internal static string CSharpExpress10ObroVikItems = @"ObroVikItems";
        internal static string CSharpExpress10ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string CSharpExpress10ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string CSharpExpress10ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string CSharpExpress10ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string VBExpress10ObroVikItems = @"ObroVikItems";
        internal static string VBExpress10ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string VBExpress10ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string VBExpress10ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string VBExpress10ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";


        /// <summary>
        /// Unlike the C# and VB 7.1 groups, the Chrome 7.1 paths have no local-items prefix. All
        /// four Chrome versions share the same bare folder layout.
        /// </summary>
        internal static string Chrome71ObroVikItems = @"ObroVikItems";
        internal static string Chrome71ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string Chrome71ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string Chrome71ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string Chrome71ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string Chrome80ObroVikItems = @"ObroVikItems";
        internal static string Chrome80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string Chrome80ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string Chrome80ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string Chrome80ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string Chrome90ObroVikItems = @"ObroVikItems";
        internal static string Chrome90ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string Chrome90ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string Chrome90ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string Chrome90ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";
        internal static string Chrome10ObroVikItems = @"ObroVikItems";
        internal static string Chrome10ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        internal static string Chrome10ObroVikItemsExcel = @"ObroVikItems\Excel";
        internal static string Chrome10ObroVikItemsWord = @"ObroVikItems\Word";
        internal static string Chrome10ObroVikItemsPowerPoint = @"ObroVikItems\PowerPoint";

        /// <summary>
        /// Each host group pairs a .vsz and a .vsdir file for its new-item template with a separate
        /// Items.vsdir. Outlook uses the NewFolderForm stem; Excel, Word and PowerPoint each use a
        /// task pane stem.
        /// </summary>
        internal static string obdelixOLNewFolderForm_vsz_FileName = "ADXOL" + CompileVersion + @"NewFolderForm.vsz";
        internal static string obdelixOLNewFolderForm_vsdir_FileName = "ADXOL" + CompileVersion + @"NewFolderForm.vsdir";
        internal static string obdelixOLItems_vsdir_FileName = "ADXOL" + CompileVersion + @"Items.vsdir";

        /// <summary>
        /// The host prefix is the only part that tells these names apart from the other groups. For
        /// example, the Excel items file is "ADXXL", then CompileVersion, then "Items.vsdir".
        /// </summary>
        internal static string obdelixXLNewOBDELIXXlForm_vsz_FileName = "ADXXL" + CompileVersion + @"NewOBDELIXExcelTaskPane.vsz";
        internal static string obdelixXLNewOBDELIXXlForm_vsdir_FileName = "ADXXL" + CompileVersion + @"NewOBDELIXExcelTaskPane.vsdir";
        internal static string obdelixXLItems_vsdir_FileName = "ADXXL" + CompileVersion + @"Items.vsdir";

        internal static string obdelixWDNewOBDELIXWdForm_vsz_FileName = "ADXWD" + CompileVersion + @"NewOBDELIXWordTaskPane.vsz";
        internal static string obdelixWDNewOBDELIXWdForm_vsdir_FileName = "ADXWD" + CompileVersion + @"NewOBDELIXWordTaskPane.vsdir";
        internal static string obdelixWDItems_vsdir_FileName = "ADXWD" + CompileVersion + @"Items.vsdir";

        internal static string obdelixPPNewOBDELIXPpForm_vsz_FileName = "ADXPP" + CompileVersion + @"NewOBDELIXPowerPointTaskPane.vsz";
        internal static string obdelixPPNewOBDELIXPpForm_vsdir_FileName = "ADXPP" + CompileVersion + @"NewOBDELIXPowerPointTaskPane.vsdir";
        internal static string obdelixPPItems_vsdir_FileName = "ADXPP" + CompileVersion + @"Items.vsdir";

        /// <summary>
        /// These are registry value names rather than key paths, and neither contains a separator.
        /// </summary>
        internal static string InstallDirValue = "InstallDir";
        internal static string VersionValue = "Version";
        /// <summary>
        /// All four Express keys hold one identical string, so C# and VB at either version resolve
        /// to the same key. Changing a single entry would split them.
        /// </summary>
        internal static string ObroVikVCS2005ExpressKey = "ObroVik 2009 for VS Express";
        internal static string ObroVikVB2005ExpressKey = "ObroVik 2009 for VS Express";
        internal static string ObroVikVCS2008ExpressKey = "ObroVik 2009 for VS Express";
        internal static string ObroVikVB2008ExpressKey = "ObroVik 2009 for VS Express";

        /// <summary>
        /// PluginsKey and SWKey are single path segments with no separators, so a full key path
        /// needs them joined with other segments.
        /// </summary>
        internal static string PluginsKey = "Plugins";
        internal static string SWKey = "Software";

        /// <summary>
        /// "Install" and "UnInstall" must be matched with exact casing, because == and
        /// string.Equals without a comparer are ordinal and case sensitive.
        /// </summary>
        internal static string operationInstall = "Install";
        internal static string operationUnInstall = "UnInstall";

        /// <summary>
        /// Several tags share prefixes: "Register", "RegisterAssembly", "RegisterComponent" and
        /// "RegisterPackage". A StartsWith check on "Register" would match all four, so only exact
        /// comparison keeps them apart.
        /// </summary>
        internal static string typeObjectUpdate = "Update";
        internal static string typeObjectMacros = "Macros";
        internal static string typeObjectCheckADXMSOVersion = "CheckADXMSOVersion";
        /// <summary>
        /// DeleteFile and DeleteDir, like ExtractFile, ExtractCryptFile and ExtractResourceFile,
        /// differ only in their suffix, so the same exact-match rule applies.
        /// </summary>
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
        internal static string typeObjectOBDELIXUtils = "ADXOLUTILS";

        internal static string productFullName = "ObroVik .NET Extensions";
        internal static string OLproductFullName = "ObroVik .NET Extensions for Microsoft Outlook";
        internal static string XLproductFullName = "ObroVik .NET Extensions for Microsoft Excel";
        internal static string WDproductFullName = "ObroVik .NET Extensions for Microsoft Word";
        internal static string PPproductFullName = "ObroVik .NET Extensions for Microsoft PowerPoint";
        /// <summary>
        /// The four short codes share one form: "ADX", the two-letter host code OL, XL, WD or PP,
        /// then "FM".
        /// </summary>
        internal static string productOBDELIXOlFormsManager = "ADXOLFM";
        internal static string productOBDELIXXlFormsManager = "ADXXLFM";
        internal static string productOBDELIXWdFormsManager = "ADXWDFM";
        internal static string productOBDELIXPpFormsManager = "ADXPPFM";
        /// <summary>
        /// These hold the same values as the four FormsManagerType fields above, kept as separate
        /// fields.
        /// </summary>
        internal static string recourceOBDELIXOlFormsManager = "ObroVik.OL.OBDELIXOlFormsManager";
        internal static string recourceOBDELIXXlFormsManager = "ObroVik.XL.OBDELIXExcelTaskPanesManager";
        internal static string recourceOBDELIXWdFormsManager = "ObroVik.WD.OBDELIXWordTaskPanesManager";
        internal static string recourceOBDELIXPpFormsManager = "ObroVik.PP.OBDELIXPowerPointTaskPanesManager";
        /// <summary>
        /// The four Encrypt entries differ only in their namespace segment; the final type name is
        /// the same in all four.
        /// </summary>
        internal static string recourceOBDELIXOlEncrypt = "ObroVik.OL.ADXOLEncrypt";
        internal static string recourceOBDELIXXlEncrypt = "ObroVik.XL.ADXOLEncrypt";
        internal static string recourceOBDELIXWdEncrypt = "ObroVik.WD.ADXOLEncrypt";
        internal static string recourceOBDELIXPpEncrypt = "ObroVik.PP.ADXOLEncrypt";

        /// <summary>
        /// productANY and productVSTO are upper case, so an ordinal comparison will not match "Any"
        /// or "vsto".
        /// </summary>
        internal static string productANY = "ANY";
        internal static string productVSTO = "VSTO";

        /// <summary>
        /// This is the same word that begins each crypt index key above.
        /// </summary>
        internal static string cryptext = "crypt";

        /// <summary>
        /// These short host names are separate from the longer product names above. Renaming one
        /// set leaves the other as it was.
        /// </summary>
        internal static string OLADXXName = "OBDELIX Extensions for Outlook";
        internal static string XLADXXName = "OBDELIX Extensions for Excel";
        internal static string WDADXXName = "OBDELIX Extensions for Word";
        internal static string PPADXXName = "OBDELIX Extensions for PowerPoint";

        /// <summary>
        /// Each message has a {0} slot for string.Format, and formatting it with no argument throws
        /// FormatException. The four non-Express messages share identical text; only the Express
        /// message names its edition.
        /// </summary>
        internal static string msgNotCompatibleVersion_ADXMSO2003 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2005 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2008 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2010 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2005Express = "OBDELIX Extensions (Express Edition) requires ObroVik .NET version {0} or higher installed.";

        /// <summary>
        /// The token includes its square brackets and percent signs, so a text replace that uses
        /// this field matches the whole literal, not just the word inside.
        /// </summary>
        internal static string ImageIDTemplate = "[%imageid%]";
        /// <summary>
        /// Although this field is declared public, the enclosing class is internal, so it cannot be
        /// reached from outside this assembly and its friend assemblies.
        /// </summary>
        public static string OBDELIXAssemblyFileWithoutExt = "ObroVik.MSO.dll";
    };
}
