/*
 * Provides the design-time behaviour of a smart tag module component. It offers verbs to add a
 * smart tag, edit the runtime entry in each host's .exe.config, and show an about box. When
 * running in an Express IDE process, it also offers verbs to register or unregister the project.
 * Registering or unregistering finds the IDE automation object in the running object table and
 * hooks its build begin and build done events. It then toggles RegisterForComInterop and builds
 * the project. Before the build, loader files are copied from the project's Loader folder into the
 * output folder and the manifest identity is captured into fields. After the build, that identity
 * is compared with what the built output reports, the manifests are rewritten if needed, and
 * registration runs. The fields mode, primaryOutput, currentProject and the manifest strings carry
 * state from the verb handler into the two build callbacks, so the handler must set them before
 * starting the build.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	/// <summary>
	/// Designer for OBDELIXSmartTagModule: adds design-time verbs, rejects Control components, and in
	/// Express editions drives register/unregister by rebuilding the project and rewriting the
	/// loader manifest.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXSmartTagModuleDesigner : ComponentDocumentDesigner
	{
		#region Members 
		/// <summary>
		/// Component being designed, cast with as, so it is null if Initialize received another
		/// type; used only to show error dialogs.
		/// </summary>
		private ObroVik.SmartTag.OBDELIXSmartTagModule instance;
		/// <summary>
		/// Kept from Initialize so Dispose can detach the same ComponentAdding handler it attached.
		/// </summary>
		private IComponentChangeService iComponentChangeService;
		/// <summary>
		/// Built on first access of Verbs and then reused, so the verb set is fixed for the
		/// designer's lifetime.
		/// </summary>
		private DesignerVerbCollection verbCollection;
		/// <summary>
		/// Automation object chosen by GetDTE; read later by the register and unregister handlers
		/// and by DoAfterBuild.
		/// </summary>
		private object dteObj = null;

		/// <summary>
		/// Set to Register or Unregister by the verb handlers and read by VSLangRebuild and
		/// DoAfterBuild; DoAfterBuild resets it to Unknown once the output file exists.
		/// </summary>
		private OBDELIXMode mode = OBDELIXMode.Unknown;
		/// <summary>
		/// Set by a verb handler just before the build, read by VSLangRebuild and DoBeforeBuild,
		/// and cleared at the end of DoBeforeBuild so later builds skip the loader step.
		/// </summary>
		private ObroVik.MSO.IVSProject currentProject = null;

		[DllImport("User32.dll", EntryPoint = "GetForegroundWindow", CharSet = CharSet.Auto)]
		public static extern int GetForegroundWindow();
		/// <summary>
		/// Full path of the built assembly from GetPrimaryOutput; while it is empty, DoAfterBuild
		/// does nothing.
		/// </summary>
		private string primaryOutput = string.Empty;

		/// <summary>
		/// Passed to RegistrationRunnerSmartTag.Execute after the build; the verb handler sets the
		/// kind, and DoBeforeBuild sets the folder and configuration name.
		/// </summary>
		private string currentProjectKind = string.Empty;
		private string currentProjectFolder = string.Empty;
		private string currentConfigurationName = string.Empty;
		
		/// <summary>
		/// Identity read in DoBeforeBuild from the Loader folder's manifest and compared in
		/// DoAfterBuild. The token is overwritten on each read, while the name and xllClass keep
		/// earlier values when the manifest lacks them.
		/// </summary>
		private string manifestPublicToken = string.Empty;
		private string manifestAssemblyName = string.Empty;
		private string manifestXllClass = string.Empty;
		#endregion

		public OBDELIXSmartTagModuleDesigner() 
		{
		}
		/// <summary>
		/// Read-only view of dteObj, which GetDTE assigns.
		/// </summary>
		public object DTEObj
		{
			get
			{
				return this.dteObj;
			}
		}
		/// <summary>
		/// Walks the running object table one moniker at a time and stops at the first of two kinds
		/// of match. The first is a display name starting with "!VisualStudio.DTE" and ending with
		/// this process id. The second is a name with a .sln extension whose object's Parent has a
		/// MainWindow.HWnd equal to the handle found for this process; in that case the Parent
		/// becomes dteObj.
		/// </summary>
		private void GetDTE()
		{
			IntPtr fetched = IntPtr.Zero;
			System.Runtime.InteropServices.ComTypes.IRunningObjectTable runningObjcetTable;
			System.Runtime.InteropServices.ComTypes.IEnumMoniker enumMoniker;
			System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx;
			string ppszDisplayName;
			int hwnd = 0;

			Win32.GetRunningObjectTable(0, out runningObjcetTable);
			runningObjcetTable.EnumRunning(out enumMoniker);
			enumMoniker.Reset();
			System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
			bool accessError = false;
			// Compared as a suffix of the display name; for process id 4120, the name must end in
			// "4120".
			string strPID = Process.GetCurrentProcess().Id.ToString();
			int ppemProcId;
			try
			{
				ppemProcId = Process.GetCurrentProcess().Id;
				// If the window lookup throws, accessError is set, and then the first .sln entry
				// is accepted without comparing window handles.
				hwnd = (int)MainWindowFinder.Find(ppemProcId);
			}
			catch
			{
				accessError = true;
			}
			// Next returns 0 while it yields a moniker; fetched is IntPtr.Zero, so the count
			// fetched is not reported back.
			while (enumMoniker.Next(1, monikers, fetched) == 0)
			{
				Win32.CreateBindCtx(0, out bindCtx);
				monikers[0].GetDisplayName(bindCtx, null, out ppszDisplayName);
				runningObjcetTable.GetObject(monikers[0], out this.dteObj);
				if (ppszDisplayName.StartsWith("!VisualStudio.DTE") && ppszDisplayName.EndsWith(strPID))
				{
					runningObjcetTable.GetObject(monikers[0], out this.dteObj);
					break;
				}
				else if (Path.HasExtension(ppszDisplayName) && Globals.CompareOBDELIXStrings(Path.GetExtension(ppszDisplayName), ".sln"))
				{
					// The object bound to a .sln path is followed to its Parent, whose
					// MainWindow.HWnd tells which IDE window it belongs to.
					object objParent =((object)dteObj).GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, this.dteObj, null);
					object objMainWindow = objParent.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, objParent, null);					
					int actualHwnd = Convert.ToInt32(objMainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objMainWindow, null));
					if (hwnd == actualHwnd || accessError)
					{
						this.dteObj = objParent;
						break;
					}
				}
			}
		}
		#region Protected

		/// <summary>
		/// Always holds the Add Smart Tag, Host configuration and About verbs. When the process
		/// module name contains VCSEXPRESS or VBEXPRESS, the Register and Unregister verbs come
		/// first. In that case the array has 5 entries and Add Smart Tag sits at index 2; otherwise
		/// there are 3 entries and it sits at index 0.
		/// </summary>
		public override DesignerVerbCollection Verbs 
		{
			get
			{
				if(this.verbCollection == null)
				{
					int verbCount = 3;
					int addCount = 0;
					string ppmName = Process.GetCurrentProcess().MainModule.ModuleName;
					if (Globals.IndexOfOBDELIXString(ppmName, "VCSEXPRESS") >= 0 || Globals.IndexOfOBDELIXString(ppmName, "VBEXPRESS") >= 0)
					{
						addCount = 2;
					}
					
					DesignerVerb[] verbs = new DesignerVerb[verbCount + addCount]; 					
					if (addCount > 0)
					{
						verbs[0] = new DesignerVerb("Register OBDELIX Project", new EventHandler(OnVerbRegister));
						verbs[1] = new DesignerVerb("Unregister OBDELIX Project", new EventHandler(OnVerbUnregister));
					}
					verbs[addCount] = new DesignerVerb("Add Smart Tag", new EventHandler(OnVerbAddSmartTag));			
					verbs[addCount + 1] = new DesignerVerb("Host configuration", new EventHandler(OnVerbHostConfig));
					verbs[addCount + 2] = new DesignerVerb("About...", new EventHandler(OnVerbAbout));
					verbCollection = new DesignerVerbCollection(verbs);
				}
				return verbCollection;
			}
		}		
		/// <summary>
		/// Base initialization runs first so GetService can reach the site's services. The
		/// ComponentAdding subscription made here is undone in Dispose.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			this.instance = component as ObroVik.SmartTag.OBDELIXSmartTagModule;			
			
			this.iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if(this.iComponentChangeService != null)
			{				
				this.iComponentChangeService.ComponentAdding += new ComponentEventHandler(ComponentAdding);	
			}			
		}
		/// <summary>
		/// Tries three ProgIDs in order and uses the first one registered, throwing if none is. It
		/// creates that COM object, calls its GetTypeName with the index through late binding,
		/// releases the object, and returns the result as text.
		/// </summary>
		private string GetTypeName(int index)
		{
			string result = "";			
			Type toType = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
			if (toType == null)
				toType = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
			if (toType == null)
				toType = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);

			if (toType == null)
				throw new Exception("Class DTTools is not registered.");

			object ocTo = Activator.CreateInstance(toType);
			Type type = ocTo.GetType();
			result = Convert.ToString(type.InvokeMember("GetTypeName",  BindingFlags.InvokeMethod, null, ocTo, new object[]{index}));
			Marshal.ReleaseComObject(ocTo);
            ocTo = null;
			return result;
		}
		/// <summary>
		/// Resolves the type named for index 6 through the designer host and does nothing if it
		/// cannot be resolved. Creation runs inside a designer transaction so it forms a single
		/// undoable step, and the new component is then selected.
		/// </summary>
		private void OnVerbAddSmartTag(object sender, System.EventArgs e)
		{			
			IDesignerHost idh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (idh != null)
			{
				Type type = idh.GetType(GetTypeName(6));
				if (type != null)
				{
					using(DesignerTransaction transaction = idh.CreateTransaction( "Creating new ObroVik.SmartTag.OBDELIXSmartTag..."))
					{
						IComponent component = idh.CreateComponent(type);
						if (component as ObroVik.SmartTag.OBDELIXSmartTag != null)
						{
							// Drops the first three characters of the site name. The rest prefixed
							// with "My" becomes OBDELIXTag, and a spaced-out form becomes the caption.
							string newName = component.Site.Name.Remove(0, 3);
							(component as ObroVik.SmartTag.OBDELIXSmartTag).OBDELIXTag = "My" + newName;
							// Worked example: the remainder "SmartTag1" finds "Tag" at 5, giving
							// "Smart Tag1". Its length 10 exceeds 9, so a second space goes in at
							// 9, giving "Smart Tag 1". For "SmartTag", the length 9 fails the
							// check and only "Smart Tag" results.
							int pos = Globals.IndexOfOBDELIXString(newName, "Tag");
							if (pos != -1)
							{
								newName = newName.Insert(pos, " ");
								if (newName.Length > pos + 4)
									newName = newName.Insert(pos + 4, " ");
							
							}
							(component as ObroVik.SmartTag.OBDELIXSmartTag).Caption[0] = "My " + newName;
						}
						// Commit happens inside the using block; disposing a transaction that was
						// not committed cancels it and would undo the creation.
						transaction.Commit();
						ISelectionService selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(null != selectionService)
						{
							selectionService.SetSelectedComponents(new IComponent[]{component});
						}
					}
				}
			}
		}
		/// <summary>
		/// Shows the about form modally with its Status set to "Registered", then disposes it.
		/// </summary>
		private void OnVerbAbout(object sender, System.EventArgs e)
		{			
			About frm = new About();
			if(null != frm)
			{
				frm.Status = "Registered";
				frm.ShowDialog();
				frm.Dispose();
			}
		}
		/// <summary>
		/// Fills column 1 with the runtime the host's .exe.config asks for. It shows "Not
		/// Installed" when the host is missing and "Default" when the file is absent, unreadable or
		/// names no runtime. The first supportedRuntime or requiredRuntime element with a non-empty
		/// version wins, matched through CompareOBDELIXStrings. Parse errors are swallowed and keep
		/// whatever text was already set.
		/// </summary>
		private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{			
			string fileName = string.Empty;
			if (Globals.IsHostInstalled(id, ref fileName))
			{
				item.SubItems[1].Text = "Default";
                
				// The config file is looked for next to the host executable path that
				// IsHostInstalled returned, e.g. that folder plus "excel.exe.config".
				string configFile = Path.Combine(Path.GetDirectoryName(fileName), configName);
				if (File.Exists(configFile))
				{
					XmlTextReader xmlTextReader = null;
					try
					{
						xmlTextReader = new XmlTextReader(configFile);
						xmlTextReader.XmlResolver = null;
						// MoveToContent stops on the root element and Read steps past it, so the
						// root's own name is never tested.
						xmlTextReader.MoveToContent();
						xmlTextReader.Read();

						while (!xmlTextReader.EOF)
						{
							// Each pass reads one node and skips to content, so whitespace and
							// comments are never tested as elements.
							xmlTextReader.Read();
							xmlTextReader.MoveToContent();

							if (xmlTextReader.NodeType == XmlNodeType.Element)
							{
								if (Globals.CompareOBDELIXStrings(xmlTextReader.Name, "SUPPORTEDRUNTIME") || 
									Globals.CompareOBDELIXStrings(xmlTextReader.Name, "REQUIREDRUNTIME"))
								{
									string ver = xmlTextReader["version"];
									if (ver != null && ver != string.Empty)
									{
										item.SubItems[1].Text = ver;
										break;
									}
								}
							}
						}
					}
					catch
					{}
					finally
					{
						if (xmlTextReader != null)
							xmlTextReader.Close();
					}
				}
			}
			else
			{
				item.SubItems[1].Text = "Not Installed";
			}

			return item;
		}
		/// <summary>
		/// Writes column 1 of the row back to the host's config file. "DEFAULT" removes the runtime
		/// entries, and any other text becomes the supportedRuntime version. A file that is
		/// missing, unparseable or lacks a configuration element is replaced with a new minimal one
		/// when the value is not DEFAULT. An unparseable file is deleted when the value is DEFAULT.
		/// </summary>
		private void SetConfiguration(OBDELIXListViewItem item, string id, string configName)
		{			
			string fileName = string.Empty;

			if (Globals.IsHostInstalled(id, ref fileName))
			{
                // The text chosen in the dialog's combo box column, or the text GetConfiguration
                // put there.
                string runtimeVersion = item.SubItems[1].Text;

				string configFile = Path.Combine(Path.GetDirectoryName(fileName), configName);
				if (File.Exists(configFile))
				{
					try
					{
						XmlDocument doc = new XmlDocument();
						XmlTextReader xmlTextReader = null;
						try
						{
							xmlTextReader = new XmlTextReader(configFile);
							xmlTextReader.XmlResolver = null;
							doc.Load(xmlTextReader);
						}
						finally
						{
							if (xmlTextReader != null)
								xmlTextReader.Close();
						}

						// Only the first configuration element is edited.
						XmlNodeList nodes = doc.GetElementsByTagName("configuration");
						if (nodes.Count > 0)
						{
							XmlNode node = nodes[0];
                            System.Xml.XmlElement element = node["startup"];
							if (element != null)
							{                                
                                node = (XmlNode)element;
                                                                
                                // requiredRuntime is removed in memory first and saved by one of
                                // the paths below.
                                element = node["requiredRuntime"];
                                if (element != null)                                
                                    node.RemoveChild(element);

                                element = node["supportedRuntime"];
                                if (element != null)
                                {
                                    // An existing supportedRuntime gets its version attribute set,
                                    // created if absent, or the element is removed for DEFAULT.
                                    // Either way the document is saved, which also persists the
                                    // requiredRuntime removal.
                                    if (!Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                                    {
                                        XmlNode nodeVersion = element.Attributes.GetNamedItem("version");
                                        if (nodeVersion == null)
                                        {
                                            nodeVersion = doc.CreateAttribute("version");
                                            nodeVersion.Value = runtimeVersion;
                                            element.Attributes.Append(nodeVersion as XmlAttribute);
                                        }
                                        else
                                            nodeVersion.Value = runtimeVersion;
                                    }
                                    else
                                        node.RemoveChild(element);

                                    UpdateConfig(configFile, doc);
                                }
                                else
                                {
                                    // Even for DEFAULT the document is saved here, so a removed
                                    // requiredRuntime does not come back.
                                    if (!Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                                    {                                        
                                        node = node.AppendChild(doc.CreateElement("supportedRuntime"));
                                        XmlAttribute att = doc.CreateAttribute("version");
                                        att.Value = runtimeVersion;
                                        node.Attributes.Append(att);
                                        UpdateConfig(configFile, doc);
                                    }
                                    else
                                        UpdateConfig(configFile, doc);
                                }
							}
                            else
                            {
                                // With no startup element and DEFAULT chosen, the file is left
                                // unchanged.
                                if (!Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                                {
                                    XmlNode newNode = node.AppendChild(doc.CreateElement("startup"));
                                    newNode = newNode.AppendChild(doc.CreateElement("supportedRuntime"));
                                    XmlAttribute att = doc.CreateAttribute("version");
                                    att.Value = runtimeVersion;
                                    newNode.Attributes.Append(att);
                                    UpdateConfig(configFile, doc);
                                }
                            }
						}
						else
						{
                            // A document with no configuration element is overwritten with a new
                            // one only when a version is chosen.
                            if (!Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                                CreateNewConfig(configFile, runtimeVersion);
						}
					}
					catch
					{
                        // Reached when loading or any edit above throws. For DEFAULT the file is
                        // deleted and any deletion error is ignored; otherwise a fresh file is
                        // written.
                        if (Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                        {
                            try
                            {
                                File.Delete(configFile);
                            }
                            catch
                            {}
                            return;
                        }
                        
                        CreateNewConfig(configFile, runtimeVersion);
					}
				}
				else
				{
                    if (!Globals.CompareOBDELIXStrings(runtimeVersion, "DEFAULT"))
                        CreateNewConfig(configFile, runtimeVersion);
				}
			}
		}
        /// <summary>
        /// Writes a UTF-8, indented document containing only configuration/startup/supportedRuntime
        /// with the version attribute, replacing any existing file. Write errors are swallowed and
        /// the writer is always closed.
        /// </summary>
        private void CreateNewConfig(string cfgFile, string version)
        {
            XmlTextWriter xmlTextWriter = null;
            try
            {
                xmlTextWriter = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);

                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("configuration");
                xmlTextWriter.WriteStartElement("startup");
                xmlTextWriter.WriteStartElement("supportedRuntime");
                xmlTextWriter.WriteAttributeString("version", version);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.Flush();
            }
            catch
            {
            }
            finally
            {
                if (xmlTextWriter != null)
                    xmlTextWriter.Close();
            }
        }
        /// <summary>
        /// Serializes the whole edited document over the file in UTF-8 with indentation; errors are
        /// swallowed and the writer is always closed.
        /// </summary>
        private void UpdateConfig(string cfgFile, XmlDocument doc)
        {
            XmlTextWriter xmlTextWriter = null;
            try
            {
                xmlTextWriter = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;

                doc.WriteTo(xmlTextWriter);

                xmlTextWriter.Flush();
            }
            catch
            {
            }
            finally
            {
                if (xmlTextWriter != null)
                    xmlTextWriter.Close();
            }
        }
		/// <summary>
		/// Builds a two-column list with a read-only host name column and a config column edited
		/// through a combo box. There is one row per host, each paired with a GUID and a config
		/// file name. The read pass and the write pass repeat the same pairs in the same order, so
		/// any change must be made in both. Files are written only when the dialog returns OK, and
		/// the form is disposed in every case.
		/// </summary>
		private void OnVerbHostConfig(object sender, System.EventArgs e)
		{			
			IDesignerHost idh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (idh != null)
			{				
				OBDELIXHostConfigForm frm = null;
				try
				{
					frm = new OBDELIXHostConfigForm();
					OBDELIXListViewColumn column = new OBDELIXListViewColumn("HostName");
					column.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
					column.Text = "Host Name";
					column.Width = 125;
					frm.HostList.Columns.Add(column);
					
					column = new OBDELIXListViewColumn("HostConfig");
					column.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
					column.Text = "Host Config";
					column.TextAlignment = ContentAlignment.MiddleCenter;
					column.Width = 125;
					frm.HostList.Columns.Add(column);

					
					// GetConfiguration returns the item it filled, so each row is kept for the
					// write pass after the dialog closes.
					OBDELIXListViewItem item = GetConfiguration(frm.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
					OBDELIXListViewItem item1 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
					OBDELIXListViewItem item2 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
					OBDELIXListViewItem item3 = GetConfiguration(frm.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
					OBDELIXListViewItem item4 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
					OBDELIXListViewItem item5 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
					OBDELIXListViewItem item6 = GetConfiguration(frm.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
					OBDELIXListViewItem item7 = GetConfiguration(frm.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");					
					OBDELIXListViewItem item8 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
					OBDELIXListViewItem item9 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");

					if (frm.ShowDialog() == DialogResult.OK)
					{
						SetConfiguration(item, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
						SetConfiguration(item1, "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
						SetConfiguration(item2, "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
						SetConfiguration(item3, "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
						SetConfiguration(item4, "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
						SetConfiguration(item5, "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
						SetConfiguration(item6, "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
						SetConfiguration(item7, "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");						
						SetConfiguration(item8, "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
						SetConfiguration(item9, "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
					} 
				}
				finally
				{
					if (frm != null) frm.Dispose();
				}
			}
		}
		/// <summary>
		/// Takes FULLPATH and OUTPUTFILENAME from the project properties, which are indexed from 1,
		/// and the last match wins. Then it applies the active configuration's OutputPath. A rooted
		/// path is combined directly with the file name; a relative one is resolved against
		/// FULLPATH. Example: "C:\Proj\" plus "bin\Debug\" and "Addin.dll" gives
		/// "C:\Proj\bin\Debug\Addin.dll". An empty OutputPath leaves FULLPATH plus the file name.
		/// </summary>
		private string GetPrimaryOutput(ObroVik.MSO.IVSProject project, ObroVik.MSO.IVSSolutionBuild solutionBuild)
		{
			string result = string.Empty;
			ObroVik.MSO.IVSProperty ppProp = null;
			string path = string.Empty;
			string fileName = string.Empty;
			//get FULLPATH and OUTPUTFILENAME variables
			for (int i = 1; i <= project.Properties.Count; i++)
			{
				ppProp = project.Properties.Item(i);
				if (Globals.CompareOBDELIXStrings(ppProp.Name, "FULLPATH"))
				{
					path = (string)ppProp.Value;
				}
				else if (Globals.CompareOBDELIXStrings(ppProp.Name, "OUTPUTFILENAME"))
				{
					fileName = (string)ppProp.Value;
				}
			}
			result = Path.Combine(path, fileName);
			ObroVik.MSO.IVSConfiguration solutionActiveConfiguration = project.ConfigurationManager.ActiveConfiguration;
			string activeOutputPath = Convert.ToString(solutionActiveConfiguration.Properties.Item("OutputPath").Value);
			if (activeOutputPath != string.Empty)
			{
				if (Path.IsPathRooted(activeOutputPath))
				{
					result = Path.Combine(activeOutputPath, fileName);
				}
				else
				{
					result = Path.GetFullPath(Path.Combine(path, activeOutputPath));
					result = Path.Combine(result, fileName);
				}
			}
			return result;
		}
        /// <summary>
        /// Uses the currentProject field rather than its argument, so callers set the field first.
        /// Each configuration on the active platform whose name contains the solution's active
        /// configuration name (a substring test) gets RegisterForComInterop set to true for
        /// Register or false for Unregister; Unknown changes nothing. The project is then saved and
        /// built, which raises the build begin and done handlers.
        /// </summary>
        private void VSLangRebuild(ObroVik.MSO.IVSProject project, ObroVik.MSO.IVSSolutionBuild solutionBuild)
		{
			ObroVik.MSO.IVSConfiguration config = null;
			for(int i = 1; i <= currentProject.ConfigurationManager.Count; i++)
			{
				config = currentProject.ConfigurationManager.Item(i, currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
				if (Globals.IndexOfOBDELIXString(config.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0)
				{
					if (mode == OBDELIXMode.Register)
					{
						config.Properties.Item("RegisterForComInterop").Value = true;
					}
					else if (mode == OBDELIXMode.Unregister)
					{
                        config.Properties.Item("RegisterForComInterop").Value = false;
					}
				}
			}
			currentProject.Save(currentProject.FullName);
			// The final argument asks the build to complete before the call returns.
			solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, currentProject.UniqueName, true);
		}
		/// <summary>
		/// Throws if no IDE object is found and returns silently if no project is active. Otherwise
		/// it takes the first active project, hooks the build begin and done events through EnvDTE
		/// delegate types found by reflection, records the project state, and rebuilds. Errors go
		/// to the component's error dialog. The finally block detaches the handlers and releases
		/// the COM objects obtained here.
		/// </summary>
		private void OnVerbRegister(object sender, System.EventArgs e)
		{
			object events = null;
			ObroVik.MSO.IVSProject project = null;
			Assembly pia = null;
			ObroVik.MSO.IVSSolution solution = null;
			object vsBuildManager = null;
			ObroVik.MSO.IVSSolutionBuild solutionBuild = null;

			GetDTE();
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			Array projects = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, this.dteObj, null) as Array;
			if(projects.Length == 0)
			{
				return;
			}

			try
			{
				// Set before the build so the build callbacks know which direction to take.
				mode = OBDELIXMode.Register;
				project = projects.GetValue(0) as ObroVik.MSO.IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, this.dteObj, null);
				vsBuildManager = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				// Get the primary interop assembly
                pia = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				Type epl = pia.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				// Binds by method name to this designer instance.
				Delegate delBegin = Delegate.CreateDelegate(epl, this, "DoBeforeBuild");
				 MethodInfo miBegin = vsBuildManager.GetType().GetMethod("add_OnBuildBegin");
				 miBegin.Invoke(vsBuildManager, new object[] { delBegin });

				Type epl1 = pia.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate delEnd = Delegate.CreateDelegate(epl1, this, "DoAfterBuild");
				MethodInfo miEnd = vsBuildManager.GetType().GetMethod("add_OnBuildDone");
				miEnd.Invoke(vsBuildManager, new object[] { delEnd });

                // Must be set before VSLangRebuild and the build begin handler, both of which read
                // this field.
                this.currentProject = project;
                currentProjectKind = project.Kind;
				solution = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, this.dteObj, null) as ObroVik.MSO.IVSSolution;
				solutionBuild = solution.SolutionBuild;
				// Computed before building so both build callbacks have the output path.
				primaryOutput = GetPrimaryOutput(this.currentProject, solutionBuild);
                VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch(Exception ex)
			{
				instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (vsBuildManager != null)
				{
					if (pia != null)
					{
						Type epl = pia.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						// A new delegate with the same target and method compares equal to the one
						// added, so the remove call finds it.
						Delegate delBegin = Delegate.CreateDelegate(epl, this, "DoBeforeBuild");
						MethodInfo miBegin = vsBuildManager.GetType().GetMethod("remove_OnBuildBegin");
						miBegin.Invoke(vsBuildManager, new object[] { delBegin });

						Type epl1 = pia.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate delEnd = Delegate.CreateDelegate(epl1, this, "DoAfterBuild");
						MethodInfo miEnd = vsBuildManager.GetType().GetMethod("remove_OnBuildDone");
						miEnd.Invoke(vsBuildManager, new object[] { delEnd });
					}
					Marshal.ReleaseComObject(vsBuildManager);
				}
				if (solutionBuild != null) Marshal.ReleaseComObject(solutionBuild);
				if (solution != null) Marshal.ReleaseComObject(solution);
				if (events != null) Marshal.ReleaseComObject(events);
				if (project != null) Marshal.ReleaseComObject(project);
			}
		}
		/// <summary>
		/// Same sequence as OnVerbRegister but with mode Unregister. The rebuild therefore clears
		/// RegisterForComInterop, DoAfterBuild skips CheckLastBuild, and the message reports
		/// unregistration.
		/// </summary>
		private void OnVerbUnregister(object sender, System.EventArgs e)
		{
			object events = null;
			ObroVik.MSO.IVSProject project = null;
			Assembly pia = null;
			ObroVik.MSO.IVSSolution solution = null;
			object vsBuildManager = null;
			ObroVik.MSO.IVSSolutionBuild solutionBuild = null;

			GetDTE();
			if (this.DTEObj == null)
			{
				throw new System.ApplicationException("Error: The active process of Visual Studio is not found.");
			}

			Array projects = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, this.dteObj, null) as Array;
			if(projects.Length == 0)
			{
				return;
			}

			try
			{
				mode = OBDELIXMode.Unregister;
				project = projects.GetValue(0) as ObroVik.MSO.IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, this.dteObj, null);
				vsBuildManager = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				// Get the primary interop assembly
                pia = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

				Type epl = pia.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate delBegin = Delegate.CreateDelegate(epl, this, "DoBeforeBuild");
				MethodInfo miBegin = vsBuildManager.GetType().GetMethod("add_OnBuildBegin");
				miBegin.Invoke(vsBuildManager, new object[] { delBegin });

				Type epl1 = pia.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate delEnd = Delegate.CreateDelegate(epl1, this, "DoAfterBuild");
				MethodInfo miEnd = vsBuildManager.GetType().GetMethod("add_OnBuildDone");
				miEnd.Invoke(vsBuildManager, new object[] { delEnd });

                this.currentProject = project;
                currentProjectKind = project.Kind;
				solution = dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, this.dteObj, null) as ObroVik.MSO.IVSSolution;
				solutionBuild = solution.SolutionBuild;
				primaryOutput = GetPrimaryOutput(this.currentProject, solutionBuild);
                VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch(Exception ex)
			{
				instance.ShowErrorDialog(this, ex);
			}
			finally
			{
				if (vsBuildManager != null)
				{
					if (pia != null)
					{
						Type epl = pia.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate delBegin = Delegate.CreateDelegate(epl, this, "DoBeforeBuild");
						MethodInfo miBegin = vsBuildManager.GetType().GetMethod("remove_OnBuildBegin");
						miBegin.Invoke(vsBuildManager, new object[] { delBegin });

						Type epl1 = pia.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate delEnd = Delegate.CreateDelegate(epl1, this, "DoAfterBuild");
						MethodInfo miEnd = vsBuildManager.GetType().GetMethod("remove_OnBuildDone");
						miEnd.Invoke(vsBuildManager, new object[] { delEnd });
					}
					Marshal.ReleaseComObject(vsBuildManager);
				}
				if (events != null) Marshal.ReleaseComObject(events);
				if (project != null) Marshal.ReleaseComObject(project);
			}
		}
		/// <summary>
		/// Reads the assemblyIdentity name attribute and splits it on commas. The trimmed first
		/// part goes to storedAssemblyName, and the text after '=' in the second part is returned
		/// as the token. Example: "MyAddin, PublicKeyToken=abc" yields "MyAddin" and returns "abc".
		/// The xllClass attribute is copied unchanged. Missing attributes leave the ref values
		/// untouched, and any error returns whatever was gathered so far.
		/// </summary>
		private string  GetPublicTokenFromManifest(string loaderManifest, string assemblyName, 
			ref string storedAssemblyName, ref string storedXllClass)
		{
			string result = string.Empty;
			XmlTextReader  xmlTextReader = null;
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				try
				{
					xmlTextReader = new XmlTextReader(loaderManifest);
					xmlTextReader.XmlResolver = null;
					xmlDoc.Load(xmlTextReader); 
				}
				finally
				{
					if (xmlTextReader != null) xmlTextReader.Close();
				}
				System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;
				if (rootElement != null)
				{
					System.Xml.XmlElement identityElement = rootElement["assemblyIdentity"];
					if (identityElement != null)
					{
						//name
						System.Xml.XmlAttribute xmlAttribute = identityElement.Attributes["name"];
						if (xmlAttribute != null)
						{
							string[] wordArray = xmlAttribute.Value.Split(new char[]{','});
							if (wordArray.Length == 1)
							{
								storedAssemblyName = wordArray[0].Trim();
							}
							else if (wordArray.Length > 1)
							{
								storedAssemblyName = wordArray[0].Trim();
								wordArray = wordArray[1].Split(new char[]{'='});																	
								if (wordArray.Length > 1)
								{
									result = wordArray[1].Trim();
								}
							}
						}
						//xllClass
						xmlAttribute = identityElement.Attributes["xllClass"];
						if (xmlAttribute != null)
						{
							storedXllClass = xmlAttribute.Value;
						}
					}
				}
			}
			catch{}
			return result;
		}
		/// <summary>
		/// Sets the name attribute to assemblyName, or to assemblyName plus ", PublicKeyToken=" and
		/// the token when a token is given. It updates xllClass only if that attribute already
		/// exists. The whole document is saved even when no identity element was found, errors are
		/// swallowed, and the return value is always empty.
		/// </summary>
		private string  SetPublicTokenInManifest(string loaderManifest, string assemblyName, 
			string publicToken, string xllClass)
		{
			string result = string.Empty;

			XmlTextReader  xmlTextReader = null;
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				try
				{
					xmlTextReader = new XmlTextReader(loaderManifest);
					xmlTextReader.XmlResolver = null;
					xmlDoc.Load(xmlTextReader); 
				}
				finally
				{
					if (xmlTextReader != null) xmlTextReader.Close();
				}
				System.Xml.XmlElement rootElement = xmlDoc.DocumentElement;
				if (rootElement != null)
				{
					System.Xml.XmlElement identityElement = rootElement["assemblyIdentity"];
					if (identityElement != null)
					{
						//name
						System.Xml.XmlAttribute xmlAttribute = identityElement.Attributes["name"];
						if (xmlAttribute != null)
						{
							string[] wordArray = xmlAttribute.Value.Split(new char[]{','});
							// Split always returns at least one element, so this holds whenever
							// the name attribute exists.
							if (wordArray.Length >= 1)
							{
								if (publicToken == string.Empty)
								{
									xmlAttribute.Value = assemblyName;
								}
								else
								{
									xmlAttribute.Value = assemblyName + ", PublicKeyToken=" + publicToken;
								}
							}
						}
						//xllClass
						xmlAttribute = identityElement.Attributes["xllClass"];
						if (xmlAttribute != null)
						{
							xmlAttribute.Value = xllClass;
						}						
					}
				}
				//save
				XmlTextWriter xmlTextWriter = null;
				try
				{
					xmlTextWriter = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
					xmlTextWriter.Formatting = Formatting.Indented;
					xmlDoc.WriteTo(xmlTextWriter);
					xmlTextWriter.Flush();
				}
				finally
				{
					if (xmlTextWriter != null) xmlTextWriter.Close();
				}
			}
			catch{}

			return result;
		}
        /// <summary>
        /// Runs at build begin and acts only while currentProject is set. It deletes adxloader*
        /// files from the output folder and records the configuration name and project folder. It
        /// then renames Loader's adxloader.&lt;name&gt;.dll files to match the assembly and copies
        /// all adxloader* files from Loader into the output folder. Along the way it captures the
        /// manifest identity. currentProject is cleared at the end, so later builds in the same
        /// session skip this step.
        /// </summary>
        public void DoBeforeBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
		{	            
			if (currentProject == null) return;
            ObroVik.MSO.IVSSolution solution = ((object)currentProject.DTE).GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, currentProject.DTE, null) as ObroVik.MSO.IVSSolution;

            string[] files;
            string destination = string.Empty;
            string fileName = string.Empty;
            destination = Path.GetDirectoryName(primaryOutput);            
            
            //remove old adxloaders which were renamed by prev. session
            files = Directory.Exists(destination) ? Directory.GetFiles(destination,	"adxloader*") : new string[0];
            foreach(string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch{}
            }
            
            currentConfigurationName = solution.SolutionBuild.ActiveConfiguration.Name;
            currentProjectFolder = Path.GetDirectoryName(currentProject.FullName);

			//rename adxloader.dll of the OBDELIX Add-in project
            string assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
                                                                                            
			if (Directory.Exists(Path.Combine(currentProjectFolder,	"Loader")))
			{
				files = Directory.GetFiles(Path.Combine(currentProjectFolder,	"Loader"),	"adxloader.*.dll");
				foreach(string aFile in files)
				{
                    fileName = Path.GetFileName(aFile);
                    // Example: "adxloader.Old.dll" splits into three parts, and since "Old"
                    // differs from "MyAddin" it is copied to "adxloader.MyAddin.dll" and the
                    // original deleted. If the target already exists, File.Copy throws and the
                    // original is left in place.
                    string[] wordArray = fileName.Split(new char[]{'.'});
                    if (wordArray.Length > 2 && !Globals.CompareOBDELIXStrings(wordArray[1],	assemblyName))
                    {
                        try
                        {
                            File.Copy(
                                aFile, 
                                Path.Combine(
                                    Path.GetDirectoryName(aFile),
                                    "adxloader." + assemblyName + ".dll"));
                            File.Delete(aFile);
                        }
                        catch{}
                    }
				}

                string binPath = destination;                                    

				// Listed again after the renames so that the copies below use the new names.
				files = Directory.GetFiles(Path.Combine(currentProjectFolder,	"Loader"),	"adxloader*");
				foreach(string aFile in files)
				{																
					destination = Path.Combine(binPath, Path.GetFileName(aFile));
					// The identity is taken from the Loader copy, before anything is rewritten
					// after the build.
					if (Globals.CompareOBDELIXStrings(Path.GetFileName(aFile), "adxloader.dll.manifest"))
					{
						this.manifestPublicToken = GetPublicTokenFromManifest(
							aFile, assemblyName, 
							ref this.manifestAssemblyName, ref this.manifestXllClass);
					}

					// Loader files were deleted from the output folder above, so this normally
					// copies each one; the check keeps File.Copy from throwing on a file that
					// survived deletion.
					if (!File.Exists(destination))
					{
						if (!Directory.Exists(binPath))
						{
							Directory.CreateDirectory(binPath);
						}
						File.Copy(aFile, destination);                                    
					}
				}
			}
			currentProject = null;
		}
		/// <summary>
		/// Runs at build done and acts only when primaryOutput is set and the file exists. It gets
		/// the IDE window handle and, for Register, checks the last build. It then asks the built
		/// output for its token and xllClass; the flag tells the runner whether the manifest had an
		/// xllClass. The smart tag registration runs next, followed by a success message. mode and
		/// primaryOutput are reset in every case once this branch is entered.
		/// </summary>
		private void DoAfterBuild(ObroVik.MSO.vsBuildScope scope, ObroVik.MSO.vsBuildAction action)
		{			
			if (primaryOutput != string.Empty && File.Exists(primaryOutput))
			{
				try
				{
					object objMainWindow = this.dteObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, this.dteObj, null);					
					int hwnd = Convert.ToInt32(objMainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objMainWindow, null));
					if (mode == OBDELIXMode.Register)
						RegistrationRunnerMSO.CheckLastBuild(this.dteObj);

					string afterXllClass = string.Empty;
					string afterPublicToken = string.Empty;
					string afterAssemblyName = Path.GetFileNameWithoutExtension(primaryOutput);

                    RegistrationRunnerMSO.GetPublicToken(primaryOutput, hwnd,
                        manifestXllClass != string.Empty, ref afterPublicToken, ref afterXllClass);
					
					// Any difference in xllClass, token or assembly name triggers a rewrite. For
					// example, an empty manifest token with a token now present in the output
					// causes both manifests to be updated.
					if (!Globals.CompareOBDELIXStrings(afterXllClass, manifestXllClass) ||
						!Globals.CompareOBDELIXStrings(afterPublicToken, manifestPublicToken) ||
						!Globals.CompareOBDELIXStrings(afterAssemblyName, manifestAssemblyName))
					{
						// Both the output copy and the Loader source are updated, so the next
						// DoBeforeBuild copies the new identity.
						SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(primaryOutput), "adxloader.dll.manifest"),
							afterAssemblyName, afterPublicToken, afterXllClass);
						SetPublicTokenInManifest(Path.Combine(currentProjectFolder, "Loader\\adxloader.dll.manifest"),
							afterAssemblyName, afterPublicToken, afterXllClass);
					}

					RegistrationRunnerSmartTag.Execute(primaryOutput,mode, 
                        this.currentProjectKind, this.currentConfigurationName,
						this.currentProjectFolder, hwnd, manifestAssemblyName);

					// The IDE main window owns the message box through the handle wrapper.
					System.Windows.Forms.MessageBox.Show(new OBDELIXSmartTagModuleDesigner.MainWindow(hwnd), 
						"The OBDELIX project " + 
						((mode == OBDELIXMode.Register) ? "registration" : "unregistration") +
						" succeeded.", "ObroVik .NET", 
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Information); 
				}
				catch(Exception ex)
				{
					instance.ShowErrorDialog(this, ex);
				}
				finally
				{
					mode = OBDELIXMode.Unknown;
					primaryOutput = string.Empty;
				}
			}
		}
		/// <summary>
		/// Throws for any Control being added; the exception propagates out of the add, while other
		/// components pass through.
		/// </summary>
		private void ComponentAdding(object sender, ComponentEventArgs e)
		{
			if(e.Component is Control)
			{
				throw new Exception("Non OBDELIX components cannot be added.");
			}
		}
		/// <summary>
		/// Detaching with a new delegate works because it compares equal to the one attached in
		/// Initialize.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{	
				if(this.iComponentChangeService != null)
				{
					this.iComponentChangeService.ComponentAdding -= new ComponentEventHandler(ComponentAdding);
				}
			}
			base.Dispose(disposing);
		}
		#endregion 
		#region The HWND helper class
		/// <summary>
		/// Wraps an int window handle as IWin32Window so it can serve as a dialog owner.
		/// </summary>
		private class MainWindow : IWin32Window
		{
			#region IWin32Window Members

			private int handle;
			public MainWindow(int handle)
			{
				this.handle = handle;
			}
			public IntPtr Handle
			{
				get { return new IntPtr(handle); }
			}

			#endregion
		}
		#endregion
 	}
}
