using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace ObroVik.SmartTag
{
	#region OBDELIXSmartTag -------------------

	/// <summary>
	/// Use the OBDELIXSmartTag objects to recognize words and phrases that appear in Microsoft® Word documents, 
	/// in Microsoft® Excel workbooks and Microsoft® PowerPoint presentations. SmartTag also supports Microsoft® InfoPath™ forms.
	/// </summary>
	[Designer("ObroVik.Design.OBDELIXSmartTagDesigner, ObroVik.Design")]
	[DesignerSerializer("ObroVik.Design.OBDELIXLocalizedStringsCodeDomSerializer, ObroVik.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	[System.Runtime.InteropServices.ComVisible(false)]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(OBDELIXSmartTag), "SmartTag.bmp")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public sealed class OBDELIXSmartTag : System.ComponentModel.Component
	{
		#region _fields
		private Container components = null;
		private string downloadURL = "";
		private OBDELIXLocalizedList caption = null;
		private string obdelixTag = "";
		private OBDELIXSmartTagActionCollection actions = null;
		private OBDELIXSmartTagKindType kind = OBDELIXSmartTagKindType.ktList;
		private OBDELIXRecognizedWordCollection recognizedWords = null;

		private EventHandler ActionNeededDelegate = null;
		private OBDELIXSmartTagPropertyPage_EventHandler PropertyPageDelegate = null;
		private OBDELIXSmartTagRecognize_EventHandler RecognizeDelegate = null;
		#endregion

		#region ActionNeeded event
		/// <summary>
		/// Occurs when the smart tag has been recognized. Use this event to change the list of actions according to the current context.
		/// </summary>
		[Description("Occurs when the smart tag has been recognized. Use this event to change the list of actions according to the current context.")]
		public event EventHandler ActionNeeded
		{
			// Synchronized accessors lock on this instance, so concurrent subscribe and
			// unsubscribe calls on the same smart tag are serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.ActionNeededDelegate += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.ActionNeededDelegate -= value; }
		}
		#endregion ActionNeeded event

		#region PropertyPage event
		/// <summary>
		/// Occurs when the user clicks the Property button on the AutoCorrect dialog box.
		/// </summary>
		[Description("Occurs when the user clicks the Property button on the AutoCorrect dialog box.")]
		public event OBDELIXSmartTagPropertyPage_EventHandler PropertyPage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.PropertyPageDelegate += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.PropertyPageDelegate -= value; }
		}
		#endregion PropertyPage event

		#region Recognize event
		/// <summary>
		/// Occurs when the host application calls the smart tag recognizer and if the 
		/// type of the smart tag recognizer is ktCustom.
		/// </summary>
		[Description("Occurs when the host application calls the smart tag recognizer and if the type of the smart tag recognizer is ktCustom.")]
		public event OBDELIXSmartTagRecognize_EventHandler Recognize
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.RecognizeDelegate += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.RecognizeDelegate -= value; }
		}
		#endregion Recognize event

		#region Ctors and Dtor
		public OBDELIXSmartTag(System.ComponentModel.IContainer container)
		{
			// The container then owns this component and disposes it with the rest of the
			// designer-generated components.
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXSmartTag()
		{
			InitializeComponent();
		}

		#region override Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The action, word and caption collections are created in InitializeComponent and
			// never replaced with null, so they can be used here without null checks.
			if( disposing )
			{
				actions.Dispose();
				recognizedWords.Clear();
				caption.Clear();
			}
			base.Dispose(disposing);
		}
		#endregion override Dispose

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.actions = new OBDELIXSmartTagActionCollection(this);
			this.recognizedWords = new OBDELIXRecognizedWordCollection(this);
			this.caption = new OBDELIXLocalizedList();
		}
		#endregion Ctors and Dtor
		
		#region Properties
		/// <summary>
		/// Returns or sets a string representing the Uniform Resource Locator (URL) for the smart tag. 
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Returns or sets a string representing the Uniform Resource Locator (URL) for the smart tag.")]
		public string DownloadURL 
		{
			get{return downloadURL;}
			set{downloadURL = value;}
		}
	
		/// <summary>
		/// The caption of the smart tag.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The caption of the smart tag.")]
		[TypeConverter("ObroVik.Design.OBDELIXLocalizedStringsConverter, ObroVik.Design")]
		public OBDELIXLocalizedList Caption
		{
			get {return caption;}
			set
			{
				caption = value;
				// A null assignment is replaced by an empty list, so Caption never returns null.
				if (caption == null) caption = new OBDELIXLocalizedList();
			}
		}

		/// <summary>
		/// A string value that uniquely identifies the smart tag.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("A string value that uniquely identifies the smart tag.")]
		public string OBDELIXTag 
		{
			get{return obdelixTag;}
			// Spaces are stripped because the tag becomes part of the smart tag name
			// "NamespaceURI#OBDELIXTag". For example, "Stock Price" is stored as "StockPrice".
			// Assigning null throws.
			set{obdelixTag = value.Replace(" ", "");}
		}

		/// <summary>
		/// The smart tag's action list.
		/// </summary>
		[Browsable(true)]
		[Description("The smart tag's action list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXSmartTagActionCollection Actions 
		{
			get{return this.actions;}
		}

		/// <summary>
		/// The type of the smart tag recognizer.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(OBDELIXSmartTagKindType.ktList)]
		[Description("The type of the smart tag recognizer.")]
		public OBDELIXSmartTagKindType Kind 
		{
			get{return this.kind;}
			set{this.kind = value;}
		}
		
		/// <summary>
		/// The list of words and phrases recognized by the smart tag recognizer.
		/// </summary>
		[Browsable(true)]
		[Description("The list of words and phrases recognized by the smart tag recognizer.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXRecognizedWordCollection RecognizedWords 
		{
			get{return this.recognizedWords;}
		}
		#endregion Properties

		#region internal section
		/// <summary>
		/// True only while at least one PropertyPage handler is attached.
		/// </summary>
		internal bool IsPropertyPage 
		{
			get
			{
				return (PropertyPageDelegate != null);
			}
		}
		
		/// <summary>
		/// With no handlers attached this does nothing. Exceptions from handlers propagate to the
		/// caller.
		/// </summary>
		internal void DoActionNeeded(Object sender, EventArgs e)
		{
			if (ActionNeededDelegate != null)
				this.ActionNeededDelegate(sender, e);
		}
		
		internal void DoPropertyPage(Object sender, int localeID)
		{
			if (PropertyPageDelegate != null)
				this.PropertyPageDelegate(sender, localeID);
		}

		internal void DoRecognize(Object sender, OBDELIXSmartTagRecognizeEventArgs e)
		{
			if (RecognizeDelegate != null)
				this.RecognizeDelegate(sender, e);
		}
		#endregion internal section
	}
	#endregion OBDELIXSmartTag
}
