/*
 * Acts as the designer-hosted root component of a smart tag library. It holds the localized
 * library name, the description and a namespace URI, passes connect, disconnect and error
 * notifications to subscribers, and shows an error dialog when no subscriber handles an error.
 * Static register and unregister methods create or delete per-user Actions and Recognizers keys
 * named after the GUID attributes of the recognizer and action types. Installer hooks read the
 * Addin path from the install context and register the add-in and the shared library beside it for
 * COM, the global assembly cache and a marker key, then undo those steps on uninstall or rollback.
 */
#pragma warning disable 1591
using System;
using System.ComponentModel;
using ObroVik.MSO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Configuration.Install;

namespace ObroVik.SmartTag
{
	/// <summary>
	/// The registration methods probe a CLSID key built from the module type's GUID, which comes
	/// from this Guid attribute when the module type carries it.
	/// </summary>
	[ToolboxItem(false),
	Designer("ObroVik.Design.OBDELIXSmartTagModuleDesigner, ObroVik.Design", "System.ComponentModel.Design.IRootDesigner, System"),
	Guid("A7454E78-030D-4270-8C42-909B1DE21DD9"),
	DesignerSerializer("ObroVik.Design.OBDELIXLocalizedStringsCodeDomSerializer, ObroVik.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public class OBDELIXSmartTagModule : Component
	{
		/// <summary>
		/// Every constructor call sets this, so it refers to the most recently created module,
		/// including the temporary instance that OBDELIXSmartTagRegister creates and then disposes.
		/// </summary>
		public static OBDELIXSmartTagModule CurrentInstance = null;

		private System.ComponentModel.IContainer components;

		#region Dispose
		bool disposed = false;
		/// <summary>
		/// Only an explicit Dispose clears the localized lists and empties the container; the
		/// finalizer passes false and goes straight to the base. The disposed flag makes a repeated
		/// explicit call skip the cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( !disposed )
				{
					disposed = true;
					this.libraryName.Clear();
					this.description.Clear();
					if (this.GetContainer() != null)
					{
						// Always takes the first component, removes it and then disposes it, so
						// the loop ends once the container is empty; errors from a single
						// component are swallowed. GetContainer returns null in this class, so
						// this loop runs only when a derived class overrides it.
						while (this.GetContainer().Components.Count > 0)
						{
							try
							{
								IComponent comp = this.GetContainer().Components[0];
								this.GetContainer().Remove(comp);
								comp.Dispose();
							}
							catch
							{
							}
						}
					}
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region constructor/destructor & other stuff
		
		#region designer support
		/// <summary>
		/// Creates empty localized lists, so LibraryName and Description are not null after
		/// construction.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.libraryName = new OBDELIXLocalizedList();
			this.description = new OBDELIXLocalizedList();
		}
		#endregion

		public OBDELIXSmartTagModule() : base()
		{
			// Assigned before InitializeComponent, so CurrentInstance already points here while
			// the lists are still null.
			CurrentInstance = this;
		
			InitializeComponent();
		}

		~OBDELIXSmartTagModule()
		{
			this.Dispose(false);
		}

		#endregion

		/// <summary>
		/// Virtual so that a derived class can supply its container; the null returned here makes
		/// Dispose skip component cleanup.
		/// </summary>
		public virtual System.ComponentModel.IContainer GetContainer()
		{
			return null;
		}

		private string namespaceURI = "";
		[CategoryAttribute("Smart Tag"),
		DescriptionAttribute("Occurs when the smart tag library is disconnected.")]
		public event System.EventHandler RecognizerFinalize;

		[CategoryAttribute("Smart Tag"),
		DescriptionAttribute("Occurs when the smart tag library is connected.")]
		public event OBDELIXSmartTagInitialize_EventHandler RecognizerInitialize;

		[CategoryAttribute("Smart Tag"),
		DescriptionAttribute("Occurs when an exception is raised by the smart tag library.")]
		public event OBDELIXError_EventHandler OnError;

		#region BrowsableAttribute properties
#pragma warning disable 0618
		[Obsolete("The 'UseShim' property is deprecated"  + 
			" in the current ObroVik version. Please use the ObroVik loader as a shim for your project."),
		DescriptionAttribute("Returns or sets a boolean value indicating whether the Smart Tag module uses a shim."),
		DefaultValue(false), Browsable(false)]
		public bool UseShim
		{
			get{return useShim;}
			set{useShim = value;}
		}
#pragma warning restore 0618

		[DescriptionAttribute("The name of the smart tag library."),
		Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter("ObroVik.Design.OBDELIXLocalizedStringsConverter, ObroVik.Design")]
		public OBDELIXLocalizedList LibraryName
		{
			get {return libraryName;}
			// A null assignment is replaced by a new empty list, which keeps the property usable
			// by Dispose and by the error message.
			set
			{
				this.libraryName = value;
				if (this.libraryName == null)
				{
					this.libraryName = new OBDELIXLocalizedList();
				}
			}
		}

		[DescriptionAttribute("The description of the smart tag library."),
		Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter("ObroVik.Design.OBDELIXLocalizedStringsConverter, ObroVik.Design")]
		public OBDELIXLocalizedList Description
		{
			get {return description;}
			// Same null replacement as LibraryName, so Dispose can always clear the list.
			set
			{
				this.description = value;
				if (this.description == null)
				{
					this.description = new OBDELIXLocalizedList();
				}
			}
		}

		private bool useShim = false;
		OBDELIXLocalizedList description = null;
		OBDELIXLocalizedList libraryName = null;
		[DescriptionAttribute("A string that represents the unique name of the Smart Tag module."),
		DefaultValue(""), Browsable(true)]
		public string NamespaceURI
		{
			get{return namespaceURI;}
			// Removes every space, so "My Tag Library" is stored as "MyTagLibrary"; null becomes
			// an empty string, which matches the DefaultValue.
			set
			{
				if (value != null)
				{
					namespaceURI = value.Replace(" ", "");
				}
				else
				{
					namespaceURI = string.Empty;
				}
			}
		}

		#endregion

		#region OBDELIXErrorEventHandler
		/// <summary>
		/// Passes the exception through OBDELIXExternalException.Wrap before DoError. When the
		/// wrapper has that type, DoError picks the message that names this library.
		/// </summary>
		public void ShowErrorDialog (Object sender, Exception e)
		{
			this.DoError(sender, OBDELIXExternalException.Wrap(e));
		}

		/// <summary>
		/// Forwards the host application name to RecognizerInitialize subscribers; with no
		/// subscriber nothing happens.
		/// </summary>
		internal void DoRecognizerInitialize(Object sender, string applicationName)
		{
			if (this.RecognizerInitialize != null)
			{
				this.RecognizerInitialize(sender, applicationName);
			}
		}
		/// <summary>
		/// Raises RecognizerFinalize with empty event data when at least one subscriber is
		/// attached.
		/// </summary>
		internal void DoRecognizerFinalize(Object sender)
		{
			if (this.RecognizerFinalize != null)
			{
				this.RecognizerFinalize(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises OnError first; a subscriber that sets Handled suppresses the dialog. Otherwise an
		/// OBDELIXExternalException gets a message naming LibraryName, formatted through its
		/// ToString, and any other or null exception gets the generic message. sender must not be
		/// null here, because its type name goes into the dialog title.
		/// </summary>
		internal void DoError(Object sender, Exception e)
		{
			OBDELIXErrorEventArgs args = new OBDELIXErrorEventArgs(e);
			if (OnError != null)
			{
				this.OnError(args);
			}
			if (!args.Handled)
			{
				string errMessage;
				if (e != null && e is OBDELIXExternalException)
				{
					errMessage = 
						string.Format("An error occured in the code of the {0} smart tag. See 'Details' section to get more detailed information about the error.", 
						this.LibraryName);
				}
				else
				{
					errMessage = 
						"An error occured in the code of ObroVik .NET (Smart Tag) library. See 'Details' section to get more detailed information about the error.";
				}
				
				OBDELIXExceptionManager.ShowDialog(
					String.Format("{0} error: the smart tag has fired an exception. ", sender.GetType().FullName), 
					errMessage, e, MessageBoxButtons.OK, 
					MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
			}
		}
		#endregion

		public void UnmanagedCallToRegisterClass(bool mode)
		{
		}

		#region Registration
		
		/// <summary>
		/// Writes two empty keys under the current user, one for the action type and one for the
		/// recognizer type, each named by that type's GuidAttribute value in braces, so the
		/// attribute value must be given without braces. The module's CLSID key is only probed, to
		/// decide whether the host process must be checked.
		/// </summary>
		public static void OBDELIXSmartTagRegister(Type module, Type recognizer, Type action)
		{
			OBDELIXRegistry reg = null;
			bool obdelixInstall = false;
			try
			{
				try
				{
					// If the CLSID key is missing under the current user, obdelixInstall is set
					// and the probe moves to ClassesRoot. The key is only opened and closed, and
					// any failure is ignored, so obdelixInstall keeps whatever value it had when
					// the exception occurred.
					reg = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + module.GUID.ToString("B"), true);
					if (reg.CurrentKey == null)
					{
						obdelixInstall = true;
						reg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + module.GUID.ToString("B"), true);
					}
				}
				catch{}
			}
			finally
			{
				if (reg != null && reg.CurrentKey != null)
				{
					reg.CurrentKey.Close();
				}
			}

			string recognizerID = string.Empty;
			string actionID = string.Empty;

			// Takes the first attribute whose type name matches GuidAttribute; a type without one
			// leaves its ID empty, and then no key is written.
			foreach (Attribute attr in recognizer.GetCustomAttributes(false))
			{
				if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute"))
				{
					recognizerID = (attr as GuidAttribute).Value;
					break;
				}
			}

			foreach (Attribute attr in action.GetCustomAttributes(false))
			{
				if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute"))
				{
					actionID = (attr as GuidAttribute).Value;
					break;
				}
			}

			{
				string processName = string.Empty;
				// The process name is read only when the class was not found under the current
				// user, and an empty name passes the check. Otherwise keys are written only when
				// the name contains none of DEVENV, VCSEXPRESS or VBEXPRESS, with -1 from
				// IndexOfOBDELIXString meaning not found.
				if (obdelixInstall)
				{
					processName = Process.GetCurrentProcess().MainModule.ModuleName;
				}
				if (
					processName == string.Empty || 
					(Globals.IndexOfOBDELIXString(processName, "DEVENV") == -1 &&
					Globals.IndexOfOBDELIXString(processName, "VCSEXPRESS") == -1 &&
					Globals.IndexOfOBDELIXString(processName, "VBEXPRESS") == -1
					))
				{
					if (recognizerID != string.Empty && actionID != string.Empty)
					{
						// Creating the module runs its constructor, so CurrentInstance now refers
						// to this temporary instance. When its UseShim is true no keys are
						// written, and it is disposed either way.
						OBDELIXSmartTagModule smartTagModule = System.Activator.CreateInstance(module) as OBDELIXSmartTagModule;
						if (smartTagModule != null)
						{
							if (!smartTagModule.UseShim)
							{
								{
									try 
									{
										// The using blocks are empty on purpose: creating each key
										// is the whole effect, and disposing closes it. Failures
										// are ignored.
										using (OBDELIXRegistry key0 = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions\{" + actionID.ToString() + "}"))
										{
										}
										using (OBDELIXRegistry key1 = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers\{" + recognizerID.ToString() + "}"))
										{
										}
									}
									catch
									{
									}
								}
							}
							smartTagModule.Dispose();
						}
					}
				}
			}
		}

		#region UnRegistration
		/// <summary>
		/// Uses the same CLSID probe and process-name check as registration, but reads the GUIDs
		/// only after the check passes. It deletes the two subkeys from the Actions and Recognizers
		/// keys instead of creating them.
		/// </summary>
		public static void OBDELIXSmartTagUnregister(Type module, Type recognizer, Type action)
		{
			OBDELIXRegistry reg = null;
			bool obdelixInstall = false;

			try
			{
				reg = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + module.GUID.ToString("B"), true);
				if (reg.CurrentKey == null)
				{
					obdelixInstall = true;
					reg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + module.GUID.ToString("B"), true);
				}
			}
			catch{}
			finally
			{
				if (reg != null && reg.CurrentKey != null)
				{
					reg.CurrentKey.Close();
				}
			}

			string processName = string.Empty;
			if (obdelixInstall)
			{
				processName = Process.GetCurrentProcess().MainModule.ModuleName;
			}
			if (processName == string.Empty || 
				(Globals.IndexOfOBDELIXString(processName, "DEVENV") == -1 &&
				Globals.IndexOfOBDELIXString(processName, "VCSEXPRESS") == -1 &&
				Globals.IndexOfOBDELIXString(processName, "VBEXPRESS") == -1
				))
			{
				string recognizerID = string.Empty;
				string actionID = string.Empty;
				
				foreach (Attribute attr in recognizer.GetCustomAttributes(false))
				{
					if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute"))
					{
						recognizerID = (attr as GuidAttribute).Value;
						break;
					}
				}

				foreach (Attribute attr in action.GetCustomAttributes(false))
				{
					if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute"))
					{
						actionID = (attr as GuidAttribute).Value;
						break;
					}
				}

				// Both IDs must be found; any failure while opening or deleting, including a
				// missing parent key, is swallowed.
				if (recognizerID != string.Empty && actionID != string.Empty)
				{
					try
					{
						using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true))
						{
							if (key.CurrentKey != null)
							{
								key.CurrentKey.DeleteSubKey("{" + actionID + "}", false);
							}
						}
						using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true))
						{
							if (key.CurrentKey != null)
							{
								key.CurrentKey.DeleteSubKey("{" + recognizerID + "}", false);
							}
						}
					}
					catch{}
				}
			}
		}

		#region Registration & Unregistration stuff

		/// <summary>
		/// Sets the InprocServer32 default value of each registrable type to mscoree.dll in the
		/// system folder, but only for types whose registered ProgID value matches the ProgID that
		/// RegistrationServices computes. A failure on one type is ignored and the loop moves to
		/// the next.
		/// </summary>
		private void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService)
		{
			Guid iid = Guid.Empty;
			string tmpProgId;
			Type[] typeArr = regService.GetRegistrableTypesInAssembly(assembly);
			foreach (Type type in typeArr)
			{
				try
				{
					iid = type.GUID;
					tmpProgId = regService.GetProgIdForType(type);

					if (iid != Guid.Empty && tmpProgId != string.Empty)
					{
						using (OBDELIXRegistry key = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + iid.ToString() + "}\\ProgID", false))
						{
							if (key.CurrentKey != null)
							{
								string s = (string)key.CurrentKey.GetValue("", string.Empty);
								if (Globals.CompareOBDELIXStrings(s, tmpProgId))
								{
									using (OBDELIXRegistry subkey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + iid.ToString() + "}\\InprocServer32", true))
									{
										if (subkey.CurrentKey != null)
										{
											subkey.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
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
		/// Expects the Addin parameter to hold the add-in assembly path; an empty or missing value
		/// does nothing. The shared library is loaded from the same folder and is COM-registered
		/// with its type library only when it is not yet in the global assembly cache. It is then
		/// added to the cache with the add-in path as the reference.
		/// </summary>
		internal void DoAfterInstall(System.Configuration.Install.InstallContext Context)
		{
			string str = Context.Parameters["Addin"];
			if (str != null && str != string.Empty)
			{
				string folderName =	Path.GetDirectoryName(str); 
				RegistrationServices regService = new RegistrationServices();
				Assembly assembly;
				assembly = System.Reflection.Assembly.LoadFrom(Path.Combine(folderName, "ObroVik.SmartTag.dll"));
				
				if (!GACInstall.IsInstalled(assembly.FullName))
				{
					try
					{
						if (regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.None))
						{
							SetFullPathForMscoree(assembly, regService);
							TypelibExporter exporter = new TypelibExporter();
							System.Runtime.InteropServices.ComTypes.ITypeLib typeLib = exporter.ExportAssembly(assembly);
							if (typeLib != null)
							{
								Win32.RegisterTypeLib(typeLib, exporter.TLBName, Path.GetDirectoryName(exporter.TLBName));
							}
						}
					}
					catch (Exception e)
					{
						this.DoErrorQuestion(e.Message, e.Source);
					}
				}

				try
				{
					GACInstall.AddAssemblyToCache(Path.Combine(folderName, "ObroVik.SmartTag.dll"), str);
				}
				catch (Exception e)
				{
					this.DoErrorQuestion(e.Message, e.Source);
				}
				
				Assembly da_assembly = System.Reflection.Assembly.LoadFrom(str);
				// RegisterAssembly returning false means the add-in has no registrable types, and
				// this is reported through DoErrorQuestion. On success a LocalMachine key named
				// after the add-in's full name marks it as installed, and RemoveLibrary later
				// counts these keys.
				if (regService.RegisterAssembly(da_assembly, AssemblyRegistrationFlags.SetCodeBase))
				{
					SetFullPathForMscoree(da_assembly, regService);
					try
					{
						using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.CreateKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\" + da_assembly.FullName))
						{
						}
					}
					catch { }
				}
				else
				{
					this.DoErrorQuestion( "The assembly " + da_assembly.FullName + " contains no eligible types.", "ObroVik .NET"); 
				}
			}
		}

		/// <summary>
		/// Yes returns and lets the caller continue, and No throws a new Exception carrying the
		/// message. From DoAfterInstall that exception leaves the method. The uninstall and
		/// rollback wrappers swallow it, so answering No there only skips the remaining removal
		/// steps.
		/// </summary>
		private void DoErrorQuestion(string message, string source)
		{
			if (MessageBox.Show(message + " Click 'Yes' to continue.", source, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
			{
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Undoes DoAfterInstall for the given add-in path. It removes the add-in's marker key,
		/// unregisters the add-in, then unregisters or dereferences the shared library depending on
		/// how many cache references it still has.
		/// </summary>
		private void RemoveLibrary(string addinPath)
		{
			bool last = false;
			if (addinPath != null && addinPath != string.Empty)
			{
				System.Reflection.Assembly assemblyAddin = System.Reflection.Assembly.LoadFrom(addinPath);
				System.Reflection.Assembly tmpAssembly = System.Reflection.Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(addinPath), "ObroVik.SmartTag.dll"));
				try
				{
					using (OBDELIXRegistry lkey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\", true))
					{
						if (lkey.CurrentKey != null)
						{
							lkey.CurrentKey.DeleteSubKey(assemblyAddin.FullName);
						}
					}
					using (OBDELIXRegistry lkey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\", false))
					{
						if (lkey.CurrentKey != null && lkey.CurrentKey.GetSubKeyNames().Length == 0)
						{
							last = true;
						}
					}
					// When the add-in's marker was the last subkey, a sibling key under
					// InstalledProducts is deleted as well.
					if (last)
					{
						using (OBDELIXRegistry lkey = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\", true))
						{
							if (lkey.CurrentKey != null)
							{
								lkey.CurrentKey.DeleteSubKey("ObroVik .NET", false);
							}
						}
					}
				}
				catch {}

				// unregister assemblyAddin
				RegistrationServices regService = new RegistrationServices();
				try
				{
					regService.UnregisterAssembly(assemblyAddin);
				}
				catch (Exception e)
				{
					this.DoErrorQuestion(e.Message, e.Source);
				}

				// unregister tmpAssembly is required
				int count = 0;
				try
				{
					count = GACInstall.GetReferenceCount(tmpAssembly.FullName);
				}
				catch{}
				if (count - 1 <= 0)
				{
					try
					{
						Guid libID = Marshal.GetTypeLibGuidForAssembly(tmpAssembly);
						try
						{
							// Identifies the type library by the GUID derived from the assembly
							// and by the assembly's major and minor version, with locale 0 and the
							// 32-bit system kind. A failure here does not stop the folder
							// deletion.
							Win32.UnRegisterTypeLib(ref libID,(ushort)tmpAssembly.GetName().Version.Major,(ushort)tmpAssembly.GetName().Version.Minor,0, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);
						}
						catch{}

						// explicitly remove the SmartTag libraries (the CopyLocal property has no sense for the SmartTag libraries)
						string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
						// The folder under common program files is named after the assembly's full
						// name and is deleted recursively with all its contents.
						folder = System.IO.Path.Combine(folder,  @"ObroVik\ObroVik .NET\" + tmpAssembly.FullName);
						if (System.IO.Directory.Exists(folder))
						{
							System.IO.Directory.Delete(folder, true);
						}
				
						regService.UnregisterAssembly(tmpAssembly);
					}
					catch (Exception e)
					{
						this.DoErrorQuestion(e.Message, e.Source);
					}
				}
				if (count > 0)
				{
					try
					{
						GACInstall.RemoveAssemblyFromCache(tmpAssembly.FullName, addinPath);
					}
					catch (Exception e)
					{
						this.DoErrorQuestion(e.Message, e.Source);
					}
				}
			}
		}

		/// <summary>
		/// Any exception from RemoveLibrary, including the one raised when the user answers No, is
		/// swallowed so the uninstall can go on.
		/// </summary>
		internal void DoBeforeUninstall(System.Configuration.Install.InstallContext Context)
		{
			try
			{
				this.RemoveLibrary(Context.Parameters["Addin"]);
			}
			catch{}
		}

		/// <summary>
		/// Rollback runs the same removal as uninstall, and its errors are swallowed in the same
		/// way.
		/// </summary>
		internal void DoBeforeRollback(System.Configuration.Install.InstallContext Context)
		{
			try
			{
				this.RemoveLibrary(Context.Parameters["Addin"]);
			}
			catch{}
		}
		#endregion

		#endregion

		#endregion
	}
}
#pragma warning restore 1591
