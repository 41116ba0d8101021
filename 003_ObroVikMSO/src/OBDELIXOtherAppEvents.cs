/*
 * Three components, one per host (MapPoint, Publisher, InfoPath), turn that host's application
 * events into .NET events. Each class declares its public events, then private Raise overloads,
 * one per handler signature, which check for subscribers and catch handler exceptions. The
 * internal Do* entry points mostly pass their event field and the host's arguments straight to a
 * matching Raise. Events whose arguments fit no shared overload have their own Do* body built the
 * same way. Each class also overrides ClassName with a fixed string and has the usual pair of
 * component constructors.
 */
namespace ObroVik.MSO
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	// The MapPoint, Publisher and InfoPath application events, raised by the sink helpers of
	// OBDELIXAddinModule.OtherAppEvents.cs. As in the other *AppEvents components, each Do* method passes the
	// host's objects to the handlers, copies the flags the handlers may change back to the host, and
	// sends handler exceptions to the module's DoError, leaving the flags as they came in.

	[ToolboxBitmap(typeof(OBDELIXMapPointAppEvents), "MapPoint.bmp")]
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class OBDELIXMapPointAppEvents : OBDELIXBaseAppEvents
	{
		/// <summary>
		/// New, Open and Quit carry no host object; handlers get the sender and EventArgs.Empty
		/// only.
		/// </summary>
		[Description("Occurs when a new map is created."), Category("Application")]
		public event EventHandler New;
		[Description("Occurs when a map is opened."), Category("Application")]
		public event EventHandler Open;
		[Description("Occurs when the application quits."), Category("Application")]
		public event EventHandler Quit;
		[Description("Occurs before a map is saved."), Category("Application")]
		public event OBDELIXHostBeforeSave_EventHandler BeforeSave;
		[Description("Occurs before a map is closed."), Category("Application")]
		public event OBDELIXHostAction_EventHandler BeforeClose;

		/// <summary>
		/// Adding itself to the container lets that container dispose the component along with the
		/// others it holds.
		/// </summary>
		public OBDELIXMapPointAppEvents(IContainer container) { container.Add(this); }
		public OBDELIXMapPointAppEvents() { }

		/// <summary>
		/// A constant per class: the same string is returned whatever state the component is in.
		/// </summary>
		[Browsable(false)]
		public override string ClassName { get { return "Microsoft MapPoint Events"; } }

		/// <summary>
		/// The delegate arrives as a by-value parameter, so the null check and the call use the
		/// same snapshot even if subscribers change meanwhile. In a multicast delegate an exception
		/// stops the handlers after the failing one, and only that one exception reaches DoError.
		/// </summary>
		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				try { handler(this, EventArgs.Empty); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// Passing the event field itself means an event with no subscribers reaches Raise as null
		/// and returns at once.
		/// </summary>
		internal void DoNew() { Raise(this.New); }
		internal void DoOpen() { Raise(this.Open); }
		internal void DoQuit() { Raise(this.Quit); }
		/// <summary>
		/// MapPoint passes no map object, so HostObject is null; only Cancel goes back to the host.
		/// </summary>
		internal void DoBeforeSave(bool saveAsUI, ref bool cancel)
		{
			// With no subscriber no args object is built and cancel is left exactly as the host
			// sent it.
			if (this.BeforeSave != null)
			{
				try
				{
					// saveAsUI only informs the handlers; only e.Cancel is read back afterwards,
					// so nothing else a handler changes on e reaches the host.
					OBDELIXHostBeforeSaveEventArgs e = new OBDELIXHostBeforeSaveEventArgs(null, saveAsUI, cancel);
					this.BeforeSave(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		internal void DoBeforeClose(ref bool cancel)
		{
			if (this.BeforeClose != null)
			{
				try
				{
					// These args carry only the cancel flag, so handlers of BeforeClose cannot
					// tell which map is closing.
					OBDELIXHostActionEventArgs e = new OBDELIXHostActionEventArgs(cancel);
					this.BeforeClose(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
	}

	/// <summary>
	/// Four private Raise overloads cover the no-argument, object-only, cancel and success shapes.
	/// MailMergeBeforeMerge, MailMergeWizardStateChange and MailMergeGenerateBarcode need arguments
	/// those overloads lack, so their Do* methods build and raise their events directly.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXPublisherAppEvents), "Publisher.bmp")]
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class OBDELIXPublisherAppEvents : OBDELIXBaseAppEvents
	{
		[Description("Occurs when a window is activated."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler WindowActivate;
		[Description("Occurs when a window is deactivated."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler WindowDeactivate;
		[Description("Occurs when the page in the active window changes."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler WindowPageChange;
		[Description("Occurs when the application quits."), Category("Application")]
		public event EventHandler Quit;
		[Description("Occurs when a new publication is created."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler NewDocument;
		[Description("Occurs when a publication is opened."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler DocumentOpen;
		[Description("Occurs before a publication is closed."), Category("Application")]
		public event OBDELIXHostBeforeAction_EventHandler DocumentBeforeClose;
		[Description("Occurs after a mail merge."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeAfterMerge;
		[Description("Occurs after a record is merged."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeAfterRecordMerge;
		[Description("Occurs before a mail merge."), Category("Mail Merge")]
		public event OBDELIXPublisherBeforeMerge_EventHandler MailMergeBeforeMerge;
		[Description("Occurs before a record is merged."), Category("Mail Merge")]
		public event OBDELIXHostBeforeAction_EventHandler MailMergeBeforeRecordMerge;
		[Description("Occurs when the data source is loaded."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeDataSourceLoad;
		[Description("Occurs when the custom button of the mail merge wizard is clicked."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeWizardSendToCustom;
		[Description("Occurs when the mail merge wizard changes its step."), Category("Mail Merge")]
		public event OBDELIXPublisherWizardStateChange_EventHandler MailMergeWizardStateChange;
		[Description("Occurs when the data source is validated."), Category("Mail Merge")]
		public event OBDELIXHostAfterAction_EventHandler MailMergeDataSourceValidate;
		[Description("Occurs when a barcode is about to be inserted."), Category("Mail Merge")]
		public event OBDELIXHostAfterAction_EventHandler MailMergeInsertBarcode;
		[Description("Occurs when the recipient list is closed."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeRecipientListClose;
		[Description("Occurs when a barcode is generated."), Category("Mail Merge")]
		public event OBDELIXPublisherGenerateBarcode_EventHandler MailMergeGenerateBarcode;
		[Description("Occurs when the follow-up custom button of the mail merge wizard is clicked."), Category("Mail Merge")]
		public event OBDELIXHostActiveObject_EventHandler MailMergeWizardFollowUpCustom;
		[Description("Occurs before a publication is printed."), Category("Application")]
		public event OBDELIXHostBeforeAction_EventHandler BeforePrint;
		[Description("Occurs after a publication is printed."), Category("Application")]
		public event OBDELIXHostActiveObject_EventHandler AfterPrint;
		[Description("Occurs when the catalog merge area is shown."), Category("Application")]
		public event EventHandler ShowCatalogUI;
		[Description("Occurs when the catalog merge area is hidden."), Category("Application")]
		public event EventHandler HideCatalogUI;

		public OBDELIXPublisherAppEvents(IContainer container) { container.Add(this); }
		public OBDELIXPublisherAppEvents() { }

		[Browsable(false)]
		public override string ClassName { get { return "Microsoft Publisher Events"; } }

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				try { handler(this, EventArgs.Empty); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// hostObj goes to the handlers exactly as received; it is not wrapped or released here.
		/// </summary>
		private void Raise(OBDELIXHostActiveObject_EventHandler handler, object hostObj)
		{
			if (handler != null)
			{
				try { handler(this, hostObj); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// All handlers share one args object, so each sees the Cancel left by the one before. If
		/// the host sends false, a first handler sets true and a second sets false again, then
		/// false goes back.
		/// </summary>
		private void Raise(OBDELIXHostBeforeAction_EventHandler handler, object hostObj, ref bool cancel)
		{
			if (handler != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(hostObj, cancel);
					handler(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// success is seeded from the host's flag and the value after the last handler replaces it;
		/// a throwing handler leaves the host's original value.
		/// </summary>
		private void Raise(OBDELIXHostAfterAction_EventHandler handler, object hostObj, ref bool success)
		{
			if (handler != null)
			{
				try
				{
					OBDELIXHostAfterActionEventArgs e = new OBDELIXHostAfterActionEventArgs(hostObj, success);
					handler(this, e);
					success = e.Success;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}

		internal void DoWindowActivate(object window) { Raise(this.WindowActivate, window); }
		internal void DoWindowDeactivate(object window) { Raise(this.WindowDeactivate, window); }
		/// <summary>
		/// The page-change event passes a view rather than a window, yet it shares the object-only
		/// handler type.
		/// </summary>
		internal void DoWindowPageChange(object view) { Raise(this.WindowPageChange, view); }
		internal void DoQuit() { Raise(this.Quit); }
		internal void DoNewDocument(object document) { Raise(this.NewDocument, document); }
		internal void DoDocumentOpen(object document) { Raise(this.DocumentOpen, document); }
		internal void DoDocumentBeforeClose(object document, ref bool cancel) { Raise(this.DocumentBeforeClose, document, ref cancel); }
		internal void DoMailMergeAfterMerge(object document) { Raise(this.MailMergeAfterMerge, document); }
		internal void DoMailMergeAfterRecordMerge(object document) { Raise(this.MailMergeAfterRecordMerge, document); }
		/// <summary>
		/// startRecord and endRecord are only handed to the handlers; e.Cancel is the sole value
		/// copied back to the host.
		/// </summary>
		internal void DoMailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel)
		{
			if (this.MailMergeBeforeMerge != null)
			{
				try
				{
					OBDELIXPublisherBeforeMergeEventArgs e = new OBDELIXPublisherBeforeMergeEventArgs(document, startRecord, endRecord, cancel);
					this.MailMergeBeforeMerge(this, e);
					cancel = e.Cancel;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// Cancelling here affects only the record being merged, through the same cancel overload
		/// used for DocumentBeforeClose.
		/// </summary>
		internal void DoMailMergeBeforeRecordMerge(object document, ref bool cancel) { Raise(this.MailMergeBeforeRecordMerge, document, ref cancel); }
		internal void DoMailMergeDataSourceLoad(object document) { Raise(this.MailMergeDataSourceLoad, document); }
		internal void DoMailMergeWizardSendToCustom(object document) { Raise(this.MailMergeWizardSendToCustom, document); }
		/// <summary>
		/// fromState goes to the handlers as a plain int with no args object, so nothing flows back
		/// to the host from this event.
		/// </summary>
		internal void DoMailMergeWizardStateChange(object document, int fromState)
		{
			if (this.MailMergeWizardStateChange != null)
			{
				try { this.MailMergeWizardStateChange(this, document, fromState); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// The host's handled flag travels in Success, as in the Word events.
		/// </summary>
		internal void DoMailMergeDataSourceValidate(object document, ref bool handled) { Raise(this.MailMergeDataSourceValidate, document, ref handled); }
		/// <summary>
		/// The host's okToInsert flag rides in Success: a handler that sets Success to false makes
		/// okToInsert false when the method returns.
		/// </summary>
		internal void DoMailMergeInsertBarcode(object document, ref bool okToInsert) { Raise(this.MailMergeInsertBarcode, document, ref okToInsert); }
		internal void DoMailMergeRecipientListClose(object document) { Raise(this.MailMergeRecipientListClose, document); }
		/// <summary>
		/// The handler supplies the barcode through BarCode, which goes back to the host.
		/// </summary>
		internal void DoMailMergeGenerateBarcode(object document, ref string barCode)
		{
			if (this.MailMergeGenerateBarcode != null)
			{
				try
				{
					// The host's barCode seeds the args, so handlers can read it; if no handler is
					// subscribed, or one throws, the host gets back the value it passed in.
					OBDELIXPublisherGenerateBarcodeEventArgs e = new OBDELIXPublisherGenerateBarcodeEventArgs(document, barCode);
					this.MailMergeGenerateBarcode(this, e);
					barCode = e.BarCode;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// Like the send-to-custom event, this passes only the publication to its handlers.
		/// </summary>
		internal void DoMailMergeWizardFollowUpCustom(object document) { Raise(this.MailMergeWizardFollowUpCustom, document); }
		/// <summary>
		/// BeforePrint reuses the before-action overload, so Cancel is copied back from the shared
		/// args object in the same way.
		/// </summary>
		internal void DoBeforePrint(object document, ref bool cancel) { Raise(this.BeforePrint, document, ref cancel); }
		internal void DoAfterPrint(object document) { Raise(this.AfterPrint, document); }
		/// <summary>
		/// The catalog events carry neither a publication nor a flag.
		/// </summary>
		internal void DoShowCatalogUI() { Raise(this.ShowCatalogUI); }
		internal void DoHideCatalogUI() { Raise(this.HideCatalogUI); }
	}

	/// <summary>
	/// Handler signatures here take the document as its own argument. Window events add the window
	/// object, and the before-close, before-print and before-save events add an
	/// OBDELIXCancelEventArgs rather than an args type that holds the host object.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXInfoPathAppEvents), "InfoPath.bmp")]
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class OBDELIXInfoPathAppEvents : OBDELIXBaseAppEvents
	{
		[Description("Occurs when a window is activated."), Category("Application")]
		public event OBDELIXInfoPathWindow_EventHandler WindowActivate;
		[Description("Occurs when a window is deactivated."), Category("Application")]
		public event OBDELIXInfoPathWindow_EventHandler WindowDeactivate;
		[Description("Occurs when a window is resized or moved."), Category("Application")]
		public event OBDELIXInfoPathWindow_EventHandler WindowSize;
		[Description("Occurs before a form is closed."), Category("Application")]
		public event OBDELIXInfoPathDocumentBeforeAction_EventHandler XDocumentBeforeClose;
		[Description("Occurs before a form is printed."), Category("Application")]
		public event OBDELIXInfoPathDocumentBeforeAction_EventHandler XDocumentBeforePrint;
		[Description("Occurs before a form is saved."), Category("Application")]
		public event OBDELIXInfoPathDocumentBeforeAction_EventHandler XDocumentBeforeSave;
		[Description("Occurs when a new form is created."), Category("Application")]
		public event OBDELIXInfoPathDocument_EventHandler NewXDocument;
		[Description("Occurs when a form is opened."), Category("Application")]
		public event OBDELIXInfoPathDocument_EventHandler XDocumentOpen;
		[Description("Occurs when another form becomes the active one."), Category("Application")]
		public event EventHandler XDocumentChange;
		[Description("Occurs when the application quits."), Category("Application")]
		public event EventHandler Quit;

		public OBDELIXInfoPathAppEvents(IContainer container) { container.Add(this); }
		public OBDELIXInfoPathAppEvents() { }

		[Browsable(false)]
		public override string ClassName { get { return "Microsoft InfoPath Events"; } }

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				try { handler(this, EventArgs.Empty); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// Both document and window go to every handler unchanged; the handlers get the pair, not
		/// one object derived from the other.
		/// </summary>
		private void Raise(OBDELIXInfoPathWindow_EventHandler handler, object document, object window)
		{
			if (handler != null)
			{
				try { handler(this, document, window); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		private void Raise(OBDELIXInfoPathDocument_EventHandler handler, object document)
		{
			if (handler != null)
			{
				try { handler(this, document); }
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}
		/// <summary>
		/// The host's cancel flag seeds Cancel, and the handlers' final value goes back.
		/// </summary>
		private void Raise(OBDELIXInfoPathDocumentBeforeAction_EventHandler handler, object document, ref bool cancel)
		{
			if (handler != null)
			{
				try
				{
					// Cancel is set after construction, since this args type is built with no
					// arguments.
					OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs();
					e.Cancel = cancel;
					handler(this, document, e);
					cancel = e.Cancel;
				}
				catch (Exception ex) { this.AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex)); }
			}
		}

		/// <summary>
		/// Activate, deactivate and resize all share one handler shape and the window overload of
		/// Raise.
		/// </summary>
		internal void DoWindowActivate(object document, object window) { Raise(this.WindowActivate, document, window); }
		internal void DoWindowDeactivate(object document, object window) { Raise(this.WindowDeactivate, document, window); }
		internal void DoWindowSize(object document, object window) { Raise(this.WindowSize, document, window); }
		/// <summary>
		/// Close, print and save use the same cancel path, so a true Cancel from the handlers stops
		/// the host action they refer to.
		/// </summary>
		internal void DoXDocumentBeforeClose(object document, ref bool cancel) { Raise(this.XDocumentBeforeClose, document, ref cancel); }
		internal void DoXDocumentBeforePrint(object document, ref bool cancel) { Raise(this.XDocumentBeforePrint, document, ref cancel); }
		internal void DoXDocumentBeforeSave(object document, ref bool cancel) { Raise(this.XDocumentBeforeSave, document, ref cancel); }
		internal void DoNewXDocument(object document) { Raise(this.NewXDocument, document); }
		internal void DoXDocumentOpen(object document) { Raise(this.XDocumentOpen, document); }
		/// <summary>
		/// XDocumentChange passes no document, so handlers that need the new active form must look
		/// it up themselves.
		/// </summary>
		internal void DoXDocumentChange() { Raise(this.XDocumentChange); }
		internal void DoQuit() { Raise(this.Quit); }
	}
}
