/*
 * Runs registration, unregistration or token lookup for a built assembly inside a temporary
 * AppDomain. RegistrationRunnerSmartTag creates the domain and creates an
 * OBDELIXPrimaryOutputSmartTag proxy in it. It passes the window handle, calls the remote method,
 * rethrows any exception it returns, and unloads the domain in finally. In the child domain the
 * target assembly is loaded from bytes. Each public class is routed by its direct base type's full
 * name to add-in, smart tag action, smart tag recognizer or XLL registration, which write or
 * delete registry keys. While a domain is live, the parent's AssemblyResolve handler answers every
 * failed lookup with this assembly.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Security.Policy;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Permissions;

using ObroVik.MSO;
using ObroVik.RTD;
using ObroVik.SmartTag;
// ObroVik.SmartTag declares an enum of the same name; the registration keys here follow the runtime's.
using OBDELIXOfficeHostApp = ObroVik.MSO.OBDELIXOfficeHostApp;

namespace ObroVik.Design
{
	internal class RegistrationRunnerSmartTag
	{
		public static void Execute(string assemblyfile, OBDELIXMode opMode, string kind, string configurationName, string projectFolder, int handle, string manifestAssemblyName)
		{
			Evidence		evidence	= null;
			AppDomain		domain		= null;
			OBDELIXPrimaryOutputSmartTag obdelixPrimaryOutput = null;
			// The GUID makes each domain name unique, so concurrent or repeated runs never share a
			// name.
			string			ns			= "OBDELIXReg: " + Guid.NewGuid().ToString();
			string			fullname	= Path.GetFullPath(assemblyfile);
            AppDomain parentDomain = null;
            Exception		re = null;
			try
			{
                parentDomain = AppDomain.CurrentDomain;
                // Subscribed before the domain is created and removed in finally, so the handler
                // is only in place while the proxy is in use, even when the call throws.
                parentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

				domain = AppDomain.CreateDomain(ns, evidence);
				
                if (domain == null)
				{
					throw new ApplicationException("Unable to create an instance of the AppDomain class.");
				}

                // Loads this same assembly by file path into the new domain. Because the class
                // derives from MarshalByRefObject, the result is a proxy, and every later call
                // runs in the child domain.
                obdelixPrimaryOutput = (domain.CreateInstanceFromAndUnwrap(Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputSmartTag)).Location, typeof(OBDELIXPrimaryOutputSmartTag).FullName) as OBDELIXPrimaryOutputSmartTag);
				if (obdelixPrimaryOutput != null)
				{
					// Must precede the remote call so that message boxes raised in the child
					// domain are owned by the caller's window.
					obdelixPrimaryOutput.SetHandle(handle);
					// The remote side returns failures instead of throwing them. Rethrowing here
					// surfaces them to the caller, and the domain is still unloaded by finally.
					re = obdelixPrimaryOutput.RegisterPrimaryOutput(fullname, (int)opMode, kind, configurationName, projectFolder, domain, 
						manifestAssemblyName);
					if (re != null)
					{
						throw re;
					}
				}
				else
				{
					throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutput class.");
				}
			}
			finally
			{
                if (parentDomain != null)
                {
                    parentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }

                if (domain != null)
				{
					// Unloading discards the target assembly and every add-in instance created
					// while registering.
					AppDomain.Unload(domain);
				}
			}
		}

		/// <summary>
		/// Same flow as Execute. The domain's ApplicationBase is the target assembly's folder, so
		/// probing for that assembly's dependencies starts there. The remote side appends hex
		/// digits to whatever publicToken already holds on entry.
		/// </summary>
		public static void GetPublicToken(string assemblyfile, int handle, bool searchForXll, ref string publicToken, ref string xllClass)
		{
			Evidence		evidence	= null;
			AppDomain		domain		= null;
			OBDELIXPrimaryOutputSmartTag obdelixPrimaryOutput = null;
			string			ns			= "OBDELIXPublicToken: " + Guid.NewGuid().ToString();
			string			fullname	= Path.GetFullPath(assemblyfile);
            AppDomain parentDomain = null;
			AppDomainSetup domainSetup;
			Exception		re = null;

			try
			{
				domainSetup = new AppDomainSetup();
				domainSetup.ShadowCopyFiles = "false";
				domainSetup.ApplicationBase = Path.GetDirectoryName(assemblyfile);

                parentDomain = AppDomain.CurrentDomain;
                parentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

				domain = AppDomain.CreateDomain(ns, evidence, domainSetup);
                if (domain == null)
				{
					throw new ApplicationException("Unable to create an instance of the AppDomain class.");
				}
				
                obdelixPrimaryOutput = (domain.CreateInstanceFromAndUnwrap(Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputSmartTag)).Location, typeof(OBDELIXPrimaryOutputSmartTag).FullName) as OBDELIXPrimaryOutputSmartTag);
				if (obdelixPrimaryOutput != null)
				{
					obdelixPrimaryOutput.SetHandle(handle);
					re = obdelixPrimaryOutput.GetPublicToken(fullname, searchForXll, ref publicToken, ref xllClass);
					if (re != null)
					{
						throw re;
					}
				}
				else
				{
					throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutput class.");
				}
			}
			finally
			{
                if (parentDomain != null)
                {
                    parentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
                }

                if (domain != null)
				{
					AppDomain.Unload(domain);
				}
			}
		}

        /// <summary>
        /// Ignores args.Name and returns this assembly for every request the parent domain cannot
        /// resolve.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            return typeof(RegistrationRunnerSmartTag).Assembly;
        }
    }

	internal class OBDELIXPrimaryOutputSmartTag : MarshalByRefObject
    {
		/// <summary>
		/// Wraps a raw window handle passed as an int so it can serve as the owner of message
		/// boxes.
		/// </summary>
		private class MainWindow : System.Windows.Forms.IWin32Window
		{
			private int handle;
			public MainWindow(int handle)
			{
				this.handle = handle;
			}
			
			#region IWin32Window Members

			public IntPtr Handle
			{
				get 
				{
					return new IntPtr(this.handle);
				}
			}

			#endregion
		}

		private MainWindow mainWindow;
		public OBDELIXPrimaryOutputSmartTag()
		{
		}

		public void SetHandle(int handle)
		{
			mainWindow = new MainWindow(handle);
		}

		#region Operation with the current assembly

		/// <summary>
		/// Reads the whole file into a buffer sized from its length. FileShare.ReadWrite lets the
		/// read succeed while another process holds the file open for writing.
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
		/// Loads from a byte array, so the file itself is closed before any of its types run.
		/// </summary>
		private Assembly LoadFrom(string assemblyfile)
		{
			byte[] asmBytes = this.LoadFile(assemblyfile);
			Assembly asm = Assembly.Load(asmBytes);
			return asm;
		}

		#endregion

		#region Some utils

		private string GetErrorNumber(int number) 
		{
		  return " Error code is " + number.ToString() + ".";
		}

		/// <summary>
		/// Inserts the sender's full type name into the caption's {0} placeholder.
		/// </summary>
		public void ShowErrorDialog(object sender, Exception e)
		{						
			string text = "Error occured in the code of ObroVik .NET (MS Office) library. See 'Details' section to get more detailed information about the error.";
			string caption = "{0} error: the add-in has fired an exception. ";
			OBDELIXExceptionManager.ShowDialog(	String.Format(caption, sender.GetType().FullName),
				text,
				e,
				MessageBoxButtons.OK, 
				MessageBoxIcon.Hand,	
				OBDELIXExceptionManager.UserErrorDefaultButton.Default);				
		}	

		#endregion

		#region Registration methods
		
		/// <summary>
		/// Scans every public class in every module of the assembly. A per-type failure is recorded
		/// in re and the scan continues, so only the last failure's message is returned. A failure
		/// to load the assembly or read its types returns at once. Matching uses the direct base
		/// type only, so a class two levels below OBDELIXAddinModule is not registered.
		/// </summary>
		public Exception RegisterPrimaryOutput(string primaryOutput, int opMode, string kind, string configurationName, 
			string projectFolder, AppDomain domain, string manifestAssemblyName)
		{
			Assembly asm = null;
			Exception re = null;
			try
			{
				asm = this.LoadFrom(primaryOutput);
				if (asm != null)
				{
					object addin = null;
					foreach (Module module in asm.GetModules()) 
					{
						foreach (Type type in module.GetTypes()) 
						{
							if (type.IsPublic && type.IsClass)
							{
								try
								{
									if (Globals.CompareOBDELIXStrings(type.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule"))
									{
										addin = Activator.CreateInstance(type);
										if (addin != null)
										{
											this.PerformAddinRegistration(addin, opMode);
										}
									}
									else if (Globals.CompareOBDELIXStrings(type.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule"))
									{										
										// RTD servers get only a message here; no registry work is
										// done for them in this method.
										MessageBox.Show(mainWindow, "Successfully " + (opMode == (int)OBDELIXMode.adxmRegister ? "registered" : "unregistered") +
											" OBDELIX RTD Server, " + type.FullName, "ObroVik .NET", 
											MessageBoxButtons.OK, MessageBoxIcon.Information);
									}
									else if (Globals.CompareOBDELIXStrings(type.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl"))
									{
										addin = Activator.CreateInstance(type);
										if (addin != null)
										{
											this.PerformSmartTagActionRegistration(addin, type, (int)opMode);
										}
									}
									else if (Globals.CompareOBDELIXStrings(type.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl"))
									{
										addin = Activator.CreateInstance(type);
										if (addin != null)
										{
											this.PerformSmartTagRecognizerRegistration(addin, type, (int)opMode);
										}
									}
									else if (Globals.CompareOBDELIXStrings(type.BaseType.FullName, "ObroVik.MSO.ADXXLLModule"))
									{
										addin = Activator.CreateInstance(type);
										if (addin != null)
										{
											this.PerformXLLAddinRegistration(addin, (int)opMode, primaryOutput, manifestAssemblyName);
										}
									}
								}
								catch (Exception Ex)
								{
									re = new Exception(Ex.Message);
								}
								finally
								{
									// Every created instance is disposed by reflection, whether
									// its registration succeeded or threw. If Dispose itself
									// throws, the exception leaves the inner try, reaches the
									// outer catch, and ends the scan.
									if (addin != null)
									{
										addin.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, addin, null);
										addin = null;
									}
								}							
							}
						}			
					}
				}
			}
			catch (Exception Ex)
			{
				re = new Exception(Ex.Message);
				return re;
			}
			finally
			{
				asm = null;
			}
			return re;
		}

		#region RegisterServerType for the add-ins

		/// <summary>
		/// For each COM-registrable type whose CLSID\{guid}\ProgID default value equals its ProgId,
		/// points InprocServer32's default value at mscoree.dll. The path is in the system folder
		/// when mscoreePath is empty, otherwise in mscoreePath. Errors for one type are ignored and
		/// the loop moves on.
		/// </summary>
		private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			Guid		guid		= Guid.Empty;
			string		progid		= string.Empty;
			string		subKey;

			Type[] arrRegTypes = regService.GetRegistrableTypesInAssembly(assembly);

			foreach (Type type in arrRegTypes)
			{
				try
				{
					guid = type.GUID;
					progid = regService.GetProgIdForType( type);
					if (guid != Guid.Empty && progid != string.Empty)
					{
						// check whether our progid is set as default
						using (OBDELIXRegistry reg = OBDELIXRegistry.ClassesRoot.OpenKey(string.Concat("CLSID\\{", guid.ToString(), "}\\ProgID"), false))
						{
							if (reg.CurrentKey != null)
							{
								subKey = (string)reg.CurrentKey.GetValue("", string.Empty);
								if (Globals.CompareOBDELIXStrings(subKey, progid))
								{
									// rewrite InprocServer32 for this class
									using (OBDELIXRegistry reg1 = OBDELIXRegistry.ClassesRoot.OpenKey(string.Concat("CLSID\\{", guid.ToString(), "}\\InprocServer32"), true))
									{
										if (reg1.CurrentKey != null)
										{
											if (mscoreePath == string.Empty) 
											{
												reg1.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
											}
											else 
											{
												reg1.CurrentKey.SetValue("", Path.Combine(mscoreePath, "mscoree.dll"));
											}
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

		#endregion

		#region OBDELIX Guide addins

		/// <summary>
		/// Position of the enum member among the enum's public static fields, used as the index
		/// into Consts.obdelixOfficeAppKeys, so the two orders must line up. Valid only for a single
		/// member: a combined value has no field of that name and gives -1.
		/// </summary>
		private int IndexOfApp(OBDELIXOfficeHostApp host)
		{
			return Array.IndexOf(host.GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField),
				host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField));
		}
		/// <summary>
		/// MapPoint and Visio keys live directly under Software\Microsoft, and every other host
		/// lives under Software\Microsoft\Office. An empty pID yields the AddIns key itself. A
		/// combined flag makes IndexOfApp return -1, and the array lookup then throws.
		/// </summary>
		private string GetRegKey(OBDELIXOfficeHostApp host, string pID)
		{
			int index = IndexOfApp(host);
			if (host == OBDELIXOfficeHostApp.ohaMapPoint || host == OBDELIXOfficeHostApp.ohaVisio)
				return string.Format("Software\\Microsoft\\{0}\\AddIns\\{1}", Consts.obdelixOfficeAppKeys[index], pID);
			else
				return string.Format("Software\\Microsoft\\Office\\{0}\\AddIns\\{1}", Consts.obdelixOfficeAppKeys[index], pID);
		}
		/// <summary>
		/// The add-in comes from an assembly loaded only at run time, so each member is read by
		/// reflection. Throws when there is no ProgID or when SupportedApps is 0. Old keys are
		/// removed in both modes. Unregistering is that removal plus UninstallControls.
		/// </summary>
		private bool PerformAddinRegistration(object addin, int opMode)
		{
			bool result = false;
			string progID = Convert.ToString(addin.GetType().InvokeMember("GetProgID", BindingFlags.InvokeMethod, null, addin, null));
			string addinName = Convert.ToString(addin.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, addin, null));
			if (progID != string.Empty)
			{
				bool registerForAllUsers = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers", BindingFlags.GetProperty, null, addin, null));
				int supportedApp = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
				if (supportedApp == 0)
				{
					throw new SpeacialWarningException("The SupportedApps property can't be empty. The '" + addinName + "' add-in will not be registered/unregistered.");
				}
				else
				{
					// To clear the registry from incorrect values
					for (int i = (int)OBDELIXOfficeHostApp.ohaExcel; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i *= 2)
					{
						if (Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
						{
							try
							{
								// The key is opened read-only just to test that it exists. Its
								// parent is then reopened writable, because DeleteSubKeyTree is
								// called on the parent with the ProgID as the name.
								using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID), false))
								{
									if (reg.CurrentKey != null)
									{
										reg.CurrentKey.Close();
										using (OBDELIXRegistry addinsReg = OBDELIXRegistry.CurrentUser.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
										{
											if (addinsReg.CurrentKey != null)
											{
												addinsReg.CurrentKey.DeleteSubKeyTree(progID);
											}
										}
									}
								}
							}
							catch {}

							if (registerForAllUsers)
							{
								try
								{
									using (OBDELIXRegistry reg = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID), false))
									{
										if (reg.CurrentKey != null)
										{
											reg.CurrentKey.Close();
											using (OBDELIXRegistry addinsReg = OBDELIXRegistry.LocalMachine.OpenKey(this.GetRegKey((OBDELIXOfficeHostApp)i, ""), true))
											{
												if (addinsReg.CurrentKey != null)
												{
													addinsReg.CurrentKey.DeleteSubKeyTree(progID);
												}
											}
										}
									}
								}
								catch {}
							}					
						}
					}

					switch (opMode)
					{
						case (int)OBDELIXMode.adxmRegister:
							string description = Convert.ToString(addin.GetType().InvokeMember("Description", BindingFlags.GetProperty, null, addin, null));
							int loadBehavior = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior", BindingFlags.GetProperty, null, addin, null));

							for (int i = (int)OBDELIXOfficeHostApp.ohaExcel; i <= (int)OBDELIXOfficeHostApp.ohaPublisher; i *= 2)
							{
								// A host is written only when its bit is set in SupportedApps and
								// it is installed. For example, SupportedApps with the Excel and
								// Word bits set writes two keys per hive.
								if ((supportedApp & i) == i && Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i))
								{
									try
									{
										using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID)))
										{
											if (reg.CurrentKey != null)
											{
												reg.CurrentKey.SetValue("FriendlyName", addinName != string.Empty ? addinName : addin.GetType().Name);
												reg.CurrentKey.SetValue("Description", description);
												reg.CurrentKey.SetValue("CommandLineSafe", (int)0);
												// OBDELIXStartMode is written only to the per-user key.
												reg.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
												reg.CurrentKey.SetValue("LoadBehavior", loadBehavior);
											}
										}
									}
									catch {}

									if (registerForAllUsers)
									{
										try
										{
											using (OBDELIXRegistry reg = OBDELIXRegistry.LocalMachine.CreateKey(this.GetRegKey((OBDELIXOfficeHostApp)i, progID)))
											{
												if (reg.CurrentKey != null)
												{
													reg.CurrentKey.SetValue("FriendlyName", addinName != string.Empty ? addinName : addin.GetType().Name);
													reg.CurrentKey.SetValue("Description", description);
													reg.CurrentKey.SetValue("CommandLineSafe", (int)0);
													reg.CurrentKey.SetValue("LoadBehavior", loadBehavior);
												}
											}
										}
										catch {}
									}
								}
							}
							break;
						case (int)OBDELIXMode.adxmUnregister:
							addin.GetType().InvokeMember("UninstallControls", BindingFlags.InvokeMethod, null, addin, null);
							break;
					}
					result = true;
				}
			}
			else
			{
				throw new SpeacialWarningException("The '" + addinName + "' add-in doesn't have the ProgID.");
			}
			return result;
		}

		#endregion

		#region SmartTag

		/// <summary>
		/// Deletes the action's key, named by its braced GUID, in both modes. DeleteSubKey with
		/// false does not throw when the key is absent. On register it creates an empty key unless
		/// the module's UseShim is true. Registry key names ignore case, so the uppercase name
		/// created here is the same key the lowercase delete removes. Any registry error returns
		/// false.
		/// </summary>
		private bool PerformSmartTagActionRegistration(object actionObj, Type actionType, int opMode)
		{
			bool result = true;
			try
			{
				using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Office\\Common\\Smart Tag\\Actions", true))
				{
					if (reg.CurrentKey != null)
					{
						reg.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
					}
				}
			}
			catch
			{
				return false;
			}
			switch (opMode)
			{
				case (int)OBDELIXMode.adxmRegister:
					bool useShim = false;
					// The SmartTagModule property may be null, and then UseShim is treated as
					// false.
					object smartTagModule = actionObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, actionObj, null); 
					if (smartTagModule != null)
					{
						useShim = Convert.ToBoolean(smartTagModule.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, smartTagModule, null));
					}
					if (!useShim)
					{
						try
						{
							using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey("Software\\Microsoft\\Office\\Common\\Smart Tag\\Actions\\" + 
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
				case (int)OBDELIXMode.adxmUnregister:
					break;
			}
			return result;
		}

		/// <summary>
		/// Same sequence as PerformSmartTagActionRegistration, under the Recognizers key instead of
		/// Actions.
		/// </summary>
		private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, int opMode)
		{
			bool result = true;
			try
			{
				using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Microsoft\\Office\\Common\\Smart Tag\\Recognizers", true))
				{
					if (reg.CurrentKey != null)
					{
						reg.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false);
					}
				}
			}
			catch
			{
				return false;
			}
			switch (opMode)
			{
				case (int)OBDELIXMode.adxmRegister:
					bool useShim = false;
					object smartTagModule = recognizerObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, recognizerObj, null); 
					if (smartTagModule != null)
					{
						useShim = Convert.ToBoolean(smartTagModule.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, smartTagModule, null));
					}
					if (!useShim)
					{
						try
						{
							using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey("Software\\Microsoft\\Office\\Common\\Smart Tag\\Recognizers\\" + 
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
				case (int)OBDELIXMode.adxmUnregister:
					break;
			}
			return result;
		}

		#endregion
		
		public Exception GetPublicToken(string assemblyfile, bool searchForXll,
			ref string publicToken, ref string xllClass)
		{
			Exception re = null;
			Assembly asm = null;
			try
			{
				asm = LoadFrom(assemblyfile);
				if (asm != null)
				{
					byte[] tokenvalue = asm.GetName().GetPublicKeyToken();
					 
					// Each byte becomes exactly two lowercase hex digits. For example, 0x0A gives
					// "0a" and 0xB7 gives "b7". An empty token array leaves publicToken unchanged.
					for (int j = 0; j < tokenvalue.Length; j++)
					{
						if (tokenvalue[j] > 15)
							publicToken = publicToken + tokenvalue[j].ToString("x");
						else
							publicToken = publicToken + "0" + tokenvalue[j].ToString("x");          
					}

					// Takes the first exported class whose direct base type's short name contains
					// "ADXXLLModule". This is a looser match than the full-name comparison in
					// RegisterPrimaryOutput.
					if (searchForXll)
					{
						foreach (Type type in asm.GetExportedTypes()) 
						{
							if (type.IsClass && type.BaseType != null)
							{
								string baseName = type.BaseType.Name;
								if (Globals.IndexOfOBDELIXString(baseName, "ADXXLLModule") >= 0)
								{
									xllClass = type.FullName;
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception Ex)
			{
				re = new Exception(Ex.Message);
				return re;
			}
			finally
			{
				asm = null;
			}
			return re;
		}

		#region OBDELIX Guid XLL addins

		/// <summary>
		/// Works per installed Excel version, using the "&lt;version&gt;.0" key. With autoLoad it
		/// adds an OPEN value whose data is /R followed by the quoted loader path; otherwise it
		/// adds the loader path as a value name with empty data under Add-in Manager. Any exception
		/// ends the method silently, which also skips the remaining versions.
		/// </summary>
		private void RegisterXLL(string primaryOutput, bool autoLoad)
		{
			try
			{
				string directoryName = Path.GetDirectoryName(primaryOutput);
				string assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);

				ArrayList installedExcelVersions = Globals.GetInstalledExcelVersions();
				
				for (int e = 0; e < installedExcelVersions.Count; e++)
				{
					int version = (int)installedExcelVersions[e];

					if (autoLoad)
					{
						using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", version), true))
						{
							if (reg.CurrentKey != null)
							{
								string[] regValues = reg.CurrentKey.GetValueNames();
								Array.Sort(regValues);
								// Values are sorted, so this keeps the last name that starts with
								// OPEN.
								int openKeyIndex = -1;
								for (int j = 0; j < regValues.Length; j++)
								{															
									if (Globals.IndexOfOBDELIXString(regValues[j], "OPEN") == 0)
									{
										openKeyIndex = j;
									}
								}
								// For example, no OPEN value gives a new "OPEN", only "OPEN" gives
								// "OPEN1", and a last match of "OPEN3" gives "OPEN4". A suffix
								// that is not a number makes Convert throw.
								if (openKeyIndex == -1)
								{
									reg.CurrentKey.SetValue("OPEN", @"/R """ + Path.Combine(directoryName, "adxloader." + assemblyName + ".dll") + @"""");
								}
								else if (Globals.CompareOBDELIXStrings(regValues[openKeyIndex], "OPEN"))
								{
									reg.CurrentKey.SetValue("OPEN1", @"/R """ + Path.Combine(directoryName, "adxloader." + assemblyName + ".dll") + @"""");
								}
								else
								{
									string OPENIndex = regValues[openKeyIndex].Remove(0, 4);
									int NewOPENIndex = Convert.ToInt32(OPENIndex);
									reg.CurrentKey.SetValue("OPEN" + (NewOPENIndex + 1).ToString(), @"/R """ + Path.Combine(directoryName, "adxloader." + assemblyName + ".dll") + @"""");
								}
							}
						}
					}
					else
					{
						using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", version), true))
						{
							if (reg.CurrentKey != null)
							{
								reg.CurrentKey.SetValue(Path.Combine(directoryName, "adxloader." + assemblyName + ".dll"), string.Empty);
							}
						}
					}
				}
			}
			catch {}
		}

		private void UnregisterXLL(string primaryOutput, string manifestAssemblyName)
		{
			try
			{
				string directoryName = Path.GetDirectoryName(primaryOutput);
				// A non-empty manifestAssemblyName overrides the file name when building the
				// loader path to remove.
				string assemblyName = manifestAssemblyName;
				if (assemblyName == string.Empty)
				{
					assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
				}
				
				ArrayList installedExcelVersions = Globals.GetInstalledExcelVersions();
				
				for (int e = 0; e < installedExcelVersions.Count; e++)
				{
					int version = (int)installedExcelVersions[e];

					using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Options", version), true))
					{
						if (reg.CurrentKey != null)
						{
							string[] regValues = reg.CurrentKey.GetValueNames();
							Array.Sort(regValues);

							ArrayList buf = new ArrayList();
							for (int j = 0; j < regValues.Length; j++)
							{															
								if (Globals.IndexOfOBDELIXString(regValues[j], "OPEN") == 0)
								{										
									// The loader path sits after "/R " and the opening quote, so a
									// match is at a position above 0. Values pointing at this
									// loader are dropped, and all other OPEN values are collected
									// and deleted for renumbering.
									if (Globals.IndexOfOBDELIXString(reg.CurrentKey.GetValue(regValues[j]).ToString(), Path.Combine(directoryName, "adxloader." + assemblyName + ".dll")) > 0)
									{
										reg.CurrentKey.DeleteValue(regValues[j]);
									}
									else
									{
										buf.Add(reg.CurrentKey.GetValue(regValues[j]).ToString());
										reg.CurrentKey.DeleteValue(regValues[j]);	
									}
								}
							}
							// The kept values are written back as OPEN, OPEN1, OPEN2... in sorted
							// order. For example, OPEN=a, OPEN1=this loader, OPEN2=b becomes
							// OPEN=a, OPEN1=b.
							if (buf.Count > 0)
							{
								string tmp;
								for (int j = 0; j < buf.Count; j++)
								{
									if (j == 0)
									{
										tmp = "OPEN";
									}
									else
									{
										tmp = "OPEN" + j.ToString();
									}
									reg.CurrentKey.SetValue(tmp, buf[j].ToString());
								}
							}
						}
					}

					using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(@"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager", version), true))
					{
						if (reg.CurrentKey != null)
						{
							string[] regValues = reg.CurrentKey.GetValueNames();
							Array.Sort(regValues);

							for (int j = 0; j < regValues.Length; j++)
							{
								// Removes the Add-in Manager value whose name equals the loader
								// path.
								if (Globals.CompareOBDELIXStrings(regValues[j], Path.Combine(directoryName, "adxloader." + assemblyName + ".dll")))
								{
									reg.CurrentKey.DeleteValue(regValues[j]);
								}
							}
						}
					}
				}
			}
			catch {}
		}

		private bool PerformXLLAddinRegistration(object addin, int opMode, string primaryOutput, string manifestAssemblyName)
		{
			bool result = false;
			switch (opMode)
			{
				case (int)OBDELIXMode.adxmRegister:
					bool autoLoad = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup", BindingFlags.GetProperty, null, addin, null));
					// Existing entries are removed first, so registering again does not add a
					// second OPEN value for the same loader.
					this.UnregisterXLL(primaryOutput, manifestAssemblyName);
					this.RegisterXLL(primaryOutput, autoLoad);
					result = true;
					break;
				case (int)OBDELIXMode.adxmUnregister:
					// UninstallXLL is looked up on the direct base type as a non-public instance
					// method, then the registry entries are removed.
					addin.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance, null, addin, null);
					this.UnregisterXLL(primaryOutput, manifestAssemblyName);
					result = true;
					break;
			}
			return result;
		}
		#endregion

		#endregion

	}
}
