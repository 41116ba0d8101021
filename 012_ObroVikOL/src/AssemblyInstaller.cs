/*
 * Registers and unregisters .NET assemblies for COM use. The internal entry points check their
 * input, then private workers load the assembly and call RegistrationServices to write or remove
 * the COM entries. Depending on flags, they also point each class's InprocServer32 at mscoree.dll,
 * register or unregister a type library, and record an install directory under a per-assembly key
 * beneath HKEY_LOCAL_MACHINE. They can also add an assembly to or remove it from the global
 * assembly cache through GACInstall. Registration errors are sent to
 * OBDELIXExceptionManager.DoError, while unregistration catches and drops errors so that later
 * cleanup steps still run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.OL {
	public class AssemblyInstaller {
		internal static string regADXOLFMProductName = "OBDELIXOlFormsManager";
		/// <summary>
		/// The index argument is not read here, so any value proceeds. The error message gives only
		/// the file name, without its directory.
		/// </summary>
		internal static bool RegisterComponent(
			string index, 
			string assemblyFullName, 
			bool pGAC, 
			bool pCOM,
			bool pMSCoree,
			bool pTypeLib,
			bool pCodeBase, 
			bool pOBDELIX, 
			bool pOBDELIXInstallDir,
			out string exceptionMessage) {
			// Returns false only for a missing file. Errors inside the registration are reported
			// through OBDELIXExceptionManager and still return true.
			exceptionMessage = string.Empty;
			string installDir = Path.GetDirectoryName(assemblyFullName);
			if (!File.Exists(assemblyFullName)) {
				exceptionMessage = "The " + Path.GetFileName(assemblyFullName) + " file is not found. May be you are using the Registration Key of another product.";
				return false;
			}
			RegisterComponent(assemblyFullName, pGAC, pCOM, pMSCoree, pTypeLib, pCodeBase, pOBDELIX, pOBDELIXInstallDir, installDir);
			return true;
		}
		
		
		/// <summary>
		/// Only pCOM gates COM registration, the mscoree rewrite, the install-directory key and the
		/// type library; pGAC works on its own. Assembly.LoadFrom sits outside the try, so a load
		/// failure reaches the caller instead of DoError.
		/// </summary>
		private static void RegisterComponent( 
			string AssemblyFullName, 
			bool pGAC, 
			bool pCOM,
			bool pMSCoree,
			bool pTypeLib,
			bool pCodeBase, 
			bool pOBDELIX, 
			bool pOBDELIXInstallDir,
			string InstallDir) {
			if(AssemblyFullName != null) {
				Assembly asm = null;
				RegistrationServices regService = new RegistrationServices();
				asm = Assembly.LoadFrom(AssemblyFullName);
				try {
					bool success = false;
					if(pCOM) {
						// SetCodeBase writes the file's location as the CodeBase value, so COM can
						// find the assembly outside the global assembly cache.
						if(pCodeBase) {
							success = regService.RegisterAssembly(asm, AssemblyRegistrationFlags.SetCodeBase);
						} else {
							success = regService.RegisterAssembly(asm, AssemblyRegistrationFlags.None);
						}
						// RegisterAssembly returns false when no types are registrable. The throw
						// below jumps to the outer catch, which skips both the type library and
						// GAC steps.
						if(success) {
							if(pMSCoree) SetFullPathForMscoree(asm, regService, string.Empty);
							
							if (pOBDELIX) { 
								RegistryKey reg = null;
								try {
									// All but the last key in this chain open read-only. A missing
									// key makes OpenSubKey return null and the next call throw, so
									// reg ends up null and the InstallDir step is skipped without
									// any report. The last two levels are both named asm.FullName.
									reg = Registry.LocalMachine.CreateSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
										.OpenSubKey(Consts.InsProdKey)
										.OpenSubKey(asm.FullName)
										.OpenSubKey(asm.FullName, true);
								} catch {
									reg = null;
								}
								if (reg != null) {
									if (pOBDELIXInstallDir) {
										string fullpath = Path.GetDirectoryName(AssemblyFullName);
										reg.SetValue("InstallDir", fullpath);
									}
									reg.Close();
								}
							}//if(OBDELIX)
						} else throw new ApplicationException("The assembly " + asm.FullName + " contains no eligible types.");
						if(pTypeLib) {
							TypelibExporter tlbExporter = new TypelibExporter();
							UCOMITypeLib typeLib = tlbExporter.ExportAssembly(asm);
							// The library is registered at the path that TypelibExporter reports
							// as TLBName. A null export skips registration.
							if(typeLib != null) Win32.RegisterTypeLib(typeLib, tlbExporter.TLBName, Path.GetDirectoryName(tlbExporter.TLBName));
						}

					}
					// The full-name check avoids adding the assembly to the cache twice. The inner
					// catch reports a different context string, so a cache failure can be told
					// apart from a registration failure.
					if(pGAC && !GACInstall.IsInstalled(asm.FullName)) {
						try {
							GACInstall.AddAssemblyToCache(AssemblyFullName, AssemblyFullName);
						}
						catch(Exception ex) {
							OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.InstallComponent");
						}
					}
				} catch(Exception ex) {
					OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.RegisterComponent");
				}
			}
		}
		#region UnRegisterComponent
		internal static void UnRegisterComponent(string index, string assemblyFullName) {
			
			// Only these four index strings lead to unregistration; anything else just shows a
			// message box.
			switch(index) {
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnRegisterComponent(assemblyFullName);
					break;
				default:
					MessageBox.Show("UnRegisterComponent: Unknown index - " + index);
					break;
			}
		}

		private static void UnRegisterComponent(string AssemblyFullName) {
			if(AssemblyFullName != null) {
				RegistryKey reg = null;
				bool lastDel = false;
				Assembly asm = null;
				// The assembly is loaded from a byte array into a temporary domain, and that
				// domain is unloaded at the end. If the file is missing, asm stays null, and every
				// later step that reads asm throws inside its own catch, so nothing is removed.
				AppDomain newDomain = AppDomain.CreateDomain("TempAssembliesDomain1", null);
				FileStream stream = null;
				Byte[] file;
				if(File.Exists(AssemblyFullName)) {
					stream = File.OpenRead(AssemblyFullName);
					file = new Byte[stream.Length];
					stream.Read(file, 0, Convert.ToInt32(stream.Length));
					asm = newDomain.Load(file);
					stream.Close();
				}
				// The steps run in order: delete the nested subkey, check whether the per-assembly
				// key is now empty, then delete that key with throwOnMissingSubKey false.
				try {
					try {
						reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
							.OpenSubKey(Consts.InsProdKey)
							.OpenSubKey(asm.FullName, true);
						if(reg != null) reg.DeleteSubKey(asm.FullName);
					} finally {
						if (reg != null) reg.Close();
						reg = null;
					}
					try {
						reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
							.OpenSubKey(Consts.InsProdKey)
							.OpenSubKey(asm.FullName, false);
						if(reg != null && reg.GetSubKeyNames().Length == 0) lastDel = true;
					} finally {
						if(reg != null) reg.Close();
						reg = null;
					}
					if(lastDel) {
						try {
							reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
								.OpenSubKey(Consts.InsProdKey, true);
							if(reg != null) reg.DeleteSubKey(asm.FullName, false);
						} finally {
							if(reg != null) reg.Close();
						}
					}
				} catch { }
				RegistrationServices regService = new RegistrationServices();
				try {
					regService.UnregisterAssembly(asm);
				} catch {}
				// counter stays 0 if the lookup fails. With counter 1, the type library is
				// unregistered and the cache entry removed. With 0, only the type library is
				// unregistered. With 2, only the cache entry is removed.
				int counter = 0;
				try {
					counter = GACInstall.GetReferenceCount(asm.FullName);
				} catch {}
				if(counter - 1 <= 0) {
					try {
						Guid tlbGuid = Marshal.GetTypeLibGuidForAssembly(asm);
						try {
							// The type library version comes from the assembly's major and minor
							// version, with locale 0.
							Win32.UnRegisterTypeLib(ref tlbGuid, (ushort)asm.GetName().Version.Major, 
								(ushort)asm.GetName().Version.Minor, 0, SYSKIND.SYS_WIN32);
						} catch {}
					} catch {}
				}
				if(counter > 0) {
					try {
						GACInstall.RemoveAssemblyFromCache(asm.FullName, AssemblyFullName);
					} catch {}
				}
				AppDomain.Unload(newDomain);
			}
		}
		#endregion
		
		#region RegisterAssemblY
		/// <summary>
		/// RegisterAssembly is called without a type library and with an empty install path, so
		/// this entry point never writes InstallDir.
		/// </summary>
		internal static void RegisterAssembly(string index, string assemblyFullName) {
			switch(index) {
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					RegisterAssembly(assemblyFullName, false, "");
					break;
				default:
					MessageBox.Show("RegisterAssembly: Unknown index - " + index);
					break;
			}
		}

		private static void RegisterAssembly(string FullAssemblyName, Boolean WithTypeLib, string installPath) {
			if(FullAssemblyName != null) {
				Assembly asm = null;
				RegistrationServices regService = new RegistrationServices();
				asm = Assembly.LoadFrom(FullAssemblyName);
				try {
					// This always uses SetCodeBase and always rewrites the InprocServer32 path to
					// mscoree.dll.
					if (regService.RegisterAssembly(asm, AssemblyRegistrationFlags.SetCodeBase)) {
						SetFullPathForMscoree(asm, regService, string.Empty);
						// Unlike in RegisterComponent, this chain has no try of its own, so a
						// missing key throws to the outer catch and is reported through DoError.
						// The last key opens read-only.
						RegistryKey reg = Registry.LocalMachine.CreateSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
							.OpenSubKey(Consts.InsProdKey)
							.OpenSubKey(asm.FullName)
							.OpenSubKey(asm.FullName);
						if(reg != null) {
							if(installPath != "") reg.SetValue("InstallDir", installPath);
							reg.Close();
						}
					} else throw new ApplicationException("The assembly " + asm.FullName + " contains no eligible types.");
					if(WithTypeLib) {
						TypelibExporter tlbExporter = new TypelibExporter();
						UCOMITypeLib typeLib = tlbExporter.ExportAssembly(asm);
						if(typeLib != null) Win32.RegisterTypeLib(typeLib, tlbExporter.TLBName, Path.GetDirectoryName(tlbExporter.TLBName));
					}
				} catch(Exception ex) {
					OBDELIXExceptionManager.DoError(ex, null, "AssemblyInstaller.RegisterAssembly");
				}
			}
		}
		#endregion

		#region UnRegisterAssembly
		internal static void UnRegisterAssembly(string index, string assemblyFullName) {
			
			switch(index) {
				case "2003":
				case "2005":
				case "2008":
				case "2010":
					UnRegisterAssembly(assemblyFullName);
					break;
				default:
					MessageBox.Show("UnRegisterAssembly: Unknown index - " + index);
					break;
			}
		}
		
		/// <summary>
		/// Returns quietly when the file is missing. It removes the COM registration first, then
		/// runs the same three registry steps as UnRegisterComponent, and leaves the type library
		/// and the cache untouched.
		/// </summary>
		private static void UnRegisterAssembly(string AssemblyFullName) {
			if(AssemblyFullName != null) {
				if (!File.Exists(AssemblyFullName)) return;
				RegistryKey reg = null;
				bool lastDel = false;
				Assembly asm = null;
				asm = Assembly.LoadFrom(AssemblyFullName);
				try {
					RegistrationServices regService = new RegistrationServices();
					try {
						regService.UnregisterAssembly(asm);
					} catch {}
					try {
						reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
							.OpenSubKey(Consts.InsProdKey)
							.OpenSubKey(asm.FullName, true);
						if(reg != null) reg.DeleteSubKey(asm.FullName);
					} finally {
						if (reg != null) reg.Close();
						reg = null;
					}
					try {
						reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
							.OpenSubKey(Consts.InsProdKey)
							.OpenSubKey(asm.FullName, false);
						if(reg != null && reg.GetSubKeyNames().Length == 0) lastDel = true;
					} finally {
						if(reg != null) reg.Close();
						reg = null;
					}
					if(lastDel) {
						try {
							reg = Registry.LocalMachine.OpenSubKey(Consts.SWKey).OpenSubKey(Consts.CompanyName)
								.OpenSubKey(Consts.InsProdKey, true);
							if(reg != null) reg.DeleteSubKey(asm.FullName, false);
						} finally {
							if(reg != null) reg.Close();
						}
					}
				} catch {}
			}
		}
		#endregion
		/// <summary>
		/// For each registrable type that has both a CLSID and a ProgID, the code confirms that the
		/// ProgID registered under HKEY_CLASSES_ROOT matches before rewriting the InprocServer32
		/// default value. An empty mscoreePath selects the system folder.
		/// </summary>
		internal static void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath) {
			Guid clsid = System.Guid.Empty;
			string progID, lclProgID;
			RegistryKey reg = null;
			Type[] types = regService.GetRegistrableTypesInAssembly(assembly);
			foreach(Type type in types) {
				// The try sits inside the loop, so a failure on one type closes any open key and
				// moves on to the next type.
				try {
					clsid = type.GUID;
					progID = regService.GetProgIdForType(type);
					if(clsid != System.Guid.Empty && progID != string.Empty) {
						//проверяем соответствие ProgID и CLSID в HKEY_CLASSES_ROOT\CLSID\{%CLSID%}\ProgID
						reg = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + clsid.ToString() + "}\\ProgID", false);
						if(reg != null) {
							lclProgID = (string)reg.GetValue("", string.Empty);
							reg.Close();
							if (Globals.CompareOBDELIXStrings(lclProgID,progID)) {
								//если совпадает - в секции HKEY_CLASSES_ROOT\CLSID\{%CLSID%}\InprocServer32 значение по умолчанию ставим				C:\Windows\System32\mscoree.dll
								reg = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + clsid.ToString() + "}\\InprocServer32", true);
								if(reg != null) {
									if(mscoreePath == string.Empty) reg.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
									else reg.SetValue("", Path.Combine(mscoreePath, "mscoree.dll"));
									reg.Close();
								}
							}
						}
					}
				} catch { if(reg != null) reg.Close();}
			}
		}
	}
}
