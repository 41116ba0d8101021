/*
 * Exposes the host presentation application's application-level notifications as .NET events on a
 * designer component, grouped and described in the property grid. Code in the same assembly
 * forwards each notification to the matching internal Do method. That method does nothing when the
 * event has no subscribers, and otherwise invokes them with this component as sender. Any
 * exception a handler throws is wrapped and reported to AddinModule.DoError instead of reaching
 * the caller. Three before-action methods pass a cancel flag through an
 * OBDELIXHostBeforeActionEventArgs and back, so subscribers can veto the action.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
    /// <summary>
    /// DesignTimeVisible(true) shows the component in the designer tray, and ToolboxItem(false)
    /// keeps it off the toolbox. ComVisible(false) hides it from COM clients. The bitmap is looked
    /// up as a resource named "PowerPoint.bmp" beside this type in its assembly.
    /// </summary>
    [DesignTimeVisible(true), ToolboxItem(false), ComVisible(false),System.Drawing.ToolboxBitmap(typeof(OBDELIXPowerPointAppEvents), "PowerPoint.bmp")]
	public class OBDELIXPowerPointAppEvents : OBDELIXBaseAppEvents
	{
		#region Container Support
        /// <summary>
        /// Registering with the container means that disposing the container later also disposes
        /// this component. A null container throws here, before InitializeComponent runs.
        /// </summary>
        public OBDELIXPowerPointAppEvents(System.ComponentModel.IContainer container)  
        {
            // Required for Windows.Forms Class Composition Designer support
            container.Add(this);
            InitializeComponent();			
		}
		/// <summary>
		/// For code that creates the component directly; nothing is registered for later disposal.
		/// </summary>
		public OBDELIXPowerPointAppEvents()  
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both constructors call this. Field initializers run before any constructor body, so the
		/// null initializer on components cannot overwrite the container created here.
		/// </summary>
		private void InitializeComponent() 
		{
			components = new System.ComponentModel.Container();
		}		

		/// <summary>
		/// Created by InitializeComponent; nothing else in this class adds to it or reads it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Browsable(false) keeps this fixed label out of the property grid; it is the same
		/// constant for every instance.
		/// </summary>
		[Browsable(false)]
		public override string ClassName
		{
			get { return "Microsoft PowerPoint Events"; }
		}

		#region Member Variables		
		/// <summary>
		/// The Category and Description attributes on each event in this region are metadata for
		/// the designer's property grid only; they do not change when or how the events are raised.
		/// </summary>
		[Category("Application"), Description("Occurs when the selection of text, a shape, or a slide in the active document window changes, whether through the user interface or through code.")]
		public event  OBDELIXHostActiveObject_EventHandler WindowSelectionChange;

		/// <summary>
		/// Raised by DoWindowBeforeRightClick with an args object whose Cancel property a
		/// subscriber may set to suppress the action.
		/// </summary>
		[Category("Application"), Description("Occurs when you right-click a shape, a slide, a notes page, or some text. This event is triggered by the MouseUp event.")]
		public event  OBDELIXHostBeforeAction_EventHandler WindowBeforeRightClick;

		[Category("Application"), Description("Occurs when you double-click the items in the views listed in the following table.")]
		public event  OBDELIXHostBeforeAction_EventHandler WindowBeforeDoubleClick;

		[Category("Application"), Description("Occurs immediately before any open presentation closes, as it is removed from the Presentations collection.")]
		public event  OBDELIXHostActiveObject_EventHandler PresentationClose;

		[Category("Application"), Description("Occurs before any open presentation is saved.")]
		public event  OBDELIXHostActiveObject_EventHandler PresentationSave;

		[Category("Application"), Description("Occurs after an existing presentation is opened, as it is added to the Presentations collection.")]
		public event  OBDELIXHostActiveObject_EventHandler PresentationOpen;

		[Category("Application"), Description("Occurs after a presentation is created, as it is added to the Presentations collection.")]
		public event  OBDELIXHostActiveObject_EventHandler NewPresentation;

		[Category("Application"), Description("Occurs when a new slide is created in any open presentation, as the slide is added to the Slides collection.")]
		public event  OBDELIXHostActiveObject_EventHandler PresentationNewSlide;

		[Category("Application"), Description("Occurs when the application window or any document window is activated.")]
		public event  OBDELIXHostWindow_EventHandler WindowActivate;

		[Category("Application"), Description("Occurs when the application window or any document window is deactivated.")]
		public event  OBDELIXHostWindow_EventHandler WindowDeactivate;

		[Category("Application"), Description("Occurs when you start a slide show. Microsoft PowerPoint creates the slide show window and passes it to this event. If one slide show branches to another, the SlideShowBegin event does not occur again when the second slide show begins.")]
		public event  OBDELIXHostActiveObject_EventHandler SlideShowBegin;

		[Category("Application"), Description("Occurs upon mouse-click or timing animation, but before the animated object becomes visible.")]
		public event  OBDELIXHostActiveObject_EventHandler SlideShowNextBuild;

		[Category("Application"), Description("Occurs immediately before the transition to the next slide. For the first slide, occurs immediately after the SlideShowBegin event.")]
		public event  OBDELIXHostActiveObject_EventHandler SlideShowNextSlide;

		[Category("Application"), Description("Occurs after a slide show ends— immediately after the last SlideShowNextSlide event occurs.")]
		public event  OBDELIXHostActiveObject_EventHandler SlideShowEnd;

		[Category("Application"), Description("Occurs before a presentation is printed.")]
		public event  OBDELIXHostActiveObject_EventHandler PresentationPrint;

		[Category("Application"), Description("This event occurs at different times depending on the current view.")]
		public event  OBDELIXHostActiveObject_EventHandler SlideSelectionChanged;

		[Category("Application"), Description("Occurs after a color scheme is changed.")]
		public event  OBDELIXHostActiveObject_EventHandler ColorSchemeChanged;

		/// <summary>
		/// Unlike PresentationSave, this event uses the before-action delegate, so a subscriber can
		/// stop the save by setting Cancel.
		/// </summary>
		[Category("Application"), Description("Occurs before a presentation is saved.")]
		public event  OBDELIXHostBeforeAction_EventHandler PresentationBeforeSave;

		/// <summary>
		/// Has its own delegate type because it carries two objects, the slide show window and the
		/// effect, as passed by DoSlideShowNextClick.
		/// </summary>
		[Category("Application"), Description("Occurs on the next click on the slide.")]
		public event  OBDELIXPowerPointSlideShowNextClick_EventHandler SlideShowNextClick;

		[Category("Application"), Description("Occurs after a presentation is created.")]
		public event  OBDELIXHostActiveObject_EventHandler AfterNewPresentation;

		[Category("Application"), Description("Occurs after an existing presentation is opened.")]
		public event  OBDELIXHostActiveObject_EventHandler AfterPresentationOpen;

		/// <summary>
		/// The sync status reaches subscribers as an untyped object, so they must cast it to
		/// whatever type the caller supplied.
		/// </summary>
		[Category("Application"), Description("Occurs when the local copy of a presentation that is part of a Document Workspace is synchronized with the copy on the server. Provides important status information regarding the success or failure of the synchronization of the presentation.")]
		public event  OBDELIXPowerPointPresentationSync_EventHandler PresentationSync;

		[Category("Application"), Description("Not documented.")]
		public event  OBDELIXPowerPointSlideShow_EventHandler SlideShowOnNext;

		[Category("Application"), Description("Not documented.")]
		public event  OBDELIXPowerPointSlideShow_EventHandler SlideShowOnPrevious;
		#endregion
	
		#region Event Firing

		/// <summary>
		/// Every Do method below follows this pattern. The null test skips all work when no handler
		/// is attached, and the try block stops a failing handler from unwinding into the caller. A
		/// multicast delegate stops at the first handler that throws, so handlers attached after it
		/// are not called for that notification.
		/// </summary>
		internal void DoWindowSelectionChange(object selection)
		{
			if (this.WindowSelectionChange != null)					
			{		
				try
				{
					this.WindowSelectionChange(this, selection);
				}
				catch (System.Exception raisedException)
				{					
					// The exception goes through OBDELIXExternalException.Wrap and then to
					// AddinModule.DoError, after which the method returns normally.
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// cancel is both input and output. Its incoming value seeds the args, so handlers can see
		/// whether the action is already cancelled, and the final Cancel is written back for the
		/// caller to act on.
		/// </summary>
		internal void DoWindowBeforeRightClick(object selection, ref bool cancel)
		{
			if (this.WindowBeforeRightClick != null)					
			{		
				try
				{
					// One args object is shared by every attached handler, so a later handler
					// sees, and may overwrite, the Cancel value set by an earlier one.
					OBDELIXHostBeforeActionEventArgs EventParms = new OBDELIXHostBeforeActionEventArgs(selection, cancel);							
					this.WindowBeforeRightClick(this, EventParms);
					// The value is copied back only if every handler returns; if one throws,
					// control jumps to the catch and cancel keeps its incoming value. Example:
					// cancel enters false and a handler sets Cancel to true and returns, so the
					// caller gets true. Had that handler thrown after setting it, the caller would
					// still see false.
					cancel = EventParms.Cancel;
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// Same veto flow as DoWindowBeforeRightClick, but for double-clicks through its own event.
		/// </summary>
		internal void DoWindowBeforeDoubleClick(object selection, ref bool cancel)
		{
			if (this.WindowBeforeDoubleClick != null)					
			{		
				try
				{
					OBDELIXHostBeforeActionEventArgs EventParms = new OBDELIXHostBeforeActionEventArgs(selection, cancel);							
					this.WindowBeforeDoubleClick(this, EventParms);
					cancel = EventParms.Cancel;
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoPresentationClose(object presentation)
		{
			if (this.PresentationClose != null)					
			{		
				try
				{
					this.PresentationClose(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// Has no cancel flag, so a handler cannot stop the save here; DoPresentationBeforeSave
		/// provides that.
		/// </summary>
		internal void DoPresentationSave(object presentation)
		{
			if (this.PresentationSave != null)					
			{		
				try
				{
					this.PresentationSave(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoPresentationOpen(object presentation)
		{
			if (this.PresentationOpen != null)					
			{		
				try
				{
					this.PresentationOpen(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// NewPresentation and AfterNewPresentation are separate events with separate Do methods,
		/// and each one fires only its own subscribers.
		/// </summary>
		internal void DoNewPresentation(object presentation)
		{
			if (this.NewPresentation != null)					
			{		
				try
				{
					this.NewPresentation(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoPresentationNewSlide(object slide)
		{
			if (this.PresentationNewSlide != null)					
			{		
				try
				{
					this.PresentationNewSlide(this, slide);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// The presentation and the document window go to handlers as two separate arguments, not
		/// bundled in an args object; DoWindowDeactivate does the same.
		/// </summary>
		internal void DoWindowActivate(object presentation, object documentWindow)
		{
			if (this.WindowActivate != null)					
			{		
				try
				{
					this.WindowActivate(this, presentation, documentWindow);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoWindowDeactivate(object presentation, object documentWindow)
		{
			if (this.WindowDeactivate != null)					
			{		
				try
				{
					this.WindowDeactivate(this, presentation, documentWindow);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoSlideShowBegin(object slideShowWindow)
		{
			if (this.SlideShowBegin != null)					
			{		
				try
				{
					this.SlideShowBegin(this, slideShowWindow);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoSlideShowNextBuild(object slideShowWindow)
		{
			if (this.SlideShowNextBuild != null)					
			{		
				try
				{
					this.SlideShowNextBuild(this, slideShowWindow);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// DoSlideShowBegin, DoSlideShowNextBuild and this method forward a slide show window.
		/// DoSlideShowEnd forwards a presentation instead.
		/// </summary>
		internal void DoSlideShowNextSlide(object slideShowWindow)
		{
			if (this.SlideShowNextSlide != null)					
			{		
				try
				{
					this.SlideShowNextSlide(this, slideShowWindow);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoSlideShowEnd(object presentation)
		{
			if (this.SlideShowEnd != null)					
			{		
				try
				{
					this.SlideShowEnd(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoPresentationPrint(object presentation)
		{
			if (this.PresentationPrint != null)					
			{		
				try
				{
					this.PresentationPrint(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// This method and DoColorSchemeChanged both forward a slide range object as their only
		/// payload.
		/// </summary>
		internal void DoSlideSelectionChanged(object slideRange)
		{
			if (this.SlideSelectionChanged != null)					
			{		
				try
				{
					this.SlideSelectionChanged(this, slideRange);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoColorSchemeChanged(object slideRange)
		{
			if (this.ColorSchemeChanged != null)					
			{		
				try
				{
					this.ColorSchemeChanged(this, slideRange);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// The third before-action forwarder: the presentation travels inside the args object, and
		/// any Cancel a handler sets is returned through the ref parameter.
		/// </summary>
		internal void DoPresentationBeforeSave(object presentation, ref bool cancel)
		{
			if (this.PresentationBeforeSave != null)					
			{		
				try
				{
					OBDELIXHostBeforeActionEventArgs EventParms = new OBDELIXHostBeforeActionEventArgs(presentation, cancel);							
					this.PresentationBeforeSave(this, EventParms);
					cancel = EventParms.Cancel;
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoSlideShowNextClick(object slideShowWindow, object effect)
		{
			if (this.SlideShowNextClick != null)					
			{		
				try
				{
					this.SlideShowNextClick(this, slideShowWindow, effect);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoAfterNewPresentation(object presentation)
		{
			if (this.AfterNewPresentation != null)					
			{		
				try
				{
					this.AfterNewPresentation(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoAfterPresentationOpen(object presentation)
		{
			if (this.AfterPresentationOpen != null)					
			{		
				try
				{
					this.AfterPresentationOpen(this, presentation);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// syncEventType is forwarded untyped and unchecked, so any value the caller passes,
		/// including null, reaches the handlers as it is.
		/// </summary>
		internal void DoPresentationSync(object presentation, object syncEventType)
		{
			if (this.PresentationSync != null)					
			{		
				try
				{
					this.PresentationSync(this, presentation, syncEventType);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		internal void DoSlideShowOnNext(object window)
		{
			if (this.SlideShowOnNext != null)					
			{		
				try
				{
					this.SlideShowOnNext(this, window);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		/// <summary>
		/// Like every other forwarder, this one reports handler failures through
		/// AddinModule.DoError and never rethrows.
		/// </summary>
		internal void DoSlideShowOnPrevious(object window)
		{
			if (this.SlideShowOnPrevious != null)					
			{		
				try
				{
					this.SlideShowOnPrevious(this, window);
				}
				catch (System.Exception raisedException)
				{					
					this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(raisedException));
				}
			}
		}

		#endregion
	}

}
