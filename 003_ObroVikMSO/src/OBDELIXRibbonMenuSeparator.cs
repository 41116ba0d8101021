using System.Security;
using System.Windows.Forms;
using System.ComponentModel;
using ObroVik.MSO;
using System.Collections;

namespace ObroVik.MSO
{
#region OBDELIXRibbonMenuSeparator
/// <summary>
/// Ribbon Menu Separator component
/// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
	public class OBDELIXRibbonMenuSeparator : OBDELIXRibbonCustomControl
	{
		private bool disposed = false;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Initializes a new instance of the OBDELIXRibbonMenuSeparator class
        /// </summary>
        /// <param name="container">IContainer</param>
		public OBDELIXRibbonMenuSeparator(System.ComponentModel.IContainer container)
		{
			// The component is registered with the container before initialization, so the
			// designer tracks it from construction.
			container.Add(this);
			InitializeComponent();
		}
        /// <summary>
        /// Initializes a new instance of the OBDELIXRibbonMenuSeparator class
        /// </summary>
		public OBDELIXRibbonMenuSeparator()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Releases the unmanaged and - optionally - the managed resources used by OBDELIXRibbonMenuSeparator 
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) 
		{
			// The flag is only set on the first Dispose(true) call. Base disposal still runs on
			// every call.
			if (disposing && !disposed)
			{
				disposed = true;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// Ribbon types for which the control will be shown.
        /// </summary>
        [System.ComponentModel.EditorAttribute("ObroVik.Design.OBDELIXRibbonsEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [DefaultValue(OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrOutlookMailCompose | OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrWordDocument | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation)]
        [Description("Ribbon types for which the Ribbon control will be shown.")]
        [Browsable(true)]
        [TypeConverter("ObroVik.Design.OBDELIXRibbonsConvertor, ObroVik.Design")]
        public OBDELIXRibbons Ribbons
        {
            // Every design-time property delegates to AsRibbon, so this class stores no values of
            // its own.
            get { return AsRibbon.Ribbons; }
            set { AsRibbon.Ribbons = value; }
        }
        /// <summary>
        /// Returns or sets a string value representing the control's Id.
        /// </summary>
        [DefaultValue("")]
        [Description("A string value representing the control's Id.")]
        [Browsable(true)]
        public string Id
        {
            get { return AsRibbon.Id; }
            set { AsRibbon.Id = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertAfterMso attribute.
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted after a built-in Ribbon control identified by the IdMso specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertAfterIdMso
        {
            get { return AsRibbon.InsertAfterIdMso; }
            set { AsRibbon.InsertAfterIdMso = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertAfterQ attribute.
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted after a custom Ribbon control identified by the Id specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertAfterId
        {
            get { return AsRibbon.InsertAfterId; }
            set { AsRibbon.InsertAfterId = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertBeforeMso attribute
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted before a built-in Ribbon control identified by the IdMso specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertBeforeIdMso
        {
            get { return AsRibbon.InsertBeforeIdMso; }
            set { AsRibbon.InsertBeforeIdMso = value; }
        }
        /// <summary>
        /// Returns or sets the value of the insertBeforeQ attribute
        /// </summary>
        [DefaultValue("")]
        [Description("The control will be inserted before a custom Ribbon control identified by the Id specified in this property.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        public string InsertBeforeId
        {
            get { return AsRibbon.InsertBeforeId; }
            set { AsRibbon.InsertBeforeId = value; }
        }
        /// <summary>
        /// The caption string of the control.
        /// </summary>
        [DefaultValue("")]
        [Description("The caption string of the control.")]
        [Browsable(true)]
        [Localizable(true)]
        public string Caption
        {
            get { return AsRibbon.Caption; }
            set { AsRibbon.Caption = value; }
        }
        /// <summary>
        /// Returns the XML element type of the control.
        /// </summary>
        /// <returns></returns>
        protected override string GetXmlType()
		{
			// This string is the XML element name that the ribbon markup uses for this control.
			return "menuSeparator";
		}
        /// <summary>
        /// Returns a SortedList consisting of the attributes and their values
        /// </summary>
        /// <returns></returns>
        protected override SortedList GetAttributes()
		{
            // SortedList keeps the attribute keys in sorted order, so the generated attribute
            // order is stable whatever order the keys are added in.
            SortedList r = new SortedList();
            IADXRibbonComponent control = this.AsRibbon;
            // When the module has a namespace, the id is written as a qualified idQ under the
            // "default" prefix; otherwise it is written as a plain id. Exactly one of the two keys
            // is ever present.
            if (control.OBDELIXModule.Namespace != string.Empty)
            {
                r["idQ"] = "default:" + control.Id;
            }
            else
            {
                r["id"] = control.Id;
            }
            // Only one placement attribute is written: the first non-empty one in the order after
            // built-in, after custom, before built-in, before custom. Any other placement values
            // set at the same time are ignored.
            if (control.InsertAfterIdMso != string.Empty)
            {
                r["insertAfterMso"] = control.InsertAfterIdMso;
            }
            else if (control.InsertAfterId != string.Empty)
            {
                r["insertAfterQ"] = control.InsertAfterId;
            }
            else if (control.InsertBeforeIdMso != string.Empty)
            {
                r["insertBeforeMso"] = control.InsertBeforeIdMso;
            }
            else if (control.InsertBeforeId != string.Empty)
            {
                r["insertBeforeQ"] = control.InsertBeforeId;
            }
            // The caption is never written literally. When it is non-empty, the title is supplied
            // at runtime through the label callback. An empty caption yields a separator with no
            // title attribute at all.
            if (control.Caption != string.Empty)
            {
                r["getTitle"] = "getLabel_Callback";
            }
            return r;
		}
        /// <summary>
        /// Retrieves the OBDELIXRibbonCustomControl containing the item specified
        /// </summary>
        /// <returns></returns>
        protected override OBDELIXRibbonCustomControl GetRoot()
		{
            // The root is reached through the parent collection's owner. The separator must
            // therefore sit in a collection that has an owner, otherwise this dereference throws a
            // NullReferenceException.
            return this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}

        /// <summary>
        /// Returns the OBDELIXRibbonControlCollection instance if the Ribbon control is a container; otherwise, null(Nothing in Visual Basic)
        /// </summary>
        /// <returns></returns>
        protected override OBDELIXRibbonControlCollection GetControls()
		{
			// A separator is never a container, so it has no child controls.
			return null;
		}

        /// <summary>
        /// Returns the OBDELIXRibbonControlCollection instance associated with the component.
        /// </summary>
        /// <returns></returns>
        protected override OBDELIXRibbonControlCollection GetItems()
		{
			// A separator has no item collection either.
			return null;
		}

	}
#endregion
}
