/*
 * Registers or unregisters the Office add-in pieces found in a built assembly by writing and
 * removing Windows registry entries. RegisterPrimaryOutput loads the assembly from its bytes and
 * scans every public class. Based on the full name of each class's direct base type, it creates
 * the class and hands it to the add-in, smart tag action, smart tag recognizer or XLL routine,
 * then disposes it. Those routines read the module's settings through late-bound reflection and
 * touch keys under HKCU and, for all-user add-ins, HKLM. GetPublicToken reuses the same loading to
 * report the assembly's public key token and, optionally, its XLL module class. Failures come back
 * as returned exceptions that carry only the message.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Policy;
using Microsoft.Win32;
using ObroVik.Design;
using ObroVik.MSO;
using System.Security.Cryptography;
using System.Collections;

namespace ObroVik.Design
{
	/// <summary>
	/// Derives from MarshalByRefObject, so an instance created in another AppDomain is reached
	/// through a proxy, and its methods, with the assemblies they load, run in that domain.
	/// </summary>
	internal class OBDELIXPrimaryOutputMSO: MarshalByRefObject
	{
		public OBDELIXPrimaryOutputMSO()
		{
		}

		/// <summary>
		/// Adapts a native window handle passed as an int to the IWin32Window interface that
		/// WinForms dialogs take as an owner.
		/// </summary>
		private class MainWindow : IWin32Window
		{
			private int handle;
			public MainWindow(int handle)
			{
				this.handle = handle;
			}

			public IntPtr Handle
			{
				get
				{
					return new IntPtr(handle);
				}
			}
		}
		#region Methods

		/// <summary>
		/// Replaces the stored owner window; the runner calls it through the proxy before the
		/// registration or token work.
		/// </summary>
		public void SetHandle(int handle)
		{
			mainWindow = new MainWindow(handle);
		}

		/// <summary>
		/// Allocates a buffer sized from the stream length and reads the file into it;
		/// FileShare.ReadWrite lets the open succeed while another process still has the file open
		/// for writing, and the finally closes the stream even when reading throws.
		/// </summary>
		private byte[] LoadFile(string filename)
		{
			FileStream fs = null;
			byte[] Buffer = null;
			try
			{
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				Buffer = new byte[(int)fs.Length];
				fs.Read(Buffer, 0, Buffer.Length);
			} 
			finally 
			{
				if (fs != null)
					fs.Close();
			}
			return Buffer;
		}


		/// <summary>
		/// Loads the assembly from the byte array rather than from the path, so the loader keeps no
		/// handle on the file once LoadFile has closed it.
		/// </summary>
		private Assembly LoadFrom(string assemblyfile)
		{
			byte[] fileContents = LoadFile(assemblyfile);
			return Assembly.Load(fileContents);
		}

		private string GetErrorNumber(int number)
		{
			return " Error code is " + number + ".";
		}

		/// <summary>
		/// The dialog title starts with the full type name of the sender, so a null sender throws
		/// before anything is shown.
		/// </summary>
		public void ShowErrorDialog(object sender, System.Exception e)
		{
			string message = "Error occured in the code of ObroVik .NET (MS Office) library. See 'Details' section to get more detailed information about the error.";
			OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the add-in has fired an exception. ", sender.GetType().FullName)
				, message, e, MessageBoxButtons.OK, MessageBoxIcon.Hand, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// Returns null when everything succeeded, otherwise a new exception holding the message of
		/// the last failure. A failure on one type is recorded and the scan moves on to the next
		/// type, while a failure loading or enumerating the assembly ends the scan.
		/// </summary>
		public System.Exception RegisterPrimaryOutput(string primaryOutput, int opMode, string kind, string configurationName, string projectFolder, AppDomain domain, string manifestAssemblyName)
		{
			Assembly assembly = null;
			System.Exception result = null;
			try
			{
				try
				{
					assembly = LoadFrom(primaryOutput);
					if (assembly != null)
					{
						object module = null;
						foreach (System.Reflection.Module lModule in assembly.GetModules())
						{
							foreach (System.Type classObj in lModule.GetTypes())
							{
								// Only public classes are considered, and the base-type tests
								// below look at the direct base only, so a class deriving through
								// an intermediate class of its own is not matched.
								if (classObj.IsPublic && classObj.IsClass)
								{
									try
									{
										if (Globals.CompareOBDELIXStrings(classObj.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule"))
										{
											module = Activator.CreateInstance(classObj);
											if (module != null)
												this.PerformAddinRegistration(module, opMode);
										}
										else if (Globals.CompareOBDELIXStrings(classObj.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule"))
										{
									
										}
										else if (Globals.CompareOBDELIXStrings(classObj.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl"))
										{
											module = Activator.CreateInstance(classObj);
											if (module != null)
												this.PerformSmartTagActionRegistration(module, classObj, opMode);
										}
										else if (Globals.CompareOBDELIXStrings(classObj.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl"))
										{
											module = Activator.CreateInstance(classObj);
											if (module != null)
												this.PerformSmartTagRecognizerRegistration(module, classObj, opMode);
										}
										else if (Globals.CompareOBDELIXStrings(classObj.BaseType.FullName, "ObroVik.MSO.ADXXLLModule"))
										{
											module = Activator.CreateInstance(classObj);
											if (module != null)
												this.PerformXLLAddinRegistration(module, opMode, primaryOutput, manifestAssemblyName);
										}
									}
									catch (System.Exception e)
									{
										result = new System.Exception((string) e.Message);
									}
									finally
									{
										if (module != null)
										{
											// Each created module is disposed by a late-bound
											// Dispose call whether its registration threw or not,
											// and module is reset so the next type starts from
											// null.
											module.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, module, null);
											module = null;
										}
									}
								} 
							}	
						}
					}
				} 
				catch (System.Exception e)
				{
					result = new System.Exception((string) e.Message);
				}
			} 
			finally 
			{
				assembly = null;
			}
			return result;
		}
		
		/// <summary>
		/// Acts on every COM-registrable type in the assembly whose GUID is set and whose ProgID is
		/// not empty. It checks that the default value of CLSID\{guid}\ProgID under
		/// HKEY_CLASSES_ROOT equals that ProgID, and only then points the default value of the
		/// InprocServer32 subkey at mscoree.dll. An empty mscoreePath uses the system folder; a
		/// folder F gives F\mscoree.dll. Any failure for one type is swallowed and the next type is
		/// tried.
		/// </summary>
		private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			Guid guid = Guid.Empty;
			string progID;
			string classPath;
			Type[] types = regService.GetRegistrableTypesInAssembly(assembly);
			foreach (Type t in types)
			{
				try
				{
					guid = t.GUID;
					progID = regService.GetProgIdForType(t);
					if (guid != Guid.Empty && progID != string.Empty)
					{
						using (var ProgIDKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\ProgID", false))
						{
							if (ProgIDKey.CurrentKey != null)
							{
								classPath = (string) ProgIDKey.CurrentKey.GetValue("", string.Empty);
								// The ProgID check limits the update to classes whose registration
								// already names this type's ProgID.
								if (Globals.CompareOBDELIXStrings(classPath, progID))
								{
									using (var ClassKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\InprocServer32", true))
									{
										if (ClassKey.CurrentKey != null)
										{
											if (mscoreePath == string.Empty)
												ClassKey.CurrentKey.SetValue("", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
											else
												ClassKey.CurrentKey.SetValue("", System.IO.Path.Combine(mscoreePath, "mscoree.dll"));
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

		/// <summary>
		/// Position of the enum member among its public static fields, i.e. declaration order, used
		/// as the index into Consts.obdelixOfficeAppKeys. A value with no named member gives -1.
		/// </summary>
		private int IndexOfApp(OBDELIXOfficeHostApp host)
		{
			return Array.IndexOf(
				host.GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField),
				host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField));
		}

		private string GetRegKey(OBDELIXOfficeHostApp host, string pID)
		{
			int index = IndexOfApp(host);
			// Hosts 128 and 256 keep their keys directly under Software\Microsoft. Example: a host
			// at index 3 with ProgID "My.Addin" gives
			// Software\Microsoft\Office\{obdelixOfficeAppKeys[3]}\AddIns\My.Addin.
			if ((int) host == 128 || (int) host == 256)
				return string.Format(@"Software\Microsoft\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[index], pID);
			else
				return string.Format(@"Software\Microsoft\Office\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[index], pID);
		}

		/// <summary>
		/// Reads GetProgID, AddinName, RegisterForAllUsers, SupportedApps, Description and
		/// LoadBehavior from the module through reflection. It first removes the add-in key for
		/// every installed host, supported or not, from HKCU and, when registering for all users,
		/// from HKLM. Register then writes fresh keys only for supported installed hosts, and
		/// UnRegister calls the module's UninstallControls. Returns true, or throws
		/// SpeacialWarningException for an empty ProgID or zero SupportedApps.
		/// </summary>
		private bool PerformAddinRegistration(object addin, int opMode)
		{
			bool result = false;
			string progID = Convert.ToString(addin.GetType().InvokeMember("GetProgID", BindingFlags.InvokeMethod, null, addin, null));
			string addinName = Convert.ToString(addin.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, addin, null));
			if (progID != string.Empty)
			{
				bool forAllUsers = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers", BindingFlags.GetProperty, null, addin, null));
				int supportedApps = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
				if (supportedApps == 0)
				{
					throw new SpeacialWarningException("The SupportedApps property can't be empty. The '" + addinName + "' add-in will not be registered/unregistered.");
				}
				// The host enum is treated as bit flags: i runs 1, 2, 4, 8 and so on up to
				// ohaPublisher, one single-bit host per step.
				for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i *= 2)
				{
					if (Globals.IsHostAppInstalled((OBDELIXOfficeHostApp) i))
					{
						// remove add-in from the registry
						try
						{
							using (var AddInKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, progID), false))
							{
								if (AddInKey.CurrentKey != null)
								{
									// The subkey opened only to test that it exists is closed
									// before its tree is deleted through the parent AddIns key,
									// which is opened writable.
									AddInKey.CurrentKey.Close();
									using (var AddInsKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
									{
										if (AddInsKey.CurrentKey != null)
											AddInsKey.CurrentKey.DeleteSubKeyTree(progID);
									}
								}
							}
						}
						catch{}
						if (forAllUsers)
						{
							try
							{
								using (var AddInKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, progID), false))
								{
									if (AddInKey.CurrentKey != null)
									{
										AddInKey.CurrentKey.Close();
										using (var AddInsKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
										{
											if (AddInsKey.CurrentKey != null)
												AddInsKey.CurrentKey.DeleteSubKeyTree(progID);
										}
									}
								}
							}
							catch{}
						}
					}
				}

				// An opMode other than Register and UnRegister leaves the registry cleaned and
				// still returns true.
				switch (opMode)
				{
					case (int) OBDELIXMode.Register:
						string description = Convert.ToString(addin.GetType().InvokeMember("Description", BindingFlags.GetProperty, null, addin, null));
						int loadBehavior = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior", BindingFlags.GetProperty, null, addin, null));
						for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i *= 2)
						{
							// Example: SupportedApps 5 has bits 1 and 4 set, so only those two
							// hosts are written, and each only if it is installed.
							if (((supportedApps & i) == i) && Globals.IsHostAppInstalled((OBDELIXOfficeHostApp) i))
							{
								try
								{
									using (var AddInKey = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey((OBDELIXOfficeHostApp)i, progID)))
									{
										if (AddInKey.CurrentKey != null)
										{
											// An empty AddinName falls back to the module's class
											// name.
											AddInKey.CurrentKey.SetValue("FriendlyName", addinName != string.Empty ? addinName : addin.GetType().Name);
											AddInKey.CurrentKey.SetValue("Description", description);
											AddInKey.CurrentKey.SetValue("CommandLineSafe", 0);
											// Only the per-user key gets OBDELIXStartMode; the
											// machine-wide key below has no such value.
											AddInKey.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
											AddInKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
										}
									}
								}
								catch{}
								if (forAllUsers)
								{
									try
									{
										using (var AddInKey = OBDELIXRegistry.LocalMachine.CreateKey(GetRegKey((OBDELIXOfficeHostApp) i, progID)))
										{
											if (AddInKey.CurrentKey != null)
											{
												AddInKey.CurrentKey.SetValue("FriendlyName", addinName != string.Empty ? addinName : addin.GetType().Name);
												AddInKey.CurrentKey.SetValue("Description", description);
												AddInKey.CurrentKey.SetValue("CommandLineSafe", 0);
												AddInKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
											}
										}
									}
									catch{}
								}
							}
						}
						break;
					case (int) OBDELIXMode.UnRegister:
						addin.GetType().InvokeMember("UninstallControls", BindingFlags.InvokeMethod, null, addin, null);
						break;
				}
				result = true;
			}
			else
			{
				throw new SpeacialWarningException("The '" + addinName + "' add-in doesn't have the ProgID.");
			}
			return result;
		}

		/// <summary>
		/// Always deletes the action's per-user key first, named by its GUID in braces.
		/// DeleteSubKey with false does not throw when the key is absent, and since registry key
		/// names ignore case, this also removes an upper-case key written earlier. Register
		/// recreates the key only when the module's UseShim is false or there is no SmartTagModule.
		/// Returns false when a registry step throws, otherwise true.
		/// </summary>
		private bool PerformSmartTagActionRegistration(object actionObj, Type actionType, int opMode)
		{
			bool result = true;
			// unregister
			try
			{
				using (var smartTagActionsKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true))
				{
					if (smartTagActionsKey.CurrentKey != null)
						smartTagActionsKey.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
				}
			}
			catch
			{
				return false;
			}

			switch (opMode)
			{
				case (int) OBDELIXMode.Register:
				{
					bool useShim = false;
					object objModule = actionObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, actionObj, null);
					if (objModule != null)
						useShim = Convert.ToBoolean(objModule.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, objModule, null));

					if (!useShim)
					{
						try
						{
							using (var smartTagActionKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions" + @"\" +
								Globals.ToUpperOBDELIXString(actionType.GUID.ToString("B"))))
							{
							}
						}
						catch
						{
							return false;
						}
					}
					break;
				}
				case (int) OBDELIXMode.UnRegister:
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Follows the same steps as the action routine, applied to the Recognizers key with the
		/// recognizer type's GUID.
		/// </summary>
		private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, int opMode)
		{
			bool result = true;
			// unregister
			try
			{
				using (var smartTagRecognizersKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true))
				{
					if (smartTagRecognizersKey.CurrentKey != null)
						smartTagRecognizersKey.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false);
				}
			}
			catch
			{
				return false;
			}

			switch (opMode)
			{
				case (int) OBDELIXMode.Register:
				{
					bool useShim = false;
					object objModule = recognizerObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, recognizerObj, null);
					if (objModule != null)
						useShim = Convert.ToBoolean(objModule.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, objModule, null));

					if (!useShim)
					{
						try
						{
							// The key is created empty; its presence under the upper-cased braced
							// GUID is the whole registration.
							using (var smartTagRecognizerKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers" + @"\" +
								Globals.ToUpperOBDELIXString(recognizerType.GUID.ToString("B"))))
							{
							}
						}
						catch
						{
							return false;
						}
					}
					break;
				}
				case (int) OBDELIXMode.UnRegister:
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Appends the public key token to publicToken as two lower-case hex digits per byte, so
		/// the caller's starting value stays as a prefix; for example, bytes 0x0A and 0xB7 add 0a
		/// and b7. With searchForXll set, xllClass gets the full name of the first exported class
		/// whose direct base type name contains ADXXLLModule, and is left unchanged if none does.
		/// Returns null on success or a new exception carrying the failure's message.
		/// </summary>
		public System.Exception GetPublicToken(string assemblyfile, bool searchForXll, ref string publicToken, ref string xllClass)
		{
			System.Exception exc = null;
			Assembly assembly = null;
			try
			{
				try
				{
					assembly = LoadFrom(assemblyfile);
					if (assembly != null)
					{
						byte[] token = assembly.GetName().GetPublicKeyToken();
						for (int i = 0; i < token.Length; i++)
						{
							// ToString("x") drops the leading zero for bytes up to 15, so it is
							// added here to keep two digits per byte.
							if (token[i] > 15)
								publicToken += token[i].ToString("x");
							else
								publicToken +=  "0" + token[i].ToString("x");
						}
						if (searchForXll)
						{
							foreach (Type type in assembly.GetExportedTypes())
							{
								if (type.IsClass && type.BaseType != null)
								{
									string clsName = type.BaseType.Name;
									if (Globals.IndexOfOBDELIXString(clsName, "ADXXLLModule") >= 0)
									{
										xllClass = type.FullName;
										break;
									}
								}
							}
						}
					}
				}
				catch (System.Exception e)
				{
					exc = new System.Exception((string) e.Message);
				}
			} 
			finally 
			{
				assembly = null;
			}
			return exc;
		}
		
		/// <summary>
		/// Works through each installed Excel version, where 16 gives
		/// Software\Microsoft\Office\16.0\Excel\Options, registering adxloader.&lt;output
		/// name&gt;.dll from the primary output's folder. With autoLoad it adds an OPEN value of
		/// the form /R "path"; otherwise it adds the path as a value name under Add-in Manager with
		/// empty data. Any exception ends the work silently.
		/// </summary>
		private void RegisterXLL(string primaryOutput, bool autoLoad)
		{
			try
			{
				string primaryOutputFolder = Path.GetDirectoryName(primaryOutput);
				string outputFileName = Path.GetFileNameWithoutExtension(primaryOutput);
				int version;
				ArrayList officeVersions = Globals.GetInstalledExcelVersions();

				for (int i = 0; i < officeVersions.Count; i++)
				{
					version = (int)officeVersions[i];
					if (autoLoad)
					{
						using (var kOptions = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\" + version + ".0\\Excel\\Options", true))
						{	
							if (kOptions.CurrentKey != null)
							{						
								string[] openValueNames = kOptions.CurrentKey.GetValueNames();
								Array.Sort(openValueNames);
								// After the loop, indexOf marks the last name in sorted order that
								// starts with OPEN, and the new name follows it. None gives OPEN,
								// a last name of OPEN gives OPEN1, and OPEN3 gives OPEN4 by
								// stripping the four letters and adding one.
								int indexOf = -1; 
								for (int a = 0; a < openValueNames.Length; a++)
								{
									if (Globals.IndexOfOBDELIXString(openValueNames[a], @"OPEN") == 0)
										indexOf = a;
								}
								// add a new key
								if (indexOf == -1)
									kOptions.CurrentKey.SetValue("OPEN", @"/R """ + Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll") + @"""");
								else if (Globals.CompareOBDELIXStrings(openValueNames[indexOf], "OPEN"))
									kOptions.CurrentKey.SetValue(@"OPEN1", @"/R """ + Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll") + @"""");
								else
								{
									string numStr = openValueNames[indexOf].Remove(0, 4);
									int num = Convert.ToInt32(numStr);
									kOptions.CurrentKey.SetValue(@"OPEN" + (num + 1).ToString(), @"/R """ + Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll") + @"""");
								}
							}
						}
					}
					else
					{
						using (var kAddInManager = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\" + version + ".0\\Excel\\Add-in Manager", true))
							if (kAddInManager.CurrentKey != null)
								kAddInManager.CurrentKey.SetValue(Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll"), string.Empty);
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Removes this loader from every installed Excel version's Options and Add-in Manager
		/// keys. The loader name comes from manifestAssemblyName, or from the primary output's file
		/// name when that is empty. Any exception ends the work silently.
		/// </summary>
		private void UnregisterXLL(string primaryOutput, string manifestAssemblyName)
		{
			try
			{
				string primaryOutputFolder = Path.GetDirectoryName(primaryOutput);
				string outputFileName = manifestAssemblyName;
				if (outputFileName == string.Empty)
				{
					outputFileName = Path.GetFileNameWithoutExtension(primaryOutput);
				}
				int version;
				ArrayList officeVersions = Globals.GetInstalledExcelVersions();

				for (int i = 0; i < officeVersions.Count; i++)
				{
					version = (int)officeVersions[i];
					using (var kOptions = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\" + version + ".0\\Excel\\Options", true))
					{
						if (kOptions.CurrentKey != null)
						{						
							// Every OPEN value is deleted. Those whose data holds the loader path
							// at a position after the start, as in the /R "path" form RegisterXLL
							// writes, are dropped; the rest are saved in sorted-name order and
							// written back as OPEN, OPEN1, OPEN2 and so on. Example: OPEN (other),
							// OPEN1 (this loader) and OPEN2 (other) end as OPEN and OPEN1, closing
							// the gap.
							string[] valueNames = kOptions.CurrentKey.GetValueNames();
							ArrayList openValueNames = new ArrayList();
							Array.Sort(valueNames);
							for (int j = 0; j < valueNames.Length; j++)
							{
								if (Globals.IndexOfOBDELIXString(valueNames[j], @"OPEN") == 0)
								{
									if (Globals.IndexOfOBDELIXString(kOptions.CurrentKey.GetValue(valueNames[j]).ToString(), 
										Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll")) > 0)
									{
										kOptions.CurrentKey.DeleteValue(valueNames[j]);
									}
									else
									{
										openValueNames.Add(kOptions.CurrentKey.GetValue(valueNames[j]).ToString());
										kOptions.CurrentKey.DeleteValue(valueNames[j]);
									}
								}
							}
							if (openValueNames.Count > 0)
							{
								string valueName;
								for (int j = 0 ; j < openValueNames.Count; j++)
								{
									if (j == 0)
										valueName = @"OPEN";
									else
										valueName = @"OPEN" + j;
									kOptions.CurrentKey.SetValue(valueName, openValueNames[j].ToString());
								}
							}
						}
					}
					using (var kAddInManager = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\" + version + ".0\\Excel\\Add-in Manager", true))
						if (kAddInManager.CurrentKey != null)
						{
							string [] addinValueNames = kAddInManager.CurrentKey.GetValueNames();
							Array.Sort(addinValueNames);
							for (int j = 0; j < addinValueNames.Length; j++)
							{
								// Add-in Manager entries are value names equal to the loader path,
								// matching what RegisterXLL writes when autoLoad is off.
								if ( Globals.CompareOBDELIXStrings(addinValueNames[j], Path.Combine(primaryOutputFolder, "adxloader." + outputFileName + ".dll")) )
									kAddInManager.CurrentKey.DeleteValue(addinValueNames[j]);
							}

						}
				}
			}
			catch {}
		} 
			
		
		/// <summary>
		/// Register clears any earlier entries for this loader before adding them again, so
		/// repeated registration does not stack OPEN values. UnRegister first runs the module's
		/// non-public UninstallXLL, looked up on its direct base type, then removes the entries.
		/// Any other opMode returns false.
		/// </summary>
		private bool PerformXLLAddinRegistration(object addin, int opMode, string primaryOutput, string manifestAssemblyName)
		{
			bool result = false;
			switch (opMode)
			{
				case (int) OBDELIXMode.Register:		
					bool autoLoad = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup", BindingFlags.GetProperty, null, addin, null));
					this.UnregisterXLL(primaryOutput, manifestAssemblyName);
					this.RegisterXLL(primaryOutput, autoLoad);
					result = true;				
					break;
				case (int) OBDELIXMode.UnRegister:
					addin.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic, null, addin, null);
					this.UnregisterXLL(primaryOutput, manifestAssemblyName);
					result = true;
					break;
			}
			return result;
		}

		#endregion

		#region Fields
		/// <summary>
		/// Owner window wrapper set by SetHandle.
		/// </summary>
		private MainWindow mainWindow;
		#endregion

	}


	/// <summary>
	/// Raised for add-in settings that block registration; RegisterPrimaryOutput turns it into a
	/// plain exception with the same message.
	/// </summary>
	internal class SpeacialWarningException: System.Exception
	{
		public SpeacialWarningException() : base() {}
		public SpeacialWarningException(string message): base(message) {}
	}
}
