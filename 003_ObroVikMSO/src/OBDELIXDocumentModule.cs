/*
 * Binds an add-in module to one Office document and turns the events of MS Forms controls on that
 * document into .NET events. A document module stores the document it receives in ConnectTo, then
 * walks the components of its container; for each ADXMSFormsControl it asks the subclass's
 * FindNativeControl for the native control with the same ControlName and binds the wrapper to it.
 * Excel sheet modules look controls up through the worksheet's OLEObjects, while Word modules scan
 * the document's inline shapes. Each wrapper advises itself on the native control's connection
 * point for the events interface named by EventsID, and forwards every incoming call to a .NET
 * event with itself as sender. Unbinding runs the other way: RemoveConnection disconnects every
 * wrapper, releasing its connection point and native object, before the document reference is
 * dropped; handler exceptions go to the main module's DoError rather than back into the document.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	/// <summary>
	/// An additional module bound to one Office document (a Word document, an Excel worksheet). The
	/// module connects while a document carrying the custom property PropertyId = PropertyValue is
	/// active, and then binds each of its MS Forms control components to the control of the same
	/// name on the document.
	/// </summary>
	[ToolboxItem(false), ComVisible(false)]
	[Designer("ObroVik.Design.MSFormsDesigner, ObroVik.Design", typeof(IRootDesigner))]
	public abstract class OBDELIXDocumentModule : OBDELIXAddinAdditionalModule
	{
		/// <summary>
		/// The setter of PropertyId turns null into an empty string, so this field is never null;
		/// every string property in this file follows the same rule.
		/// </summary>
		private string propertyId = String.Empty;
		private string propertyValue = String.Empty;
		/// <summary>
		/// The connected document or worksheet, set only by ConnectTo and cleared by
		/// RemoveConnection; null means not connected.
		/// </summary>
		private object documentObj = null;

		[DefaultValue(""), Browsable(true), Description("The name of the custom document property that marks the document.")]
		public string PropertyId { get { return propertyId; } set { propertyId = (value == null) ? String.Empty : value; } }

		[DefaultValue(""), Browsable(true), Description("The value of the custom document property that marks the document.")]
		public string PropertyValue { get { return propertyValue; } set { propertyValue = (value == null) ? String.Empty : value; } }

		/// <summary>
		/// Derived from the stored document alone: true as soon as ConnectTo accepts a document,
		/// even when no control could be bound.
		/// </summary>
		[Browsable(false)]
		public bool IsConnected { get { return documentObj != null; } }

		/// <summary>
		/// The document (for a sheet module, the worksheet) the module is connected to.
		/// </summary>
		protected object ConnectedObj { get { return documentObj; } }

		/// <summary>
		/// The name of the document file the module is designed for.
		/// </summary>
		public abstract string GetDocumentName();

		/// <summary>
		/// Returns the native MS Forms control called name on the connected document, or null.
		/// </summary>
		protected abstract object FindNativeControl(string name);

		/// <summary>
		/// Connects to the document, replacing an earlier connection, and binds the controls; a
		/// control missing from the document stays unbound.
		/// </summary>
		internal bool ConnectTo(object document)
		{
			// A null document is refused before any state changes, so an existing connection stays
			// as it was and false is returned.
			if (document == null)
				return false;
			// Unbinding first releases each wrapper's connection point and native control from the
			// previous document before the wrappers are bound to the new one.
			RemoveConnection();
			// The document must be stored before the loop, because FindNativeControl in both
			// subclasses reads it through ConnectedObj.
			documentObj = document;
			// Without a container there are no components to bind, but the module still counts as
			// connected and true is returned.
			if (GetContainer() != null)
				foreach (IComponent c in GetContainer().Components)
					if (c is ADXMSFormsControl)
					{
						// Module is set before the lookup, so errors raised inside the wrapper's
						// own ConnectTo can reach the main module's DoError.
						ADXMSFormsControl control = c as ADXMSFormsControl;
						control.Module = this;
						object native = null;
						// A failed lookup for one control is reported and leaves that control
						// unbound; the loop carries on with the next component.
						try { native = FindNativeControl(control.ControlName); }
						catch (Exception e) { MainModule.DoError(this, e); }
						// A null result, meaning no control of that name, leaves the wrapper
						// unbound; RemoveConnection above has already cleared its earlier binding.
						if (native != null)
							control.ConnectTo(native);
					}
			// The result only says that the document was stored; it does not report how many
			// controls were bound.
			return true;
		}

		/// <summary>
		/// Unbinds every control from its native control.
		/// </summary>
		internal void ClearControls()
		{
			// Disconnect skips fields that are already null, so unbound wrappers and repeated
			// calls only reset their state.
			if (GetContainer() != null)
				foreach (IComponent c in GetContainer().Components)
					if (c is ADXMSFormsControl)
						(c as ADXMSFormsControl).Disconnect();
		}

		/// <summary>
		/// Unbinds the controls and forgets the document; the document itself belongs to the caller.
		/// </summary>
		internal void RemoveConnection()
		{
			// Leaves IsConnected false; the document reference is only dropped, not passed to
			// Globals.ReleaseComObject as the native controls are, and the module can be connected
			// again later.
			ClearControls();
			documentObj = null;
		}

		protected override void Dispose(bool disposing)
		{
			// Controls are unbound only on explicit disposal; on the finalizer path the components
			// they refer to may already have been finalized.
			if (disposing)
				RemoveConnection();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A module bound to one worksheet, by name, of the workbooks carrying its property.
	/// </summary>
	[ToolboxItem(false), ComVisible(false)]
	public class OBDELIXExcelSheetModule : OBDELIXDocumentModule
	{
		/// <summary>
		/// Raised by DoSheetActivate; a handler exception is reported to the main module, not
		/// thrown back.
		/// </summary>
		[Description("Occurs when the module's worksheet is activated.")]
		public event EventHandler SheetActivate;
		/// <summary>
		/// Returned by GetDocumentName as the file the module is designed for; it names the
		/// workbook, not the sheet.
		/// </summary>
		private string workbook = String.Empty;
		private string worksheet = String.Empty;

		[DefaultValue(""), Browsable(true), Description("The workbook file the module is designed for.")]
		public string Workbook { get { return workbook; } set { workbook = (value == null) ? String.Empty : value; } }

		[DefaultValue(""), Browsable(true), Description("The name of the worksheet the module is bound to.")]
		public string Worksheet { get { return worksheet; } set { worksheet = (value == null) ? String.Empty : value; } }

		/// <summary>
		/// The same object as ConnectedObj, exposed under a sheet-specific name; null while not
		/// connected.
		/// </summary>
		[Browsable(false)]
		public object WorksheetObj { get { return ConnectedObj; } }

		/// <summary>
		/// The workbook that holds the connected worksheet.
		/// </summary>
		[Browsable(false)]
		public object Parent
		{
			// Reads the worksheet's Parent by late binding, which on a COM object goes through
			// IDispatch; null while not connected, and the returned workbook is not released here.
			get { return ConnectedObj == null ? null : ConnectedObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, ConnectedObj, null); }
		}

		/// <summary>
		/// The workbook name stands for the document, so every sheet module of one workbook reports
		/// the same name.
		/// </summary>
		public override string GetDocumentName() { return workbook; }

		/// <summary>
		/// The worksheet's OLEObjects(name).Object.
		/// </summary>
		protected override object FindNativeControl(string name)
		{
			// ConnectedObj is not null here, because the base ConnectTo stores the document before
			// any lookup; any exception from these COM calls propagates to that ConnectTo, which
			// reports it and leaves the control unbound.
			object oleObject = ConnectedObj.GetType().InvokeMember("OLEObjects", BindingFlags.InvokeMethod, null, ConnectedObj, new object[] { name });
			// Object is the MS Forms control inside the OLE wrapper; the wrapper is released in
			// finally whether or not the read succeeds, while the control itself is kept and later
			// released by the wrapper's Disconnect.
			try { return oleObject.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, oleObject, null); }
			finally { Globals.ReleaseComObject(oleObject); }
		}

		/// <summary>
		/// Lets the add-in raise SheetActivate from outside; a handler exception is wrapped and
		/// passed to DoError so it does not reach the caller.
		/// </summary>
		internal void DoSheetActivate()
		{
			if (SheetActivate != null)
			{
				try { SheetActivate(this, EventArgs.Empty); }
				catch (Exception e) { MainModule.DoError(this, OBDELIXExternalException.Wrap(e)); }
			}
		}
	}

	/// <summary>
	/// A module bound to the Word documents carrying its property.
	/// </summary>
	[ToolboxItem(false), ComVisible(false)]
	public class OBDELIXWordDocumentModule : OBDELIXDocumentModule
	{
		/// <summary>
		/// New, Open and Close are raised through Raise by DoNew, DoOpen and DoClose, and share its
		/// error handling.
		/// </summary>
		[Description("Occurs when a new document of the module is created.")]
		public event EventHandler New;
		[Description("Occurs when a document of the module is opened.")]
		public event EventHandler Open;
		[Description("Occurs when the document of the module is closed.")]
		public event EventHandler Close;
		/// <summary>
		/// Unlike the other events, Sync also receives the connected document and the sync type
		/// passed to DoSync.
		/// </summary>
		[Description("Occurs when the document of the module is synchronized.")]
		public event OBDELIXWordDocumentSync_EventHandler Sync;
		/// <summary>
		/// Returned by GetDocumentName; null is stored as an empty string.
		/// </summary>
		private string document = String.Empty;

		[DefaultValue(""), Browsable(true), Description("The document file the module is designed for.")]
		[Editor("ObroVik.Design.OBDELIXWordDocumentNameEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string Document { get { return document; } set { document = (value == null) ? String.Empty : value; } }

		/// <summary>
		/// The same object as ConnectedObj; null while not connected.
		/// </summary>
		[Browsable(false)]
		public object DocumentObj { get { return ConnectedObj; } }

		public override string GetDocumentName() { return document; }

		/// <summary>
		/// Looks through the document's inline shapes for the control whose Name is name.
		/// </summary>
		protected override object FindNativeControl(string name)
		{
			// Only the InlineShapes collection is searched, so a control that is not an inline
			// shape is not found and its wrapper stays unbound.
			object shapes = ConnectedObj.GetType().InvokeMember("InlineShapes", BindingFlags.GetProperty, null, ConnectedObj, null);
			try
			{
				// The collection is read from index 1 up to Count inclusive; with Count 3 the loop
				// asks for Item(1), Item(2) and Item(3), and with Count 0 it does not run.
				int count = Convert.ToInt32(shapes.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, shapes, null));
				for (int i = 1; i <= count; i++)
				{
					object shape = shapes.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, shapes, new object[] { i });
					object control = null;
					// Any exception for one shape is swallowed by the empty catch, so the scan
					// goes on with the next shape; the finally still releases the shape, even
					// after continue or return.
					try
					{
						object format = shape.GetType().InvokeMember("OLEFormat", BindingFlags.GetProperty, null, shape, null);
						// A shape with no OLE format holds no control and is skipped.
						if (format == null) continue;
						control = format.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, format, null);
						Globals.ReleaseComObject(format);
						// Names are compared by Globals.CompareOBDELIXStrings; the first match is
						// returned unreleased because the wrapper keeps it, and each non-matching
						// control is released before the next shape.
						if (Globals.CompareOBDELIXStrings(Convert.ToString(control.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, control, null)), name))
							return control;
						Globals.ReleaseComObject(control);
					}
					catch { }
					finally { Globals.ReleaseComObject(shape); }
				}
			}
			finally { Globals.ReleaseComObject(shapes); }
			// No inline shape matched, so the base ConnectTo leaves this wrapper unbound.
			return null;
		}

		/// <summary>
		/// Shared by DoNew, DoOpen and DoClose; an absent handler means nothing happens, and a
		/// handler exception is wrapped and sent to DoError.
		/// </summary>
		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				try { handler(this, EventArgs.Empty); }
				catch (Exception e) { MainModule.DoError(this, OBDELIXExternalException.Wrap(e)); }
			}
		}
		internal void DoNew() { Raise(New); }
		internal void DoOpen() { Raise(Open); }
		internal void DoClose() { Raise(Close); }
		/// <summary>
		/// Passes ConnectedObj as the document, which is null if called while the module is not
		/// connected.
		/// </summary>
		internal void DoSync(OBDELIXSyncEventType syncEventType)
		{
			if (Sync != null)
			{
				try { Sync(this, ConnectedObj, syncEventType); }
				catch (Exception e) { MainModule.DoError(this, OBDELIXExternalException.Wrap(e)); }
			}
		}
	}

	/// <summary>
	/// An MS Forms control on a document module's document, named by ControlName. Once bound it
	/// receives the control's events through the connection point of its event interface and
	/// raises them; handler exceptions go to the add-in module's DoError.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false)]
	public abstract class ADXMSFormsControl : Component
	{
		/// <summary>
		/// These three events are common to every control type; subclasses raise them through
		/// DoBeforeDragOver, DoBeforeDropOrPaste and DoControlError.
		/// </summary>
		[Description("Occurs when data is dragged over the control.")]
		public event OBDELIXMsfBeforeDragOver_EventHandler BeforeDragOver;
		[Description("Occurs when data is dropped or pasted onto the control.")]
		public event OBDELIXMsfBeforeDropOrPaste_EventHandler BeforeDropOrPaste;
		[Description("Occurs when the control detects an error.")]
		public event OBDELIXMsfError_EventHandler Error;
		private string controlName = String.Empty;
		/// <summary>
		/// The native control the wrapper is bound to; it is released by Disconnect, so it must not
		/// be released elsewhere while bound.
		/// </summary>
		private object controlObj = null;
		/// <summary>
		/// Found on the native control for EventsID; cookie holds the value Advise returned, and 0
		/// means no advise is active.
		/// </summary>
		private UCOMIConnectionPoint connectionPoint = null;
		private int cookie = 0;
		/// <summary>
		/// Set by the document module's ConnectTo; DoError needs it to reach the main module, and
		/// without it errors are dropped.
		/// </summary>
		internal OBDELIXDocumentModule Module = null;

		[DefaultValue(""), Browsable(true), Description("The name of the control on the document.")]
		public string ControlName { get { return controlName; } set { controlName = (value == null) ? String.Empty : value; } }

		[Browsable(false)]
		public object ControlObj { get { return controlObj; } }

		/// <summary>
		/// Each subclass returns the GUID of the events interface it implements, so the connection
		/// point found matches the calls the native control will make into this wrapper.
		/// </summary>
		protected abstract Guid EventsID { get; }

		internal bool ConnectTo(object control)
		{
			// Any earlier binding is released first, so ConnectTo can be called again on the same
			// wrapper without leaking the old advise.
			Disconnect();
			// Stored before advising, so even if advising fails the control is still held and is
			// released by the next Disconnect.
			controlObj = control;
			try
			{
				// FindConnectionPoint takes the GUID by ref, so it is copied into a local; the
				// cast throws if the native object is not a connection point container, and that
				// exception goes to DoError.
				Guid riid = EventsID;
				((UCOMIConnectionPointContainer)control).FindConnectionPoint(ref riid, out connectionPoint);
				// Advise registers this wrapper as the sink, so the native control calls the
				// subclass's explicit interface methods for the events interface named by
				// EventsID.
				if (connectionPoint != null)
					connectionPoint.Advise(this, out cookie);
			}
			catch (Exception e) { DoError(e); }
			// True only when Advise handed back a cookie; a missing connection point or a failed
			// advise leaves cookie 0 and gives false.
			return cookie != 0;
		}

		internal void Disconnect()
		{
			try
			{
				// Unadvise runs only while advised; its failure is ignored so that the releases in
				// finally still happen.
				if (cookie != 0 && connectionPoint != null)
					connectionPoint.Unadvise(cookie);
			}
			catch { }
			finally
			{
				// Release and reset sit in finally, so after Disconnect the wrapper is always
				// unbound: no connection point, no control, cookie 0.
				if (connectionPoint != null) Globals.ReleaseComObject(connectionPoint);
				if (controlObj != null) Globals.ReleaseComObject(controlObj);
				connectionPoint = null;
				controlObj = null;
				cookie = 0;
			}
		}

		private void DoError(Exception e)
		{
			// Errors are dropped when the wrapper was never attached to a module or the module has
			// no main module.
			if (Module != null && Module.MainModule != null)
				Module.MainModule.DoError(this, e);
		}

		/// <summary>
		/// Calls the handlers with this control as the sender, followed by args.
		/// </summary>
		protected void Raise(Delegate handler, params object[] args)
		{
			// With no subscribers the event is not raised and no argument array is built.
			if (handler == null)
				return;
			// Builds the argument list with the sender first, then args in order:
			// MouseDown(button, shift, x, y) becomes [this, button, shift, x, y], five entries
			// matching the delegate's parameters.
			object[] all = new object[args.Length + 1];
			all[0] = this;
			args.CopyTo(all, 1);
			// DynamicInvoke wraps a handler's exception in TargetInvocationException, so the inner
			// exception is taken out, wrapped and reported; any other exception, such as one for a
			// parameter mismatch, is not caught here.
			try { handler.DynamicInvoke(all); }
			catch (TargetInvocationException e) { DoError(OBDELIXExternalException.Wrap(e.InnerException)); }
		}
		/// <summary>
		/// The three Do methods give every subclass one place to raise the events shared by all
		/// controls; the arguments are passed on unchanged, including the object-typed cancel and
		/// effect values.
		/// </summary>
		protected void DoBeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { Raise(BeforeDragOver, cancel, data, x, y, dragState, effect, shift); }
		protected void DoBeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { Raise(BeforeDropOrPaste, cancel, action, data, x, y, effect, shift); }
		protected void DoControlError(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { Raise(Error, number, description, sCode, source, helpFile, helpContext, cancelDisplay); }

		protected override void Dispose(bool disposing)
		{
			// Unadvising and releasing happen only on explicit disposal, as in the document
			// module.
			if (disposing)
				Disconnect();
			base.Dispose(disposing);
		}
	}

	/// <summary>The events of a command button on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsCommandButton : ADXMSFormsControl, IMSFormsButtonEvents
	{
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Adding itself to the container is what lets the document module's ConnectTo find this
		/// wrapper among the container's Components and bind it.
		/// </summary>
		public ADXMSFormsCommandButton(IContainer container) { container.Add(this); }
		public ADXMSFormsCommandButton() { }
		/// <summary>
		/// Names the events interface this class implements, so Advise on that connection point
		/// delivers calls to the methods below.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsButtonEvents).GUID; } }
		void IMSFormsButtonEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsButtonEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		/// <summary>
		/// Each interface method forwards its arguments unchanged to Raise, so an event with no
		/// subscribers costs only the null check.
		/// </summary>
		void IMSFormsButtonEvents.Click() { Raise(Click); }
		void IMSFormsButtonEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsButtonEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsButtonEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsButtonEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsButtonEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsButtonEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsButtonEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsButtonEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a check box on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsCheckBox : ADXMSFormsControl, IMSFormsCheckBoxEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsCheckBox(IContainer container) { container.Add(this); }
		public ADXMSFormsCheckBox() { }
		/// <summary>
		/// Selects the check box events interface, which adds Change to the common events.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsCheckBoxEvents).GUID; } }
		void IMSFormsCheckBoxEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsCheckBoxEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		/// <summary>
		/// Raised with no arguments beyond the sender, as the COM event carries none.
		/// </summary>
		void IMSFormsCheckBoxEvents.Change() { Raise(Change); }
		void IMSFormsCheckBoxEvents.Click() { Raise(Click); }
		void IMSFormsCheckBoxEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsCheckBoxEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsCheckBoxEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsCheckBoxEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsCheckBoxEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsCheckBoxEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsCheckBoxEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsCheckBoxEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a combo box on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsComboBox : ADXMSFormsControl, IMSFormsComboBoxEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		/// <summary>
		/// Raised when the drop button of the combo box is clicked, with no arguments beyond the
		/// sender.
		/// </summary>
		public event OBDELIXAction_EventHandler DropButtonClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsComboBox(IContainer container) { container.Add(this); }
		public ADXMSFormsComboBox() { }
		/// <summary>
		/// Selects the combo box events interface, the only one here besides the text box's with
		/// DropButtonClick.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsComboBoxEvents).GUID; } }
		void IMSFormsComboBoxEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsComboBoxEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsComboBoxEvents.Change() { Raise(Change); }
		void IMSFormsComboBoxEvents.Click() { Raise(Click); }
		void IMSFormsComboBoxEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsComboBoxEvents.DropButtonClick() { Raise(DropButtonClick); }
		void IMSFormsComboBoxEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsComboBoxEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsComboBoxEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsComboBoxEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsComboBoxEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsComboBoxEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsComboBoxEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of an image on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsImage : ADXMSFormsControl, IMSFormsImageEvents
	{
		/// <summary>
		/// The image offers no key or Change events; only mouse, click and the three common events
		/// arrive.
		/// </summary>
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsImage(IContainer container) { container.Add(this); }
		public ADXMSFormsImage() { }
		/// <summary>
		/// Selects the image events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsImageEvents).GUID; } }
		void IMSFormsImageEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsImageEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsImageEvents.Click() { Raise(Click); }
		void IMSFormsImageEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsImageEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsImageEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsImageEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsImageEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a label on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsLabelControl : ADXMSFormsControl, IMSFormsLabelControlEvents
	{
		/// <summary>
		/// Like the image, the label offers only mouse, click and the three common events.
		/// </summary>
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsLabelControl(IContainer container) { container.Add(this); }
		public ADXMSFormsLabelControl() { }
		/// <summary>
		/// Selects the label events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsLabelControlEvents).GUID; } }
		void IMSFormsLabelControlEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsLabelControlEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsLabelControlEvents.Click() { Raise(Click); }
		void IMSFormsLabelControlEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsLabelControlEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsLabelControlEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsLabelControlEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsLabelControlEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a list box on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsListBox : ADXMSFormsControl, IMSFormsListBoxEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsListBox(IContainer container) { container.Add(this); }
		public ADXMSFormsListBox() { }
		/// <summary>
		/// Selects the list box events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsListBoxEvents).GUID; } }
		void IMSFormsListBoxEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsListBoxEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		/// <summary>
		/// Forwarded as Change with only the sender; the new selection has to be read from
		/// ControlObj.
		/// </summary>
		void IMSFormsListBoxEvents.Change() { Raise(Change); }
		void IMSFormsListBoxEvents.Click() { Raise(Click); }
		void IMSFormsListBoxEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsListBoxEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsListBoxEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsListBoxEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsListBoxEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsListBoxEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsListBoxEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsListBoxEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of an option button on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsOptionButton : ADXMSFormsControl, IMSFormsOptionButtonEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsOptionButton(IContainer container) { container.Add(this); }
		public ADXMSFormsOptionButton() { }
		/// <summary>
		/// Selects the option button events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsOptionButtonEvents).GUID; } }
		void IMSFormsOptionButtonEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsOptionButtonEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsOptionButtonEvents.Change() { Raise(Change); }
		void IMSFormsOptionButtonEvents.Click() { Raise(Click); }
		void IMSFormsOptionButtonEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsOptionButtonEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsOptionButtonEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsOptionButtonEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsOptionButtonEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsOptionButtonEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsOptionButtonEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsOptionButtonEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a scroll bar on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsScrollBar : ADXMSFormsControl, IMSFormsScrollBarEvents
	{
		/// <summary>
		/// The scroll bar offers no click or mouse events; Scroll is its own event and Change the
		/// common value event.
		/// </summary>
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXAction_EventHandler Scroll;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsScrollBar(IContainer container) { container.Add(this); }
		public ADXMSFormsScrollBar() { }
		/// <summary>
		/// Selects the scroll bar events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsScrollBarEvents).GUID; } }
		void IMSFormsScrollBarEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsScrollBarEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsScrollBarEvents.Change() { Raise(Change); }
		void IMSFormsScrollBarEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsScrollBarEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsScrollBarEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsScrollBarEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		/// <summary>
		/// Raised with only the sender; the position has to be read from ControlObj.
		/// </summary>
		void IMSFormsScrollBarEvents.Scroll() { Raise(Scroll); }
	}

	/// <summary>The events of a spin button on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsSpinButton : ADXMSFormsControl, IMSFormsSpinButtonEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		/// <summary>
		/// SpinUp and SpinDown are raised separately with only the sender, while Change carries no
		/// direction.
		/// </summary>
		public event OBDELIXAction_EventHandler SpinUp;
		public event OBDELIXAction_EventHandler SpinDown;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsSpinButton(IContainer container) { container.Add(this); }
		public ADXMSFormsSpinButton() { }
		/// <summary>
		/// Selects the spin button events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsSpinButtonEvents).GUID; } }
		void IMSFormsSpinButtonEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsSpinButtonEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		void IMSFormsSpinButtonEvents.Change() { Raise(Change); }
		void IMSFormsSpinButtonEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsSpinButtonEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsSpinButtonEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsSpinButtonEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsSpinButtonEvents.SpinUp() { Raise(SpinUp); }
		void IMSFormsSpinButtonEvents.SpinDown() { Raise(SpinDown); }
	}

	/// <summary>The events of a text box on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsTextBox : ADXMSFormsControl, IMSFormsTextBoxEvents
	{
		/// <summary>
		/// The text box offers no Click event; mouse, key, Change, DblClick and DropButtonClick are
		/// its events.
		/// </summary>
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXAction_EventHandler DropButtonClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsTextBox(IContainer container) { container.Add(this); }
		public ADXMSFormsTextBox() { }
		/// <summary>
		/// Selects the text box events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsTextBoxEvents).GUID; } }
		void IMSFormsTextBoxEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsTextBoxEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		/// <summary>
		/// Raised on each change of the text, with only the sender; the text has to be read from
		/// ControlObj.
		/// </summary>
		void IMSFormsTextBoxEvents.Change() { Raise(Change); }
		void IMSFormsTextBoxEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsTextBoxEvents.DropButtonClick() { Raise(DropButtonClick); }
		void IMSFormsTextBoxEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsTextBoxEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsTextBoxEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsTextBoxEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsTextBoxEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsTextBoxEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsTextBoxEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}

	/// <summary>The events of a toggle button on the document.</summary>
	[ToolboxItem(false), DesignTimeVisible(true), ComVisible(false), ClassInterface(ClassInterfaceType.None)]
	public class ADXMSFormsToggleButton : ADXMSFormsControl, IMSFormsToggleButtonEvents
	{
		public event OBDELIXChange_EventHandler Change;
		public event OBDELIXClick_EventHandler Click;
		public event OBDELIXMsfDblClick_EventHandler DblClick;
		public event OBDELIXMsfKeyDown_EventHandler KeyDown;
		public event OBDELIXMsfKeyPress_EventHandler KeyPress;
		public event OBDELIXMsfKeyUp_EventHandler KeyUp;
		public event OBDELIXMsfMouseDown_EventHandler MouseDown;
		public event OBDELIXMsfMouseMove_EventHandler MouseMove;
		public event OBDELIXMsfMouseUp_EventHandler MouseUp;
		/// <summary>
		/// Added to the container so the document module's ConnectTo binds it by ControlName.
		/// </summary>
		public ADXMSFormsToggleButton(IContainer container) { container.Add(this); }
		public ADXMSFormsToggleButton() { }
		/// <summary>
		/// Selects the toggle button events interface that the methods below implement.
		/// </summary>
		protected override Guid EventsID { get { return typeof(IMSFormsToggleButtonEvents).GUID; } }
		void IMSFormsToggleButtonEvents.BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift) { DoBeforeDragOver(cancel, data, x, y, dragState, effect, shift); }
		void IMSFormsToggleButtonEvents.BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift) { DoBeforeDropOrPaste(cancel, action, data, x, y, effect, shift); }
		/// <summary>
		/// Change and Click arrive as separate COM events and are raised separately, each with only
		/// the sender.
		/// </summary>
		void IMSFormsToggleButtonEvents.Change() { Raise(Change); }
		void IMSFormsToggleButtonEvents.Click() { Raise(Click); }
		void IMSFormsToggleButtonEvents.DblClick(object cancel) { Raise(DblClick, cancel); }
		void IMSFormsToggleButtonEvents.Error(short number, object description, long sCode, string source, string helpFile, long helpContext, object cancelDisplay) { DoControlError(number, description, sCode, source, helpFile, helpContext, cancelDisplay); }
		void IMSFormsToggleButtonEvents.KeyDown(object keyCode, short shift) { Raise(KeyDown, keyCode, shift); }
		void IMSFormsToggleButtonEvents.KeyPress(object keyAscii) { Raise(KeyPress, keyAscii); }
		void IMSFormsToggleButtonEvents.KeyUp(object keyCode, short shift) { Raise(KeyUp, keyCode, shift); }
		void IMSFormsToggleButtonEvents.MouseDown(short button, short shift, float x, float y) { Raise(MouseDown, button, shift, x, y); }
		void IMSFormsToggleButtonEvents.MouseMove(short button, short shift, float x, float y) { Raise(MouseMove, button, shift, x, y); }
		void IMSFormsToggleButtonEvents.MouseUp(short button, short shift, float x, float y) { Raise(MouseUp, button, shift, x, y); }
	}
}
