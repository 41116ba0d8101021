/*
 * Routes Outlook COM events for the application, the Explorers and Inspectors collections and each
 * explorer window into the add-in module. Each sink finds a connection point on its COM source,
 * calls Advise with itself, and treats a positive cookie as connected; RemoveConnection calls
 * Unadvise and zeroes the cookie. When the Explorers sink hears of a new window, it builds a
 * per-window sink chosen by host major version, adds it to the module's explorer list and runs
 * command-bar and task-pane setup. Per-window sinks pass Activate, FolderSwitch and Close to
 * shared base logic, which updates the module's command bars and user events and, on Close,
 * removes the sink from the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;



namespace ObroVik.MSO
{
	public partial class OBDELIXAddinModule : System.ComponentModel.Component, Extensibility.IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
	{
		#region ="Helper classes"
		public partial class OlApplicationEvents_10_SinkHelper: OlApplicationEvents_BaseLogic, IOutlookApplicationEvents_10
		{
			#region "IOutlookApplicationEvents_10 Members"
			/// <summary>
			/// Forwards the search to the user event object when one is set, then hands
			/// searchObject to Globals.ReleaseComObject. This happens after the handlers run, and
			/// also when no event object exists.
			/// </summary>
			void IOutlookApplicationEvents_10.AdvancedSearchComplete(object searchObject)
			{
				if (events != null)
					events.DoAdvancedSearchComplete(searchObject);
				Globals.ReleaseComObject(searchObject);
			}

			void IOutlookApplicationEvents_10.AdvancedSearchStopped(object searchObject)
			{
				if (events != null)
					events.DoAdvancedSearchStopped(searchObject);
				Globals.ReleaseComObject(searchObject);
			}

			/// <summary>
			/// There is no COM argument here, so nothing is released.
			/// </summary>
			void IOutlookApplicationEvents_10.MAPILogonComplete()
			{
				if (events != null)
					events.DoMAPILogonComplete();
			}
			#endregion
		}

		/// <summary>
		/// Each int-returning handler in this sink returns 0, the COM success code S_OK, to the
		/// event source.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public class OlApplicationEvents_11_SinkHelper : OlApplicationEvents_BaseLogic, IOutlookApplicationEvents_11
		{
			public OlApplicationEvents_11_SinkHelper(OBDELIXAddinModule owner, string hostVersion) : base(owner, hostVersion)
			{}

			/// <summary>
			/// The finalizer falls back to Dispose when the owner never called it.
			/// </summary>
			~OlApplicationEvents_11_SinkHelper()
			{
				Dispose();
			}

			protected override string GetGUID()
			{
				return "0006302C-0000-0000-C000-000000000046";
			}

			/// <summary>
			/// Reminders are wired only after the base connection succeeds; a failed or repeated
			/// connect returns false and skips them.
			/// </summary>
			internal override bool ConnectTo(object app, object events)
			{
				bool bRes = base.ConnectTo(app, events);
				if (bRes)
					DoConnectToReminders(app, events);
				return bRes;
			}

			#region "IOutlookApplicationEvents_11 Members"
			/// <summary>
			/// ItemSend and OptionsPagesAdd go to base-class handlers instead of the events object,
			/// so they run even when events is null. Because cancel is passed by ref, a handler
			/// that sets it to true returns that value to Outlook.
			/// </summary>
			int IOutlookApplicationEvents_11.ItemSend(object item, ref bool cancel)
			{
				DoItemSend(item, ref cancel);
				return 0;
			}

			int IOutlookApplicationEvents_11.NewMail()
			{
				if (events != null)
					events.DoNewMail();
				return 0;
			}

			/// <summary>
			/// The item is released once the event handler returns, so a handler must not keep it
			/// for later use.
			/// </summary>
			int IOutlookApplicationEvents_11.Reminder(object item)
			{
				if (events != null)
					events.DoReminder(item);
	            Globals.ReleaseComObject(item);
				return 0;
			}

			int IOutlookApplicationEvents_11.OptionsPagesAdd(object pages)
			{
				DoOptionsPagesAdd(pages);
				return 0;
			}

			/// <summary>
			/// Startup is acknowledged and not forwarded.
			/// </summary>
			int IOutlookApplicationEvents_11.Startup()
			{
				return 0;
			}

			int IOutlookApplicationEvents_11.Quit()
			{
				if (events != null)
					events.DoQuit();
				return 0;
			}

			int IOutlookApplicationEvents_11.AdvancedSearchComplete(object searchObject)
			{
				if (events != null)
					events.DoAdvancedSearchComplete(searchObject);
	            Globals.ReleaseComObject(searchObject);
				return 0;
			}

			int IOutlookApplicationEvents_11.AdvancedSearchStopped(object searchObject)
			{
				if (events != null)
					events.DoAdvancedSearchStopped(searchObject);
	            Globals.ReleaseComObject(searchObject);
				return 0;
			}

			int IOutlookApplicationEvents_11.MAPILogonComplete()
			{
				if (events != null)
					events.DoMAPILogonComplete();
				return 0;
			}

			/// <summary>
			/// The entry-ID argument is a managed string, so unlike the object-argument events
			/// there is nothing to release.
			/// </summary>
			void IOutlookApplicationEvents_11.NewMailEx(string entryIDCollection)
			{
	            if (events != null)
	                events.DoNewMailEx(entryIDCollection);
			}

			/// <summary>
			/// The order is: the user event sees the menu first, then DoAddContextMenu adds the
			/// module's items under the given menu name, then both COM arguments are released. The
			/// folder, store, shortcut, view and item handlers below follow the same order with
			/// their own menu name.
			/// </summary>
			int IOutlookApplicationEvents_11.AttachmentContextMenuDisplay(object commandBar, object attachmentSelection)
			{
				if (events != null)
					events.DoAttachmentContextMenuDisplay(commandBar, attachmentSelection);
				DoAddContextMenu("Attachment Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(attachmentSelection);
				return 0;
			}

			void IOutlookApplicationEvents_11.FolderContextMenuDisplay(object commandBar, object folder)
			{
				if (events != null)
					events.DoFolderContextMenuDisplay(commandBar, folder);
				DoAddContextMenu("Folder Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(folder);
			}

			void IOutlookApplicationEvents_11.StoreContextMenuDisplay(object commandBar, object store)
			{
				if (events != null)
					events.DoStoreContextMenuDisplay(commandBar, store);
				DoAddContextMenu("Store Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(store);
			}

			void IOutlookApplicationEvents_11.ShortcutContextMenuDisplay(object commandBar, object shortcut)
			{
				if (events != null)
					events.DoShortcutContextMenuDisplay(commandBar, shortcut);
				DoAddContextMenu("Shortcut Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(shortcut);
			}

			void IOutlookApplicationEvents_11.ViewContextMenuDisplay(object commandBar, object view)
			{
				if (events != null)
					events.DoViewContextMenuDisplay(commandBar, view);
				DoAddContextMenu("View Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(view);
			}

			void IOutlookApplicationEvents_11.ItemContextMenuDisplay(object commandBar, object selection)
			{
				if (events != null)
					events.DoItemContextMenuDisplay(commandBar, selection);
				DoAddContextMenu("Context Menu", commandBar);
	            Globals.ReleaseComObject(commandBar);
	            Globals.ReleaseComObject(selection);
			}

			/// <summary>
			/// The contextMenu argument is forwarded and not released here.
			/// </summary>
			void IOutlookApplicationEvents_11.ContextMenuClose(OBDELIXOlContextMenu contextMenu)
			{
				if (events != null)
					events.DoContextMenuClose(contextMenu);
			}

			void IOutlookApplicationEvents_11.ItemLoad(object item)
			{
				if (events != null)
					events.DoItemLoad(item);
	            Globals.ReleaseComObject(item);
			}

			/// <summary>
			/// Passes cancel by ref to the events object, then releases the folder.
			/// </summary>
			void IOutlookApplicationEvents_11.BeforeFolderSharingDialog(object folderToShare, ref bool cancel)
			{
				if (events != null)
					events.DoBeforeFolderSharingDialog(folderToShare, ref cancel);
	            Globals.ReleaseComObject(folderToShare);
			}
			#endregion
		}

		/// <summary>
		/// Listens to the Explorers collection for new windows and holds its connection point and
		/// Advise cookie; a cookie of 0 means not connected.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public class OlExplorersEvents_SinkHelper : IExplorersEvents, IDisposable
		{
			private UCOMIConnectionPoint m_oConnectionPoint;
			/// <summary>
			/// ConnectTo refuses to run while this is nonzero, and RemoveConnection resets it to 0.
			/// </summary>
			private int m_Cookie;
			private OBDELIXAddinModule module;
			private bool disposed = false;
			private object explorersObj = null;
			private OBDELIXOutlookAppEvents events = null;
			public OlExplorersEvents_SinkHelper(OBDELIXAddinModule module)
			{
				m_oConnectionPoint = null;
				m_Cookie = 0;
				this.module = module;
			}

			~OlExplorersEvents_SinkHelper()
			{
				Dispose();
			}

			/// <summary>
			/// Releases the collection and the connection point once, guarded by disposed;
			/// detaching is left to RemoveConnection. GC.SuppressFinalize runs on every call.
			/// </summary>
			public void Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					if (explorersObj != null)
						Globals.ReleaseComObject(explorersObj);
					if (m_oConnectionPoint != null)
						Globals.ReleaseComObject(m_oConnectionPoint);				
				}
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Reads app.Explorers by late binding, asks it for the connection point with the fixed
			/// interface GUID, and advises this object. Returns true only when Advise produced a
			/// positive cookie. Any exception, a null collection or a missing connection point
			/// yields false. A second call while connected returns false without changing state.
			/// events is stored only when it is an OBDELIXOutlookAppEvents; otherwise the field is
			/// left as it was.
			/// </summary>
			internal bool ConnectTo(object app, object events)
			{
				lock(this)
				{	
					if (m_Cookie != 0)
						return false;
					if (events is OBDELIXOutlookAppEvents) this.events = events as OBDELIXOutlookAppEvents;
					try
					{
						explorersObj = app.GetType().InvokeMember("Explorers", BindingFlags.GetProperty, null, app, null);
						if (explorersObj != null)
						{
							Guid UID = new Guid("00063078-0000-0000-C000-000000000046");
							UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer) explorersObj;
							oConnectionPointContainer.FindConnectionPoint(ref UID, out m_oConnectionPoint);
							if (m_oConnectionPoint != null)
								m_oConnectionPoint.Advise(this, out this.m_Cookie);
							oConnectionPointContainer = null;
						}
					}
					catch 
					{
						return false;
					}
					return (m_Cookie > 0);
				}
			}

			/// <summary>
			/// Tears down every per-window sink in the module's explorer list before unadvising
			/// itself. The finally runs even when a COM call throws, so the cookie, the references
			/// and the explorer list are always reset and ConnectTo can run again.
			/// </summary>
			internal void RemoveConnection()
			{
				lock(this)
				{
					try
					{
						if ((m_Cookie != 0) && (m_oConnectionPoint != null))
						{
							// The items are not removed inside this loop, so each entry is visited
							// once; the list is cleared in the finally.
							for (int i = 0; i < module.GetExplorerList().Count; i++)
							{
								OlExplorerEvents_BaseLogic item = module.GetExplorerList()[i] as OlExplorerEvents_BaseLogic;
								item.RemoveConnection();
								item.Dispose();
							}
							m_oConnectionPoint.Unadvise(m_Cookie);
							Globals.ReleaseComObject(m_oConnectionPoint);
						}
						if (explorersObj != null)
							Globals.ReleaseComObject(explorersObj);
					}
					catch {}
					finally
					{
						m_Cookie = 0;
						explorersObj = null;
						m_oConnectionPoint = null;
						module.GetExplorerList().Clear();
					}	
				}
			}

			/// <summary>
			/// Builds and connects a per-window sink for a new explorer. For example, HostVersion
			/// "16.0" splits to "16", parses to 16 and gets the _10 sink; "9.0", a null version or
			/// a non-numeric prefix gets the plain sink. If ConnectTo fails, the sink is not added
			/// and none of the setup below runs.
			/// </summary>
			internal void DoNewExplorer(object sender, object explorer)
			{
				if (explorer == null)
					return;

				// This single-argument array is reused for every adapter's NewExplorer call.
				object[] args = { explorer };

				OlExplorerEvents_BaseLogic itemToAdd;
				int hostMajor;
				// Host versions with a major version of 10 or later get the sink with
				// int-returning handlers. Every other version gets the plain event interface.
				if (module.HostVersion != null && int.TryParse(module.HostVersion.Split('.')[0], out hostMajor) && hostMajor >= 10)
					itemToAdd = new OlExplorerEvents_10_SinkHelper(module);
				else
					itemToAdd = new OlExplorerEvents_SinkHelper(module);

				if ((itemToAdd != null) && itemToAdd.ConnectTo(explorer, events))
				{
					module.GetExplorerList().Add(itemToAdd);
					// Inspector bars and context menus are skipped. A bar takes part only when its
					// SupportedApps bit mask contains every bit of HostType: SupportedApps 0x6
					// with HostType 0x2 matches, with HostType 0x1 it does not. Adapter methods
					// are found by name at run time, ignoring case.
					for (int i = 0; i < module.CommandBarsCount; i++)
						if (!(module.CommandBars(i) is OBDELIXOlInspectorCommandBar) && !(module.CommandBars(i) is OBDELIXContextMenu))
						{
							OBDELIXCommandBar cb = module.CommandBars(i);
							if ((cb.SupportedApps & module.HostType) == module.HostType)
								for (int j = 0; j < cb.Controls.Count; j++)
									if (cb.Controls[j] is OBDELIXCommandBarAdvancedControl)
									{
										OBDELIXCommandBarAdvancedControl ctrl = cb.Controls[j] as OBDELIXCommandBarAdvancedControl;
										if (ctrl.ControlAdapter != null)
											ctrl.ControlAdapter.GetType().InvokeMember("NewExplorer", BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Public, null, ctrl.ControlAdapter, args);
									}
						}

					// After the adapters come the user event, then loading the explorer bars, then
					// task panes when a factory exists.
					if (events != null)
						events.DoNewExplorer(explorer);
					module.LoadExplCommandBars();
					if (module.CTPFactory != null)
						module.AddCustomTaskPanes(explorer, string.Empty);
					// The Explorers event passes this as sender, so a null sender means some other
					// caller, and that path activates at once. Through the event, activation and a
					// folder pass happen here only when a ribbon is present.
					if (sender == null)
					{
						itemToAdd.DoExplorerActivate();
					}
	                else
	                {
	                    if (module.IsRibbonPresent)
	                    {
	                        itemToAdd.DoExplorerActivate();
	                        itemToAdd.DoExplorerFolderSwitch();
	                    }
	                }
	            }
			}

			void IExplorersEvents.NewExplorer(object explorer)
			{
				DoNewExplorer(this, explorer);
			}
		}

		/// <summary>
		/// Holds shared logic for one explorer window; subclasses supply only the event interface
		/// and its GUID. It also owns a command-bars sink that follows the window's CommandBars.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public abstract class OlExplorerEvents_BaseLogic : IDisposable
		{
			private UCOMIConnectionPoint m_oConnectionPoint;
			private int m_Cookie;
			protected OBDELIXAddinModule module;
			protected object explorerObj;
			protected abstract string GetGUID();

			private bool disposed = false;
			/// <summary>
			/// Set true after a successful connect and cleared by the first Activate or
			/// FolderSwitch, so the first of those on a new window also runs the other.
			/// </summary>
			private bool firstStart = false;

			protected OBDELIXOutlookAppEvents events = null;

			private CommandBarsEvents_SinkHelper commandBarsUpdate = null;

			public OlExplorerEvents_BaseLogic(OBDELIXAddinModule module)
			{
				m_oConnectionPoint = null;
				m_Cookie = 0;
				this.module = module;
				// Created together with the sink, so commandBarsUpdate is never null in Dispose or
				// RemoveConnection.
				commandBarsUpdate = new CommandBarsEvents_SinkHelper(module);
			}

			/// <summary>
			/// Releases the command-bars sink, the explorer and the connection point once; it does
			/// not unadvise.
			/// </summary>
			public void Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					commandBarsUpdate.Dispose();

					if (explorerObj != null)
						Globals.ReleaseComObject(explorerObj);
					if (m_oConnectionPoint != null)
						Globals.ReleaseComObject(m_oConnectionPoint);				
				}
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Stores the explorer, advises this object on the connection point named by GetGUID
			/// and, after a positive cookie, connects the command-bars sink to the explorer's
			/// CommandBars. Errors while reading CommandBars are swallowed so the explorer
			/// connection still counts, and that reference is released in the finally either way.
			/// Returns false if already connected or on any other exception.
			/// </summary>
			internal bool ConnectTo(object explorer, object events)
			{
				lock(this)
				{
					if (m_Cookie != 0)
						return false;
					if (events is OBDELIXOutlookAppEvents) this.events = events as OBDELIXOutlookAppEvents;
					try
					{
						if (explorer != null)
						{
							explorerObj = explorer;
							Guid UID = new Guid(GetGUID());
							UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer) explorerObj;
							oConnectionPointContainer.FindConnectionPoint(ref UID, out m_oConnectionPoint);
							if (m_oConnectionPoint != null)
							{
								m_oConnectionPoint.Advise(this, out this.m_Cookie);
								if (m_Cookie > 0)
								{
									object CommandBarsObj = null;
									try
									{
										try
										{
											CommandBarsObj = explorerObj.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, explorerObj, null);
											commandBarsUpdate.ConnectTo(CommandBarsObj, this.events);
										}
										catch{}
									}
									finally{ if (CommandBarsObj != null) Globals.ReleaseComObject(CommandBarsObj);}
									firstStart = true;
								}
							}
							oConnectionPointContainer = null;
						}
					}
					catch
					{
						return false;
					}

					return (m_Cookie > 0);
				}
			}

			/// <summary>
			/// Clears firstStart and detaches the command-bars sink before taking the lock. The
			/// finally resets the cookie and the references even when Unadvise throws.
			/// </summary>
			internal void RemoveConnection()
			{
				firstStart = false;

				commandBarsUpdate.RemoveConnection();

				lock(this)
				{
					try
					{
						if ((m_Cookie != 0) && (m_oConnectionPoint != null))
						{
							m_oConnectionPoint.Unadvise(m_Cookie);
							Globals.ReleaseComObject(m_oConnectionPoint);
						}
						if (explorerObj != null)
							Globals.ReleaseComObject(explorerObj);
					}
					catch {}
					finally
					{
						m_Cookie = 0;
						explorerObj = null;
						m_oConnectionPoint = null;
					}	
				}
			}

			/// <summary>
			/// Runs on window activation. While a container exists, module.CommandBarsObj holds
			/// this window's CommandBars for the bar registration below, and the finally clears it.
			/// A bar that is not yet connected is added; a connected bar reconnects its controls.
			/// </summary>
			internal void DoExplorerActivate()
			{
				try
				{
					// If reading CommandBars throws, the assignment is skipped and
					// module.CommandBarsObj keeps its previous value.
					module.CommandBarsObj = explorerObj.GetType().InvokeMember("CommandBars", BindingFlags.GetProperty, null, explorerObj, null) as _ICommandBars;
				}
				catch{}

				if (events != null)
					events.DoExplorerAddCommandBars(explorerObj);
				if (module.GetContainer() != null)
				{
					try
					{
						OBDELIXCommandBar item = null;
						object[] args = { explorerObj };
						// Connects the command-bars sink only when the attempt in ConnectTo did
						// not succeed.
						if (!commandBarsUpdate.IsConnected)
							commandBarsUpdate.ConnectTo(module.CommandBarsObj, events);

						foreach (IComponent item_iterator in (IEnumerable)module.GetCommandBarList().GetValueList())
						{
							if (!(item_iterator is OBDELIXOlInspectorCommandBar) && !(item_iterator is OBDELIXContextMenu) && (item_iterator is OBDELIXCommandBar))
							{
								item = item_iterator as OBDELIXCommandBar;
								item.AddinModule = module;
								// True when there is no ribbon, or when the bar is marked
								// UseForRibbon.
								if (!module.IsRibbonPresent || (module.IsRibbonPresent && item.UseForRibbon))
								{
									if ((item.SupportedApps & module.HostType) == module.HostType)
									{
										item.CommandBarObj = module.FindCommandBarObj(item.CommandBarName);
										if (!item._IsConnected)
											module.InternalAddCmdBar(item, true);
										else
											item.ReconnectControls();
										for (int i = 0; i < item.Controls.Count; i++)
											if (item.Controls[i] is OBDELIXCommandBarAdvancedControl)
											{
												OBDELIXCommandBarAdvancedControl ctrl = item.Controls[i] as OBDELIXCommandBarAdvancedControl;
												if (ctrl.ControlAdapter != null)
													ctrl.ControlAdapter.GetType().InvokeMember("ExplorerActivate", BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Public, null, ctrl.ControlAdapter, args);
											}
									}
								}
							}
						}

						// Built-in control entries are added again on each activation, after the
						// module's own bars.
						foreach (IComponent item_iterator in (IEnumerable)module.GetBuiltInControlTagList().GetValueList())
							if (item_iterator is OBDELIXBuiltInControl)
								module.InternalAddBuiltInControl(item_iterator as OBDELIXBuiltInControl);
					}
					catch {}
					finally
					{
						module.CommandBarsObj = null;
					}
				}
				if (events != null)
					events.DoExplorerActivate(explorerObj);
				if (module.CTPFactory != null)
					module.AddCustomTaskPanes(explorerObj, string.Empty);
				// With firstStart set, the first activation also runs the folder pass. Clearing
				// the flag first stops DoExplorerFolderSwitch from calling back into
				// DoExplorerActivate.
				if (firstStart)
				{
					firstStart = false;
					//go through command bar list, to see if current folder is yours
					DoExplorerFolderSwitch();
				}
			}

			/// <summary>
			/// In the mirror case, a FolderSwitch that arrives first on a new window runs
			/// activation once. That activation sees firstStart already false, so the pair never
			/// recurses. Each explorer bar's Enabled and Visible are then recomputed for the
			/// current folder.
			/// </summary>
			internal void DoExplorerFolderSwitch()
			{
				if (firstStart)
				{
					firstStart = false;
					DoExplorerActivate();
				}

				OBDELIXOlExplorerCommandBar item;
				string fName = string.Empty;
				if (module.GetContainer() != null)
				{
					// When the folder lookup fails, itemType stays 0 and fName stays empty, and
					// the bars are evaluated against those values.
					int itemType = 0;
					object ExplObj = null, folder = null;
					try
					{
						// The folder is read from the host's active explorer rather than from
						// explorerObj; both references are released in the finally.
						ExplObj = module.HostApplication.GetType().InvokeMember("ActiveExplorer", BindingFlags.GetProperty, null, module.HostApplication, null);
						folder = ExplObj.GetType().InvokeMember("CurrentFolder", BindingFlags.GetProperty, null, ExplObj, null);
						if (folder != null)
						{
							itemType = Convert.ToInt32(folder.GetType().InvokeMember("DefaultItemType", BindingFlags.GetProperty, null, folder, null));
							fName = module.GetFullFolderName(folder, false);
						}
					}
					catch{}
					finally
					{
						if (folder != null)
							Globals.ReleaseComObject(folder);
						if (ExplObj != null)
							Globals.ReleaseComObject(ExplObj);
					}
					bool prevEnabled;
					foreach (IComponent item_iterator in (IEnumerable)module.GetCommandBarList().GetValueList())
					{
						if (item_iterator is OBDELIXOlExplorerCommandBar)
						{
							item = item_iterator as OBDELIXOlExplorerCommandBar;
							try
							{
								// Built-in bars keep their state and only their controls are
								// rescanned. For the other bars, Visible always follows Enabled.
								if (!item.BuiltIn)
								{
									prevEnabled = item.Enabled;
									item.Enabled = module.CheckExplorerCommandBarVisible(item.FolderName, fName, item.FolderNames, item.ItemTypes, itemType);
									item.Visible = item.Enabled;
									// Only when enablement changed and the bar has no advanced
									// control, Left is raised by one and set back, which leaves
									// its value unchanged.
									if (prevEnabled != item.Enabled)
									{
										bool hasObdelixCtrl = false;
										foreach (OBDELIXCommandBarControl itemCtrl in item.Controls)
											if (itemCtrl is OBDELIXCommandBarAdvancedControl)
											{
												hasObdelixCtrl = true;
												break;
											}
										if (!hasObdelixCtrl)
										{
											item.Left += 1;
											item.Left -= 1;
										}
									}
								}
								// Errors for one bar are swallowed so the remaining bars are still
								// processed.
								module.ScanOlExplorerControls(itemType, item, item.Controls);
							}
							catch 
							{}
						}
					}
				}
				if (events != null)
					events.DoExplorerFolderSwitch(explorerObj);
			}

			/// <summary>
			/// Order matters here. The user event and pane sync run while explorerObj is still set,
			/// the adapters get ExplorerClose, the bars are saved, and only then is the sink
			/// unregistered. RemoveConnection sets explorerObj to null, so nothing after it may use
			/// the window.
			/// </summary>
			internal void DoExplorerClose()
			{
				if (events != null)
					events.DoExplorerClose(explorerObj);
				if (module.CTPFactory != null)
					module.SynchronizePanes(explorerObj);
				OBDELIXCommandBar item;
				object[] args = { explorerObj };
				// Only inspector bars are excluded here; unlike in DoNewExplorer, context menus
				// are included.
				for (int i = 0; i < module.CommandBarsCount; i++)
					if (!(module.CommandBars(i) is OBDELIXOlInspectorCommandBar))
					{
						item = module.CommandBars(i);
						if ((item.SupportedApps & module.HostType) == module.HostType)
							for (int j = 0; j < item.Controls.Count; j++)
								if (item.Controls[j] is OBDELIXCommandBarAdvancedControl)
								{
									OBDELIXCommandBarAdvancedControl ctrl = item.Controls[j] as OBDELIXCommandBarAdvancedControl;
									if (ctrl.ControlAdapter != null)
										ctrl.ControlAdapter.GetType().InvokeMember("ExplorerClose", BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Public, null, ctrl.ControlAdapter, args);
								}
					}
				module.SaveExplCommandBars();
				// If this sink is not in the list, the close goes no further and the sink is not
				// disposed.
				int delInd = module.GetExplorerList().IndexOf(this);
				if (delInd >= 0)
				{
					module.GetExplorerList().RemoveAt(delInd);
					RemoveConnection();
					// When the last explorer closes, every inspector is closed. The loop always
					// takes index 0 and stops only once the inspector list is empty.
					if (module.GetExplorerList().Count == 0)
						while (module.GetInspectorList().Count > 0)
							(module.GetInspectorList()[0] as OlInspectorEvents_BaseLogic).DoInspectorClose();
					Dispose();
				}

			}
		}

		/// <summary>
		/// Sink for the plain explorer event interface, used for hosts below major version 10 or
		/// without a parsable version.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public class OlExplorerEvents_SinkHelper : OlExplorerEvents_BaseLogic, IExplorerEvents
		{
			public OlExplorerEvents_SinkHelper(OBDELIXAddinModule module) : base(module)
			{}

			~OlExplorerEvents_SinkHelper()
			{
				Dispose();
			}

			protected override string GetGUID()
			{
				return "0006304F-0000-0000-C000-000000000046";
			}

			#region "IExplorerEvents Members"
			void IExplorerEvents.Activate()
			{
				DoExplorerActivate();
			}

			void IExplorerEvents.FolderSwitch()
			{
				DoExplorerFolderSwitch();
			}

			/// <summary>
			/// The new folder is released after the handlers run, so the events object must not
			/// keep it.
			/// </summary>
			void IExplorerEvents.BeforeFolderSwitch(object newFolder, ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeFolderSwitch(explorerObj, newFolder, ref cancel);
	            Globals.ReleaseComObject(newFolder);
			}

			void IExplorerEvents.ViewSwitch()
			{
				if (events != null)
					events.DoExplorerViewSwitch(explorerObj);
			}

			void IExplorerEvents.BeforeViewSwitch(object newView, ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeViewSwitch(explorerObj, newView, ref cancel);
	            Globals.ReleaseComObject(newView);
			}

			void IExplorerEvents.Deactivate()
			{
				if (events != null)
					events.DoExplorerDeactivate(explorerObj);
			}

			void IExplorerEvents.SelectionChange()
			{
				if (events != null)
					events.DoExplorerSelectionChange(explorerObj);
			}

			void IExplorerEvents.Close()
			{
				DoExplorerClose();
			}
			#endregion	
		}

		/// <summary>
		/// Sink for the int-returning explorer interface, chosen for host major version 10 or
		/// later; each int handler returns 0.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public class OlExplorerEvents_10_SinkHelper : OlExplorerEvents_BaseLogic, IExplorerEvents_10
		{
			public OlExplorerEvents_10_SinkHelper(OBDELIXAddinModule module) : base(module)
			{}

			~OlExplorerEvents_10_SinkHelper()
			{
				Dispose();
			}

			protected override string GetGUID()
			{
				return "0006300F-0000-0000-C000-000000000046";
			}

			#region "IExplorerEvents_10 Members"
			int IExplorerEvents_10.Activate()
			{
				DoExplorerActivate();
				return 0;
			}

			int IExplorerEvents_10.FolderSwitch()
			{
				DoExplorerFolderSwitch();
				return 0;
			}

			int IExplorerEvents_10.BeforeFolderSwitch(object newFolder, ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeFolderSwitch(explorerObj, newFolder, ref cancel);
	            Globals.ReleaseComObject(newFolder);
				return 0;
			}

			int IExplorerEvents_10.ViewSwitch()
			{
				if (events != null)
					events.DoExplorerViewSwitch(explorerObj);
				return 0;
			}

			int IExplorerEvents_10.BeforeViewSwitch(object newView, ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeViewSwitch(explorerObj, newView, ref cancel);
	            Globals.ReleaseComObject(newView);
				return 0;
			}

			int IExplorerEvents_10.Deactivate()
			{
				if (events != null)
					events.DoExplorerDeactivate(explorerObj);
				return 0;
			}

			int IExplorerEvents_10.SelectionChange()
			{
				if (events != null)
					events.DoExplorerSelectionChange(explorerObj);
				return 0;
			}

			int IExplorerEvents_10.Close()
			{
				DoExplorerClose();
				return 0;
			}

			/// <summary>
			/// The window size and move events carry only cancel, without the explorer.
			/// </summary>
			int IExplorerEvents_10.BeforeMaximize(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeMaximize(ref cancel);
				return 0;
			}

			int IExplorerEvents_10.BeforeMinimize(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeMinimize(ref cancel);
				return 0;
			}

			int IExplorerEvents_10.BeforeMove(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeMove(ref cancel);
				return 0;
			}

			int IExplorerEvents_10.BeforeSize(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeSize(ref cancel);
	            return 0;
			}

			/// <summary>
			/// The copy, cut and paste events return void, and the paste arguments are forwarded
			/// without being released.
			/// </summary>
			void IExplorerEvents_10.BeforeItemCopy(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeItemCopy(ref cancel);
			}

			void IExplorerEvents_10.BeforeItemCut(ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeItemCut(ref cancel);
			}

			void IExplorerEvents_10.BeforeItemPaste(object clipboardContent, object folder, ref bool cancel)
			{
				if (events != null)
					events.DoExplorerBeforeItemPaste(clipboardContent, folder, ref cancel);
			}
			#endregion
		}

		[ClassInterface(ClassInterfaceType.None)]
		public partial class OlInspectorsEvents_SinkHelper  : IInspectorsEvents, IDisposable
		{
			/// <summary>
			/// The connection point and cookie follow the same rules as in the Explorers sink: a
			/// cookie of 0 means not connected.
			/// </summary>
			private UCOMIConnectionPoint m_oConnectionPoint;
			private int m_Cookie;
			private OBDELIXAddinModule module;
			private bool disposed = false;
			private object inspectorsObj = null;
			private OBDELIXOutlookAppEvents events = null;

			public OlInspectorsEvents_SinkHelper(OBDELIXAddinModule module)
			{
				m_oConnectionPoint = null;
				m_Cookie = 0;
				this.module = module;
			}

			~OlInspectorsEvents_SinkHelper()
			{
				Dispose();
			}

			public void Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					if (inspectorsObj != null)
						Globals.ReleaseComObject(inspectorsObj);
					if (m_oConnectionPoint != null)
						Globals.ReleaseComObject(m_oConnectionPoint);				
				}
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Reads app.Inspectors by late binding and advises on its connection point. Returns
			/// true only for a positive cookie, and false when already connected, on a null
			/// collection or on any exception.
			/// </summary>
			internal bool ConnectTo(object app, object events)
			{
				lock(this)
				{	
					if (m_Cookie != 0)
						return false;
					if (events is OBDELIXOutlookAppEvents) this.events = events as OBDELIXOutlookAppEvents;
					try
					{
						inspectorsObj = app.GetType().InvokeMember("Inspectors", BindingFlags.GetProperty, null, app, null);
						if (inspectorsObj != null)
						{
							Guid UID = new Guid("00063079-0000-0000-C000-000000000046");
							UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer) inspectorsObj;
							oConnectionPointContainer.FindConnectionPoint(ref UID, out m_oConnectionPoint);
							if (m_oConnectionPoint != null)
								m_oConnectionPoint.Advise(this, out this.m_Cookie);
							oConnectionPointContainer = null;
						}
					}
					catch 
					{
						return false;
					}
					return (m_Cookie > 0);
				}
			}
		}

		#endregion ="Helper classes"
	}
}
