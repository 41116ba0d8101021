/*
 * Provides design-time behaviour for an RTD server module component by adding verbs to the
 * designer's context menu. The verbs add topic components, edit the runtime version pinned in ten
 * host applications' .config files, show an About box and, in some host processes, register or
 * unregister the project. Registration finds the running development environment object through
 * the Running Object Table and hooks its build-begin and build-done events. It then switches the
 * COM-interop registration property on the matching configurations and rebuilds. The fields mode,
 * primaryOutput, currentProject and the manifest strings carry state from the verb handler into
 * the two build callbacks.
 */
namespace ObroVik.Design 
{ 
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
// OBDELIX Engine...
using ObroVik.MSO;
using ObroVik.RTD;

#region ObroVik.Design.Designer
/// <summary>
/// Designer class of a COM add-in module that supports RtD topics.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class ADXRTDServerModuleDesigner : System.Windows.Forms.Design.ComponentDocumentDesigner
{
	/// <summary>
	/// The component being designed, cast with "as" in Initialize; the register, unregister and
	/// after-build paths use it only to show error dialogs.
	/// </summary>
	private ObroVik.RTD.ADXRTDServerModule instance;
	/// <summary>
	/// Kept so that Dispose can unhook the ComponentAdding handler that Initialize attached.
	/// </summary>
	private System.ComponentModel.Design.IComponentChangeService iComponentChangeService;
	/// <summary>
	/// Built on the first read of Verbs and reused after that, so the verb list is fixed for the
	/// designer's lifetime.
	/// </summary>
	private System.ComponentModel.Design.DesignerVerbCollection verbCollection;
	/// <summary>
	/// Filled by GetDTE with the automation object found in the Running Object Table, or with its
	/// Parent for a solution moniker. It is read only through late-bound InvokeMember calls.
	/// </summary>
	private object				dteObj;
	/// <summary>
	/// Set to Register or Unregister by the verb handlers. VSLangRebuild and DoAfterBuild read it,
	/// and DoAfterBuild's finally block resets it to Unknown.
	/// </summary>
	private OBDELIXMode				mode;
	/// <summary>
	/// Set by the register and unregister handlers. DoBeforeBuild sets it back to null, so later
	/// build-begin events skip the loader work until the next verb run.
	/// </summary>
	private IVSProject			currentProject = null;

	[System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	public static extern int GetForegroundWindow();
	#region forNET20+
	/// <summary>
	/// Full path of the built assembly from GetPrimaryOutput. While it is empty, DoAfterBuild does
	/// nothing, and DoAfterBuild empties it again when it finishes.
	/// </summary>
	private string				primaryOutput = String.Empty;
	/// <summary>
	/// Captured from the project before the rebuild and passed to RegistrationRunnerRTD.Execute
	/// after the build.
	/// </summary>
	private string				currentProjectKind = String.Empty;
	private string				currentProjectFolder = String.Empty;
	/// <summary>
	/// Filled in DoBeforeBuild from the active solution configuration and used by the registration
	/// step in DoAfterBuild.
	/// </summary>
	private string				currentConfigurationName = String.Empty;
	/// <summary>
	/// These three manifest values are read from the project's Loader manifest in DoBeforeBuild.
	/// DoAfterBuild compares them with the built assembly to decide whether both manifests need
	/// rewriting.
	/// </summary>
	private string				manifestPublicToken = String.Empty;
	private string				manifestAssemblyName = String.Empty;
	private string				manifestXllClass = String.Empty;
	#endregion
	public ADXRTDServerModuleDesigner()
	{
	}

	public object DTEObj
	{
		get{return this.dteObj;}
	}
	/// <summary>
	/// Walks every entry in the Running Object Table and stops at the first entry that matches. A
	/// display name matches if it starts with "!VisualStudio.DTE" and ends with this process id,
	/// for example "!VisualStudio.DTE...:1234" for process 1234. An entry with a .sln extension
	/// also matches if its Parent's main window handle equals this process's main window. If the
	/// window lookup threw, the first .sln entry is accepted.
	/// </summary>
	private void GetDTE()
	{
		IntPtr countPtr = IntPtr.Zero;
		IRunningObjectTable rot;
		IEnumMoniker enumMoniker;

		// Get the ROT using an interop class
		Win32.GetRunningObjectTable(0, out rot);
		// EnumRunning yields an enumerator, and Reset below places it at the first entry before
		// the loop starts.
		rot.EnumRunning(out enumMoniker);

		// Reset enumerator
		enumMoniker.Reset();

		IMoniker[] moniker = new IMoniker[1];
		IBindCtx bindCtx;
		string displayName;
		string studioProcId;
        int hwnd = 0;
        bool hwndUnknown = false;

        // Create an environment ID to search for in the ROT
        studioProcId = Process.GetCurrentProcess().Id.ToString();
        try
        {
            int procId = Process.GetCurrentProcess().Id;
            // If this lookup throws, hwndUnknown turns off the handle comparison in the solution
            // branch.
            hwnd = (int)MainWindowFinder.Find(procId);
        }
        catch
        {
            hwndUnknown = true;
        }

		// Next returns 0 while it fetched an entry into moniker[0]. Passing a zero pointer means
		// the fetched count is not written back.
		while (enumMoniker.Next(1, moniker, countPtr) == 0)
		{
			// Create a bind context using the interop Win32 class
			Win32.CreateBindCtx(0, out bindCtx);

			// Get the display name of the moniker
			moniker[0].GetDisplayName(bindCtx, null, out displayName);

			// The object is bound before the name checks so that the solution branch can query it
			// through late binding.
			rot.GetObject(moniker[0], out this.dteObj);
			if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(studioProcId))
			{
				rot.GetObject(moniker[0], out this.dteObj);
				return;
			}
			else if(Path.HasExtension(displayName) && Globals.CompareOBDELIXStrings(Path.GetExtension(displayName), ".sln"))
			{
				// Late-bound chain Parent, then MainWindow, then HWnd, which yields the window
				// handle of the environment that owns this solution.
				object mainWindow = this.dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, this.dteObj, null);
				object mw = mainWindow.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, mainWindow, null);
				int hwnd2 = Convert.ToInt32(mw.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mw, null));
                if (hwnd == hwnd2 || hwndUnknown)
                {
                    // For a solution match, the stored object becomes the Parent, so later
                    // DTE-level calls such as ActiveSolutionProjects and Events go to it.
                    this.dteObj = mainWindow;
                    return;
                }
			}
		}
	}

	/// <summary>
	/// The array holds 3 verbs, plus 2 when the process module name contains either checked marker.
	/// Example: a matching name gives 5 slots, with Register and Unregister at 0 and 1 and the
	/// other three at 2 to 4. Otherwise Add RTD Topic, Host configuration and About fill slots 0 to
	/// 2.
	/// </summary>
	public override System.ComponentModel.Design.DesignerVerbCollection Verbs
	{ 
		get
		{
			if (verbCollection == null)
			{

				int idx = 3;
				int vcIndex = 0;

				string processName = Process.GetCurrentProcess().MainModule.ModuleName;
				if(Globals.IndexOfOBDELIXString(processName, "VCSEXPRESS") >= 0 ||
					Globals.IndexOfOBDELIXString(processName, "VBEXPRESS") >= 0)
					vcIndex = 2;

				System.ComponentModel.Design.DesignerVerb[] vs = new System.ComponentModel.Design.DesignerVerb[idx + vcIndex];
				if(vcIndex != 0)
				{
					vs[0] = new System.ComponentModel.Design.DesignerVerb("Register OBDELIX Project", new EventHandler(OnVerbRegister));
					vs[1] = new System.ComponentModel.Design.DesignerVerb("Unregister OBDELIX Project", new EventHandler(OnVerbUnregister));
				}
				vs[vcIndex + 0] = new System.ComponentModel.Design.DesignerVerb("Add RTD Topic", new System.EventHandler(OnVerbAddTopic));
				vs[vcIndex + 1] = new System.ComponentModel.Design.DesignerVerb("Host configuration", new EventHandler(OnVerbHostConfig));

				vs[vcIndex + 2] = new System.ComponentModel.Design.DesignerVerb("About...", new EventHandler(OnVerbAbout));

				verbCollection = new System.ComponentModel.Design.DesignerVerbCollection(vs);
			}
			return verbCollection;
		}
	}
	/// <summary>
	/// The base call must run first so that GetService can reach the designer host's services.
	/// </summary>
	public override void Initialize(IComponent component)
	{
		base.Initialize(component);

		this.instance = component as ObroVik.RTD.ADXRTDServerModule;
		
		this.iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
		// ComponentAdding is hooked so that every later attempt to add a component on this surface
		// goes through the Control check.
		if(iComponentChangeService != null)
			this.iComponentChangeService.ComponentAdding += new System.ComponentModel.Design.ComponentEventHandler(this.ComponentAdding);
	}
	/// <summary>
	/// Tries three ProgIDs in order and uses the first one that is registered. It creates that COM
	/// object, calls its GetTypeName with the index through late binding, releases the object, and
	/// returns the result as a string. If none of the ProgIDs resolves, it throws.
	/// </summary>
	private string GetTypeName(int index)
	{
		string retVal = "";
		
		Type t = System.Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
		if(t == null)
			t = System.Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
		if(t == null)
			t = System.Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
		if(t == null)
			throw( new System.Exception("Class DTTools is not registered.") );

		object o = Activator.CreateInstance(t);
		Type t2 = o.GetType();
		retVal = Convert.ToString(t2.InvokeMember("GetTypeName", BindingFlags.InvokeMethod, null, o, new object[]{index}));
		
		System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
		o = null;

		return retVal;

	}
	/// <summary>
	/// Resolves the topic type name for index 5 through the designer host. If the host or the type
	/// is missing, nothing happens.
	/// </summary>
	private void OnVerbAddTopic(object sender, System.EventArgs e)
	{
		System.ComponentModel.Design.IDesignerHost host = this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;

		if (host != null)
		{
			Type t = host.GetType(GetTypeName(5));

			if (t != null)
			{
				// Creating the component inside a transaction makes the addition a single undoable
				// step. Commit must come before selection so that the committed component is the
				// one selected.
				using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.RTD.ADXRTDTopic..."))
				{
					System.ComponentModel.IComponent component = host.CreateComponent(t);
					transaction.Commit();

					System.ComponentModel.Design.ISelectionService selService = this.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
					// Selecting the new component brings its properties up for editing right after
					// it is added.
					if(selService != null)
						selService.SetSelectedComponents(new System.ComponentModel.IComponent[] {component});
				}
			}
		}
	}
	/// <summary>
	/// Displays an About box
	/// </summary>
	/// <param name="sender">Event source</param>
	/// <param name="e">Event data</param>
	private void OnVerbAbout(object sender, System.EventArgs e)
	{
		About abtForm = new About();
		if(abtForm != null)
		{
			abtForm.Status = "Registered";
			abtForm.ShowDialog();
			abtForm.Dispose();
		}
		abtForm = null;
	}

	/// <summary>
	/// Returns with path to active projects
	/// </summary>
	public string GetProjectFolder()
	{
		// Returns the folder of the first active project's file. Any failure, including no
		// environment being found, is shown in a message box, and the method returns an empty
		// string.
		try
		{			
			EnvDTE.Project currentProject = null;

			this.GetDTE();

			if (DTEObj == null)
				throw new ApplicationException("Error: The active process of Visual Studio is not found.");

			Array activeProjects = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, this.dteObj, null) as Array;
			// When no project is active, the method returns an empty string without showing a
			// message.
			if (activeProjects.Length == 0)
				return String.Empty;
			
			currentProject = activeProjects.GetValue(0) as EnvDTE.Project;
			string fullName = currentProject.FileName;
			return Path.GetDirectoryName(fullName);
		}
		catch (Exception e)
		{
			System.Windows.Forms.MessageBox.Show(e.Message, e.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
		return String.Empty;
	}

	/// <summary>
	/// Fills column 1 with "Default", "Not Installed" or the version attribute of the first
	/// supportedRuntime or requiredRuntime element in the host's .config file. The element name
	/// match is case-insensitive through CompareOBDELIXStrings.
	/// </summary>
	private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName)
	{
		// IsHostInstalled fills hostPath, and the config file is looked up in the same folder as
		// the host executable.
		string hostPath = String.Empty;
		if(Globals.IsHostInstalled(id, ref hostPath))
		{
			item.SubItems[1].Text = "Default";
			string cfgFile = Path.Combine(Path.GetDirectoryName(hostPath), configName);
			if(File.Exists(cfgFile))
			{
				System.Xml.XmlTextReader reader = null;
				try
				{
					reader = new System.Xml.XmlTextReader(cfgFile);
					// MoveToContent positions on the root element, and Read steps inside it. The
					// loop then visits each following node and skips non-content nodes.
					reader.MoveToContent();
					reader.Read();
					while(reader.EOF == false)
					{
						reader.Read();
                        reader.MoveToContent();
                        if (reader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            // Example: inside startup, a supportedRuntime element with version="X"
                            // sets the column to X and ends the scan. An element without a version
                            // keeps the scan going. Parse errors are swallowed, so the column
                            // stays "Default".
                            if (Globals.CompareOBDELIXStrings(reader.Name, "SUPPORTEDRUNTIME") || Globals.CompareOBDELIXStrings(reader.Name, "REQUIREDRUNTIME"))
                            {
                                string ver = reader["version"];
                                if (ver != null && ver != String.Empty)
                                {
                                    item.SubItems[1].Text = ver;
                                    break;
                                }
                            }
                        }
					}
				}
				catch
				{
				}
				finally
				{
					if(reader != null)
						reader.Close();
				}
			}
		}
		else
			item.SubItems[1].Text = "Not Installed";
		// The same item is returned so that OnVerbHostConfig can pass it to SetConfiguration after
		// the dialog, with the user's edits in column 1.
		return item;
	}

	/// <summary>
	/// Writes column 1 of the item back to the host's .config file, where "DEFAULT" in any case
	/// means no runtime is pinned. A missing file is created only for a non-default version. A file
	/// with no configuration element is replaced with a new one. A file that fails to load is
	/// deleted for Default and recreated otherwise.
	/// </summary>
	private void SetConfiguration(OBDELIXListViewItem item, string id, string configName)
	{
		string hostPath = String.Empty;
		if(Globals.IsHostInstalled(id, ref hostPath))
		{
			System.Xml.XmlElement startupElem;
			string version = item.SubItems[1].Text;
			string cfgFile = Path.Combine(Path.GetDirectoryName(hostPath), configName);
			if(File.Exists(cfgFile))
			{
				try
				{
					System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
					System.Xml.XmlTextReader reader = null;
					try
					{
						reader = new System.Xml.XmlTextReader(cfgFile);
						doc.Load(reader);
					}
					finally
					{
						if(reader != null)
							reader.Close();
					}

					// GetElementsByTagName matches configuration elements at any depth, and only
					// the first match is edited.
					System.Xml.XmlNodeList nodes =doc.GetElementsByTagName("configuration");
					if(nodes.Count > 0)
					{
						System.Xml.XmlNode cfgNode = nodes[0];
						startupElem = cfgNode["startup"];
						if(startupElem != null)
						{
							cfgNode = startupElem;
							// requiredRuntime is removed whenever startup exists, so only
							// supportedRuntime ever carries the chosen version.
							startupElem = cfgNode["requiredRuntime"];
							if(startupElem != null)
								cfgNode.RemoveChild(startupElem);
							startupElem = cfgNode["supportedRuntime"];
							if(startupElem != null)
							{
								// For a non-default version, supportedRuntime's version attribute
								// is created or overwritten. For Default, the whole element is
								// removed.
								if(Globals.CompareOBDELIXStrings(version, "DEFAULT") == false)
								{
									System.Xml.XmlNode node1 = startupElem.Attributes.GetNamedItem("version");
									if(node1 == null)
									{
										node1 = doc.CreateAttribute("version");
										node1.Value = version;
										startupElem.Attributes.Append(node1 as System.Xml.XmlAttribute);
									}
									else
									{
										node1.Value = version;
									}
								}
								else
								{
									cfgNode.RemoveChild(startupElem);
								}
								UpdateConfig(cfgFile, doc);
							}
							else if(Globals.CompareOBDELIXStrings(version, "DEFAULT") == false)
							{
								// When startup exists without supportedRuntime, the element is
								// appended with the chosen version.
								System.Xml.XmlNode newNode = cfgNode.AppendChild(doc.CreateElement("supportedRuntime"));
								System.Xml.XmlAttribute verAttr = doc.CreateAttribute("version");
								verAttr.Value = version;
								newNode.Attributes.Append(verAttr);
								UpdateConfig(cfgFile, doc);
							}
							else
								UpdateConfig(cfgFile, doc);
						}
						else if(Globals.CompareOBDELIXStrings(version, "DEFAULT") == false)
						{
							// When there is no startup element, startup and supportedRuntime are
							// appended together. For Default, the document is left untouched.
							System.Xml.XmlNode newNode = cfgNode.AppendChild(doc.CreateElement("startup"));
							newNode = newNode.AppendChild(doc.CreateElement("supportedRuntime"));
							System.Xml.XmlAttribute verAttr = doc.CreateAttribute("version");
							verAttr.Value = version;
							newNode.Attributes.Append(verAttr);
							UpdateConfig(cfgFile, doc);
						}
					}
					else if(Globals.CompareOBDELIXStrings(version, "DEFAULT") == false)
					{
						CreateNewConfig(cfgFile, version);
					}
				}
				catch
				{
					// Reached when load or save throws. Default deletes the file and ignores
					// delete errors, and any other version writes a new minimal config.
					if(Globals.CompareOBDELIXStrings(version, "DEFAULT"))
					{
						try
						{
							File.Delete(cfgFile);
						}
						catch
						{
						}
					}
					else
					{
						CreateNewConfig(cfgFile, version);
					}
				}
			}
			else if(Globals.CompareOBDELIXStrings(version, "DEFAULT") == false)
			{
				CreateNewConfig(cfgFile, version);
			}
		}
	}
	/// <summary>
	/// Overwrites the file with an indented UTF-8 document containing configuration, startup, and
	/// supportedRuntime version="X". Write errors are swallowed, and finally closes the writer.
	/// </summary>
	private void CreateNewConfig(string cfgFile, string version)
	{
		System.Xml.XmlTextWriter writer = null;
		try
		{
			writer = new System.Xml.XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
			writer.Formatting = System.Xml.Formatting.Indented;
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
		catch
		{
		}
		finally
		{
			if(writer != null)
				writer.Close();
		}
	}
	/// <summary>
	/// Saves the edited document over the file as indented UTF-8. Errors are ignored, and the
	/// writer is always closed.
	/// </summary>
	private void UpdateConfig(string cfgFile, System.Xml.XmlDocument doc)
	{
		System.Xml.XmlTextWriter writer = null;
		try
		{
			writer = new System.Xml.XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
			writer.Formatting = System.Xml.Formatting.Indented;
			doc.WriteTo(writer);
			writer.Flush();
		}
		catch
		{
		}
		finally
		{
			if(writer != null)
				writer.Close();
		}
	}

	/// <summary>
	/// Builds a two-column list with a read-only name and a combo-box config column. It fills one
	/// row per host through GetConfiguration, then shows the dialog. Only an OK result writes every
	/// row back through SetConfiguration. finally disposes the form on every path.
	/// </summary>
	private void OnVerbHostConfig(object sender, System.EventArgs e)
	{
		System.ComponentModel.Design.IDesignerHost host = this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;

		if (host != null)
		{
			OBDELIXHostConfigForm hcForm = null;
			try
			{
				hcForm = new OBDELIXHostConfigForm();
				OBDELIXListViewColumn col = new OBDELIXListViewColumn("HostName");
				col.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
				col.Text = "Host Name";
				col.Width = 125;
				hcForm.HostList.Columns.Add(col);
				col = new OBDELIXListViewColumn("HostConfig");
				col.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
				col.Text = "Host Config";
				col.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
				col.Width = 125;
				hcForm.HostList.Columns.Add(col);

				// Each host's id and config file name must be the same in the read call here and
				// the matching SetConfiguration call below.
				OBDELIXListViewItem excelItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
				OBDELIXListViewItem wordItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
				OBDELIXListViewItem outlookItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
				OBDELIXListViewItem pptItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
				OBDELIXListViewItem accessItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
				OBDELIXListViewItem projectItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
				OBDELIXListViewItem publitherItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
				OBDELIXListViewItem mappointItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
				OBDELIXListViewItem visioItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
				OBDELIXListViewItem mspubItem = this.GetConfiguration(hcForm.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");

				if(hcForm.ShowDialog() == DialogResult.OK)
				{
					// Every row is written, including rows marked "Not Installed".
					// SetConfiguration skips hosts that IsHostInstalled rejects.
					this.SetConfiguration(excelItem, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
					this.SetConfiguration(wordItem, "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
					this.SetConfiguration(outlookItem, "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
					this.SetConfiguration(pptItem, "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
					this.SetConfiguration(accessItem, "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
					this.SetConfiguration(projectItem, "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
					this.SetConfiguration(publitherItem, "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
					this.SetConfiguration(mappointItem, "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
					this.SetConfiguration(visioItem, "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
					this.SetConfiguration(mspubItem, "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
				}
			}
			finally
			{
				if(hcForm != null)
					hcForm.Dispose();
			}
		}
	}

#region OBDELIX2005-Only NET20 methods/procedures...
	/// <summary>
	/// Scans the project properties from 1 to Count for FullPath and OutputFileName, then adjusts
	/// the result with the active configuration's OutputPath. Example: FullPath "C:\p\" with
	/// OutputPath "bin\Debug\" and name "a.dll" gives "C:\p\bin\Debug\a.dll". A rooted OutputPath
	/// is used as it stands, and an empty one leaves the path as FullPath plus the file name.
	/// </summary>
	private string GetPrimaryOutput(IVSProject project, IVSSolutionBuild solutionBuild)
	{
		string primaryOutput = String.Empty;
		IVSProperty property = null;
		string outputFileName = String.Empty;
		string fullPath = String.Empty;

		for(int i=1; i<=project.Properties.Count; i++)
		{
			property = project.Properties.Item(i);
			if (Globals.CompareOBDELIXStrings(property.Name, "FULLPATH"))
				fullPath = (string) property.Value;
			else if(Globals.CompareOBDELIXStrings(property.Name, "OUTPUTFILENAME"))
			{
				outputFileName = (string) property.Value;
			}
		}		
		primaryOutput = Path.Combine(fullPath, outputFileName);
		IVSConfiguration activeConfiguration = project.ConfigurationManager.ActiveConfiguration;
		string outputPath = Convert.ToString(activeConfiguration.Properties.Item("OutputPath").Value);
		if(outputPath != String.Empty)
		{
			if(Path.IsPathRooted(outputPath))
			{
				primaryOutput = Path.Combine(outputPath, outputFileName);
			}
			else
			{
				// GetFullPath normalises relative segments such as "..\out" against the project
				// folder.
				string rootedPath = Path.GetFullPath(Path.Combine(fullPath, outputPath));
				primaryOutput = Path.Combine(rootedPath, outputFileName);
			}
		}
		return primaryOutput;
	}

	/// <summary>
	/// Visits each configuration of the stored project for the active platform. Wherever a
	/// configuration name contains the active solution configuration name, it sets
	/// RegisterForComInterop to match mode. It then saves the project and builds it with the wait
	/// flag set, so the hooked build events fire before this returns.
	/// </summary>
	private void VSLangRebuild(IVSProject project, IVSSolutionBuild solutionBuild)
	{
		IVSConfiguration confgiration = null;
		// Reads the currentProject field rather than the project argument, so the field must be
		// set before this call.
		for(int i=1; i<=this.currentProject.ConfigurationManager.Count; i++)
		{
			confgiration = this.currentProject.ConfigurationManager.Item(i, this.currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
			if (Globals.IndexOfOBDELIXString(confgiration.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
			{
				if (mode == OBDELIXMode.Register)
				{
					confgiration.Properties.Item("RegisterForComInterop").Value = true;
				}
				else if (mode == OBDELIXMode.Unregister)
				{
					confgiration.Properties.Item("RegisterForComInterop").Value = false;
				}
			}
		}
		this.currentProject.Save(this.currentProject.FullName);
		solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, this.currentProject.UniqueName, true);
	}

	/// <summary>
	/// Wraps a raw window handle as an IWin32Window so that the success message box in DoAfterBuild
	/// is owned by the environment's main window.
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
				return new System.IntPtr(this.handle);
			}
		}
	}

	/// <summary>
	/// Order matters: locate the environment, take the first active project, set mode, and hook
	/// build begin and done. Then store the project, compute primaryOutput, and rebuild. Because
	/// the rebuild waits, the hooks have fired before finally removes them and releases the COM
	/// objects.
	/// </summary>
	private void OnVerbRegister(object sender, System.EventArgs e)
	{
		object events = null;
		IVSProject project = null;
		IVSSolution vsSolution = null;
		object buildEvents = null;
		IVSSolutionBuild solutionBuild = null;
		System.Reflection.Assembly assembly = null;
		this.GetDTE();
		// This throw is outside the try below, so it reaches the verb's caller rather than the
		// error dialog.
		if (this.DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");

		Array activeProjects = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, this.dteObj, null) as Array;
		// With no active project, the method returns before anything is hooked or changed.
		if (activeProjects.Length == 0)
			return;
		else
		{
			try
			{
				this.mode = OBDELIXMode.Register;
				project = activeProjects.GetValue(0) as IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, this.dteObj, null);
				buildEvents = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				// The handler delegate types are loaded from EnvDTE by full name because the event
				// source object is only known through reflection.
				assembly = System.Reflection.Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				// Each delegate is bound by method name to this instance and added through the
				// event's add_ accessor.
				Delegate cbBeginDelegate = Delegate.CreateDelegate(t, this, "DoBeforeBuild");
				MethodInfo addOnBuildBeginEventDelegate = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				addOnBuildBeginEventDelegate.Invoke(buildEvents, new object[] { cbBeginDelegate });

				t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate cbDelegate = Delegate.CreateDelegate(t, this, "DoAfterBuild");
				MethodInfo addOnBuildDoneEventDelegate = buildEvents.GetType().GetMethod("add_OnBuildDone");
				addOnBuildDoneEventDelegate.Invoke(buildEvents, new object[] { cbDelegate });

				this.currentProject = project;
				this.currentProjectKind = project.Kind;
				vsSolution = this.dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, this.dteObj,  null) as IVSSolution;		
				solutionBuild = vsSolution.SolutionBuild;
				// GetPrimaryOutput must run before the rebuild, because DoBeforeBuild derives the
				// loader output folder from primaryOutput.
				this.primaryOutput = this.GetPrimaryOutput(this.currentProject, solutionBuild);
				this.VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch (Exception ex)
			{
				// Any failure during hooking, property changes or the build is reported through
				// the component's error dialog.
				this.instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (buildEvents != null)
				{
					if (assembly != null)
					{
						// The removal builds new delegates for the same target and method.
						// Delegate equality compares those, so remove_ detaches the handlers added
						// above.
						Type t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate cbBeginDelegate = Delegate.CreateDelegate(t, this, "DoBeforeBuild");
						MethodInfo addRemoveBuildBeginEventDelegate = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						addRemoveBuildBeginEventDelegate.Invoke(buildEvents, new object[] { cbBeginDelegate });

						t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate cbDelegate = Delegate.CreateDelegate(t, this, "DoAfterBuild");
						MethodInfo addRemoveBuildDoneEventDelegate = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						addRemoveBuildDoneEventDelegate.Invoke(buildEvents, new object[] { cbDelegate });
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEvents);
					buildEvents = null;
				}
				if (solutionBuild != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(solutionBuild);
					solutionBuild = null;
				}
				if (vsSolution != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(vsSolution);
					vsSolution = null;
				}
				if (events != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(events);
					events = null;
				}
				if (project != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(project);
					project = null;
				}
			}
		}
	}
	/// <summary>
	/// Matches OnVerbRegister step for step except that mode is Unregister, so VSLangRebuild clears
	/// RegisterForComInterop. finally releases buildEvents, events and project.
	/// </summary>
	private void OnVerbUnregister(object sender, System.EventArgs e)
	{
		object events = null;
		IVSProject project = null;
		IVSSolution vsSolution = null;
		object buildEvents = null;
		IVSSolutionBuild solutionBuild = null;
		System.Reflection.Assembly assembly = null;

		this.GetDTE();
		if (this.DTEObj == null)
			throw new ApplicationException("Error: The active process of Visual Studio is not found.");

		Array activeProjects = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, this.dteObj, null) as Array;
		if (activeProjects.Length == 0)
			return;
		else
		{
			try
			{
				this.mode = OBDELIXMode.Unregister;
				project = activeProjects.GetValue(0) as IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, this.dteObj, null);
				buildEvents = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				assembly = System.Reflection.Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				Type t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate cbBeginDelegate = Delegate.CreateDelegate(t, this, "DoBeforeBuild");
				MethodInfo addOnBuildBeginEventDelegate = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				addOnBuildBeginEventDelegate.Invoke(buildEvents, new object[] { cbBeginDelegate });

				t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate cbDelegate = Delegate.CreateDelegate(t, this, "DoAfterBuild");
				MethodInfo addOnBuildDoneEventDelegate = buildEvents.GetType().GetMethod("add_OnBuildDone");
				addOnBuildDoneEventDelegate.Invoke(buildEvents, new object[] { cbDelegate });

				this.currentProject = project;
				this.currentProjectKind = project.Kind;
				vsSolution = this.dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, this.dteObj,  null) as IVSSolution;		
				solutionBuild = vsSolution.SolutionBuild;
				this.primaryOutput = this.GetPrimaryOutput(this.currentProject, solutionBuild);
				this.VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch (Exception ex)
			{
				this.instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (buildEvents != null)
				{
					if (assembly != null)
					{
						Type t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate cbBeginDelegate = Delegate.CreateDelegate(t, this, "DoBeforeBuild");
						MethodInfo addRemoveBuildBeginEventDelegate = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						addRemoveBuildBeginEventDelegate.Invoke(buildEvents, new object[] { cbBeginDelegate });

						t = assembly.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate cbDelegate = Delegate.CreateDelegate(t, this, "DoAfterBuild");
						MethodInfo addRemoveBuildDoneEventDelegate = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						addRemoveBuildDoneEventDelegate.Invoke(buildEvents, new object[] { cbDelegate });
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEvents);
					buildEvents = null;
				}
				if (events != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(events);
					events = null;
				}
				if (project != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(project);
					project = null;
				}
			}
		}
	}
	/// <summary>
	/// Reads the root's assemblyIdentity element. The name attribute is split at commas, and the
	/// first part, trimmed, goes to storedAssemblyName. Example: "MyAddin, PublicKeyToken=abc"
	/// gives "MyAddin" and returns "abc". An xllClass attribute, if present, goes to
	/// storedXllClass. Load errors are swallowed, leaving the ref values unchanged.
	/// </summary>
	private string GetPublicTokenFromManifest(string loaderManifest, string assemblyName, ref string storedAssemblyName, ref string storedXllClass)
	{
		string publicToken = String.Empty;
		System.Xml.XmlTextReader reader = null;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		try
		{
			try
			{
				reader = new System.Xml.XmlTextReader(loaderManifest);
				doc.Load(reader);
			}
			finally
			{
				if(reader != null)
					reader.Close();
			}
			System.Xml.XmlElement root = doc.DocumentElement;
			if(root != null)
			{
				System.Xml.XmlElement	elem = root["assemblyIdentity"];
				if (elem != null)
				{
					System.Xml.XmlAttribute attr = elem.Attributes["name"];
					if (attr != null)
					{
						string[] strArr = attr.Value.Split(new char[]{','});
						if (strArr.Length == 1)
						{
							storedAssemblyName = strArr[0].Trim();
						}
						else if (strArr.Length > 1)
						{
							storedAssemblyName = strArr[0].Trim();
							// Only the text after the first "=" in the second segment is taken as
							// the token, and later segments are ignored.
							strArr = strArr[1].Split(new char[]{'='});
							if (strArr.Length > 1)
								publicToken = strArr[1].Trim();
						}
					}
					attr = elem.Attributes["xllClass"];
					if (attr != null)
					{
						storedXllClass = attr.Value;
					}
				}
			}
		}
		catch
		{
		}
		return publicToken;
	}

	/// <summary>
	/// Rewrites the assemblyIdentity name as the assembly name, with ", PublicKeyToken=" and the
	/// token appended when the token is non-empty. It sets xllClass only if that attribute already
	/// exists, then saves the whole file as indented UTF-8. Errors are swallowed.
	/// </summary>
	private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass)
	{
		string oldPublicToken = String.Empty;
		System.Xml.XmlTextReader reader = null;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		try
		{
			try
			{
				reader = new System.Xml.XmlTextReader(loaderManifest);
				doc.Load(reader);
			}
			finally
			{
				if(reader != null)
					reader.Close();
			}
			System.Xml.XmlElement root = doc.DocumentElement;
			if(root != null)
			{
				System.Xml.XmlElement	elem = root["assemblyIdentity"];
				if (elem != null)
				{
					System.Xml.XmlAttribute attr = elem.Attributes["name"];
					if (attr != null)
					{
						string[] strArr = attr.Value.Split(new char[]{','});
						if (strArr.Length >= 1)
						{
							if (publicToken == String.Empty)
								attr.Value = assemblyName;
							else
								attr.Value = assemblyName +  ", PublicKeyToken=" + publicToken;
						}
					}
					attr = elem.Attributes["xllClass"];
					if (attr != null)
					{
						attr.Value = xllClass;
					}
				}
			}
			System.Xml.XmlTextWriter writer = null;
			try
			{
				writer = new System.Xml.XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
				writer.Formatting = System.Xml.Formatting.Indented;
				doc.WriteTo(writer);
				writer.Flush();
			}
			finally
			{
				if(writer != null)
					writer.Close();
			}
		}
		catch
		{
		}
		return oldPublicToken;
	}

	/// <summary>
	/// Build-begin handler. It runs only while currentProject is set and clears that field at the
	/// end. It clears loader files from the output folder and captures the configuration name and
	/// project folder. It renames the Loader folder DLLs to follow the output name, copies the
	/// Loader files into the output folder, and records the Loader manifest's identity values.
	/// </summary>
	public void DoBeforeBuild(vsBuildScope scope, vsBuildAction action)
	{
		if(currentProject != null)
		{
			#region forNET20
			IVSSolution solution = currentProject.DTE.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, currentProject.DTE,  null) as IVSSolution;
			string[] loaderFiles;
			string loaderFolder = String.Empty;
			string refFolder = String.Empty;

			// The output folder comes from primaryOutput, which the verb handler computed before
			// starting the build.
			loaderFolder = Path.GetDirectoryName(primaryOutput);

			if (Directory.Exists(loaderFolder))
			{
				// Removes old adxloader* files so that the copy step below brings in fresh ones.
				// Delete failures are ignored.
				loaderFiles = Directory.GetFiles(loaderFolder, "adxloader*");
				foreach(string path in loaderFiles)
					try{File.Delete(path);}catch{}
			}
				
			
			this.currentConfigurationName = solution.SolutionBuild.ActiveConfiguration.Name;
			currentProjectFolder = Path.GetDirectoryName(currentProject.FullName);
			refFolder = Path.Combine(currentProjectFolder, "Loader");

			string primaryOuputFileName = Path.GetFileNameWithoutExtension(primaryOutput);
			if (Directory.Exists(refFolder))
			{
				loaderFiles = Directory.GetFiles(refFolder, "adxloader.*.dll");
				string fileName;
				string[] parts;
				foreach(string path in loaderFiles)
				{
					fileName = Path.GetFileName(path);
					// Example: "adxloader.OldName.dll" with output name "NewName" splits into 3
					// parts and differs in part 1, so it is copied to "adxloader.NewName.dll" and
					// the original is deleted. Names with fewer than two dots are left alone.
					parts = fileName.Split(new char[]{'.'});
					if (parts.Length > 2)
					if (Globals.CompareOBDELIXStrings(parts[1], primaryOuputFileName) == false)
					{
						try
						{
							File.Copy(path, Path.Combine(Path.GetDirectoryName(path),"adxloader." +  primaryOuputFileName + ".dll"));
							File.Delete(path);
						}
						catch{}
					}
				}
				string oldLoaderFolder = loaderFolder;
				// The Loader folder is listed again so that files renamed above are the ones
				// copied.
				loaderFiles = Directory.GetFiles(refFolder, "adxloader*");
				foreach(string path in loaderFiles)
				{
					// loaderFolder is reused as the destination file path for each source file,
					// and oldLoaderFolder holds the folder itself.
					loaderFolder = Path.Combine(oldLoaderFolder, Path.GetFileName(path));
					if (Globals.CompareOBDELIXStrings(Path.GetFileName(path), "adxloader.dll.manifest"))
					{
						// Only the Loader copy of the manifest is read here. DoAfterBuild compares
						// the stored values with the built assembly.
						this.manifestPublicToken = this.GetPublicTokenFromManifest(path, primaryOuputFileName, ref this.manifestAssemblyName, ref this.manifestXllClass);
					}
					// Existing destination files are not overwritten, and the output folder is
					// created the first time it is missing.
					if (File.Exists(loaderFolder) == false)
					{
						if (Directory.Exists(oldLoaderFolder) == false)
						{
							Directory.CreateDirectory(oldLoaderFolder);
						}
						File.Copy(path, loaderFolder);
					}
				}
			}
			currentProject = null;
			#endregion forNET20
		}
	}
	/// <summary>
	/// Build-done handler. It runs only when primaryOutput is set and the file exists. It gets the
	/// main window handle and, in Register mode, checks the last build. It reads the built
	/// assembly's token and class and rewrites both manifests if the class, token or file name
	/// differ from the stored values. It then runs the registration and reports success.
	/// </summary>
	private void DoAfterBuild(vsBuildScope scope, vsBuildAction action)
	{
		if(primaryOutput != String.Empty && File.Exists(primaryOutput))
		{
			try
			{
				object mainWindow = this.dteObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, this.dteObj, null);
				int hwnd = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null));
				if (mode == OBDELIXMode.Register)
					RegistrationRunnerMSO.CheckLastBuild(this.dteObj);
				string destClass = String.Empty;
				string publicToken = String.Empty;
				string primaryOutputFileName = Path.GetFileNameWithoutExtension(primaryOutput);

				// The third argument is true only when the Loader manifest had a non-empty
				// xllClass. publicToken and destClass come back by ref.
				RegistrationRunnerMSO.GetPublicToken(this.primaryOutput, hwnd, (this.manifestXllClass == String.Empty ? false : true), ref publicToken, ref destClass);
				if (Globals.CompareOBDELIXStrings(destClass, this.manifestXllClass) == false ||
					Globals.CompareOBDELIXStrings(publicToken, this.manifestPublicToken) == false ||
                    Globals.CompareOBDELIXStrings(primaryOutputFileName, this.manifestAssemblyName) == false)
                {
                    // Both the output-folder manifest and the project's Loader manifest are
                    // rewritten, so the next DoBeforeBuild reads values that already match.
                    SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(this.primaryOutput), "adxloader.dll.manifest"), primaryOutputFileName, publicToken, destClass);
                    SetPublicTokenInManifest(Path.Combine(currentProjectFolder, "Loader\\adxloader.dll.manifest"), primaryOutputFileName, publicToken, destClass);
				}

				RegistrationRunnerRTD.Execute(this.primaryOutput, this.mode, this.currentProjectKind, 
					this.currentConfigurationName, this.currentProjectFolder, hwnd, this.manifestAssemblyName);
				MessageBox.Show(new ADXRTDServerModuleDesigner.MainWindow(hwnd), 
					"The OBDELIX project " + (this.mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.", 
					"ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception e)
			{
				this.instance.ShowErrorDialog(this, e);
			}
			finally
			{
				// Resetting mode and primaryOutput makes later builds skip this handler until a
				// verb runs again.
				this.mode = OBDELIXMode.Unknown;
				this.primaryOutput = String.Empty;			
			}
		}
	}

	/// <summary>
	/// Throwing here makes the addition of any Control-derived component fail. Other components
	/// pass through unchanged.
	/// </summary>
	private void ComponentAdding(object sender, System.ComponentModel.Design.ComponentEventArgs e)
	{
		if (e.Component is System.Windows.Forms.Control)
			throw(new Exception("Non OBDELIX components cannot be added."));
	}
	/// <summary>
	/// The ComponentAdding handler is removed only on explicit disposal, before the base designer
	/// cleans up.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if (disposing)
		{
			if(this.iComponentChangeService != null)
				this.iComponentChangeService.ComponentAdding -= new ComponentEventHandler(ComponentAdding);
		}
		base.Dispose( disposing );
	}
#endregion
}
#endregion
}
