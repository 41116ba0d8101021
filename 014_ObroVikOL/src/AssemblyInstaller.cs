/*
 * Registers and unregisters .NET assemblies as COM servers, and optionally handles the global
 * assembly cache, a type library and a per-product registry key. Three of the index-string entry
 * points accept only four index values and then pass control to private workers. The workers load
 * the assembly, call RegistrationServices, point each class's InprocServer32 default value at a
 * full mscoree.dll path, and write or clean the product key. The "2" variants take a VS version:
 * registration resolves dependencies from that version's Common7\IDE folders through a static
 * field that an AssemblyResolve handler reads. Unregistration runs UnregistrationHelper in a
 * temporary AppDomain that is unloaded afterwards, and on x64 both variants make a 32-bit pass and
 * then, if WOW64 support is detected, a 64-bit pass.
 */
using ObroVik.WaitDialog;
using PelteLor;
using OBDELIXRegistry = ObroVik.WaitDialog.OBDELIXRegistry;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;

namespace ObroVik.OL
{
    /// <summary>
    /// All members are static; the only mutable state is _currentVSVersion, which
    /// RegisterComponent2 sets so that its resolve handler can read it during the load.
    /// </summary>
    public class AssemblyInstaller
	{
        /// <summary>
        /// Returns false only when the file is missing; any exception from loading or registering
        /// reaches the caller, after the finally block has unhooked the resolve handler.
        /// </summary>
        internal static bool RegisterComponent2(string assemblyFullPath, int vsVersion, bool isX64) {
            if (!System.IO.File.Exists(assemblyFullPath))
                return false;

            try {
                // The handler is hooked and the version stored before LoadFrom, so a dependency
                // that the runtime cannot find is searched for in the folders of this VS version.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                _currentVSVersion = vsVersion;

                RegistrationServices regService = new RegistrationServices();
                Assembly assembly = Assembly.LoadFrom(assemblyFullPath);
                if (isX64) {
                    // _wow64Supported is also the loop flag. The first pass targets the 32-bit
                    // hive; if CheckSystemWow64Support reports support, the target and _hrcr
                    // switch to 64-bit and a second pass runs, and then the flag is cleared so the
                    // loop ends. Without support only one pass runs.
                    bool _wow64Supported = false, _isCheckWow64 = true;
                    OBDELIXRegistryKey _hrcr = OBDELIXRegistry.ClassesRoot32;
                    OBDELIXTargetRegistryHive _regTarget = OBDELIXTargetRegistryHive.trh32Bits;
                    do {
                        Utilities.RegisterAssembly(assembly, true, true, _regTarget, true);

                        // _hrcr is swapped together with _regTarget, so the mscoree rewrite acts
                        // on the same hive that was just registered.
                        SetFullPathForMscoree64(_hrcr, assembly, regService, string.Empty);

                        if (!_wow64Supported) {
                            if (Utilities.CheckSystemWow64Support(ref _isCheckWow64)) {
                                _wow64Supported = true;
                                _regTarget = OBDELIXTargetRegistryHive.trh64Bits;
                                _hrcr.SwapPlatform();
                            }
                        }
                        else {
                            _wow64Supported = false;
                        }
                    } while (_wow64Supported);
                }
                else {
                    // The non-x64 path registers only through the framework, with no mscoree path
                    // rewrite.
                    regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);                    
                }
            } finally {
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            }

            return true;
        }

        /// <summary>
        /// Unregistration runs inside a throwaway AppDomain, so unloading that domain releases the
        /// loaded assembly. The method returns quietly if the file is missing; errors from creating
        /// the domain or the helper reach the caller, but the helper swallows its own errors.
        /// </summary>
        public static void UnregisterComponent2(string assemblyfile, int vsVersion, bool isX64) {
            System.Security.Policy.Evidence evidence = null;                       

            AppDomain currentDomain = null;
            AppDomain domain = null;
            // A new GUID in the name gives each temporary domain a distinct name.
            string tempDomainName = "TempDomain: " + Guid.NewGuid();
            Path.GetFullPath(assemblyfile);

            if (!File.Exists(assemblyfile))
                return;

            try {
                domain = AppDomain.CurrentDomain;
                // While the helper is being created, every failed resolve in this domain is
                // answered with the assembly that defines UnregistrationHelper.
                domain.AssemblyResolve += AssemblyResolveEventHandler;
                currentDomain = AppDomain.CreateDomain(tempDomainName, evidence);
                if (currentDomain == null) {
                    throw new ApplicationException("Unable to create a new AppDomain.");
                }
                // UnregistrationHelper derives from MarshalByRefObject, so it is built inside the
                // new domain and a proxy is returned; the two calls below run in that domain.
                // SetVSVersion must come first so that its resolver knows which VS folders to
                // search.
                UnregistrationHelper helper = currentDomain.CreateInstanceFromAndUnwrap(Assembly.GetAssembly(typeof(UnregistrationHelper)).Location, typeof(UnregistrationHelper).FullName) as UnregistrationHelper;
                helper.SetVSVersion(vsVersion);
                helper.WizardUnregister(assemblyfile, isX64);
            }
            finally {
                if (domain != null) {
                    domain.AssemblyResolve -= AssemblyResolveEventHandler;
                }
                if (currentDomain != null) {
                    // This unload runs even if unregistration throws.
                    AppDomain.Unload(currentDomain);
                    currentDomain = null;
                }
            }            
        }
        /// <summary>
        /// Ignores the requested name and always returns the assembly that defines
        /// UnregistrationHelper.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args) {
            return typeof(UnregistrationHelper).Assembly;
        }

        /// <summary>
        /// Shared by RegisterComponent2 and CurrentDomain_AssemblyResolve; a value of 0 makes
        /// ResolveAssembly return null at once.
        /// </summary>
        static private int _currentVSVersion = 0;

        /// <summary>
        /// When no VS copy is found it falls back to the installer's own assembly, so the handler
        /// never returns null.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly assembly = AssemblyInstaller.ResolveAssembly(args.Name, _currentVSVersion);
            if (assembly == null)
                assembly = typeof(AssemblyInstaller).Assembly;
            return assembly;
        }

        internal static string regADXOLFMProductName = "OBDELIXOlFormsManager";

        /// <summary>
        /// Checks each install directory returned for vsVersion; in each one, PrivateAssemblies is
        /// tried before PublicAssemblies and the first file that exists wins. Returns null for an
        /// empty name, a zero version or no match, and also when an exception is thrown, because
        /// the exception is swallowed.
        /// </summary>
        internal static Assembly ResolveAssembly(string assemblyName, int vsVersion) {
            Assembly assembly = null;

            try {
                if (!string.IsNullOrEmpty(assemblyName) && vsVersion != 0) {
                    string[] dirs = WizardInstaller.GetVSInstallDir(vsVersion).ToArray();
                    string dir, path, name;
                    foreach (string d in dirs) {
                        dir = Path.Combine(d, "Common7\\IDE");
                        if (Directory.Exists(dir)) {
                            name = assemblyName;
                            int i = name.IndexOf(",");
                            if (i > 0)
                                name = name.Substring(0, i);
                            name += ".dll";

                            path = System.IO.Path.Combine(dir, "PrivateAssemblies\\" + name);
                            if (File.Exists(path)) {
                                assembly = Assembly.LoadFile(path);
                                break;
                            }
                            path = System.IO.Path.Combine(dir, "PublicAssemblies\\" + name);
                            if (File.Exists(path)) {
                                assembly = Assembly.LoadFile(path);
                                break;
                            }
                        }
                    }
                }
            } catch {
            }

            return assembly;
        }

        //--------------------------------------------------------------------------------------------------------------------------
		internal static bool RegisterComponent(string index, string assemblyFullName, bool pGAC, bool pCOM, bool pMSCoree, bool pTypeLib, bool pCodeBase, bool pOBDELIX, bool pOBDELIXInstallDir, out string exceptionMessage)
		{
            // index is not read. Returns false with a message only when the file is missing;
            // otherwise returns true even if a later step failed, because the worker reports its
            // errors through OBDELIXExceptionManager. An error in the worker's LoadFrom, which
            // sits outside its try, still reaches the caller.
            exceptionMessage = string.Empty;
			string sInstallDir = System.IO.Path.GetDirectoryName(assemblyFullName);

            if (! System.IO.File.Exists(assemblyFullName))
            {
                exceptionMessage = "The " + System.IO.Path.GetFileName(assemblyFullName) + " file is not found. May be you are using the Registration Key of another product.";
                return false;
            }

            RegisterComponent(assemblyFullName, pGAC, pCOM, pMSCoree, pTypeLib, pCodeBase, pOBDELIX, pOBDELIXInstallDir, sInstallDir);
            return true;
		}
		//--------------------------------------------------------------------------------------------------------------------------
        private static void RegisterComponent(string AssemblyFullName, bool pGAC, bool pCOM, bool pMSCoree, bool pTypeLib, bool pCodeBase, bool pOBDELIX, bool pOBDELIXInstallDir, string InstallDir)
		{
			if (AssemblyFullName != null)
			{
				// The steps run in this order: COM, mscoree rewrite, product key, type library,
				// GAC. The GAC step does not depend on pCOM, but a throw in an earlier step skips
				// it, because a single catch covers all the steps.
				Assembly assembly = null;
				RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();
                assembly = Assembly.LoadFrom(AssemblyFullName);

				try
				{
					bool bSucceeded = false;

					if (pCOM)
					{
						// SetCodeBase records the file location in the COM registration; with None
						// the runtime must find the assembly by normal probing.
						if(pCodeBase)
						{
							bSucceeded = regService.RegisterAssembly(assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase);
							if(bSucceeded)
							{
							}
						}
						else
						{
							bSucceeded = regService.RegisterAssembly(assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.None);
						}

						// RegisterAssembly returns false when there are no registrable types; that
						// result is turned into an exception so the outer catch reports it and the
						// later steps are skipped.
						if(bSucceeded)
						{
							if(pMSCoree)
							{
								SetFullPathForMscoree(assembly, regService, string.Empty);
							}

							if(pOBDELIX)
							{
								RegistryKey reg = null;
								try
								{
									// CreateSubKey is used only for the root software key. The
									// intermediate keys are opened read-only and the last one
									// writable, and a missing level throws, which leaves reg
									// null. The write below is then skipped.
									reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName).OpenSubKey(assembly.FullName, true);
								}
								catch
								{
									reg = null;
								}

								if(reg != null)
								{
									if(pOBDELIXInstallDir)
									{
										string sInstDir = System.IO.Path.GetDirectoryName(AssemblyFullName);
									    reg.SetValue("InstallDir", sInstDir);
									}
									reg.Close();
								}
							}
						}
						else
						{
							throw new System.ApplicationException("The assembly " + assembly.FullName + " contains no eligible types.");
						}

						if(pTypeLib)
						{
							// The type library is registered from the path that the exporter
							// reports in TLBName, and that path's folder is passed as the third
							// argument.
							TypelibExporter exporter = new TypelibExporter();
							ITypeLib tlib = exporter.ExportAssembly(assembly);
							if(tlib != null) 
								 Win32.RegisterTypeLib(tlib, exporter.TLBName, System.IO.Path.GetDirectoryName(exporter.TLBName));
						}
					}

					if(pGAC)
					{
						// Adding is skipped when an assembly with this full name is already
						// cached; a failure here is reported under its own tag and does not end
						// the method.
						if(! GACInstall.IsInstalled(assembly.FullName))
						{
							try
							{
								GACInstall.AddAssemblyToCache(AssemblyFullName, AssemblyFullName);
							}
							catch(System.Exception ex)
							{
								OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.InstallComponent");
							}
						}
					}
				}
				catch (System.Exception ex)
				{
					OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.RegisterComponent");
				}
			}
		}
		//--------------------------------------------------------------------------------------------------------------------------
		internal static void UnRegisterComponent(string index, string assemblyFullName)
		{
            // Only these four index strings are accepted; any other index shows a message box and
            // does nothing.
            if (index == "2003" || index == "2005" || index == "2008" || index == "2010")
            {
				UnRegisterComponent(assemblyFullName);
			}
			else
				MessageBox.Show("UnRegisterComponent: Unknown index - " + index);
		}
		//--------------------------------------------------------------------------------------------------------------------------
		private static void UnRegisterComponent(string AssemblyFullName)
		{
			// The assembly is loaded from its bytes into a temporary domain. Then the product
			// registry key, the COM registration, the type library and the GAC entry are removed,
			// and the domain is unloaded. If the file is missing, assembly stays null and each
			// step that reads it fails inside its catch.
			if (AssemblyFullName != null)
			{
				RegistryKey hkey = null;
				bool RemoveFromReg = false;
				Assembly assembly = null;
                AppDomain domain = AppDomain.CreateDomain("TempAssembliesDomain1", null);
                FileStream fs = null;
                if (File.Exists(AssemblyFullName))
                {
                    fs = File.OpenRead(AssemblyFullName);
                    byte[] hashBytes = new Byte[fs.Length];
                    fs.Read(hashBytes, 0, Convert.ToInt32(fs.Length));
                    assembly = domain.Load(hashBytes);
                    fs.Close();
                }
                try
				{
					try
					{
						// Deletes the child key named after the assembly's full name, beneath a
						// key with the same name. DeleteSubKey throws if that child is missing or
						// has subkeys, and the throw skips the rest of the registry cleanup
						// through the outer catch.
						hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName, true);
						if(hkey != null)
							hkey.DeleteSubKey(assembly.FullName);
					}
					finally
					{
						if(hkey != null)
							hkey.Close();
					}

					hkey = null;
					try
					{
						// The key is reopened read-only to test whether the parent is now empty;
						// only then is it removed below, so a parent that still holds other keys
						// remains.
						hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName, false);
						if(hkey != null && hkey.GetSubKeyNames().Length == 0)
							RemoveFromReg = true;
					}
					finally
					{
						if(hkey != null)
							hkey.Close();
					}

					hkey = null;
					if(RemoveFromReg)
					{
						try
						{
							hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey, true);
							// Passing false tolerates a key that is already gone.
							if(hkey != null)
								hkey.DeleteSubKey(assembly.FullName, false);
						}
						finally
						{
							if(hkey != null)
								hkey.Close();
						}
					}
				}
				catch
				{
				}

				RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();

				try
				{
					regService.UnregisterAssembly(assembly);
				}
				catch {} 

				System.Int32 iReferenceCount	= 0;
				try
				{
					iReferenceCount = GACInstall.GetReferenceCount(assembly.FullName + ", processorArchitecture=" + assembly.GetName().ProcessorArchitecture.ToString());
				}
				catch {}

				// A count of 0 or 1 unregisters the type library, and a count of 2 or more keeps
				// it. The GAC removal below runs for any count above 0, so a count of 1 does both
				// and a count of 0 does only the type library.
				if (iReferenceCount - 1 <= 0)
				{
					try
					{
						System.Guid guid = Marshal.GetTypeLibGuidForAssembly(assembly);

						try
						{
							// The library is identified by the assembly's type-library GUID and
							// major.minor version, with locale 0 and the 32-bit system kind.
							Win32.UnRegisterTypeLib(ref guid, (ushort) assembly.GetName().Version.Major, (ushort)assembly.GetName().Version.Minor, 0, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);
						}
						catch {} 
					}
					catch {}
				}

				if (iReferenceCount > 0)
				{
					try
					{
						GACInstall.RemoveAssemblyFromCache(assembly.FullName + ", processorArchitecture=" + assembly.GetName().ProcessorArchitecture.ToString(), AssemblyFullName);
					}
					catch {}
				}
                // This point is reached after every step, because each one is inside a catch; only
                // a failure while reading the file above skips it.
                AppDomain.Unload(domain);
            }
		}
		//--------------------------------------------------------------------------------------------------------------------------
		internal static void RegisterAssembly (string index, string assemblyFullName)
		{
            if (index == "2003" || index == "2005" || index == "2008" || index == "2010")
            {
				// The call passes no type library and an empty install path, so this entry point
				// never exports a type library and never writes InstallDir.
				RegisterAssembly(assemblyFullName, false, "");
			}
			else
				MessageBox.Show("RegisterAssembly: Unknown index - " + index);
		}
		//--------------------------------------------------------------------------------------------------------------------------
		private static void RegisterAssembly(string FullAssemblyName, bool WithTypeLib, string installPath)
		{
			// Registers with SetCodeBase, rewrites InprocServer32 to mscoree, and can write
			// InstallDir and a type library. Any exception inside the try is reported through
			// OBDELIXExceptionManager and stops the remaining steps.
			if (FullAssemblyName != null)
			{
				Assembly assembly = null;
				RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();
				assembly = Assembly.LoadFrom(FullAssemblyName);

				try
				{
					if(regService.RegisterAssembly(assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase))
					{
						SetFullPathForMscoree(assembly, regService, string.Empty);

						// Each level is opened without write access; a missing level throws into
						// the outer catch, which skips the type library step.
						RegistryKey hkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName).OpenSubKey(assembly.FullName);
						if(hkey != null)
						{
							if(installPath != "")
								hkey.SetValue("InstallDir", installPath);
							hkey.Close();
						}
					}
					else
					{
						throw new System.ApplicationException("The assembly " + assembly.FullName + " contains no eligible types.");
					}

					if(WithTypeLib)
					{
						TypelibExporter exporter = new TypelibExporter();
						ITypeLib tlib = exporter.ExportAssembly(assembly);
						if(tlib != null) 
							Win32.RegisterTypeLib(tlib, exporter.TLBName, System.IO.Path.GetDirectoryName(exporter.TLBName));
					}
				}
				catch (System.Exception ex)
				{
					OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.RegisterAssembly");
				}
			}
		}
		//--------------------------------------------------------------------------------------------------------------------------
		internal static void UnRegisterAssembly(string index, string assemblyFullName)
		{
            // Only these four index strings are accepted; any other index shows a message box.
            if (index == "2003" || index == "2005" || index == "2008" || index == "2010")
            {
				UnRegisterAssembly(assemblyFullName);
			}
			else
				MessageBox.Show("UnRegisterAssembly: Unknown index - " + index);
		}
		//--------------------------------------------------------------------------------------------------------------------------
		private static void UnRegisterAssembly(string AssemblyFullName)
		{
			// Does the same registry cleanup as UnRegisterComponent, but loads the assembly by
			// path into the current domain and removes only the COM registration and the product
			// key, leaving the GAC entry and the type library. COM unregistration runs first, and
			// every failure is swallowed.
			if (AssemblyFullName != null)
			{
				if(!System.IO.File.Exists(AssemblyFullName)) 
					return;

				RegistryKey hkey = null;
				bool RemoveFromReg = false;
				Assembly assembly = null;

				assembly = Assembly.LoadFrom(AssemblyFullName);

				try
				{
					RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();

					try
					{
						regService.UnregisterAssembly(assembly);
					}
					catch {}

					try
					{
						hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName, true);
						if(hkey != null)
							hkey.DeleteSubKey(assembly.FullName);
					}
					finally
					{
						if(hkey != null)
							hkey.Close();
					}

					hkey = null;
					try
					{
						hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey).OpenSubKey(assembly.FullName, false);
						if(hkey != null && hkey.GetSubKeyNames().Length == 0)
							RemoveFromReg = true;
					}
					finally
					{
						if(hkey != null)
							hkey.Close();
					}

					hkey = null;
					if(RemoveFromReg)
					{
						try
						{
							hkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName).OpenSubKey(Consts.InsProdKey, true);
							if(hkey != null)
								hkey.DeleteSubKey(assembly.FullName, false);
						}
						finally
						{
							if(hkey != null)
								hkey.Close();
						}
					}
				}
				catch
				{
				}
			}
		}
		//--------------------------------------------------------------------------------------------------------------------------
		internal static void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
            // For each registrable type that has a GUID and a ProgID, the default value under
            // CLSID\{guid}\ProgID must match the type's ProgID. When it matches, the
            // InprocServer32 default value is replaced with a full path to mscoree.dll, taken from
            // the system folder when mscoreePath is empty and from mscoreePath otherwise. A
            // failure on one type closes the open key, and the loop moves on to the next type.
            Guid sGuid = System.Guid.Empty;
            string sProgID;
            RegistryKey CLSIDkey = null;

            Type[] types = regService.GetRegistrableTypesInAssembly(assembly);
            foreach(Type type in types)
            {
                try
                {
                    sGuid = type.GUID;
                    sProgID = regService.GetProgIdForType(type);
                    if(sGuid != System.Guid.Empty && sProgID != System.String.Empty)
                    {
                        // Guid.ToString() gives the hyphenated 32-digit form, so the key reads
                        // like CLSID\{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}\ProgID; if the key is
                        // missing, the type is skipped.
                        CLSIDkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{" + sGuid.ToString() + "}\\ProgID", false);
                        if (CLSIDkey != null) {

                            string regValue = (string)CLSIDkey.GetValue("", string.Empty);
                            CLSIDkey.Close();

                            // The rewrite happens only when the registered ProgID matches this
                            // type's ProgID, so an entry that names another ProgID is left
                            // untouched.
                            if(Globals.CompareOBDELIXStrings(regValue, sProgID))
                            {
                                CLSIDkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{" + sGuid.ToString() + "}\\InprocServer32", true);
                                if(CLSIDkey != null)
                                {
                                    if(mscoreePath == string.Empty)
                                        CLSIDkey.SetValue("", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) , "mscoree.dll"));
                                    else
                                        CLSIDkey.SetValue("", System.IO.Path.Combine(mscoreePath , "mscoree.dll"));

                                    CLSIDkey.Close();
                                }
                            }
                        }
                    }
                }
                catch
                {
                    if(CLSIDkey != null) 
                        CLSIDkey.Close();
                }
            }
		}
		//--------------------------------------------------------------------------------------------------------------------------
        private static void SetFullPathForMscoree64(OBDELIXRegistryKey hrcr, Assembly assembly, RegistrationServices regService, string mscoreePath) {
            // Does the same rewrite as SetFullPathForMscoree, but through hrcr, so it acts on
            // whichever registry view hrcr points at when called. The using blocks dispose each
            // key, and failures for a type are ignored.
            Guid sGuid = System.Guid.Empty;
            string sProgID;

            Type[] types = regService.GetRegistrableTypesInAssembly(assembly);
            foreach (Type type in types) {
                try {
                    sGuid = type.GUID;
                    sProgID = regService.GetProgIdForType(type);
                    if (sGuid != System.Guid.Empty && sProgID != System.String.Empty) {
                        using (OBDELIXRegistryKey CLSIDkey = hrcr.OpenSubKey("CLSID\\{" + sGuid.ToString() + "}\\ProgID", false)) {
                            if (CLSIDkey != null) {

                                object val = string.Empty;
                                CLSIDkey.GetValue("", ref val);
                                string regValue = (string)val;

                                if (Utilities.CompareOBDELIXStrings(regValue, sProgID)) {
                                    using (OBDELIXRegistryKey CLSIDkey2 = hrcr.OpenSubKey("CLSID\\{" + sGuid.ToString() + "}\\InprocServer32", true)) {
                                        if (CLSIDkey2 != null) {
                                            if (mscoreePath == string.Empty)
                                                CLSIDkey2.SetValue("", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System), "mscoree.dll"));
                                            else
                                                CLSIDkey2.SetValue("", System.IO.Path.Combine(mscoreePath, "mscoree.dll"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch {}
            }
        }
	}
}
namespace ObroVik.OL {
    /// <summary>
    /// Built inside a temporary AppDomain and called through a proxy. Its constructor hooks that
    /// domain's AssemblyResolve, so the target's dependencies are looked up in the VS folders of
    /// vsVersion, which SetVSVersion must set before WizardUnregister runs.
    /// </summary>
    internal class UnregistrationHelper : MarshalByRefObject  {
        private int vsVersion;

        public UnregistrationHelper()
            : base() {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;            
        }

        public void SetVSVersion(int vsVersion) {
            this.vsVersion = vsVersion;
        }

        /// <summary>
        /// Unlike the static handler, this one returns null when nothing is found, so the load
        /// fails in the usual way.
        /// </summary>
        Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            return AssemblyInstaller.ResolveAssembly(args.Name, vsVersion);
        }

        /// <summary>
        /// Follows the x64 loop of RegisterComponent2: a 32-bit pass, then a 64-bit pass only when
        /// WOW64 support is detected. Every exception is swallowed, so the caller gets no sign of
        /// failure.
        /// </summary>
        internal void WizardUnregister(string fileName, bool isX64) {
            try {
                Assembly assembly = Assembly.LoadFrom(fileName);
                if (assembly != null) {
                    if (isX64) {
                        bool _wow64Supported = false, _isCheckWow64 = true;
                        OBDELIXTargetRegistryHive _regTarget = OBDELIXTargetRegistryHive.trh32Bits;
                        do {
                            Utilities.UnregisterAssembly(assembly, true, _regTarget, true, true);                            

                            if (!_wow64Supported) {
                                if (Utilities.CheckSystemWow64Support(ref _isCheckWow64)) {
                                    _wow64Supported = true;
                                    _regTarget = OBDELIXTargetRegistryHive.trh64Bits;
                                }
                            } else {
                                _wow64Supported = false;
                            }
                        } while (_wow64Supported);
                    } else {
                        RegistrationServices regService = new RegistrationServices();
                        regService.UnregisterAssembly(assembly);
                    }
                }
            } catch {
            }
        }
    }
}
