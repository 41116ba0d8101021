/*
 * Holds the string constants that the installer entry point compares against its command-line
 * arguments. It also holds product and assembly identifiers, resource names and the error text
 * shown to the user. The fields are static strings, initialised in declaration order when the
 * class is first touched. That order matters for the message fields, which are built by joining
 * earlier fields. The caller matches against these values case-insensitively, so only the
 * spelling, not the casing, has to agree with what the setup passes.
 */
using System;

namespace ObroVik.ToolbarControls
{
    internal class Consts
    {
        /// <summary>
        /// Minimum version strings quoted in the two incompatibility messages below; this class
        /// keeps them as plain text and does not parse or compare them.
        /// </summary>
        internal static string ObroVikMSO_2003_MinCompatibleVersionShort = "2.6.1760.0";
        internal static string ObroVikMSO_2005_MinCompatibleVersionShort = "2.6.1760.1";
        /// <summary>
        /// Full assembly display names in the usual name, Version, Culture and PublicKeyToken form,
        /// one for each 2003/2005 pair of the OL and XL assemblies.
        /// </summary>
        internal static string ObroVikOL_2003_VersionFull = "ObroVik.OL.2003, Version=1.1.897.0, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ObroVikOL_2005_VersionFull = "ObroVik.OL.2005, Version=1.1.897.1, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ObroVikXL_2003_VersionFull = "ObroVik.XL.2003, Version=1.0.888.0, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ObroVikXL_2005_VersionFull = "ObroVik.XL.2005, Version=1.0.888.1, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        /// <summary>
        /// Labels for the two forms-manager commands; plain display text.
        /// </summary>
        internal static string commandNewADXOLFormsManager = "Add Outlook Forms Manager";
        internal static string commandNewADXXLFormsManager = "Add Excel Forms Manager";
        /// <summary>
        /// Accepted values of args[1]; Main upper-cases both sides, so "install" or "INSTALL"
        /// select the same branch as "Install".
        /// </summary>
        internal static string operationInstall = "Install";
        internal static string operationUnInstall = "UnInstall";
        /// <summary>
        /// Accepted values of args[2]. All of them still differ after upper-casing, so at most one
        /// action block in Main matches in a single run.
        /// </summary>
        internal static string typeObjectCheckADXMSOVersion = "CheckADXMSOVersion";
        internal static string typeObjectDeleteFile = "DeleteFile";
        internal static string typeObjectDeleteDir = "DeleteDir";
        internal static string typeObjectExtractFile = "ExtractFile";
        internal static string typeObjectExtractCryptFile = "ExtractCryptFile";
        internal static string typeObjectUncryptFiles = "UncryptFiles";
        internal static string typeObjectWizards = "Wizards";
        internal static string typeObjectADXMSOCommand = "ADXMSOCommand";
        internal static string typeObjectRegisterPackage = "RegisterPackage";
        internal static string typeObjectRegisterComponent = "RegisterComponent";
        internal static string typeObjectRegisterAssembly = "RegisterAssembly";
        internal static string typeObjectRegister = "Register";
        internal static string typeObjectUnRegisterComponent = "UnRegisterComponent";
        internal static string typeObjectUnRegisterAssembly = "UnRegisterAssembly";
        internal static string typeObjectAssemblyFolder = "AssemblyFolder";
        internal static string typeObjectToolBox = "ToolBox";
        internal static string typeObjectGAC = "GAC";
        internal static string typeObjectRemoveRegKeys = "RemoveRegistryKeys";
        /// <summary>
        /// Used as the MessageBox caption in Main and spliced twice into ExceptionWrongRegCode.
        /// </summary>
        internal static string productFullName = "Toolbar Controls for Microsoft Office";
        /// <summary>
        /// Product codes accepted as args[0] besides productANY; with any other first argument,
        /// Main does nothing and exits with 0.
        /// </summary>
        internal static string productOBDELIXOlFormsManager = "ADXOLFM";
        internal static string productOBDELIXXlFormsManager = "ADXXLFM";
        /// <summary>
        /// Resource names in dotted namespace form.
        /// </summary>
        internal static string recourceOBDELIXOlFormsManager = "ObroVik.ToolbarControls.OBDELIXExt";
        internal static string recourceOBDELIXOlEncrypt = "ObroVik.ToolbarControls.OBDELIXExtEncrypt";
        internal static string recourceOBDELIXXlFormsManager = "ObroVik.XL.OBDELIXXlFormsManager";
        internal static string recourceOBDELIXXlEncrypt = "ObroVik.XL.OBDELIXXlEncrypt";
        internal static string productANY = "ANY";
        /// <summary>
        /// Short index keys; no logic in this class depends on them.
        /// </summary>
        internal static string index_2003 = "2003";
        internal static string index_D9 = "D9";
        internal static string index_D10 = "D10";
        internal static string index_crypt2003 = "crypt2003";
        internal static string index_crypt2005 = "crypt2005";
        internal static string index_2005 = "2005";
        internal static string index_2008 = "2008";
        internal static string index_2010 = "2010";
        internal static string index_encrypt = "encrypt";
        internal static string cryptext = "crypt";
        internal static string ADXXName = "Toolbar Controls for Microsoft Office";
        /// <summary>
        /// Static initializers run top to bottom, so the version fields above are already set here.
        /// If they were declared after this line they would still be null at this point, and the
        /// message would contain nothing where the version should be.
        /// </summary>
        internal static string msgNotCompatibleVersion_ADXMSO2003 = "Toolbar Controls for Microsoft Office requires ObroVik .NET version " + ObroVikMSO_2003_MinCompatibleVersionShort + " or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2005 = "Toolbar Controls for Microsoft Office requires ObroVik .NET version " + ObroVikMSO_2005_MinCompatibleVersionShort + " or higher installed.";
        /// <summary>
        /// Message that Main throws when GAC registration fails during Install; it reaches the user
        /// through the error MessageBox, and each Environment.NewLine starts a new visible line.
        /// </summary>
        internal static string ExceptionWrongRegCode = "The " + productFullName + " installation error!" + Environment.NewLine +
                                       "" + Environment.NewLine +
                                       "Possible reasons:" + Environment.NewLine +
                                       "  * an error while activating the product." + Environment.NewLine +
                                       "  * using a wrong registration code (e.g. another product's code)." + Environment.NewLine +
                                       "" + Environment.NewLine +
                                       "Please try to activate the " + productFullName + " again or contact the support service." + Environment.NewLine +
                                       "http://www.vendor-support.example";
    }
}
