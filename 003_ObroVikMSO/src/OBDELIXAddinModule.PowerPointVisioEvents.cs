/*
 * Receives application events from three COM hosts and hands them to add-in event components.
 * ProjectApplicationEvents2_SinkHelper handles IProjectApplicationEvents2, and two
 * self-subscribing sinks handle IPowerPointApplicationEvents and IVisioApplicationEvents. Most
 * callbacks call the matching Do... method of the events field when it is set, then pass their
 * main object arguments to Globals.ReleaseComObject, so the release always follows the handler
 * call. The standalone sinks connect with ConnectTo, which finds the host's connection point and
 * Advises itself, and disconnect with RemoveConnection; a non-zero cookie means connected. Close
 * and quit events also send "Quit" to the subscribers registered under OBDELIXOfficeToolsID, and
 * window activation on the IVisioApplicationEvents sink is deferred through a timer that
 * reconnects the add-in's command bars and built-in controls before forwarding.
 */
namespace ObroVik.MSO
{
   using System;
   using System.Reflection;
   using System.Runtime.InteropServices;
   using System.Windows.Forms;
   using System.ComponentModel;
   using Microsoft.Win32;
   using System.Resources;
   using System.Drawing.Design;
   using System.Security.Principal;
 
   public partial class OBDELIXAddinModule : System.ComponentModel.Component, Extensibility.IDTExtensibility2, ObroVik.MSO.ICustomTaskPaneConsumer, ObroVik.MSO.IRibbonExtensibility, ObroVik.MSO.IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
   {
	  public partial class ProjectApplicationEvents2_SinkHelper : OBDELIXAddinModule.ProjectApplicationEvents_BaseLogic, ObroVik.MSO.IProjectApplicationEvents2
      {
         /// <summary>
         /// When events is null the callback is dropped, but the project object is still released,
         /// so the host's reference is handed back whether or not anyone listened.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectAssignmentNew(object project, int id)
         {
               if (events != null)
                   events.DoProjectAssignmentNew(project, id);
               Globals.ReleaseComObject(project);
         }

         /// <summary>
         /// Of the nine arguments only project and info are released here; the baseline enums and
         /// the three bool flags are value arguments handed to the handler exactly as received.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeSaveBaseline(object project, bool interim, ObroVik.MSO.OBDELIXBaselines bl, ObroVik.MSO.OBDELIXSaveBaselineFrom interimCopy, ObroVik.MSO.OBDELIXSaveBaselineTo interimInto, bool allTasks, bool rollupToSummaryTasks, bool rollupFromSubtasks, object info)
         {
               if (events != null)
                   events.DoProjectBeforeSaveBaseline(project, interim, bl, interimCopy, interimInto, allTasks, rollupToSummaryTasks, rollupFromSubtasks, info);
               Globals.ReleaseComObject(project);
               Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// interimFrom is typed as OBDELIXSaveBaselineTo and is passed through unchanged, like the
         /// other value arguments; project and info are released after the handler returns.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeClearBaseline(object project, bool interim, ObroVik.MSO.OBDELIXBaselines bl, ObroVik.MSO.OBDELIXSaveBaselineTo interimFrom, bool allTasks, object info)
         {
               if (events != null)
                   events.DoProjectBeforeClearBaseline(project, interim, bl, interimFrom, allTasks, info);
               Globals.ReleaseComObject(project);
               Globals.ReleaseComObject(info); 
         }

		 /// <summary>
		 /// The events ending in 2 carry an info object next to the item. It is released right
		 /// after the handler, so anything the handler does with info has to happen during the
		 /// call.
		 /// </summary>
		 void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeClose2(object project, object info)
         {
            if (events != null)
                events.DoProjectBeforeClose2(project, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// Same forward-then-release order as ProjectBeforeClose2, with project and info released
         /// in that order.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforePrint2(object project, object info)
         {
            if (events != null)
                events.DoProjectBeforePrint2(project, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// saveAsUi is a plain bool handed to the handler; only project and info are released.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeSave2(object project, bool saveAsUi, object info)
         {
            if (events != null)
                events.DoProjectBeforeSave2(project, saveAsUi, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// The delete notifications for tasks, resources and assignments share one shape: forward
         /// the item and info, then release both.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeTaskDelete2(object task, object info)
         {
            if (events != null)
                events.DoProjectBeforeTaskDelete2(task, info);
            Globals.ReleaseComObject(task);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeResourceDelete2(object resource, object info)
         {
            if (events != null)
                events.DoProjectBeforeResourceDelete2(resource, info);
            Globals.ReleaseComObject(resource);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeAssignmentDelete2(object assigment, object info)
         {
            if (events != null)
                events.DoProjectBeforeAssignmentDelete2(assigment, info);
            Globals.ReleaseComObject(assigment);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// The change notifications receive the item, a field enum value and newVal; the handler
         /// gets all four arguments before the item and info are released.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeTaskChange2(object task, ObroVik.MSO.OBDELIXField field, object newVal, object info)
         {
            if (events != null)
                events.DoProjectBeforeTaskChange2(task, field, newVal, info);
            Globals.ReleaseComObject(task);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeResourceChange2(object resource, ObroVik.MSO.OBDELIXField field, object newVal, object info)
         {
            if (events != null)
                events.DoProjectBeforeResourceChange2(resource, field, newVal, info);
            Globals.ReleaseComObject(resource);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeAssignmentChange2(object assigment, ObroVik.MSO.OBDELIXAssignmentField field, object newVal, object info)
         {
            if (events != null)
                events.DoProjectBeforeAssignmentChange2(assigment, field, newVal, info);
            Globals.ReleaseComObject(assigment);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// The three creation notifications receive a project object rather than the new item, and
         /// release project and info after forwarding.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeTaskNew2(object project, object info)
         {
            if (events != null)
                events.DoProjectBeforeTaskNew2(project, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeResourceNew2(object project, object info)
         {
            if (events != null)
                events.DoProjectBeforeResourceNew2(project, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         void ObroVik.MSO.IProjectApplicationEvents2.ProjectBeforeAssignmentNew2(object project, object info)
         {
            if (events != null)
                events.DoProjectBeforeAssignmentNew2(project, info);
            Globals.ReleaseComObject(project);
            Globals.ReleaseComObject(info);
         }

         /// <summary>
         /// Unlike the other handlers here, this one acts on the handler's outcome: the handler
         /// runs first so it can set Cancel on info, and Cancel is read back only afterwards.
         /// </summary>
         void ObroVik.MSO.IProjectApplicationEvents2.ApplicationBeforeClose(object info)
         {
            if (events != null)
                events.DoApplicationBeforeClose(info);
            try
            {
               try
               {
					// info is an untyped object, so Cancel is read late-bound through reflection;
					// a missing property or a value Convert.ToBoolean cannot handle throws, the
					// empty catch absorbs it, and the Quit broadcast is skipped.
					bool cancel = Convert.ToBoolean(info.GetType().InvokeMember("Cancel", 
						BindingFlags.GetProperty, null, info, null));
					if (!cancel)
					{
						// The connection point for OBDELIXOfficeToolsID may be absent, in which
						// case nothing is broadcast; when present, enumerating it yields its
						// subscribers.
						ConnectionPoint cpoint = owner.FindSink(ObroVik.MSO.Consts.OBDELIXOfficeToolsID);
						if (cpoint != null)
						{
							// Each element is cast to OBDELIXOfficeToolsSinkClass. An element of
							// another type throws, which the outer catch absorbs.
							foreach (OBDELIXOfficeToolsSinkClass sink in cpoint)
							{
								// Subscribers hear "Quit" only when the close was not cancelled,
								// so a cancelled close leaves them untouched.
								sink.DoEvent("Quit", null);
							}
						}
					}            
               }
               catch {}
            } 
			finally 
			{
				// info is released in finally, after the Cancel read that needs it, and whether or
				// not reflection or a subscriber threw.
				Globals.ReleaseComObject(info);
            }         
         }
      }

      /// <summary>
      /// Subscribes itself straight to the application object's connection point and forwards every
      /// IPowerPointApplicationEvents callback to an OBDELIXPowerPointAppEvents component.
      /// ClassInterfaceType.None means no class interface is generated, so COM reaches this object
      /// only through its implemented interfaces.
      /// </summary>
      [ClassInterface(ClassInterfaceType.None)]
      public class PowerPointApplicationEvents_SinkHelper : ObroVik.MSO.IPowerPointApplicationEvents, IDisposable
      {
         /// <summary>
         /// Connection point returned by FindConnectionPoint in ConnectTo; kept so RemoveConnection
         /// can Unadvise through it.
         /// </summary>
         private UCOMIConnectionPoint m_oConnectionPoint = null;
         /// <summary>
         /// Cookie from Advise. 0 means not connected, and ConnectTo refuses to run while it is
         /// non-zero.
         /// </summary>
         private int m_Cookie = 0;
         /// <summary>
         /// Add-in module that created the sink, exposed through Owner.
         /// </summary>
         private OBDELIXAddinModule owner = null;
         /// <summary>
         /// Makes Dispose release the connection point once, even when called again or from the
         /// finalizer.
         /// </summary>
         private bool disposed = false;
         /// <summary>
         /// Target of all forwarded callbacks; only ConnectTo assigns it.
         /// </summary>
         private OBDELIXPowerPointAppEvents events = null;

         public PowerPointApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
         {
            this.owner = owner;
         }

         /// <summary>
         /// The finalizer runs Dispose so a sink that was never disposed still releases its
         /// connection point reference.
         /// </summary>
         ~PowerPointApplicationEvents_SinkHelper() 
         {
            Dispose();
         }  

         /// <summary>
         /// Dispose releases the connection point reference but neither calls Unadvise nor clears
         /// m_Cookie or the field. Ending the subscription is RemoveConnection's job, and it needs
         /// the connection point still usable, so it belongs before Dispose.
         /// </summary>
         public void Dispose()
         {
            if (!this.disposed) 
            {
               this.disposed = true;
               if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
         }

         internal OBDELIXAddinModule Owner
         {
            get { return this.owner; }
         }  

         /// <summary>
         /// Subscribes this sink to app and returns true only when Advise produced a positive
         /// cookie. It returns false when already connected, when app is not a connection point
         /// container, when FindConnectionPoint finds nothing or throws, or when Advise fails. The
         /// lock serializes it with RemoveConnection on the same instance.
         /// </summary>
         internal bool ConnectTo(object app, object events)
         {
            lock (this)
            {
               // An already connected sink returns here before events is looked at, so a new
               // handler object passed to this call is ignored until RemoveConnection resets the
               // cookie.
               if (m_Cookie != 0) return false;

               // If events is not an OBDELIXPowerPointAppEvents, the field keeps its old value. While
               // it is null, events still arrive and their COM arguments are released, but nothing
               // is forwarded.
               if (events is OBDELIXPowerPointAppEvents)
                  this.events = events as OBDELIXPowerPointAppEvents;

               // Interface ID of the event interface to look up on the host; FindConnectionPoint
               // takes it by ref.
               Guid oIID_IDispatch = new Guid("914934C2-5A91-11CF-8700-00AA0060263B");
               try 
               {
                  // A host object that does not implement the container interface throws
                  // InvalidCastException on this cast, and the catch turns that into false.
                  UCOMIConnectionPointContainer oCPC = (UCOMIConnectionPointContainer)app;
                  oCPC.FindConnectionPoint(ref oIID_IDispatch, out m_oConnectionPoint);
                  // Advise gives this object to the host as the sink, so the host calls the
                  // explicit interface methods below; the returned cookie is what RemoveConnection
                  // needs for Unadvise.
                  if (m_oConnectionPoint != null)
                     m_oConnectionPoint.Advise(this, out m_Cookie);
                  oCPC = null;
               } 
               catch
               {
                  return false;
               }
               // For example, an Advise that returns cookie 3 yields true; a null connection point
               // leaves the cookie at 0 and yields false.
               return m_Cookie > 0;               
            }
         }

         /// <summary>
         /// Ends the subscription if there is one and leaves the sink ready to reconnect: finally
         /// resets the cookie and connection point even when Unadvise throws, so a later ConnectTo
         /// is not refused.
         /// </summary>
         internal void RemoveConnection()
         {
            lock (this)
            {
                try
                {
                    if (m_Cookie != 0 && m_oConnectionPoint != null)
                    {
                        // Unadvise runs before the release because it needs the connection point
                        // and the cookie from ConnectTo.
                        m_oConnectionPoint.Unadvise(m_Cookie);
                        Globals.ReleaseComObject(m_oConnectionPoint);
                    }
                }
                catch {}
                finally
                {
                    m_Cookie = 0;
                    m_oConnectionPoint = null;                
                }
            }
         }        

         /// <summary>
         /// Every callback of this interface returns 0 whatever the handler does; a handler
         /// influences the host only through ref arguments such as cancel.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.WindowSelectionChange(object selection)
         {
            if (events != null)
                events.DoWindowSelectionChange(selection);
            Globals.ReleaseComObject(selection);
            return 0;
         }

         /// <summary>
         /// cancel is passed by ref, so a value the handler sets travels back to the host through
         /// this callback's own ref parameter; selection is released afterwards either way.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.WindowBeforeRightClick(object selection, ref bool cancel)
         {
            if (events != null)
                events.DoWindowBeforeRightClick(selection, ref cancel);
            Globals.ReleaseComObject(selection);
            return 0;
         }

         /// <summary>
         /// Same ref cancel passing as WindowBeforeRightClick.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.WindowBeforeDoubleClick(object selection, ref bool cancel)
         {
            if (events != null)
                events.DoWindowBeforeDoubleClick(selection, ref cancel);
            Globals.ReleaseComObject(selection);
            return 0;
         }

         /// <summary>
         /// Presentation lifecycle callbacks forward their single presentation object and then
         /// release it.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationClose(object presentation)
         {
            if (events != null)
                events.DoPresentationClose(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationSave(object presentation)
         {
            if (events != null)
                events.DoPresentationSave(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationOpen(object presentation)
         {
            if (events != null)
                events.DoPresentationOpen(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.NewPresentation(object presentation)
         {
            if (events != null)
                events.DoNewPresentation(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         /// <summary>
         /// The new slide object is released after the handler, like the presentation objects.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationNewSlide(object slide)
         {
            if (events != null)
                events.DoPresentationNewSlide(slide);
            Globals.ReleaseComObject(slide);
            return 0;
         }

         /// <summary>
         /// Window activation carries two COM objects, and both are released after forwarding.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.WindowActivate(object presentation, object documentWindow)
         {
            if (events != null)
                events.DoWindowActivate(presentation, documentWindow);
            Globals.ReleaseComObject(presentation);
            Globals.ReleaseComObject(documentWindow);
            return 0;
         }

         /// <summary>
         /// Mirrors WindowActivate: presentation and documentWindow are both released.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.WindowDeactivate(object presentation, object documentWindow)
         {
            if (events != null)
                events.DoWindowDeactivate(presentation, documentWindow);
            Globals.ReleaseComObject(presentation);
            Globals.ReleaseComObject(documentWindow);
            return 0;
         }

         /// <summary>
         /// Slide show callbacks forward the slide show window and release it when the handler
         /// returns.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowBegin(object slideShowWindow)
         {
            if (events != null)
                events.DoSlideShowBegin(slideShowWindow);
            Globals.ReleaseComObject(slideShowWindow);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowNextBuild(object slideShowWindow)
         {
            if (events != null)
                events.DoSlideShowNextBuild(slideShowWindow);
            Globals.ReleaseComObject(slideShowWindow);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowNextSlide(object slideShowWindow)
         {
            if (events != null)
                events.DoSlideShowNextSlide(slideShowWindow);
            Globals.ReleaseComObject(slideShowWindow);
            return 0;
         }

         /// <summary>
         /// SlideShowEnd receives a presentation rather than a window and releases that.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowEnd(object presentation)
         {
            if (events != null)
                events.DoSlideShowEnd(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationPrint(object presentation)
         {
            if (events != null)
                events.DoPresentationPrint(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         /// <summary>
         /// Selection and color scheme callbacks forward a slide range and release it.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.SlideSelectionChanged(object slideRange)
         {
            if (events != null) events.DoSlideSelectionChanged(slideRange);
            Globals.ReleaseComObject(slideRange);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.ColorSchemeChanged(object slideRange)
         {
            if (events != null) events.DoColorSchemeChanged(slideRange);
            Globals.ReleaseComObject(slideRange);
            return 0;
         }

         /// <summary>
         /// cancel flows back to the host by ref, as in the click callbacks; presentation is
         /// released after the handler has decided.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationBeforeSave(object presentation, ref bool cancel)
         {
            if (events != null) events.DoPresentationBeforeSave(presentation, ref cancel);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowNextClick(object slideShowWindow, object effect)
         {
            if (events != null)
                events.DoSlideShowNextClick(slideShowWindow, effect);
            Globals.ReleaseComObject(slideShowWindow);
            return 0;
         }

         /// <summary>
         /// The After... callbacks keep the same forward-then-release order as the other
         /// presentation callbacks.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.AfterNewPresentation(object presentation)
         {
            if (events != null)
                events.DoAfterNewPresentation(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.AfterPresentationOpen(object presentation)
         {
            if (events != null)
                events.DoAfterPresentationOpen(presentation);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         /// <summary>
         /// presentation is released after the handler; syncEventType is passed to the handler as
         /// received.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.PresentationSync(object presentation, object syncEventType)
         {
            if (events != null) events.DoPresentationSync(presentation, syncEventType);
            Globals.ReleaseComObject(presentation);
            return 0;
         }

         /// <summary>
         /// SlideShowOnNext and SlideShowOnPrevious forward the window object and release it after
         /// the handler returns.
         /// </summary>
         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowOnNext(object window)
         {
            if (events != null) events.DoSlideShowOnNext(window);
            Globals.ReleaseComObject(window);
            return 0;
         }

         int ObroVik.MSO.IPowerPointApplicationEvents.SlideShowOnPrevious(object window)
         {
            if (events != null) events.DoSlideShowOnPrevious(window);
            Globals.ReleaseComObject(window);
            return 0;
         }
      }

	  [ClassInterface(ClassInterfaceType.None)]
      public partial class VisioApplicationEvents_SinkHelper : ObroVik.MSO.IVisioApplicationEvents, IDisposable
      {
         /// <summary>
         /// Same connection state as the other self-subscribing sink: the connection point for
         /// Unadvise and release, and a cookie that is 0 while not connected.
         /// </summary>
         private UCOMIConnectionPoint m_oConnectionPoint = null;
         private int m_Cookie = 0;
         private OBDELIXAddinModule owner = null;
         /// <summary>
         /// Deferral timer for WindowActivated; besides firing, it carries the activated window
         /// from the callback to timer_Elapsed.
         /// </summary>
         private MyTimer timer = null;
         private bool disposed = false;
         private OBDELIXVisioAppEvents events = null;

         /// <summary>
         /// The timer is created disabled with interval 100 and Elapsed wired to timer_Elapsed; it
         /// stays idle until WindowActivated enables it.
         /// </summary>
         public VisioApplicationEvents_SinkHelper(OBDELIXAddinModule owner)
         {            
            this.owner = owner;
            this.timer = new MyTimer();
            this.timer.Enabled = false;
            this.timer.Interval = 100;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
         }

         ~VisioApplicationEvents_SinkHelper() 
         {
            Dispose();
         }  

         /// <summary>
         /// Like the other sink's Dispose, it only releases the connection point reference;
         /// RemoveConnection must run first for the subscription to be ended.
         /// </summary>
         public void Dispose()
         {
            if (!this.disposed) 
            {
               this.disposed = true;
               if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
         }

         internal OBDELIXAddinModule Owner
         {
            get { return this.owner; }
         }  

         /// <summary>
         /// Same contract as the other sink's ConnectTo: false when already connected or on any
         /// failure, true only for a positive cookie. events is replaced before the attempt when an
         /// OBDELIXVisioAppEvents is passed, even if the attempt then fails.
         /// </summary>
         internal bool ConnectTo(object app, object events)
         {
            lock (this)
            {
               if (m_Cookie != 0) return false;

               if (events is OBDELIXVisioAppEvents)
                  this.events = events as OBDELIXVisioAppEvents;

               // Interface ID of this host's event interface, passed by ref to
               // FindConnectionPoint.
               Guid oIID_IDispatch = new Guid("000D0B00-0000-0000-C000-000000000046");
               try 
               {
                  UCOMIConnectionPointContainer oCPC = (UCOMIConnectionPointContainer)app;
                  oCPC.FindConnectionPoint(ref oIID_IDispatch, out m_oConnectionPoint);
                  if (m_oConnectionPoint != null)
                     m_oConnectionPoint.Advise(this, out m_Cookie);
                  oCPC = null;
               } 
               catch
               {
                  return false;
               }
               return m_Cookie > 0;
            }
         }

         /// <summary>
         /// Resets the cookie and connection point in finally, so ConnectTo can run again even
         /// after a failed Unadvise.
         /// </summary>
         internal void RemoveConnection()
         {
            lock (this)
            {
                try
                {
                    if (m_Cookie != 0 && m_oConnectionPoint != null)
                    {
                        m_oConnectionPoint.Unadvise(m_Cookie);
                        Globals.ReleaseComObject(m_oConnectionPoint);
                    }
                }
                catch {}
                finally
                {
                    m_Cookie = 0;
                    m_oConnectionPoint = null;
                }
            }
         }

         /// <summary>
         /// Disabling first makes each arming fire once. timer.window holds the window from the
         /// latest WindowActivated, because a second activation before the tick overwrites it.
         /// </summary>
         private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
         {
            timer.Enabled = false;
            DoWindowActivated(timer.window);
         }

         /// <summary>
         /// Reconnects the add-in's toolbars for the newly active window and then forwards the
         /// activation. CommandBarsObj is filled for the length of this pass and cleared in
         /// finally, so it is not held between activations.
         /// </summary>
         internal void DoWindowActivated(object window)
         {
            try
            {
               try
               {
                  // Late-bound get of CommandBars on the host application. The as cast gives null
                  // for a result that is not _ICommandBars, and any exception is swallowed,
                  // leaving CommandBarsObj as it was.
                  owner.CommandBarsObj = owner.HostApplication.GetType().InvokeMember("CommandBars", 
                        BindingFlags.GetProperty, null, owner.HostApplication, null) as _ICommandBars;
               }
               catch {}
               // When GetContainer returns null both loops are skipped and only the finally block
               // runs.
               if (owner.GetContainer() != null)
               {
                  OBDELIXCommandBar cbar = null;
                  foreach (System.ComponentModel.IComponent acomp in owner.GetCommandBarList().GetValueList())
                  {
                     // Explorer and inspector command bars are left out of this pass. Only other
                     // OBDELIXCommandBar components are reconnected.
                     if (!(acomp is OBDELIXOlExplorerCommandBar) && !(acomp is OBDELIXOlInspectorCommandBar))
                        if (acomp is OBDELIXCommandBar)
                        {
                           cbar = acomp as OBDELIXCommandBar;
                           // AddinModule is set on every qualifying bar before the host check, so
                           // bars meant for other hosts also point to owner.
                           cbar.AddinModule = owner; 
                           // Bit test: a bar is handled only when all bits of HostType are set in
                           // SupportedApps. For example, with HostType 4, SupportedApps 6 gives 6
                           // & 4 = 4 and passes, while SupportedApps 3 gives 0 and is skipped.
                           if ((cbar.SupportedApps & owner.HostType) == owner.HostType)
                           {
                              // The bar object is looked up by name on every activation; a bar not
                              // yet connected is added in full, one already connected only has its
                              // controls reconnected.
                              cbar.CommandBarObj = owner.FindCommandBarObj(cbar.CommandBarName);  
                              if (!cbar._IsConnected)
                                 owner.InternalAddCmdBar(cbar, true);
                              else
                                 cbar.ReconnectControls();
                           }                            
                        }
                  }
                  // Every OBDELIXBuiltInControl in the tag list is added again on each activation;
                  // other component types in the list are ignored.
                  foreach (System.ComponentModel.IComponent acomp in owner.GetBuiltInControlTagList().GetValueList())
                  {
                     if (acomp is OBDELIXBuiltInControl) 
                     {
                        owner.InternalAddBuiltInControl(acomp as OBDELIXBuiltInControl);                         
                     }
                  }
               }
            } 
            finally
            {
                // finally runs even if reconnection throws, so the handler still receives the
                // activation and the stored window is released, though the exception still leaves
                // the method.
                owner.CommandBarsObj = null;
                if (events != null)
                    events.DoWindowActivated(window);
                Globals.ReleaseComObject(window);
            }
        }

         /// <summary>
         /// Application-level callbacks forward the app object and release it after the handler.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.AppActivated(object app)
         {
            if (events != null) events.DoAppActivated(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.AppDeactivated(object app)
         {
            if (events != null) events.DoAppDeactivated(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.AppObjActivated(object app)
         {
            if (events != null) events.DoAppObjActivated(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.AppObjDeactivated(object app)
         {
            if (events != null) events.DoAppObjDeactivated(app);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// Sends "Quit" to the OBDELIXOfficeToolsID subscribers before the handler runs and,
         /// unlike ApplicationBeforeClose, without any cancel check. A subscriber that is not an
         /// OBDELIXOfficeToolsSinkClass or that throws ends the loop and skips the handler; finally
         /// still releases app.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.BeforeQuit(object app)
		 {
			try
			{
				ConnectionPoint cpoint = owner.FindSink(ObroVik.MSO.Consts.OBDELIXOfficeToolsID);
				if (cpoint != null)
				{
					foreach (OBDELIXOfficeToolsSinkClass sink in cpoint)
					{
						sink.DoEvent("Quit", null);
					}
				}
				if (events != null) 
					events.DoBeforeQuit(app);
			}
			finally
			{
                Globals.ReleaseComObject(app);
			}
         }

         /// <summary>
         /// BeforeModal and AfterModal are forwarded independently; the sink keeps no state between
         /// them.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.BeforeModal(object app)
         {
            if (events != null) events.DoBeforeModal(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.AfterModal(object app)
         {
            if (events != null) events.DoAfterModal(app);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// Window callbacks forward the window and release it at once, unlike WindowActivated,
         /// which defers both steps to the timer.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.WindowOpened(object window)
         {
            if (events != null) events.DoWindowOpened(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.SelectionChanged(object window)
         {
            if (events != null) events.DoSelectionChanged(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeWindowClosed(object window)
         {
            if (events != null) events.DoBeforeWindowClosed(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.WindowActivated(object window)
         {
            // Only the window is stored and the timer armed here. The toolbar reconnection and the handler call happen
            // about 100 ms later in timer_Elapsed, outside this callback. The window argument is
            // not released in this method.
            timer.window = window;
            timer.Enabled = true;
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeWindowSelDelete(object window)
         {
            if (events != null) events.DoBeforeWindowSelDelete(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeWindowPageTurn(object window)
         {
            if (events != null) events.DoBeforeWindowPageTurn(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.WindowTurnedToPage(object window)
         {
            if (events != null) events.DoWindowTurnedToPage(window);
            Globals.ReleaseComObject(window);
         }

         /// <summary>
         /// Document callbacks forward doc and release it after the handler returns.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.DocumentOpened(object doc)
         {
            if (events != null) events.DoDocumentOpened(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.DocumentCreated(object doc)
         {
            if (events != null) events.DoDocumentCreated(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.DocumentSaved(object doc)
         {
            if (events != null) events.DoDocumentSaved(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.DocumentSavedAs(object doc)
         {
            if (events != null) events.DoDocumentSavedAs(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.DocumentChanged(object doc)
         {
            if (events != null) events.DoDocumentChanged(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeDocumentClose(object doc)
         {
            if (events != null) events.DoBeforeDocumentClose(doc);
            Globals.ReleaseComObject(doc);
         }

         /// <summary>
         /// Style, master, page, shape, selection and cell callbacks share the same
         /// forward-then-release shape with one object argument.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.StyleAdded(object style)
         {
            if (events != null) events.DoStyleAdded(style);
            Globals.ReleaseComObject(style);
         }

         void ObroVik.MSO.IVisioApplicationEvents.StyleChanged(object style)
         {
            if (events != null)  events.DoStyleChanged(style);
            Globals.ReleaseComObject(style);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeStyleDelete(object style)
         {
            if (events != null) events.DoBeforeStyleDelete(style);
            Globals.ReleaseComObject(style);
         }

         void ObroVik.MSO.IVisioApplicationEvents.MasterAdded(object master)
         {
            if (events != null) events.DoMasterAdded(master);
            Globals.ReleaseComObject(master);
         }

         void ObroVik.MSO.IVisioApplicationEvents.MasterChanged(object master)
         {
            if (events != null) events.DoMasterChanged(master);
            Globals.ReleaseComObject(master);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeMasterDelete(object master)
         {
            if (events != null) events.DoBeforeMasterDelete(master);
            Globals.ReleaseComObject(master);
         }

         void ObroVik.MSO.IVisioApplicationEvents.PageAdded(object page)
         {
            if (events != null) events.DoPageAdded(page);
            Globals.ReleaseComObject(page);
         }

         void ObroVik.MSO.IVisioApplicationEvents.PageChanged(object page)
         {
            if (events != null) events.DoPageChanged(page);
            Globals.ReleaseComObject(page);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforePageDelete(object page)
         {
            if (events != null) events.DoBeforePageDelete(page);
            Globals.ReleaseComObject(page);
         }

         void ObroVik.MSO.IVisioApplicationEvents.ShapeAdded(object shape)
         {
            if (events != null) events.DoShapeAdded(shape);
            Globals.ReleaseComObject(shape);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeSelectionDelete(object selection)
         {
            if (events != null) events.DoBeforeSelectionDelete(selection);
            Globals.ReleaseComObject(selection);
         }

         void ObroVik.MSO.IVisioApplicationEvents.ShapeChanged(object shape)
         {
            if (events != null) events.DoShapeChanged(shape);
            Globals.ReleaseComObject(shape);
         }

         void ObroVik.MSO.IVisioApplicationEvents.SelectionAdded(object selection)
         {
            if (events != null) events.DoSelectionAdded(selection);
            Globals.ReleaseComObject(selection);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeShapeDelete(object shape)
         {
            if (events != null) events.DoBeforeShapeDelete(shape);
            Globals.ReleaseComObject(shape);
         }

         void ObroVik.MSO.IVisioApplicationEvents.TextChanged(object shape)
         {
            if (events != null) events.DoTextChanged(shape);
            Globals.ReleaseComObject(shape);
         }

         void ObroVik.MSO.IVisioApplicationEvents.CellChanged(object cell)
         {
            if (events != null) events.DoCellChanged(cell);
            Globals.ReleaseComObject(cell);
         }

         /// <summary>
         /// sequenceNum and contextString are plain values handed through; only app is released.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.MarkerEvent(object app, long sequenceNum, string contextString)
         {
            if (events != null) events.DoMarkerEvent(app, sequenceNum, contextString);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// Idle and flush-scope notifications forward app and release it, like the other
         /// application-level callbacks.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.NoEventsPending(object app)
         {
            if (events != null) events.DoNoEventsPending(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.VisioIsIdle(object app)
         {
            if (events != null) events.DoVisioIsIdle(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.MustFlushScopeBeginning(object app)
         {
            if (events != null) events.DoMustFlushScopeBeginning(app);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.MustFlushScopeEnded(object app)
         {
            if (events != null) events.DoMustFlushScopeEnded(app);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// Mode and save notifications receive the document object and release it after
         /// forwarding.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.RunModeEntered(object doc)
         {
            if (events != null) events.DoRunModeEntered(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.DesignModeEntered(object doc)
         {
            if (events != null) events.DoDesignModeEntered(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeDocumentSave(object doc)
         {
            if (events != null) events.DoBeforeDocumentSave(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.BeforeDocumentSaveAs(object doc)
         {
            if (events != null) events.DoBeforeDocumentSaveAs(doc);
            Globals.ReleaseComObject(doc);
         }

         void ObroVik.MSO.IVisioApplicationEvents.FormulaChanged(object cell)
         {
            if (events != null) events.DoFormulaChanged(cell);
            Globals.ReleaseComObject(cell);
         }

         /// <summary>
         /// Connection callbacks forward the connects object and release it.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.ConnectionsAdded(object connects)
         {
            if (events != null) events.DoConnectionsAdded(connects);
            Globals.ReleaseComObject(connects);
         }

         void ObroVik.MSO.IVisioApplicationEvents.ConnectionsDeleted(object connects)
         {
            if (events != null) events.DoConnectionsDeleted(connects);
            Globals.ReleaseComObject(connects);
         }

         /// <summary>
         /// nScopeID and bstrDescription are handed through unchanged, and ExitScope adds
         /// bErrOrCancelled; nothing here matches an EnterScope to its ExitScope.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.EnterScope(object app, long nScopeID, string bstrDescription)
         {
            if (events != null) events.DoEnterScope(app, nScopeID, bstrDescription);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.ExitScope(object app, long nScopeID, string bstrDescription, bool bErrOrCancelled)
         {
            if (events != null) events.DoExitScope(app, nScopeID, bstrDescription, bErrOrCancelled);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// lpboolRet is by ref, so the handler's answer reaches the host; the handler runs before
         /// app is released.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.QueryCancelQuit(object app, ref bool lpboolRet)
         {
            if (events != null) events.DoQueryCancelQuit(app, ref lpboolRet);
            Globals.ReleaseComObject(app);
         }

         void ObroVik.MSO.IVisioApplicationEvents.QuitCanceled(object app)
         {
            if (events != null) events.DoQuitCanceled(app);
            Globals.ReleaseComObject(app);
         }

         /// <summary>
         /// WindowChanged and ViewChanged forward the window and release it.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.WindowChanged(object window)
         {
            if (events != null) events.DoWindowChanged(window);
            Globals.ReleaseComObject(window);
         }

         void ObroVik.MSO.IVisioApplicationEvents.ViewChanged(object window)
         {
            if (events != null) events.DoViewChanged(window);
            Globals.ReleaseComObject(window);
         }

         /// <summary>
         /// As with QueryCancelQuit, the handler's answer goes back through lpboolRet before window
         /// is released.
         /// </summary>
         void ObroVik.MSO.IVisioApplicationEvents.QueryCancelWindowClose(object window, ref bool lpboolRet)
         {
            if (events != null) events.DoQueryCancelWindowClose(window, ref lpboolRet);
            Globals.ReleaseComObject(window);
         }
      }
   }
}
