/*
 * Forwards Excel and Project application events from COM connection points to the add-in's event
 * objects. Each sink subscribes through ConnectTo, which finds the connection point for one GUID,
 * calls Advise and keeps the returned cookie; RemoveConnection unadvises it and clears that state
 * so ConnectTo can run again. Most callbacks pass their arguments to the stored events object when
 * one is set, then hand the COM arguments to Globals.ReleaseComObject. Two Excel events do more:
 * closing a workbook detaches matching sheet modules held in owner.Modules, and activating a
 * window attaches sheet modules whose custom document property matches. The two Project sinks
 * share ProjectApplicationEvents_BaseLogic and differ in the GUID they return and in the interface
 * they implement.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.MSO
{
	public partial class OBDELIXAddinModule : System.ComponentModel.Component,
		Extensibility.IDTExtensibility2,
		ICustomTaskPaneConsumer,
		IRibbonExtensibility,
		IFormRegionStartup,
		UCOMIConnectionPointContainer,
		UCOMIEnumConnectionPoints
	{
		#region IExcelApplicationEvents

		public partial class ExcelApplicationEvents_SinkHelper : IExcelApplicationEvents, IDisposable
		{
			/// <summary>
			/// Guarded by disposed, so the connection point is released at most once; it is not
			/// unadvised here, so RemoveConnection is what stops event delivery.
			/// GC.SuppressFinalize runs on every call.
			/// </summary>
			public void Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					if (m_oConnectionPoint != null)
						Globals.ReleaseComObject(m_oConnectionPoint);
				}
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Gives access to the module whose HostApplication and Modules the workbook-close and
			/// window-activate handlers read.
			/// </summary>
			internal OBDELIXAddinModule Owner
			{
				get { return this.owner; }
			}

			/// <summary>
			/// Subscribes this sink to app's connection point. A non-zero cookie means it is
			/// already connected, so a second call returns false before touching anything. Any
			/// exception, such as app not casting to UCOMIConnectionPointContainer, also yields
			/// false.
			/// </summary>
			internal bool ConnectTo(object app, object events)
			{
				lock (this)
				{
					if (m_Cookie != 0)
						return false;
					// The events object is stored before the connection is tried, so it stays set
					// even when connecting fails; an argument of any other type leaves the
					// previous value in place.
					if (events is OBDELIXExcelAppEvents)
						this.events = events as OBDELIXExcelAppEvents;
					try
					{
						// This GUID chooses which outgoing interface's connection point the
						// container is asked for.
						Guid eventsGuid = new Guid("00024413-0000-0000-C000-000000000046");

						UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer)app;
						oConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out m_oConnectionPoint);
						// If no connection point is returned, Advise is skipped and the cookie
						// stays 0, so the method returns false.
						if (m_oConnectionPoint != null)
							m_oConnectionPoint.Advise(this, out m_Cookie);
						oConnectionPointContainer = null;
					}
					catch
					{
						return false;
					}
					// True only when Advise handed back a positive cookie.
					return m_Cookie > 0;
				}
			}

			/// <summary>
			/// Unadvises with the stored cookie, then releases the connection point. Exceptions are
			/// swallowed, and the finally block always clears both fields, so a later ConnectTo can
			/// start over even after a failed Unadvise, and a later Dispose finds nothing left to
			/// release.
			/// </summary>
			internal void RemoveConnection()
			{
				lock (this)
				{
					try
					{
						if ((m_Cookie != 0) && (m_oConnectionPoint != null))
						{
							m_oConnectionPoint.Unadvise(m_Cookie);
							Globals.ReleaseComObject(m_oConnectionPoint);
						}
					}
					catch
					{
					}
					finally
					{
						m_Cookie = 0;
						m_oConnectionPoint = null;
					}
				}
			}

			/// <summary>
			/// Does not release workbook. NewWorkbook releases it after this returns, so internal
			/// callers keep ownership of their reference.
			/// </summary>
			internal void DoNewWorkbook(object workbook)
			{
				if (events != null)
					events.DoNewWorkbook(workbook);
			}

			void IExcelApplicationEvents.NewWorkbook(object workbook)
			{
				DoNewWorkbook(workbook);
				// The release comes after forwarding, so handlers may use workbook only while the
				// call lasts.
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.SheetSelectionChange(object sheet, object range)
			{
				if (events != null)
					events.DoSheetSelectionChange(sheet, range);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(range);
			}

			/// <summary>
			/// cancel is passed by reference, so a handler that sets it to true sends that value
			/// back to the host through this callback's ref parameter.
			/// </summary>
			void IExcelApplicationEvents.SheetBeforeDoubleClick(object sheet, object range, ref bool cancel)
			{
				if (events != null)
					events.DoSheetBeforeDoubleClick(sheet, range, ref cancel);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(range);
			}

			void IExcelApplicationEvents.SheetBeforeRightClick(object sheet, object range, ref bool cancel)
			{
				if (events != null)
					events.DoSheetBeforeRightClick(sheet, range, ref cancel);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(range);
			}

			void IExcelApplicationEvents.SheetActivate(object sheet)
			{
				if (events != null)
					events.DoSheetActivate(sheet);
				Globals.ReleaseComObject(sheet);
			}

			void IExcelApplicationEvents.SheetDeactivate(object sheet)
			{
				if (events != null)
					events.DoSheetDeactivate(sheet);
				Globals.ReleaseComObject(sheet);
			}

			void IExcelApplicationEvents.SheetCalculate(object sheet)
			{
				if (events != null)
					events.DoSheetCalculate(sheet);
				Globals.ReleaseComObject(sheet);
			}

			void IExcelApplicationEvents.SheetChange(object sheet, object range)
			{
				if (events != null)
					events.DoSheetChange(sheet, range);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(range);
			}

			/// <summary>
			/// Unlike DoNewWorkbook and DoWorkbookActivate, this method releases workbook itself,
			/// so WorkbookOpen must not release it again.
			/// </summary>
			internal void DoWorkbookOpen(object workbook)
			{
				if (events != null)
					events.DoWorkbookOpen(workbook);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookOpen(object workbook)
			{
				DoWorkbookOpen(workbook);
			}

			/// <summary>
			/// Leaves the release to its caller, as DoNewWorkbook does.
			/// </summary>
			internal void DoWorkbookActivate(object workbook)
			{
				if (events != null)
					events.DoWorkbookActivate(workbook);
			}

			void IExcelApplicationEvents.WorkbookActivate(object workbook)
			{
				DoWorkbookActivate(workbook);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookDeactivate(object workbook)
			{
				if (events != null)
					events.DoWorkbookDeactivate(workbook);
				Globals.ReleaseComObject(workbook);
			}

			/// <summary>
			/// Runs the handler first, and it may set cancel. A cancelled close releases the
			/// workbook and returns without touching sheet modules. Otherwise, while the host is
			/// visible, every connected sheet module whose Parent has the closing workbook's
			/// FullName has its controls cleared and is disconnected. Example: closing Book1.xlsx
			/// with connected modules whose parents are Book1.xlsx and Book2.xlsx detaches only the
			/// first. The workbook is released on both paths.
			/// </summary>
			internal void DoWorkbookBeforeClose(object workbook, ref bool cancel)
			{
				string wbFullName = null;
				string shFullName = null;
				OBDELIXExcelSheetModule sheetModule = null;
				object shwrkbook = null;

				if (events != null)
					events.DoWorkbookBeforeClose(workbook, ref cancel);
				if (cancel == true)
				{
					Globals.ReleaseComObject(workbook);
					return;
				}

				// An exception from any late-bound call is swallowed, which leaves any remaining
				// modules unvisited.
				try
				{
					// A sheet module is matched to the closing workbook by FullName. Every
					// matching module is detached on close.
					if ((workbook != null) && Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember(
						"Visible", BindingFlags.GetProperty, null, owner.HostApplication, null)))
					{
						// FullName is read by reflection-based late binding, with CurrentUICulture
						// passed as the culture argument.
						wbFullName = Convert.ToString(workbook.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, workbook, null,
							System.Globalization.CultureInfo.CurrentUICulture));
						foreach (OBDELIXAddinAdditionalModuleItem am in owner.Modules)
						{
							if (am.Module is OBDELIXExcelSheetModule)
							{
								sheetModule = am.Module as OBDELIXExcelSheetModule;
								if (sheetModule.IsConnected)
								{
									// The module's Parent is the object whose FullName is compared
									// with the closing workbook's FullName.
									shwrkbook = sheetModule.Parent;
									shFullName = Convert.ToString(shwrkbook.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, shwrkbook, 
										null, System.Globalization.CultureInfo.CurrentUICulture));
									if (Globals.CompareOBDELIXStrings(shFullName, wbFullName))
									{
										sheetModule.ClearControls();
										sheetModule.RemoveConnection();
										continue;
									}
								}
							}
						}
					}
				}
				catch
				{
				}
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookBeforeClose(object workbook, ref bool cancel)
			{
				// No release here, because DoWorkbookBeforeClose releases the workbook on both of
				// its paths.
				DoWorkbookBeforeClose(workbook, ref cancel);
			}

			void IExcelApplicationEvents.WorkbookBeforeSave(object workbook, bool saveAsUI, ref bool cancel)
			{
				if (events != null)
					events.DoWorkbookBeforeSave(workbook, saveAsUI, ref cancel);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookBeforePrint(object workbook, ref bool cancel)
			{
				if (events != null)
					events.DoWorkbookBeforePrint(workbook, ref cancel);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookNewSheet(object workbook, object sheet)
			{
				if (events != null)
					events.DoWorkbookNewSheet(workbook, sheet);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookAddinInstall(object workbook)
			{
				if (events != null)
					events.DoWorkbookAddinInstall(workbook);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WorkbookAddinUninstall(object workbook)
			{
				if (events != null)
					events.DoWorkbookAddinUninstall(workbook);
				Globals.ReleaseComObject(workbook);
			}

			void IExcelApplicationEvents.WindowResize(object workbook, object window)
			{
				if (events != null)
					events.DoWindowResize(workbook, window);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(window);
			}

			/// <summary>
			/// While the host is visible, attaches sheet modules to worksheets of the activated
			/// workbook, then forwards the event. For each sheet module the workbook's custom
			/// property named by that module's PropertyId is looked up until one is found; after
			/// that the found name and value are kept for the rest of the loop. A module is
			/// connected to the sheet named by its Worksheet when its PropertyId and PropertyValue
			/// match, unless it is already connected to a sheet in a workbook with the same
			/// FullName. Exceptions outside the inner catches propagate once the finally block has
			/// run.
			/// </summary>
			internal void DoWindowActivate(object workbook, object window)
			{
				object shcoll = null;
				object shunk = null;
				string wb_prop_val = string.Empty;
				object targetwb = owner.HostApplication;
				object shwrkbook = null;
				object sh = null;
				string wb_prop_id = string.Empty;
				string wb_prop_name = string.Empty;
				string sh_name = string.Empty;
				string shcoll_name = string.Empty;
				string wbFullName = string.Empty;
				// Example: the workbook has property Tag=X; module M1 has PropertyId Other, M2 has
				// Tag/X/Sheet1 and M3 has Tag/Y. M1's lookup fails and it is skipped; M2 finds
				// Tag=X and connects to Sheet1; M3 makes no lookup of its own, and Y differs from
				// X, so it is skipped.
				OBDELIXExcelSheetModule sm;
				OBDELIXExcelSheetModule isheetToActivate = null;

				try
				{
					// Nothing is attached while the host is not visible, but the events handler
					// below still runs.
					if (Convert.ToBoolean(owner.HostApplication.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null, owner.HostApplication, null)))
					{
						// The Worksheets collection is kept for the Item lookups in the loop and
						// is released in the finally block.
						shcoll = workbook.GetType().InvokeMember("Worksheets", BindingFlags.GetProperty, null, workbook, null);
						wbFullName = Convert.ToString(workbook.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, workbook, null,
							System.Globalization.CultureInfo.CurrentUICulture));
						try
						{
							// Any failure here leaves shunk null and sh_name empty, so no module
							// can be picked for activation.
							shunk = workbook.GetType().InvokeMember("ActiveSheet", BindingFlags.GetProperty, null, workbook, null);
						}
						catch
						{
						}
						if (shunk != null)
						{
							sh_name = Convert.ToString(shunk.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, shunk, null));
							Globals.ReleaseComObject(shunk);
						}
						foreach (OBDELIXAddinAdditionalModuleItem am in owner.Modules)
						{
							if (am.Module is OBDELIXExcelSheetModule)
							{
								sm = am.Module as OBDELIXExcelSheetModule;
								// The property is looked up only while no property has been found
								// yet; the first module whose PropertyId exists decides the id and
								// value used for all later modules.
								if (wb_prop_id == string.Empty)
								{
									IDocumentProperty prop = null;
									IDocumentProperties workbookCustomProperties = null;
									try
									{
										workbookCustomProperties = workbook.GetType().InvokeMember("CustomDocumentProperties", BindingFlags.GetProperty, null, workbook, null) as IDocumentProperties;
										// A property missing from the collection makes this lookup
										// throw, and the empty catch leaves wb_prop_id empty.
										prop = workbookCustomProperties[sm.PropertyId];
										wb_prop_id = prop.Name;
										// If this line throws, wb_prop_id has already been set on
										// the line above while wb_prop_val stays empty.
										wb_prop_val = prop.Value.ToString();
									}
									catch
									{
									}
									finally
									{
										if (prop != null)
											Globals.ReleaseComObject(prop);
										if (workbookCustomProperties != null)
											Globals.ReleaseComObject(workbookCustomProperties);
									}
									// A workbook without this module's property skips the module;
									// the next module tries its own PropertyId.
									if (wb_prop_id == string.Empty)
										continue;
								}
								sh = null;
								if (Globals.CompareOBDELIXStrings(wb_prop_id, sm.PropertyId) && Globals.CompareOBDELIXStrings(wb_prop_val, sm.PropertyValue))
								{
									try
									{
										// A worksheet named sm.Worksheet that does not exist makes
										// Item throw, which leaves sh null and skips the module.
										sh = shcoll.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, shcoll, new object[] { sm.Worksheet });
									}
									catch
									{
									}
									if (sh != null)
									{
										// A module already bound to a sheet in a workbook with
										// this FullName is left as it is; one bound elsewhere goes
										// on to ConnectTo.
										if (sm.IsConnected)
										{
											shwrkbook = sm.WorksheetObj;
											// WorksheetObj's Parent gives the workbook whose
											// FullName is compared.
											shwrkbook = shwrkbook.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, shwrkbook, null);
											wb_prop_name = Convert.ToString(shwrkbook.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, shwrkbook, null,
												System.Globalization.CultureInfo.CurrentUICulture));
											if (Globals.CompareOBDELIXStrings(wb_prop_name, wbFullName))
												continue;
										}
										// Only a successful connect whose sheet name equals the
										// active sheet's name becomes the activation target; if
										// several qualify, the last one wins.
										if (sm.ConnectTo(sh))
											if (Globals.CompareOBDELIXStrings(sm.Worksheet, sh_name))
												isheetToActivate = sm;
									}
								}
							}
						}
					}
					// Forwarded after the modules have been attached, so the handler sees the new
					// connections.
					if (events != null)
						events.DoWindowActivate(workbook, window);
				}
				finally
				{
					if (shcoll != null)
						Globals.ReleaseComObject(shcoll);
					// Runs in finally, so the chosen module is activated even when the events
					// handler throws, and after the Worksheets collection has been released.
					if (isheetToActivate != null)
						isheetToActivate.DoSheetActivate();
				}
			}

			void IExcelApplicationEvents.WindowActivate(object workbook, object window)
			{
				// DoWindowActivate does not release its arguments, so both are released here once
				// it returns.
				DoWindowActivate(workbook, window);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(window);
			}

			void IExcelApplicationEvents.WindowDeactivate(object workbook, object window)
			{
				if (events != null)
					events.DoWindowDeactivate(workbook, window);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(window);
			}

			void IExcelApplicationEvents.SheetFollowHyperlink(object sheet, object hyperlink)
			{
				if (events != null)
					events.DoSheetFollowHyperlink(sheet, hyperlink);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(hyperlink);
			}

			void IExcelApplicationEvents.SheetPivotTableUpdate(object sheet, object target)
			{
				if (events != null)
					events.DoSheetPivotTableUpdate(sheet, target);
				Globals.ReleaseComObject(sheet);
				Globals.ReleaseComObject(target);
			}

			void IExcelApplicationEvents.WorkbookPivotTableCloseConnection(object workbook, object target)
			{
				if (events != null)
					events.DoWorkbookPivotTableCloseConnection(workbook, target);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(target);
			}

			void IExcelApplicationEvents.WorkbookPivotTableOpenConnection(object workbook, object target)
			{
				if (events != null)
					events.DoWorkbookPivotTableOpenConnection(workbook, target);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(target);
			}

			/// <summary>
			/// syncEventType is an enum value, so only the workbook needs releasing.
			/// </summary>
			void IExcelApplicationEvents.WorkbookSync(object workbook, OBDELIXSyncEventType syncEventType)
			{
				if (events != null)
					events.DoWorkbookSync(workbook, syncEventType);
				Globals.ReleaseComObject(workbook);
			}

			/// <summary>
			/// url and isRefresh are plain values and cancel flows back by reference; only workbook
			/// and map are COM objects released here.
			/// </summary>
			void IExcelApplicationEvents.WorkbookBeforeXmlImport(object workbook, object map, string url, bool isRefresh, ref bool cancel)
			{
				if (events != null)
					events.DoWorkbookBeforeXmlImport(workbook, map, url, isRefresh, ref cancel);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(map);
			}

			void IExcelApplicationEvents.WorkbookAfterXmlImport(object workbook, object map, bool isRefresh, ADXxlXmlImportResult result)
			{
				if (events != null)
					events.DoWorkbookAfterXmlImport(workbook, map, isRefresh, result);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(map);
			}

			void IExcelApplicationEvents.WorkbookBeforeXmlExport(object workbook, object map, string url, ref bool cancel)
			{
				if (events != null)
					events.DoWorkbookBeforeXmlExport(workbook, map, url, ref cancel);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(map);
			}

			void IExcelApplicationEvents.WorkbookAfterXmlExport(object workbook, object map, string url, ADXxlXmlExportResult result)
			{
				if (events != null)
					events.DoWorkbookAfterXmlExport(workbook, map, url, result);
				Globals.ReleaseComObject(workbook);
				Globals.ReleaseComObject(map);
			}

			void IExcelApplicationEvents.WorkbookRowsetComplete(object workbook, string description, string sheet, bool success)
			{
				if (events != null)
					events.DoWorkbookRowsetComplete(workbook, description, sheet, success);
				Globals.ReleaseComObject(workbook);
			}

			/// <summary>
			/// This event carries no COM arguments, so nothing is released.
			/// </summary>
			void IExcelApplicationEvents.AfterCalculate()
			{
				if (events != null)
					events.DoAfterCalculate();
			}
		}

		#endregion

		#region IProject(2)ApplicationEvents

		/// <summary>
		/// Holds the connection state shared by both Project sinks. Subclasses supply the
		/// connection point GUID through GetGUID and implement one event interface.
		/// ClassInterfaceType.None means COM is shown no generated class interface, only the
		/// interfaces the class implements.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		public abstract class ProjectApplicationEvents_BaseLogic : IDisposable
		{
			private UCOMIConnectionPoint m_oConnectionPoint = null;
			/// <summary>
			/// 0 means not advised; ConnectTo refuses to run while the cookie is non-zero, and
			/// RemoveConnection resets it.
			/// </summary>
			private int m_Cookie;
			private bool disposed = false;
			/// <summary>
			/// Protected so subclasses can read it; it is set only by the constructor.
			/// </summary>
			protected OBDELIXAddinModule owner = null;
			/// <summary>
			/// Set by ConnectTo only when it is given an OBDELIXProjectAppEvents; each callback
			/// skips forwarding while it is null.
			/// </summary>
			protected OBDELIXProjectAppEvents events = null;

			public ProjectApplicationEvents_BaseLogic(OBDELIXAddinModule owner)
			{
				m_oConnectionPoint = null;
				m_Cookie = 0;
				this.owner = owner;
			}

			/// <summary>
			/// The finalizer releases the connection point through Dispose but does not unadvise
			/// it.
			/// </summary>
			~ProjectApplicationEvents_BaseLogic()
			{
				Dispose();
			}

			public void Dispose()
			{
				if (!disposed)
				{
					disposed = true;
					if (m_oConnectionPoint != null)
						Globals.ReleaseComObject(m_oConnectionPoint);
				}
				GC.SuppressFinalize(this);
			}

			internal OBDELIXAddinModule Owner
			{
				get { return this.owner; }
			}

			/// <summary>
			/// Called by each ConnectTo inside its try block, so a string Guid cannot parse makes
			/// ConnectTo return false rather than throw.
			/// </summary>
			protected abstract string GetGUID();

			/// <summary>
			/// Works like the Excel sink's ConnectTo, except that the GUID comes from GetGUID and
			/// the events object must be an OBDELIXProjectAppEvents.
			/// </summary>
			internal bool ConnectTo(object app, object events)
			{
				lock (this)
				{
					if (m_Cookie != 0)
						return false;
					if (events is OBDELIXProjectAppEvents)
						this.events = events as OBDELIXProjectAppEvents;
					try
					{
						Guid eventsGuid = new Guid(GetGUID());

						UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer)app;
						oConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out m_oConnectionPoint);
						if (m_oConnectionPoint != null)
							m_oConnectionPoint.Advise(this, out m_Cookie);
						oConnectionPointContainer = null;
					}
					catch
					{
						return false;
					}
					return m_Cookie > 0;
				}
			}

			/// <summary>
			/// Works like the Excel sink's RemoveConnection: failures are swallowed and the cookie
			/// and pointer are always cleared.
			/// </summary>
			internal void RemoveConnection()
			{
				lock (this)
				{
					try
					{
						if ((m_Cookie != 0) && (m_oConnectionPoint != null))
						{
							m_oConnectionPoint.Unadvise(m_Cookie);
							Globals.ReleaseComObject(m_oConnectionPoint);
						}
					}
					catch
					{
					}
					finally
					{
						m_Cookie = 0;
						m_oConnectionPoint = null;
					}
				}
			}
		}

		[ClassInterface(ClassInterfaceType.None)]
		public class ProjectApplicationEvents_SinkHelper : ProjectApplicationEvents_BaseLogic, IProjectApplicationEvents
		{
			public ProjectApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
				: base(owner)
			{
			}

			/// <summary>
			/// The derived finalizer and the base finalizer both call Dispose; the second call
			/// finds disposed already set and only repeats GC.SuppressFinalize.
			/// </summary>
			~ProjectApplicationEvents_SinkHelper()
			{
				Dispose();
			}

			protected override string GetGUID()
			{
				// The interface id that ConnectTo asks the Project application's container for.
				return "7B7597D0-0C9F-11D0-8C43-00A0C904DCD4";
			}

			void IProjectApplicationEvents.NewProject(object project)
			{
				if (events != null)
					events.DoNewProject(project);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectBeforeTaskDelete(object task, ref bool cancel)
			{
				// A handler can set cancel to true to send that value back to the host; the task
				// is released afterwards.
				if (events != null)
					events.DoProjectBeforeTaskDelete(task, ref cancel);
				Globals.ReleaseComObject(task);
			}

			void IProjectApplicationEvents.ProjectBeforeResourceDelete(object resource, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceDelete(resource, ref cancel);
				Globals.ReleaseComObject(resource);
			}

			void IProjectApplicationEvents.ProjectBeforeAssignmentDelete(object assignment, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentDelete(assignment, ref cancel);
				Globals.ReleaseComObject(assignment);
			}

			/// <summary>
			/// Only the task is released; pjField and newVal are passed through as they are.
			/// </summary>
			void IProjectApplicationEvents.ProjectBeforeTaskChange(object task, OBDELIXField pjField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeTaskChange(task, pjField, newVal, ref cancel);
				Globals.ReleaseComObject(task);
			}

			void IProjectApplicationEvents.ProjectBeforeResourceChange(object resource, OBDELIXField pjField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceChange(resource, pjField, newVal, ref cancel);
				Globals.ReleaseComObject(resource);
			}

			void IProjectApplicationEvents.ProjectBeforeAssignmentChange(object assignment, OBDELIXAssignmentField pjAssignmentField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentChange(assignment, pjAssignmentField, newVal, ref cancel);
				Globals.ReleaseComObject(assignment);
			}

			/// <summary>
			/// The same before-new pattern is used for tasks, resources and assignments, and each
			/// receives the project rather than the new item.
			/// </summary>
			void IProjectApplicationEvents.ProjectBeforeTaskNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeTaskNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectBeforeResourceNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectBeforeAssignmentNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectBeforeClose(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeClose(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectBeforePrint(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforePrint(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			/// <summary>
			/// saveAsUi is passed through unchanged; only the project is released.
			/// </summary>
			void IProjectApplicationEvents.ProjectBeforeSave(object project, bool saveAsUi, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeSave(project, saveAsUi, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents.ProjectCalculate(object project)
			{
				if (events != null)
					events.DoProjectCalculate(project);
				Globals.ReleaseComObject(project);
			}
		}

		[ClassInterface(ClassInterfaceType.None)]
		public partial class ProjectApplicationEvents2_SinkHelper : ProjectApplicationEvents_BaseLogic, IProjectApplicationEvents2
		{
			/// <summary>
			/// The owner is stored by the base constructor; the connection starts empty, with a
			/// cookie of 0.
			/// </summary>
			public ProjectApplicationEvents2_SinkHelper(OBDELIXAddinModule owner)
				: base(owner)
			{
			}

			~ProjectApplicationEvents2_SinkHelper()
			{
				Dispose();
			}

			protected override string GetGUID()
			{
				// A different interface id from ProjectApplicationEvents_SinkHelper, so each sink
				// type binds to its own connection point.
				return "5066D7C4-1ED7-48C4-ACE7-299E109D368C";
			}

			#region IProjectApplicationEvents

			/// <summary>
			/// These callbacks repeat the base interface's events and forward to the same Do
			/// methods, so a handler cannot tell which sink raised them.
			/// </summary>
			void IProjectApplicationEvents2.NewProject(object project)
			{
				if (events != null)
					events.DoNewProject(project);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforeTaskDelete(object task, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeTaskDelete(task, ref cancel);
				Globals.ReleaseComObject(task);
			}

			void IProjectApplicationEvents2.ProjectBeforeResourceDelete(object resource, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceDelete(resource, ref cancel);
				Globals.ReleaseComObject(resource);
			}

			void IProjectApplicationEvents2.ProjectBeforeAssignmentDelete(object assignment, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentDelete(assignment, ref cancel);
				Globals.ReleaseComObject(assignment);
			}

			void IProjectApplicationEvents2.ProjectBeforeTaskChange(object task, OBDELIXField pjField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeTaskChange(task, pjField, newVal, ref cancel);
				Globals.ReleaseComObject(task);
			}

			void IProjectApplicationEvents2.ProjectBeforeResourceChange(object resource, OBDELIXField pjField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceChange(resource, pjField, newVal, ref cancel);
				Globals.ReleaseComObject(resource);
			}

			void IProjectApplicationEvents2.ProjectBeforeAssignmentChange(object assignment, OBDELIXAssignmentField pjAssignmentField, object newVal, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentChange(assignment, pjAssignmentField, newVal, ref cancel);
				Globals.ReleaseComObject(assignment);
			}

			void IProjectApplicationEvents2.ProjectBeforeTaskNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeTaskNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforeResourceNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeResourceNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforeAssignmentNew(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeAssignmentNew(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforeClose(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeClose(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforePrint(object project, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforePrint(project, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectBeforeSave(object project, bool saveAsUi, ref bool cancel)
			{
				if (events != null)
					events.DoProjectBeforeSave(project, saveAsUi, ref cancel);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectCalculate(object project)
			{
				if (events != null)
					events.DoProjectCalculate(project);
				Globals.ReleaseComObject(project);
			}

			#endregion

			#region IProjectApplicationEvents2

			/// <summary>
			/// goalArea is a plain integer; only the window is released.
			/// </summary>
			void IProjectApplicationEvents2.WindowGoalAreaChange(object window, int goalArea)
			{
				if (events != null)
					events.DoWindowGoalAreaChange(window, goalArea);
				Globals.ReleaseComObject(window);
			}

			/// <summary>
			/// All three arguments are treated as COM objects and released after forwarding.
			/// </summary>
			void IProjectApplicationEvents2.WindowSelectionChange(object window, object selection, object selType)
			{
				if (events != null)
					events.DoWindowSelectionChange(window, selection, selType);
				Globals.ReleaseComObject(window);
				Globals.ReleaseComObject(selection);
				Globals.ReleaseComObject(selType);
			}

			/// <summary>
			/// projectHasViewWindow is a plain flag; the window, both views and info are released.
			/// </summary>
			void IProjectApplicationEvents2.WindowBeforeViewChange(object window, object prevView, object newView, bool projectHasViewWindow, object info)
			{
				if (events != null)
					events.DoWindowBeforeViewChange(window, prevView, newView, projectHasViewWindow, info);
				Globals.ReleaseComObject(window);
				Globals.ReleaseComObject(prevView);
				Globals.ReleaseComObject(newView);
				Globals.ReleaseComObject(info);
			}

			/// <summary>
			/// The same as the before-change event, except that success replaces info, so three
			/// objects are released.
			/// </summary>
			void IProjectApplicationEvents2.WindowViewChange(object window, object prevView, object newView, bool success)
			{
				if (events != null)
					events.DoWindowViewChange(window, prevView, newView, success);
				Globals.ReleaseComObject(window);
				Globals.ReleaseComObject(prevView);
				Globals.ReleaseComObject(newView);
			}

			void IProjectApplicationEvents2.WindowActivate(object activatedWindow)
			{
				if (events != null)
					events.DoWindowActivate(activatedWindow);
				Globals.ReleaseComObject(activatedWindow);
			}

			void IProjectApplicationEvents2.WindowDeactivate(object deactivatedWindow)
			{
				if (events != null)
					events.DoWindowDeactivate(deactivatedWindow);
				Globals.ReleaseComObject(deactivatedWindow);
			}

			void IProjectApplicationEvents2.WindowSidepaneDisplayChange(object window, bool close)
			{
				if (events != null)
					events.DoWindowSidepaneDisplayChange(window, close);
				Globals.ReleaseComObject(window);
			}

			void IProjectApplicationEvents2.WindowSidepaneTaskChange(object window, int id, bool isGoalArea)
			{
				if (events != null)
					events.DoWindowSidepaneTaskChange(window, id, isGoalArea);
				Globals.ReleaseComObject(window);
			}

			/// <summary>
			/// Carries only a flag, so nothing is released.
			/// </summary>
			void IProjectApplicationEvents2.WorkpaneDisplayChange(bool displayState)
			{
				if (events != null)
					events.DoWorkpaneDisplayChange(displayState);
			}

			/// <summary>
			/// targetPage is passed by reference, so a handler can replace the page string that
			/// goes back to the host.
			/// </summary>
			void IProjectApplicationEvents2.LoadWebPage(object window, ref string targetPage)
			{
				if (events != null)
					events.DoLoadWebPage(window, ref targetPage);
				Globals.ReleaseComObject(window);
			}

			/// <summary>
			/// No arguments, so there is nothing to release.
			/// </summary>
			void IProjectApplicationEvents2.ProjectAfterSave()
			{
				if (events != null)
					events.DoProjectAfterSave();
			}

			/// <summary>
			/// id is a plain integer; only the project is released, as in ProjectResourceNew.
			/// </summary>
			void IProjectApplicationEvents2.ProjectTaskNew(object project, int id)
			{
				if (events != null)
					events.DoProjectTaskNew(project, id);
				Globals.ReleaseComObject(project);
			}

			void IProjectApplicationEvents2.ProjectResourceNew(object project, int id)
			{
				if (events != null)
					events.DoProjectResourceNew(project, id);
				Globals.ReleaseComObject(project);
			}

			#endregion
		}

		#endregion
	}
}
