/*
 * Implements Excel's RTD server interface as a designer component. ServerStart stores the host's
 * callback and enables a timer. Each tick calls UpdateTopics, which asks the host to call
 * RefreshData. ConnectData matches the host's topic strings to an entry in the static topic list,
 * either exactly or by "*" patterns that clone a nested topic, and records the host's topic ID in
 * TopicsID; DisconnectData undoes that. Exceptions from user handlers are wrapped and sent through
 * DoError, which raises OnError and shows a dialog unless a handler marks the error handled. The
 * static and installer helpers rewrite COM registry keys, register and cache the shared library,
 * and reverse that on uninstall or rollback.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Configuration.Install;
using System.Xml;
using System.Collections;
using ObroVik.RTD;

namespace ObroVik.RTD
{
	///<summary>
	///Represents the RTD server collection; allows to manage RTD server code 
	///and handle its events, in compliance with some specific standards. 
	///</summary>
	[Guid("E6A71ECF-88A0-4a07-B611-543272C2492A"), ToolboxItem(false),
	Designer("ObroVik.Design.ADXRTDServerModuleDesigner, ObroVik.Design", "System.ComponentModel.Design.IRootDesigner, System")]
	public class ADXRTDServerModule : Component, IRtdServer
	{
		#region Static Fields

		/// <summary>
		/// Represents a reference to the current instance of the ADXRTDServerModule.
		/// </summary>
		public static ADXRTDServerModule CurrentInstance = null;

		#endregion

		#region Fields

		/// <summary>
		/// Enabled by ServerStart and disabled by ServerTerminate; the Interval setter keeps its
		/// period in step with the interval field.
		/// </summary>
		private System.Windows.Forms.Timer rtdTimer;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Ensures the container-clearing loop in Dispose runs at most once.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Host callback stored by ServerStart; while it is null, UpdateTopics does nothing.
		/// </summary>
		private IRTDUpdateEvent rtdUpdateEvent = null;
		/// <summary>
		/// Matches the 5000 ms that InitializeComponent gives the timer and the DefaultValue on
		/// Interval.
		/// </summary>
		private Int32 interval = 5000;
		/// <summary>
		/// Only read by the RegisterForAllUsers setter, to choose "administrator" or "user" in the
		/// loader manifest.
		/// </summary>
		private bool registerForAllUsers = false;

		#endregion

		#region Event Handlers

		/// <summary>
		/// Backing delegates for the three public events; they are changed only through the
		/// synchronized add/remove accessors.
		/// </summary>
		private System.EventHandler RTDInitializeEvent;
		private System.EventHandler RTDFinalizeEvent;
		private OBDELIXError_EventHandler OnErrorEvent;

		#endregion

		#region Events

        /// <summary>
        /// Occurs when Excel starts.
        /// </summary>
        [Description("Occurs when Excel starts."), Category("RTD Server")]
        public event System.EventHandler RTDInitialize 
		{
			// Synchronized instance accessors lock on this object, so concurrent subscribe and
			// unsubscribe calls cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { RTDInitializeEvent += value; } 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { RTDInitializeEvent -= value; }
		}

        /// <summary>
        /// Occurs before Excel begins its unloading process.
        /// </summary>
        [Description("Occurs before Excel begins its unloading process."), Category("RTD Server")]
        public event System.EventHandler RTDFinalize 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { RTDFinalizeEvent += value; } 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { RTDFinalizeEvent -= value; }
		}

        /// <summary>
        /// Occurs when the RTD server code generates an exception.
        /// </summary>
        [Description("Occurs when the RTD server code generates an exception."), Category("RTD Server")]
        public event OBDELIXError_EventHandler OnError 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { OnErrorEvent += value; } 
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { OnErrorEvent -= value; }
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// sender.GetType() is called for the dialog title, so sender must not be null.
		/// OBDELIXExternalException marks an error from server code, and the dialog then names this
		/// server's class instead of the library.
		/// </summary>
		internal void DoError(object sender, Exception e) 
		{
			OBDELIXErrorEventArgs err = new OBDELIXErrorEventArgs(e);
			if(OnErrorEvent != null) 
			{
				OnErrorEvent(err);
			}
			// A handler that sets Handled suppresses the dialog entirely.
			if (err.Handled) 
			{
				return;
			}
			string message;
			if(e is OBDELIXExternalException) 
			{
				message = string.Format
					("An error occured in the code of the {0} server. See 'Details' section to get more detailed information about the error.", this.GetType().Name);
			}
			else 
			{
				message = "An error occured in the code of ObroVik .NET (RTD Server) library. See 'Details' section to get more detailed information about the error.";					
			}
			OBDELIXExceptionManager.ShowDialog(String.Format("{0} error: the RTD server has fired an exception. ", sender.GetType().FullName),
				message, e, MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		public void UnmanagedCallToRegisterClass(Boolean mode) 
		{ }

		/// <summary>
		/// For internal use only
		/// </summary>
		public static void ADXRTDServerRegister(Type t) 
		{
			// Format "B" gives the braced GUID form. The per-user classes key is tried first and
			// HKEY_CLASSES_ROOT is the fallback, so a per-user registration wins when both exist.
			OBDELIXRegistry HKCUClsidKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + t.GUID.ToString("B"), true);
			if(HKCUClsidKey.CurrentKey == null)
				HKCUClsidKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + t.GUID.ToString("B"), true);

			if(HKCUClsidKey.CurrentKey != null) 
			{
				try 
				{
					OBDELIXRegistry inPathKey = OBDELIXRegistry.OpenSubKey(HKCUClsidKey, "InprocServer32", true);
					try 
					{
						if(inPathKey.CurrentKey != null) 
						{
							bool exist = false;
							string innerDir = string.Empty;
							innerDir = (string)inPathKey.CurrentKey.GetValue(@"CodeBase", string.Empty);
							if(innerDir == string.Empty) 
							{
								innerDir = t.Assembly.CodeBase;
							}
							innerDir = innerDir.Replace(@"file:///", string.Empty);
							innerDir = Path.GetDirectoryName(innerDir);
							// The generic loader name is tried first, then the assembly-specific
							// one; for an assembly named MyRtd that is "adxloader.MyRtd.dll".
							string innerPath = Path.Combine(innerDir, "adxloader.dll");
							exist = File.Exists(innerPath);
							if(!exist)
							{
								innerPath = Path.Combine(innerDir, "adxloader." + t.Assembly.GetName().Name + ".dll");
								exist = File.Exists(innerPath);
							}

							if(exist) 
							{
								// When a loader exists, COM is pointed at it instead of the
								// runtime: the InprocServer32 default value becomes the loader
								// path, and the CLSID default value is overwritten with a fixed
								// GUID string.
								inPathKey.CurrentKey.SetValue("", innerPath);

								string key = string.Empty;
								byte[] token = t.Assembly.GetName().GetPublicKeyToken();
								if(token != null) 
								{
									// Each token byte becomes two uppercase hex digits, so bytes
									// {0x0A, 0xFF} give "0AFF". An unsigned assembly yields an
									// empty token, and only the simple name is written.
									for(int i = 0; i < token.GetLength(0); i++) 
									{
										key += String.Format("{0:X2}", token[i]);
									}
								}
								if(key != string.Empty) 
								{
									inPathKey.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name + ", PublicKeyToken=" + key);
								} 
								else 
								{
									inPathKey.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name);
								}
								inPathKey.CurrentKey.DeleteSubKey(t.Assembly.GetName().Version.ToString(4), false);
								HKCUClsidKey.CurrentKey.SetValue("", "{96C735CB-5A71-46B6-8921-84E3C209F7AF}");
							}
							else 
							{
								// Without a loader, a bare "mscoree.dll" default value is replaced
								// with its full path in the system directory.
								string fullPath = (string)inPathKey.CurrentKey.GetValue("", String.Empty);
								if(Globals.CompareOBDELIXStrings(fullPath, "mscoree.dll"))
								{
									string SysDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
									string mscoree = Path.Combine(SysDir, "mscoree.dll");
									inPathKey.CurrentKey.SetValue("", mscoree);
								}
							}
						}
					}
					finally 
					{
						if(inPathKey != null) 
							((IDisposable)inPathKey).Dispose();
					}
				}
				finally 
				{
					// The CLSID key is closed through CurrentKey in every path once it was found,
					// even if the InprocServer32 work throws.
					HKCUClsidKey.CurrentKey.Close();
				}
			}
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		public static void ADXRTDServerUnregister(Type t) 
		{ }

		/// <summary>
		/// Checks each registrable type that has a GUID and a ProgID. Where
		/// HKEY_CLASSES_ROOT\CLSID\{guid}\ProgID names that same ProgID, the InprocServer32 default
		/// becomes the full system path of mscoree.dll. Exceptions are swallowed per type, so one
		/// failing type does not stop the rest.
		/// </summary>
		private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService) 
		{
			Guid guid = Guid.Empty;
			Type[] types = regService.GetRegistrableTypesInAssembly(assembly);
			foreach(Type type in types) 
			{
				try 
				{
					guid	= type.GUID;
					string progid = regService.GetProgIdForType(type);
					if((guid != Guid.Empty) && (progid != string.Empty)) 
					{
						// Guid.ToString() gives the unbraced "D" form, so the braces are added
						// here by hand.
						OBDELIXRegistry clsidProgidKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + "}\\ProgID", false);
						try 
						{
							if(clsidProgidKey.CurrentKey != null) 
							{
								string clsidProgid = (string)clsidProgidKey.CurrentKey.GetValue("", string.Empty);
								if(Globals.CompareOBDELIXStrings(clsidProgid, progid)) 
								{
									OBDELIXRegistry inprocKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + "}\\InprocServer32", true);
									try 
									{
										if(inprocKey.CurrentKey != null) 
										{
											string SysDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
											inprocKey.CurrentKey.SetValue("", System.IO.Path.Combine(SysDir, "mscoree.dll"));
										}
									}
									finally 
									{
										if(inprocKey != null) 
											((IDisposable)inprocKey).Dispose();
									}
								}
							}
						} 
						finally 
						{
							if(clsidProgidKey != null) 
								((IDisposable)clsidProgidKey).Dispose();
						}
					}
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Runs in this order: register the shared library and export its type library (only if it
		/// is not yet in the GAC), add it to the GAC, register the add-in with its code base, then
		/// write a marker key. DoErrorQuestion lets the user abort, and the exception it throws
		/// propagates out of the installer.
		/// </summary>
		internal void DoAfterInstall(InstallContext Context) 
		{
			// "Addin" is the path of the add-in assembly. The shared ObroVik.RTD.dll is expected
			// in the same directory.
			string addinPath = Context.Parameters["Addin"];
			if(addinPath != null && addinPath != string.Empty)
			{
				string addonPath = Path.GetDirectoryName(addinPath);
				RegistrationServices regSevices = new RegistrationServices();

				Assembly asemblyCommon = Assembly.LoadFrom(Path.Combine(addonPath, "ObroVik.RTD.dll"));
				// A shared library already in the GAC is assumed registered, so COM and
				// type-library registration are skipped.
				if(!GACInstall.IsInstalled(asemblyCommon.FullName)) 
				{
					try 
					{
						if(regSevices.RegisterAssembly(asemblyCommon, AssemblyRegistrationFlags.None))
						{
							SetFullPathForMscoree(asemblyCommon, regSevices);
							TypelibExporter tlb = new TypelibExporter();
							System.Runtime.InteropServices.ComTypes.ITypeLib tlbObject  = tlb.ExportAssembly(asemblyCommon);
							if(tlbObject != null)
							{
								Win32.RegisterTypeLib(tlbObject, tlb.TLBName, Path.GetDirectoryName(tlb.TLBName));
							}
						}
					}
					catch(Exception ex)
					{
						DoErrorQuestion(ex.Message, ex.Source);
					}
				}
				try 
				{
					// The add-in path is passed along with the file; RemoveLibrary passes the same
					// path to RemoveAssemblyFromCache.
					GACInstall.AddAssemblyToCache(Path.Combine(addonPath, "ObroVik.RTD.dll"), addinPath);
				}
				catch(Exception ex)
				{
					DoErrorQuestion(ex.Message, ex.Source);
				}

				Assembly asembly = Assembly.LoadFrom(addinPath);
				// RegisterAssembly returns false when no types were registered, which leads to the
				// error question below. SetCodeBase writes the add-in's file location into the
				// registry.
				if(regSevices.RegisterAssembly(asembly,AssemblyRegistrationFlags.SetCodeBase))
				{
					SetFullPathForMscoree(asembly, regSevices);
					try
					{
						// The empty using block only creates the key, which marks this add-in as
						// installed. RemoveLibrary deletes it and counts the ones left. Failures
						// here are ignored.
						using(OBDELIXRegistry registerKey = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\" + asembly.FullName))
						{
						}
					}
					catch{}
				}
				else
				{
					DoErrorQuestion("The assembly " + asembly.FullName + " contains no eligible types.", "ObroVik .NET");
				}
			}
		}

		/// <summary>
		/// Answering Yes returns, and the caller goes on with its next step. Answering No throws an
		/// Exception carrying the message, which ends the caller's sequence.
		/// </summary>
		private void DoErrorQuestion(string message, string source)
		{
			if(System.Windows.Forms.MessageBox.Show(message + " Click 'Yes' to continue.", 
				source, 
				System.Windows.Forms.MessageBoxButtons.YesNo, 
				System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.No)
			{
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Reverses DoAfterInstall: removes this add-in's marker key and, if none remain, a further
		/// products key; then unregisters the add-in. It tears down the shared library only when
		/// its GAC reference count minus one is at most zero, and drops the GAC reference when the
		/// count is positive.
		/// </summary>
		private void RemoveLibrary(string addinPath)
		{
			bool deleted = false;
			if(addinPath != null && addinPath != string.Empty)
			{
				Assembly asembly = Assembly.LoadFrom(addinPath);
				Assembly asemblyCommon = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(addinPath), "ObroVik.RTD.dll"));
				try
				{
					using(OBDELIXRegistry publishedAddins = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\", true))
					{
						if(publishedAddins.CurrentKey != null)
						{
							// DeleteSubKey without a second argument throws if the key is missing;
							// the outer catch then also skips the emptiness check below.
							publishedAddins.CurrentKey.DeleteSubKey(asembly.FullName);
						}
					}
					using(OBDELIXRegistry publishedAddins = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET\\", false))
					{
						// Reopened read-only only to see whether any add-in marker keys remain.
						if(publishedAddins.CurrentKey != null && publishedAddins.CurrentKey.GetSubKeyNames().Length == 0)
						{
							deleted = true;
						}
					}
					if(deleted)
					{
						using(OBDELIXRegistry publishedAddins = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", true))
						{
							if(publishedAddins.CurrentKey != null)
							{
								publishedAddins.CurrentKey.DeleteSubKey("ObroVik .NET", false);
							}
						}
					}
				}
				catch{}

				RegistrationServices regSevices = new RegistrationServices();
				try
				{
					regSevices.UnregisterAssembly(asembly);
				}
				catch(Exception ex)
				{
					DoErrorQuestion(ex.Message, ex.Source);
				}
				int count = 0;
				try
				{
					// If the count cannot be read it stays 0. Then the teardown below runs and GAC
					// removal is skipped. With count 1, both run; with count 2, only the GAC
					// reference is removed.
					count = GACInstall.GetReferenceCount(asemblyCommon.FullName);
				}
				catch
				{}
				if((count - 1) <= 0)
				{
					try 
					{
						System.Guid libID = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(asemblyCommon);
						try 
						{
							// Uses the shared library's major and minor version, e.g. 1.2 gives 1
							// and 2, with LCID 0; failure here is ignored.
							Win32.UnRegisterTypeLib(ref libID, 
								(ushort)asemblyCommon.GetName().Version.Major, 
								(ushort)asemblyCommon.GetName().Version.Minor, 0,
								System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);
						} 
						catch {}

						// Despite the variable name, this is the common Program Files folder; the
						// subfolder is named after the shared library's full assembly name.
						string AppDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
						AppDataDir = Path.Combine(AppDataDir, @"ObroVik\ObroVik .NET\" + asemblyCommon.FullName);
						if(Directory.Exists(AppDataDir))
						{
							Directory.Delete(AppDataDir, true);
						}

						regSevices.UnregisterAssembly(asemblyCommon);
					}
					catch(Exception ex)
					{
						DoErrorQuestion(ex.Message, ex.Source);
					}
				}

				if(count > 0)
				{
					try 
					{
						GACInstall.RemoveAssemblyFromCache(asemblyCommon.FullName, addinPath);
					}
					catch(Exception ex)
					{
						DoErrorQuestion(ex.Message, ex.Source);
					}
				}
			}
		}

		/// <summary>
		/// The add-in path comes from the installer's "Addin" parameter. Every exception is
		/// swallowed, including the one DoErrorQuestion throws on No, so that answer only stops the
		/// remaining RemoveLibrary steps.
		/// </summary>
		internal void DoBeforeUninstall(InstallContext Context) 
		{
			try 
			{
				RemoveLibrary(Context.Parameters["Addin"]);
			}
			catch
			{}
		}

		/// <summary>
		/// Same cleanup as uninstall, so a rolled-back install removes what DoAfterInstall managed
		/// to register.
		/// </summary>
		internal void DoBeforeRollback(InstallContext Context) 
		{
			try 
			{
				RemoveLibrary(Context.Parameters["Addin"]);
			}
			catch
			{}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Publishes this object through the static CurrentInstance before building the timer; the
		/// most recently constructed module overwrites it.
		/// </summary>
		public ADXRTDServerModule()
		{
			ADXRTDServerModule.CurrentInstance = this;
			InitializeComponent();
		}

		/// <summary>
		/// Dispose(false) skips the container-clearing branch and only reaches base.Dispose.
		/// </summary>
		~ADXRTDServerModule()
		{
			Dispose(false);
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Always takes the component at index 0, removes it from the container and disposes it,
		/// until the container is empty; an exception from one component is ignored. The base
		/// GetContainer returns null, so this loop runs only when a subclass overrides it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && !disposed) 
			{
				disposed = true;
				if(this.GetContainer() != null) 
				{
					while(this.GetContainer().Components.Count > 0) 
					{
						try 
						{
							IComponent component = this.GetContainer().Components[0];
							this.GetContainer().Remove(component);
							((IDisposable)component).Dispose();
						}
						catch
						{}
					}
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// The timer is created inside components; the Tick handler is what drives UpdateTopics.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rtdTimer = new System.Windows.Forms.Timer(this.components);
			this.rtdTimer.Interval = 5000;
			this.rtdTimer.Tick += new EventHandler(rtdTimer_Tick);
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Specifies if the RTD server is registered for all users on the current PC (supported in the ObroVik Loader only).
		/// </summary>
		[Description("Specifies if the RTD server is registered for all users on the current PC (supported in the ObroVik Loader only)."), 
		DefaultValue(""),	Browsable(true)]
		public bool RegisterForAllUsers 
		{
			// The setter stores the value first, and it keeps that value whatever happens to the
			// manifest file.
			get { return this.registerForAllUsers; } 
			set 
			{
				this.registerForAllUsers = value;
				// Only in design mode: the project folder comes from a reflective call to
				// GetProjectFolder on the designer. The file edited is
				// Loader\adxloader.dll.manifest under that folder, and a missing file is skipped
				// silently.
				if(DesignMode) 
				{
					System.ComponentModel.Design.IDesignerHost host = GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
					if(host != null) 
					{
						System.ComponentModel.Design.IDesigner designer = host.GetDesigner(this);
						if(designer != null) 
						{
							string ProjectFolder = Convert.ToString(designer.GetType().InvokeMember("GetProjectFolder", BindingFlags.InvokeMethod, null, designer, null));
							ProjectFolder = Path.Combine(ProjectFolder, @"Loader\adxloader.dll.manifest");
							if(File.Exists(ProjectFolder)) 
							{
								try 
								{
									XmlDocument doc = new XmlDocument();
									XmlTextReader tr = null;
									try
									{
										tr = new XmlTextReader(ProjectFolder);
										// A null XmlResolver stops the reader from fetching
										// external DTDs or entities while loading the manifest.
										tr.XmlResolver = null;
										doc.Load(tr);
									}
									finally
									{
										if(tr != null)
											tr.Close();
									}

									// Only the first loaderSettings element is used. If none
									// exists, the XmlException thrown below ends up in the message
									// box.
									XmlNodeList elementsByTagName = doc.GetElementsByTagName("loaderSettings");
									if(elementsByTagName.Count > 0) 
									{
										XmlNode loaderSettings = elementsByTagName[0];
										bool change = false;
										XmlNode privileges = loaderSettings.Attributes.GetNamedItem("privileges");
										if(privileges == null) 
										{
											privileges = doc.CreateAttribute("privileges");
											privileges.Value = registerForAllUsers ? "administrator" : "user";
											loaderSettings.Attributes.Append(privileges as XmlAttribute);
											change = true;
										}
										else 
										{
											string privilegesValue = privileges.Value;
											if(!Globals.CompareOBDELIXStrings(privilegesValue, registerForAllUsers ? "administrator" : "user")) 
											{
												privileges.Value = registerForAllUsers ? "administrator" : "user";
												change = true;
											}
										}
										// The file is rewritten only when the privileges attribute
										// was added or changed, as indented UTF-8.
										if(change) 
										{
											XmlTextWriter txtWriter = null;
											try
											{
												txtWriter =  new XmlTextWriter(ProjectFolder, System.Text.Encoding.UTF8);
												txtWriter.Formatting = Formatting.Indented;
												doc.WriteTo(txtWriter);
												txtWriter.Flush();
											}
											finally
											{
												if(txtWriter != null)
													txtWriter.Close();
											}
										}
									}
									else 
									{
										throw new XmlException("The 'loaderSettings' element doesn't exist in the 'adxloader.dll.manifest' file.");
									}
								}
								catch(Exception ex) 
								{
									// Any failure while reading or writing the manifest is shown
									// to the developer and not rethrown.
									System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The refresh interval (milliseconds).
		/// </summary>
		[Description("The refresh interval (milliseconds)."), DefaultValue(5000), Browsable(true)]
		public int Interval 
		{
			get { return this.interval; } 
			set 
			{
				// Zero or negative values are ignored with no error; the timer is touched only
				// when its period actually differs.
				if(value > 0) 
				{
					this.interval = value;
					if(this.rtdTimer.Interval != this.interval) 
					{
						this.rtdTimer.Interval = this.interval;
					}
				}
			}
		}

		#endregion

		#region IRtdServer implementation

		/// <summary>
		/// For internal use only
		/// </summary>
		public void ShowErrorDialog(object sender, Exception e) 
		{
			// Wrapping makes DoError use the message that blames the server code.
			DoError(sender, OBDELIXExternalException.Wrap(e));
		}
		
		/// <summary>
		/// For internal use only.
		/// </summary>
		int IRtdServer.ServerStart(IRTDUpdateEvent callbackObject)
		{
			// The callback is stored and the timer enabled before RTDInitialize is raised. A
			// throwing handler is reported and 0 is returned to the host; 1 means started.
			this.rtdUpdateEvent = callbackObject;
			this.rtdTimer.Enabled = true;
			if(RTDInitializeEvent != null)
			{
				try
				{
					RTDInitializeEvent(this, EventArgs.Empty);
				}
				catch(Exception ex)
				{
					DoError(this, OBDELIXExternalException.Wrap(ex));
					return 0;// the RTD is not tarted
				}
			}
			return 1;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		object IRtdServer.ConnectData(int topicID, ref Array strings, ref bool getNewValues)
		{			
			// Returns an empty string when strings is null. The strings are joined with no
			// separator, so {"A","BC"} gives "ABC", which is then compared case-sensitively with
			// each topic's Text.
			object result = string.Empty;
			if(strings != null) 
			{
				ADXRTDTopic topic = null;
				string topicStrings = string.Empty;
				for (int i = 0; i < strings.Length; i++)
				{
					topicStrings += (string)strings.GetValue(i);
				}

				int index = IndexOfTopicStrings(topicStrings);
				if(index >= 0) 
				{
					topic = OBDELIXTopicCollection.Topics[index] as ADXRTDTopic;
				}
				else 
				{
					// With no exact match, wildcard matching may create a nested topic and sets
					// index.
					topic = FindNestedTopic(strings, ref index);
				}

				if(topic != null) 
				{
					topic.InternalTopicID = topicID;
					// TopicsID maps the host's topic ID to an index in Topics, which
					// DisconnectData later uses.
					OBDELIXTopicCollection.TopicsID[topicID] = index;
					// A cached OldValue is returned as fresh. Otherwise, if UseStoredValue is
					// false, DefaultValue is returned. If it is true, the result stays an empty
					// string with getNewValues false.
					if(topic.OldValue != null) 
					{
						getNewValues = true;
						result = topic.OldValue;
					}
					else 
					{
						getNewValues = !topic.UseStoredValue;
						if(getNewValues) 
						{
							result = topic.DefaultValue;
						}
					}
					try
					{
						topic.DoConnect();
					}
					catch(Exception ex)
					{
						DoError(this, OBDELIXExternalException.Wrap(ex));
					}
				}
				else 
				{
					// Returned to the cell when no topic, exact or wildcard, matches.
					result = "Unrecognized";
				}
			}

			return result;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		Array IRtdServer.RefreshData(ref int topicCount)
		{
			// Polls every enabled topic whose TopicID is at least zero. It keeps a value only when
			// it changed or the topic does not check old values, and returns null with topicCount
			// 0 when nothing qualifies.
			topicCount = 0;
			Array dataArray = null;
			ADXRTDTopic topic;
			object value = string.Empty;
			
			SortedList val = new SortedList();
			for(int i = 0; i < OBDELIXTopicCollection.Topics.Count; i++) 
			{
				topic = OBDELIXTopicCollection.Topics[i] as ADXRTDTopic;
				if(topic.Enabled && topic.TopicID >= 0) 
				{
					try
					{
						value = topic.DoRefreshData();	
						if(topic.IsValueChanged || (!topic.CheckOldValue)) 
						{						
							// Keying the SortedList by TopicID keeps one value per ID and sorts
							// the output by ID.
							val[topic.TopicID] = value;
						}
					}
					catch(Exception ex)
					{
						DoError(this, OBDELIXExternalException.Wrap(ex));
					}
				}						
			}

			if(val.Count > 0) 
			{
				topicCount = val.Count;
				// Row 0 holds topic IDs and row 1 their values; IDs 7 and 3 give columns (3, v3)
				// then (7, v7).
				dataArray = new object[2, topicCount];
				for (int i = 0; i < topicCount; i++)
				{
					int topicId = (int)val.GetKeyList()[i];
					dataArray.SetValue(topicId, 0 , i);
					dataArray.SetValue(val[topicId], 1 , i);
				}
			}

			return dataArray;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		void IRtdServer.DisconnectData(int topicID)
		{
			// SortedList returns null for an unknown key, so an ID never connected is ignored.
			object index = OBDELIXTopicCollection.TopicsID[topicID];
			if (index != null)
			{				
				ADXRTDTopic topic = OBDELIXTopicCollection.Topics[(int)index] as ADXRTDTopic;
				try
				{
					topic.DoDisconnect();
				}
				catch(Exception ex)
				{
					DoError(this, OBDELIXExternalException.Wrap(ex));
				}

				// The mapping is removed and InternalTopicID reset to -1 even if DoDisconnect
				// threw, since that error is only reported.
				OBDELIXTopicCollection.TopicsID.RemoveAt(OBDELIXTopicCollection.TopicsID.IndexOfKey(topicID));
				topic.InternalTopicID = -1;
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		int IRtdServer.Heartbeat()
		{
			// Always reports the server as alive.
			return 1;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		void IRtdServer.ServerTerminate()
		{
			// Stopping the timer first means no further UpdateNotify calls reach the host while
			// RTDFinalize handlers run.
			this.rtdTimer.Enabled = false;
			if(RTDFinalizeEvent != null)
			{
				try
				{
					RTDFinalizeEvent(this, EventArgs.Empty);
				}
				catch(Exception ex)
				{
					DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		#endregion

		#region Internal Members

		/// <summary>
		/// Linear, case-sensitive search that returns the first topic whose Text equals the joined
		/// strings, or -1.
		/// </summary>
		private int IndexOfTopicStrings(string topic) 
		{
			for(int i = 0; i < OBDELIXTopicCollection.Topics.Count; i++) 
			{
				if(Globals.CompareSensitiveOBDELIXStrings((OBDELIXTopicCollection.Topics[i] as ADXRTDTopic).Text, topic)) 
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A topic's string count k is its number of leading non-empty strings, at most 28 (indices
		/// 0 to 27). Only topics with exactly as many strings as the host sent are tried. Each
		/// position must match or be "*", so {"Quote","*"} matches {"Quote","X1"}; the first match
		/// becomes the parent.
		/// </summary>
		private ADXRTDTopic FindNestedTopic(Array topicStrings, ref int index) 
		{
			int k;
			ADXRTDTopic cur = null;
			ADXRTDTopic parent = null;
			for(int i = 0; i < OBDELIXTopicCollection.Topics.Count; i++) 
			{
				cur = OBDELIXTopicCollection.Topics[i] as ADXRTDTopic;
				k = 0;
				for(; k <= 27; k++) 
				{
					if(cur[k] == string.Empty) 
						break;
				}
				if(topicStrings.Length == k) 
				{
					bool foundTopic = true;
					for(int j = 0; j < k; j++) 
					{
						if(!Globals.CompareOBDELIXStrings(cur[j], (string)topicStrings.GetValue(j)) 
							&& !Globals.CompareOBDELIXStrings(cur[j], "*")) 
						{
							foundTopic = false;
							break;
						}
					}
					if(foundTopic) 
					{
						parent = cur;
						break;
					}
				}
			}

			if(parent != null) 
			{
				// The parent is cloned, given the host's actual strings and added to its
				// NestedTopics. index is set to the last position in Topics, and ConnectData
				// stores that in TopicsID.
				cur = parent.Clone() as ADXRTDTopic;
				index = OBDELIXTopicCollection.Topics.Count - 1;
				for(int i = 0; i < topicStrings.Length; i++) 
				{
					cur[i] = (string)topicStrings.GetValue(i);
				}
				parent.NestedTopics.Add(cur);
				return cur;
			}
			return null;
		}

		/// <summary>
		/// Each tick only asks the host to refresh; the values themselves are read in RefreshData.
		/// </summary>
		private void rtdTimer_Tick(object sender, EventArgs e) 
		{
			UpdateTopics();
		}

		#endregion

		#region Public Method

		/// <summary>
		/// Updates all topics whose events are handling in the module.
		/// </summary>
		public void UpdateTopics() 
		{
			// UpdateNotify makes the host call RefreshData later.
			if(rtdUpdateEvent != null) 
			{
				rtdUpdateEvent.UpdateNotify();
			}
		}

		/// <summary>
		/// For internal use only
		/// </summary>
		public virtual IContainer GetContainer()
		{
			// The base returns null, which makes the Dispose loop a no-op.
			return null;
		}

		#endregion
	}

	#region class OBDELIXTopicCollection

	/// <summary>
	/// Static state shared by every module instance in the process. Topics holds the topic objects,
	/// and TopicsID maps host topic IDs, in sorted key order, to indices into Topics.
	/// </summary>
	internal class OBDELIXTopicCollection
	{
		public static readonly System.Collections.ArrayList Topics = new System.Collections.ArrayList();
		public static readonly SortedList TopicsID = new SortedList();
	}

	#endregion
}
