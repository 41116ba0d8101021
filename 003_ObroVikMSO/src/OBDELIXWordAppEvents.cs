/*
 * Exposes Word application events as .NET component events, which are raised through the internal
 * Do* methods of this class. Each Do* method first checks that at least one handler is attached.
 * Events whose caller needs an answer (cancel, save-as UI, handled, wizard states, reason) get an
 * args object seeded with the incoming ref values. After the handlers run, the results are copied
 * back into those ref parameters. Any exception a handler throws is caught, wrapped with
 * OBDELIXExternalException.Wrap and handed to AddinModule.DoError, so it never reaches the caller
 * of the Do* method.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	/// <summary>
	/// ToolboxItem(false) keeps the component out of the designer toolbox while
	/// DesignTimeVisible(true) still shows it on a design surface; ToolboxBitmap loads the
	/// "Word.bmp" resource relative to this type's namespace.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false), ComVisible(false),
	System.ComponentModel.DesignTimeVisible(true), System.Drawing.ToolboxBitmap(typeof(OBDELIXWordAppEvents), "Word.bmp")]
	public class OBDELIXWordAppEvents : OBDELIXBaseAppEvents
	{	
		#region Constructor, destructor etc.
		/// <summary>
		/// Created in InitializeComponent; nothing in this class adds child components to it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Designer constructor: adding this component to the supplied container ties its lifetime
		/// to that container, and a null container throws before InitializeComponent runs.
		/// </summary>
		public OBDELIXWordAppEvents(System.ComponentModel.IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Used when the component is created in code; the instance then belongs to no container.
		/// </summary>
		public OBDELIXWordAppEvents()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		/// <summary>
		/// Hidden from the property grid; returns a fixed display name for this event set.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string ClassName
		{
			get { return "Microsoft Word Events"; }
		}
		#endregion Constructor, destructor etc.

		#region Word events
		
		/// <summary>
		/// Every event in this region carries Category and Description attributes, which only
		/// affect how the property grid groups and describes it; what each handler receives depends
		/// on its delegate type and the matching Do* method below.
		/// </summary>
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs immediately before any open document closes.")]
		public event OBDELIXHostBeforeAction_EventHandler DocumentBeforeClose;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs before any open document is printed.")]
		public event OBDELIXHostBeforeAction_EventHandler DocumentBeforePrint;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs before any open document is saved.")]
		public event OBDELIXHostBeforeSave_EventHandler DocumentBeforeSave;	

		/// <summary>
		/// Uses the plain EventHandler, so handlers get EventArgs.Empty and no document object.
		/// </summary>
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a new document is created, when an existing document is opened, or when another document is made the active document.")]
		public event EventHandler DocumentChange;	

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a document is opened.")]
		public event OBDELIXHostActiveObject_EventHandler DocumentOpen;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a new document is created.")]
		public event OBDELIXHostActiveObject_EventHandler NewDocument;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the user quits Word.")]
		public event EventHandler Quit;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when Word starts")]
		public event EventHandler Startup;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when any document window is activated.")]
		public event OBDELIXHostWindow_EventHandler WindowActivate;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the editing area of a document window is double-clicked, before the default double-click action.")]
		public event OBDELIXHostBeforeAction_EventHandler WindowBeforeDoubleClick;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the editing area of a document window is right-clicked, before the default right-click action.")]
		public event OBDELIXHostBeforeAction_EventHandler WindowBeforeRightClick;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when any document window is deactivated.")]
		public event OBDELIXHostWindow_EventHandler WindowDeactivate;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the selection changes in the active document window.")]
		public event OBDELIXHostActiveObject_EventHandler WindowSelectionChange;
		
		/// <summary>
		/// Raised by DoEPostagePropertyDialog with only the document, so handlers cannot cancel or
		/// answer.
		/// </summary>
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user clicks the E-postage Properties (Labels and Envelopes dialog box) button or Print Electronic Postage toolbar button.")]
		public event OBDELIXHostActiveObject_EventHandler EPostagePropertyDialog;

		/// <summary>
		/// Carries only the document; EPostageInsertEx below is a separate event with address
		/// positions, size, printer data and a cancel flag.
		/// </summary>
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user inserts electronic postage into a document.")]
		public event OBDELIXHostActiveObject_EventHandler EPostageInsert;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs after all records in a mail merge have merged successfully.")]
		public event OBDELIXWordMailAfterMerge_EventHandler MailMergeAfterMerge;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs after each record in the data source successfully merges in a mail merge.")]
		public event OBDELIXWordMailMerge_EventHandler MailMergeAfterRecordMerge;
	
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a merge is executed before any records merge.")]
		public event OBDELIXWordMailBeforeMerge_EventHandler MailMergeBeforeMerge;
			
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs as a merge is executed for the individual records in a merge.")]
		public event OBDELIXHostBeforeAction_EventHandler MailMergeBeforeRecordMerge;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the data source is loaded for a mail merge.")]
		public event OBDELIXWordMailMerge_EventHandler MailMergeDataSourceLoad;
		
		/// <summary>
		/// Shares its delegate type and description with MailMergeDataSourceValidate2, but each is
		/// a separate event with its own Do* method, so subscribing to one does not receive the
		/// other.
		/// </summary>
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user performs address verification by clicking Validate in the Mail Merge Recipients dialog box.")]
		public event OBDELIXHostAfterAction_EventHandler MailMergeDataSourceValidate;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the custom button is clicked on step six of the Mail Merge Wizard.")]
		public event OBDELIXWordMailMerge_EventHandler MailMergeWizardSendToCustom;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user changes from a specified step to a specified step in the Mail Merge Wizard.")]
		public event OBDELIXWordMailMergeStateChange_EventHandler MailMergeWizardStateChange;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the application window is resized or moved.")]
		public event OBDELIXHostWindow_EventHandler WindowSize;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the parent XML node of the current selection changes.")]
		public event OBDELIXWordXMLSelectionChange_EventHandler XMLSelectionChange;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when there is a validation error in the document.")]
		public event OBDELIXWordXMLValidationError_EventHandler XMLValidationError;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when the local copy of a document that is part of a Document Workspace is synchronized with the copy on the server.")]
		public event OBDELIXWordDocumentSync_EventHandler DocumentSync;

		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user inserts electronic postage into a document.")]
		public event OBDELIXWordEPostageInsertEx_EventHandler EPostageInsertEx;
		
		[System.ComponentModel.Category("Application"),
		System.ComponentModel.Description("Occurs when a user performs address verification by clicking Validate in the Mail Merge Recipients dialog box.")]
		public event OBDELIXHostAfterAction_EventHandler MailMergeDataSourceValidate2;
		#endregion

		#region Word call
		/// <summary>
		/// Seeds the args with the incoming cancel so handlers see the current value, then writes
		/// e.Cancel back after every handler has run; e.g. cancel=false in, a handler sets
		/// e.Cancel=true, and the caller's cancel becomes true. If a handler throws, later handlers
		/// in the invocation list are skipped and cancel keeps its incoming value because the
		/// copy-back line is never reached.
		/// </summary>
		internal void DoDocumentBeforeClose(object doc, ref bool cancel)
		{
			if(DocumentBeforeClose != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(doc, cancel);
					DocumentBeforeClose(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					// Sender is this component; the handler exception is wrapped before being
					// reported, and the method then returns normally.
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		
		/// <summary>
		/// Same seed, invoke and copy-back pattern as DoDocumentBeforeClose, for printing.
		/// </summary>
		internal void DoDocumentBeforePrint(object doc, ref bool cancel)
		{
			if(DocumentBeforePrint != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(doc, cancel);
					DocumentBeforePrint(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Both flags are seeded and both are copied back, so a handler can veto the save and also
		/// change whether the save-as dialog is shown.
		/// </summary>
		internal void DoDocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel)
		{
			if(DocumentBeforeSave != null)
			{
				try
				{
					OBDELIXHostBeforeSaveEventArgs e = new OBDELIXHostBeforeSaveEventArgs(doc, saveAsUI, cancel);
					DocumentBeforeSave(this, e);
					saveAsUI = e.SaveAsUI;
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// No document is passed; handlers only learn that a change happened.
		/// </summary>
		internal void DoDocumentChange()
		{
			if(DocumentChange != null)
			{
				try
				{
					DocumentChange(this, EventArgs.Empty);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Passes the document straight to the handlers without an args object, so nothing can flow
		/// back to the caller.
		/// </summary>
		internal void DoDocumentOpen(object doc)
		{
			if(DocumentOpen != null)
			{
				try
				{
					DocumentOpen(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Same direct pass-through as DoDocumentOpen, for newly created documents.
		/// </summary>
		internal void DoNewDocument(object doc)
		{
			if(NewDocument != null)
			{
				try
				{
					NewDocument(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// No payload; a handler exception is reported like any other, not rethrown.
		/// </summary>
		internal void DoQuit()
		{
			if(Quit != null)
			{
				try
				{
					Quit(this, EventArgs.Empty);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Same no-payload pattern as DoQuit.
		/// </summary>
		internal void DoStartup()
		{
			if(Startup != null)
			{
				try
				{
					Startup(this, EventArgs.Empty);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Forwards both the document and the window objects unchanged in that order.
		/// </summary>
		internal void DoWindowActivate(object doc, object wn)
		{
			if(WindowActivate != null)
			{
				try
				{
					WindowActivate(this, doc, wn);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// The selection object goes into the same args slot that the document events use for the
		/// document; only Cancel is read back.
		/// </summary>
		internal void DoWindowBeforeDoubleClick(object sel, ref bool cancel)
		{
			if(WindowBeforeDoubleClick != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(sel, cancel);
					WindowBeforeDoubleClick(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Identical to DoWindowBeforeDoubleClick except for the event raised.
		/// </summary>
		internal void DoWindowBeforeRightClick(object sel, ref bool cancel)
		{
			if(WindowBeforeRightClick != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(sel, cancel);
					WindowBeforeRightClick(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Mirror of DoWindowActivate for deactivation.
		/// </summary>
		internal void DoWindowDeactivate(object doc, object wn)
		{
			if(WindowDeactivate != null)
			{
				try
				{
					WindowDeactivate(this, doc, wn);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// The selection is passed directly; handlers get no cancel or result slot.
		/// </summary>
		internal void DoWindowSelectionChange(object sel)
		{
			if(WindowSelectionChange != null)
			{
				try
				{
					WindowSelectionChange(this, sel);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		
		/// <summary>
		/// Document passed directly, nothing read back.
		/// </summary>
		internal void DoEPostagePropertyDialog(object doc)
		{
			if(EPostagePropertyDialog != null)
			{
				try
				{
					EPostagePropertyDialog(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Simple pass-through; the extended postage data only reaches EPostageInsertEx.
		/// </summary>
		internal void DoEPostageInsert(object doc)
		{
			if(EPostageInsert != null)
			{
				try
				{
					EPostageInsert(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Forwards the source document and the merge result document in that order.
		/// </summary>
		internal void DoMailMergeAfterMerge(object doc, object docResult)
		{
			if(MailMergeAfterMerge != null)
			{
				try
				{
					MailMergeAfterMerge(this, doc, docResult);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Raised once per merged record by its caller, with the document passed directly.
		/// </summary>
		internal void DoMailMergeAfterRecordMerge(object doc)
		{
			if(MailMergeAfterRecordMerge != null)
			{
				try
				{
					MailMergeAfterRecordMerge(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// start and end are inputs only: the args receive them, but only Cancel is copied back, so
		/// a handler changing the record range has no effect on the caller.
		/// </summary>
		internal void DoMailMergeBeforeMerge(object doc, long start, long end, ref bool cancel)
		{
			if(MailMergeBeforeMerge != null)
			{
				try
				{
					OBDELIXWordMailBeforeMergeEventArgs e = new OBDELIXWordMailBeforeMergeEventArgs(doc, start, end, cancel);
					MailMergeBeforeMerge(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Same cancel pattern as DoDocumentBeforeClose, reused for a single mail-merge record.
		/// </summary>
		internal void DoMailMergeBeforeRecordMerge(object doc, ref bool cancel)
		{
			if(MailMergeBeforeRecordMerge != null)
			{
				try
				{
					OBDELIXHostBeforeActionEventArgs e = new OBDELIXHostBeforeActionEventArgs(doc, cancel);
					MailMergeBeforeRecordMerge(this, e);
					cancel = e.Cancel;

				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Document passed directly, nothing read back.
		/// </summary>
		internal void DoMailMergeDataSourceLoad(object doc)
		{
			if(MailMergeDataSourceLoad != null)
			{
				try
				{
					MailMergeDataSourceLoad(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// The ref flag named handled maps onto the args' Success property, both going in and
		/// coming out; e.g. handled=false in and a handler setting Success=true leaves handled
		/// true.
		/// </summary>
		internal void DoMailMergeDataSourceValidate(object doc, ref bool handled)
		{
			if(MailMergeDataSourceValidate != null)
			{
				try
				{
					OBDELIXHostAfterActionEventArgs e = new OBDELIXHostAfterActionEventArgs(doc, handled);
					MailMergeDataSourceValidate(this, e);
					handled = e.Success;
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Document passed directly, nothing read back.
		/// </summary>
		internal void DoMailMergeWizardSendToCustom(object doc)
		{
			if(MailMergeWizardSendToCustom != null)
			{
				try
				{
					MailMergeWizardSendToCustom(this, doc);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// All three ref values are seeded and copied back after the handlers, so a handler can
		/// redirect the wizard step or mark it handled; if a handler throws, none of the three is
		/// updated.
		/// </summary>
		internal void DoMailMergeWizardStateChange(object doc, ref int fromState, ref int toState, ref bool handled)
		{
			if(MailMergeWizardStateChange != null)
			{
				try
				{
					OBDELIXWordMailMergeStateChangeEventArgs e = new OBDELIXWordMailMergeStateChangeEventArgs(doc, fromState, toState, handled);
					MailMergeWizardStateChange(this, e);
					fromState = e.FromState;
					toState = e.ToState;
					handled = e.Handled;
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Same doc-and-window pass-through as DoWindowActivate.
		/// </summary>
		internal void DoWindowSize(object doc, object wn)
		{
			if(WindowSize != null)
			{
				try
				{
					WindowSize(this, doc, wn);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		
		/// <summary>
		/// The selection and both XML nodes are inputs only; reason is the single value a handler
		/// can change and have returned.
		/// </summary>
		internal void DoXMLSelectionChange(object sel, object oldXMLNode, object newXMLNode, ref long reason)
		{
			if(XMLSelectionChange != null)
			{
				try
				{
					OBDELIXWordXMLSelectionChangeEventArgs e = new OBDELIXWordXMLSelectionChangeEventArgs(sel, oldXMLNode, newXMLNode, reason);
					XMLSelectionChange(this, e);
					reason = e.Reason;
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// The node is passed directly; handlers cannot answer.
		/// </summary>
		internal void DoXMLValidationError(object xmlNode)
		{
			if(XMLValidationError != null)
			{
				try
				{
					XMLValidationError(this, xmlNode);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// The sync type is forwarded unchanged alongside the document.
		/// </summary>
		internal void DoDocumentSync(object doc, OBDELIXSyncEventType syncEventType)
		{
			if(DocumentSync != null)
			{
				try
				{
					DocumentSync(this, doc, syncEventType);
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// All address positions, sizes, printer name, paper feed and print flag go into the args
		/// as inputs; only e.Cancel is copied back into fCancel.
		/// </summary>
		internal void DoEPostageInsertEx(object doc, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, ref bool fCancel)
		{
			if(EPostageInsertEx != null)
			{
				try
				{
					OBDELIXWordEPostageInsertExEventArgs e = new OBDELIXWordEPostageInsertExEventArgs(doc, cpDeliveryAddrStart, cpDeliveryAddrEnd, cpReturnAddrStart, cpReturnAddrEnd, xaWidth, yaHeight, bstrPrinterName, bstrPaperFeed, fPrint, fCancel);
					EPostageInsertEx(this, e);
					fCancel = e.Cancel;
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		
		/// <summary>
		/// Same Success-to-handled mapping as DoMailMergeDataSourceValidate, but raises
		/// MailMergeDataSourceValidate2 and writes the result into handled2.
		/// </summary>
		internal void DoMailMergeDataSourceValidate2(object doc, ref bool handled2)
		{
			if(MailMergeDataSourceValidate2 != null)
			{
				try
				{
					OBDELIXHostAfterActionEventArgs e = new OBDELIXHostAfterActionEventArgs(doc, handled2);
					MailMergeDataSourceValidate2(this, e);
					handled2 = e.Success;
				}
				catch(Exception ex)
				{
					AddinModule.DoError(this, OBDELIXExternalException.Wrap(ex));
				}
			}
		}
		#endregion Word call
		
	}
}
