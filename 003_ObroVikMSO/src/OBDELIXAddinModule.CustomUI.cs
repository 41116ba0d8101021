/*
 * Builds the ribbon customUI XML for the host application and answers the host's calls around it,
 * together with custom task pane and Outlook form region hooks. GetCustomUI first runs the
 * before-create handler and loads enabled extra modules. It then sorts every ribbon component by
 * kind into commands, office menu, quick access toolbar, regular tabs and contextual tabs, and
 * writes each branch through the recursive ProcessChildren. Whether a component belongs to the
 * requested ribbon is decided in each place by IsRibbonSupported. Ids found along the way are
 * stored in allRibbonControls and msoRibbonIds, which FindRibbonControl and the collection
 * properties read later. The built-in control queries go to the host's CommandBars object by late
 * binding, and only when hostVersion starts with "12.".
 */
using System;
using System.Collections;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Text;
using Extensibility;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using ObroVik.MSO;

namespace ObroVik.MSO {
	/// <summary>
	///  Add-in module
	/// </summary>
    public partial class OBDELIXAddinModule : Component, IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints {
        #region Application Object, Settings
		/// <summary>
		/// For each key in the pane's instance list, walks the host's Windows collection and
		/// compares each window's IUnknown pointer, read as an int, with the key. A key that
		/// matches no open window is removed with DeleteByKey. Any exception ends the whole pass
		/// silently through the empty catch. The Windows collection is released in every case.
		/// </summary>
		private void FixUnusedPaneInfoPath(OBDELIXTaskPane pane) {
			int			len = 0, i = 0;
			bool		foundInList = false;
			IntPtr		hWin = IntPtr.Zero;
			Object		item = null, oWindows = null;
			Object[]	ar = new Object[1];
			try {
				if (pane.IsConnected) {
					oWindows = this.HostApplication.GetType().InvokeMember("Windows",
						BindingFlags.GetProperty, null, this.HostApplication, null);

					len = Convert.ToInt32(oWindows.GetType().InvokeMember("Count",
						BindingFlags.GetProperty, null, oWindows, null));

					foreach (int key in pane.AsCTP.InstancesList) {
						foundInList = false;
						// Reset so that the inner finally never releases a pointer left over from
						// an earlier window.
						hWin = IntPtr.Zero;
						for (i = 0; i < len; i++) {
							item = null;
							hWin = IntPtr.Zero;
							try {
								ar[0] = i;
								item = oWindows.GetType().InvokeMember("Item",
									BindingFlags.InvokeMethod, null, oWindows, ar);

								// GetIUnknownForObject adds a reference. The finally below gives
								// it back with Marshal.Release, whether or not the pointer
								// matched.
								hWin = Marshal.GetIUnknownForObject(item);
								if (hWin.ToInt32() == key) {
									foundInList = true;
									break;
								}
							} finally {
								if (hWin != IntPtr.Zero) {
									Marshal.Release(hWin);
								}
								if (item != null) {
									Globals.ReleaseComObject(item);
								}
							}
						}
						// A key is dropped only after every window index has been checked without
						// a match.
						if (!foundInList) {
							pane.DeleteByKey(key);
						}
					}
				}
			} catch {
			} finally {
				if (oWindows != null) {
					Globals.ReleaseComObject(oWindows);
				}
			}
		}
		/// <summary>
		/// Removes pane instances that no longer have a window. In Outlook the key comes from the
		/// passed window. In Word FixUnusedPaneWord does the work, and the other hosts do nothing.
		/// For hosts other than Outlook the key stays 0.
		/// </summary>
		internal void SynchronizePanes(Object outlookWindow) {
			int			key = 0;
			if (this.HostType == OBDELIXOfficeHostApp.ohaOutlook) {
				try {
					key = OBDELIXTaskPane.UnknownKey(outlookWindow);
				}
				finally {
					// The key is passed to ReleaseKey before the loop. After that only its number
					// is used, to pick the instance to delete.
					if (key != 0) {
						OBDELIXTaskPane.ReleaseKey(key);
					}
				}
			}

			foreach (OBDELIXTaskPane pane in TaskPanes) {
				// A pane qualifies only when every bit of applicationType is also set in its
				// SupportedApps.
				if ((pane.SupportedApps & applicationType) == applicationType) {
					switch (this.HostType) {
						case OBDELIXOfficeHostApp.ohaAccess:
							break;
						case OBDELIXOfficeHostApp.ohaExcel:
							break;
						// This label matches only when HostType equals exactly the combined Excel
						// and Word value, not either flag alone.
						case OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord:
							break;
						case OBDELIXOfficeHostApp.ohaOutlook:
							pane.DeleteByKey(key);
							break;
                        case OBDELIXOfficeHostApp.ohaPowerPoint:
                            break;
						case OBDELIXOfficeHostApp.ohaWord:
							FixUnusedPaneWord(pane);
							break;
					}
				}
			}
		}
        /// <summary>
        /// Stores the factory that the host hands over. Once startup has completed
        /// (startupCompleteCounter above 0), it reads host-specific state and creates the task
        /// panes. Only the Outlook branch supplies a window, so every other host passes null to
        /// AddCustomTaskPanes.
        /// </summary>
        void ICustomTaskPaneConsumer.CTPFactoryAvailable(ICTPFactory CTPFactoryInst) {
			Object				outlookWindow = null, activeWindow = null;
			ctpFactory	=		CTPFactoryInst;
			try {
				if (startupCompleteCounter > 0) {
                    switch (HostType) {
                        case OBDELIXOfficeHostApp.ohaWord:
                            // Caches Word's ShowWindowsInTaskbar setting, read by late binding.
                            // The ShowWindowsInTaskbar property below exposes it.
                            showWindowsInTaskbar = Convert.ToBoolean(applicationObject.GetType().InvokeMember("ShowWindowsInTaskbar",
                                BindingFlags.GetProperty, null, applicationObject, null));
                            break;
                        case OBDELIXOfficeHostApp.ohaOutlook:
                            // A failure to read ActiveExplorer is ignored. activeWindow then stays
                            // null and the panes are added without a window.
                            try {
                                outlookWindow = applicationObject.GetType().InvokeMember("ActiveExplorer",
                                    BindingFlags.GetProperty, null, applicationObject, null);
                            } catch { }
                            if (outlookWindow != null) {
                                activeWindow = outlookWindow;
                            }
                            break;
                        case OBDELIXOfficeHostApp.ohaPowerPoint:
                            // In PowerPoint a second call after the factory was already handled
                            // returns before panes are created. The finally still runs, so
                            // ctpFactoryCreated stays true.
                            if (ctpFactoryCreated) 
                                return;
                            break;
                        case OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaWord:
                            break;
                    }
					this.AddCustomTaskPanes(activeWindow, "");
                    
				}
			} finally {
				// Set in the finally, so the flag becomes true even after an early return or an
				// exception.
				ctpFactoryCreated = true;
				if (activeWindow != null) {
					Globals.ReleaseComObject(activeWindow);
				}
			}
		}
        #endregion

        /// <summary>
        /// Read and written by other parts of the module. Only the Word branch of
        /// CTPFactoryAvailable fills it from the host.
        /// </summary>
        internal bool ShowWindowsInTaskbar {
            get { return showWindowsInTaskbar; }
            set { showWindowsInTaskbar = value; }
        }
        #region IFormRegionStartup Members

        /// <summary>
        /// Forwards to the event object registered under the name "Microsoft Outlook Events", if
        /// one of type OBDELIXOutlookAppEvents is there. Otherwise it returns null. The item COM
        /// object is released in the finally whether or not a handler ran, so the handler can use
        /// it only during this call.
        /// </summary>
        object IFormRegionStartup.GetFormRegionStorage(string formRegionName, object item, int lcid, OBDELIXOlFormRegionMode formRegionMode, OBDELIXOlFormRegionSize formRegionSize) {
            try {
                OBDELIXOutlookAppEvents evtObject = evtByName["Microsoft Outlook Events"] as OBDELIXOutlookAppEvents;
                if (evtObject != null)
                    return evtObject.DoGetFormRegionStorage(formRegionName, item, lcid, formRegionMode, formRegionSize);
            }
            finally {
                if (item != null) {
                    Globals.ReleaseComObject(item);
                }
            }
            return null;
        }

        /// <summary>
        /// Same forwarding as GetFormRegionStorage. The form region COM object is released after
        /// the handler returns, or at once when no event object is registered.
        /// </summary>
        void IFormRegionStartup.BeforeFormRegionShow(object formRegion) {
            try {
                OBDELIXOutlookAppEvents evtObject = evtByName["Microsoft Outlook Events"] as OBDELIXOutlookAppEvents;
                if (evtObject != null)
                    evtObject.DoBeforeFormRegionShow(formRegion);
            }
            finally {
                if (formRegion != null) {
                    Globals.ReleaseComObject(formRegion);
                }
            }
        }

        /// <summary>
        /// Forwards the manifest request to the registered Outlook event object, or returns null.
        /// Nothing is released here because no COM object is passed in.
        /// </summary>
        object IFormRegionStartup.GetFormRegionManifest(string formRegionName, int lcid) {
            OBDELIXOutlookAppEvents evtObject = evtByName["Microsoft Outlook Events"] as OBDELIXOutlookAppEvents;
            if (evtObject != null)
                return evtObject.DoGetFormRegionManifest(formRegionName, lcid);
            return null;
        }

        /// <summary>
        /// Forwards the icon request in the same way, returning null when no Outlook event object
        /// is registered.
        /// </summary>
        object IFormRegionStartup.GetFormRegionIcon(string formRegionName, int lcid, OBDELIXOlFormRegionIcon icon) {
            OBDELIXOutlookAppEvents evtObject = evtByName["Microsoft Outlook Events"] as OBDELIXOutlookAppEvents;
            if (evtObject != null)
                return evtObject.DoGetFormRegionIcon(formRegionName, lcid, icon);
            return null;
        }

        #endregion

        #region IRibbonExtensibility Members

		/// <summary>
		/// SortedList lookup by Id. It returns null for an unknown id. Only non-command components
		/// with a non-empty Id, collected by GetCustomUI, can be found here.
		/// </summary>
		public object FindRibbonControl(string id) {
			return allRibbonControls[id];
		}

        /// <summary>
        /// Linear scan over allRibbonControls in key order that returns the first control whose Tag
        /// equals the argument, or null. Commands, the office menu and the quick access toolbar are
        /// never in this list.
        /// </summary>
        public object FindRibbonControl(int tag) {
            foreach (IADXRibbonComponent item in allRibbonControls.GetValueList()) {
                if (item.Tag == tag)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Builds the customUI document for one ribbon id and returns it as a string. Any exception
        /// from the steps below is reported through DoError. The return value is then String.Empty,
        /// unless the failure came after the XML text was produced.
        /// </summary>
        String IRibbonExtensibility.GetCustomUI(String RibbonID) {
            XmlTextWriter
							xmlData = null;
			String			result = String.Empty;

			try {
				// No WriteStartDocument call is made, so the output has no XML declaration and
				// starts directly with the customUI element.
				xmlData = new XmlTextWriter(new MemoryStream(), Encoding.ASCII);
				xmlData.Formatting = System.Xml.Formatting.Indented;
				xmlData.WriteStartElement("customUI");
				xmlData.WriteAttributeString("xmlns", "http://schemas.microsoft.com/office/2006/01/customui");

                if (this.Namespace != String.Empty) {
					// The prefixed namespaces are written only when a Namespace is set. "default"
					// is bound to this add-in's ProgID and "shared" to Namespace.
					xmlData.WriteAttributeString("xmlns:default", GetProgID());
                    xmlData.WriteAttributeString("xmlns:shared", this.Namespace);
				}

				// The host calls these callbacks by name on this object. They must match the
				// public methods ribbonLoaded_Callback and getImages_Callback below.
				xmlData.WriteAttributeString("onLoad",		"ribbonLoaded_Callback");
				xmlData.WriteAttributeString("loadImage",	"getImages_Callback");

                IADXRibbonComponent
								ribbonOfficeMenu = null;
                IADXRibbonComponent
                                currentChild = null;
                IADXRibbonComponent
                                ribbonQuickAccessToolbar = null;
                ArrayList
								regularTabs = new ArrayList();
				ArrayList
								contextualTabs = new ArrayList();
				ArrayList
								commands = new ArrayList();

				// Runs before any component is gathered. An exception from the handler is wrapped
				// and reported, and building continues.
				if (ribbonBeforeCreateHandler !=  null) {
					try {
						ribbonBeforeCreateHandler(this, RibbonID);
					} catch(Exception ex) {
						DoError(this, OBDELIXExternalException.Wrap(ex));
					}
				}

				if (obdelixComponents != null) {
					Type moduleType = null;
					OBDELIXAddinAdditionalModuleItem moduleItem = null;
					OBDELIXAddinAdditionalModule module = null;
					// Only enabled items that have a ProgID and no module yet are loaded. Once
					// SetModule has stored a module, later calls skip the item.
					for (int i1 = 0; i1 < this.Modules.Count; i1++) {
						moduleItem = this.Modules[i1];
						if (moduleItem.Enabled && moduleItem.ModuleProgID != String.Empty && moduleItem.Module == null) {
							// With throwOnError set to false, an unknown ProgID yields null
							// instead of an exception. The search then falls back to
							// TryToFindInAssembly.
							moduleType = Type.GetTypeFromProgID(moduleItem.ModuleProgID, false);
							if (moduleType == null) {
								moduleType = TryToFindInAssembly(moduleItem.ModuleProgID);
							}
							if (moduleType != null) {
								// Only types that derive from OBDELIXAddinAdditionalModule are
								// used. Their ribbon components are appended to
								// obdelixComponents, so the loop below also visits them.
								module = Activator.CreateInstance(moduleType) as OBDELIXAddinAdditionalModule;
								if (module != null) {
									this.Modules[i1].SetModule(module);
									module.SetMainModule(this);
									module.InitializeComponents();
									foreach (Component item in module.GetContainer().Components) {
										if (item is IADXRibbonComponent) {
											obdelixComponents.Add(item);
										}
									}
								}
							}
						}
					}
					// Every ribbon component is linked back to this module, even one not meant for
					// this RibbonID. Only supported components are then sorted. If there are
					// several quick access toolbars or office menus, the last one wins.
					for (int i = 0; i < obdelixComponents.Components.Count; i++) {
						IComponent component = obdelixComponents.Components[i];
						if (component is IADXRibbonComponent) {
							currentChild = component as IADXRibbonComponent;
							currentChild.OBDELIXModule = this;
							if (IsRibbonSupported(RibbonID, currentChild.Ribbons)) {
								if (currentChild is OBDELIXRibbonQuickAccessToolbar) {
									ribbonQuickAccessToolbar = currentChild;
								} else if (currentChild is OBDELIXRibbonOfficeMenu) {
									ribbonOfficeMenu = currentChild;
								} else if (currentChild is OBDELIXRibbonCommand) {
									// Commands go only to the commands list and, with an IdMso, to
									// msoRibbonIds. They are not registered in allRibbonControls.
									commands.Add(currentChild);
									if (currentChild.IdMso != String.Empty) {
										msoRibbonIds.Add(currentChild);
									}
								} else {
									if (currentChild.Id != String.Empty) {
										// A later component with the same Id replaces the earlier
										// one in the map.
										allRibbonControls[currentChild.Id] = currentChild;
									}
									if (currentChild.IdMso != String.Empty) {
										msoRibbonIds.Add(currentChild);
									}
									if (currentChild is OBDELIXRibbonTab) {
										if (currentChild.Context != String.Empty) {
											// Contextual tabs beyond the first 50 and regular tabs
											// beyond the first 100 are silently left out of the
											// XML.
											if (contextualTabs.Count < 50) {
												contextualTabs.Add(currentChild);
											}
										} else {
											if (regularTabs.Count < 100) {
												regularTabs.Add(currentChild);
											}
										}
									}
								}
							}
						}
					}
				}

				int i2, i3;
				// Each command becomes an empty element named by its XmlType. Its attributes are
				// written in the key order of the SortedList.
				if (commands.Count > 0) {
					xmlData.WriteStartElement("commands");
					for (i2 = 0; i2 < commands.Count; i2++) {
						currentChild = commands[i2] as IADXRibbonComponent;
						xmlData.WriteStartElement(currentChild.XmlType);
						for (i3 = 0; i3 < currentChild.Attributes.Count; i3++) {
							string attrname = (string)currentChild.Attributes.GetKey(i3);
							xmlData.WriteAttributeString(attrname, (string)currentChild.Attributes[attrname]);
						}
						xmlData.WriteEndElement();
					}
					xmlData.WriteEndElement();
				}

				// The ribbon element is written only if there is at least one office menu, quick
				// access toolbar, regular tab or contextual tab. Its children follow the order
				// officeMenu, qat, tabs, contextualTabs, which the customUI schema expects.
				if (ribbonOfficeMenu != null || regularTabs.Count > 0 || ribbonQuickAccessToolbar != null || contextualTabs.Count > 0) {
                    xmlData.WriteStartElement("ribbon");
                    // startFromScratch uses the same ribbon-id test, applied to the
                    // StartFromScratch flags instead of a component's Ribbons.
                    bool startFromScratch = IsRibbonSupported(RibbonID, StartFromScratch);
                    xmlData.WriteAttributeString("startFromScratch", startFromScratch ? "true" : "false");

                    if (ribbonOfficeMenu != null) {
                        ProcessChildren(xmlData, ribbonOfficeMenu, RibbonID);
                    }

                    // The quick access toolbar is written only in startFromScratch mode, the only
                    // mode in which the customUI schema accepts it.
                    if (ribbonQuickAccessToolbar != null && startFromScratch) {
                        ProcessChildren(xmlData, ribbonQuickAccessToolbar, RibbonID);
                    }

                    if (regularTabs.Count > 0) {
						xmlData.WriteStartElement("tabs");
						for (i2 = 0; i2 < regularTabs.Count; i2++) {
							currentChild = regularTabs[i2] as IADXRibbonComponent;
							ProcessChildren(xmlData, currentChild, RibbonID);
						}
						xmlData.WriteEndElement();
					}

					if (contextualTabs.Count > 0) {
						// Groups contextual tabs by their Context value. Each group stores indices
						// into contextualTabs, so tabs keep their original order within a set. The
						// tab sets themselves come out in the sort order of the keys.
						SortedList cTabs = new SortedList();
						for (i2 = 0; i2 < contextualTabs.Count; i2++) {
							currentChild = contextualTabs[i2] as IADXRibbonComponent;
							if (!cTabs.Contains(currentChild.Context)) {
								cTabs[currentChild.Context] = new ArrayList();
							}

							(cTabs[currentChild.Context] as ArrayList).Add(i2);
						}
						xmlData.WriteStartElement("contextualTabs");
						foreach (string key in cTabs.GetKeyList()) {
							xmlData.WriteStartElement("tabSet");
							// The tabSet idMso is the part after the first dot, or the whole key
							// when there is none. For example, "Host.TabSetA" gives "TabSetA", and
							// "A.B.C" gives "B.C".
							int ind = key.IndexOf('.');
							if (ind > -1) {
								xmlData.WriteAttributeString("idMso", key.Substring(ind + 1, key.Length - ind - 1));
							} else {
								xmlData.WriteAttributeString("idMso", key);
							}
							ArrayList ar = cTabs[key] as ArrayList;
							for (i3 = 0; i3 < ar.Count; i3++) {
								currentChild = contextualTabs[(int)(ar[i3])] as IADXRibbonComponent;
								ProcessChildren(xmlData, currentChild, RibbonID);
							}
							xmlData.WriteEndElement();
						}
						xmlData.WriteEndElement();
					}
					xmlData.WriteEndElement();
				}
                
                // Closes the customUI element.
                xmlData.WriteEndElement();
				// Flush must come before reading the stream. MemoryStream.ToArray still returns
				// the data after Close.
				xmlData.Flush();
				(xmlData.BaseStream as MemoryStream).Close();

				result = Encoding.ASCII.GetString((xmlData.BaseStream as MemoryStream).ToArray());
				// The handler sees the generated XML and may replace it through ev.Xml. If it
				// throws, the error is reported and the generated XML is kept, because the
				// assignment is skipped.
				if (ribbonBeforeLoadHandler !=  null) {
					try {
						OBDELIXRibbonBeforeLoadEventArgs ev = new OBDELIXRibbonBeforeLoadEventArgs(RibbonID, result);
						ribbonBeforeLoadHandler(this, ev);
						result = ev.Xml;
					} catch(Exception ex) {
						DoError(this, OBDELIXExternalException.Wrap(ex));
					}
				}
			} catch (Exception ex) {
				DoError(this, ex);
			} finally {
				// Closing the writer also closes its underlying stream, which is already closed at
				// this point.
				if (xmlData != null) {
					xmlData.Close();
				}
			}
			return result;
        }

        
        /// <summary>
        /// Writes one component and, recursively, its children. An element that is not meant for
        /// this ribbon id, or that is not IsValid, is skipped together with its whole subtree.
        /// </summary>
        internal void ProcessChildren(XmlTextWriter xmlData, IADXRibbonComponent ribbonElement, string ribbonID) {
			string attrname;
			SortedList attributes;
			int dialogBoxIndex = 0;

            if (!IsRibbonSupported(ribbonID, ribbonElement.Ribbons) ) {
                return;
            }

			if (!ribbonElement.IsValid) {
				return;
			}

			xmlData.WriteStartElement(ribbonElement.XmlType);
            // A dialog box launcher gets an inner element named by WrappedXmlType, and a quick
            // access toolbar gets an inner sharedControls element. The attributes below then go on
            // that inner element, and both elements are closed at the end.
            if (ribbonElement is OBDELIXRibbonDialogBoxLauncher) {
                xmlData.WriteStartElement(ribbonElement.WrappedXmlType);
            } else if (ribbonElement is OBDELIXRibbonQuickAccessToolbar) {
                xmlData.WriteStartElement("sharedControls");
            }
			attributes = ribbonElement.Attributes;
			for (int i4 = 0; i4 < attributes.Count; i4++) {
				attrname = (string)attributes.GetKey(i4);
				xmlData.WriteAttributeString(attrname, (string)attributes[attrname]);
			}

            // A split button gets an extra child element, named by WrappedXmlType and carrying
            // WrappedAttributes. It is written only when that list is not empty.
            if (ribbonElement is OBDELIXRibbonSplitButton) {
                attributes = ribbonElement.WrappedAttributes;
                if (attributes != null && attributes.Count > 0) {
                    xmlData.WriteStartElement(ribbonElement.WrappedXmlType);
                    for (int i4 = 0; i4 < attributes.Count; i4++) {
                        attrname = (string)attributes.GetKey(i4);
                        xmlData.WriteAttributeString(attrname, (string)attributes[attrname]);
                    }
                    xmlData.WriteEndElement();
                }
            }

            if (ribbonElement.Controls != null) {
                IADXRibbonComponent child;
                bool dynMenu = false;
                // A dynamic menu gets no child elements at all. A static menu first has
                // DoCreateMenu called with new event args, and only then are its Controls listed.
                if (ribbonElement is OBDELIXRibbonMenu && (ribbonElement as OBDELIXRibbonMenu).Dynamic) {
                    dynMenu = true;
                } else {
                    if (ribbonElement is OBDELIXRibbonMenu) {
                        OBDELIXRibbonOnCreateMenuEventArgs e = new OBDELIXRibbonOnCreateMenuEventArgs();
                        ribbonElement.DoCreateMenu(e);
                    }
                }

                if (!dynMenu) {
                    for (int i = 0; i < ribbonElement.Controls.Count; i++) {
                        child = ribbonElement.Controls[i];
                        // Only the first dialog box launcher among an element's children is
                        // written. Any later one is counted and skipped.
                        if (child is OBDELIXRibbonDialogBoxLauncher) {
                            if (dialogBoxIndex < 1) {
                                ProcessChildren(xmlData, child, ribbonID);
                            }
                            dialogBoxIndex++;
                        } else {
                            ProcessChildren(xmlData, child, ribbonID);
                        }
                    }
                }
			}

			if ((ribbonElement is OBDELIXRibbonDialogBoxLauncher) || (ribbonElement is OBDELIXRibbonQuickAccessToolbar)) {
				xmlData.WriteEndElement();
			}
			xmlData.WriteEndElement();
        }

        /// <summary>
        /// Decides whether a component's Ribbons flags cover the given ribbon id. An id that
        /// Globals.IndexOfOBDELIXString finds "All" in at position 0 always passes. Otherwise the
        /// first name in this list found at a position above 0 decides, and an id matching none of
        /// them fails. For example, "Microsoft.Outlook.Mail.Read" passes only if msrOutlookMailRead
        /// is set.
        /// </summary>
        private bool IsRibbonSupported(string ribbonID, OBDELIXRibbons ribbons) {
            if (Globals.IndexOfOBDELIXString(ribbonID, "All") == 0)
                return true;

            if (Globals.IndexOfOBDELIXString(ribbonID, "Mail.Read") > 0) {
                // Each test needs every bit of the flag to be set in ribbons, not just some of
                // them. The same pattern repeats for each name below.
                if ((((int)OBDELIXRibbons.msrOutlookMailRead) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookMailRead))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Mail.Compose") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookMailCompose) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookMailCompose))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "MeetingRequest.Read") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookMeetingRequestRead) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookMeetingRequestRead))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "MeetingRequest.Send") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookMeetingRequestSend) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookMeetingRequestSend))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Appointment") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookAppointment) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookAppointment))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Contact") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookContact) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookContact))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Journal") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookJournal) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookJournal))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Task") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookTask) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookTask))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "DistributionList") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookDistributionList) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookDistributionList))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Report") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookReport) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookReport))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Resend") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookResend) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookResend))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Response.Read") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookResponseRead) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookResponseRead))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Response.Compose") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookResponseCompose) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookResponseCompose))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Response.CounterPropose") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookResponseCounterPropose) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookResponseCounterPropose))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "RSS") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookRSS) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookRSS))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Post.Read") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookPostRead) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookPostRead))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Post.Compose") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookPostCompose) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookPostCompose))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Sharing.Read") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookSharingRead) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookSharingRead))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Sharing.Compose") > 0) {
                if ((((int)OBDELIXRibbons.msrOutlookSharingCompose) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrOutlookSharingCompose))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Access.Database") > 0) {
                if ((((int)OBDELIXRibbons.msrAccessDatabase) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrAccessDatabase))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Excel.Workbook") > 0) {
                if ((((int)OBDELIXRibbons.msrExcelWorkbook) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrExcelWorkbook))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "PowerPoint.Presentation") > 0) {
                if ((((int)OBDELIXRibbons.msrPowerPointPresentation) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrPowerPointPresentation))
                    return false;
                return true;
            }

            if (Globals.IndexOfOBDELIXString(ribbonID, "Word.Document") > 0) {
                if ((((int)OBDELIXRibbons.msrWordDocument) & ((int)ribbons)) != ((int)OBDELIXRibbons.msrWordDocument))
                    return false;
                return true;
            }

            // Reached when the id names none of the known ribbons, so the component is treated as
            // not supported.
            return false;
        }
        /// <summary>
        /// Holds the object from the latest onLoad callback, or null before the host has called it.
        /// </summary>
        internal IRibbonUI RibbonUI { get { return ribbonUI; } }

        #region Ribbon Image and Action
        /// <summary>
        /// Runs only when hostVersion starts with "12." and GetAppCommandBars returns an object. As
        /// a side effect, that object is stored in CommandBarsObj. GetImageMso is called by late
        /// binding. Errors are reported through DoError and give null.
        /// </summary>
        public object GetRibbonControlImage(String idMso, int width, int height) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return commandBars.GetType().InvokeMember("GetImageMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso, width, height });
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return null;
        }
        /// <summary>
        /// Runs ExecuteMso for the id, under the same version and CommandBars conditions. A failure
        /// is reported and nothing else happens.
        /// </summary>
        public void RibbonControlExecute(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    commandBars.GetType().InvokeMember("ExecuteMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso });
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
        }
        /// <summary>
        /// Asks GetEnabledMso. The answer is false when the version check fails, no CommandBars
        /// object is available or the call throws.
        /// </summary>
        public Boolean GetRibbonControlEnabled(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToBoolean(commandBars.GetType().InvokeMember("GetEnabledMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return false;
        }
        /// <summary>
        /// Asks GetLabelMso, giving String.Empty under the same failing conditions.
        /// </summary>
        public String GetRibbonControlCaption(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToString(commandBars.GetType().InvokeMember("GetLabelMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Asks GetPressedMso, giving false under the same failing conditions.
        /// </summary>
        public Boolean GetRibbonControlPressed(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToBoolean(commandBars.GetType().InvokeMember("GetPressedMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return false;
        }
        /// <summary>
        /// Asks GetScreentipMso, giving String.Empty under the same failing conditions.
        /// </summary>
        public String GetRibbonControlScreentip(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToString(commandBars.GetType().InvokeMember("GetScreentipMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Asks GetSupertipMso, giving String.Empty under the same failing conditions.
        /// </summary>
        public String GetRibbonControlSupertip(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToString(commandBars.GetType().InvokeMember("GetSupertipMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Asks GetVisibleMso, giving false under the same failing conditions.
        /// </summary>
        public Boolean GetRibbonControlVisible(String idMso) {
            if ((Globals.IndexOfOBDELIXString(hostVersion, "12.") == 0) && ((CommandBarsObj = GetAppCommandBars()) != null)) {
                Object commandBars = CommandBarsObj;

                try {
                    return Convert.ToBoolean(commandBars.GetType().InvokeMember("GetVisibleMso",
                        BindingFlags.InvokeMethod, null, commandBars, new object[] { idMso }));
                } catch (Exception ex) {
                    DoError(this, ex);
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Both collections are filled by GetCustomUI. allRibbonControls is keyed by Id, and
        /// msoRibbonIds lists the components that have an IdMso.
        /// </summary>
        internal SortedList RibbonControlsCollection { get { return allRibbonControls; } }
		internal ArrayList MsoRibbonControlsCollection { get { return msoRibbonIds; } }
        #endregion

        #region Ribbon events
        /// <summary>
        /// Called by the host through the onLoad attribute written in GetCustomUI. Any ribbon
        /// object held before is released, then the new one is stored and the loaded handler is
        /// raised. Handler exceptions are wrapped and reported.
        /// </summary>
        public void ribbonLoaded_Callback(IRibbonUI ribbon) {
            if (ribbonUI != null)
                Globals.ReleaseComObject(ribbonUI);

            ribbonUI = ribbon;
            if (ribbonLoadedHandler !=  null) {
                try {
                    ribbonLoadedHandler(this, ribbon);
                } catch(Exception ex) {
                    DoError(this, OBDELIXExternalException.Wrap(ex));
                }
            }
        }
        #endregion

        /// <summary>
        /// Named in the loadImage attribute. It always returns null, so no image is supplied
        /// through this callback for any name.
        /// </summary>
        public IPictureDisp getImages_Callback(string imageName) {
            return null;
        }
    }
}
