/*
 * Holds the fixed names, version strings, folder paths, file names and messages that the rest of
 * the program looks up by field name; the class has no methods. Two kinds of member sit side by
 * side: const strings, which the compiler copies into every caller, and static string fields,
 * which are built once when the type is first used and can be reassigned. Many static fields are
 * assembled from earlier ones, so their declaration order decides their values.
 */
namespace ObroVik.OL
{
    /// <summary>
    /// Static field initializers run once, top to bottom, the first time the type is touched. A
    /// field that reads another static field sees that field's value only if it is declared above
    /// it. Otherwise it reads null, and string concatenation turns null into an empty string.
    /// </summary>
    internal class Consts
    {
        
        /// <summary>
        /// Const index keys. Because they are const, changing one here has no effect on a compiled
        /// caller until that caller is rebuilt too.
        /// </summary>
        internal const string index_2003 = "2003";
        internal const string index_D9 = "D9";
        internal const string index_D10 = "D10";
        /// <summary>
        /// Each crypt key is cryptext ("crypt"), then a year, then a two-letter application code
        /// (OL, XL, WD or PP). For example, "crypt2005XL" is "crypt" + "2005" + "XL".
        /// </summary>
        internal const string index_crypt2003OL = "crypt2003OL";
        internal const string index_crypt2005OL = "crypt2005OL";
		internal const string index_crypt2003XL = "crypt2003XL";
		internal const string index_crypt2005XL = "crypt2005XL";
		internal const string index_crypt2003WD = "crypt2003WD";
		internal const string index_crypt2005WD = "crypt2005WD";
		internal const string index_crypt2003PP = "crypt2003PP";
		internal const string index_crypt2005PP = "crypt2005PP";
        /// <summary>
        /// Year-style keys, continuing the "2003" key above. CommonVersion further down is set from
        /// index_2005, so it evaluates to "2005".
        /// </summary>
        internal const string index_2005 = "2005";
        internal const string index_2008 = "2008";
        internal const string index_2010 = "2010";
        /// <summary>
        /// Plain version-number keys, with no year and no suffix. They are separate from the year
        /// keys above, so "11" and "2010" never compare equal.
        /// </summary>
        internal const string index_11 = "11";
        internal const string index_12 = "12";
        internal const string index_14 = "14";
        internal const string index_15 = "15";
        internal const string index_16 = "16";
        internal const string index_17 = "17";
        
        /// <summary>
        /// Two single-word keys. They share no prefix with the crypt keys, although "encrypt"
        /// contains the text "crypt".
        /// </summary>
        internal const string index_encrypt = "encrypt";
        internal const string index_exsources = "exsources";

        /// <summary>
        /// CHR keys pair a short prefix with a year, in the same way as the Chrome item paths
        /// further down are grouped by edition.
        /// </summary>
        internal const string index_CHR2003 = "CHR2003";
        internal const string index_CHR2005 = "CHR2005";

        /// <summary>
        /// These Express keys carry only the year and "EXPRESS", with no language prefix. The VB
        /// and VCS keys below add one, so "2005EXPRESS" and "VB2005EXPRESS" are different keys.
        /// </summary>
        internal const string index_VS2005Express = "2005EXPRESS";
        internal const string index_VS2008Express = "2008EXPRESS";
        internal const string index_VS2010Express = "2010EXPRESS";

        /// <summary>
        /// VB and VCS keys come in pairs for each edition. Within a pair they differ only in the VB
        /// or VCS prefix.
        /// </summary>
        internal const string index_VB2005Express = "VB2005EXPRESS";
        internal const string index_VCS2005Express = "VCS2005EXPRESS";

        internal const string index_VB2008Express = "VB2008EXPRESS";
        internal const string index_VCS2008Express = "VCS2008EXPRESS";

        internal const string index_VB2010Express = "VB2010EXPRESS";
        internal const string index_VCS2010Express = "VCS2010EXPRESS";

        internal const string index_VB11Express = "VB11EXPRESS";
        internal const string index_VCS11Express = "VCS11EXPRESS";

        internal const string index_VB12Express = "VB12EXPRESS";
        internal const string index_VCS12Express = "VCS12EXPRESS";

        internal const string index_VB14Express = "VB14EXPRESS";
        internal const string index_VCS14Express = "VCS14EXPRESS";

        internal const string index_VB15Express = "VB15EXPRESS";
        internal const string index_VCS15Express = "VCS15EXPRESS";

        #region Registers
        /// <summary>
        /// This is the four-part version, ending in ".0", and it is private, so it is read only by
        /// the four full-name fields below. ProductVersion holds the three-part form separately, so
        /// the two must be edited together to stay in step.
        /// </summary>
        private static string currentVersion = "Version=10.2.4714.0";
        /// <summary>
        /// This must stay declared above ProductVersionAndPackage, which reads it during
        /// initialization.
        /// </summary>
        internal static string ProductVersion = "10.2.4714";
		/// <summary>
		/// Assembly display name in the standard .NET form "Name, Version, Culture,
		/// PublicKeyToken". Worked value: "ObroVik.OL.2005, Version=10.2.4714.0, Culture=neutral,
		/// PublicKeyToken=" followed by the fixed token. The four lines differ only in the OL, XL,
		/// WD or PP part.
		/// </summary>
		internal static string ADXXNETOLVersionFull = "ObroVik.OL.2005, " + currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
		internal static string ADXXNETXLVersionFull = "ObroVik.XL.2005, " + currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
		internal static string ADXXNETWDVersionFull = "ObroVik.WD.2005, " + currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
		internal static string ADXXNETPPVersionFull = "ObroVik.PP.2005, " + currentVersion + ", Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        /// <summary>
        /// Worked value: "10.2.4714" + " Trial" gives "10.2.4714 Trial".
        /// </summary>
        internal static string ProductVersionAndPackage = ProductVersion + " Trial";
        /// <summary>
        /// A key name that holds a space. Callers must match it exactly, space included.
        /// </summary>
        internal static string CommandsKey = "VS2005 Commands";
        /// <summary>
        /// The verbatim @ prefix changes nothing here because the text has no backslashes. The four
        /// captions differ only in the application word and in "Forms Manager" versus "Task Panes
        /// Manager".
        /// </summary>
        internal static string commandNewADXOLFormsManager = @"Add Outlook Forms Manager";
		internal static string commandNewADXXLFormsManager = @"Add Excel Task Panes Manager";
		internal static string commandNewADXWDFormsManager = @"Add Word Task Panes Manager";
		internal static string commandNewADXPPFormsManager = @"Add PowerPoint Task Panes Manager";
        /// <summary>
        /// A bare company word. It is not combined into any other field in this class.
        /// </summary>
        internal static string CompanyName = "ObroVik";
        /// <summary>
        /// Holds the same text as recourceOBDELIXOlFormsManager further down. The two are separate
        /// fields, so editing one does not change the other.
        /// </summary>
        internal static string OBDELIXOlFormsManagerType = "ObroVik.OL.OBDELIXOlFormsManager";
		internal static string OBDELIXXlFormsManagerType = "ObroVik.XL.OBDELIXExcelTaskPanesManager";
		internal static string OBDELIXWdFormsManagerType = "ObroVik.WD.OBDELIXWordTaskPanesManager";
		internal static string OBDELIXPpFormsManagerType = "ObroVik.PP.OBDELIXPowerPointTaskPanesManager";
        /// <summary>
        /// The general product name comes first, then one per application. Each per-application
        /// name is reused as-is as a folder name further down.
        /// </summary>
        internal static string ADXXProductName = "OBDELIX Extensions .NET";
        internal static string ADXXOLProductName = "OBDELIX Extensions .NET for Microsoft Outlook";
		internal static string ADXXXLProductName = "OBDELIX Extensions .NET for Microsoft Excel";
		internal static string ADXXWDProductName = "OBDELIX Extensions .NET for Microsoft Word";
		internal static string ADXXPPProductName = "OBDELIX Extensions .NET for Microsoft PowerPoint";
        /// <summary>
        /// Two key names, one a single word and one with spaces and a digit.
        /// </summary>
        internal static string InsProdKey = "InstalledProducts";
        internal static string ObroVikKey = "ObroVik 9 for Microsoft Office and .NET";
        #endregion Registers
        /// <summary>
        /// Starts empty and is read by the .vsz and .vsdir file-name fields during initialization.
        /// Assigning it a new value later does not rebuild those names, because they were already
        /// computed once.
        /// </summary>
        internal static string CompileVersion = "";
        #region C#
        internal static string ObroVikItemsFolderName = "ObroVik Items";
        /// <summary>
        /// The Visual C# layout uses "LocalProjectItems" with no spaces, while the VB layout below
        /// uses "Local Project Items" with spaces. Keep them distinct. Worked value:
        /// @"LocalProjectItems\ObroVik Items\Outlook".
        /// </summary>
        internal static string CSharp71ObroVikItems = @"LocalProjectItems\" + ObroVikItemsFolderName;
        internal static string CSharp71ObroVikItemsOutlook = @"LocalProjectItems\" + ObroVikItemsFolderName + @"\Outlook";
		/// <summary>
		/// The Excel, Word and PowerPoint lines repeat the Outlook pattern with a different last
		/// segment.
		/// </summary>
		internal static string CSharp71ObroVikItemsExcel = @"LocalProjectItems\" + ObroVikItemsFolderName + @"\Excel";
		internal static string CSharp71ObroVikItemsWord = @"LocalProjectItems\" + ObroVikItemsFolderName + @"\Word";
		internal static string CSharp71ObroVikItemsPowerPoint = @"LocalProjectItems\" + ObroVikItemsFolderName + @"\PowerPoint";

        /// <summary>
        /// From this edition on, the paths have no local-items prefix, so the Outlook value is
        /// @"ObroVik Items\Outlook". Each edition keeps its own fields even where the text is
        /// identical, so one edition's value can change without touching the others.
        /// </summary>
        internal static string CSharp80ObroVikItems = ObroVikItemsFolderName;
        internal static string CSharp80ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharp80ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharp80ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharp80ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		/// <summary>
		/// The C# 90, 10 and 11 groups build exactly the same strings as C# 80. They are kept as
		/// separate fields so each can change on its own.
		/// </summary>
		internal static string CSharp90ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharp90ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharp90ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharp90ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharp90ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		/// <summary>
		/// The same text as the C# 80 and 90 groups, for example @"ObroVik Items\Excel".
		/// </summary>
		internal static string CSharp10ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharp10ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharp10ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharp10ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharp10ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string CSharp11ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharp11ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharp11ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharp11ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharp11ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		#endregion C#
		#region VB
        /// <summary>
        /// Unlike the C# 71 paths, this prefix contains spaces. Worked value: @"Local Project
        /// Items\ObroVik Items\Word".
        /// </summary>
        internal static string VB71ObroVikItems = @"Local Project Items\" + ObroVikItemsFolderName ;
        internal static string VB71ObroVikItemsOutlook = @"Local Project Items\" + ObroVikItemsFolderName + @"\Outlook";
		internal static string VB71ObroVikItemsExcel = @"Local Project Items\" + ObroVikItemsFolderName + @"\Excel";
		internal static string VB71ObroVikItemsWord = @"Local Project Items\" + ObroVikItemsFolderName + @"\Word";
		internal static string VB71ObroVikItemsPowerPoint = @"Local Project Items\" + ObroVikItemsFolderName + @"\PowerPoint";

        /// <summary>
        /// From VB 80 on, the VB paths drop the "Local Project Items" prefix. They then equal the
        /// matching C# paths, for example VB80ObroVikItemsWord equals CSharp80ObroVikItemsWord.
        /// </summary>
        internal static string VB80ObroVikItems = ObroVikItemsFolderName;
        internal static string VB80ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VB80ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VB80ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VB80ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";
        
		internal static string VB90ObroVikItems = ObroVikItemsFolderName;
		internal static string VB90ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VB90ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VB90ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VB90ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		/// <summary>
		/// The same text as VB 80 and VB 90.
		/// </summary>
		internal static string VB10ObroVikItems = ObroVikItemsFolderName;
		internal static string VB10ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VB10ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VB10ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VB10ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string VB11ObroVikItems = ObroVikItemsFolderName;
		internal static string VB11ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VB11ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VB11ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VB11ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		#endregion VB
		#region C#Express
		/// <summary>
		/// Express groups alternate C# and VB per edition (80, 90, 10, 11), and there is no 71
		/// Express group. Every value here carries no prefix.
		/// </summary>
		internal static string CSharpExpress80ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharpExpress80ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharpExpress80ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharpExpress80ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharpExpress80ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string VBExpress80ObroVikItems = ObroVikItemsFolderName;
		internal static string VBExpress80ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VBExpress80ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VBExpress80ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VBExpress80ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string CSharpExpress90ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharpExpress90ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharpExpress90ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharpExpress90ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharpExpress90ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string VBExpress90ObroVikItems = ObroVikItemsFolderName;
		internal static string VBExpress90ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VBExpress90ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VBExpress90ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VBExpress90ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		/// <summary>
		/// The same string pattern as the non-Express groups of the same edition.
		/// </summary>
		internal static string CSharpExpress10ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharpExpress10ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharpExpress10ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharpExpress10ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharpExpress10ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string VBExpress10ObroVikItems = ObroVikItemsFolderName;
		internal static string VBExpress10ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VBExpress10ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VBExpress10ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VBExpress10ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string CSharpExpress11ObroVikItems = ObroVikItemsFolderName;
		internal static string CSharpExpress11ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string CSharpExpress11ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string CSharpExpress11ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string CSharpExpress11ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string VBExpress11ObroVikItems = ObroVikItemsFolderName;
		internal static string VBExpress11ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string VBExpress11ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string VBExpress11ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string VBExpress11ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";
		#endregion C#Express

		#region Chrome

		/// <summary>
		/// Unlike the C# 71 and VB 71 groups, Chrome 71 has no local-items prefix. Its Outlook
		/// value is therefore @"ObroVik Items\Outlook".
		/// </summary>
		internal static string Chrome71ObroVikItems = ObroVikItemsFolderName;
		internal static string Chrome71ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string Chrome71ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string Chrome71ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string Chrome71ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string Chrome80ObroVikItems = ObroVikItemsFolderName;
		internal static string Chrome80ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string Chrome80ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string Chrome80ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string Chrome80ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		internal static string Chrome90ObroVikItems = ObroVikItemsFolderName;
		internal static string Chrome90ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string Chrome90ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string Chrome90ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string Chrome90ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";

		/// <summary>
		/// The last Chrome group is edition 10. There is no Chrome 11 group.
		/// </summary>
		internal static string Chrome10ObroVikItems = ObroVikItemsFolderName;
		internal static string Chrome10ObroVikItemsOutlook = ObroVikItemsFolderName + @"\Outlook";
		internal static string Chrome10ObroVikItemsExcel = ObroVikItemsFolderName + @"\Excel";
		internal static string Chrome10ObroVikItemsWord = ObroVikItemsFolderName + @"\Word";
		internal static string Chrome10ObroVikItemsPowerPoint = ObroVikItemsFolderName + @"\PowerPoint";
		#endregion

		#region C#/VB
        /// <summary>
        /// Each name is prefix + CompileVersion + suffix. With CompileVersion empty, this gives
        /// "ADXOLNewFolderForm.vsz"; had it been "2005" at initialization, it would give
        /// "ADXOL2005NewFolderForm.vsz".
        /// </summary>
        internal static string obdelixOLNewFolderForm_vsz_FileName = "ADXOL" + CompileVersion + "NewFolderForm.vsz";
        internal static string obdelixOLNewFolderForm_vsdir_FileName = "ADXOL" + CompileVersion + "NewFolderForm.vsdir";
        internal static string obdelixOLItems_vsdir_FileName = "ADXOL" + CompileVersion + "Items.vsdir";

		/// <summary>
		/// The Excel, Word and PowerPoint names follow the same three-part build. Only the
		/// four-letter prefix and the task-pane suffix change.
		/// </summary>
		internal static string obdelixXLNewOBDELIXXlForm_vsz_FileName = "ADXXL" + CompileVersion + "NewOBDELIXExcelTaskPane.vsz";
		internal static string obdelixXLNewOBDELIXXlForm_vsdir_FileName = "ADXXL" + CompileVersion + "NewOBDELIXExcelTaskPane.vsdir";
		internal static string obdelixXLItems_vsdir_FileName = "ADXXL" + CompileVersion + "Items.vsdir";

		internal static string obdelixWDNewOBDELIXWdForm_vsz_FileName = "ADXWD" + CompileVersion + "NewOBDELIXWordTaskPane.vsz";
		internal static string obdelixWDNewOBDELIXWdForm_vsdir_FileName = "ADXWD" + CompileVersion + "NewOBDELIXWordTaskPane.vsdir";
		internal static string obdelixWDItems_vsdir_FileName = "ADXWD" + CompileVersion + "Items.vsdir";

		internal static string obdelixPPNewOBDELIXPpForm_vsz_FileName = "ADXPP" + CompileVersion + "NewOBDELIXPowerPointTaskPane.vsz";
		internal static string obdelixPPNewOBDELIXPpForm_vsdir_FileName = "ADXPP" + CompileVersion + "NewOBDELIXPowerPointTaskPane.vsdir";
		internal static string obdelixPPItems_vsdir_FileName = "ADXPP" + CompileVersion + "Items.vsdir";
		#endregion
		#region VS-Express Registers
		/// <summary>
		/// Value names, as opposed to key names: "InstallDir" and "Version".
		/// </summary>
		internal static string InstallDirValue = "InstallDir";
        internal static string VersionValue = "Version";
        /// <summary>
        /// Every VCS and VB Express key from 2005 through 15 holds the same text. Looking up any of
        /// them therefore reaches one shared name.
        /// </summary>
        internal static string ObroVikVCS2005ExpressKey = "ObroVik 9 for VS Express";
        internal static string ObroVikVB2005ExpressKey = "ObroVik 9 for VS Express";

        internal static string ObroVikVCS2008ExpressKey = "ObroVik 9 for VS Express";
        internal static string ObroVikVB2008ExpressKey = "ObroVik 9 for VS Express";

        internal static string ObroVikVCS2010ExpressKey = "ObroVik 9 for VS Express";
        internal static string ObroVikVB2010ExpressKey = "ObroVik 9 for VS Express";

        internal static string ObroVikVCS11ExpressKey = "ObroVik 9 for VS Express";
		internal static string ObroVikVB11ExpressKey = "ObroVik 9 for VS Express";

        internal static string ObroVikVCS12ExpressKey = "ObroVik 9 for VS Express";
		internal static string ObroVikVB12ExpressKey = "ObroVik 9 for VS Express";

        internal static string ObroVikVCS14ExpressKey = "ObroVik 9 for VS Express";
		internal static string ObroVikVB14ExpressKey = "ObroVik 9 for VS Express";

        /// <summary>
        /// The final pair of the same shared Express key name.
        /// </summary>
        internal static string ObroVikVCS15ExpressKey = "ObroVik 9 for VS Express";
		internal static string ObroVikVB15ExpressKey = "ObroVik 9 for VS Express";
		#endregion VS-Express Registers
        /// <summary>
        /// Two more key names, "Plugins" and "Software".
        /// </summary>
        internal static string PluginsKey = "Plugins";
        internal static string SWKey = "Software";

        internal static string operationInstall = "Install";
		internal static string operationUnInstall = "UnInstall";

		/// <summary>
		/// Type words that name kinds of install step. Each value is the field name without its
		/// typeObject prefix, except typeObjectOBDELIXUtils further down.
		/// </summary>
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

        /// <summary>
        /// The register and unregister words for Component and Assembly form pairs that differ only
        /// by the "Un" prefix.
        /// </summary>
        internal static string typeObjectADXMSOCommand = "ADXMSOCommand";
        internal static string typeObjectRegisterPackage = "RegisterPackage";
        internal static string typeObjectRegisterComponent = "RegisterComponent";
        internal static string typeObjectRegisterAssembly = "RegisterAssembly";
        internal static string typeObjectRegister = "Register";
        internal static string typeObjectUnRegisterComponent = "UnRegisterComponent";
        internal static string typeObjectUnRegisterAssembly = "UnRegisterAssembly";
        internal static string typeObjectAssemblyFolder = "AssemblyFolder";
        /// <summary>
        /// The last of the plain type words before the one whose value differs from its field name.
        /// </summary>
        internal static string typeObjectActivation = "Activation";

        /// <summary>
        /// The field name says OBDELIXUtils, but the value is "ADXOLUTILS". Callers get the value,
        /// not the name.
        /// </summary>
        internal static string typeObjectOBDELIXUtils = "ADXOLUTILS";

        /// <summary>
        /// A second family of product names that differs in wording from the ADXX product names
        /// above. The two families are not interchangeable.
        /// </summary>
        internal static string productFullName = "ObroVik .NET Extensions";
        internal static string OLproductFullName = "ObroVik .NET Extensions for Microsoft Outlook";
		internal static string XLproductFullName = "ObroVik .NET Extensions for Microsoft Excel";
		internal static string WDproductFullName = "ObroVik .NET Extensions for Microsoft Word";
		internal static string PPproductFullName = "ObroVik .NET Extensions for Microsoft PowerPoint";

		/// <summary>
		/// Short codes: "ADX", then the two-letter application code, then "FM".
		/// </summary>
		internal static string productOBDELIXOlFormsManager = "ADXOLFM";
		internal static string productOBDELIXXlFormsManager = "ADXXLFM";
		internal static string productOBDELIXWdFormsManager = "ADXWDFM";
		internal static string productOBDELIXPpFormsManager = "ADXPPFM";
		/// <summary>
		/// Text matches OBDELIXOlFormsManagerType above, including the spelling "recource" in the
		/// field name. The XL, WD and PP lines mirror their Type counterparts in the same way.
		/// </summary>
		internal static string recourceOBDELIXOlFormsManager = @"ObroVik.OL.OBDELIXOlFormsManager";
		internal static string recourceOBDELIXXlFormsManager = @"ObroVik.XL.OBDELIXExcelTaskPanesManager";
		internal static string recourceOBDELIXWdFormsManager = @"ObroVik.WD.OBDELIXWordTaskPanesManager";
		internal static string recourceOBDELIXPpFormsManager = @"ObroVik.PP.OBDELIXPowerPointTaskPanesManager";
        
        /// <summary>
        /// Only the namespace prefix changes across these four. The last segment is "ADXOLEncrypt"
        /// in all of them, including the Excel, Word and PowerPoint lines.
        /// </summary>
        internal static string recourceOBDELIXOlEncrypt = @"ObroVik.OL.ADXOLEncrypt";
		internal static string recourceOBDELIXXlEncrypt = @"ObroVik.XL.ADXOLEncrypt";
		internal static string recourceOBDELIXWdEncrypt = @"ObroVik.WD.ADXOLEncrypt";
		internal static string recourceOBDELIXPpEncrypt = @"ObroVik.PP.ADXOLEncrypt";

        /// <summary>
        /// Two product selectors, "ANY" and "VSTO".
        /// </summary>
        internal static string productANY = "ANY";
        internal static string productVSTO = "VSTO";
        /// <summary>
        /// The common prefix of every index_crypt key near the top of the class.
        /// </summary>
        internal static string cryptext = "crypt";

        /// <summary>
        /// Short display names, one per application. They have no ".NET" in them, unlike the ADXX
        /// product names.
        /// </summary>
        internal static string OLADXXName = "OBDELIX Extensions for Outlook";
		internal static string XLADXXName = "OBDELIX Extensions for Excel";
		internal static string WDADXXName = "OBDELIX Extensions for Word";
		internal static string PPADXXName = "OBDELIX Extensions for PowerPoint";

		/// <summary>
		/// Format strings: {0} is filled by string.Format, and the text has no other placeholder.
		/// The first four messages are identical; only the Express one adds "(Express Edition)".
		/// </summary>
		internal static string msgNotCompatibleVersion_ADXMSO2003 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2005 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2008 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2010 = "OBDELIX Extensions requires ObroVik .NET version {0} or higher installed.";
		internal static string msgNotCompatibleVersion_ADXMSO2005Express = "OBDELIX Extensions (Express Edition) requires ObroVik .NET version {0} or higher installed.";
		/// <summary>
		/// A literal marker made of brackets and percent signs. Any caller that searches for it
		/// must use this exact text.
		/// </summary>
		internal static string ImageIDTemplate = "[%imageid%]";
		/// <summary>
		/// Declared public, but the enclosing class is internal, so the field is reachable only
		/// within this assembly. It holds no extension; for example, adding ".dll" gives
		/// "ObroVik.MSO.2005.dll".
		/// </summary>
		public static string OBDELIXAssemblyFileWithoutExt = "ObroVik.MSO.2005";

        /// <summary>
        /// The install layout: folders under the product root and the files in them.
        /// </summary>
        internal static string BinDir = "Bin";
        internal static string UI1033Dir = "1033";
        internal static string SourcesDir = "Sources";
        internal static string QDemoDir = "QDemo";
        internal static string ImagesDir = "Images";
        /// <summary>
        /// Each folder name is the matching ADXX product name, read during initialization. This
        /// works only because those names are declared earlier in the class.
        /// </summary>
        internal static string ADXOLFormsManagerDir = ADXXOLProductName;
        internal static string ADXXLFormsManagerDir = ADXXXLProductName;
        internal static string ADXWDFormsManagerDir = ADXXWDProductName;
        internal static string ADXPPFormsManagerDir = ADXXPPProductName;
        /// <summary>
        /// Bare file names with extensions and no folder part.
        /// </summary>
        internal static string UtilsFileName = "ADXOLUtils.dll";
        internal static string EncryptExeFileName = "Encrypt.exe";
        internal static string VelbeNiaUIFileName = "VelbeNiaUI.dll";
        /// <summary>
        /// Set from a const, so it is "2005" from the start.
        /// </summary>
        internal static string CommonVersion = index_2005;
        /// <summary>
        /// Each file name is the assembly name at the start of the matching full-name field above,
        /// plus ".dll". For example, "ObroVik.OL.2005" from ADXXNETOLVersionFull.
        /// </summary>
        internal static string AssemblyFileOlFormsManagerCommon = "ObroVik.OL.2005.dll";
        internal static string AssemblyFileXlFormsManagerCommon = "ObroVik.XL.2005.dll";
        internal static string AssemblyFileWdFormsManagerCommon = "ObroVik.WD.2005.dll";
        internal static string AssemblyFilePpFormsManagerCommon = "ObroVik.PP.2005.dll";
        /// <summary>
        /// Design assemblies carry no year in their names, unlike the "2005" runtime files above.
        /// </summary>
        internal static string AssemblyFileOlFormsManagerDesignCommon = "ObroVik.OL.Design.dll";
        internal static string AssemblyFileXlFormsManagerDesignCommon = "ObroVik.XL.Design.dll";
        internal static string AssemblyFileWdFormsManagerDesignCommon = "ObroVik.WD.Design.dll";
        internal static string AssemblyFilePpFormsManagerDesignCommon = "ObroVik.PP.Design.dll";
        /// <summary>
        /// A single wizard assembly with no application code in its name.
        /// </summary>
        internal static string AssemblyFileExWizards2005 = "ObroVik.ExWizards.2005.dll";
        /// <summary>
        /// The wizard UI packages' GUIDs, written into the .vsdir files and the package keys.
        /// </summary>
        internal static string CommonPackageGuid = "{ADE6F0D5-1005-406d-B0BF-F9879F000005}";
        /// <summary>
        /// This GUID is identical to CommonPackageGuid except for its last hex digit, 6 instead of
        /// 5. Keep both values exact when editing.
        /// </summary>
        internal static string VSTOPackageGuid = "{ADE6F0D5-1005-406d-B0BF-F9879F000006}";
    }
}
