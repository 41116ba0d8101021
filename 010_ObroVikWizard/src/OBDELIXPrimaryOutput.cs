/*
 * Registers, unregisters and inspects built add-in assemblies, and runs as a MarshalByRefObject so
 * a caller in another application domain can drive it through a proxy. RegisterPrimaryOutput loads
 * the output from a byte image, walks its public classes and dispatches each on its base type's
 * full name to a routine. Each routine first deletes earlier registry entries, then for opMode 1
 * writes COM class, host add-in, smart tag or Excel loader entries. For opMode 2 it relies on that
 * cleanup, plus an uninstall member on add-in and XLL objects. The host arrays are indexed by an
 * enum member's declaration position, so the enum and the arrays must stay in step.
 * ExaminePrimaryOutput and GetPublicToken read identity data, host flags, the XLL class and
 * dependencies, and every public entry point returns a message-only Exception or null instead of
 * throwing.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;

using Microsoft.Win32;

namespace ObroVik.Wizard {
    #region OBDELIX Office host application consts

    /// <summary>
    /// Flag values are powers of two so a module's SupportedApps integer can combine hosts, e.g. 1
    /// | 2 = 3 for Excel and Word, while ohaUnknown is 0, the empty set. The registration loops
    /// walk i = 1, 2, 4 ... 1024 to visit each single host.
    /// </summary>
    [FlagsAttribute] 
    enum OBDELIXOfficeHostApp {
        ohaUnknown = 0,
        ohaExcel = 1,
        ohaWord = 2,
        ohaOutlook = 4,
        ohaPowerPoint = 8,
        ohaAccess = 16,
        ohaProject = 32,
        ohaFrontPage = 64,
        ohaMapPoint = 128,
        ohaVisio = 256,
        ohaPublisher = 512,
        ohaInfoPath = 1024
    };

    #endregion
	
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance created in another application domain be
    /// called through a proxy, so the assemblies its methods load go into the domain where the
    /// instance lives.
    /// </summary>
    internal class OBDELIXPrimaryOutput : MarshalByRefObject {

        #region Consts

        /// <summary>
        /// {0} is an entry of obdelixOfficeAppKeys and {1} a ProgID; Excel with "My.Addin" gives
        /// Software\Microsoft\Office\Excel\AddIns\My.Addin.
        /// </summary>
        const string obdelixAddInRegKey = @"Software\Microsoft\Office\{0}\AddIns\{1}";
        /// <summary>
        /// Used instead of the Office path for MapPoint and Visio, whose add-in keys sit directly
        /// under Software\Microsoft, e.g. Software\Microsoft\Visio\AddIns\My.Addin.
        /// </summary>
        const string obdelixMapPointAndVisioRegKey = @"Software\Microsoft\{0}\AddIns\{1}";
        /// <summary>
        /// {0} is a major Excel version number, so 16 gives
        /// Software\Microsoft\Office\16.0\Excel\Options; the OPEN, OPEN1, ... values under it are
        /// written and renumbered by RegisterXLL and UnregisterXLL.
        /// </summary>
        const string obdelixExcelAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Options";
        /// <summary>
        /// Same version substitution; under this key each loader path is stored as a value name
        /// with an empty string as its value.
        /// </summary>
        const string obdelixExcelAddInManagerRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager";
        const string obdelixWordAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Word\Options";

        #endregion
		
        #region Variables
		
        /// <summary>
        /// Indexed in parallel with the string values written to OBDELIXStartMode; "FIRSTSTART" is the
        /// value written on registration.
        /// </summary>
        readonly string[] obdelixStartModeNames = {
                                                  "FIRSTSTART",
                                                  "NORMAL",
                                                  "UNINSTALL"
                                              };
        /// <summary>
        /// Entry order must match the declaration order of OBDELIXOfficeHostApp, because IndexOfApp
        /// turns a flag into an index into this array.
        /// </summary>
        readonly string[] obdelixOfficeAppNames = {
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
                                                  "Microsoft Publisher",
                                                  "Microsoft Office InfoPath"
                                              };
        /// <summary>
        /// Registry key names for each host, in OBDELIXOfficeHostApp order. They differ from the
        /// display names for Project, MapPoint, Visio, Publisher and InfoPath.
        /// </summary>
        readonly string[] obdelixOfficeAppKeys = {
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
                                                 "Publisher",
                                                 "InfoPath"
                                             };
        /// <summary>
        /// COM ProgIDs for each host, in OBDELIXOfficeHostApp order; IsHostAppInstalled uses them to
        /// check whether a host is present.
        /// </summary>
        readonly string[] obdelixOfficeProgIDs = {
                                                  "(None)",
                                                  "Excel.Application",
                                                  "Word.Application",
                                                  "Outlook.Application",
                                                  "PowerPoint.Application",
                                                  "Access.Application",
                                                  "MSProject.Application",
                                                  "FrontPage.Application",
                                                  "MapPoint.Application",
                                                  "Visio.Application",
                                                  "Publisher.Application",
                                                  "InfoPath.Application"
                                              };
        /// <summary>
        /// Culture used by CompareOBDELIXStrings; the invariant culture makes the case-insensitive
        /// comparisons of type names give the same answer under any user locale.
        /// </summary>
        CultureInfo wizardLocalization = CultureInfo.InvariantCulture;

        /// <summary>
        /// Maps simple assembly name to location for every assembly ScanDependencies has already
        /// recursed into. It lives on the instance and is never cleared, so across several
        /// ExaminePrimaryOutput calls on one instance an assembly is walked at most once.
        /// </summary>
        SortedList checkList = new SortedList();

        #endregion
		
        #region IWin32Window implementation
		
        /// <summary>
        /// Adapts the int window handle passed to SetHandle into an IWin32Window, the owner type
        /// that Windows Forms dialogs accept.
        /// </summary>
        class MainWindow: System.Windows.Forms.IWin32Window {
            int handle;
            public MainWindow(int handle) {
            	this.handle = handle;
            }
            #region IWin32Window Members

            public IntPtr Handle {
            	get {
            		return new IntPtr(handle);
            	}
            }

            #endregion
        }
        /// <summary>
        /// Set only by SetHandle; null until that has been called.
        /// </summary>
        MainWindow mainWindow;
        public OBDELIXPrimaryOutput() {  }
        /// <summary>
        /// Takes the host's window handle as an int and replaces any earlier wrapper.
        /// </summary>
        public void SetHandle(int handle) {
           mainWindow = new MainWindow(handle);
        }
        #endregion

        #region Routines

        /// <summary>
        /// Reads the entire file into a byte array so the assembly can be loaded from memory.
        /// FileShare.ReadWrite lets the read proceed while another process has the file open for
        /// writing, and the finally block closes the stream even when the read throws. A
        /// zero-length file yields an empty array; a missing file throws to the caller.
        /// </summary>
        private byte[] LoadFile(string filename) {
           FileStream fs = null;
           byte[] buffer = null;
           try {
              fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
              buffer = new byte[(int)fs.Length];
              fs.Read(buffer, 0, buffer.Length);
           }
           finally {
              if(fs != null)
                 fs.Close();
           }
           return buffer;
        }

        /// <summary>
        /// Formats a suffix for error messages, e.g. 5 gives " Error code is 5.".
        /// </summary>
        private string GetErrorNumber(int number) {
            return " Error code is " + number.ToString() + ".";
        }

        /// <summary>
        /// Case-insensitive equality under wizardLocalization, so "obdelix" and "OBDELIX" are
        /// equal; used to match base type full names exactly apart from case.
        /// </summary>
        private bool CompareOBDELIXStrings(string str1, string str2) {
            if (String.Compare(str1, str2, true, wizardLocalization) == 0)
                return true;
            return false;
        }

        #endregion
        
        #region Registration of the addin

        /// <summary>
        /// Dispatches on the exact full name of each public class's direct base type, so a class
        /// deriving further down a hierarchy is not matched. With vstoSupport set only one base
        /// type is considered. opMode is passed through unchanged, 1 registering and 2
        /// unregistering. A failure on one type is recorded and the walk moves on, so ex ends up
        /// holding only the last failure; null means every type succeeded.
        /// </summary>
        public Exception RegisterPrimaryOutput(string primaryOutput, int opMode, string kind, 
            string configurationName, string projectFolder, AppDomain domain, bool vstoSupport, 
            string vstoManifestName, string manifestAssemblyName) {

            Exception ex = null;
            Assembly assembly = null;

            try {

                // Loading from bytes leaves the output file free to be overwritten or deleted
                // while this domain still holds the assembly.
                assembly = this.LoadFrom(primaryOutput);

                if (assembly != null) {
                    // Shared by all branches; the finally block below disposes it through
                    // reflection after each type and resets it, so an instance is not carried into
                    // the next iteration.
                    object atm = null;

                    foreach (Module assemblyModule in assembly.GetModules()) {

                        foreach (Type entryType in assemblyModule.GetTypes()) {

                            // Only public classes can be modules here; interfaces, structs and
                            // non-public types are skipped.
                            if (entryType.IsPublic && entryType.IsClass) {

                                try {

                                    if (vstoSupport) {

                                        // With vstoSupport set, only OBDELIXAddin subclasses are
                                        // handled; all other module kinds are skipped.
                                        if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.MSO.OfficeTools.OBDELIXAddin")) {
                                            // Needs a public parameterless constructor;
                                            // CreateInstance throws otherwise, and the catch below
                                            // turns that into ex.
                                            atm = Activator.CreateInstance(entryType);
                                            if (atm != null)
                                                this.PerformAddinRegistration(assembly, atm, opMode, kind, projectFolder, primaryOutput, vstoSupport, vstoManifestName); 
                                        }

                                    }
                                    else {
                                    
                                        // Add-in module instances are queried by reflection in
                                        // PerformAddinRegistration for their ProgID, hosts and
                                        // load settings.
                                        if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule")) {
                                            atm = Activator.CreateInstance(entryType);
                                            if (atm != null)
                                                this.PerformAddinRegistration(assembly, atm, opMode, kind, projectFolder, primaryOutput, vstoSupport, vstoManifestName); 
                                        }
                                        else if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule")) {
                                            // unregister RTD's assembly
                                            if (NativeMethods.CompareOBDELIXStrings(kind, "{656346D9-4656-40DA-A068-22D5425D4639}")) {

                                                // The ADXRTDServerModule branch never creates atm,
                                                // so nothing is disposed for it; it only unregisters
                                                // a copy of the output kept in projectFolder\Temp,
                                                // and only when kind equals the given GUID string.
                                                RegistrationServices regAsm = new RegistrationServices();
                                                string destDir = Path.Combine(projectFolder, "Temp");

                                                if (Directory.Exists(destDir)) {
                                                    string rtdAssemblyLoc = Path.Combine(destDir, Path.GetFileName(primaryOutput));
                                                    if (File.Exists(rtdAssemblyLoc)) {
                                                        try {
                                                            Assembly tlbAssembly = LoadFrom(rtdAssemblyLoc);
                                                            // Unregistration errors here are swallowed, so they
                                                            // neither stop the walk nor set ex.
                                                            regAsm.UnregisterAssembly(tlbAssembly);
                                                        }
                                                        catch {
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl")) {
                                            atm = Activator.CreateInstance(entryType); 
                                            if (atm != null)
                                                this.PerformSmartTagActionRegistration(assembly, atm, entryType, opMode, kind, projectFolder, primaryOutput);
                                        }
                                        else if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl")) {
                                            atm = Activator.CreateInstance(entryType); 
                                            if (atm != null)
                                                this.PerformSmartTagRecognizerRegistration(atm, entryType, opMode);
                                        }
                                        else if (CompareOBDELIXStrings(entryType.BaseType.FullName, "ObroVik.MSO.ADXXLLModule")) {
                                            // XLL modules also receive manifestAssemblyName, which
                                            // UnregisterXLL uses to build the loader file name it
                                            // searches for.
                                            atm = Activator.CreateInstance(entryType); 
                                            if (atm != null)
                                                this.PerformXLLAddinRegistration(assembly, atm, opMode, kind, projectFolder, primaryOutput, vstoSupport, vstoManifestName, manifestAssemblyName);
                                        }

                                    }

                                }
                                catch(Exception exAssembly) {
                                    // Only the message is kept; the original exception type and
                                    // stack trace are dropped, and a later failing type overwrites
                                    // this one.
                                    ex = new Exception(exAssembly.Message);
                                } 
                                finally {
                                    if (atm != null) {
                                        // Dispose is invoked by name so the module type need not
                                        // be referenced here. If Dispose itself throws, the
                                        // exception leaves this finally block, ends the walk and
                                        // is caught by the outer handler.
                                        atm.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, atm, null);
                                        atm = null;
                                    }
                                }
                            }

                        }

                    }

                }

            }
            catch(Exception exGeneral) { 
                // Covers failures before or outside the per-type handler, such as reading the
                // file, loading the image or GetTypes failing on an unresolved dependency.
                ex = new Exception(exGeneral.Message); 
            } 
            finally {
                assembly = null;
            }
            return ex;

        }

        /// <summary>
        /// Returns the position of the enum member among the enum's public static fields, which
        /// follow declaration order: ohaUnknown is 0, ohaExcel is 1, up to ohaInfoPath at 11. That
        /// position indexes obdelixOfficeAppNames, obdelixOfficeAppKeys and obdelixOfficeProgIDs, so those
        /// arrays must keep the same order as the enum.
        /// </summary>
        private int IndexOfApp(OBDELIXOfficeHostApp host) {
        	// host must be exactly one named member; a combined value such as 3 has no field of
        	// that name, so the lookup finds nothing and the result is -1.
        	return Array.IndexOf(
        		host.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField),
        		host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField)
        		);
        }

        /// <summary>
        /// Builds the add-in key path for a host. pID may be string.Empty to get the AddIns parent
        /// key: ohaWord with "" gives Software\Microsoft\Office\Word\AddIns\ with a trailing
        /// separator, which the cleanup code opens in order to delete a ProgID subtree.
        /// </summary>
        private string GetRegKey(OBDELIXOfficeHostApp host, string pID) {
            int index = this.IndexOfApp(host);
            if (host == OBDELIXOfficeHostApp.ohaMapPoint || host == OBDELIXOfficeHostApp.ohaVisio)
                return string.Format(obdelixMapPointAndVisioRegKey, this.obdelixOfficeAppKeys[index], pID);
            else
                return string.Format(obdelixAddInRegKey, this.obdelixOfficeAppKeys[index], pID);
        }

        /// <summary>
        /// Treats a host as installed when its ProgID resolves to a COM type. Otherwise it scans
        /// HKEY_CURRENT_USER\Software\Microsoft\Office for the highest numeric subkey and tries the
        /// version-specific ProgID. Any registry failure leaves the answer false.
        /// </summary>
        private bool IsHostAppInstalled(OBDELIXOfficeHostApp host) {

            Type officeType = Type.GetTypeFromProgID(this.obdelixOfficeProgIDs[this.IndexOfApp(host)], false);
            
            if (officeType == null) {
                try {
                    using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office", false)) {
                        if (regKey.CurrentKey != null) {
                            double version = 0;
                            double tempVersion = 0;
                            // Example: subkeys "12.0", "16.0" and "Common" give 12, 16 and a
                            // failed conversion left at 0, so version ends as 16 and the second
                            // lookup for Word is "Word.Application.16".
                            string[] subKeys = regKey.CurrentKey.GetSubKeyNames();
                            for (int i = 0; i < subKeys.Length; i++) {
                                tempVersion = 0;
                                try {
                                    // Invariant number format, so "16.0" parses the same under a
                                    // comma-decimal culture.
                                    tempVersion = System.Convert.ToDouble(subKeys[i], NumberFormatInfo.InvariantInfo);
                                }
                                catch {
                                }
                                if (tempVersion > version)
                                    version = tempVersion;
                            }
                            // version.ToString() uses the current culture, hence the Replace: 15.5
                            // printed as "15,5" becomes "15.5", and a whole number such as 16
                            // prints without decimals.
                            if (version != 0)
                                officeType = Type.GetTypeFromProgID(this.obdelixOfficeProgIDs[this.IndexOfApp(host)] + "." + version.ToString().Replace(",", "."), false);
                        }
                    }
                }
                catch {
                }
            }
            return officeType != null;
            
        }

        /// <summary>
        /// Returns the default value of InprocServer32 under a fixed CLSID, which the vstoSupport
        /// registration writes as each add-in's in-process server path. It returns string.Empty
        /// when the key is absent, and GetValue also yields string.Empty when the value is missing.
        /// </summary>
        private string GetVSTOLoaderPath() {
            using (OBDELIXRegistry vstoLoaderKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{24AB8A9E-6C81-41DA-8D5C-5B99A3A62DAE}\InprocServer32", false)) {
                if (vstoLoaderKey.CurrentKey != null) {
                    string vstoLoaderPath = (string)vstoLoaderKey.CurrentKey.GetValue(string.Empty, string.Empty);
                    return vstoLoaderPath;
                }
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Reads the add-in's ProgID, name, all-users flag and supported hosts by reflection and
        /// removes prior registrations. For opMode 1 it then writes COM and host entries; for
        /// opMode 2 it calls UninstallControls. Unregistration relies on the cleanup phase, which
        /// runs for every opMode, to delete the registry entries. Any other opMode only cleans up
        /// and still returns true. An empty ProgID throws ApplicationException, which
        /// RegisterPrimaryOutput turns into its returned error.
        /// </summary>
        private bool PerformAddinRegistration(Assembly primaryAsm, object addin, int opMode, 
            string currentProjectKind, string currentProjectFolder, string primaryOutput, 
            bool vstoSupport, string vstoManifestName) {

            bool result = false;
            // Convert.ToString maps a null return to string.Empty, so a missing ProgID reaches the
            // empty check below rather than failing here.
            string progID = Convert.ToString(addin.GetType().InvokeMember("GetProgID", BindingFlags.InvokeMethod, null, addin, null));
            string friendlyName = Convert.ToString(addin.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, addin, null));

            if (progID != string.Empty) {
                // Decides whether machine-wide hives are written and cleaned in addition to, or
                // instead of, the per-user keys.
                bool forAllUsers = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers", BindingFlags.GetProperty, null, addin, null));
                int supportedApps = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
                RegistrationServices regAsm = new RegistrationServices();

                #region Clean older versions up (HKEY_CURRENT_USER)
                               
                // Cleanup covers every installed host, not only those in supportedApps, so a host
                // dropped from SupportedApps still loses its old key. i takes 1, 2, 4 ... 1024,
                // the eleven single-host flags.
                for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaInfoPath; i *= 2) {
                    if (this.IsHostAppInstalled((OBDELIXOfficeHostApp)i)) {
                        try {
                            // Opened read-only only to test whether the ProgID key exists; the
                            // handle is closed before the writable parent is opened and the
                            // subtree deleted.
                            using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID), false)) {
                                if (regKey.CurrentKey != null) {
                                    regKey.CurrentKey.Close();
                                    using (OBDELIXRegistry regKey2 = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true)) {
                                        if (regKey2.CurrentKey != null)
                                            regKey2.CurrentKey.DeleteSubKeyTree(progID);
                                    }
                                }
                            }
                        }
                        catch {
                        }
                        // Machine-wide add-in keys are touched only when forAllUsers is set.
                        if (forAllUsers) {
                            try {
                                using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID), false)) {
                                    if (regKey.CurrentKey != null) {
                                        regKey.CurrentKey.Close();
                                        using (OBDELIXRegistry regKey2 = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true)) {
                                            if (regKey2.CurrentKey != null)
                                                regKey2.CurrentKey.DeleteSubKeyTree(progID);
                                        }
                                    }
                                }
                            }
                            catch {
                            }
                        }
                    }
                }                

                #endregion

                #region Clean older versions up

                // With vstoSupport the add-in is a COM class keyed by its type GUID. Its CLSID and
                // ProgID keys are deleted from the hive matching forAllUsers, each deletion in its
                // own try so a missing key does not stop the rest.
                if (vstoSupport) {
                    // "B" gives the braced GUID form; upper-casing it yields the CLSID key name
                    // that the registration code below writes.
                    string obdelixClsid = addin.GetType().GUID.ToString("B").ToUpper();
                    if (forAllUsers) {
                        using (OBDELIXRegistry clsidKey = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID", true)) {
                            if (clsidKey.CurrentKey != null) {
                                try {
                                    clsidKey.CurrentKey.DeleteSubKeyTree(obdelixClsid);
                                }
                                catch {
                                }
                            }
                        }
                        using (OBDELIXRegistry classesKey = OBDELIXRegistry.ClassesRoot) {
                            if (classesKey.CurrentKey != null) {
                                try {
                                    classesKey.CurrentKey.DeleteSubKeyTree(progID);
                                }
                                catch {
                                }
                            }
                        }
                    }
                    else {
                        using (OBDELIXRegistry clsidKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID", true)) {
                            if (clsidKey.CurrentKey != null) {
                                try {
                                    clsidKey.CurrentKey.DeleteSubKeyTree(obdelixClsid);
                                }
                                catch {
                                }
                            }
                        }
                        using (OBDELIXRegistry classesKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true)) {
                            if (classesKey.CurrentKey != null) {
                                try {
                                    classesKey.CurrentKey.DeleteSubKeyTree(progID);
                                }
                                catch {
                                }
                            }
                        }
                    }
                    try {
                        // The policy name is the CLSID, a space and the ProgID; AddSecurityPolicy
                        // below uses the same string, so this removes the group written by an
                        // earlier registration.
                        string obdelixAssemblyName = obdelixClsid + @" " + progID;
                        CaspolSecurityPolicyCreator.RemoveSecurityPolicy(forAllUsers, obdelixAssemblyName);
                    }
                    catch {
                    }
                }
                else if (NativeMethods.CompareOBDELIXStrings(currentProjectKind, "{656346D9-4656-40DA-A068-22D5425D4639}")) {
                    // For the matching project kind, the previous COM registration is undone from
                    // the copy kept in the project's Temp folder, not from primaryOutput; if that
                    // copy is missing, nothing is unregistered.
                    string destDir = Path.Combine(currentProjectFolder, "Temp");
                    if (Directory.Exists(destDir)) {
                        string comAssemblyName = Path.Combine(destDir, Path.GetFileName(primaryOutput));
                        if (File.Exists(comAssemblyName)) {
                            // Unlike the ADXRTDServerModule branch, exceptions here are not caught
                            // locally and reach RegisterPrimaryOutput's per-type handler.
                            Assembly tlbAssembly = LoadFrom(comAssemblyName);
                            regAsm.UnregisterAssembly(tlbAssembly);
                        }
                    }
                }
                
                #endregion

                #region Perform an operation

                // Only 1 and 2 have cases; other values leave the method with just the cleanup
                // done.
                switch (opMode) {
                    case 1:
                        #region Register the add-in

                        if (vstoSupport) {
                            // Rebuilt from the type GUID, so the keys written here match the ones
                            // deleted in the cleanup phase.
                            string obdelixClsid = addin.GetType().GUID.ToString("B").ToUpper();

                            if (forAllUsers) {
                                using (OBDELIXRegistry clsidKey = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID", true)) {
                                    if (clsidKey.CurrentKey != null) {
                                        // The CLSID key's default value is the ProgID, and its
                                        // InprocServer32 key holds the loader path with the
                                        // manifest directory and file name stored beside it.
                                        using (OBDELIXRegistry clsidGuidKey = OBDELIXRegistry.CreateSubKey(clsidKey, obdelixClsid)) {
                                            if (clsidGuidKey.CurrentKey != null) {
                                                clsidGuidKey.CurrentKey.SetValue(string.Empty, progID);
                                                using (OBDELIXRegistry inprocKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "InprocServer32")) {
                                                    if (inprocKey.CurrentKey != null) {
                                                        // If the loader key is absent, this writes an empty
                                                        // default value.
                                                        inprocKey.CurrentKey.SetValue(string.Empty, this.GetVSTOLoaderPath());
                                                        inprocKey.CurrentKey.SetValue("ThreadingModel", "Both");
                                                        inprocKey.CurrentKey.SetValue("ManifestLocation", Path.GetDirectoryName(primaryOutput));
                                                        inprocKey.CurrentKey.SetValue("ManifestName", vstoManifestName);
                                                    }
                                                }
                                                using (OBDELIXRegistry progKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "ProgId")) {
                                                    if (progKey.CurrentKey != null)
                                                        progKey.CurrentKey.SetValue(string.Empty, progID);
                                                }
                                                // Created empty; the using block only disposes the
                                                // wrapper.
                                                using (OBDELIXRegistry progKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "Programmable")) {
                                                }
                                                using (OBDELIXRegistry vProgKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "VersionIndependentProgID")) {
                                                    if (vProgKey.CurrentKey != null)
                                                        vProgKey.CurrentKey.SetValue(string.Empty, progID);
                                                }
                                            }
                                        }
                                        // The ProgID key is created, then reopened writable to add
                                        // a CLSID subkey that points back to the class, linking
                                        // ProgID and CLSID in both directions.
                                        using (OBDELIXRegistry progKey = OBDELIXRegistry.ClassesRoot.CreateKey(progID)) {
                                            if (progKey.CurrentKey != null)
                                                progKey.CurrentKey.SetValue(string.Empty, progID);
                                        }
                                        using (OBDELIXRegistry progKey = OBDELIXRegistry.ClassesRoot.OpenKey(progID, true)) {
                                            if (progKey.CurrentKey != null) {
                                                using (OBDELIXRegistry clsidKey2 = OBDELIXRegistry.CreateSubKey(progKey, "CLSID")) {
                                                    if (clsidKey2.CurrentKey != null)
                                                        clsidKey2.CurrentKey.SetValue(string.Empty, obdelixClsid);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else {
                                // Per-user variant of the same layout under
                                // HKEY_CURRENT_USER\Software\Classes.
                                using (OBDELIXRegistry clsidGuidKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Classes\CLSID\" + obdelixClsid)) {
                                    if (clsidGuidKey.CurrentKey != null) {
                                        clsidGuidKey.CurrentKey.SetValue(string.Empty, progID);
                                        using (OBDELIXRegistry inprocKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "InprocServer32")) {
                                            if (inprocKey.CurrentKey != null) {
                                                inprocKey.CurrentKey.SetValue(string.Empty, this.GetVSTOLoaderPath());
                                                inprocKey.CurrentKey.SetValue("ThreadingModel", "Both");
                                                inprocKey.CurrentKey.SetValue("ManifestLocation", Path.GetDirectoryName(primaryOutput));
                                                inprocKey.CurrentKey.SetValue("ManifestName", vstoManifestName);
                                            }
                                        }
                                        using (OBDELIXRegistry progKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "ProgId")) {
                                            if (progKey.CurrentKey != null)
                                                progKey.CurrentKey.SetValue(string.Empty, progID);
                                        }
                                        using (OBDELIXRegistry progKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "Programmable")) {
                                        }
                                        using (OBDELIXRegistry vProgKey = OBDELIXRegistry.CreateSubKey(clsidGuidKey, "VersionIndependentProgID")) {
                                            if (vProgKey.CurrentKey != null)
                                                vProgKey.CurrentKey.SetValue(string.Empty, progID);
                                        }
                                    }
                                }
                                using (OBDELIXRegistry classesKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true)) {
                                    if (classesKey.CurrentKey != null) {
                                        using (OBDELIXRegistry progKey = OBDELIXRegistry.CreateSubKey(classesKey, progID)) {
                                            if (progKey.CurrentKey != null)
                                                progKey.CurrentKey.SetValue(string.Empty, progID);
                                        }
                                    }
                                }
                                using (OBDELIXRegistry progKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\" + progID, true)) {
                                    if (progKey.CurrentKey != null) {
                                        using (OBDELIXRegistry clsidKey2 = OBDELIXRegistry.CreateSubKey(progKey, "CLSID")) {
                                            if (clsidKey2.CurrentKey != null)
                                                clsidKey2.CurrentKey.SetValue(string.Empty, obdelixClsid);
                                        }
                                    }
                                }
                            }
                            string obdelixAssemblyName = obdelixClsid + @" " + progID;
                            // Adds the security policy under the same name the cleanup removes,
                            // describing it with the add-in's friendly name and the output's file
                            // name.
                            CaspolSecurityPolicyCreator.AddSecurityPolicy(addin, forAllUsers, obdelixAssemblyName, friendlyName + " - code group.", 
                                primaryOutput, Path.GetFileNameWithoutExtension(primaryOutput), 
                                Path.GetFileName(primaryOutput) + " - code group.");
                        }
                        else if (NativeMethods.CompareOBDELIXStrings(currentProjectKind, "{656346D9-4656-40DA-A068-22D5425D4639}") 
                            && !regAsm.RegisterAssembly(primaryAsm, AssemblyRegistrationFlags.SetCodeBase)) {
                            // RegisterAssembly with SetCodeBase records the output's path in the
                            // COM registration. A false return means no type was registered, which
                            // is raised as an error instead of going on to write host keys.
                            throw new ApplicationException("The assembly " + primaryAsm.FullName + " contains no eligible types.");
                        }
                        
                        // Read once and written for every selected host.
                        string description = Convert.ToString(addin.GetType().InvokeMember("Description", BindingFlags.GetProperty, null, addin, null));
                        int loadBehavior = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior", BindingFlags.GetProperty, null, addin, null));
                        
                        // Unlike cleanup, registration writes only hosts whose bit is set in
                        // supportedApps and that are installed. For example, supportedApps 9
                        // (Excel and PowerPoint) with only Excel present gives one key, under
                        // Excel.
                        for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaInfoPath; i *= 2) {
                            if ((supportedApps & i) == i) {
                                if (this.IsHostAppInstalled((OBDELIXOfficeHostApp)i)) {
                                    #region HKEY_CURRENT_USER

                                    try {
                                        // CreateKey opens or creates the add-in key, overwriting
                                        // values from any earlier run; a failure for one host is
                                        // swallowed so the others are still written.
                                        using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID))) {
                                            if (regKey.CurrentKey != null) {
                                                // Falls back to the type's short name when AddinName
                                                // is empty.
                                                regKey.CurrentKey.SetValue("FriendlyName", friendlyName != string.Empty ? friendlyName : addin.GetType().Name);
                                                regKey.CurrentKey.SetValue("Description", description);
                                                // OBDELIXStartMode is written only under
                                                // HKEY_CURRENT_USER; the machine key below does not
                                                // get it.
                                                regKey.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
                                                regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
                                                if (vstoSupport) {
                                                    // The vstoSupport path also records the manifest as
                                                    // the output directory combined with
                                                    // vstoManifestName.
                                                    regKey.CurrentKey.SetValue("CommandLineSafe", (int)1);
                                                    regKey.CurrentKey.SetValue("Manifest", Path.Combine(Path.GetDirectoryName(primaryOutput), vstoManifestName));
                                                }
                                                else
                                                    regKey.CurrentKey.SetValue("CommandLineSafe", (int)0);
                                            }
                                        }
                                    }
                                    catch {
                                    }

                                    #endregion

                                    #region HKEY_LOCAL_MACHINE

                                    if (forAllUsers) {
                                        try {
                                            using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID))) {
                                                if (regKey.CurrentKey != null) {
                                                    regKey.CurrentKey.SetValue("FriendlyName", friendlyName != string.Empty ? friendlyName : addin.GetType().Name);
                                                    regKey.CurrentKey.SetValue("Description", description);
                                                    regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
                                                    if (vstoSupport) {
                                                        regKey.CurrentKey.SetValue("CommandLineSafe", (int)1);
                                                        regKey.CurrentKey.SetValue("Manifest", Path.Combine(Path.GetDirectoryName(primaryOutput), vstoManifestName));
                                                    }
                                                    else
                                                        regKey.CurrentKey.SetValue("CommandLineSafe", (int)0);
                                                }
                                            }
                                        }
                                        catch {
                                        }
                                    }

                                    #endregion
                                }
                            }
                        }

                        #endregion
                        break;
                    case 2:
                        #region Unregister the add-in

                        // Registry entries were already removed by the cleanup phase; this asks
                        // the add-in object to remove its controls.
                        addin.GetType().InvokeMember("UninstallControls", BindingFlags.InvokeMethod, null, addin, null);

                        #endregion
                        break;
                }

                // Reached for any opMode once the cleanup and the selected operation finish
                // without throwing.
                result = true;
                
                #endregion                

            }
            else
                throw new ApplicationException("The '" + friendlyName + "' add-in doesn't have the ProgID.");
            return result;
        }

        /// <summary>
        /// Deletes any existing Actions key for the class under HKEY_CURRENT_USER and undoes
        /// earlier COM registration from the Temp copy for the given project kind. For opMode 1 it
        /// then registers the assembly for COM and, unless the module uses a shim, creates an empty
        /// key named by the class GUID. A failure in the first deletion returns false before
        /// anything else runs; opMode 2 stops after the cleanup steps.
        /// </summary>
        private bool PerformSmartTagActionRegistration(Assembly primaryAsm, object actionObj, Type actionType, 
            int opMode, string currentProjectKind, string currentProjectFolder, string primaryOutput) {

            bool Result = true;
            RegistrationServices regAsm = new RegistrationServices();

            try {
                
                using (OBDELIXRegistry officeStKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true)) {
                    // GUID.ToString("B") is lower case while the key is created upper case, and
                    // registry key names compare case-insensitively, so this finds it.
                    // DeleteSubKey with false does not throw when the key is missing.
                    if (officeStKey.CurrentKey != null)
                        officeStKey.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
                }

            }
            catch {
                return false;
            }

            if (NativeMethods.CompareOBDELIXStrings(currentProjectKind, "{656346D9-4656-40DA-A068-22D5425D4639}")) {
                string destDir = Path.Combine(currentProjectFolder, "Temp");
                if (Directory.Exists(destDir)) {
                    string comAssemblyName = Path.Combine(destDir, Path.GetFileName(primaryOutput));
                    if (File.Exists(comAssemblyName)) {
                        Assembly tlbAssembly = LoadFrom(comAssemblyName);
                        regAsm.UnregisterAssembly(tlbAssembly);
                    }
                }
            }

            switch (opMode) {
                case 1:
                    
                    if (NativeMethods.CompareOBDELIXStrings(currentProjectKind, "{656346D9-4656-40DA-A068-22D5425D4639}") 
                        && !regAsm.RegisterAssembly(primaryAsm, AssemblyRegistrationFlags.SetCodeBase)) {
                        throw new ApplicationException("The assembly " + primaryAsm.FullName + " contains no eligible types.");
                    }
                    
                    bool useShim = false;
                    // SmartTagModule may be null, in which case useShim stays false and the key is
                    // written.
                    object module = actionObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, actionObj, null);
                    if (module != null)
                        useShim = Convert.ToBoolean(module.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, module, null));
                    
                    if (!useShim) {
                        try {
                            // The key's existence is the whole registration; the empty using body
                            // only disposes the wrapper.
                            using (OBDELIXRegistry officeStKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions\" + NativeMethods.ToUpperOBDELIXString(actionType.GUID.ToString("B")))) {
                            }
                        }
                        catch {
                            Result = false;
                        }
                    }
                    break;
            }
            
            return Result;

        }
        
        /// <summary>
        /// Follows the same pattern as the action routine, under the Recognizers key and without
        /// COM assembly registration.
        /// </summary>
        private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, int opMode) {

            bool Result = true;

            try { 
                                   
                using (OBDELIXRegistry officeStKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true)) {
                    if (officeStKey.CurrentKey != null)
                        officeStKey.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false);
                }

            }
            catch {
                return false;
            }

            switch (opMode) {
                case 1:

                    bool useShim = false;
                    object module = recognizerObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, recognizerObj, null);
                    if (module != null)
                        useShim = Convert.ToBoolean(module.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, module, null));

                    if (!useShim) {
                        try {
                            using (OBDELIXRegistry officeStKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers\" + NativeMethods.ToUpperOBDELIXString(recognizerType.GUID.ToString("B")))) {
                            }
                        }
                        catch {
                            Result = false;
                        }
                    }
                    break;
            }

            return Result;

        }
        
        #region XLL addins support

        /// <summary>
        /// Reads CurVer's default value, e.g. "Excel.Application.16", drops everything up to the
        /// last dot and parses 16. A missing key or a non-numeric suffix falls back to 9, as does a
        /// missing value, since its default text ends in ".9".
        /// </summary>
        private int GetExcelVersion() {
            try {
                using (OBDELIXRegistry excelClsRootKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false)) {
                    if (excelClsRootKey.CurrentKey != null) {
                        string excelVersion = excelClsRootKey.CurrentKey.GetValue("", "Excel.Application.9").ToString();
                        int dotSymbolIndex = excelVersion.LastIndexOf(".");
                        if (dotSymbolIndex >= 0) {
                            excelVersion = excelVersion.Remove(0, dotSymbolIndex + 1);
                            return Convert.ToInt32(excelVersion);
                        }
                    }
                }
            }
            catch {
            }
            return 9;
        }

        /// <summary>
        /// For each installed Excel version, adds the loader DLL next to the output. With autoLoad
        /// it becomes an OPENn value under Options; otherwise it becomes a value name under Add-in
        /// Manager. Any exception ends the whole loop silently.
        /// </summary>
        private void RegisterXLL(string primaryOutput, bool autoLoad) {
            try {
                
                string obdelixLoaderDir = Path.GetDirectoryName(primaryOutput);
                string obdelixAssemblyName = Path.GetFileNameWithoutExtension(primaryOutput);

                int obdelixExcelVersion;
                ArrayList excelVersions = NativeMethods.GetInstalledExcelVersions();

                for (int i = 0; i < excelVersions.Count; i++) {
                    obdelixExcelVersion = (int)excelVersions[i];
                    if (autoLoad) {
                        #region Excel Automation add-in
                        using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAutomationAddInRegKey, obdelixExcelVersion), true)) {
                            if (regKey.CurrentKey != null) {
                                string[] obdelixValueNames = regKey.CurrentKey.GetValueNames();
                                // After sorting, OPENIndex is the last name the check accepts as
                                // starting with OPEN. Names OPEN, OPEN1 and OPEN2 leave it at
                                // OPEN2, so OPEN3 is written; no such name writes OPEN, and only
                                // OPEN writes OPEN1.
                                Array.Sort(obdelixValueNames);
                                int OPENIndex = -1;
                                for (int j = 0; j < obdelixValueNames.Length; j++) {
                                    if (NativeMethods.IndexOfOBDELIXString(obdelixValueNames[j], "OPEN") == 0)
                                        OPENIndex = j;
                                }
                                if (OPENIndex == -1) {
                                    // The value is /R followed by the quoted loader path, built
                                    // from the output's directory and file name.
                                    regKey.CurrentKey.SetValue("OPEN", "/R \"" + Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll") + "\"");
                                }
                                else {
                                    if (NativeMethods.CompareOBDELIXStrings(obdelixValueNames[OPENIndex], "OPEN"))
                                        regKey.CurrentKey.SetValue("OPEN1", "/R \"" + Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll") + "\"");
                                    else {
                                        // Removing the four letters leaves the numeric suffix; a
                                        // non-numeric suffix throws, and the catch abandons the
                                        // remaining versions.
                                        string ind = obdelixValueNames[OPENIndex].Remove(0, 4);
                                        int opIndex = System.Convert.ToInt32(ind);
                                        regKey.CurrentKey.SetValue("OPEN" + (opIndex + 1).ToString(), "/R \"" + Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll") + "\"");
                                    }
                                }
                            }
                        }
                        #endregion                        
                    }
                    else {
                        #region Add-in Manager
                        using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAddInManagerRegKey, obdelixExcelVersion), true)) {
                            if (regKey.CurrentKey != null)
                                regKey.CurrentKey.SetValue(Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll"), string.Empty);
                        }
                        #endregion                        
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Removes this output's loader from every installed Excel version. OPEN values pointing at
        /// it are dropped and the remaining OPEN values are renumbered without gaps, then Add-in
        /// Manager values named by its path are deleted. A non-empty manifestAssemblyName replaces
        /// the output's file name in the loader file name.
        /// </summary>
        private void UnregisterXLL(string primaryOutput, string manifestAssemblyName) {
            try {

                string obdelixLoaderDir = Path.GetDirectoryName(primaryOutput);
                string obdelixAssemblyName = manifestAssemblyName;
                if (obdelixAssemblyName == string.Empty)
                    obdelixAssemblyName = Path.GetFileNameWithoutExtension(primaryOutput);

                int obdelixExcelVersion;
                ArrayList excelVersions = NativeMethods.GetInstalledExcelVersions();

                for (int i = 0; i < excelVersions.Count; i++) {
                    obdelixExcelVersion = (int)excelVersions[i];
                    #region Excel Automation add-in
                    using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAutomationAddInRegKey, obdelixExcelVersion), true)) {
                        if (regKey.CurrentKey != null) {
                            string[] obdelixValueNames = regKey.CurrentKey.GetValueNames();
                            Array.Sort(obdelixValueNames);
                            // Every OPEN value is deleted; those naming another file are collected
                            // here in sorted-name order so they can be rewritten.
                            ArrayList changedValues = new ArrayList();
                            for (int j = 0; j < obdelixValueNames.Length; j++) {
                                if (NativeMethods.IndexOfOBDELIXString(obdelixValueNames[j], "OPEN") == 0) {
                                    // The path follows the /R and quote prefix, so a match is
                                    // expected at an index above 0 rather than at 0.
                                    if (NativeMethods.IndexOfOBDELIXString(regKey.CurrentKey.GetValue(obdelixValueNames[j]).ToString(), Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll")) > 0) {
                                        regKey.CurrentKey.DeleteValue(obdelixValueNames[j]);
                                    }
                                    else {
                                        changedValues.Add(regKey.CurrentKey.GetValue(obdelixValueNames[j]).ToString());
                                        regKey.CurrentKey.DeleteValue(obdelixValueNames[j]);
                                    }
                                }
                            }
                            // Example: OPEN (other), OPEN1 (this loader) and OPEN2 (another) end
                            // as OPEN and OPEN1, holding the two other values.
                            if (changedValues.Count > 0) {
                                for (int j = 0; j < changedValues.Count; j++) {
                                    string valueName;
                                    if (j == 0)
                                        valueName = "OPEN";
                                    else
                                        valueName = "OPEN" + j.ToString();
                                    regKey.CurrentKey.SetValue(valueName, changedValues[j].ToString());
                                }
                            }
                        }
                    }
                    #endregion
                    #region Add-in Manager
                    using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAddInManagerRegKey, obdelixExcelVersion), true)) {
                        if (regKey.CurrentKey != null) {
                            string[] obdelixValueNames = regKey.CurrentKey.GetValueNames();
                            Array.Sort(obdelixValueNames);
                            for (int j = 0; j < obdelixValueNames.Length; j++) {
                                // Matches each value name against the loader path that RegisterXLL
                                // stored as a name.
                                if (NativeMethods.CompareOBDELIXStrings(obdelixValueNames[j], Path.Combine(obdelixLoaderDir, "adxloader." + obdelixAssemblyName + ".dll")))
                                    regKey.CurrentKey.DeleteValue(obdelixValueNames[j]);
                            }
                        }
                    }
                    #endregion
                }
            }
            catch {
            }
        }

        /// <summary>
        /// For opMode 1, clears earlier entries before adding new ones, so re-registering leaves
        /// one entry per Excel version. For opMode 2, first calls UninstallXLL, a non-public
        /// instance method looked up on the direct base type, then removes the entries. Other
        /// opModes return false.
        /// </summary>
        private bool PerformXLLAddinRegistration(Assembly primaryAsm, object addin, int opMode, 
            string currentProjectKind, string currentProjectFolder, string primaryOutput, 
            bool vstoSupport, string vstoManifestName, string manifestAssemblyName) {

            bool result = false;

            switch (opMode) {
                case 1:
                    // LoadAtStartup selects the OPEN value path when true and the Add-in Manager
                    // path when false.
                    bool autoLoad = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup", BindingFlags.GetProperty, null, addin, null));
                    this.UnregisterXLL(primaryOutput, manifestAssemblyName);
                    this.RegisterXLL(primaryOutput, autoLoad);
                    result = true;
                    break;
                case 2:
                    addin.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, null, addin, null);
                    this.UnregisterXLL(primaryOutput, manifestAssemblyName);
                    result = true;
                    break;
            }

            return result;

        }

        #endregion
        
        #endregion

        #region Examination

        /// <summary>
        /// Loads the assembly from bytes and fills the ref parameters with its identity, product
        /// and company names, the OR of its add-in modules' SupportedApps and, when asked, a
        /// semicolon list of dependency locations. publicToken, apps and dependencies are appended
        /// to or OR-ed onto what the caller passes in, so they should start empty or zero.
        /// </summary>
        public Exception ExaminePrimaryOutput(bool scanDependencies, string assemblyfile, 
            ref string processor, ref string version, ref string publicToken, 
            ref string culture, ref string dependencies, 
            ref string appName, ref string publisher, ref int apps, ref string imageRuntimeVersion) {

            Exception exception = null;
            Assembly assembly = null;

            try {
                
                assembly = this.LoadFrom(assemblyfile);

                if (assembly != null) {
                    
                    processor = assembly.GetName().ProcessorArchitecture.ToString();
                    // Four-part version text, e.g. 1.2.0.0.
                    version = assembly.GetName().Version.ToString(4);
                    imageRuntimeVersion = assembly.ImageRuntimeVersion;

                    byte[] bytes = assembly.GetName().GetPublicKeyToken();
                    // Each byte becomes two hex digits, zero-padded below 16: bytes 0x0A and 0xB7
                    // give "0a" then "b7".
                    for (int i = 0; i < bytes.Length; i++) {
                        if (bytes[i] > 15)
                            publicToken += bytes[i].ToString("x");
                        else
                            publicToken += "0" + bytes[i].ToString("x");
                    }

                    // An invariant (empty-named) culture is reported as neutral, the spelling used
                    // in assembly identities.
                    culture = assembly.GetName().CultureInfo.Name;
                    if (string.IsNullOrEmpty(culture))
                        culture = "neutral";

                    #region AssemblyProductAttribute

                    // Only the first attribute is read; appName and publisher keep the caller's
                    // values when the attribute is missing.
                    object[] attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                    if (attributes.Length > 0 && attributes[0] is AssemblyProductAttribute)
                        appName = (attributes[0] as AssemblyProductAttribute).Product;

                    attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                    if (attributes.Length > 0 && attributes[0] is AssemblyCompanyAttribute)
                        publisher = (attributes[0] as AssemblyCompanyAttribute).Company;

                    #endregion

                    #region Find supported apps

                    // Matching is on the simple base type name containing OBDELIXAddinModule,
                    // looser than RegisterPrimaryOutput's full-name equality. Example: modules
                    // reporting 1 and 2 make apps 3.
                    foreach (Type entryType in assembly.GetTypes()) {
                        if (entryType.IsClass && entryType.BaseType != null) {
                            string baseType = entryType.BaseType.Name;
                            if (NativeMethods.IndexOfOBDELIXString(baseType, "OBDELIXAddinModule") >= 0) {
                                object addin = Activator.CreateInstance(entryType);
                                if (addin != null) {
                                    try {
                                        apps |= Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
                                    }
                                    finally {
                                        // Dispose runs even when reading SupportedApps throws;
                                        // that exception still leaves through the outer catch.
                                        if (addin != null) 
                                            addin.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, addin, null);
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region Scan the dependencies

                    if (scanDependencies) {
                        SortedList sl = new SortedList();

                        // Only direct references seed the walk; ScanDependencies recurses from
                        // there and fills sl.
                        AssemblyName[] AssemblyNames = assembly.GetReferencedAssemblies();
                        for (int i = 0; i < AssemblyNames.Length; i++)
                            this.ScanDependencies(AssemblyNames[i], sl);

                        // sl is sorted by simple name, so for references A and B the result is A's
                        // location, a semicolon, then B's location.
                        for (int i = 0; i < sl.Count; i++) {
                            if (dependencies != string.Empty)
                                dependencies += @";";
                            dependencies += sl.GetValueList()[i];
                        }
                    }

                    #endregion

                }

            }
            catch (Exception exGeneral) {
                exception = new Exception(exGeneral.Message);
            }
            finally {
                assembly = null;
            }

            return exception;

        }

        /// <summary>
        /// Loads the referenced assembly into the current domain and records its location under its
        /// simple name. A global assembly cache assembly is recorded if it carries
        /// PrimaryInteropAssemblyAttribute, or a company attribute not containing "Microsoft"; a
        /// company attribute that does contain it stops both the attribute loop and the recursion.
        /// Other assemblies are recorded outright. dpnList keeps the first location seen for a
        /// name.
        /// </summary>
        private void ScanDependencies(AssemblyName assembly, SortedList dpnList) {
            bool stop = false;
            object[] attributes = null;
			
            // Loading by full name goes through normal resolution; an assembly that cannot be
            // found throws, and ExaminePrimaryOutput returns that as its error.
            Assembly assemblyToBeScanned = AppDomain.CurrentDomain.Load(assembly.FullName);

            if (assemblyToBeScanned != null) {
                if (assemblyToBeScanned.GlobalAssemblyCache) {
                    attributes = assemblyToBeScanned.GetCustomAttributes(false);
                    for (int i = 0; i < attributes.Length; i++) {
                        if (attributes[i] is PrimaryInteropAssemblyAttribute) {
                            if (!dpnList.ContainsKey(assemblyToBeScanned.GetName().Name))
                                dpnList[assemblyToBeScanned.GetName().Name] = assemblyToBeScanned.Location;
                        }
                        else if (attributes[i] is AssemblyCompanyAttribute) {
                            if (NativeMethods.IndexOfOBDELIXString((attributes[i] as AssemblyCompanyAttribute).Company, "Microsoft") == -1) {
                                if (!dpnList.ContainsKey(assemblyToBeScanned.GetName().Name))
                                    dpnList[assemblyToBeScanned.GetName().Name] = assemblyToBeScanned.Location;
                            }
                            else {
                                stop = true;
                                break;
                            }
                        }
                    }
                }
                else if (!dpnList.ContainsKey(assemblyToBeScanned.GetName().Name))
                    dpnList[assemblyToBeScanned.GetName().Name] = assemblyToBeScanned.Location;
            }

            // The checkList test keeps cycles and shared references from being recursed into
            // again.
            if (!stop && !checkList.ContainsKey(assemblyToBeScanned.GetName().Name)) {
                checkList[assemblyToBeScanned.GetName().Name] = assemblyToBeScanned.Location;
                AssemblyName[] AssemblyNames = assemblyToBeScanned.GetReferencedAssemblies();
                for (int i = 0; i < AssemblyNames.Length; i++)
                    this.ScanDependencies(AssemblyNames[i], dpnList);
            }

        }

        /// <summary>
        /// Loading from a byte image means the resulting Assembly has an empty Location and the
        /// file is not held open afterwards.
        /// </summary>
        Assembly LoadFrom(string assemblyfile) {
            byte[] data = LoadFile(assemblyfile);
            return Assembly.Load(data);
        }

        /// <summary>
        /// Appends the output's public key token in the same two-digit hex form as
        /// ExaminePrimaryOutput. When searchForXll is set, it stores the full name of the first
        /// exported class whose base type name contains ADXXLLModule; xllClass keeps the caller's
        /// value if none matches. Returns null on success or a message-only Exception.
        /// </summary>
        public Exception GetPublicToken(string assemblyfile, 
            bool searchForXll, ref string publicToken, ref string xllClass) {

            Exception exception = null;
            Assembly assembly = null;

            try {

                assembly = this.LoadFrom(assemblyfile);

                if (assembly != null) {

                    byte[] bytes = assembly.GetName().GetPublicKeyToken();
                    for (int i = 0; i < bytes.Length; i++) {
                        if (bytes[i] > 15)
                            publicToken += bytes[i].ToString("x");
                        else
                            publicToken += "0" + bytes[i].ToString("x");
                    }

                    if (searchForXll) {
                        foreach (Type entryType in assembly.GetExportedTypes()) {
                            if (entryType.IsClass && entryType.BaseType != null) {
                                string baseType = entryType.BaseType.Name;
                                if (NativeMethods.IndexOfOBDELIXString(baseType, "ADXXLLModule") >= 0) {
                                    xllClass = entryType.FullName;
                                    break;
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception exGeneral) {
                exception = new Exception(exGeneral.Message);
            }
            finally {
                assembly = null;
            }

            return exception;

        }

        #endregion
    }
}
