using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	/// <summary>
	/// Exposes application-level events for MS Project.
	/// </summary>
	[ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	[DesignTimeVisible(true), ToolboxBitmap(typeof(ObroVik.MSO.OBDELIXProjectAppEvents), "Project.bmp")]
	public class OBDELIXProjectAppEvents : ObroVik.MSO.OBDELIXBaseAppEvents
	{
		/// <summary>
		/// Occurs when a new project is created, including the default project created each time Microsoft Office Project 2003 starts,
		/// and is analogous to the Open event for existing projects. The NewProject event occurs before the new project's Activate event.
		/// </summary>
		[Category("Application"), Description("Occurs when a new project is created, including the default project created each time Microsoft Office Project 2003 starts, " +
			 "and is analogous to the Open event for existing projects. The NewProject event occurs before the new project's Activate event.")]
		public event ObroVik.MSO.OBDELIXHostActiveObject_EventHandler NewProject;

		/// <summary>
		/// Occurs before a task is deleted.
		/// </summary>
		[Category("Application"), Description("Occurs before a task is deleted.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeTaskDelete;

		/// <summary>
		/// Occurs before a resource is deleted.	
		/// </summary>
		[Category("Application"), Description("Occurs before a resource is deleted.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeResourceDelete;

		/// <summary>
		/// Occurs before an assignment is removed or replaced.
		/// </summary>
		[Category("Application"), Description("Occurs before an assignment is removed or replaced.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeAssignmentDelete;


		/// <summary>
		/// Occurs before the user changes the value of a task field.
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of a task field.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeChange_EventHandler ProjectBeforeTaskChange;

		/// <summary>
		/// Occurs before the user changes the value of a resource field.
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of a resource field.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeChange_EventHandler ProjectBeforeResourceChange;

		/// <summary>
		/// Occurs before the user changes the value of an assignment field. 
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of an assignment field.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeAssignmentChange_EventHandler ProjectBeforeAssignmentChange;

		
		/// <summary>
		/// Occurs before one or more tasks are created.
		/// </summary>
		[Category("Application"), Description("Occurs before one or more tasks are created.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeTaskNew;

		/// <summary>
		/// Occurs before one or more resources are created. 
		/// </summary>
		[Category("Application"), Description("Occurs before one or more resources are created.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeResourceNew;

		/// <summary>
		/// Occurs before one or more assignments are created.
		/// </summary>
		[Category("Application"), Description("Occurs before one or more assignments are created.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeAssignmentNew;


		/// <summary>
		/// Occurs before a project is closed.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is closed.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforeClose;

		/// <summary>
		/// Occurs before a project is printed.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is printed.")]
		public event ObroVik.MSO.OBDELIXHostBeforeAction_EventHandler ProjectBeforePrint;

		/// <summary>
		/// Occurs before a project is saved.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is saved.")]
		public event ObroVik.MSO.OBDELIXHostBeforeSave_EventHandler ProjectBeforeSave;


		/// <summary>
		/// Occurs after a project is calculated.
		/// </summary>
		[Category("Application"), Description("Occurs after a project is calculated.")]
		public event ObroVik.MSO.OBDELIXHostActiveObject_EventHandler ProjectCalculate;


		/// <summary>
		/// Occurs after a user clicks a different goal area in the Project Guide. 
		/// </summary>
		[Category("Application"), Description("Occurs after a user clicks a different goal area in the Project Guide.")]
		public event ObroVik.MSO.OBDELIXProjectWindowGoalAreaChange_EventHandler WindowGoalAreaChange;

		/// <summary>
		/// Occurs when the selection handle is changed within a window in Project.
		/// </summary>
		[Category("Application"), Description("Occurs when the selection handle is changed within a window in Project.")]
		public event ObroVik.MSO.OBDELIXProjectWindowSelectionChange_EventHandler WindowSelectionChange;

		/// <summary>
		/// Occurs when the top pane view is changed within a window in Project.
		/// </summary>
		[Category("Application"), Description("Occurs when the top pane view is changed within a window in Project.")]
		public event ObroVik.MSO.OBDELIXProjectWindowBeforeViewChange_EventHandler WindowBeforeViewChange;

		/// <summary>
		/// Occurs after the top pane view is changed within a project window. The WindowViewChange event returns a success argument that tells whether the view change action was successful.
		/// </summary>
		[Category("Application"), Description("Occurs after the top pane view is changed within a project window. The WindowViewChange event returns a success argument that tells whether the view change action was successful.")]
		public event ObroVik.MSO.OBDELIXProjectWindowViewChange_EventHandler WindowViewChange;

		/// <summary>
		/// Occurs when any window within Project is activated. The WindowActivate event does not occur when the application window is activated.
		/// </summary>
		[Category("Application"), Description("Occurs when any window within Project is activated. The WindowActivate event does not occur when the application window is activated.")]
		public event ObroVik.MSO.OBDELIXHostActiveObject_EventHandler WindowActivate;

		/// <summary>
		/// Occurs when any window within Project is deactivated. The WindowDeactivate event does not occur when the application window is deactivated.
		/// </summary>
		[Category("Application"), Description("Occurs when any window within Project is deactivated. The WindowDeactivate event does not occur when the application window is deactivated.")]
		public event ObroVik.MSO.OBDELIXHostActiveObject_EventHandler WindowDeactivate;


		/// <summary>
		/// Occurs when the user clicks the Show/Hide Project Guide button on the Project Guide toolbar to show or hide the Project Guide.
		/// </summary>
		[Category("Application"), Description("Occurs when the user clicks the Show/Hide Project Guide button on the Project Guide toolbar to show or hide the Project Guide.")]
		public event ObroVik.MSO.OBDELIXProjectWindowSidepaneDisplayChange_EventHandler WindowSidepaneDisplayChange;

		/// <summary>
		/// Occurs when a user selects different items in the Next Steps and Related Activities menu in the Project Guide.
		/// </summary>
		[Category("Application"), Description("Occurs when a user selects different items in the Next Steps and Related Activities menu in the Project Guide.")]
		public event ObroVik.MSO.OBDELIXProjectWindowSidepaneTaskChange_EventHandler WindowSidepaneTaskChange;

		/// <summary>
		/// Occurs when the Project Guide is hidden or shown.
		/// </summary>
		[Category("Application"), Description("Occurs when the Project Guide is hidden or shown.")]
		public event ObroVik.MSO.OBDELIXProjectWorkpaneDisplayChange_EventHandler WorkpaneDisplayChange;


		/// <summary>
		/// Occurs after the LoadWebBrowserControl method is called. The method loads the Web browser control inside Project, and then the event is fired.
		/// </summary>
		[Category("Application"), Description("Occurs after the LoadWebBrowserControl method is called. The method loads the Web browser control inside Project, and then the event is fired.")]
		public event ObroVik.MSO.OBDELIXProjectLoadWebPage_EventHandler LoadWebPage;


		/// <summary>
		/// Occurs after a project has been saved.
		/// </summary>
		[Category("Application"), Description("Occurs after a project has been saved.")]
		public event System.EventHandler ProjectAfterSave;


		/// <summary>
		/// Occurs when a new task is created.
		/// </summary>
		[Category("Application"), Description("Occurs when a new task is created.")]
		public event ObroVik.MSO.OBDELIXProjectNew_EventHandler ProjectTaskNew;

		/// <summary>
		/// Occurs when a new resource is created.
		/// </summary>
		[Category("Application"), Description("Occurs when a new resource is created.")]
		public event ObroVik.MSO.OBDELIXProjectNew_EventHandler ProjectResourceNew;

		/// <summary>
		/// Occurs when a new assignment is created.
		/// </summary>
		[Category("Application"), Description("Occurs when a new assignment is created.")]
		public event ObroVik.MSO.OBDELIXProjectNew_EventHandler ProjectAssignmentNew;


		/// <summary>
		/// Occurs before a baseline is saved. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a baseline is saved. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeSaveBaseline_EventHandler ProjectBeforeSaveBaseline;

		/// <summary>
		/// Occurs before a baseline is cleared. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a baseline is cleared. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeClearBaseline_EventHandler ProjectBeforeClearBaseline;

		/// <summary>
		/// Occurs before a project is closed. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is closed. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeClose2;

		/// <summary>
		/// Occurs before a project is printed. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is printed. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforePrint2;

		/// <summary>
		/// Occurs before a project is saved. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a project is saved. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeSave2_EventHandler ProjectBeforeSave2;

		/// <summary>
		/// Occurs before a task is deleted. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a task is deleted. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeTaskDelete2;

		/// <summary>
		/// Occurs before a resource is deleted. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before a resource is deleted. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeResourceDelete2;

		/// <summary>
		/// Occurs before an assignment is removed or replaced. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before an assignment is removed or replaced. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeAssignmentDelete2;


		/// <summary>
		/// Occurs before the user changes the value of a task field. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of a task field. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeTaskChange2_EventHandler ProjectBeforeTaskChange2;

		/// <summary>
		/// Occurs before the user changes the value of a resource field. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of a resource field. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeResourceChange2_EventHandler ProjectBeforeResourceChange2;

		/// <summary>
		/// Occurs before the user changes the value of an assignment field. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before the user changes the value of an assignment field. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeAssignmentChange2_EventHandler ProjectBeforeAssignmentChange2;


		/// <summary>
		/// Occurs before one or more tasks are created. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before one or more tasks are created. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeTaskNew2;

		/// <summary>
		/// Occurs before one or more resources are created. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before one or more resources are created. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeResourceNew2;

		/// <summary>
		/// Occurs before one or more assignments are created. Uses the EventInfo object parameter.
		/// </summary>
		[Category("Application"), Description("Occurs before one or more assignments are created. Uses the EventInfo object parameter.")]
		public event ObroVik.MSO.OBDELIXProjectInfo_EventHandler ProjectBeforeAssignmentNew2;


		/// <summary>
		/// Occurs before Project exits.
		/// </summary>
		[Category("Application"), Description("Occurs before Project exits.")]
		public event ObroVik.MSO.OBDELIXProjectBeforeClose_EventHandler ApplicationBeforeClose;


		/// <summary>
		/// Holds subcomponents owned by this component. It stays null until InitializeComponent
		/// runs.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required constructor for IContainer support
		/// </summary>
		/// <param name="container">IContainer supporting component</param>
		public OBDELIXProjectAppEvents(System.ComponentModel.IContainer container)
		{
     		// The component is registered with the designer's container before initialization, so
     		// the container's lifetime management covers this instance.
     		container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public OBDELIXProjectAppEvents()
		{
			// Used when the component is created without a container; no container registration
			// happens.
			InitializeComponent();
		}
		
		/// <summary>
		/// Creates the private component container. Nothing is added to it here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		/// <summary>
		/// Gets the host application's class name.
		/// </summary>
		[Browsable(false)]
		public override string ClassName
		{
			// Reports a fixed name for the host event source rather than anything read from the
			// host at run time.
			get
			{
				return "Microsoft Project Events";
			}
		}

		internal void DoNewProject(System.Object project)
		{
			// Raising an event with no subscribers would throw a NullReferenceException. This
			// check also means the host event is ignored when nothing is attached.
			if (this.NewProject != null)
			{
				try
				{
					this.NewProject(this, project);
				}
				catch (Exception ex)
				{
					// A handler's exception never propagates into the host's event call. It is
					// wrapped and reported centrally, which also stops the remaining handlers on
					// this event.
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskDelete(System.Object task, ref System.Boolean cancel)
		{
			// With no subscribers nothing is allocated and cancel is left untouched, so the host
			// goes ahead with the deletion unless it was already cancelled.
			if (this.ProjectBeforeTaskDelete != null)
			{
				try
				{
					// The args start with the host's current cancel value, not false. A handler
					// therefore sees whether the action is already cancelled, and a handler that
					// leaves Cancel alone keeps that state. Every handler on the multicast
					// delegate shares this one args instance, so a later handler can undo an
					// earlier handler's cancel.
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(task, cancel);
					this.ProjectBeforeTaskDelete(this, args);
					// The handlers' verdict is copied back to the host only after every subscriber
					// has run. If any handler throws, control jumps to the catch block and this
					// line is skipped, so the host keeps the cancel value it passed in. Handlers
					// after the one that threw are not called.
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceDelete(System.Object resource, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeResourceDelete != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(resource, cancel);
					this.ProjectBeforeResourceDelete(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentDelete(System.Object assignment, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeAssignmentDelete != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(assignment, cancel);
					this.ProjectBeforeAssignmentDelete(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskChange(System.Object task, ObroVik.MSO.OBDELIXField pjField, System.Object newVal, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeTaskChange != null)
			{
				try
				{
					// The proposed value newVal goes to handlers unchanged and is not read back.
					// Handlers can only veto the change through Cancel.
					ObroVik.MSO.OBDELIXProjectBeforeChangeEventArgs args = new ObroVik.MSO.OBDELIXProjectBeforeChangeEventArgs(task, pjField, newVal, cancel);
					this.ProjectBeforeTaskChange(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceChange(System.Object resource, ObroVik.MSO.OBDELIXField pjField, System.Object newVal, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeResourceChange != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXProjectBeforeChangeEventArgs args = new ObroVik.MSO.OBDELIXProjectBeforeChangeEventArgs(resource, pjField, newVal, cancel);
					this.ProjectBeforeResourceChange(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentChange(System.Object assignment, ObroVik.MSO.OBDELIXAssignmentField pjAssignmentField, System.Object newVal, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeAssignmentChange != null)
			{
				try
				{
					// Assignment changes use a separate args type because the field is an
					// OBDELIXAssignmentField rather than an OBDELIXField. The cancel handling matches the
					// task and resource variants.
					ObroVik.MSO.OBDELIXProjectBeforeAssignmentChangeEventArgs args = new ObroVik.MSO.OBDELIXProjectBeforeAssignmentChangeEventArgs(assignment, pjAssignmentField, newVal, cancel);
					this.ProjectBeforeAssignmentChange(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskNew(System.Object project, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeTaskNew != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(project, cancel);
					this.ProjectBeforeTaskNew(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceNew(System.Object project, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeResourceNew != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(project, cancel);
					this.ProjectBeforeResourceNew(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentNew(System.Object project, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeAssignmentNew != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(project, cancel);
					this.ProjectBeforeAssignmentNew(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeClose(System.Object project, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeClose != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(project, cancel);
					this.ProjectBeforeClose(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforePrint(System.Object project, ref System.Boolean cancel)
		{
			if (this.ProjectBeforePrint != null)
			{
				try
				{
					ObroVik.MSO.OBDELIXHostBeforeActionEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeActionEventArgs(project, cancel);
					this.ProjectBeforePrint(this, args);
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeSave(System.Object project, System.Boolean saveAsUi, ref System.Boolean cancel)
		{
			if (this.ProjectBeforeSave != null)
			{
				try
				{
					// saveAsUi is read-only for handlers. Only Cancel is copied back, so a handler
					// cannot change which save path the host takes.
					ObroVik.MSO.OBDELIXHostBeforeSaveEventArgs args = new ObroVik.MSO.OBDELIXHostBeforeSaveEventArgs(project, saveAsUi, cancel);
					this.ProjectBeforeSave(this, args);
					// Same rule as the other before-events: cancel is updated only when every
					// handler finishes without throwing.
					cancel = args.Cancel;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectCalculate(System.Object project)
		{
			if (this.ProjectCalculate != null)
			{
				try
				{
					// Calculation notifications pass only the project object, with nothing to
					// return to the host.
					this.ProjectCalculate(this, project);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowGoalAreaChange(System.Object window, System.Int32 goalArea)
		{
			if (this.WindowGoalAreaChange != null)
			{
				try
				{
					// goalArea is passed through as a raw Int32 and is not mapped to any
					// enumeration here.
					this.WindowGoalAreaChange(this, window, goalArea);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowSelectionChange(System.Object window, System.Object selection, System.Object selType)
		{
			if (this.WindowSelectionChange != null)
			{
				try
				{
					// selType is forwarded untyped, so subscribers have to interpret it
					// themselves.
					this.WindowSelectionChange(this, window, selection, selType);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowBeforeViewChange(System.Object window, System.Object prevView, System.Object newView, System.Boolean projectHasViewWindow, System.Object Info)
		{
			if (this.WindowBeforeViewChange != null)
			{
				try
				{
					// The Info object lets handlers respond to the pending view change. This
					// method does not inspect it.
					this.WindowBeforeViewChange(this, window, prevView, newView, projectHasViewWindow, Info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowViewChange(System.Object window, System.Object prevView, System.Object newView, System.Boolean success)
		{
			if (this.WindowViewChange != null)
			{
				try
				{
					// success reports whether the view change already completed. This event is
					// after the fact and offers no way to cancel.
					this.WindowViewChange(this, window, prevView, newView, success);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowActivate(System.Object activatedWindow)
		{
			if (this.WindowActivate != null)
			{
				try
				{
					// The host does not raise this event for the application window itself, so
					// handlers only ever see inner windows.
					this.WindowActivate(this, activatedWindow);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowDeactivate(System.Object deactivatedWindow)
		{
			if (this.WindowDeactivate != null)
			{
				try
				{
					this.WindowDeactivate(this, deactivatedWindow);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowSidepaneDisplayChange(System.Object window, System.Boolean close)
		{
			if (this.WindowSidepaneDisplayChange != null)
			{
				try
				{
					// close is forwarded as the host reported it. This component adds no meaning
					// to it.
					this.WindowSidepaneDisplayChange(this, window, close);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWindowSidepaneTaskChange(System.Object window, System.Int32 id, System.Boolean isGoalArea)
		{
			if (this.WindowSidepaneTaskChange != null)
			{
				try
				{
					// isGoalArea tells handlers whether id refers to a goal area or to another
					// item.
					this.WindowSidepaneTaskChange(this, window, id, isGoalArea);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoWorkpaneDisplayChange(System.Boolean displayState)
		{
			if (this.WorkpaneDisplayChange != null)
			{
				try
				{
					// displayState is forwarded unchanged from the host.
					this.WorkpaneDisplayChange(this, displayState);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoLoadWebPage(System.Object window, ref System.String targetPage)
		{
			if (this.LoadWebPage != null)
			{
				try
				{
					// The args are seeded with the incoming page, so a handler that does not set
					// TargetPage leaves the host's target unchanged.
					ObroVik.MSO.OBDELIXProjectLoadWebPageEventArgs args = new ObroVik.MSO.OBDELIXProjectLoadWebPageEventArgs(window, targetPage);
					this.LoadWebPage(this, args);
					// The page target makes a round trip. Handlers may replace args.TargetPage,
					// and the final value is written back through the ref parameter. If a handler
					// throws, targetPage keeps the value the host supplied.
					targetPage = args.TargetPage;
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectAfterSave()
		{
			if (this.ProjectAfterSave != null)
			{
				try
				{
					// The host supplies no data for this event, so subscribers always receive
					// EventArgs.Empty.
					this.ProjectAfterSave(this, System.EventArgs.Empty);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectTaskNew(System.Object project, System.Int32 id)
		{
			if (this.ProjectTaskNew != null)
			{
				try
				{
					// id is forwarded exactly as the host reported it, with no lookup or
					// validation.
					this.ProjectTaskNew(this, project, id);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectResourceNew(System.Object project, System.Int32 id)
		{
			if (this.ProjectResourceNew != null)
			{
				try
				{
					this.ProjectResourceNew(this, project, id);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectAssignmentNew(System.Object project, System.Int32 id)
		{
			if (this.ProjectAssignmentNew != null)
			{
				try
				{
					this.ProjectAssignmentNew(this, project, id);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeSaveBaseline(System.Object project, System.Boolean interim, ObroVik.MSO.OBDELIXBaselines bl, ObroVik.MSO.OBDELIXSaveBaselineFrom interimCopy, ObroVik.MSO.OBDELIXSaveBaselineTo interimInto, System.Boolean allTasks, System.Boolean rollupToSummaryTasks, System.Boolean rollupFromSubtasks, System.Object info)
		{
			if (this.ProjectBeforeSaveBaseline != null)
			{
				try
				{
					// The baseline options go to subscribers as plain values and nothing is read
					// back here. Any cancellation for this event has to go through the info
					// object, which is passed through untouched.
					this.ProjectBeforeSaveBaseline(this, project, interim, bl, interimCopy, interimInto, allTasks, rollupToSummaryTasks, rollupFromSubtasks, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeClearBaseline(System.Object project, System.Boolean interim, ObroVik.MSO.OBDELIXBaselines bl, ObroVik.MSO.OBDELIXSaveBaselineTo interimFrom, System.Boolean allTasks, System.Object info)
		{
			if (this.ProjectBeforeClearBaseline != null)
			{
				try
				{
					this.ProjectBeforeClearBaseline(this, project, interim, bl, interimFrom, allTasks, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeClose2(System.Object project, System.Object info)
		{
			if (this.ProjectBeforeClose2 != null)
			{
				try
				{
					// Unlike ProjectBeforeClose, this variant has no ref cancel. Whatever the
					// handlers do to the info object is the only effect that reaches the host.
					this.ProjectBeforeClose2(this, project, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforePrint2(System.Object project, System.Object info)
		{
			if (this.ProjectBeforePrint2 != null)
			{
				try
				{
					this.ProjectBeforePrint2(this, project, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeSave2(System.Object project, System.Boolean saveAsUi, System.Object info)
		{
			if (this.ProjectBeforeSave2 != null)
			{
				try
				{
					// Only the info object can carry a handler's response back to the host.
					// saveAsUi is passed by value.
					this.ProjectBeforeSave2(this, project, saveAsUi, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskDelete2(System.Object task, System.Object info)
		{
			if (this.ProjectBeforeTaskDelete2 != null)
			{
				try
				{
					this.ProjectBeforeTaskDelete2(this, task, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceDelete2(System.Object resource, System.Object info)
		{
			if (this.ProjectBeforeResourceDelete2 != null)
			{
				try
				{
					this.ProjectBeforeResourceDelete2(this, resource, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentDelete2(System.Object assigment, System.Object info)
		{
			if (this.ProjectBeforeAssignmentDelete2 != null)
			{
				try
				{
					// The assignment object and info are forwarded unchanged. There is no cancel
					// write-back in this variant.
					this.ProjectBeforeAssignmentDelete2(this, assigment, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskChange2(System.Object task, ObroVik.MSO.OBDELIXField field, System.Object newVal, System.Object info)
		{
			if (this.ProjectBeforeTaskChange2 != null)
			{
				try
				{
					this.ProjectBeforeTaskChange2(this, task, field, newVal, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceChange2(System.Object resources, ObroVik.MSO.OBDELIXField field, System.Object newVal, System.Object info)
		{
			if (this.ProjectBeforeResourceChange2 != null)
			{
				try
				{
					this.ProjectBeforeResourceChange2(this, resources, field, newVal, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentChange2(System.Object assigment, ObroVik.MSO.OBDELIXAssignmentField field, System.Object newVal, System.Object info)
		{
			if (this.ProjectBeforeAssignmentChange2 != null)
			{
				try
				{
					// The field and proposed value are forwarded for inspection only. This method
					// reads nothing back from handlers.
					this.ProjectBeforeAssignmentChange2(this, assigment, field, newVal, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeTaskNew2(System.Object project, System.Object info)
		{
			if (this.ProjectBeforeTaskNew2 != null)
			{
				try
				{
					this.ProjectBeforeTaskNew2(this, project, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeResourceNew2(System.Object project, System.Object info)
		{
			if (this.ProjectBeforeResourceNew2 != null)
			{
				try
				{
					this.ProjectBeforeResourceNew2(this, project, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoProjectBeforeAssignmentNew2(System.Object project, System.Object info)
		{
			if (this.ProjectBeforeAssignmentNew2 != null)
			{
				try
				{
					this.ProjectBeforeAssignmentNew2(this, project, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		internal void DoApplicationBeforeClose(System.Object info)
		{
			if (this.ApplicationBeforeClose != null)
			{
				try
				{
					// The host's info object is forwarded as is. This component does not read or
					// write it, so any veto of the exit has to be recorded on that object by a
					// handler.
					this.ApplicationBeforeClose(this, info);
				}
				catch (Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
	}
}
