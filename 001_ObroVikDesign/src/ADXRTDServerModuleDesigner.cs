/*
 * Provides the design-time experience for an ADXRTDServerModule: verbs to add a topic, to edit
 * host runtime config files and to show an About box, plus register and unregister verbs in
 * express editions. Register and unregister find this process's development environment object
 * through the running object table. They attach DoBeforeBuild and DoAfterBuild to its build
 * events, switch RegisterForComInterop on the matching configurations and rebuild. The verb
 * handler fills fields (mode, primaryOutput, currentProject, the manifest values) that the two
 * build handlers then read in order. DoBeforeBuild copies loader files and reads the manifest, and
 * DoAfterBuild updates manifests and runs RegistrationRunnerRTD.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Reflection;
using System.IO;

using ObroVik.MSO;
using EDTE = EnvDTE;
using ObroVik.RTD;

namespace ObroVik.Design
{
	/// <summary>
	/// Hidden from COM. Initialize expects the designed component to be an ADXRTDServerModule, and
	/// the error paths report through that instance.
	/// </summary>
	[ComVisible(false)]
	public class ADXRTDServerModuleDesigner : ComponentDocumentDesigner
	{
		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		public static extern int GetForegroundWindow();
		
		#region Fields

		/// <summary>
		/// Set in Initialize from the designed component. It is null if the component is of another
		/// type, and the error handlers call ShowErrorDialog on it.
		/// </summary>
		private ObroVik.RTD.ADXRTDServerModule instance = null;
		/// <summary>
		/// Kept so Dispose can detach the ComponentAdding handler that Initialize attached.
		/// </summary>
		private IComponentChangeService iComponentChangeService = null;
		/// <summary>
		/// Built on the first read of Verbs and returned unchanged afterwards.
		/// </summary>
		private DesignerVerbCollection verbCollection = null;

		/// <summary>
		/// Filled by GetDTE and overwritten on every call. DoAfterBuild uses whatever it last held.
		/// </summary>
		private object dteObj = null;

		/// <summary>
		/// Set to Register or Unregister by the verb handlers before the rebuild. VSLangRebuild and
		/// DoAfterBuild read it, and DoAfterBuild puts it back to Unknown.
		/// </summary>
		private OBDELIXMode mode = OBDELIXMode.Unknown;
		/// <summary>
		/// Output file path from GetPrimaryOutput. While it is empty, DoAfterBuild does nothing.
		/// </summary>
		private string primaryOutput = string.Empty;

		/// <summary>
		/// DoBeforeBuild acts only while this is non-null and then clears it, so loader copying
		/// runs once per verb.
		/// </summary>
		private ObroVik.MSO.IVSProject currentProject = null;
		/// <summary>
		/// Kind, folder and configuration name are captured during the verb and the build so
		/// DoAfterBuild can pass them to RegistrationRunnerRTD.Execute.
		/// </summary>
		private string currentProjectKind = string.Empty;
		private string currentProjectFolder = string.Empty;
		private string currentConfigurationName = string.Empty;

		/// <summary>
		/// Values parsed from the Loader manifest in DoBeforeBuild. DoAfterBuild compares them with
		/// freshly computed values to decide whether to rewrite the manifests.
		/// </summary>
		private string manifestPublicToken = string.Empty;
		private string manifestAssemblyName = string.Empty;
		private string manifestXllClass = string.Empty;

		#endregion

		#region Constructor

		public ADXRTDServerModuleDesigner()
		{

		}
		#endregion
		#region Get DTE from ROT
		/// <summary>
		/// Null until GetDTE has bound an object from the running object table.
		/// </summary>
		public object DTEObj
		{
			get
			{
				return dteObj;
			}
		}
		
		/// <summary>
		/// Enumerates the running object table one moniker at a time. A display name starting with
		/// "!VisualStudio.DTE" and ending with this process id is taken at once. A name with an
		/// .sln extension is taken when its object's Parent main window handle equals this
		/// process's main window, or when no main window could be found. If no moniker matches,
		/// dteObj keeps the object of the last moniker enumerated.
		/// </summary>
		private void GetDTE()
		{
			int hr;
			UCOMIRunningObjectTable uco;
			UCOMIEnumMoniker uce;
			Win32.GetRunningObjectTable(0, out uco);
			uco.EnumRunning(out uce);
			uce.Reset();

			UCOMIMoniker[] monikers = new UCOMIMoniker[1];
			UCOMIBindCtx mcBindCtx;
			string curObjName;
			System.IntPtr pWnd = System.IntPtr.Zero;
			bool shellMode = false;
			// Process id as text, matched against the end of each display name.
			string pid = Process.GetCurrentProcess().Id.ToString();
			// MainWindowFinder throwing switches to shellMode, which accepts the first solution
			// moniker without comparing window handles.
			try
			{
				int procID = Process.GetCurrentProcess().Id;
				pWnd = MainWindowFinder.Find(procID);
			}
			catch
			{
				shellMode = true;
			}
			// Next returns 0 while it fetched a moniker into monikers[0].
			while (uce.Next(1, monikers, out hr) == 0)
			{
				Win32.CreateBindCtx(0, out mcBindCtx);
				monikers[0].GetDisplayName(mcBindCtx, null, out curObjName);
				// Bound for every moniker so the .sln branch can read the object's Parent.
				uco.GetObject(monikers[0], out dteObj);
				if (curObjName.StartsWith("!VisualStudio.DTE") && curObjName.EndsWith(pid))
				{
					uco.GetObject(monikers[0], out dteObj);
					break;
				}
				if (Path.HasExtension(curObjName) && Globals.CompareOBDELIXStrings(Path.GetExtension(curObjName), ".sln"))
				{
					// Everything is late-bound through reflection: Parent, then its MainWindow,
					// then the HWnd number that is compared with pWnd.
					object objParent = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
					object objMainWindow = objParent.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, objParent, null);
					int phWnd = Convert.ToInt32(objMainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objMainWindow, null));
					if (pWnd == (System.IntPtr) phWnd || shellMode)
					{
						dteObj = objParent;
						break;
					}
				}
			}
		}
		#endregion
		#region Custom Verbs
		/// <summary>
		/// The verb list is built once and cached, so the process name is checked only on the first
		/// read.
		/// </summary>
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				if(verbCollection == null)
				{
					// Verbs that appear in every edition; cmdOffset shifts them behind the
					// optional register pair.
					int BASE_CMD_LENGTH = 3;
					int cmdOffset = 0;
					// In an express edition (module name containing VCSEXPRESS or VBEXPRESS) the
					// array gets 3 + 2 = 5 slots: 0 Register, 1 Unregister, 2 Add RTD Topic, 3
					// Host configuration, 4 About. Elsewhere it has three slots starting at Add
					// RTD Topic.
					string progName = Process.GetCurrentProcess().MainModule.ModuleName;
					if(Globals.IndexOfOBDELIXString(progName, "VCSEXPRESS") >= 0 || Globals.IndexOfOBDELIXString(progName, "VBEXPRESS") >= 0)
						cmdOffset = 2;
					DesignerVerb[] verbs = new DesignerVerb[BASE_CMD_LENGTH + cmdOffset];
					if(cmdOffset > 0)
					{
						verbs[0] = new DesignerVerb("Register OBDELIX Project", new System.EventHandler(this.OnVerbRegister));
						verbs[1] = new DesignerVerb("Unregister OBDELIX Project", new System.EventHandler(this.OnVerbUnregister));
					}
					verbs[cmdOffset] = new DesignerVerb("Add RTD Topic", new System.EventHandler(this.OnVerbAddTopic));
					verbs[cmdOffset + 1] = new DesignerVerb("Host configuration", new System.EventHandler(this.OnVerbHostConfig));
					verbs[cmdOffset + 2] = new DesignerVerb("About...",	new System.EventHandler(this.OnVerbAbout));
					verbCollection = new DesignerVerbCollection(verbs);
				}
				return verbCollection;
			}
		}
		#endregion
		#region Initialization
		/// <summary>
		/// Records the module and subscribes to ComponentAdding so Windows Forms controls are
		/// refused on this design surface. Dispose undoes the subscription.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			instance = component as ObroVik.RTD.ADXRTDServerModule;
			
			iComponentChangeService = (IComponentChangeService) this.GetService(typeof(IComponentChangeService));
			if (iComponentChangeService != null) 
				iComponentChangeService.ComponentAdding += 
					new ComponentEventHandler(this.ComponentAdding);
		}
		#endregion

		#region GetTypeName
		/// <summary>
		/// Creates the DTTools COM class from the first of three ProgIDs that is registered and
		/// throws if none is. It then late-binds GetTypeName(index), converts the result to a
		/// string and releases the COM object, so every call creates a fresh instance.
		/// </summary>
		private string GetTypeName(int index)
		{
			string result = "";
			Type t = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
			if (t == null)
				t = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
			if (t == null)
				t = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
			if (t == null)
				throw new Exception("Class DTTools is not registered.");
			object o = Activator.CreateInstance(t);
			Type ot = o.GetType();
			// The index is passed as the only argument of the late-bound call.
			result = Convert.ToString(ot.InvokeMember("GetTypeName", BindingFlags.InvokeMethod , null, o, new object[] {index}));
			Marshal.ReleaseComObject(o);
			o = null;
			return result;
		}
		#endregion

		#region Verb Handlers
		/// <summary>
		/// Resolves type name number 5 from DTTools through the designer host and creates that
		/// component inside a designer transaction, then selects it. A missing host or unresolved
		/// type does nothing, while a missing DTTools registration lets GetTypeName's exception
		/// leave the handler.
		/// </summary>
		private void OnVerbAddTopic(object sender, EventArgs e)
		{
			IDesignerHost idh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (idh != null)
			{
				Type t = idh.GetType(GetTypeName(5));
				if (t != null)
					using (DesignerTransaction transaction = idh.CreateTransaction("Creating new ObroVik.RTD.ADXRTDTopic..."))
					{
						IComponent c = idh.CreateComponent(t);
						transaction.Commit();
						ISelectionService iSelSvc = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if (iSelSvc != null)
							iSelSvc.SetSelectedComponents(new IComponent[] { c });
					}
			}
		}

		/// <summary>
		/// Shows the About dialog modally with a fixed status text and disposes it afterwards.
		/// </summary>
		private void OnVerbAbout(object sender, EventArgs e)
		{
			About a = new About();
			if (a != null)
			{
				a.Status = "Registered";
				a.ShowDialog();
				a.Dispose();
			}
		}

		/// <summary>
		/// Returns the directory of the first active solution project's file. It returns empty when
		/// no project is active or any step throws. Failures, including no environment found, go to
		/// a message box instead of the caller.
		/// </summary>
		public string GetProjectFolder()
		{
			try
			{
				GetDTE();
				if(DTEObj == null)
					throw new ApplicationException("Error: The active process of Visual Studio is not found.");
				EDTE.Project p = null;
				Array projects = (Array)DTEObj.GetType().InvokeMember("ActiveSolutionProjects",BindingFlags.GetProperty,null,DTEObj,null);
				if (projects.Length == 0)
					return string.Empty;
				p = projects.GetValue(0) as  EDTE.Project;
				// For example, a project file at folder\P.csproj yields folder.
				string s = p.FileName;
				return Path.GetDirectoryName(s);
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message,ex.Source,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			return string.Empty;
		}

		/// <summary>
		/// Fills the second column of a host row. It shows "Not Installed" when
		/// Globals.IsHostInstalled fails, otherwise "Default". "Default" is replaced by the version
		/// attribute of the first supportedRuntime or requiredRuntime element in configName beside
		/// the host executable. Read errors are swallowed and leave "Default". For example, a host
		/// at dir\excel.exe with configName excel.exe.config reads dir\excel.exe.config.
		/// </summary>
		private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{
			string hostLocation = string.Empty;
			if(Globals.IsHostInstalled(id, ref hostLocation))
			{
				item.SubItems[1].Text = "Default";
				string f = Path.Combine(Path.GetDirectoryName(hostLocation), configName);
				if (File.Exists(f))
				{
					string vers;
					XmlTextReader r = null;
					try
					{
						r = new XmlTextReader(f);
						r.XmlResolver = null;
						// MoveToContent lands on the root element and Read steps past it, so the
						// loop scans the nodes inside.
						r.MoveToContent();
						r.Read();
						while (!r.EOF)
						{
							r.Read();
							r.MoveToContent();
							if (r.NodeType == XmlNodeType.Element)
							{
								if (Globals.CompareOBDELIXStrings(r.Name, "SUPPORTEDRUNTIME") || Globals.CompareOBDELIXStrings(r.Name, "REQUIREDRUNTIME"))
								{
									vers = r["version"];
									if (vers != null && vers != string.Empty)
									{
										item.SubItems[1].Text = vers;
										// Only the first non-empty version is shown.
										break;
									}
								}
							}
						}
					}
					catch {}
					finally
					{
						if (r != null)
							r.Close();
					}
				}
			}
			else
				item.SubItems[1].Text = "Not Installed";
			return item;
		}

		/// <summary>
		/// Writes a row's chosen version back to the host's config file, and only for installed
		/// hosts. A value equal to DEFAULT (via CompareOBDELIXStrings) drops the runtime pin. Any
		/// other value sets or creates configuration/startup/supportedRuntime with that version. A
		/// missing file is created only for a non-default value.
		/// </summary>
		private void SetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{
			string hostLocation = string.Empty;
			if(Globals.IsHostInstalled(id, ref hostLocation))
			{
				string vers = item.SubItems[1].Text;
				string f = Path.Combine(Path.GetDirectoryName(hostLocation), configName);
				if (File.Exists(f))
				{
					try
					{
						XmlDocument d = new XmlDocument();
						XmlTextReader r = null;
						try
						{
							r = new XmlTextReader(f);
							r.XmlResolver = null;
							d.Load(r);
						}
						finally
						{
							if (r != null)
								r.Close();
						}

						XmlNodeList l = d.GetElementsByTagName("configuration");
						if (l.Count > 0)
						{
							XmlNode n = l[0];
							// Without a startup element, a default choice writes nothing and a
							// non-default one appends startup/supportedRuntime.
							XmlElement e = n["startup"];
							if (e != null)
							{
								n = e;
								// requiredRuntime is removed whenever startup exists, whatever the
								// chosen version.
								e = n["requiredRuntime"];
								if (e != null)
									n.RemoveChild(e);
								e = n["supportedRuntime"];
								if (e != null)
								{
									// A non-default value sets the version attribute, adding it if
									// absent. DEFAULT removes supportedRuntime. Either way the
									// document is saved.
									if (!Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
									{
										XmlNode attr = e.Attributes.GetNamedItem("version");
										if (attr == null)
										{
											attr = d.CreateAttribute("version");
											attr.Value = vers;
											e.Attributes.Append(attr as XmlAttribute);
										}
										else
											attr.Value = vers;
									}
									else
										n.RemoveChild(e);
									UpdateConfig(f, d);
								}
								else
								{
									if (!Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
									{
										XmlNode sup = n.AppendChild(d.CreateElement("supportedRuntime"));
										XmlAttribute attr = d.CreateAttribute("version");
										attr.Value = vers;
										sup.Attributes.Append(attr);
										UpdateConfig(f, d);
									}
									else
										UpdateConfig(f, d);
								}
							}
							else
							{
								if (!Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
								{
									XmlNode rt = n.AppendChild(d.CreateElement("startup"));
									rt = rt.AppendChild(d.CreateElement("supportedRuntime"));
									XmlAttribute attr = d.CreateAttribute("version");
									attr.Value = vers;
									rt.Attributes.Append(attr);
									UpdateConfig(f, d);
								}
							}
						}
						else
						{
							// No configuration element: a non-default value replaces the whole
							// file with a minimal one.
							if (!Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
								CreateNewConfig(f, vers);
						}
					}
					catch 
					{
						// Reached when loading or editing throws. DEFAULT deletes the file,
						// ignoring failure, and other values overwrite it with a fresh minimal
						// config.
						if (Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
						{
							try
							{
								File.Delete(f);
							}
							catch
							{}
						}
						else
						{
							CreateNewConfig(f, vers);
						}
					}
				}
				else if (!Globals.CompareOBDELIXStrings(vers, "DEFAULT"))
					CreateNewConfig(f, vers);
			}
		}
		
		/// <summary>
		/// Overwrites cfgFile with an indented UTF-8 document holding configuration, startup and
		/// supportedRuntime version=version. Errors are swallowed and the writer is closed in every
		/// case.
		/// </summary>
		private void CreateNewConfig(string cfgFile, string version)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("configuration");
				writer.WriteStartElement("startup");
				writer.WriteStartElement("supportedRuntime");
				writer.WriteAttributeString("version", version);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.Flush();
			}
			catch {}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Serializes doc over cfgFile as indented UTF-8. Errors are swallowed and the writer is
		/// closed in every case.
		/// </summary>
		private void UpdateConfig(string cfgFile, XmlDocument doc)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				doc.WriteTo(writer);
				writer.Flush();
			}
			catch {}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Builds a two-column list (host name, and a host config column edited through a combo
		/// box) and fills one row per host through GetConfiguration. Only when the dialog returns
		/// OK does it write each row back with SetConfiguration. The form is disposed even if
		/// filling throws.
		/// </summary>
		private void OnVerbHostConfig(object sender, EventArgs e)
		{
			IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host != null)
			{
				OBDELIXHostConfigForm form = null;
				try
				{
					form = new OBDELIXHostConfigForm();
					OBDELIXListViewColumn col = new OBDELIXListViewColumn("HostName");
					col.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
					col.Text = "Host Name";
					col.Width = 125;
					form.HostList.Columns.Add(col);
					col = new OBDELIXListViewColumn("HostConfig");
					col.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
					col.Text = "Host Config";
					col.TextAlignment = ContentAlignment.MiddleCenter;
					col.Width = 125;
					form.HostList.Columns.Add(col);
					// The second argument is the id Globals.IsHostInstalled checks, and the third
					// is the config file name beside the host executable. The same pairs are
					// repeated below for ivi1 to ivi10 and must stay matched by position.
					OBDELIXListViewItem ivi1 = GetConfiguration(form.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
					OBDELIXListViewItem ivi2 = GetConfiguration(form.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
					OBDELIXListViewItem ivi3 = GetConfiguration(form.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
					OBDELIXListViewItem ivi4 = GetConfiguration(form.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
					OBDELIXListViewItem ivi5 = GetConfiguration(form.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
					OBDELIXListViewItem ivi6 = GetConfiguration(form.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
					OBDELIXListViewItem ivi7 = GetConfiguration(form.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
					OBDELIXListViewItem ivi8 = GetConfiguration(form.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
					OBDELIXListViewItem ivi9 = GetConfiguration(form.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
					OBDELIXListViewItem ivi10 = GetConfiguration(form.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
					if (form.ShowDialog() == DialogResult.OK)
					{
						SetConfiguration(ivi1, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
						SetConfiguration(ivi2, "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
						SetConfiguration(ivi3, "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
						SetConfiguration(ivi4, "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
						SetConfiguration(ivi5, "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
						SetConfiguration(ivi6, "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
						SetConfiguration(ivi7, "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
						SetConfiguration(ivi8, "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
						SetConfiguration(ivi9, "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
						SetConfiguration(ivi10, "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
					}
				}
				finally
				{
					if (form != null)
						form.Dispose();
				}
			}
		}
		#endregion
		#region Register handlers
		
		/// <summary>
		/// Reads the project properties FULLPATH (taken as the project folder) and OUTPUTFILENAME
		/// from the 1-based Properties collection. It then applies the active configuration's
		/// OutputPath: a rooted path is used as is, and a relative one is resolved against
		/// FULLPATH. Example: FULLPATH dir\P\, OutputPath bin\Debug\ and OUTPUTFILENAME M.dll give
		/// dir\P\bin\Debug\M.dll. An empty OutputPath leaves dir\P\M.dll.
		/// </summary>
		private string GetPrimaryOutput(ObroVik.MSO.IVSProject project, ObroVik.MSO.IVSSolutionBuild solutionBuild)
		{
			string retVal = string.Empty;
			IVSProperty p = null;
			string s1 = string.Empty;
			string s2 = string.Empty;
			for (int i=1; i<=project.Properties.Count; i++)
			{
				p = project.Properties.Item(i);
				if (Globals.CompareOBDELIXStrings(p.Name, "FULLPATH"))
					s1 = (string) p.Value;
				else
					if (Globals.CompareOBDELIXStrings(p.Name, "OUTPUTFILENAME"))
					s2 = (string) p.Value;
			}
			retVal = Path.Combine(s1, s2);
			ObroVik.MSO.IVSConfiguration ivsc = project.ConfigurationManager.ActiveConfiguration;
			string t = Convert.ToString(ivsc.Properties.Item("OutputPath").Value);
			if (t != string.Empty)
			{
				if (Path.IsPathRooted(t))
					retVal = Path.Combine(t, s2);
				else
				{
					retVal = Path.GetFullPath(Path.Combine(s1, t));
					retVal = Path.Combine(retVal, s2);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Sets RegisterForComInterop on each configuration of the active platform whose name
		/// contains the active solution configuration name: true in Register mode, false in
		/// Unregister mode. It then saves and builds the project, passing true as the last
		/// argument. It works on currentProject rather than the project argument, so the caller
		/// must set currentProject first.
		/// </summary>
		private void VSLangRebuild(ObroVik.MSO.IVSProject project, ObroVik.MSO.IVSSolutionBuild solutionBuild)
		{
			ObroVik.MSO.IVSConfiguration pitem = null;
			for (int i = 1; i <= currentProject.ConfigurationManager.Count; i++)
			{
				pitem = currentProject.ConfigurationManager.Item(i, currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
				if (Globals.IndexOfOBDELIXString(pitem.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
				{
					if (mode == OBDELIXMode.Register)
						pitem.Properties.Item("RegisterForComInterop").Value = true;
					else if (mode == OBDELIXMode.Unregister)
						pitem.Properties.Item("RegisterForComInterop").Value = false;
				}
			}
			currentProject.Save(currentProject.FullName);
			solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, currentProject.UniqueName, true);
		}

		/// <summary>
		/// Finds the environment, which throws before the try if none is found, and takes the first
		/// active project. It sets Register mode, attaches DoBeforeBuild and DoAfterBuild to the
		/// build events, records project details and the output path, then rebuilds. In finally the
		/// handlers are removed with new delegates of the same target and method, which compare
		/// equal to the attached ones, and the COM wrappers are released. Errors go to the module's
		/// error dialog.
		/// </summary>
		private void OnVerbRegister(object sender, EventArgs e)
		{
			object eventsObject = null;
			ObroVik.MSO.IVSProject project = null;
			Assembly a = null;
			ObroVik.MSO.IVSSolution solutionObject = null;
			object buildEventsObject = null;
			ObroVik.MSO.IVSSolutionBuild solutionBuild = null;
			GetDTE();

			if(DTEObj == null)
				throw new ApplicationException("Error: The active process of Visual Studio is not found.");
			Array projects = (Array)dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj,null);
			if (projects.Length == 0)
				return;
			try
			{
				mode = OBDELIXMode.Register;
				project = projects.GetValue(0) as ObroVik.MSO.IVSProject;
				eventsObject = dteObj.GetType().InvokeMember("Events",BindingFlags.GetProperty,null,dteObj,null);
				buildEventsObject = eventsObject.GetType().InvokeMember("BuildEvents",BindingFlags.GetProperty,null,eventsObject,null);
				// EnvDTE is loaded by full name to obtain the delegate types that OnBuildBegin and
				// OnBuildDone accept, since the events object is reached only by reflection.
				a = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type type = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				// CreateDelegate binds by method name, so renaming DoBeforeBuild or DoAfterBuild
				// breaks both attach and detach.
				Delegate delegateBegin = Delegate.CreateDelegate(type,this,"DoBeforeBuild");
				MethodInfo addHandlerBegin = buildEventsObject.GetType().GetMethod("add_OnBuildBegin");
				addHandlerBegin.Invoke(buildEventsObject,new object[]{delegateBegin});

				type= a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate delegateEnd = Delegate.CreateDelegate(type,this,"DoAfterBuild");
				MethodInfo addHandlerEnd = buildEventsObject.GetType().GetMethod("add_OnBuildDone");
				addHandlerEnd.Invoke(buildEventsObject,new object[]{delegateEnd});

				// These are set after attaching but before rebuilding, because the build handlers
				// read them during the build.
				currentProject = project;
				currentProjectKind = project.Kind;
				solutionObject = dteObj.GetType().InvokeMember("Solution",BindingFlags.GetProperty,null,dteObj,null) as ObroVik.MSO.IVSSolution;
				solutionBuild = solutionObject.SolutionBuild;
				this.primaryOutput = GetPrimaryOutput(currentProject, solutionBuild);
				this.VSLangRebuild(currentProject, solutionBuild);
			}
			catch(Exception err)
			{
				instance.ShowErrorDialog(this, err);
			}
			finally
			{
				if (buildEventsObject != null)
				{
					if (a != null)
					{
						Type t0 = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate delegateBegin = Delegate.CreateDelegate(t0,this,"DoBeforeBuild");
						MethodInfo removeHandlerBegin = buildEventsObject.GetType().GetMethod("remove_OnBuildBegin");
						removeHandlerBegin.Invoke(buildEventsObject,new object[]{delegateBegin});

						t0 = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate delegateEnd = Delegate.CreateDelegate(t0,this,"DoAfterBuild");
						MethodInfo removeHandlerEnd = buildEventsObject.GetType().GetMethod("remove_OnBuildDone");
						removeHandlerEnd.Invoke(buildEventsObject,new object[]{delegateEnd});
					}
					Marshal.ReleaseComObject(buildEventsObject);
				}
				if (solutionBuild != null)
					Marshal.ReleaseComObject(solutionBuild);
				if (solutionObject != null)
					Marshal.ReleaseComObject(solutionObject);
				if (eventsObject != null)
					Marshal.ReleaseComObject(eventsObject);
				if (project != null)
					Marshal.ReleaseComObject(project);
			}
		}

		/// <summary>
		/// Same flow as OnVerbRegister but in Unregister mode, so the rebuild clears
		/// RegisterForComInterop and DoAfterBuild runs RegistrationRunnerRTD with that mode.
		/// </summary>
		private void OnVerbUnregister(object sender, EventArgs e)
		{
			object eventsObject = null;
			ObroVik.MSO.IVSProject project = null;
			Assembly a = null;
			ObroVik.MSO.IVSSolution solutionObject = null;
			object buildEventsObject = null;
			ObroVik.MSO.IVSSolutionBuild solutionBuild = null;
			GetDTE();
			if(DTEObj == null)
				throw new ApplicationException("Error: The active process of Visual Studio is not found."); 
			Array projects = (Array)dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj,null);
			if (projects.Length == 0)
				return;
			try
			{
				mode = OBDELIXMode.Unregister;
				project = projects.GetValue(0) as ObroVik.MSO.IVSProject;
				eventsObject = dteObj.GetType().InvokeMember("Events",BindingFlags.GetProperty,null,dteObj,null);
				buildEventsObject = eventsObject.GetType().InvokeMember("BuildEvents",BindingFlags.GetProperty,null,eventsObject,null);
				a = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type type = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate delegateBegin = Delegate.CreateDelegate(type,this,"DoBeforeBuild");
				MethodInfo addHandlerBegin = buildEventsObject.GetType().GetMethod("add_OnBuildBegin");
				addHandlerBegin.Invoke(buildEventsObject,new object[]{delegateBegin});

				type= a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate delegateEnd = Delegate.CreateDelegate(type,this,"DoAfterBuild");
				MethodInfo addHandlerEnd = buildEventsObject.GetType().GetMethod("add_OnBuildDone");
				addHandlerEnd.Invoke(buildEventsObject,new object[]{delegateEnd});

				currentProject = project;
				currentProjectKind = project.Kind;
				solutionObject = dteObj.GetType().InvokeMember("Solution",BindingFlags.GetProperty,null,dteObj,null) as ObroVik.MSO.IVSSolution;
				solutionBuild = solutionObject.SolutionBuild;
				this.primaryOutput = GetPrimaryOutput(currentProject, solutionBuild);
				this.VSLangRebuild(currentProject, solutionBuild);
			}
			catch(Exception err)
			{
				instance.ShowErrorDialog(this, err);
			}
			finally
			{
				if (buildEventsObject != null)
				{
					if (a != null)
					{
						Type t0 = a.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate delegateBegin = Delegate.CreateDelegate(t0,this,"DoBeforeBuild");
						MethodInfo removeHandlerBegin = buildEventsObject.GetType().GetMethod("remove_OnBuildBegin");
						removeHandlerBegin.Invoke(buildEventsObject,new object[]{delegateBegin});

						t0 = a.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate delegateEnd = Delegate.CreateDelegate(t0,this,"DoAfterBuild");
						MethodInfo removeHandlerEnd = buildEventsObject.GetType().GetMethod("remove_OnBuildDone");
						removeHandlerEnd.Invoke(buildEventsObject,new object[]{delegateEnd});
					}
					Marshal.ReleaseComObject(buildEventsObject);
				}
				if (eventsObject != null)
					Marshal.ReleaseComObject(eventsObject);
				if (project != null)
					Marshal.ReleaseComObject(project);
			}
		}

		/// <summary>
		/// Reads assemblyIdentity under the manifest root. Its name attribute is split at commas:
		/// the first part goes to storedAssemblyName, and the second part, split at '=', gives the
		/// returned token. Example: "M, PublicKeyToken=abc" yields M and abc, while "M" yields M
		/// and an empty token. An xllClass attribute goes to storedXllClass. Any error returns
		/// empty and leaves the refs as set so far.
		/// </summary>
		private string GetPublicTokenFromManifest(string loaderManifest, string assemblyName, ref string storedAssemblyName, ref string storedXllClass)
		{
			string res = string.Empty;
			XmlTextReader reader = null;
			XmlDocument doc = new XmlDocument();
			try
			{
				try
				{
					reader = new XmlTextReader(loaderManifest);
					reader.XmlResolver = null;
					doc.Load(reader);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}
				XmlElement ndRoot = doc.DocumentElement;
				if (ndRoot != null)
				{
					XmlElement ndAssemblyIdentity = ndRoot["assemblyIdentity"];
					if (ndAssemblyIdentity != null)
					{
						XmlAttribute attr = ndAssemblyIdentity.Attributes["name"];
						if (attr != null)
						{
							string[] list = attr.Value.Split(',');
							if (list.Length == 1)
								storedAssemblyName = list[0].Trim();
							else if (list.Length > 1)
							{
								storedAssemblyName = list[0].Trim();
								list = list[1].Split('=');
								if (list.Length > 1)
									res = list[1].Trim();
							}
						}
						attr = ndAssemblyIdentity.Attributes["xllClass"];
						if (attr != null)
							storedXllClass = attr.Value;
					}
				}
			}
			catch
			{}
			return res;
		}

		/// <summary>
		/// Rewrites the name attribute as assemblyName, adding ", PublicKeyToken=" + publicToken
		/// when the token is non-empty, which is the form GetPublicTokenFromManifest parses. It
		/// overwrites xllClass only if that attribute already exists, then saves indented UTF-8.
		/// Errors are swallowed and the result is always empty.
		/// </summary>
		private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass)
		{
			string res = string.Empty;
			XmlTextReader reader = null;
			XmlDocument doc = new XmlDocument();
			try
			{
				try
				{
					reader = new XmlTextReader(loaderManifest);
					reader.XmlResolver = null;
					doc.Load(reader);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}

				XmlElement ndRoot = doc.DocumentElement;
				if (ndRoot != null)
				{
					XmlElement ndAssemblyIdentity = ndRoot["assemblyIdentity"];
					if (ndAssemblyIdentity != null)
					{
						XmlAttribute attr = ndAssemblyIdentity.Attributes["name"];
						if (attr != null)
						{
							string[] list = attr.Value.Split(',');
							if (list.Length >= 1)
							{
								if (publicToken == string.Empty)
									attr.Value = assemblyName;
								else
									attr.Value = assemblyName + ", PublicKeyToken=" + publicToken;
							}
						}
						attr = ndAssemblyIdentity.Attributes["xllClass"];
						if (attr != null)
							attr.Value = xllClass;
					}
				}

				XmlTextWriter writer = null;
				try
				{
					writer = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
					writer.Formatting = Formatting.Indented;
					doc.WriteTo(writer);
					writer.Flush();
				}
				finally
				{
					if (writer != null)
						writer.Close();
				}
			}
			catch
			{}
			return res;
		}

		/// <summary>
		/// Does its work only while currentProject is set, then clears it so later build-begin
		/// events do nothing. It deletes adxloader* files in the output folder and captures the
		/// configuration name and project folder. In the project's Loader folder it renames
		/// adxloader.X.dll files to match the output name and copies every adxloader* file to the
		/// output folder if not already there, reading the manifest on the way.
		/// </summary>
		public void DoBeforeBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
		{
			if (currentProject != null)
			{
				object solD = currentProject.DTE;
				ObroVik.MSO.IVSSolution sol = solD.GetType().InvokeMember("Solution",BindingFlags.GetProperty,null,solD,null) as ObroVik.MSO.IVSSolution;
				
				string s1 = string.Empty;
				string s2 = string.Empty;
				string folder = string.Empty;
				string s4 = string.Empty;
				
				folder = Path.GetDirectoryName(primaryOutput);
				string[] del = Directory.Exists(folder) ? Directory.GetFiles(folder, "adxloader*") : new string[0];
				foreach (string fdel in del)
				{
					try
					{
						System.IO.File.Delete(fdel);
					}
					catch
					{}
				}

				currentConfigurationName = sol.SolutionBuild.ActiveConfiguration.Name;
				currentProjectFolder = Path.GetDirectoryName(currentProject.FullName);
				
				s1 = Path.GetFileNameWithoutExtension(primaryOutput);
				if (Directory.Exists(Path.Combine(currentProjectFolder, "Loader")))
				{
					string[] ff = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader.*.dll");
					foreach (string tf in ff)
					{
						s2 = Path.GetFileName(tf);
						string[] fl = s2.Split('.');
						// Example: output M.dll gives s1 "M". Loader\adxloader.Old.dll splits into
						// three parts, and since Old differs from M it is copied to
						// adxloader.M.dll and then deleted. If the copy throws, the original
						// stays.
						if (fl.Length > 2 && !Globals.CompareOBDELIXStrings(fl[1], s1))
						{
							try
							{
								System.IO.File.Copy(tf, Path.Combine(Path.GetDirectoryName(tf), "adxloader." + s1 + ".dll"));
								System.IO.File.Delete(tf);
							}
							catch
							{}
						}
					}
					// s4 keeps the output folder, and folder is reused as each target path.
					s4 = folder;
					ff = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader*");
					foreach (string tf in ff)
					{
						folder = Path.Combine(s4, Path.GetFileName(tf));
						if (Globals.CompareOBDELIXStrings(Path.GetFileName(tf), "adxloader.dll.manifest"))
							manifestPublicToken = this.GetPublicTokenFromManifest(tf, s1, ref manifestAssemblyName, ref manifestXllClass);
						if (!System.IO.File.Exists(folder))
						{
							if (!Directory.Exists(s4))
								Directory.CreateDirectory(s4);
							System.IO.File.Copy(tf, folder);
						}
					}
				}
				currentProject = null;
			}
		}
		
		/// <summary>
		/// Runs only when primaryOutput is set and the file exists. It gets the main window handle
		/// from dteObj, and RegistrationRunnerMSO.GetPublicToken returns the token (k) and xllClass
		/// (s). When any of those or the output base name differs from the manifest values, both
		/// the output and Loader copies of adxloader.dll.manifest are rewritten.
		/// RegistrationRunnerRTD.Execute then acts by mode and a success message is shown over the
		/// main window.
		/// </summary>
		private void DoAfterBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
		{
			if (primaryOutput != string.Empty)
				if (System.IO.File.Exists(primaryOutput))
				try
				{
					object wObj = dteObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, dteObj,null);
					int hwnd = Convert.ToInt32(wObj.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, wObj, null));
					string s = string.Empty;
					string k = string.Empty;
					string t = Path.GetFileNameWithoutExtension(primaryOutput);
					RegistrationRunnerMSO.GetPublicToken(this.primaryOutput, hwnd, manifestXllClass != string.Empty, ref k, ref s);
					if (!Globals.CompareOBDELIXStrings(s, manifestXllClass) || !Globals.CompareOBDELIXStrings(k, manifestPublicToken) || !Globals.CompareOBDELIXStrings(t, manifestAssemblyName))
					{
						this.SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(primaryOutput), @"adxloader.dll.manifest"), t, k, s);
						this.SetPublicTokenInManifest(Path.Combine(currentProjectFolder, @"Loader\adxloader.dll.manifest"), t, k, s);
					}
					RegistrationRunnerRTD.Execute(this.primaryOutput, this.mode, this.currentProjectKind, this.currentConfigurationName, this.currentProjectFolder, hwnd, this.manifestAssemblyName);
					System.Windows.Forms.MessageBox.Show(new ADXRTDServerModuleDesigner.MainWindow(hwnd), "The OBDELIX project " + (this.mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.", "ObroVik .NET", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				}
				catch(Exception err)
				{
					instance.ShowErrorDialog(this, err);
				}
				finally
				{
					// Reached only when the output file existed. Clearing primaryOutput keeps
					// later builds without a verb from registering again.
					mode= OBDELIXMode.Unknown;
					primaryOutput = String.Empty;
				}

		}
		#endregion Register handlers

		#region Event Handlers
		/// <summary>
		/// Throwing here cancels adding any Windows Forms control to this designer's surface.
		/// </summary>
		private void ComponentAdding(object sender, ComponentEventArgs e)
		{
			if (e.Component is System.Windows.Forms.Control)
				throw new Exception("Non OBDELIX components cannot be added.");
		}
		#endregion

		/// <summary>
		/// Detaches with a new delegate for the same method, which compares equal to the one
		/// attached in Initialize.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && iComponentChangeService != null)			
				iComponentChangeService.ComponentAdding -= new ComponentEventHandler(this.ComponentAdding);
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wraps a raw window handle as IWin32Window so DoAfterBuild can parent its message box to
		/// the environment's main window.
		/// </summary>
		class MainWindow:IWin32Window
		{
			private int handle = 0;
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
