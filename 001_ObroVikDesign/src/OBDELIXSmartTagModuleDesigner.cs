/*
 * Design-time support for a smart tag module component. It supplies designer verbs that add smart
 * tag components, edit runtime settings in each installed host's .exe.config file and show an
 * About box. In processes whose module name contains VCSEXPRESS or VBEXPRESS, it also offers verbs
 * to register or unregister the project. Registration finds the IDE automation object through the
 * running object table, attaches build-begin and build-done handlers late-bound, switches the
 * project's RegisterForComInterop setting and rebuilds the project. State passes from the verb to
 * the two handlers through instance fields that the verb sets before the build and the handlers
 * clear afterwards.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ObroVik.MSO;
using ObroVik.SmartTag;

namespace ObroVik.Design
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class OBDELIXSmartTagModuleDesigner : System.Windows.Forms.Design.ComponentDocumentDesigner
	{
		#region WinAPI
		/// <summary>
		/// Imported from User32; returns the handle of the foreground window as an int.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll",
			 CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int GetForegroundWindow();
		#endregion

		OBDELIXSmartTagModule instance = null;
		/// <summary>
		/// Wraps a raw window handle as an IWin32Window so DoAfterBuild can give its message box
		/// the IDE main window as owner.
		/// </summary>
		private class MainWindow : System.Windows.Forms.IWin32Window{
			int handle = 0;
			public MainWindow(int handle){
				this.handle = handle;
			}
			public IntPtr Handle{get{return new IntPtr(this.handle);}}
		}//MainWindow
		/// <summary>
		/// Kept so Dispose can detach the ComponentAdding handler that Initialize attaches.
		/// </summary>
		private IComponentChangeService iComponentChangeService = null;
		/// <summary>
		/// Built on the first read of Verbs and reused afterwards, so the module-name check runs
		/// once per designer.
		/// </summary>
		private DesignerVerbCollection verbCollection = null;
		public object DTEObj{
			get{
				return this.dteObj;
			}
		}
		/// <summary>
		/// Filled by GetDTE and read late-bound by the register verbs and DoAfterBuild.
		/// </summary>
		private object dteObj = null;
		/// <summary>
		/// Set to Register or Unregister by the verbs before the build, read by VSLangRebuild and
		/// DoAfterBuild, and reset to Unknown in DoAfterBuild's finally block.
		/// </summary>
		private OBDELIXMode mode = OBDELIXMode.Unknown;
		/// <summary>
		/// Full path of the built assembly. DoAfterBuild does nothing while it is empty and clears
		/// it after one run.
		/// </summary>
		private string primaryOutput = string.Empty;
		/// <summary>
		/// Set by the register verbs and cleared at the end of DoBeforeBuild, so only the first
		/// build-begin event after a verb prepares the loader files.
		/// </summary>
		private IVSProject currentProject = null;
		/// <summary>
		/// These three are captured by the verb and by DoBeforeBuild, then passed to
		/// RegistrationRunnerSmartTag.Execute in DoAfterBuild.
		/// </summary>
		private string currentProjectKind = string.Empty;
		private string currentProjectFolder = string.Empty;
		private string currentConfigurationName = string.Empty;
		/// <summary>
		/// Read from the project's loader manifest in DoBeforeBuild and compared in DoAfterBuild
		/// with what the built assembly reports; any difference triggers the manifest rewrite. They
		/// keep values from an earlier run when the project has no Loader folder.
		/// </summary>
		private string manifestPublicToken = string.Empty;
		private string manifestAssemblyName = string.Empty;
		private string manifestXllClass = string.Empty;

		public OBDELIXSmartTagModuleDesigner()
		{
		}
		/// <summary>
		/// Walks the running object table to pick the IDE automation object for this process. An
		/// entry whose display name starts with "!VisualStudio.DTE" and ends with this process id
		/// is taken directly. A .sln entry is taken through its Parent when that parent's main
		/// window matches this process's main window.
		/// </summary>
		private void GetDTE(){
			int hr, pceltFetched;
            System.Runtime.InteropServices.UCOMIRunningObjectTable prot;
            System.Runtime.InteropServices.UCOMIEnumMoniker ppenumMoniker;
            System.Runtime.InteropServices.UCOMIBindCtx pbindCtx;
			string name, sProcID;
			int hwnd = 0;
			Win32.GetRunningObjectTable(0, out prot);
			prot.EnumRunning(out ppenumMoniker);
			ppenumMoniker.Reset();
            // Next fetches one moniker at a time into this single-element array, and a return of 0
            // means one was fetched.
            System.Runtime.InteropServices.UCOMIMoniker[] rgelt = new System.Runtime.InteropServices.UCOMIMoniker[1];
			bool p = false;
			sProcID = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
			try{
				int id = System.Diagnostics.Process.GetCurrentProcess().Id;
				// If the main window cannot be found, p is set so that the first solution entry is
				// accepted without a handle check.
				hwnd = (int)MainWindowFinder.Find(id);
			}
			catch{
				p = true;
			}
			while(ppenumMoniker.Next(1, rgelt, out pceltFetched) == 0){
				Win32.CreateBindCtx(0, out pbindCtx);
				rgelt[0].GetDisplayName(pbindCtx, null, out name);
				// Every entry is bound into dteObj before its name is tested, so the .sln branch
				// can query it. When the loop ends without a break, the field holds the last
				// object bound; it keeps its previous value only when the table yields nothing.
				prot.GetObject(rgelt[0], out dteObj);
				if(name.StartsWith("!VisualStudio.DTE") && name.EndsWith(sProcID)){
					prot.GetObject(rgelt[0], out dteObj);
					break;
				}
				else if(Path.HasExtension(name) && Globals.CompareOBDELIXStrings(Path.GetExtension(name) , ".sln")){
                    object parent = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
                    object mainWindow = parent.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, parent, null);
					int handle = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null));
					// The parent of the solution, not the solution itself, is stored, so callers
					// always see the object that exposes Solution, Events and MainWindow.
					if(hwnd == handle || p){
                        this.dteObj = parent;
						break;
					}
				}
			}	
		}
        /// <summary>
        /// With verbsExpress at 0 the array has 3 entries: Add Smart Tag at 0, Host configuration
        /// at 1 and About at 2. When the module name matches, it has 5, with Register and
        /// Unregister at 0 and 1 and the other three shifted to 2, 3 and 4.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
			get{
				if(this.verbCollection == null){
					int missing = 3, verbsExpress = 0;
                    string moduleName = Process.GetCurrentProcess().MainModule.ModuleName;
					if(Globals.IndexOfOBDELIXString(moduleName, "VCSEXPRESS") >= 0 || 
						Globals.IndexOfOBDELIXString(moduleName, "VBEXPRESS") >= 0)
						verbsExpress = 2;
					DesignerVerb[] array = new DesignerVerb[missing + verbsExpress];
					if(verbsExpress > 0){
						array[0] = new DesignerVerb("Register OBDELIX Project",  new EventHandler(this.OnVerbRegister));
						array[1] = new DesignerVerb("Unregister OBDELIX Project",  new EventHandler(this.OnVerbUnregister));
					}
					array[verbsExpress] = new DesignerVerb("Add Smart Tag",  new EventHandler(this.OnVerbAddSmartTag));
					array[verbsExpress + 1] = new DesignerVerb("Host configuration",  new EventHandler(this.OnVerbHostConfig));
					array[verbsExpress + 2] = new DesignerVerb("About...",  new EventHandler(this.OnVerbAbout));
					verbCollection = new DesignerVerbCollection(array);
				}				
				return verbCollection;
			}
		}
        /// <summary>
        /// Hooks ComponentAdding so every later addition to the design surface goes through the
        /// Control check; Dispose removes the hook.
        /// </summary>
        public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// instance is null when the component is not an OBDELIXSmartTagModule; the error paths
			// call ShowErrorDialog on it.
			this.instance = component as OBDELIXSmartTagModule;
			iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if (iComponentChangeService != null){
				iComponentChangeService.ComponentAdding += new ComponentEventHandler(this.ComponentAdding);
			}
		}

        /// <summary>
        /// Creates a COM helper from the first of three ProgIDs that is registered, and throws when
        /// none is. It asks the helper late-bound for the type name stored under index, then
        /// releases the helper, so each lookup creates a fresh instance.
        /// </summary>
        private string GetTypeName(int index)
		{
			string sType = "";
            Type tpDTTools = Type.GetTypeFromProgID("OBDELIXUtils.DTTools", false);
            if (tpDTTools == null)
                tpDTTools = Type.GetTypeFromProgID("ADXVCSUtils.DTTools", false);
            if (tpDTTools == null)
                tpDTTools = Type.GetTypeFromProgID("ADXVBUtils.DTTools", false);
            if (tpDTTools == null)
                throw new Exception("Class DTTools is not registered.");
            object oDTT = Activator.CreateInstance(tpDTTools);
            Type type = oDTT.GetType();
            sType = Convert.ToString(type.InvokeMember("GetTypeName", BindingFlags.InvokeMethod, null, oDTT, new object[] { (int)index }));
            System.Runtime.InteropServices.Marshal.ReleaseComObject(oDTT);
			oDTT = null;
			return sType;
		}
        /// <summary>
        /// Resolves the type name through the designer host, creates the component inside a
        /// designer transaction, gives it a tag and caption derived from its site name, and selects
        /// it. Nothing happens when the host or the type cannot be resolved.
        /// </summary>
        private void OnVerbAddSmartTag(object sender, EventArgs e)
		{
			IDesignerHost designer = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(designer != null){
				Type type = designer.GetType(this.GetTypeName((int) 6));
				if (type != null){
					// Disposing the transaction without Commit, as when CreateComponent or the
					// renaming throws, cancels it and rolls the creation back.
					using(DesignerTransaction trans = designer.CreateTransaction("Creating new ObroVik.SmartTag.OBDELIXSmartTag...")){
						IComponent comp = designer.CreateComponent(type);
						if(comp is OBDELIXSmartTag){
							// For a site name "obdelixSmartTag1", removing three characters gives
							// "SmartTag1", so OBDELIXTag becomes "MySmartTag1". "Tag" is at index 5,
							// which gives "Smart Tag1"; since its length 10 exceeds 9, a space
							// goes at 9, and the caption is "My Smart Tag 1". Remove throws for
							// site names shorter than three characters.
							string compName = comp.Site.Name.Remove(0, 3);
							(comp as OBDELIXSmartTag).OBDELIXTag = "My" + compName;
							int iTag = Globals.IndexOfOBDELIXString(compName, "Tag");
							if(iTag != -1){
								compName = compName.Insert(iTag, " ");
								// After the first insert, "Tag" occupies iTag+1 to iTag+3, so
								// iTag+4 is the position just after it. The second space is added
								// only when some suffix follows the word.
								if((compName.Length > iTag + 4)){
									compName = compName.Insert(iTag + 4, " ");
								}
							}
							(comp as OBDELIXSmartTag).Caption[0] = "My " + compName;
						}
						trans.Commit();
                      	// The selection is set even when the new component is not an OBDELIXSmartTag.
                      	ISelectionService selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;
						if(selectionService != null){
							selectionService.SetSelectedComponents(new IComponent[] {comp});
						}					
					}
				}
			}
		}
		/// <summary>
		/// Shows the About form modally with a fixed status text and disposes it once the dialog
		/// closes.
		/// </summary>
		private void OnVerbAbout(object sender, EventArgs e)
		{
			About frm = new About();
			if(frm != null){
				frm.Status = "Registered";
				frm.ShowDialog();
				frm.Dispose();
			}
		}
		/// <summary>
		/// Fills the second column of a host row. It shows "Not Installed" when
		/// Globals.IsHostInstalled fails for the id, and "Default" otherwise. If the config file
		/// next to the path that IsHostInstalled returns has a supportedRuntime or requiredRuntime
		/// element with a non-empty version, that version is shown instead. The same item is
		/// returned so the caller can keep it for SetConfiguration.
		/// </summary>
		private OBDELIXListViewItem GetConfiguration(OBDELIXListViewItem item, string id, string configName){
			string tPath = string.Empty;
			if(Globals.IsHostInstalled(id, ref tPath)){
				item.SubItems[1].Text = "Default";
				string cfgFile = Path.Combine(Path.GetDirectoryName(tPath), configName);
				if(File.Exists(cfgFile)){
					XmlTextReader reader = null;
					try{
						reader = new XmlTextReader(cfgFile);
						// Leaves external references unresolved, so reading the config does not
						// fetch other resources.
						reader.XmlResolver = null;
						// MoveToContent lands on the root element and Read steps into it, so the
						// loop looks only at the nodes inside the root.
						reader.MoveToContent();
						reader.Read();
						// The first matching element with a non-empty version ends the scan. A
						// file with only empty versions, or one that fails to parse, leaves
						// "Default" because the catch swallows the error.
						while(!reader.EOF){
							reader.Read();
							reader.MoveToContent();
							if(reader.NodeType == XmlNodeType.Element){
								if(Globals.CompareOBDELIXStrings(reader.Name, "SUPPORTEDRUNTIME") || 
                                   Globals.CompareOBDELIXStrings(reader.Name, "REQUIREDRUNTIME")){
									string version = reader["version"];
									if(version != null && version != string.Empty){
										item.SubItems[1].Text = version;
										break;
									}
								}
							}
						}
					}
					catch {}
					finally{
						if(reader != null){
							reader.Close();
						}
					}
				}
			}
			else{
				item.SubItems[1].Text = "Not Installed";
			}
			return item;
		}
		/// <summary>
		/// Writes the value chosen in the row's second column back to the host's config file.
		/// "Default" means no runtime entry: any supportedRuntime is removed, and an unreadable
		/// file is deleted. Any other value becomes the version of a single supportedRuntime under
		/// configuration/startup, and the element, the startup node or the whole file is created as
		/// needed. Hosts that are not installed are skipped.
		/// </summary>
		private void SetConfiguration(OBDELIXListViewItem item, string id, string configName){
			string tPath = string.Empty;
			if(Globals.IsHostInstalled(id, ref tPath)){
                string version = item.SubItems[1].Text;
                string cfgFile = Path.Combine(Path.GetDirectoryName(tPath), configName);
				if(File.Exists(cfgFile)){
					try{
						XmlDocument doc = new XmlDocument();
						XmlTextReader reader = null;
                        try
                        {
                            reader = new XmlTextReader(cfgFile);
                            reader.XmlResolver = null;
                            doc.Load(reader);
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                reader.Close();
                            }
                        }
						// GetElementsByTagName searches the whole document, so the first
						// configuration element anywhere is used. Without one, a non-default
						// choice replaces the file with a fresh config.
						XmlNodeList nodeL = doc.GetElementsByTagName("configuration");
						if(nodeL.Count > 0){
							XmlNode nodeC = nodeL[0];
							// The indexer returns the first direct child element with exactly that
							// name, so only a startup element directly under configuration counts.
							XmlElement elment = nodeC["startup"];
							if(elment != null){
								nodeC = elment;
								// requiredRuntime is dropped whenever startup exists, and every
								// path below that saves the document keeps that removal.
								elment = nodeC["requiredRuntime"];
								if(elment != null){
									nodeC.RemoveChild(elment);
								}
								elment = nodeC["supportedRuntime"];
								if(elment != null){
									if(!Globals.CompareOBDELIXStrings(version, "DEFAULT")){
										XmlNode attr = elment.Attributes.GetNamedItem("version");
										if(attr == null){
											attr = doc.CreateAttribute("version");
											attr.Value = version;
											elment.Attributes.Append(attr as XmlAttribute);
										}
										else{
											attr.Value = version;
										}
									}
									else{
										nodeC.RemoveChild(elment);
									}
									// Saved for both choices, so a removed supportedRuntime or
									// requiredRuntime reaches the file.
									this.UpdateConfig(cfgFile, doc);
								}
								else{
									if(!Globals.CompareOBDELIXStrings(version, "DEFAULT")){
										XmlNode node = nodeC.AppendChild(doc.CreateElement("supportedRuntime"));
										XmlAttribute attr = doc.CreateAttribute("version");
										attr.Value = version;
										node.Attributes.Append(attr);
										this.UpdateConfig(cfgFile, doc);
									}
									else{
										// No supportedRuntime exists and Default was chosen. The
										// file is still rewritten so that the removal of
										// requiredRuntime above is kept.
										this.UpdateConfig(cfgFile, doc);
									}
								}
							}
							else{
								// Without a startup node and with Default chosen, the file is left
								// untouched.
								if(!Globals.CompareOBDELIXStrings(version, "DEFAULT")){
									XmlNode node = nodeC.AppendChild(doc.CreateElement("startup"));
									node = node.AppendChild(doc.CreateElement("supportedRuntime"));
									XmlAttribute attr = doc.CreateAttribute("version");
									attr.Value = version;
									node.Attributes.Append(attr);
									this.UpdateConfig(cfgFile, doc);		
								}
							}
						}
						else{
							if(!Globals.CompareOBDELIXStrings(version, "DEFAULT")){
								this.CreateNewConfig(cfgFile, version);
							}																					
						}
					}
					catch{
						// Reached when loading or editing the document throws, since UpdateConfig
						// and CreateNewConfig swallow their own errors. A Default choice deletes
						// the unreadable file; any other value overwrites it with a new minimal
						// config.
						if(Globals.CompareOBDELIXStrings(version, "DEFAULT")){
							try{
								File.Delete(cfgFile);
							}
							catch{}
						}
						else{
							this.CreateNewConfig(cfgFile, version);
						}
					}
				}
				else{
					if(!Globals.CompareOBDELIXStrings(version, "DEFAULT")){
						this.CreateNewConfig(cfgFile, version);
					}
				}
			}
		}
        /// <summary>
        /// Overwrites cfgFile with a minimal document: configuration holding startup, which holds
        /// one supportedRuntime whose version attribute is the given value. The file is indented
        /// and UTF-8 encoded, and write errors are swallowed.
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
			catch{}
			finally{
				if ( writer != null ){
					writer.Close();
				}
			}
		}
		/// <summary>
		/// Saves doc over cfgFile as indented UTF-8; write errors are swallowed.
		/// </summary>
		private void UpdateConfig(string cfgFile, XmlDocument doc){
			XmlTextWriter writer = null; 
			try{
				writer = new XmlTextWriter(cfgFile, System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
				doc.WriteTo(writer);
				writer.Flush();
			}
			catch{}
			finally{
				if ( writer != null ){
					writer.Close();
				}
			}
		}
        /// <summary>
        /// Builds a two-column list with the host name and an editable config value, and fills one
        /// row per host through GetConfiguration. On OK, it writes every row back through
        /// SetConfiguration. Each SetConfiguration call must use the same id and config file name
        /// as the GetConfiguration call that filled its row.
        /// </summary>
        private void OnVerbHostConfig(object sender, EventArgs e)
		{
			IDesignerHost designer = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(designer != null){
				OBDELIXHostConfigForm frm = null;
				try{
					frm = new OBDELIXHostConfigForm();
					OBDELIXListViewColumn column = new OBDELIXListViewColumn("HostName");
					column.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.None;
					column.Text = "Host Name";
					column.Width = 125;
					frm.HostList.Columns.Add(column);
					column = new OBDELIXListViewColumn("HostConfig");
					// The combo box column is where the user picks the value that SetConfiguration
					// later reads from SubItems[1].
					column.ActivatedEmbeddedType = OBDELIXListViewActivatedEmbeddedTypes.ComboBox;
					column.Text = "Host Config";
					column.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
					column.Width = 125;
					frm.HostList.Columns.Add(column);
					OBDELIXListViewItem item0 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Excel"), "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
					OBDELIXListViewItem item1 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Word"), "{00020905-0000-0000-C000-000000000046}", "winword.exe.config");
					OBDELIXListViewItem item2 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Outlook"), "{00062FFF-0000-0000-C000-000000000046}", "outlook.exe.config");
					OBDELIXListViewItem item3 = GetConfiguration(frm.HostList.Items.Add(" Microsoft PowerPoint"), "{91493440-5A91-11CF-8700-00AA0060263B}", "powerpnt.exe.config");
					OBDELIXListViewItem item4 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Access"), "{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", "msaccess.exe.config");
					OBDELIXListViewItem item5 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Project"), "{A7107640-94DF-1068-855E-00DD01075445}", "winproj.exe.config");
					OBDELIXListViewItem item6 = GetConfiguration(frm.HostList.Items.Add(" Microsoft FrontPage"), "{3824BCD5-7042-11CE-8E17-0020AF9F9648}", "frontpage.exe.config");
					OBDELIXListViewItem item7 = GetConfiguration(frm.HostList.Items.Add(" Microsoft MapPoint"), "{15A40120-24D2-4FDB-8155-5F65FCE7017F}", "mappoint.exe.config");
					OBDELIXListViewItem item8 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Visio"), "{00021A98-0000-0000-C000-000000000046}", "visio.exe.config");
					OBDELIXListViewItem item9 = GetConfiguration(frm.HostList.Items.Add(" Microsoft Publisher"), "{0002123C-0000-0000-C000-000000000046}", "mspub.exe.config");
					if(frm.ShowDialog() == DialogResult.OK){
						SetConfiguration(item0, "{00020813-0000-0000-C000-000000000046}", "excel.exe.config");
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
				finally{
					if(frm != null){
						frm.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Derives the built assembly's path from the project's FullPath and OutputFileName
		/// properties and the active configuration's OutputPath. A rooted OutputPath is used as is,
		/// and a relative one is resolved against the project folder. For example, FullPath "C:\P\"
		/// with OutputPath "bin\Debug\" and file "A.dll" gives "C:\P\bin\Debug\A.dll". An empty
		/// OutputPath puts the file directly in the project folder.
		/// </summary>
		private string GetPrimaryOutput(IVSProject project, IVSSolutionBuild solutionBuild){
			string folderPath = string.Empty;
			IVSProperty prop = null;
			string path = string.Empty, file = string.Empty;
			// The property collection is indexed from 1, as automation collections are.
			for (int i = 1; i <= project.Properties.Count; i++){
				prop = project.Properties.Item(i);
				if(Globals.CompareOBDELIXStrings(prop.Name, "FULLPATH")){
					path = (string)prop.Value;
				}
				else if(Globals.CompareOBDELIXStrings(prop.Name, "OUTPUTFILENAME")){
					file = (string)prop.Value;
				}
			}
			folderPath = Path.Combine(path, file);
			IVSConfiguration vsConfig = project.ConfigurationManager.ActiveConfiguration;
			string outputPath = Convert.ToString(vsConfig.Properties.Item("OutputPath").Value);
			if(outputPath != string.Empty){
				if(Path.IsPathRooted(outputPath)){
					folderPath = Path.Combine(outputPath, file);
				}
				else{
					folderPath = Path.GetFullPath(Path.Combine(path, outputPath));
					folderPath = Path.Combine(folderPath, file);
				}
			}
			return folderPath;
		}
		/// <summary>
		/// Works on this.currentProject, which callers set to project just before. It sets
		/// RegisterForComInterop on each configuration whose name contains the active solution
		/// configuration name: true for Register, false for Unregister and untouched for Unknown.
		/// It then saves the project and builds it with the wait flag set. That is why the caller
		/// keeps its build event handlers attached until after this call.
		/// </summary>
		private void VSLangRebuild(IVSProject project, IVSSolutionBuild solutionBuild)
		{
			IVSConfiguration config = null;
			for (int i = 1; i <= this.currentProject.ConfigurationManager.Count; i++){
				config = this.currentProject.ConfigurationManager.Item(i, this.currentProject.ConfigurationManager.ActiveConfiguration.PlatformName);
				// IndexOf is a substring test, so an active name such as Debug also matches any
				// configuration name that contains Debug.
				if(Globals.IndexOfOBDELIXString(config.ConfigurationName, solutionBuild.ActiveConfiguration.Name) >= 0){
					if(this.mode == OBDELIXMode.Register){
						config.Properties.Item("RegisterForComInterop").Value = true;
					}
					else if(this.mode == OBDELIXMode.Unregister){
						config.Properties.Item("RegisterForComInterop").Value = false;
					}
				}
			}
			this.currentProject.Save(this.currentProject.FullName);
			solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, this.currentProject.UniqueName, true);
		}
        /// <summary>
        /// Order matters here. Mode, the event handlers, currentProject and primaryOutput must all
        /// be in place before VSLangRebuild starts the build, because DoBeforeBuild and
        /// DoAfterBuild read them during it. The throw for a missing IDE object sits outside the
        /// try, so it does not go through the error dialog.
        /// </summary>
        private void OnVerbRegister(object sender, EventArgs e)
		{
			object events = null;
			IVSProject vsProject = null;
			Assembly asEnvDTE = null;
			IVSSolution solution = null;
			object buildEvents = null;
			IVSSolutionBuild solutionBuild = null;
			this.GetDTE();
			if(this.DTEObj == null){
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");
			}
			// Only the first selected project is processed. With none selected, the verb returns
			// before any state is changed.
			Array projList = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
			if(projList.Length == 0)
				return;
			try{
				this.mode = OBDELIXMode.Register;
				vsProject = projList.GetValue(0) as IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, dteObj, null);
				buildEvents = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				// EnvDTE is loaded by full name only to obtain the delegate types of the build
				// events. The handlers are then attached late-bound through the add_ accessor
				// methods on the event source.
				asEnvDTE = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");					
				Type dispBuildEvents_OnBuildBeginEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate dBuildBegin = Delegate.CreateDelegate(dispBuildEvents_OnBuildBeginEventHandler, this, "DoBeforeBuild");
				MethodInfo onBuildBegin = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				onBuildBegin.Invoke(buildEvents, new object[]{dBuildBegin});
				Type dispBuildEvents_OnBuildDoneEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate dBuildDone = Delegate.CreateDelegate(dispBuildEvents_OnBuildDoneEventHandler, this, "DoAfterBuild");
				MethodInfo onBuildDone = buildEvents.GetType().GetMethod("add_OnBuildDone");
				onBuildDone.Invoke(buildEvents, new object[]{dBuildDone});
				this.currentProject = vsProject;
				this.currentProjectKind = vsProject.Kind;
				solution = this.dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as IVSSolution;
				solutionBuild = solution.SolutionBuild;
				this.primaryOutput = GetPrimaryOutput(this.currentProject, solutionBuild);
				this.VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch(Exception ex){
                instance.ShowErrorDialog(this, ex);
			}
			finally{
				// Delegates created again for the same target and method compare equal, so the
				// remove_ calls detach the handlers added above. They run even when the build or
				// the registration failed.
				if(buildEvents != null){
					if(asEnvDTE != null){
						Type dispBuildEvents_OnBuildBeginEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate dBuildBegin = Delegate.CreateDelegate(dispBuildEvents_OnBuildBeginEventHandler, this, "DoBeforeBuild");
						MethodInfo onBuildBegin = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						onBuildBegin.Invoke(buildEvents, new object[]{dBuildBegin});
						Type dispBuildEvents_OnBuildDoneEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate dBuildDone = Delegate.CreateDelegate(dispBuildEvents_OnBuildDoneEventHandler, this, "DoAfterBuild");
						MethodInfo onBuildDone = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						onBuildDone.Invoke(buildEvents, new object[]{dBuildDone});
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEvents);
				}
				if(solutionBuild != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(solutionBuild);
				}
				if(solution != null){
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(solution);
				}
				if(events != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(events);
				}
				if(vsProject != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(vsProject);
				}
			}
		}
        /// <summary>
        /// Follows the same sequence as OnVerbRegister with mode Unregister. VSLangRebuild
        /// therefore clears RegisterForComInterop, and DoAfterBuild passes Unregister to the
        /// registration runner and to its message.
        /// </summary>
        private void OnVerbUnregister(object sender, EventArgs e)
		{
			object events = null;
			IVSProject vsProject = null;
			Assembly asEnvDTE = null;
			IVSSolution solution = null;
			object buildEvents = null;
			IVSSolutionBuild solutionBuild = null;
			this.GetDTE();
			if(this.DTEObj == null){
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");
			}
			Array projList = this.dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
			if(projList.Length == 0)
				return;
			try{
				this.mode = OBDELIXMode.Unregister;
				vsProject = projList.GetValue(0) as IVSProject;
				events = this.dteObj.GetType().InvokeMember("Events", BindingFlags.GetProperty, null, dteObj, null);
				buildEvents = events.GetType().InvokeMember("BuildEvents", BindingFlags.GetProperty, null, events, null);
				asEnvDTE = Assembly.Load("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");					
				Type dispBuildEvents_OnBuildBeginEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
				Delegate dBuildBegin = Delegate.CreateDelegate(dispBuildEvents_OnBuildBeginEventHandler, this, "DoBeforeBuild");
				MethodInfo onBuildBegin = buildEvents.GetType().GetMethod("add_OnBuildBegin");
				onBuildBegin.Invoke(buildEvents, new object[]{dBuildBegin});
				Type dispBuildEvents_OnBuildDoneEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
				Delegate dBuildDone = Delegate.CreateDelegate(dispBuildEvents_OnBuildDoneEventHandler, this, "DoAfterBuild");
				MethodInfo onBuildDone = buildEvents.GetType().GetMethod("add_OnBuildDone");
				onBuildDone.Invoke(buildEvents, new object[]{dBuildDone});
				this.currentProject = vsProject;
				this.currentProjectKind = vsProject.Kind;
				solution = this.dteObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dteObj, null) as IVSSolution;
				solutionBuild = solution.SolutionBuild;
				this.primaryOutput = GetPrimaryOutput(currentProject, solutionBuild);
				this.VSLangRebuild(this.currentProject, solutionBuild);
			}
			catch(Exception ex){
                instance.ShowErrorDialog(this, ex);
			}
			finally{
				if(buildEvents != null){
					if(asEnvDTE != null){
						Type dispBuildEvents_OnBuildBeginEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildBeginEventHandler");
						Delegate dBuildBegin = Delegate.CreateDelegate(dispBuildEvents_OnBuildBeginEventHandler, this, "DoBeforeBuild");
						MethodInfo onBuildBegin = buildEvents.GetType().GetMethod("remove_OnBuildBegin");
						onBuildBegin.Invoke(buildEvents, new object[]{dBuildBegin});
						Type dispBuildEvents_OnBuildDoneEventHandler = asEnvDTE.GetType("EnvDTE._dispBuildEvents_OnBuildDoneEventHandler");
						Delegate dBuildDone = Delegate.CreateDelegate(dispBuildEvents_OnBuildDoneEventHandler, this, "DoAfterBuild");
						MethodInfo onBuildDone = buildEvents.GetType().GetMethod("remove_OnBuildDone");
						onBuildDone.Invoke(buildEvents, new object[]{dBuildDone});
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(buildEvents);
				}
				if(events != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(events);
				}
				if(vsProject != null){
					System.Runtime.InteropServices.Marshal.ReleaseComObject(vsProject);
				}
			}
		}
		/// <summary>
		/// Reads the root assemblyIdentity element of the loader manifest. The name attribute is
		/// split at commas: the first part goes to storedAssemblyName, and the text after '=' in
		/// the second part is returned as the token. For example, "MyAddin, PublicKeyToken=abc"
		/// gives "MyAddin" and "abc". On any error or missing part, the token is empty and ref
		/// values not yet reached keep what they held.
		/// </summary>
		private string GetPublicTokenFromManifest(string loaderManifest, string assemblyName, ref string storedAssemblyName, ref string storedXllClass){
			string publicToken = string.Empty;
			XmlTextReader tr = null;
			XmlDocument doc = new XmlDocument();
			try{
				try{
					tr = new XmlTextReader(loaderManifest);
					tr.XmlResolver = null;
					doc.Load(tr);
				}
				finally{
					if(tr != null){
						tr.Close();
					}
				}
				XmlElement root = doc.DocumentElement;
				if(root != null){
					XmlElement element = root["assemblyIdentity"];
					if(element != null){
						XmlAttribute attr = element.Attributes["name"];
						if(attr != null){
							string[] split = attr.Value.Split(',');
							if(split.Length == 1){
								storedAssemblyName = split[0].Trim();
							}
							else if(split.Length > 1){
								storedAssemblyName = split[0].Trim();
								string[] split1 = split[1].Split('=');
								if(split1.Length > 1){
									publicToken = split1[1].Trim();
								}
							}
						}
						// The xllClass attribute, when present, is copied as is into
						// storedXllClass.
						attr = element.Attributes["xllClass"];
						if(attr != null){
							storedXllClass = attr.Value;
						}
					}
				}
			}
			catch{}
			return publicToken;
		}
		/// <summary>
		/// Rewrites the name attribute in the form that GetPublicTokenFromManifest parses: "name"
		/// for an empty token, or "name, PublicKeyToken=token". It sets xllClass only if that
		/// attribute already exists, then saves the manifest over itself as indented UTF-8. Errors
		/// are swallowed, and one raised before writing leaves the file unchanged.
		/// </summary>
		private string SetPublicTokenInManifest(string loaderManifest, string assemblyName, string publicToken, string xllClass){
			string xllName = string.Empty;
			XmlTextReader tr = null;
			XmlDocument doc = new XmlDocument();
			try{
				try{
					tr = new XmlTextReader(loaderManifest);
					tr.XmlResolver = null;
					doc.Load(tr);
				}
				finally{
					if(tr != null){
						tr.Close();
					}
				}
				XmlElement root = doc.DocumentElement;
				if(root != null){
					XmlElement element = root["assemblyIdentity"];
					if(element != null){
						XmlAttribute attr = element.Attributes["name"];
						if(attr != null){
							string[] split = attr.Value.Split(',');
							if(split.Length >= 1){
								if(publicToken == string.Empty){
									attr.Value = assemblyName;
								}
								else{
									attr.Value = assemblyName + ", PublicKeyToken=" + publicToken;
								}
							}
						}
						attr = element.Attributes["xllClass"];
						if(attr != null){
							attr.Value = xllClass;
						}
					}
				}
				XmlTextWriter wr = null;
				try{
					wr = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
					wr.Formatting = Formatting.Indented;
					doc.WriteTo(wr);
					wr.Flush();
				}
				finally{
					if(wr != null){
						wr.Close();
					}
				}
			}
			catch{}
			return xllName;
		}
		/// <summary>
		/// Runs on the build-begin event during a register verb's build. It clears adxloader files
		/// from the output folder and records the configuration and project folder for
		/// DoAfterBuild. It then renames loader DLLs in the project's Loader folder to match the
		/// assembly name and copies every Loader file into the output folder, reading the manifest
		/// along the way.
		/// </summary>
		public void DoBeforeBuild(vsBuildScope scope, vsBuildAction action)
		{
            
			if(this.currentProject != null){
                
                IVSSolution solution = this.currentProject.DTE.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, this.currentProject.DTE, null) as IVSSolution;
				string[] files;
				string path = string.Empty, xllFile = string.Empty;
				path = Path.GetDirectoryName(this.primaryOutput);
				// A missing output folder gives no files to delete. A file whose delete fails
				// stays in place and blocks its copy below, because existing targets are not
				// overwritten.
				files = Directory.Exists(path) ? Directory.GetFiles(path, "adxloader*") : new string[0];
				foreach(string file in files){
					try{
						File.Delete(file);
					}
					catch{}
				}
				currentConfigurationName = solution.SolutionBuild.ActiveConfiguration.Name;
				currentProjectFolder = Path.GetDirectoryName(this.currentProject.FullName);
				{
					{
						{
							string fileNew;
							string filePath;
							string[] parts;
							string assemblyName = Path.GetFileNameWithoutExtension(this.primaryOutput);
							if(Directory.Exists(Path.Combine(currentProjectFolder, "Loader"))){
								files = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader.*.dll");
								{
									foreach(string file in files){
										fileNew = Path.GetFileName(file);
										parts = fileNew.Split('.');
										// parts.Length > 2 requires a middle part. For assembly
										// MyAddin, adxloader.OldName.dll becomes
										// adxloader.MyAddin.dll by copy then delete; if the copy
										// fails because the target exists, the old file stays.
										if(parts.Length > 2 && !Globals.CompareOBDELIXStrings(parts[1], assemblyName)){
											try{
												File.Copy(file, Path.Combine(Path.GetDirectoryName(file), "adxloader." + assemblyName + ".dll"));
												File.Delete(file);
											}
											catch{}
										}
									}
								}
								// path is reused for each target file below, so the output folder
								// is saved here first.
								string folder = path;
								files = Directory.GetFiles(Path.Combine(currentProjectFolder, "Loader"), "adxloader*");
								{
									foreach(string srcFile in files){
										path = Path.Combine(folder, Path.GetFileName(srcFile));
										if(Globals.CompareOBDELIXStrings(Path.GetFileName(srcFile), "adxloader.dll.manifest")){
											// Only the file named adxloader.dll.manifest feeds the
											// manifest fields, and the values come from the
											// project's copy rather than the output copy.
											manifestPublicToken = GetPublicTokenFromManifest(srcFile, assemblyName, ref manifestAssemblyName, ref manifestXllClass);
										}
										if(!File.Exists(path)){
											if(!Directory.Exists(folder)){
												Directory.CreateDirectory(folder);
											}
											File.Copy(srcFile, path);
										}
									}
								}
							}
							// Clearing currentProject makes later build-begin events skip this
							// work until a verb sets it again.
							this.currentProject = null;
						}
					}
				}
			}
		}
        /// <summary>
        /// Runs on the build-done event and does nothing unless primaryOutput names a file that
        /// exists. It asks RegistrationRunnerMSO for the built assembly's token and xll class, and
        /// rewrites both manifest copies when the xll class, token or assembly name differs from
        /// what DoBeforeBuild read. It then runs the registration for the current mode and reports
        /// success in a message box owned by the IDE main window.
        /// </summary>
        private void DoAfterBuild(vsBuildScope scope, vsBuildAction action)
		{
			if(this.primaryOutput != string.Empty && File.Exists(primaryOutput)){
				try{
					object mainWindow = this.dteObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, dteObj, null);
					int handle = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null));
					string xllClass = string.Empty;
					string publicToken = string.Empty;
					string assemblyName = Path.GetFileNameWithoutExtension(this.primaryOutput);
					// The third argument is true when the manifest already names an xll class.
					RegistrationRunnerMSO.GetPublicToken(this.primaryOutput, handle, this.manifestXllClass != string.Empty, ref publicToken, ref xllClass);
					if(!Globals.CompareOBDELIXStrings(xllClass, this.manifestXllClass) || 
						!Globals.CompareOBDELIXStrings(publicToken, this.manifestPublicToken) || 
						!Globals.CompareOBDELIXStrings(assemblyName, this.manifestAssemblyName)){
						// The output copy and the project's Loader copy are kept in step, so the
						// next DoBeforeBuild reads matching values.
						SetPublicTokenInManifest(Path.Combine(Path.GetDirectoryName(this.primaryOutput), "adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
						SetPublicTokenInManifest(Path.Combine(currentProjectFolder,"Loader\\adxloader.dll.manifest"), assemblyName, publicToken, xllClass);
					}
					RegistrationRunnerSmartTag.Execute(
						this.primaryOutput,
						this.mode,
						this.currentProjectKind,
						this.currentConfigurationName,
						this.currentProjectFolder,
                        handle,
						this.manifestAssemblyName);
					MessageBox.Show(
						new MainWindow(handle),
						"The OBDELIX project " + (this.mode == OBDELIXMode.Register ? "registration" : "unregistration") + " succeeded.",
						"ObroVik .NET",
						MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
				}
				catch(Exception ex){
                    instance.ShowErrorDialog(this, ex);
				}
				finally{					this.mode = OBDELIXMode.Unknown;
					this.primaryOutput = string.Empty;
				}
			}
		}
        /// <summary>
        /// Throws for any Control being added, which stops the designer from adding it; other
        /// components pass.
        /// </summary>
        private void ComponentAdding(object sender, ComponentEventArgs e)
		{
			if (e.Component is System.Windows.Forms.Control){
				throw new Exception("Non OBDELIX components cannot be added.");
			}
		}
        /// <summary>
        /// Detaches the handler with a new delegate to the same method, which compares equal to the
        /// one Initialize added.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && iComponentChangeService != null){
				iComponentChangeService.ComponentAdding -= new ComponentEventHandler(this.ComponentAdding);
			}
			base.Dispose(disposing);
		}
	}
}
