/*
 * Provides helpers for the add-in module: reading the host version, building registry paths,
 * naming folders by their full path, saving and restoring command-bar positions, showing or
 * enabling controls by item type, and uninstalling. Save methods write each bar's Position, Left,
 * Top and RowIndex under a Positions subkey of the add-in's key, and the Load methods read them
 * back, with inspector bars keyed further by item class. UninstallControls first copies components
 * from enabled additional modules into obdelixComponents. Then, for each supported and installed
 * host, it marks the registry entries for uninstall and may attach to or start the host to remove
 * bars, controls and shortcut managers. Last, it deletes the add-in's registry subtrees. GetRegKey
 * builds the registry paths all these methods use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

using Extensibility;
using Microsoft.Win32;

#pragma warning disable CS0067
#pragma warning disable CS0169

namespace ObroVik.MSO {
	public partial class OBDELIXAddinModule : Component, IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints {

		#region Excel
	    /// <summary>
	    /// Reads the default value of the CurVer key, keeps the text after its last dot and parses
	    /// it, so a value such as Excel.Application.12 gives 12. A missing default value gives 9
	    /// through the built-in default, and a value without a dot or any failure, including a
	    /// non-numeric suffix, also falls back to 9.
	    /// </summary>
	    private int GetExcelVersion() {
	        try {
	            using (OBDELIXRegistry key = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false)) {
	                if (key.CurrentKey != null) {
	                    string id = key.CurrentKey.GetValue("", "Excel.Application.9").ToString();
						int lastpos = id.LastIndexOf(".");
						if (lastpos >= 0) {
							id = id.Remove(0, lastpos + 1);
							return Convert.ToInt32(id);
						}
	                }
	            }
	        }
	        catch {}
			return 9;
	    }

	    internal int IndexOfStartUp(OBDELIXStartMode mode) {
	        // Returns the declaration position of the enum member among its public static fields,
	        // used to index Consts.obdelixStartModeNames.
	        return Array.IndexOf(mode.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField), mode.GetType().GetField(mode.ToString(), BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField));
	    }
		#endregion

	    /// <summary>
	    /// Builds a relative path to an add-in key: ohaMapPoint and ohaVisio sit directly under
	    /// Software\Microsoft\&lt;app key&gt;, and all other hosts under
	    /// Software\Microsoft\Office\&lt;app key&gt;. An empty pID gives the parent AddIns path
	    /// with a trailing backslash, which UninstallControls opens to delete the add-in subtree.
	    /// </summary>
	    protected string GetRegKey(OBDELIXOfficeHostApp host, string pID) {
	        int index = Globals.IndexOfApp(host);
	        if (host == OBDELIXOfficeHostApp.ohaMapPoint || host == OBDELIXOfficeHostApp.ohaVisio)
	            return string.Format(@"Software\Microsoft\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[index], pID);
	        return string.Format(@"Software\Microsoft\Office\{0}\AddIns\{1}", Consts.obdelixOfficeAppKeys[index], pID);
	    }

		#region Outlook
	    /// <summary>
	    /// The numeric values match the itemClass numbers passed to SaveInspCommandBars and
	    /// LoadInspCommandBars, and the member name becomes the per-item-class registry subkey; a
	    /// value not listed here formats as its number.
	    /// </summary>
	    public enum OutlookNativeObjectClasses { olMail = 43, olAppointment = 26, olContact = 40, olTask = 48, olUnknown = 0 }

		/// <summary>
		/// Walks Parent from the given folder while each object still answers QueryInterface for
		/// folderIID, prepending "\" plus its Name each time. For example, folder A whose parent is
		/// B, whose parent is C, whose own parent fails the query, gives "\C\B\A", which becomes
		/// "C\B\A" once the first backslash is stripped.
		/// </summary>
		internal string GetFullFolderName(object folder, bool clearFolderInterface) {
			string rs = string.Empty;
			object parent = null;
			object current = null;
			IntPtr folderPtr = IntPtr.Zero;
			// Interface identifier used only as a test: the walk goes on while QueryInterface with
			// it returns a non-zero pointer.
			Guid folderIID = new Guid("00063006-0000-0000-C000-000000000046");

			// A zero IUnknown returns an empty string before any reference is taken, so nothing
			// needs releasing.
			IntPtr ptr = Marshal.GetIUnknownForObject(folder);
			if (ptr==IntPtr.Zero)
				return string.Empty;

			try {
				// With clearFolderInterface the caller's own folder object is walked and later
				// released by this method; otherwise current is obtained from the IUnknown pointer
				// instead of using folder directly.
				if (clearFolderInterface)
					current = folder;
				else
					current = Marshal.GetObjectForIUnknown(ptr);
				parent = current;
				Marshal.QueryInterface(ptr, ref folderIID, out folderPtr);
				// The pointer from GetIUnknownForObject holds its own reference and is released
				// once the query is done; folderPtr is only needed as a non-zero test, so its
				// reference is released at the top of each pass.
				Marshal.Release(ptr);

				while (folderPtr != IntPtr.Zero) {
					Marshal.Release(folderPtr);
					folderPtr = IntPtr.Zero;

					string name = Convert.ToString(current.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, current, null));
					rs = "\\" + name + rs;
					try {
						try {
							// A failing Parent read leaves parent null, so folderPtr stays zero
							// and the walk ends after this name.
							parent = current.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, current, null);
						}
						catch {
							parent = null;
						}
					}
					finally {
						// Each visited object is released right after its Name and Parent are
						// read, and current is nulled so the outer finally block does not release
						// it a second time.
						Globals.ReleaseComObject(current);
						current = null;
					}

					// When the parent fails the query, folderPtr stays zero and the loop ends, but
					// that parent is still held in current so the finally block releases it.
					if (parent != null) {
						ptr = Marshal.GetIUnknownForObject(parent);
						Marshal.QueryInterface(ptr, ref folderIID, out folderPtr);
						Marshal.Release(ptr);
						current = parent;
					}
				}

				// Every segment was prefixed with a backslash, so only the first one is removed;
				// an empty result is left as is.
				if (rs != string.Empty && rs[0] == '\\') {
					rs = rs.Remove(0, 1);
				}
			}
			finally {
				if (current != null)
					Globals.ReleaseComObject(current);
			}

			return rs;
		}

		/// <summary>
		/// Writes the position of each non-built-in temporary explorer bar in cmdByIndex to a
		/// subkey named after the bar, creating keys as needed; LoadExplCommandBars reads these
		/// same four values back.
		/// </summary>
		internal void SaveExplCommandBars() {
			OBDELIXOlExplorerCommandBar bar = null;

			using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType, progID) + @"\CommandBars\Positions")) {
				for (int i = 0; i < cmdByIndex.Count; i++) {
					if (cmdByIndex[i] is OBDELIXOlExplorerCommandBar) {
						bar = cmdByIndex[i] as OBDELIXOlExplorerCommandBar;
						if (!bar.BuiltIn && bar.Temporary) {
							using (OBDELIXRegistry key = OBDELIXRegistry.CreateSubKey(regKey, bar.CommandBarName)) {
								key.CurrentKey.SetValue("Position", (int)bar.Position);
								key.CurrentKey.SetValue("Left", bar.Left);
								key.CurrentKey.SetValue("Top", bar.Top);
								key.CurrentKey.SetValue("RowIndex", bar.RowIndex);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike the explorer version, the values are read from the live ICommandBar found in
		/// cmdBars rather than from the bar object. They are stored under "&lt;bar
		/// name&gt;\&lt;item class name&gt;", so each item class keeps its own layout.
		/// </summary>
		internal void SaveInspCommandBars(ICommandBars cmdBars, int itemClass) {
			ICommandBar toolBar;
			OBDELIXOlInspectorCommandBar bar = null;

			OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType, progID) + @"\CommandBars\Positions");
			try {
				for (int i = 0; i < cmdByIndex.Count; i++) {
					if (cmdByIndex[i] is OBDELIXOlInspectorCommandBar) {
						toolBar = null;

						try {
							bar = cmdByIndex[i] as OBDELIXOlInspectorCommandBar;

							if (bar.BuiltIn || !bar.Temporary)
								continue;

							try {
								// When hostVersion starts with "9.", bars are searched by name
								// with CompareOBDELIXStrings over indices 1 to Count; otherwise
								// the collection is indexed by name. A failed lookup leaves
								// toolBar null and nothing is written for that bar.
								if (Globals.IndexOfOBDELIXString(hostVersion, "9.") == 0) {
									for (int j = 1; j <= cmdBars.Count; j++) {
										if (Globals.CompareOBDELIXStrings(cmdBars[j].Name, bar.CommandBarName)) {
											toolBar = cmdBars[j];
											break;
										}
									}
								}
								else {
									toolBar = cmdBars[bar.CommandBarName];
								}
							}
							catch {}

							if (toolBar != null) {
								using (OBDELIXRegistry key = OBDELIXRegistry.CreateSubKey(regKey, bar.CommandBarName + @"\" + ((OutlookNativeObjectClasses)itemClass).ToString())) {
									key.CurrentKey.SetValue("Position", (int)toolBar.Position);
									key.CurrentKey.SetValue("Left", toolBar.Left);
									key.CurrentKey.SetValue("Top", toolBar.Top);
									key.CurrentKey.SetValue("RowIndex", toolBar.RowIndex);
								}
							}
						}
						finally {
							// Each found ICommandBar is released at the end of its pass; on the
							// continue path toolBar is still null, so nothing is released.
							if (toolBar != null)
								Globals.ReleaseComObject(toolBar);
						}
					}
				}
			}
			finally {
				if (regKey != null)
					regKey.Dispose();
			}
		}

		/// <summary>
		/// A missing Positions key returns at once, and a bar without a subkey keeps its current
		/// layout. Missing values default to 4 for Position and -1 for Left, Top and RowIndex.
		/// </summary>
		internal void LoadExplCommandBars() {
			int value;
			OBDELIXOlExplorerCommandBar bar = null;

			OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(applicationType, progID) + @"\CommandBars\Positions", false);
			try {
				if (regKey.CurrentKey == null)
				    return;

				for (int j = 0; j < cmdByIndex.Count; j++) {
					if (cmdByIndex[j] is OBDELIXOlExplorerCommandBar) {
						bar = cmdByIndex[j] as OBDELIXOlExplorerCommandBar;
						if (!bar.BuiltIn && bar.Temporary) {
							OBDELIXRegistry key = OBDELIXRegistry.OpenSubKey(regKey, bar.CommandBarName, false);
							try {
								if (key.CurrentKey != null) {
									try {
										// Each property is assigned only when the stored value
										// differs. A failure such as a stored value that is not an
										// integer stops the remaining reads for this bar only,
										// because the catch sits inside the bar loop.
										value = (int)key.CurrentKey.GetValue("Position", 4);
										if (bar.Position != (OBDELIXMsoBarPosition)value)
											bar.Position = (OBDELIXMsoBarPosition)value;

										value = (int)key.CurrentKey.GetValue("Left", -1);
										if (bar.Left != value)
											bar.Left = value;

										value = (int)key.CurrentKey.GetValue("Top", -1);
										if (bar.Top != value)
											bar.Top = value;

										value = (int)key.CurrentKey.GetValue("RowIndex", -1);
										if (bar.RowIndex != value)
											bar.RowIndex = value;
									}
									catch {}
								}
							}
							finally {
								if (key != null)
									key.Dispose();
							}
						}
					}
				}
			}
			finally {
				if (regKey != null)
					regKey.Dispose();
			}
		}

		/// <summary>
		/// Works like LoadExplCommandBars for inspector bars, but reads the subkey for the given
		/// itemClass, so a layout saved under one item class is not applied to another.
		/// </summary>
		internal void LoadInspCommandBars(int itemClass) {
			int value;
			OBDELIXOlInspectorCommandBar bar = null;

			OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(applicationType, progID) + @"\CommandBars\Positions", false);
			try {
				if (regKey.CurrentKey == null)
					return;

				for (int i = 0; i < cmdByIndex.Count; i++) {
					if (cmdByIndex[i] is OBDELIXOlInspectorCommandBar) {
						bar = cmdByIndex[i] as OBDELIXOlInspectorCommandBar;
						if (!bar.BuiltIn && bar.Temporary) {
							// For example, itemClass 43 opens "<bar name>\olMail", while a value
							// outside the enum opens a subkey named by the number itself.
							OBDELIXRegistry key = OBDELIXRegistry.OpenSubKey(regKey, bar.CommandBarName + @"\" + ((OutlookNativeObjectClasses)itemClass).ToString(), false);
							try {
								if (key.CurrentKey != null) {
									try {
										value = (int)key.CurrentKey.GetValue("Position", 4);
										if (bar.Position != (OBDELIXMsoBarPosition)value)
											bar.Position = (OBDELIXMsoBarPosition)value;

										value = (int)key.CurrentKey.GetValue("Left", -1);
										if (bar.Left != value)
											bar.Left = value;

										value = (int)key.CurrentKey.GetValue("Top", -1);
										if (bar.Top != value)
											bar.Top = value;

										value = (int)key.CurrentKey.GetValue("RowIndex", -1);
										if (bar.RowIndex != value)
											bar.RowIndex = value;
									}
									catch{}
								}
							}
							finally {
								if (key != null)
									key.Dispose();
							}
						}
					}
				}
			}
			finally {
				if (regKey != null)
					regKey.Dispose();
			}		
		}

		/// <summary>
		/// Recursively sets Visible or Enabled on non-built-in controls from
		/// CheckOlExplorerItemTypes against itemType, as OlItemTypeAction chooses. A control whose
		/// OlExplorerItemTypes equals the bar's ItemTypes is skipped along with its popup children.
		/// A built-in popup is not changed itself, but its children are still scanned.
		/// </summary>
		internal void ScanOlExplorerControls(int itemType, OBDELIXOlExplorerCommandBar cmb, OBDELIXBaseControlCollection collection) {
			for (int i = 0; i < collection.Count; i++) {
				if (collection[i].OlExplorerItemTypes != cmb.ItemTypes) {
					if (!collection[i].BuiltIn) {
						switch (collection[i].OlItemTypeAction) {
							case ADXOLItemTypeAction.obdelixOlActionShow:
								collection[i].Visible = CheckOlExplorerItemTypes(collection[i].OlExplorerItemTypes, itemType);
								break;
							case ADXOLItemTypeAction.obdelixOlActionEnable:
								collection[i].Enabled = CheckOlExplorerItemTypes(collection[i].OlExplorerItemTypes, itemType);
								break;
							// Any other OlItemTypeAction leaves the control's Visible and Enabled
							// as they are.
							default:
								break;
						}
					}
					if (collection[i] is OBDELIXCommandBarPopup) {
						ScanOlExplorerControls(itemType, cmb, collection[i].AsPopup.Controls);
					}
				}
			}
		}

		/// <summary>
		/// Inspector counterpart of ScanOlExplorerControls: it compares OlInspectorItemTypes with
		/// the bar's ItemTypes and decides with CheckOlInspectorItemTypes.
		/// </summary>
		internal void ScanOlInspectorControls(int itemType, OBDELIXOlInspectorCommandBar cmb, OBDELIXBaseControlCollection collection) {
			for (int i = 0; i < collection.Count; i++) {
				if (collection[i].OlInspectorItemTypes != cmb.ItemTypes) {
					if (!collection[i].BuiltIn) {
						switch (collection[i].OlItemTypeAction) {
							case ADXOLItemTypeAction.obdelixOlActionShow:
								collection[i].Visible = CheckOlInspectorItemTypes(collection[i].OlInspectorItemTypes, itemType);
								break;
							case ADXOLItemTypeAction.obdelixOlActionEnable:
								collection[i].Enabled = CheckOlInspectorItemTypes(collection[i].OlInspectorItemTypes, itemType);
								break;
							default:
								break;
						}
					}
					if (collection[i] is OBDELIXCommandBarPopup) {
						ScanOlInspectorControls(itemType, cmb, collection[i].AsPopup.Controls);
					}
				}
			}
		}
		#endregion

	    /// <summary>
	    /// Finds a public class derived from OBDELIXAddinAdditionalModule whose ProgId attribute
	    /// matches; types that throw during inspection are skipped and null means no match.
	    /// </summary>
	    private Type TryToFindInAssembly(string typeProgID) {
	        Assembly asm = null;

	        try {
	            asm = GetType().Assembly;
	            if (asm != null) {
	                foreach (Module md in asm.GetModules()) {
	                    // An exception from GetModules or GetTypes is caught by the outer handler,
	                    // so the whole search ends with null; only errors while inspecting a
	                    // single type are skipped per type.
	                    foreach (Type t in md.GetTypes()) {
	                        if (t.IsPublic && t.IsClass) {
	                            try {
	                                if (t.IsSubclassOf(typeof(OBDELIXAddinAdditionalModule))) {
	                                    foreach (object attr in t.GetCustomAttributes(false)) {
	                                        // The attribute is matched by type name through
	                                        // CompareOBDELIXStrings rather than by type identity.
	                                        if (Globals.CompareOBDELIXStrings(attr.GetType().FullName,"System.Runtime.InteropServices.ProgIdAttribute")) {
	                                            if (Globals.CompareOBDELIXStrings(((System.Runtime.InteropServices.ProgIdAttribute)attr).Value, typeProgID))
	                                                return t;
	                                        }
	                                    }
	                                }
	                            }
	                            catch {}
	                        }
	                    }
	                }
	            }
	        }
	        catch {}

	        return null;
	    }

	    /// <summary>
	    /// Sizes the buffer from the stream length and opens with FileShare.ReadWrite, so a file
	    /// that another process holds open for writing can still be read. If opening fails, the
	    /// exception propagates once the finally block has run, since fs is still null.
	    /// </summary>
	    private byte[] LoadFile(string filename) {
	        FileStream fs = null;
	        byte[] buffer = null;

			try {
				fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				buffer = new Byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);
			}
			finally {
				if (fs != null)
					fs.Close();
			}

			return buffer;
	    }

	    /// <summary>
	    /// Does the same search as TryToFindInAssembly, but in an assembly loaded from the bytes of
	    /// outputFile rather than from its path. A missing file or any load failure returns null.
	    /// </summary>
	    private Type TryToFindInAssembly2(string outputFile, string typeProgID) {
	        Assembly asm = null;

	        try {
				if (File.Exists(outputFile)) {
					byte[] buffer2 = LoadFile(outputFile);
					asm = Assembly.Load(buffer2);
				    if (asm != null) {
				        foreach (Module md in asm.GetModules()) {
				            foreach (Type t in md.GetTypes()) {
				                if (t.IsPublic && t.IsClass) {
				                    try {
				                        if (t.IsSubclassOf(typeof(OBDELIXAddinAdditionalModule))) {
				                            foreach (object attr in t.GetCustomAttributes(false)) {
				                                if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.ProgIdAttribute")) {
				                                    if (Globals.CompareOBDELIXStrings(((System.Runtime.InteropServices.ProgIdAttribute) attr).Value, typeProgID))
				                                        return t;
				                                }
				                            }
				                        }
				                    }
				                    catch {}
				                }
				            }
				        }
				    }
				}
	        }
	        catch {}

	        return null;
	    }

		#region Uninstall
		/// <summary>
		/// Sets connectMode to obdelix_cm_External before any work, and falls back to an empty
		/// Container when GetContainer returns null, so the component loops below always have a
		/// collection to walk.
		/// </summary>
		public virtual void UninstallControls() {
			Type realAdditionalModuleType = null;
			bool deleteApplicationObject = false;
			string pID = GetProgID();
			obdelixComponents = GetContainer() ?? new Container();
			OBDELIXAddinAdditionalModule realAdditionalModule = null;

			connectMode = OBDELIXConnectMode.obdelix_cm_External;

			#region Additional modules
			// Additional modules are instantiated only to collect their command bars, controls and
			// shortcut managers into obdelixComponents, so their items are removed along with the main
			// module's.
			for (int i = 0; i < this.Modules.Count; i++) {
				if (obdelixComponents == null)
					obdelixComponents = new Container();
				// Disabled entries and entries without a ModuleProgID are skipped. The type is
				// looked up by ProgID in the registry first, then among this assembly's types, and
				// a failure while creating or initializing one module skips only that module.
				if (Modules[i].Enabled && Modules[i].ModuleProgID != string.Empty) {
					try {
						realAdditionalModuleType = Type.GetTypeFromProgID(Modules[i].ModuleProgID, false);
						if (realAdditionalModuleType == null)
							realAdditionalModuleType = TryToFindInAssembly(Modules[i].ModuleProgID);
						if (realAdditionalModuleType != null) {
							realAdditionalModule = Activator.CreateInstance(realAdditionalModuleType) as OBDELIXAddinAdditionalModule;
							if (realAdditionalModule != null) {
								Modules[i].SetModule(realAdditionalModule);
								realAdditionalModule.SetMainModule(this);
								
								// InitializeComponents fills the module's container. Only command
								// bars, controls, built-in controls and shortcut managers are
								// copied, so the host passes below remove them together with the
								// main module's own items.
								realAdditionalModule.InitializeComponents();
								foreach(System.ComponentModel.Component comp in realAdditionalModule.GetContainer().Components){
									if (comp is OBDELIXCommandBar || comp is OBDELIXCommandBarControl || comp is OBDELIXBuiltInControl || comp is OBDELIXOlBarShortcutManager)
										obdelixComponents.Add(comp);
								}
							}
						}
					}
					catch {}
				}
			}
			#endregion

		    // i takes the single-bit values 1, 2, 4 and so on up to ohaInfoPath's value. A host is
		    // handled only when its bit is set in SupportedApps and IsHostAppInstalled reports it
		    // present.
		    for (int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaInfoPath; i *= 2) {
		        if ((SupportedApps & (OBDELIXOfficeHostApp)i) == (OBDELIXOfficeHostApp)i && Globals.IsHostAppInstalled((OBDELIXOfficeHostApp)i)) {
					// With a ProgID, the per-user entry gets the uninstall start mode name and
					// LoadBehavior 0 before the host is touched, and a missing key or failure is
					// ignored.
					if (pID != string.Empty) {
						try {
							using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, pID), true)) {
							    if (regKey.CurrentKey != null) {
							        regKey.CurrentKey.SetValue("OBDELIXStartMode", Consts.obdelixStartModeNames[IndexOfStartUp(OBDELIXStartMode.smUninstall)]);
							        regKey.CurrentKey.SetValue("LoadBehavior", 0);
								}
							}
						}
						catch {}

						try {
							// The machine key is opened read-only first to test that it exists,
							// then reopened writable. A failure, such as a lack of write access,
							// is swallowed and leaves the machine entry unchanged.
							using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, pID), false)) {
							    if (regKey.CurrentKey != null) {
									regKey.CurrentKey.Close();

									using (OBDELIXRegistry regKey2 = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, pID), true)) {
									    if (regKey2.CurrentKey != null) {
									        regKey2.CurrentKey.SetValue("OBDELIXStartMode", Consts.obdelixStartModeNames[IndexOfStartUp(OBDELIXStartMode.smUninstall)]);
									        regKey2.CurrentKey.SetValue("LoadBehavior", 0);
									    }
									}
							    }
							}
						}
						catch {}
					}

				    object appObj = null;
					bool needToStartApplication = true;

					// When neither beforeUninstallControlsHandler nor afterUninstallControlsHandler is set, the host is started only if some component
					// needs it for uninstall: a shortcut manager for Outlook, or for other hosts a
					// permanent command bar for this host or a built-in control with
					// DisableStandardAction.
					if (beforeUninstallControlsHandler == null && afterUninstallControlsHandler == null) {
						needToStartApplication = false;
						if (i == (int)OBDELIXOfficeHostApp.ohaOutlook) {
							foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
							    if (comp is OBDELIXOlBarShortcutManager) {
							        needToStartApplication = true;
							        break;
							    }
							}
						}
						else {
						    OBDELIXCommandBar bar;
						    foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
								if (!(comp is OBDELIXOlInspectorCommandBar || comp is OBDELIXOlExplorerCommandBar)) {
									if (comp is OBDELIXCommandBar) {
										bar = comp as OBDELIXCommandBar;
										if ((bar.SupportedApps & (OBDELIXOfficeHostApp)i) != (OBDELIXOfficeHostApp)i || bar.Temporary)
											continue;
										needToStartApplication = true;
										break;
									}
									else if (comp is OBDELIXBuiltInControl) {
									    if ((comp as OBDELIXBuiltInControl).DisableStandardAction) {
									        needToStartApplication = true;
									        break;
									    }
									}
								}
							}
						}
					}

		            // The ProgID, app name and registry key tables in Consts are all indexed
		            // through IndexOfApp, so their entries share one order per host.
		            string appProgID = Consts.obdelixOfficeProgIDs[Globals.IndexOfApp((OBDELIXOfficeHostApp)i)];

					try {
						bool repeat;
						// With DisplayAlerts, the loop warns again each time GetActiveObject still
						// finds a running instance and exits only once none is found, so uninstall
						// waits until the user closes the host.
						if (DisplayAlerts) {
							do {
								repeat = true;
								appObj = null;
								try {
									appObj = Marshal.GetActiveObject(appProgID);
								}
								catch {}
								if (appObj != null) {
									repeat = false;
									Globals.ReleaseComObject(appObj);
									MessageBox.Show("You have " + Consts.obdelixOfficeAppNames[Globals.IndexOfApp((OBDELIXOfficeHostApp)i)] + " running at the moment. Please close the application.", AddinName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								}
							}
							while(!repeat);
							appObj = null;
						}

						if (needToStartApplication) {
							try {
								// Without DisplayAlerts a running instance is reused and is not
								// quit afterwards. Otherwise, or when none is running, a new
								// instance is created from the ProgID, and deleteApplicationObject
								// marks it for Quit.
								if (DisplayAlerts == false) {
									deleteApplicationObject = false;
									appObj = Marshal.GetActiveObject(appProgID);
								}
							}
							catch {}
							try {
								if (appObj == null) {
									Type t = Type.GetTypeFromProgID(appProgID, false);
									appObj = Activator.CreateInstance(t);
									deleteApplicationObject = true;
								}
							}
							catch {}
						}

		                // With no host object nothing is removed inside this host, but its
		                // registry subtrees are still deleted below.
		                if (appObj != null) {
		                    applicationObject = appObj;
		                    SetHostApplication();
		                    if (beforeUninstallControlsHandler != null) {
		                        try {
		                            beforeUninstallControlsHandler(this, (OBDELIXOfficeHostApp)i, appObj);
		                        }
		                        catch (Exception ex) {
		                            DoError(this, ex);
		                        }
		                    }
							try {
								// For ohaOutlook, an explorer on the inbox default folder is
								// opened from the MAPI namespace. Each shortcut manager is
								// connected to it and told to Uninstall, and then the explorer is
								// closed and released.
								if (i == (int)OBDELIXOfficeHostApp.ohaOutlook) {
									object explorer = null;

									try {
										object olOlikNameSpace = null;
										object defFolders = null;

										try {
											olOlikNameSpace = applicationObject.GetType().InvokeMember("GetNamespace", BindingFlags.InvokeMethod, null, applicationObject, new object[] { "MAPI" });

											defFolders = olOlikNameSpace.GetType().InvokeMember("GetDefaultFolder", BindingFlags.InvokeMethod, null, olOlikNameSpace, new object[] { OBDELIXOlDefaultFolders.olFolderInbox});
											explorer = defFolders.GetType().InvokeMember("GetExplorer", BindingFlags.InvokeMethod, null, defFolders, null);
										}
										catch {}
										finally {
											if (olOlikNameSpace != null)
												Globals.ReleaseComObject(olOlikNameSpace);
											if (defFolders != null)
												Globals.ReleaseComObject(defFolders);
										}

										if (explorer != null) {
											foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
												if (comp is OBDELIXOlBarShortcutManager) {
													OBDELIXOlBarShortcutManager manager = comp as OBDELIXOlBarShortcutManager;
													manager.AddinModule = this;
													manager.Connect(explorer);
													manager.Uninstall();
												}
											}
										}
									}
									finally {
										if (explorer != null) {
											explorer.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, explorer, null);
											Globals.ReleaseComObject(explorer);
										}
									}
								}
								else {
									// For other hosts, built-in controls are uninstalled first,
									// except under ohaInfoPath. Then each OBDELIXCommandBar whose
									// SupportedApps include HostType is uninstalled, leaving out
									// explorer and inspector bars.
									CommandBarsObj = null;
			                        CommandBarsObj = GetAppCommandBars();
			                        if (CommandBarsObj != null && obdelixComponents != null) {
			                            if (this.HostType != OBDELIXOfficeHostApp.ohaInfoPath) {
			                                foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
			                                    if (comp is OBDELIXBuiltInControl) {
			                                        (comp as OBDELIXBuiltInControl).AddinModule = this;
			                                        (comp as OBDELIXBuiltInControl).Uninstall();
			                                    }
			                                }
			                            }

			                            object normalTemplate = null;
			                            string tempFileName = string.Empty;

			                            // For ohaWord with no ribbon and with
			                            // insureCommandBarsSaved set, each uninstalled bar is also
			                            // deleted from the normal template through OrganizerDelete
			                            // on the template's full name, and a failure for one bar
			                            // is ignored.
			                            if (i == (int)OBDELIXOfficeHostApp.ohaWord && IsRibbonPresent == false && insureCommandBarsSaved == true) {
			                                normalTemplate = applicationObject.GetType().InvokeMember("NormalTemplate", BindingFlags.GetProperty, null, applicationObject, null);
			                                tempFileName = Convert.ToString(normalTemplate.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, normalTemplate, null));
			                            }

			                            OBDELIXCommandBar bar;
			                            foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
			                                if (!(comp is OBDELIXOlInspectorCommandBar || comp is OBDELIXOlExplorerCommandBar)) {
			                                    if (comp is OBDELIXCommandBar) {
			                                        bar = comp as OBDELIXCommandBar;
			                                        if ((bar.SupportedApps & this.HostType) == this.HostType) {
			                                            bar.AddinModule = this;
			                                            bar.Uninstall(false);
			                                            if (normalTemplate != null) {
			                                                string barName = (comp as OBDELIXCommandBar).CommandBarName;
			                                                try {
			                                                    applicationObject.GetType().InvokeMember("OrganizerDelete", BindingFlags.InvokeMethod, null, applicationObject,
			                                                                                             new object[] {tempFileName, barName, 2});
			                                                }
			                                                catch {}
			                                            }
			                                        }
			                                    }
			                                }
			                            }
			                        }
								}
		                    }
		                    finally {
		                        // Runs even when uninstall fails, so afterUninstallControlsHandler always sees the host and a
		                        // host started here is always quit and released.
		                        if (afterUninstallControlsHandler != null) {
		                            try {
		                                afterUninstallControlsHandler(this, (OBDELIXOfficeHostApp)i, appObj);
		                            }
		                            catch (Exception ex) {
		                                DoError(this, ex);
		                            }
		                        }
		                        // CommandBarsObj is cleared so no reference to this host's command
		                        // bars outlives the pass.
		                        CommandBarsObj = null;
								if (deleteApplicationObject)
									applicationObject.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, applicationObject, null);
								Globals.ReleaseComObject(appObj);
		                        applicationObject = null;
		                        appObj = null;
							}
						}
		            }
		            catch {}

					// Deletes the add-in's whole subtree under the per-user AddIns key, and under
					// the machine key only when RegisterForAllUsers is set. A missing subkey makes
					// DeleteSubKeyTree throw, which the catch absorbs.
					if (pID != string.Empty) {
						try {
							using (OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true)) {
							    if (regKey.CurrentKey != null)
							        regKey.CurrentKey.DeleteSubKeyTree(pID);
							}
						}
						catch {}

						if (this.RegisterForAllUsers) {
							try {
								using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)i, string.Empty), true)) {
								    if (regKey.CurrentKey != null)
								        regKey.CurrentKey.DeleteSubKeyTree(pID);
								}
							}
							catch {}
						}
					}
				}
			}
		}

        /// <summary>
        /// Depth-first search that returns true as soon as any control, at any popup depth, has
        /// Temporary set to false; an empty collection returns false.
        /// </summary>
        private bool FindPermanentControls(OBDELIXBaseControlCollection controls) {
            OBDELIXCommandBarControl cb;
            for (int i = 0; i < controls.Count; i++) {
                cb = controls[i];
                if (cb.Temporary == false)
                    return true;
				if (cb is OBDELIXCommandBarPopup && FindPermanentControls(cb.AsPopup.Controls))
					return true;
            }
            return false;
        }

        /// <summary>
        /// Opens an explorer on the given default folder so its command bars can be reached,
        /// uninstalls every OBDELIXCommandBar there, then closes and releases the explorer and folder.
        /// </summary>
        private void RemoveOutlookExplorerCommandBars(object olNameSpace, OBDELIXOlDefaultFolders defFolders) {
            object folder = olNameSpace.GetType().InvokeMember("GetDefaultFolder", BindingFlags.InvokeMethod, null, olNameSpace, new object[] { defFolders });
            // Type.Missing fills GetExplorer's optional argument, and the explorer's CommandBars
            // become CommandBarsObj while the bars are uninstalled.
            object explorer = folder.GetType().InvokeMember("GetExplorer", BindingFlags.InvokeMethod, null, folder, new object[] { Type.Missing });
            CommandBarsObj = explorer.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, explorer, null);
            if (CommandBarsObj != null) {
                // Unlike UninstallControls, this loop does not skip explorer or inspector bars and
                // does not check SupportedApps.
                foreach (System.ComponentModel.IComponent comp in obdelixComponents.Components) {
                    if (comp is OBDELIXCommandBar) {
                        (comp as OBDELIXCommandBar).AddinModule = this;
                        (comp as OBDELIXCommandBar).Uninstall(false);
                    }
                }
                CommandBarsObj = null;
            }
            explorer.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, explorer, null);
			Globals.ReleaseComObject(explorer);
			Globals.ReleaseComObject(folder);
		}
		#endregion
	}
}
#pragma warning restore CS0067
#pragma warning restore CS0169
