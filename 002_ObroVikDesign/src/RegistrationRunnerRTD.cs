/*
 * Registers or unregisters the components found in a built assembly, and reads an assembly's
 * public key token, doing the work inside a temporary AppDomain that is unloaded afterwards.
 * RegistrationRunnerRTD creates the domain, instantiates OBDELIXPrimaryOutputRTD there and calls
 * it through the resulting proxy. The worker reports failure by returning an Exception, which the
 * runner then throws on the caller's side. Inside the worker, the target assembly is loaded from a
 * byte array, its public classes are matched by direct base type name, and each match is created,
 * registered through reflection and disposed. Registration state lives in the registry: Office
 * AddIns keys, Smart Tag Actions and Recognizers keys, and Excel's per-version Options OPEN values
 * and Add-in Manager values.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Security.Policy;
using ObroVik.MSO;

namespace ObroVik.Design
{
    /// <summary>
    /// Static entry points that run OBDELIXPrimaryOutputRTD inside a fresh AppDomain; both methods
    /// follow the same create, call, rethrow and unload sequence.
    /// </summary>
    internal class RegistrationRunnerRTD
	{
        /// <summary>
        /// Registers or unregisters everything in assemblyfile according to opMode. The path is
        /// made absolute before it crosses into the new domain, and handle is forwarded to the
        /// worker. Any exception the worker returns is thrown here, and the finally block still
        /// unloads the domain when that happens.
        /// </summary>
        public static void Execute(string assemblyfile, OBDELIXMode opMode, string kind, string configurationName, string projectFolder, int handle, string manifestAssemblyName)
		{
            Evidence evidence = null;
			AppDomain appDomain = null;
            // A new GUID per call gives each temporary domain a distinct name across repeated
            // runs.
            String friendlyName = "OBDELIXReg: " + System.Guid.NewGuid();
			String fullPath = Path.GetFullPath(assemblyfile);
			OBDELIXPrimaryOutputRTD subProject = null;
			AppDomain currentDomain=null;
			
			try
			{
				currentDomain = AppDomain.CurrentDomain;
				// While the call runs, every failed assembly lookup in this domain is answered
				// with this assembly. This lets the OBDELIXPrimaryOutputRTD proxy type resolve on the
				// way back. The finally block detaches the handler.
				currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
				// No AppDomainSetup is passed here, unlike GetPublicToken, which points the new
				// domain's ApplicationBase at the target assembly's folder.
				appDomain = System.AppDomain.CreateDomain(friendlyName, evidence);
				if (appDomain == null)
				{
					throw new ApplicationException("Unable to create an instance of the AppDomain class.");
				}
                // The worker type is created in the new domain from this assembly's own file.
                // Because it derives from MarshalByRefObject, the returned object is a proxy, so
                // every call below runs in the other domain.
                subProject = appDomain.CreateInstanceFromAndUnwrap(
                    Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputRTD)).Location,
                    typeof(OBDELIXPrimaryOutputRTD).FullName) as OBDELIXPrimaryOutputRTD;
				if (subProject!=null)
				{
					// Passes the caller's window handle across as an int; the worker wraps it in
					// MainWindow.
					subProject.SetHandle(handle);
                    // Failures come back as a return value rather than as a thrown exception, and
                    // the worker copies only the message into a new Exception.
                    Exception eDesignTime = subProject.RegisterPrimaryOutput(fullPath, (int)opMode, kind, configurationName, projectFolder, appDomain, manifestAssemblyName);
                    if (eDesignTime != null)
                    {
                        throw eDesignTime;
                    }
				}
				else
				{
					throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutputRTD class.");
				}
			}
			finally 
			{
                // Unsubscribes with a new delegate instance; this removes the earlier subscription
                // because delegates for the same static method compare equal.
                if (currentDomain != null)
                {
                    currentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }
                if (appDomain != null)
				{
					// Unloading discards the domain together with the target assembly and any
					// objects the worker created there.
					AppDomain.Unload(appDomain);
				}
			}
		}

        /// <summary>
        /// Returns the target's public key token as hex through publicToken. When searchForXll is
        /// true, it also returns through xllClass the full name of the first exported class whose
        /// base type name contains ADXXLLModule. Both are ref values that the worker appends to or
        /// overwrites across the domain boundary.
        /// </summary>
        public static void GetPublicToken(string assemblyfile, int handle, bool searchForXll, ref string publicToken, ref string xllClass)
        {
            Evidence evidence = null;
            AppDomain appDomain = null;
            String friendlyName = "OBDELIXPublicToken: " + System.Guid.NewGuid();
            String fullPath = Path.GetFullPath(assemblyfile);
            OBDELIXPrimaryOutputRTD subProject = null;
            AppDomain currentDomain = null;

            try
            {
                // ApplicationBase is the target assembly's folder and shadow copying is off, so
                // assemblies the target depends on are probed from its own directory while the
                // token is read.
                AppDomainSetup info = new AppDomainSetup();
                info.ShadowCopyFiles = "false";
                info.ApplicationBase = Path.GetDirectoryName(assemblyfile);
                currentDomain = AppDomain.CurrentDomain;
                currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
                appDomain = System.AppDomain.CreateDomain(friendlyName, evidence, info);
                if (appDomain == null)
                {
                    throw new ApplicationException("Unable to create an instance of the AppDomain class.");
                }
                subProject = appDomain.CreateInstanceFromAndUnwrap(
                    Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputRTD)).Location,
                    typeof(OBDELIXPrimaryOutputRTD).FullName) as OBDELIXPrimaryOutputRTD;
                if (subProject != null)
                {
                    subProject.SetHandle(handle);
                    Exception eDesignTime = subProject.GetPublicToken(fullPath, searchForXll, ref publicToken, ref xllClass);
                    if (eDesignTime != null)
                    {
                        throw eDesignTime;
                    }
                }
                else
                {
                    throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutput class.");
                }
            }
            finally
            {
                if (currentDomain != null)
                {
                    currentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }
                if (appDomain != null)
                {
                    AppDomain.Unload(appDomain);
                }
            }
        }

        /// <summary>
        /// Ignores args.Name: whatever assembly was requested, the answer is the one containing
        /// this code.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(Object sender, ResolveEventArgs args)
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }
    }

    /// <summary>
    /// The worker that runs inside the temporary domain. Its public methods are called through a
    /// remoting proxy, and results and errors travel back as return values and ref parameters.
    /// </summary>
    internal class OBDELIXPrimaryOutputRTD : MarshalByRefObject
    {
		private MainWindow mainWindow = null;

		public OBDELIXPrimaryOutputRTD()
		{
		}

		/// <summary>
		/// Stores the owner window handle passed from the calling domain.
		/// </summary>
		public void SetHandle(int handle)
		{
			this.mainWindow = new MainWindow(handle);
		}

		/// <summary>
		/// Reads the whole file into memory. The stream is opened with FileShare.ReadWrite and
		/// closed in finally, so the file is released before the bytes are loaded.
		/// </summary>
		private byte[] LoadFile(string filename)
		{
			FileStream fs = null;
			byte[] buffer = null;
			try
			{
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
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
			return buffer;
		}

		/// <summary>
		/// Loads the assembly from bytes instead of by path, so the load itself keeps no file open
		/// and the assembly's Location is empty.
		/// </summary>
		private Assembly LoadFrom(string assemblyfile)
		{
			byte[] buffer = this.LoadFile(assemblyfile);
			return Assembly.Load(buffer);
		}

		/// <summary>
		/// Formats a trailing sentence; for example, 5 gives " Error code is 5.".
		/// </summary>
		private string GetErrorNumber(int number)
		{
			return " Error code is " + number.ToString() + ".";
		}

		/// <summary>
		/// The caption starts with the full runtime type name of sender, so sender must not be
		/// null.
		/// </summary>
		public void ShowErrorDialog(object sender, Exception e)
		{
            string firstMessage = "Error occured in the code of ObroVik .NET (MS Office) library. See 'Details' section to get more detailed information about the error.";
            OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the add-in has fired an exception. ", sender.GetType().FullName),
				firstMessage, 
				e, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Hand, 
				OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

        /// <summary>
        /// Loads primaryOutput and walks every public class of every module. Only the direct base
        /// type's full name selects a handler: add-in modules, smart tag actions and recognizers,
        /// and XLL modules are created with their parameterless constructor and registered, while
        /// RTD server modules and all other classes are skipped. A failure on one type is recorded
        /// and the loop continues, so when several types fail only the last message is returned.
        /// Null means no handler threw.
        /// </summary>
        public Exception RegisterPrimaryOutput(string primaryOutput, int opMode, string kind, string configurationName, string projectFolder, AppDomain domain, string manifestAssemblyName)
        {
            Assembly primaryOutputAssembly = null;
            Exception result = null;

            try
            {
                primaryOutputAssembly = LoadFrom(primaryOutput);
                if (primaryOutputAssembly != null)
                {
                    object obj = null;
                    foreach (Module module in primaryOutputAssembly.GetModules())
                    {
                        foreach (Type t in module.GetTypes())
                        {
                            if (t.IsPublic && t.IsClass)
                            {
                                try
                                {
                                    // A class that derives from a subclass of OBDELIXAddinModule
                                    // does not match, because only BaseType is compared.
                                    if(Globals.CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule"))
                                    {
                                        obj = Activator.CreateInstance(t);
                                        if (obj != null)
                                        {
                                            PerformAddinRegistration(obj, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule"))
                                    {
                                        //RTD nothing to do here
                                    }
                                    else if (Globals.CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl"))
                                    {
                                        obj = Activator.CreateInstance(t);
                                        if (obj != null)
                                        {
                                            PerformSmartTagActionRegistration(obj, t, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl"))
                                    {
                                        obj = Activator.CreateInstance(t);
                                        if (obj != null)
                                        {
                                            PerformSmartTagRecognizerRegistration(obj, t, opMode);
                                        }
                                    }
                                    else if (Globals.CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.MSO.ADXXLLModule"))
                                    {
                                        obj = Activator.CreateInstance(t);
                                        if (obj != null)
                                        {
                                            PerformXLLAddinRegistration(obj, opMode, primaryOutput, manifestAssemblyName);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Only the message survives; the original exception type and
                                    // stack trace are dropped.
                                    result = new Exception(e.Message);
                                }
                                finally
                                {
                                    // Runs whether or not registration threw. The instance is
                                    // disposed through reflection and obj is reset, so the next
                                    // type starts with null and skipped types dispose nothing.
                                    if (obj != null)
                                    {
                                        obj.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, obj, null);
                                        obj = null;
                                    }
                                }
                            }
                        }
                    }
                }
            } 
			catch (Exception e)
			{
				// Reached when loading the file or enumerating its modules or types throws.
				result = new Exception(e.Message);
			}
			finally 
			{
				primaryOutputAssembly = null;
			}
			return result;
		}

		/// <summary>
		/// Handles every registrable type that has a non-empty GUID and ProgID and whose
		/// HKEY_CLASSES_ROOT CLSID entry already records that same ProgID. For each one, it
		/// rewrites the InprocServer32 default value to mscoree.dll in mscoreePath, or in the
		/// system folder when mscoreePath is empty. Types with missing keys, or whose update
		/// throws, are skipped silently.
		/// </summary>
		private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			Guid classguid = Guid.Empty;
			string pID = "";
			Type[] classTypes = regService.GetRegistrableTypesInAssembly(assembly);

			foreach (Type t in classTypes)
			{
				try
				{
					classguid = t.GUID;
					pID = regService.GetProgIdForType(t);

					if ((classguid != Guid.Empty) && (pID != String.Empty))
					{
						// Opened read-only just to confirm that the CLSID entry belongs to this
						// type's ProgID before anything is changed.
						using (OBDELIXRegistry regkey = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\{" + classguid.ToString() + "}\\ProgID", false))
						{
							if (regkey.CurrentKey != null)
							{
								string str = (string)regkey.CurrentKey.GetValue("", string.Empty);
								if (Globals.CompareOBDELIXStrings(str, pID))
								{
									using (OBDELIXRegistry ns = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\{" + classguid.ToString() + "}\\InprocServer32", true))
									{
										if (ns.CurrentKey != null)
										{
											if (mscoreePath == string.Empty)
											{
												ns.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
											}
											else
											{
												ns.CurrentKey.SetValue("", Path.Combine(mscoreePath, "mscoree.dll"));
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
		/// Returns the position of the member among the enum's public static fields, and that
		/// position indexes Consts.obdelixOfficeAppKeys. Only a single named member resolves. A
		/// combined value yields -1.
		/// </summary>
		private int IndexOfApp(OBDELIXOfficeHostApp host)
		{
			FieldInfo[] infos = host.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
			FieldInfo info = host.GetType().GetField(host.ToString(), BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
			return Array.IndexOf(infos, info);
		}

		/// <summary>
		/// Builds the AddIns key path for host. Project and Visio keys sit directly under
		/// Software\Microsoft, and every other host's key sits under Software\Microsoft\Office. An
		/// empty pID yields the AddIns parent path itself, which callers open in order to delete a
		/// child.
		/// </summary>
		private string GetRegKey(OBDELIXOfficeHostApp host, string pID)
		{
			int index = this.IndexOfApp(host);
			if ((host == OBDELIXOfficeHostApp.ohaProject) || (host == OBDELIXOfficeHostApp.ohaVisio))
			{
				return string.Format("Software\\Microsoft\\{0}\\AddIns\\{1}", Consts.obdelixOfficeAppKeys[index], pID);
			} 
			else 
			{
				return string.Format("Software\\Microsoft\\Office\\{0}\\AddIns\\{1}", Consts.obdelixOfficeAppKeys[index], pID);
			}
		}

		/// <summary>
		/// Reads the add-in's ProgID, name, SupportedApps bit mask and RegisterForAllUsers through
		/// reflection. It first deletes any existing AddIns\ProgID key for every installed host,
		/// under HKEY_CURRENT_USER and, for all-users add-ins, under HKEY_LOCAL_MACHINE too. For
		/// register it then writes fresh keys only for hosts in the mask; for unregister it calls
		/// UninstallControls. An empty ProgID or a zero mask throws SpeacialWarningException, which
		/// RegisterPrimaryOutput turns into its returned error.
		/// </summary>
		private bool PerformAddinRegistration(object addin, int opMode)
		{
			bool result = false;

			string pID = Convert.ToString(addin.GetType().InvokeMember("GetProgID", BindingFlags.InvokeMethod, null, addin, null));
			string addinName = Convert.ToString(addin.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, addin, null));
			if (pID != string.Empty)
			{
				bool registerForAllUsers = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers", BindingFlags.GetProperty, null, addin, null));
				int supportedApps = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
				if (supportedApps == 0)
				{
					throw new SpeacialWarningException("The SupportedApps property can't be empty. The '" + addinName + "' add-in will not be registered/unregistered.");
				}
				else
				{
					// Host values are single bits, so i takes 1, 2, 4, 8 and so on up to
					// ohaPublisher. This cleanup covers every installed host, not just those in
					// supportedApps.
					for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i = i * 2)
					{
						if (Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
						{
							try
							{
								// Opened read-only only to test that the ProgID key exists. It is
								// closed before the parent is reopened writable to delete the
								// whole subtree, and any failure just leaves that key in place.
								using (OBDELIXRegistry regkey = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, pID), false))
								{
									if (regkey.CurrentKey != null)
									{
										regkey.CurrentKey.Close();

										using (OBDELIXRegistry regKey2 = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
										{
											if (regKey2.CurrentKey != null)
											{
												regKey2.CurrentKey.DeleteSubKeyTree(pID);
											}
										}
									}
								}
							}
							catch
							{
							}
							
							if (registerForAllUsers)
							{
								try
								{
									using (OBDELIXRegistry regkey = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, pID), false))
									{
										if (regkey.CurrentKey != null)
										{
											regkey.CurrentKey.Close();

											using (OBDELIXRegistry regKey2 = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
											{
												if (regKey2.CurrentKey != null)
												{
													regKey2.CurrentKey.DeleteSubKeyTree(pID);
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

					// Runs after the cleanup, so registering replaces old values, and
					// unregistering relies on the cleanup above to remove the keys.
					switch (opMode)
					{
						case (int)OBDELIXMode.obdelixRegister:
						{
							string description = Convert.ToString(addin.GetType().InvokeMember("Description", BindingFlags.GetProperty, null, addin, null));
							int loadBehavior = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior", BindingFlags.GetProperty, null, addin, null));
							for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i = i * 2)
							{
								// Example: supportedApps = 5 selects the hosts with values 1 and
								// 4, each one only if Globals.IsHostAppInstalled reports it
								// installed.
								if (((supportedApps & i) == i) && Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
								{
									try
									{
										using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, pID)))
										{
											if (regKey.CurrentKey != null)
											{
												// Falls back to the class name when AddinName is
												// empty.
												regKey.CurrentKey.SetValue("FriendlyName", (addinName != string.Empty) ? addinName : addin.GetType().Name);
												regKey.CurrentKey.SetValue("Description", description);
												regKey.CurrentKey.SetValue("CommandLineSafe", 0);
												// OBDELIXStartMode is written to the per-user key only.
												// The machine-wide key below does not get it.
												regKey.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
												regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
											}
										}
									}
									catch
									{
									}

									if (registerForAllUsers)
									{
										try
										{
											using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, pID)))
											{
												if (regKey.CurrentKey != null)
												{
													regKey.CurrentKey.SetValue("FriendlyName", (addinName != string.Empty) ? addinName : addin.GetType().Name);
													regKey.CurrentKey.SetValue("Description", description);
													regKey.CurrentKey.SetValue("CommandLineSafe", 0);
													regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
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
						case (int)OBDELIXMode.obdelixUnRegister:
						{
							// Unregistering only asks the add-in to remove its controls; the
							// registry keys were deleted above.
							addin.GetType().InvokeMember("UninstallControls", BindingFlags.InvokeMethod, null, addin, null);
							break;
						}						
					}
					// Reached for register and unregister alike; any other opMode value also
					// returns true once the cleanup is done.
					result = true;
				}
			}
			else
			{
				throw new SpeacialWarningException("The '" + addinName + "' add-in doesn't have the ProgID.");
			}
			return result;
		}

		/// <summary>
		/// Deletes HKEY_CURRENT_USER Smart Tag\Actions\{GUID} for the action's class. On register,
		/// it recreates the key empty with the GUID upper-cased, unless the module reports UseShim.
		/// Registry key names are case-insensitive, so the lower-case delete matches the upper-case
		/// key. A missing key is not an error, because throwOnMissingSubKey is false. The method
		/// returns false if the delete or the create throws.
		/// </summary>
		private bool PerformSmartTagActionRegistration(object actionObj, Type actionType, int opMode)
		{
			bool result = true;
			try
			{
				using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true))
				{
					if (regKey.CurrentKey != null)
					{
						regKey.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
					}
				}
			}
			catch
			{
				return false;
			}

			switch (opMode)
			{
				case (int)OBDELIXMode.obdelixRegister:
					{
						// A null SmartTagModule counts as UseShim false, so the key is created.
						object module = actionObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, actionObj, null);
						bool useShim = false;
						if (module != null)
						{
							useShim = Convert.ToBoolean(module.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, module, null));
						}

						if (!useShim)
						{
							try
							{
								// The key is only created; the empty using block adds no values.
								using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions\" + Globals.ToUpperOBDELIXString(actionType.GUID.ToString("B"))))
								{
								}
							}
							catch
							{
								return false;
							}
						}
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Same sequence as PerformSmartTagActionRegistration, applied to the Recognizers key with
		/// the recognizer class's GUID.
		/// </summary>
		private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, int opMode)
		{
			bool result = true;

			try
			{
				using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true))
				{
					if (regKey.CurrentKey != null)
					{
						regKey.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false);
					}
				}
			}
			catch
			{
				return false;
			}

			switch (opMode)
			{
				case (int)OBDELIXMode.obdelixRegister:
					{
						object module = recognizerObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, recognizerObj, null);
						bool useShim = false;
						if (module != null)
						{
							useShim = Convert.ToBoolean(module.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, module, null));
						}

						if (!useShim)
						{
							try
							{
								using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers\" + Globals.ToUpperOBDELIXString(recognizerType.GUID.ToString("B"))))
								{
								}
							}
							catch
							{
								return false;
							}
						}
					}
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Works on the copy of assemblyfile loaded from bytes. It appends the public key token to
		/// publicToken. When searchForXll is true, it stores in xllClass the full name of the first
		/// exported class whose direct base type name contains ADXXLLModule, and leaves xllClass
		/// unchanged if none matches. Errors come back as a message-only Exception.
		/// </summary>
		public Exception GetPublicToken(string assemblyfile, bool searchForXll, ref string publicToken, ref string xllClass)
        {
			Exception result = null;
			Assembly assemblyFile = null;
			
			try
			{
				assemblyFile = LoadFrom(assemblyfile);

                if (assemblyFile != null)
				{
                    byte[] bytes = assemblyFile.GetName().GetPublicKeyToken();

					// Each byte becomes two lower-case hex digits: 0xB7 gives "b7", while 0x0A
					// gives "a" and is padded to "0a". The digits are appended to whatever
					// publicToken already held.
					for(int i = 0; i < bytes.Length; i++)
					{
						if (bytes[i] > 15)
						{
							publicToken = publicToken + bytes[i].ToString("x");
						}
						else
						{
							publicToken = publicToken + "0" + bytes[i].ToString("x");
						}
					}

                    if (searchForXll)
                    {
                        string str;
                        Type[] types = assemblyFile.GetExportedTypes();
                        foreach (Type t in types)
                        {
                            if ((t.IsClass) && (t.BaseType != null))
                            {
                                str = t.BaseType.Name;
                                if (Globals.IndexOfOBDELIXString(str, "ADXXLLModule") >= 0)
                                {
                                    xllClass = t.FullName;
                                    break;
                                }
                            }
                        }
                    }
				}
			} 
			catch (Exception e)
			{
				result = new Exception(e.Message);
			}
			finally 
			{
				assemblyFile = null;
			}
			return result;
		}

		/// <summary>
		/// For each installed Excel version, either adds the loader to HKEY_CURRENT_USER Options as
		/// the next OPEN value, or, when autoLoad is false, lists it under Add-in Manager. The
		/// loader path is adxloader.&lt;assembly file name&gt;.dll beside primaryOutput. Versions
		/// whose key is missing are skipped, and all failures are swallowed.
		/// </summary>
		private void RegisterXLL(string primaryOutput, bool autoLoad)
		{
			try
			{
				string primaryOutputDirectory = Path.GetDirectoryName(primaryOutput);
				string assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
                int key;
                ArrayList versions = Globals.GetInstalledExcelVersions();
				for(int x = 0; x < versions.Count; x++)
				{
					key = (int)versions[x];
					if (autoLoad)
					{
						// For example, version 16 gives
						// Software\Microsoft\Office\16.0\Excel\Options.
						using (OBDELIXRegistry optionsKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", key), true))
						{
							if (optionsKey.CurrentKey != null)
							{
								string[] valueNames = optionsKey.CurrentKey.GetValueNames();
								// After sorting, openvalue ends at the last name, in sorted order,
								// that IndexOfOBDELIXString matches at position 0. Example: names
								// OPEN, OPEN1 and OPEN2 leave openvalue on OPEN2, and the loader
								// is written as OPEN3; a lone OPEN gives OPEN1; none gives OPEN.
								Array.Sort(valueNames);
								int openvalue = -1;
								for(int i = 0; i < valueNames.Length; i++)
								{
									if (Globals.IndexOfOBDELIXString(valueNames[i], "OPEN") == 0)
									{
										openvalue = i;
									}
								}
								if (openvalue == -1)
								{
									// The stored value is the /R switch followed by the quoted
									// loader path.
									optionsKey.CurrentKey.SetValue("OPEN", "/R \"" + Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll") + "\"");
								} 
								else if (Globals.CompareOBDELIXStrings(valueNames[openvalue], "OPEN"))
								{
									optionsKey.CurrentKey.SetValue("OPEN1", "/R \"" + Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll") + "\"");
								} 
								else 
								{
									// Strips the four-letter OPEN prefix and parses the rest, so
									// OPEN2 yields n = 2.
									string s = valueNames[openvalue].Remove(0, 4);
									int n = Convert.ToInt32(s);
									optionsKey.CurrentKey.SetValue("OPEN" + (n + 1).ToString(), "/R \"" + Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll") + "\"");
								}
							}
						}
					} 
					else 
					{
						using (OBDELIXRegistry optionsKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", key), true))
						{
							if (optionsKey.CurrentKey != null)
							{
								optionsKey.CurrentKey.SetValue(Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll"), string.Empty);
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
		/// Rebuilds each installed Excel version's OPEN list without the loader. Every OPEN value
		/// is deleted, and those not containing the loader path are collected in sorted-name order
		/// and rewritten as OPEN, OPEN1, OPEN2 and so on. It then deletes the loader's Add-in
		/// Manager value. manifestAssemblyName picks the loader's file name, falling back to
		/// primaryOutput's file name when empty.
		/// </summary>
		private void UnregisterXLL(string primaryOutput, string manifestAssemblyName)
		{
			try
			{
				string primaryOutputDirectory = Path.GetDirectoryName(primaryOutput);
				string assemblyName = manifestAssemblyName;
				if (assemblyName == string.Empty)
				{
					assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
				}
				int key;
                ArrayList versions = Globals.GetInstalledExcelVersions();
				for(int x = 0; x < versions.Count; x++)
				{
					key = (int)versions[x];
					using (OBDELIXRegistry optionsKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", key), true))
					{
						if (optionsKey.CurrentKey != null)
						{
							string[] valueNames = optionsKey.CurrentKey.GetValueNames();
							Array.Sort(valueNames);
							ArrayList openedAddins = new ArrayList();
							for(int i = 0; i < valueNames.Length; i++)
							{
								if (Globals.IndexOfOBDELIXString(valueNames[i], "OPEN") == 0)
								{
									// The test is > 0 rather than >= 0: a stored value starts with
									// /R and a quote, so the path is found after position 0.
									if (Globals.IndexOfOBDELIXString(optionsKey.CurrentKey.GetValue(valueNames[i]).ToString(), Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll")) > 0)
									{
										optionsKey.CurrentKey.DeleteValue(valueNames[i]);
									}
									else
									{
										openedAddins.Add(optionsKey.CurrentKey.GetValue(valueNames[i]).ToString());
										optionsKey.CurrentKey.DeleteValue(valueNames[i]);
									}
								}
							}
							if (openedAddins.Count > 0)
							{
								string outname;
								// Renumbering example: OPEN = a, OPEN1 = loader, OPEN2 = b ends as
								// OPEN = a, OPEN1 = b.
								for(int i = 0; i < openedAddins.Count; i++)
								{
									if (i == 0)
									{
										outname = "OPEN";
									}
									else 
									{
										outname = "OPEN" + i.ToString();
									}
									optionsKey.CurrentKey.SetValue(outname, openedAddins[i].ToString());
								}
							}
						}
					}
					using (OBDELIXRegistry managerKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", key), true))
					{
						if (managerKey.CurrentKey != null)
						{
							string[] valueNames = managerKey.CurrentKey.GetValueNames();
							Array.Sort(valueNames);
							for(int i = 0; i < valueNames.Length; i++)
							{
								if (Globals.CompareOBDELIXStrings(valueNames[i], Path.Combine(primaryOutputDirectory, "adxloader." + assemblyName + ".dll")))
								{
									managerKey.CurrentKey.DeleteValue(valueNames[i]);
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
        /// Register reads LoadAtStartup, removes any earlier loader entries and then adds a fresh
        /// one, so an existing entry is replaced rather than added twice. Unregister calls
        /// UninstallXLL and then removes the entries. Any other opMode value returns false.
        /// </summary>
        private bool PerformXLLAddinRegistration(object addin, int opMode, string primaryOutput, string manifestAssemblyName)
        {
            bool result = false;
            bool autoLoad;

            switch (opMode)
            {
                case (int)OBDELIXMode.obdelixRegister:
                    {
                        autoLoad = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup", BindingFlags.GetProperty, null, addin, null));
                        UnregisterXLL(primaryOutput, manifestAssemblyName);
                        RegisterXLL(primaryOutput, autoLoad);
                        result = true;
                        break;
                    }
                case (int)OBDELIXMode.obdelixUnRegister:
                    {
                        // Looked up on BaseType with the NonPublic and Instance flags, so the
                        // method declared there is reached even though it is not public.
                        addin.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, addin, null);
                        UnregisterXLL(primaryOutput, manifestAssemblyName);
                        result = true;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Adapts the int handle received across the domain boundary to IWin32Window, the owner
        /// type that Windows Forms dialogs accept.
        /// </summary>
        private class MainWindow : System.Windows.Forms.IWin32Window
        {
			private int handle;

			public MainWindow(int handle)
			{
				this.handle = handle;
			}
			public System.IntPtr Handle
			{
				get
				{
					return new System.IntPtr(handle);
				}
			}
		}
    }
}
