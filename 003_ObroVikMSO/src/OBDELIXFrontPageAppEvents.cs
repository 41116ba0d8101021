/*
 * Exposes the host's web-site, page and window notifications as .NET events on a designer
 * component. The internal Do methods raise these events: each runs only when there are
 * subscribers, and sends any handler exception to AddinModule.DoError, wrapped by
 * OBDELIXExternalException.Wrap, instead of rethrowing it. The close, publish and save methods
 * copy their ref flags into an event-args object and copy them back after the handlers run, so
 * subscribers can cancel the action or change the result the caller sees.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ToolboxItem(false) keeps the component out of the toolbox, while DesignTimeVisible(true)
	/// still shows it on a design surface.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXFrontPageAppEvents), "FrontPage.bmp")]
	[ComVisible(false)]
	[ToolboxItem(false)]
	[DesignTimeVisible(true)]
	public class OBDELIXFrontPageAppEvents : OBDELIXBaseAppEvents
	{
		[DescriptionAttribute("Occurs when a new Web site is created."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler OnWebNew;
		[DescriptionAttribute("Occurs when a Web site is opened."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler OnWebOpen;
		[DescriptionAttribute("Occurs when a Web site is closed."),CategoryAttribute("Application")]
		public event OBDELIXHostBeforeAction_EventHandler OnWebClose;
		[DescriptionAttribute("Occurs before a Web site is published."),CategoryAttribute("Application")]
		public event OBDELIXFrontPageBeforeWebPublish_EventHandler OnBeforeWebPublish;
		[DescriptionAttribute("Occurs after a Web site is published."),CategoryAttribute("Application")]
		public event OBDELIXHostAfterAction_EventHandler OnAfterWebPublish;
		[DescriptionAttribute("Occurs when a new page is created."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler OnPageNew;
		[DescriptionAttribute("Occurs when a page is opened."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler OnPageOpen;
		[DescriptionAttribute("Occurs when a page is closed."),CategoryAttribute("Application")]
		public event OBDELIXHostBeforeAction_EventHandler OnPageClose;
		[DescriptionAttribute("Occurs before a page is saved."),CategoryAttribute("Application")]
		public event OBDELIXHostBeforeSave_EventHandler OnBeforePageSave;
		[DescriptionAttribute("Occurs after a page is saved."),CategoryAttribute("Application")]
		public event OBDELIXHostAfterAction_EventHandler OnAfterPageSave;
		[DescriptionAttribute("Occurs when a window is activated."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler WindowActivate;
		[DescriptionAttribute("Occurs when a Web window is deactivated."),CategoryAttribute("Application")]
		public event OBDELIXHostActiveObject_EventHandler WindowDeactivate;

		/// <summary>
		/// Filled by InitializeComponent; nothing in this class adds anything to it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OBDELIXFrontPageAppEvents(System.ComponentModel.IContainer container)
		{
			// Registering with the container means the component is disposed along with it; a null
			// container throws here before InitializeComponent runs.
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXFrontPageAppEvents()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Hidden from the property grid because the value is fixed text.
		/// </summary>
		[BrowsableAttribute(false)]
		public override string ClassName
		{
			get {return "Microsoft FrontPage Events";}
		}

		internal void DoOnWebNew(object web)
		{
			// With no subscribers nothing is raised, and in the ref-taking methods below the ref
			// arguments keep their incoming values.
			if(this.OnWebNew != null)
			{
				try
				{
					this.OnWebNew(this, web);
				}
				catch (Exception ex)
				{
					// The exception is reported and not rethrown, so control returns to the caller
					// normally.
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnWebOpen(object web)
		{
			if(this.OnWebOpen != null)
			{
				try
				{
					this.OnWebOpen(this, web);
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnWebClose(object web, ref bool cancel)
		{
			if(this.OnWebClose != null)
			{
				try
				{
					// The incoming cancel value seeds the args, so handlers see whether the close
					// was already cancelled.
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(web, cancel);
					// All subscribers share this one args object, so a later handler sees Cancel
					// as an earlier one left it.
					this.OnWebClose(this, e);
					// If no handler changes Cancel, the caller gets its own value back. If a
					// handler throws, this line is skipped and cancel keeps its incoming value.
					// For example, cancel comes in false, a handler sets Cancel to true, and the
					// caller receives true.
					cancel = e.Cancel;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnBeforeWebPublish(object web, string destination, ref bool cancel)
		{
			if(this.OnBeforeWebPublish != null)
			{
				try
				{
					// The destination is passed to handlers along with the web and the cancel
					// flag.
					OBDELIXFrontPageBeforeWebPublishEventArgs e = new OBDELIXFrontPageBeforeWebPublishEventArgs(web, destination, cancel);
					this.OnBeforeWebPublish(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnAfterWebPublish(object web, ref bool success)
		{
			if(this.OnAfterWebPublish != null)
			{
				try
				{
					OBDELIXHostAfterActionEventArgs e = new OBDELIXHostAfterActionEventArgs(web, success);
					this.OnAfterWebPublish(this, e);
					// Handlers can override the success flag the caller receives. It is left
					// unchanged if a handler throws.
					success = e.Success;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnPageNew(object pageWindow)
		{
			if(this.OnPageNew != null)
			{
				try
				{
					this.OnPageNew(this, pageWindow);
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnPageOpen(object pageWindow)
		{
			if(this.OnPageOpen != null)
			{
				try
				{
					this.OnPageOpen(this, pageWindow);
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnPageClose(object pageWindow, ref bool cancel)
		{
			if(this.OnPageClose != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(pageWindow, cancel);
					this.OnPageClose(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnBeforePageSave(object pageWindow, ref bool saveAsUI, ref bool cancel)
		{
			if(this.OnBeforePageSave != null)
			{
				try
				{
					// Both flags are seeded from the caller's values so that handlers can read and
					// change either one.
					OBDELIXHostBeforeSaveEventArgs e = new OBDELIXHostBeforeSaveEventArgs(pageWindow, saveAsUI, cancel);
					this.OnBeforePageSave(this, e);
					// The two flags are copied back in order. If a handler throws, neither is
					// updated.
					saveAsUI = e.SaveAsUI;
					cancel = e.Cancel;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnAfterPageSave(object pageWindow, ref bool success)
		{
			if(this.OnAfterPageSave != null)
			{
				try
				{
					OBDELIXHostAfterActionEventArgs e = new OBDELIXHostAfterActionEventArgs(pageWindow, success);
					this.OnAfterPageSave(this, e);
					// Handled the same way as the publish result: the caller's success flag
					// reflects what the handlers left in the args.
					success = e.Success;
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Only the window object is passed, with no args wrapper, so handlers cannot change
		/// anything the caller sees.
		/// </summary>
		internal void DoWindowActivate(object webWindow)
		{
			if(this.WindowActivate != null)
			{
				try
				{
					this.WindowActivate(this, webWindow);
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowDeactivate(object webWindow)
		{
			if(this.WindowDeactivate != null)
			{
				try
				{
					this.WindowDeactivate(this, webWindow);
				}
				catch (Exception ex)
				{
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
	}
}
