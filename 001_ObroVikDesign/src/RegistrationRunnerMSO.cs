/*
 * Registers or unregisters a built add-in assembly from inside a temporary AppDomain, which is
 * unloaded when the work ends. RegistrationRunnerMSO creates the domain and places an
 * OBDELIXPrimaryOutputMSO proxy in it. It passes the proxy a window handle, calls one of the
 * proxy's methods, rethrows any exception that method returns, and unloads the domain in a finally
 * block. Inside the domain, the assembly is loaded from a byte array, so the file on disk is not
 * held open. Each public class is matched by its direct base type name and sent to the add-in,
 * smart tag or XLL routine, which writes or deletes Office registry keys depending on the install
 * or uninstall mode.
 */
using ObroVik.MSO;
using ObroVik.RTD;
using ObroVik.SmartTag;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace ObroVik.Design
{
    /// <summary>
    /// Static entry points. Each call builds its own domain, named with a fresh GUID, so that
    /// concurrent or repeated calls never share a domain name.
    /// </summary>
    class RegistrationRunnerMSO
    {
        /// <summary>
        /// The proxy reports failure by returning an Exception, not by throwing. Only that
        /// exception's message reaches the caller, because the proxy rebuilds each error from its
        /// Message alone.
        /// </summary>
        public static void Execute(string assemblyfile, OBDELIXMode opMode, string kind, string configurationName,
            string projectFolder, int handle, string manifestAssemblyName)
        {
            Evidence evidence = null;
            AppDomain tmpDomain = null;
            System.Exception exr = null;
            string aps = "OBDELIXReg: " + System.Guid.NewGuid().ToString();
            // The path is made absolute in this domain, so a relative path keeps its meaning once
            // it is handed across to the temporary domain.
            string fn = Path.GetFullPath(assemblyfile);
            OBDELIXPrimaryOutputMSO PrimOut = null;
            AppDomain currDomain = null;
            try
            {
                currDomain = AppDomain.CurrentDomain;
                // While the temporary domain is in use, any failed assembly resolve in this domain
                // gets this assembly, whatever name was asked for. That lets the proxy for
                // OBDELIXPrimaryOutputMSO, a type from this assembly, come back across the boundary.
                currDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
                tmpDomain = AppDomain.CreateDomain(aps, evidence);
                if (tmpDomain != null)
                {
                    // Loads this assembly's file into the new domain and creates the type there.
                    // Because the class derives from MarshalByRefObject, a proxy comes back, and
                    // every call on it runs inside tmpDomain.
                    PrimOut = tmpDomain.CreateInstanceFromAndUnwrap(
                    Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputMSO)).Location,
                    typeof(OBDELIXPrimaryOutputMSO).FullName) as OBDELIXPrimaryOutputMSO;
                    if (PrimOut != null)
                    {
                        // The handle has to be set before the registration call, because SetHandle
                        // is what creates the proxy's MainWindow wrapper.
                        PrimOut.SetHandle(handle);
                        // opMode is passed as an int, and the proxy compares it with the
                        // OBDELIXMode values cast the same way.
                        exr = PrimOut.RegisterPrimaryOutput(fn, (int)opMode, kind, configurationName, projectFolder, tmpDomain, manifestAssemblyName);
                        if (exr != null)
                        {
                            throw exr;
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutputMSO class.");
                    }
                }
                else
                {
                    throw new ApplicationException("Unable to create an instance of the AppDomain class.");
                }
            }
            finally
            {
                // The handler is removed in finally, so it never outlives this call, even when
                // domain creation throws. Removing a newly built delegate works because delegates
                // for the same static method compare equal.
                if (currDomain != null)
                {
                    currDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }
                if (tmpDomain != null)
                {
                    // Unloading the domain drops the add-in assembly and every other assembly
                    // loaded inside it.
                    AppDomain.Unload(tmpDomain);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as Execute. Here the domain's ApplicationBase is the add-in's
        /// own folder, so the add-in's dependencies are probed there. publicToken is appended to,
        /// not replaced, and both ref values come back through the proxy call.
        /// </summary>
        public static void GetPublicToken(string assemblyfile, int handle, bool searchForXll, ref string publicToken, ref string xllClass)
        {
            Evidence evidence = null;
            AppDomain tmpDomain = null;
            System.Exception exr = null;
            string aps = "OBDELIXPublicToken: " + System.Guid.NewGuid().ToString();
            string fn = Path.GetFullPath(assemblyfile);
            OBDELIXPrimaryOutputMSO PrimOut = null;
            AppDomain currDomain = null;
            AppDomainSetup domainSetup;
            try
            {
                domainSetup = new AppDomainSetup();
                domainSetup.ShadowCopyFiles = "false";
                // The raw assemblyfile argument is used here, not the full path in fn, so a
                // relative argument is resolved by GetDirectoryName as given.
                domainSetup.ApplicationBase = Path.GetDirectoryName(assemblyfile);
                currDomain = AppDomain.CurrentDomain;
                currDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
                tmpDomain = AppDomain.CreateDomain(aps, evidence, domainSetup);
                if (tmpDomain != null)
                {
                    PrimOut = tmpDomain.CreateInstanceFromAndUnwrap(
                        Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputMSO)).Location,
                        typeof(OBDELIXPrimaryOutputMSO).FullName) as OBDELIXPrimaryOutputMSO;
                    if (PrimOut != null)
                    {
                        PrimOut.SetHandle(handle);
                        exr = PrimOut.GetPublicToken(fn, searchForXll, ref publicToken, ref xllClass);
                        if (exr != null)
                        {
                            throw exr;
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutput class.");
                    }
                }
                else
                {
                    throw new ApplicationException("Unable to create an instance of the AppDomain class.");
                }
            }
            finally
            {
                if (currDomain != null)
                {
                    currDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }
                if (tmpDomain != null)
                {
                    AppDomain.Unload(tmpDomain);
                }
            }
        }

        /// <summary>
        /// Ignores the requested name and always answers with this assembly. It is attached only
        /// while a temporary domain exists.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            return typeof(RegistrationRunnerMSO).Assembly;
        }
    }

    /// <summary>
    /// Runs inside the temporary domain; MarshalByRefObject lets RegistrationRunnerMSO call it from
    /// outside. Its public entry points catch errors and return them as a new Exception carrying
    /// only the message, or null on success.
    /// </summary>
    class OBDELIXPrimaryOutputMSO : MarshalByRefObject
    {
        private MainWindow mainWindow = null;

        public OBDELIXPrimaryOutputMSO()
        {
        }

        public void SetHandle(int handle)
        {
            // Wraps the caller's window handle so it can be used where an IWin32Window is
            // expected.
            mainWindow = new MainWindow(handle);
        }

        private Byte[] LoadFile(string filename)
        {
            System.IO.FileStream fs = null;
            Byte[] buffer = null;
            try
            {
                // FileShare.ReadWrite lets the file open even when another process still has it
                // open for writing.
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                buffer = new byte[(int)fs.Length];
                fs.Read(buffer, 0, buffer.Length);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return (buffer);
        }

        private Assembly LoadFrom(string assemblyfile)
        {
            Byte[] buffer;
            buffer = LoadFile(assemblyfile);
            // Loading from bytes gives an assembly with no file location, and the file itself is
            // not kept open.
            return (Assembly.Load(buffer));
        }

        private string GetErrorNumber(int number)
        {
            // For 5 this returns " Error code is 5.", with a leading space so it can be appended
            // to a sentence.
            return " Error code is " + number.ToString() + ".";
        }

        public void ShowErrorDialog(object sender, System.Exception e)
        {
            // The dialog title names the sender's full type name, so callers pass the object that
            // raised the error.
            OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the add-in has fired an exception. ", sender.GetType().FullName),
                "Error occured in the code of ObroVik .NET (MS Office) library. " +
                "See 'Details' section to get more detailed information about the error.",
                e, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                OBDELIXExceptionManager.UserErrorDefaultButton.Default);
        }

        /// <summary>
        /// Scans each module for public classes and acts only on their direct base type, so a class
        /// that inherits one of these bases through an intermediate class is not matched. A failure
        /// on one type is recorded and the scan continues; a later failure overwrites an earlier
        /// one, so only the last message is returned.
        /// </summary>
        public System.Exception RegisterPrimaryOutput(string primaryOutput, int opMode, string kind, string configurationName,
            string projectFolder, AppDomain domain, string manifestAssemblyName)
        {
            Assembly kindAssembly = null;
            System.Exception exx = null;
            try
            {
                kindAssembly = LoadFrom(primaryOutput);
                if (kindAssembly != null)
                {
                    object obj = null;
                    foreach (Module currModule in kindAssembly.GetModules())
                    {
                        foreach (Type currType in currModule.GetTypes())
                        {
                            // Abstract public classes pass this test too. For one of the matched
                            // bases, Activator.CreateInstance then throws, and the catch below
                            // records the error.
                            if (currType.IsPublic && currType.IsClass)
                            {
                                try
                                {
                                    // RTD server modules are matched only to be skipped; a class
                                    // whose base matches none of these names is ignored.
                                    if ((Globals.CompareOBDELIXStrings(currType.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule")))
                                    {
                                        // Activator.CreateInstance needs a public parameterless
                                        // constructor; without one it throws, and the catch
                                        // records the error.
                                        obj = Activator.CreateInstance(currType);
                                        if (obj != null)
                                        {
                                            PerformAddinRegistration(obj, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(currType.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule"))
                                    {
                                        // RTD server modules are not registered here
                                    }
                                    else if (Globals.CompareOBDELIXStrings(currType.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl"))
                                    {
                                        // Smart tag actions and recognizers are handled by their
                                        // own routines, which also receive the type so its GUID
                                        // can name the registry key.
                                        obj = Activator.CreateInstance(currType);
                                        if (obj != null)
                                        {
                                            PerformSmartTagActionRegistration(obj, currType, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(currType.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl"))
                                    {
                                        obj = Activator.CreateInstance(currType);
                                        if (obj != null)
                                        {
                                            PerformSmartTagRecognizerRegistration(obj, currType, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(currType.BaseType.FullName, "ObroVik.MSO.ADXXLLModule"))
                                    {
                                        // XLL modules need the output path and the manifest name,
                                        // because the Excel entries are built from the loader file
                                        // name next to the output.
                                        obj = Activator.CreateInstance(currType);
                                        if (obj != null)
                                        {
                                            PerformXLLAddinRegistration(obj, opMode, primaryOutput, manifestAssemblyName);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Keeps only the message, so the Exception returned across the
                                    // domain boundary is a plain one built from that text.
                                    exx = new Exception(ex.Message);
                                }
                                finally
                                {
                                    if (obj != null)
                                    {
                                        // Each instance created above is disposed through
                                        // reflection in this finally block, whether its
                                        // registration succeeded or not.
                                        obj.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, obj, null);
                                        obj = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-type handler, such as loading the file,
                // enumerating modules or listing the types.
                exx = new Exception(ex.Message);
            }
            finally
            {
                kindAssembly = null;
            }
            return (exx);
        }

        /// <summary>
        /// For each COM-registrable type with both a GUID and a ProgID, this checks
        /// HKCR\CLSID\{guid}\ProgID. Only when that key's default value matches the type's ProgID
        /// does it overwrite the InprocServer32 default with a full path to mscoree.dll. An error
        /// on one type is ignored and the loop moves on.
        /// </summary>
        private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
        {
            Guid guid = Guid.Empty;
            string progId;
            Type[] types;
            string val;
            types = regService.GetRegistrableTypesInAssembly(assembly);
            foreach (Type currType in types)
            {
                try
                {
                    guid = currType.GUID;
                    progId = regService.GetProgIdForType(currType);
                    if ((guid != Guid.Empty) && (progId != String.Empty))
                    {
                        using (MSO.OBDELIXRegistry regClasses = MSO.OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\ProgID", false))
                        {
                            if (regClasses.CurrentKey != null)
                            {
                                val = (string)regClasses.CurrentKey.GetValue("", String.Empty);
                                if ((Globals.CompareOBDELIXStrings(val, progId)))
                                {
                                    using (MSO.OBDELIXRegistry regInproc = MSO.OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\InprocServer32", true))
                                    {
                                        if (regInproc.CurrentKey != null)
                                        {
                                            // An empty mscoreePath means the system folder is
                                            // used; otherwise the given folder is joined with
                                            // mscoree.dll.
                                            if (mscoreePath == String.Empty)
                                            {
                                                regInproc.CurrentKey.SetValue("", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
                                            }
                                            else
                                            {
                                                regInproc.CurrentKey.SetValue("", System.IO.Path.Combine(mscoreePath, "mscoree.dll"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the position of the enum member among the enum's public static fields, which is
        /// declaration order. That position indexes Consts.obdelixOfficeAppKeys, so the array must
        /// follow the enum's order. A value that is not a single declared member gives -1.
        /// </summary>
        private int IndexOfApp(OBDELIXOfficeHostApp host)
        {
            return System.Array.IndexOf(host.GetType().GetFields(BindingFlags.Static | BindingFlags.Public),
                host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public));
        }

        /// <summary>
        /// MapPoint and Visio keep add-in keys directly under Software\Microsoft; all other hosts
        /// are under Software\Microsoft\Office. With an empty pID the result ends at the AddIns key
        /// itself, which callers open as the parent so they can delete a subkey.
        /// </summary>
        private string GetRegKey(OBDELIXOfficeHostApp host, string pID)
        {
            // Callers pass one single-bit value i at a time, which is the case IndexOfApp resolves
            // to a position in the key array.
            int ns = IndexOfApp(host);
            if ((host == OBDELIXOfficeHostApp.ohaMapPoint) || (host == OBDELIXOfficeHostApp.ohaVisio))
            {
                return string.Format(@"Software\Microsoft\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[ns], pID);
            }
            else
            {
                return string.Format(@"Software\Microsoft\Office\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[ns], pID);
            }
        }

        /// <summary>
        /// Reads ProgID, AddinName, RegisterForAllUsers and SupportedApps from the add-in through
        /// reflection. It throws SpeacialWarningException when the ProgID is empty or SupportedApps
        /// is 0. It first removes any existing key for this ProgID under every installed host, then
        /// either writes fresh keys (install) or calls UninstallControls (uninstall). Registry
        /// errors are swallowed, and the result is true whenever the ProgID is present.
        /// </summary>
        private bool PerformAddinRegistration(object addin, int opMode)
        {
            bool result = false;
            string pID = Convert.ToString(addin.GetType().InvokeMember("GetProgID",
                BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                null, addin, null));
            string aName = Convert.ToString(addin.GetType().InvokeMember("AddinName",
                BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance,
                null, addin, null));
            if (pID != string.Empty)
            {
                bool rFAU = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers",
                    BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                    null, addin, null));
                int wac = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps",
                    BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                    null, addin, null));
                if (wac == 0)
                {
                    throw new SpeacialWarningException("The SupportedApps property can't be empty. " +
                    "The '" + aName + "' add-in will not be registered/unregistered.");
                }
                // i runs 1, 2, 4, 8 and so on, up to the value of ohaPublisher, and each i is
                // treated as one host flag. This cleanup pass covers every installed host, whether
                // or not it is in SupportedApps.
                for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i *= 2)
                {
                    // Clear Other Installations :)
                    if (Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
                    {
                        try
                        {
                            // Opens the key read-only only to check that it exists. The probe is
                            // closed, and the parent AddIns key is then opened writable to delete
                            // the whole subtree.
                            using (MSO.OBDELIXRegistry key = MSO.OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, pID), false))
                            {
                                if (key.CurrentKey != null)
                                {
                                    key.CurrentKey.Close();
                                    using (MSO.OBDELIXRegistry addinsKey = MSO.OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true))
                                    {
                                        if (addinsKey.CurrentKey != null)
                                        {
                                            addinsKey.CurrentKey.DeleteSubKeyTree(pID);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        // The machine-wide key is cleaned only when RegisterForAllUsers is true.
                        if (rFAU)
                        {
                            try
                            {
                                using (MSO.OBDELIXRegistry key = MSO.OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, pID), false))
                                {
                                    if (key.CurrentKey != null)
                                    {
                                        key.CurrentKey.Close();
                                        using (MSO.OBDELIXRegistry addinsKey = MSO.OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true))
                                        {
                                            if (addinsKey.CurrentKey != null)
                                            {
                                                addinsKey.CurrentKey.DeleteSubKeyTree(pID);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Any other opMode value leaves the add-in with its keys removed by the pass above
                // and does nothing more.
                switch (opMode)
                {
                    case (int)OBDELIXMode.OBDELIXInstall:
                        {
                            string desc = Convert.ToString(addin.GetType().InvokeMember("Description",
                                BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                                null, addin, null));
                            int ldBehav = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior",
                            BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                            null, addin, null));
                            for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i = i * 2)
                            {
                                // A host gets keys only if its bit is set in SupportedApps and the
                                // host is installed. For example, SupportedApps 5 selects the
                                // hosts with flags 1 and 4.
                                if (((wac & i) == i) &&
                                    Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
                                {
                                    try
                                    {
                                        using (MSO.OBDELIXRegistry key = MSO.OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey((OBDELIXOfficeHostApp)i, pID)))
                                        {
                                            if (key.CurrentKey != null)
                                            {
                                                // An empty AddinName falls back to the add-in's
                                                // class name, so FriendlyName is never empty.
                                                key.CurrentKey.SetValue("FriendlyName", ((aName == string.Empty) ? addin.GetType().Name : aName));
                                                key.CurrentKey.SetValue("Description", desc);
                                                key.CurrentKey.SetValue("CommandLineSafe", 0);
                                                // Only the per-user key gets OBDELIXStartMode.
                                                key.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
                                                key.CurrentKey.SetValue("LoadBehavior", ldBehav);
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                    if (rFAU)
                                    {
                                        try
                                        {
                                            // The machine-wide key gets the same values as the
                                            // per-user key, except OBDELIXStartMode.
                                            using (MSO.OBDELIXRegistry key = MSO.OBDELIXRegistry.LocalMachine.CreateKey(GetRegKey((OBDELIXOfficeHostApp)i, pID)))
                                            {
                                                if (key.CurrentKey != null)
                                                {
                                                    key.CurrentKey.SetValue("FriendlyName", ((aName == string.Empty) ? addin.GetType().Name : aName));
                                                    key.CurrentKey.SetValue("Description", desc);
                                                    key.CurrentKey.SetValue("CommandLineSafe", 0);
                                                    key.CurrentKey.SetValue("LoadBehavior", ldBehav);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case (int)OBDELIXMode.OBDELIXUnInstall:
                        {
                            // On uninstall the Office add-in keys were already deleted by the
                            // cleanup pass; this call lets the add-in remove its own controls.
                            addin.GetType().InvokeMember("UninstallControls",
                                BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
                                null, addin, null);
                            break;
                        }
                }
                result = true;
            }
            else
            {
                throw new SpeacialWarningException("The '" + aName + "' add-in doesn't have the ProgID.");
            }
            return (result);
        }
                
        /// <summary>
        /// First deletes HKCU Smart Tag\Actions\{GUID}; a missing key is not an error. Returns
        /// false if the registry cannot be reached. On install it recreates the key unless the
        /// action's SmartTagModule has UseShim set. Other modes stop after the delete.
        /// </summary>
        private bool PerformSmartTagActionRegistration(object actionObj, Type actionType, int opMode)
        {
            bool result = true;
            try
            {
                using (MSO.OBDELIXRegistry actionsReg = MSO.OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true))
                {
                    if (actionsReg.CurrentKey != null)
                    {
                        // ToString("B") gives the GUID in braces. The key created below uses the
                        // upper-case form, and registry key names are not case-sensitive, so this
                        // delete also matches that key.
                        actionsReg.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
                    }
                }
            }
            catch
            {
                return false;
            }
            switch (opMode)
            {
                case (int)OBDELIXMode.OBDELIXInstall:
                    bool sTMod = false;
                    object module = actionObj.GetType().InvokeMember("SmartTagModule",
                        BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                        null, actionObj, null);
                    // With no SmartTagModule, UseShim counts as false and the key is created.
                    if (module != null)
                    {
                        sTMod = Convert.ToBoolean(module.GetType().InvokeMember("UseShim",
                            BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                            null, module, null));
                    }
                    if (!sTMod)
                        try
                        {
                            // Only the key's existence matters, so it is created with no values
                            // and disposed at once.
                            IDisposable key = MSO.OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions\" + Globals.ToUpperOBDELIXString(actionType.GUID.ToString("B")));
                            if (key != null)
                            {
                                key.Dispose();
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Mirrors the action routine for recognizers: it deletes HKCU Smart
        /// Tag\Recognizers\{GUID}, then on install recreates it unless the recognizer's
        /// SmartTagModule uses the shim.
        /// </summary>
        private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, int opMode)
        {
            bool result = true;
            try
            {
                using (MSO.OBDELIXRegistry recsReg = MSO.OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true))
                {
                    if (recsReg.CurrentKey != null)
                    {
                        recsReg.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false); 
                    }
                }
            }
            catch
            {
                return false;
            }
            switch (opMode)
            {
                case (int)OBDELIXMode.OBDELIXInstall:
                    bool sTMod = false;
                    object module = recognizerObj.GetType().InvokeMember("SmartTagModule",
                        BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                        null, recognizerObj, null);
                    if (module != null)
                    {
                        sTMod = Convert.ToBoolean(module.GetType().InvokeMember("UseShim",
                            BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                            null, module, null));
                    }
                    if (!sTMod)
                        try
                        {
                            IDisposable key = MSO.OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers\" + Globals.ToUpperOBDELIXString(recognizerType.GUID.ToString("B")));
                            if (key != null)
                            {
                                key.Dispose();
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Appends the assembly's public key token to publicToken as lower-case hex. When
        /// searchForXll is true, it sets xllClass to the full name of the first exported class
        /// whose direct base type name contains ADXXLLModule, and leaves xllClass unchanged if no
        /// class matches.
        /// </summary>
        public System.Exception GetPublicToken(string assemblyfile, bool searchForXll, ref string publicToken, ref string xllClass)
        {
            System.Exception exx = null;
            Assembly kindAssembly = null;
            try
            {
                kindAssembly = LoadFrom(assemblyfile);
                if (kindAssembly != null)
                {
                    Byte[] key;
                    key = kindAssembly.GetName().GetPublicKeyToken();
                    for (int i = 0; i < key.Length; i++)
                    {
                        // Pads each byte to two hex digits: 183 gives b7, 10 gives 0a and 15 gives
                        // 0f, so eight token bytes always make sixteen characters.
                        if (key[i] > 15)
                            publicToken = publicToken + key[i].ToString("x");
                        else
                            publicToken = publicToken + "0" + key[i].ToString("x");
                    }
                    if (searchForXll)
                    {
                        foreach (Type t in kindAssembly.GetExportedTypes())
                        {
                            if (t.IsClass)
                            {
                                if (t.BaseType != null)
                                {
                                    string aType = t.BaseType.Name;
                                    // This is a substring test on the base type's short Name, not
                                    // an exact match on the full name as in RegisterPrimaryOutput.
                                    if (Globals.IndexOfOBDELIXString(aType, "ADXXLLModule") >= 0)
                                    {
                                        xllClass = t.FullName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exx = new Exception(ex.Message);
            }
            finally
            {
                kindAssembly = null;
            }
            return (exx);
        }

        /// <summary>
        /// Runs once for each installed Excel version number v. With autoLoad, it adds an OPEN
        /// value under Office\v.0\Excel\Options whose data is /R followed by the quoted
        /// adxloader.&lt;name&gt;.dll path. Without autoLoad, it writes that path as a value name
        /// with empty data under Add-in Manager. Any error ends the method silently.
        /// </summary>
        private void RegisterXLL(string primaryOutput, bool autoLoad)
        {
            try
            {
                string folder = Path.GetDirectoryName(primaryOutput);
                string fileName = Path.GetFileNameWithoutExtension(primaryOutput);
                int obj;
                System.Collections.ArrayList xlsV = Globals.GetInstalledExcelVersions();
                for (int i = 0; i < xlsV.Count; i++)
                {
                    obj = (int)xlsV[i];
                    if (autoLoad)
                    {
                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", obj), true))
                        {
                            if (key.CurrentKey != null)
                            {
                                // The names are sorted so that the last name starting with OPEN is
                                // taken as the highest one in use.
                                string[] vn = key.CurrentKey.GetValueNames();
                                Array.Sort(vn);
                                int ix = -1;
                                for (int n = 0; n < vn.Length; n++)
                                {
                                    if (Globals.IndexOfOBDELIXString(vn[n], "OPEN") == 0)
                                        ix = n;
                                }
                                // With no OPEN value the plain name is used. If the last one is
                                // exactly OPEN, OPEN1 comes next; otherwise the digits after OPEN
                                // are parsed and incremented, so OPEN, OPEN1, OPEN2 leads to
                                // OPEN3.
                                if (ix == -1)
                                {
                                    key.CurrentKey.SetValue(@"OPEN", @"/R """ + System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll") + @"""");
                                }
                                else
                                {
                                    if (Globals.CompareOBDELIXStrings(vn[ix], "OPEN"))
                                    {
                                        key.CurrentKey.SetValue(@"OPEN1", @"/R """ + System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll") + @"""");
                                    }
                                    else
                                    {
                                        // Remove(0, 4) strips the four letters OPEN and leaves
                                        // only the number.
                                        string vnVal = vn[ix].Remove(0, 4);
                                        int vnI = Convert.ToInt32(vnVal);
                                        key.CurrentKey.SetValue(@"OPEN" + (vnI + 1).ToString(), @"/R """ + System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll") + @"""");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", obj), true))
                        {
                            if (key.CurrentKey != null)
                            {
                                key.CurrentKey.SetValue(System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll"), "");
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The loader name comes from manifestAssemblyName, or from the output file name when that
        /// is empty. For each installed Excel version, it removes every OPEN value that loads this
        /// loader and renumbers the rest. It also deletes the matching Add-in Manager value. Errors
        /// are swallowed.
        /// </summary>
        private void UnregisterXLL(string primaryOutput, string manifestAssemblyName)
        {
            try
            {
                string folder = Path.GetDirectoryName(primaryOutput);
                string fileName = manifestAssemblyName;
                if (fileName == string.Empty)
                    fileName = Path.GetFileNameWithoutExtension(primaryOutput);
                int obj;
                System.Collections.ArrayList xlsV = Globals.GetInstalledExcelVersions();
                for (int i = 0; i < xlsV.Count; i++)
                {
                    obj = (int)xlsV[i];
                    using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", obj), true))
                    {
                        if (key.CurrentKey != null)
                        {
                            string[] vn = key.CurrentKey.GetValueNames();
                            Array.Sort(vn);
                            ArrayList additionalXLL = new ArrayList();
                            for (int n = 0; n < vn.Length; n++)
                            {
                                if (Globals.IndexOfOBDELIXString(vn[n], "OPEN") == 0)
                                {
                                    // A position above 0 matches the values RegisterXLL writes,
                                    // where the path follows the /R and the opening quote.
                                    if (Globals.IndexOfOBDELIXString(key.CurrentKey.GetValue(vn[n]).ToString(), System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll")) > 0)
                                    {
                                        key.CurrentKey.DeleteValue(vn[n]);
                                    }
                                    else
                                    {
                                        // Each other OPEN value is kept in memory and deleted, so
                                        // the survivors can be rewritten without gaps.
                                        additionalXLL.Add(key.CurrentKey.GetValue(vn[n]).ToString());
                                        key.CurrentKey.DeleteValue(vn[n]);
                                    }
                                }
                            }
                            if (additionalXLL.Count > 0)
                            {
                                string vnName;
                                for (int x = 0; x < additionalXLL.Count; x++)
                                {
                                    // Survivors are renamed in sorted order: OPEN=a, OPEN1=ours,
                                    // OPEN2=b becomes OPEN=a, OPEN1=b.
                                    if (x == 0)
                                        vnName = "OPEN";
                                    else
                                        vnName = "OPEN" + x.ToString();
                                    key.CurrentKey.SetValue(vnName, additionalXLL[x].ToString());
                                }
                            }
                        }
                    }
                    using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", obj), true))
                    {
                        if (key.CurrentKey != null)
                        {
                            string[] vn = key.CurrentKey.GetValueNames();
                            Array.Sort(vn);
                            for (int n = 0; n < vn.Length; n++)
                            {
                                // An Add-in Manager value is removed only when its name equals the
                                // full loader path.
                                if (Globals.CompareOBDELIXStrings(vn[n], System.IO.Path.Combine(folder, "adxloader." + fileName + ".dll")))
                                {
                                    key.CurrentKey.DeleteValue(vn[n]);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Install unregisters first, so running it again replaces the existing Excel entries
        /// instead of adding a second OPEN value for the same loader. Uninstall lets the module run
        /// UninstallXLL and then removes the entries. Other modes return false.
        /// </summary>
        private bool PerformXLLAddinRegistration(object addin, int opMode, string primaryOutput, string manifestAssemblyName)
        {
            bool result = false;
            switch (opMode)
            {
                case (int)OBDELIXMode.OBDELIXInstall:
                    {
                        bool atStartup = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup",
                        BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
                        null, addin, null));
                        UnregisterXLL(primaryOutput, manifestAssemblyName);
                        RegisterXLL(primaryOutput, atStartup);
                        result = true;
                        break;
                    }
                case (int)OBDELIXMode.OBDELIXUnInstall:
                    {
                        // UninstallXLL is non-public, so it is looked up on the base type:
                        // reflection does not return a base class's private members through the
                        // derived type.
                        addin.GetType().BaseType.InvokeMember("UninstallXLL",
                            BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic,
                            null, addin, null);
                        UnregisterXLL(primaryOutput, manifestAssemblyName);
                        result = true;
                        break;
                    }
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Exposes the stored integer handle as an IWin32Window, building a new IntPtr on each read
        /// of Handle.
        /// </summary>
        private class MainWindow : IWin32Window
        {
            private int handle = 0;

            public MainWindow(int handle)
            {
                this.handle = handle;
            }

            public IntPtr Handle
            {
                get { return new IntPtr(this.handle); }
            }
        }
    }

    /// <summary>
    /// Thrown by PerformAddinRegistration for an empty ProgID or empty SupportedApps.
    /// RegisterPrimaryOutput catches it like any other error and passes on only its message.
    /// </summary>
    internal class SpeacialWarningException : Exception
    {
        public SpeacialWarningException()
            : base()
        {
        }

        public SpeacialWarningException(string message)
            : base(message)
        {
        }
    }
}
