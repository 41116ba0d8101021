/*
 * Provides a modal design-time editor for a collection value. EditValue gets the Windows Forms
 * editor service and shows whatever form the overridable CreateCollectionForm returns. Around that
 * dialog it opens a designer transaction, subscribes to component-change events, and returns the
 * form's EditValue only when the dialog ends with OK. The nested form lists items in a TreeView
 * beside a PropertyGrid and keeps a dirty flag. On OK it writes the children of the first root
 * node back through Items, which calls the editor's SetItems between change notifications. The
 * form also saves its size and position to the registry when it closes and restores them each time
 * it becomes visible.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    /// <summary>
    /// UITypeEditor that edits a whole collection in one modal session; each call to EditValue
    /// builds, shows and disposes its own form.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXCustomTreeViewCollectionEditor : UITypeEditor
    {
        /// <summary>
        /// Static, so it is shared by every editor instance; it holds the form only while
        /// ShowEditorDialog runs inside EditValue and is reset to null in that call's finally
        /// block.
        /// </summary>
        internal static OBDELIXCustomCollectionForm ActiveInstance = null;
        /// <summary>
        /// Created at the start of each EditValue session and disposed and nulled at its end, so it
        /// is null between sessions.
        /// </summary>
        private OBDELIXCustomCollectionForm collectionForm;
        private Type collectionItemType;
        /// <summary>
        /// Set only while EditValue is showing the dialog; Context, GetService and everything
        /// routed through them return null outside that window.
        /// </summary>
        private ITypeDescriptorContext context;
        /// <summary>
        /// Both flags are reset to false at the start of each session; after the first forwarded
        /// event of a kind, later events of that kind are swallowed until the next session.
        /// </summary>
        private bool ignoreChangedEvents;
        private bool ignoreChangingEvents;
        /// <summary>
        /// Lazily filled cache behind NewItemTypes.
        /// </summary>
        private Type[] newItemTypes;
        private Type type;
        /// <summary>
        /// Handed out unchanged by CreateNewItemTypes; stays null unless a subclass assigns it.
        /// </summary>
        protected Type[] types = null;
        /// <summary>
        /// Re-entrancy guard: while a dialog is open, a nested EditValue call returns its value
        /// untouched instead of opening a second form.
        /// </summary>
        private bool opened = false;

        /// <summary>
        /// The type passed here becomes CollectionType, which CreateCollectionItemType scans for an
        /// item property.
        /// </summary>
        public OBDELIXCustomTreeViewCollectionEditor(Type type)
        {
            this.ignoreChangedEvents = false;
            this.ignoreChangingEvents = false;
            this.type = type;
        }

        /// <summary>
        /// Returns the protected types array as is; because NewItemTypes caches only a non-null
        /// result, a null array is fetched again on every read.
        /// </summary>
        protected Type[] CreateNewItemTypes()
        {
            return this.types;
        }

        /// <summary>
        /// Returns false only when a non-null value carries an InheritanceAttribute whose level is
        /// anything but NotInherited; null values and values without that attribute count as
        /// removable.
        /// </summary>
        protected virtual bool CanRemoveInstance(object value)
        {
            IComponent component = value as IComponent;
            if (value != null)
            {
                InheritanceAttribute attribute = (InheritanceAttribute)TypeDescriptor.GetAttributes(component)[typeof(InheritanceAttribute)];
                if ((attribute != null) && (attribute.InheritanceLevel != InheritanceLevel.NotInherited))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Default allows multi-selection; the nested form's override of the same name just
        /// forwards here.
        /// </summary>
        protected virtual bool CanSelectMultipleInstances()
        {
            return true;
        }

        /// <summary>
        /// Base returns null; EditValue calls CreateDesigner on the result at once, so the form it
        /// shows comes from this method.
        /// </summary>
        protected virtual OBDELIXCustomCollectionForm CreateCollectionForm()
        {
            return null;
        }


        /// <summary>
        /// Takes the type of the first public property named "Item" or "Items" in the order
        /// GetProperties returns them. For example, a collection with a C# indexer this[int]
        /// returning Foo exposes an "Item" property, so Foo is the item type. With no match it
        /// falls back to object, and CollectionItemType caches that result.
        /// </summary>
        protected virtual Type CreateCollectionItemType()
        {
            PropertyInfo[] props = this.CollectionType.GetProperties();
            for (int i = 0; i < props.Length; i++) 
            {
                if (props[i].Name.Equals("Item") || props[i].Name.Equals("Items")) 
                {
                    return props[i].PropertyType;
                }
            }
            return typeof(object);
        }


        /// <summary>
        /// Looks up the designer host through Context, so outside an EditValue session the host is
        /// null and the reflection fallback in the static overload is used.
        /// </summary>
        protected virtual object CreateInstance(Type itemType)
        {
            return CreateInstance(itemType, (IDesignerHost)GetService(typeof(IDesignerHost)), null);
        }


        /// <summary>
        /// Components are created through the designer host so they get a site and the given name,
        /// and a ComponentDesigner gets to apply its defaults.
        /// </summary>
        internal static object CreateInstance(Type itemType, IDesignerHost host, string name)
        {
            object instance = null;
            if (typeof(IComponent).IsAssignableFrom(itemType) && (host != null)) 
            {
                instance = host.CreateComponent(itemType, name);
                IDesigner designer = host.GetDesigner((IComponent)instance);
                if (designer is ComponentDesigner) 
                {
                    ((ComponentDesigner)designer).OnSetComponentDefaults();
                }
            }
            // Used for non-components, when there is no host, or when the host returns null;
            // Activator with null arguments needs a public parameterless constructor and throws
            // MissingMethodException without one.
            if (instance == null) 
            {
                instance = Activator.CreateInstance(itemType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance, null, null, null);
            }
            return instance;
        }


        /// <summary>
        /// Components are removed through the host so the designer also drops them from the design
        /// surface; with no host they are only disposed, and non-component values are left alone.
        /// </summary>
        protected virtual void DestroyInstance(object instance)
        {
            if (instance is IComponent) 
            {
                IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                if (host != null) 
                {
                    host.DestroyComponent((IComponent)instance);
                }
                else 
                {
                    ((IComponent)instance).Dispose();
                }
            }
        }


        /// <summary>
        /// Forwards one change notification per session to the property being edited when some
        /// object other than the context's own instance changes. The flag keeps a series of item
        /// edits from raising repeated notifications on the owner.
        /// </summary>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (!this.ignoreChangedEvents && (sender != this.Context.Instance)) 
            {
                this.ignoreChangedEvents = true;
                this.Context.OnComponentChanged();
            }
        }


        /// <summary>
        /// Same single-shot forwarding as OnComponentChanged, for the changing notification that
        /// must come before a change.
        /// </summary>
        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            if (!this.ignoreChangingEvents && (sender != this.Context.Instance)) 
            {
                this.ignoreChangingEvents = true;
                this.Context.OnComponentChanging();
            }
        }


        /// <summary>
        /// Returns the form's EditValue when the dialog closes with OK; otherwise it returns the
        /// value it was given.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null provider means no dialog can be shown, and opened means this editor is
            // already inside a session.
            if (provider == null || opened) return value;

            try
            {
                // Set before any work so a nested call is blocked; the outermost finally clears it
                // even on early returns or exceptions.
                opened = true;

                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // Without an editor service no dialog can be shown; the finally below still clears
                // opened.
                if (edSvc == null) 
                {
                    return value;
                }
                // Assigned before the try so the matching finally can destroy and dispose whatever
                // form was created.
                this.collectionForm = this.CreateCollectionForm();
                try 
                {
                    bool commitChanges = true;
                    // The context must be stored first, because GetService and the form's service
                    // lookups below go through Context.
                    this.context = context;
                    this.collectionForm.CreateDesigner();
                    // Setting EditValue also calls the form's OnEditValueChanged, so the form sees
                    // the collection after its designer exists.
                    this.collectionForm.EditValue = value;
                    // Reset here so this session can forward its own first changing and changed
                    // events.
                    this.ignoreChangingEvents = false;
                    this.ignoreChangedEvents = false;
                    DesignerTransaction transaction = null;
                    IComponentChangeService service = null;
                    IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                    try 
                    {
                        // A transaction is only opened when a designer host exists; its
                        // description reads CollectionItemType, which triggers the lazy item-type
                        // lookup.
                        if (host != null)
                        {
                            transaction = host.CreateTransaction("Creating an instance of the  '" + this.CollectionItemType.Name + "' type.");
                        }
                    }
                    catch(CheckoutException cex)
                    {
                        // A canceled checkout ends the session with the original value, while the
                        // finally blocks still dispose the form; any other checkout failure
                        // propagates.
                        if(cex != CheckoutException.Canceled) throw cex;
                        return value;
                    }
                    // The change service is only taken from a host, so without a host no change
                    // events are forwarded.
                    service = host != null ? (IComponentChangeService)host.GetService(typeof(IComponentChangeService)) : null;
                    if (service != null) 
                    {
                        service.ComponentChanged +=
                            new ComponentChangedEventHandler(OnComponentChanged);
                        service.ComponentChanging +=
                            new ComponentChangingEventHandler(OnComponentChanging);
                    }
                    // Published for the lifetime of the dialog only; cleared again in the finally
                    // below.
                    OBDELIXCustomTreeViewCollectionEditor.ActiveInstance = collectionForm;
                    try 
                    {
                        // Any result other than OK, including Cancel set by the form's OK handler
                        // when nothing changed, cancels the transaction and keeps the original
                        // value.
                        if (this.collectionForm.ShowEditorDialog(edSvc) == DialogResult.OK) 
                        {
                            value = this.collectionForm.EditValue;
                        }
                        else 
                        {
                            commitChanges = false;
                        }
                    }
                    finally 
                    {
                        // Teardown clears the context and active form, then commits or cancels the
                        // transaction, then unsubscribes. An exception thrown from the dialog
                        // leaves commitChanges true, so the transaction is committed in that case.
                        this.context = null;
                        OBDELIXCustomTreeViewCollectionEditor.ActiveInstance = null;
                        this.collectionForm.EditValue = null;
                        if (transaction != null) 
                        {
                            if (commitChanges)
                            {
                                transaction.Commit();
                            }
                            else 
                            {
                                transaction.Cancel();
                            }
                        }
                        if (service != null) 
                        {
                            service.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
                            service.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
                        }
                    }
                }
                finally 
                {
                    // DestroyDesigner runs before Dispose, so a subclass can release designer
                    // state while the form's controls still exist.
                    if (this.collectionForm != null) 
                    {
                        this.collectionForm.DestroyDesigner();
                        this.collectionForm.Dispose();
                        this.collectionForm = null;
                    }
                }
            }
            finally
            {
                // Cleared last so a nested call stays blocked until the form has been disposed.
                opened = false;
            }
            return value;
        }


        /// <summary>
        /// Modal style makes the property grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }


        /// <summary>
        /// Returns a snapshot array, so changing the array does not touch the collection; null and
        /// non-ICollection values give an empty array. For example, a three-item list yields a new
        /// three-element array in enumeration order.
        /// </summary>
        protected virtual object[] GetItems(object editValue)
        {
            if ((editValue == null) || !(editValue is ICollection))
            {
                return new object[0];
            }
            ArrayList list = new ArrayList();
            foreach (object obj in (ICollection)editValue)
            {
                list.Add(obj);
            }
            object[] array = new object[list.Count];
            list.CopyTo(array, 0);
            return array;
        }


        /// <summary>
        /// Routes through the current context, so it returns null whenever no session is active.
        /// </summary>
        protected object GetService(Type serviceType)
        {
            if (this.Context != null) 
            {
                return this.Context.GetService(serviceType);
            }
            return null;
        }


        /// <summary>
        /// Checks only components that have no site, fetches the inheritance service at most once
        /// on first need, and returns true at the first item marked InheritedReadOnly.
        /// </summary>
        private bool IsAnyObjectInheritedReadOnly(object[] items)
        {
            bool serviceFetched = false;
            IInheritanceService service = null;
            foreach (object item in items)
            {
                IComponent comp = item as IComponent;
                // Sited components are skipped entirely; only unsited ones are asked about.
                if ((comp != null) && (comp.Site == null))
                {
                    if (!serviceFetched)
                    {
                        serviceFetched = true;
                        if (this.Context != null)
                        {
                            service = (IInheritanceService)this.Context.GetService(typeof(IInheritanceService));
                        }
                    }
                    if ((service != null) && service.GetInheritanceAttribute(comp).Equals(InheritanceAttribute.InheritedReadOnly))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Replaces the contents of an IList in place by clearing it and adding the given values in
        /// order, then returns the same reference. A null editValue comes back as null, and
        /// non-IList values come back unchanged.
        /// </summary>
        protected virtual object SetItems(object editValue, object[] value)
        {
            if (editValue != null) 
            {
                object[] items = this.GetItems(editValue);
                if (!(editValue is IList)) 
                {
                    return editValue;
                }
                IList list = (IList)editValue;
                list.Clear();
                for (int i = 0; i < value.Length; i++) 
                {
                    list.Add(value[i]);
                }
            }
            return editValue;
        }


        /// <summary>
        /// Shows the keyword from HelpTopic, which is an empty string unless overridden; does
        /// nothing when the help service is missing.
        /// </summary>
        protected virtual void ShowHelp()
        {
            IHelpService service = this.GetService(typeof(IHelpService)) as IHelpService;
            if (service != null)
            {
                service.ShowHelpFromKeyword(this.HelpTopic);
            }
        }


        /// <summary>
        /// Computed once per editor; even the object fallback is cached, since it is non-null.
        /// </summary>
        protected Type CollectionItemType
        {
            get 
            {
                if (this.collectionItemType == null) 
                {
                    this.collectionItemType = this.CreateCollectionItemType();
                }
                return this.collectionItemType;
            }
        }


        protected Type CollectionType
        {
            get 
            {
                return this.type;
            }
        }


        protected ITypeDescriptorContext Context
        {
            get 
            {
                return this.context;
            }
        }


        protected virtual string HelpTopic
        {
            get 
            {
                return "";
            }
        }


        /// <summary>
        /// Cached only once CreateNewItemTypes yields a non-null array.
        /// </summary>
        protected Type[] NewItemTypes
        {
            get 
            {
                if (this.newItemTypes == null) 
                {
                    this.newItemTypes = this.CreateNewItemTypes();
                }
                return this.newItemTypes;
            }
        }

        /// <summary>
        /// Dialog that shows the collection as a tree next to a property grid. It reaches services,
        /// item types and the edit value through the owning editor, so most members need the
        /// constructor that takes an editor.
        /// </summary>
        [ComVisible(false)]
        public class OBDELIXCustomCollectionForm : Form
        {
            /// <summary>
            /// Values of editableState: 0 means the CollectionEditable getter recomputes each time,
            /// 1 forces editable, 2 forces read-only; the getter and setter use the literals 0, 1
            /// and 2 directly.
            /// </summary>
            private const short EditableDynamic = 0;
            private const short EditableNo = 2;
            private const short EditableYes = 1;
            private short editableState;
            private OBDELIXCustomTreeViewCollectionEditor editor;
            /// <summary>
            /// Backing field for EditValue; the editor sets it before showing the form and sets it
            /// to null during teardown.
            /// </summary>
            private object value;
            /// <summary>
            /// Cleared on a successful OK; originalItems is also enumerated by OnComponentChanged
            /// while the form is not dirty, so it must be assigned before change events reach the
            /// form.
            /// </summary>
            protected ArrayList createdItems;
            /// <summary>
            /// Set by property-grid edits or by a change to one of originalItems; when it is false,
            /// OK ends the dialog as Cancel without writing anything.
            /// </summary>
            protected bool dirty;
            protected ArrayList originalItems;
            protected Button addButton;
            protected Button cancelButton;
            protected Button addDownButton;
            /// <summary>
            /// A TreeView despite its name; OK reads only the children of its first root node, in
            /// display order.
            /// </summary>
            protected TreeView listBox;
            protected PropertyGrid propertyBrowser;
            protected Button downButton;
            protected Button okButton;
            protected Button helpButton;
            protected Label membersLabel;
            protected Label propertiesLabel;
            protected Button upButton;
            protected Button removeButton;
            protected GroupBox groupBox1;
            protected System.Windows.Forms.Panel topPanel;
			protected System.Windows.Forms.Panel leftPanel;

            /// <summary>
            /// The Closing handler cancels every close until the OK handler's finally has set this
            /// to true.
            /// </summary>
            protected bool collectionUpdated = false;
            /// <summary>
            /// Captured from membersLabel's position before InitializeComponent moves it down below
            /// the top panel.
            /// </summary>
            protected int originalTableShift = 0;
            protected int originalTableShift2 = 0;
            /// <summary>
            /// Captured from the tree's height before InitializeComponent resizes it.
            /// </summary>
            protected int originalTableHeight = 0;
            protected int originalTableWidth = 0;

            /// <summary>
            /// The node being dragged; non-null only during an internal drag, and it suppresses
            /// UpdateEnabled while DragOver moves the selection.
            /// </summary>
            protected System.Windows.Forms.TreeNode dragNode = null;
            /// <summary>
            /// Last node highlighted during DragOver, so the selection is only changed when the
            /// hovered node changes.
            /// </summary>
            protected System.Windows.Forms.TreeNode tempDropNode = null;
            protected System.Windows.Forms.ImageList imageListDrag;
            /// <summary>
            /// Auto-scroll timer for drags; it runs from DragEnter until the drop, a drag leave, a
            /// mouse up or OK.
            /// </summary>
            private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            /// <summary>
            /// Builds the controls only: no editor, no load, visibility or close handlers, and no
            /// timer tick. GetService falls back to the base Form here because editor stays null.
            /// </summary>
            public OBDELIXCustomCollectionForm()
            {
                InitializeComponent();                
            }

            /// <summary>
            /// The working constructor: it stores the editor, hooks the load, visibility and close
            /// events, and wires the auto-scroll timer.
            /// </summary>
            public OBDELIXCustomCollectionForm(OBDELIXCustomTreeViewCollectionEditor editor)
            {
                this.editableState = 0;
                this.editor = editor;
                InitializeComponent();                

                this.Load += new EventHandler(this.Form_Load);
                this.VisibleChanged += new EventHandler(this.Form_VisibleChanged);
                this.Closed += new EventHandler(this.Form_FormClosed);

                // At 200 ms the tree scrolls about five nodes per second while the pointer rests
                // near an edge during a drag.
                this.timer.Interval = 200;
                this.timer.Tick += new EventHandler(timer_Tick);
                // Runs after InitializeComponent so the form's font is already in place for the
                // height calculation.
                this.AdjustListBoxItemHeight();
            }

            /// <summary>
            /// Loads each control's properties from the resources of the editor type, then moves
            /// them down by the hidden top panel's height plus 2 (120 + 2 = 122 px) and widens them
            /// by difX14, half the tree's resource width. For example, a tree 200 wide gives difX14
            /// = 100: the tree becomes 300 wide and its height changes by 100 − 122. Controls to
            /// its right shift 100 px right, and the form grows 200 wide and 100 tall.
            /// </summary>
            private void InitializeComponent()
            {
                ResourceManager resources = new ResourceManager(typeof(OBDELIXCustomTreeViewCollectionEditor));
                this.membersLabel = new System.Windows.Forms.Label();
                this.listBox = new System.Windows.Forms.TreeView();
                this.upButton = new System.Windows.Forms.Button();
                this.downButton = new System.Windows.Forms.Button();
                this.propertiesLabel = new System.Windows.Forms.Label();
                this.propertyBrowser = new System.Windows.Forms.PropertyGrid();
                this.addButton = new System.Windows.Forms.Button();
                this.removeButton = new System.Windows.Forms.Button();
                this.addDownButton = new System.Windows.Forms.Button();
                this.okButton = new System.Windows.Forms.Button();
                this.cancelButton = new System.Windows.Forms.Button();
                this.helpButton = new System.Windows.Forms.Button();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.topPanel = new System.Windows.Forms.Panel();
				this.leftPanel = new System.Windows.Forms.Panel();				
                this.propertyBrowser.SuspendLayout();
                this.imageListDrag = new System.Windows.Forms.ImageList();
                this.SuspendLayout();

                // 
                // topPanel
                // 
                this.topPanel.Location = new System.Drawing.Point(0, 0);
                this.topPanel.Name = "topPanel";
                this.topPanel.Size = new System.Drawing.Size(100, 120);
                this.topPanel.TabIndex = 1;
                this.topPanel.Dock = DockStyle.Top;
                this.topPanel.Visible = false;
				
				// 
				// leftPanel
				// 
				this.leftPanel.Location = new System.Drawing.Point(0, 0);
				this.leftPanel.Name = "leftPanel";
				this.leftPanel.Size = new System.Drawing.Size(200, 120);
				this.leftPanel.TabIndex = 1;
				this.leftPanel.Dock = DockStyle.Left;
				this.leftPanel.Visible = false;

                // 
                // imageListDrag
                // 
                this.imageListDrag.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                this.imageListDrag.ImageSize = new Size(16, 16);
                this.imageListDrag.TransparentColor = Color.Transparent;

                // 
                // membersLabel
                // 
                this.membersLabel.AccessibleDescription = ((string)(resources.GetObject("membersLabel.AccessibleDescription")));
                this.membersLabel.AccessibleName = ((string)(resources.GetObject("membersLabel.AccessibleName")));
                this.membersLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("membersLabel.Anchor")));
                this.membersLabel.AutoSize = ((bool)(resources.GetObject("membersLabel.AutoSize")));
                this.membersLabel.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("membersLabel.Cursor")));
                this.membersLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("membersLabel.Dock")));
                this.membersLabel.Enabled = ((bool)(resources.GetObject("membersLabel.Enabled")));
                this.membersLabel.Font = ((System.Drawing.Font)(resources.GetObject("membersLabel.Font")));
                this.membersLabel.Image = ((System.Drawing.Image)(resources.GetObject("membersLabel.Image")));
                this.membersLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("membersLabel.ImageAlign")));
                this.membersLabel.ImageIndex = ((int)(resources.GetObject("membersLabel.ImageIndex")));
                this.membersLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("membersLabel.ImeMode")));
                System.Drawing.Point objectPoint10 = ((System.Drawing.Point)(resources.GetObject("membersLabel.Location")));                
                originalTableShift = membersLabel.Location.Y;
                this.membersLabel.Location = new System.Drawing.Point(objectPoint10.X, objectPoint10.Y + (this.topPanel.Height + 2));
                this.membersLabel.Name = "membersLabel";
                this.membersLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("membersLabel.RightToLeft")));
                this.membersLabel.Size = ((System.Drawing.Size)(resources.GetObject("membersLabel.Size")));
                this.membersLabel.TabIndex = ((int)(resources.GetObject("membersLabel.TabIndex")));
                this.membersLabel.Text = resources.GetString("membersLabel.Text");
                this.membersLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("membersLabel.TextAlign")));
                this.membersLabel.Visible = ((bool)(resources.GetObject("membersLabel.Visible")));

                // 
                // listBox
                // 
                this.listBox.TabStop = true;
                this.listBox.KeyDown += new KeyEventHandler(this.listBox_KeyDown);
                this.listBox.AfterSelect += new TreeViewEventHandler(this.listBox_SelectedIndexChanged);
                this.listBox.MouseDown += new MouseEventHandler(this.listBox_MouseDown);
                this.listBox.MouseUp += new MouseEventHandler(this.listBox_MouseUp);
                this.listBox.DragOver += new DragEventHandler(this.listBox_DragOver);
                this.listBox.DragEnter += new DragEventHandler(this.listBox_DragEnter);
                this.listBox.ItemDrag += new ItemDragEventHandler(this.listBox_ItemDrag);
                this.listBox.DragLeave += new EventHandler(this.listBox_DragLeave);
                this.listBox.DragDrop += new DragEventHandler(this.listBox_DragDrop);
                this.listBox.GiveFeedback += new GiveFeedbackEventHandler(this.listBox_GiveFeedback);
                this.listBox.AllowDrop = true;
                this.listBox.AccessibleDescription = ((string)(resources.GetObject("listbox.AccessibleDescription")));
                this.listBox.AccessibleName = ((string)(resources.GetObject("listbox.AccessibleName")));
                this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listbox.Anchor")));
                this.listBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listbox.BackgroundImage")));
                this.listBox.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("listbox.Cursor")));
                this.listBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listbox.Dock")));
                this.listBox.Enabled = ((bool)(resources.GetObject("listbox.Enabled")));
                this.listBox.Font = ((System.Drawing.Font)(resources.GetObject("listbox.Font")));
                this.listBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listbox.ImeMode")));
                this.listBox.ItemHeight = ((int)(resources.GetObject("listbox.ItemHeight")));
                System.Drawing.Point objectPoint14 = ((System.Drawing.Point)(resources.GetObject("listbox.Location")));
                this.listBox.Location = new System.Drawing.Point(objectPoint14.X, objectPoint14.Y + (this.topPanel.Height + 2));
                this.listBox.Name = "listbox";
                this.listBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listbox.RightToLeft")));
                System.Drawing.Size objectSize15 = ((System.Drawing.Size)(resources.GetObject("listbox.Size")));

                int shiftX = objectSize15.Width;
                System.Drawing.Size objectSize16 = ((System.Drawing.Size)(resources.GetObject("propertyBrowser.Size")));
                System.Drawing.Size shiftSize = new System.Drawing.Size(shiftX, objectSize16.Height);

                int difX14 = shiftSize.Width / 2;
                this.originalTableHeight = this.listBox.Size.Height;
                // listBox.Size
                this.listBox.Size = new System.Drawing.Size( objectSize15.Width + difX14, ( objectSize15.Height - (this.topPanel.Height + 2) ) + difX14);
                this.listBox.TabIndex = ((int)(resources.GetObject("listbox.TabIndex")));
                this.listBox.HideSelection = false; ;
                this.listBox.Visible = ((bool)(resources.GetObject("listbox.Visible")));

                // 
                // upButton
                // 
                this.upButton.Click += new EventHandler(this.UpButtonClick);
                this.upButton.AccessibleDescription = ((string)(resources.GetObject("upButton.AccessibleDescription")));
                this.upButton.AccessibleName = ((string)(resources.GetObject("upButton.AccessibleName")));
                this.upButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("upButton.Anchor")));
                this.upButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("upButton.BackgroundImage")));
                this.upButton.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("upButton.Cursor")));
                this.upButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("upButton.Dock")));
                this.upButton.Enabled = ((bool)(resources.GetObject("upButton.Enabled")));
                this.upButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("upButton.FlatStyle")));
                this.upButton.Font = ((System.Drawing.Font)(resources.GetObject("upButton.Font")));
                this.upButton.Image = ((System.Drawing.Bitmap)(resources.GetObject("upButton.Image")));
                this.upButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upButton.ImageAlign")));
                this.upButton.ImageIndex = ((int)(resources.GetObject("upButton.ImageIndex")));
                this.upButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("upButton.ImeMode")));
                System.Drawing.Point objectPoint2 = ((System.Drawing.Point)(resources.GetObject("upButton.Location")));
                this.upButton.Location = new System.Drawing.Point(objectPoint2.X + difX14, objectPoint2.Y + (this.topPanel.Height + 2));
                this.upButton.Name = "upButton";
                this.upButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("upButton.RightToLeft")));
                this.upButton.Size = ((System.Drawing.Size)(resources.GetObject("upButton.Size")));
                this.upButton.TabIndex = ((int)(resources.GetObject("upButton.TabIndex")));
                this.upButton.Text = resources.GetString("upButton.Text");
                this.upButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upButton.TextAlign")));
                this.upButton.Visible = ((bool)(resources.GetObject("upButton.Visible")));

                // 
                // downButton
                // 
                this.downButton.Click += new EventHandler(this.DownButtonClick);
                this.downButton.AccessibleDescription = ((string)(resources.GetObject("downButton.AccessibleDescription")));
                this.downButton.AccessibleName = ((string)(resources.GetObject("downButton.AccessibleName")));
                this.downButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("downButton.Anchor")));
                this.downButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("downButton.BackgroundImage")));
                this.downButton.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("downButton.Cursor")));
                this.downButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("downButton.Dock")));
                this.downButton.Enabled = ((bool)(resources.GetObject("downButton.Enabled")));
                this.downButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("downButton.FlatStyle")));
                this.downButton.Font = ((System.Drawing.Font)(resources.GetObject("downButton.Font")));
                this.downButton.Image = ((System.Drawing.Bitmap)(resources.GetObject("downButton.Image")));
                this.downButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downButton.ImageAlign")));
                this.downButton.ImageIndex = ((int)(resources.GetObject("downButton.ImageIndex")));
                this.downButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("downButton.ImeMode")));
                System.Drawing.Point objectPoint3 = ((System.Drawing.Point)(resources.GetObject("downButton.Location")));
                this.downButton.Location = new System.Drawing.Point(objectPoint3.X + difX14, objectPoint3.Y + (this.topPanel.Height + 2));
                this.downButton.Name = "downButton";
                this.downButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("downButton.RightToLeft")));
                this.downButton.Size = ((System.Drawing.Size)(resources.GetObject("downButton.Size")));
                this.downButton.TabIndex = ((int)(resources.GetObject("downButton.TabIndex")));
                this.downButton.Text = resources.GetString("downButton.Text");
                this.downButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("downButton.TextAlign")));
                this.downButton.Visible = ((bool)(resources.GetObject("downButton.Visible")));

                // 
                // propertiesLabel
                // 
                this.propertiesLabel.Text = "Properties:";
                this.propertiesLabel.AccessibleDescription = ((string)(resources.GetObject("propertiesLabel.AccessibleDescription")));
                this.propertiesLabel.AccessibleName = ((string)(resources.GetObject("propertiesLabel.AccessibleName")));
                this.propertiesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertiesLabel.Anchor")));
                this.propertiesLabel.AutoSize = true;
                this.propertiesLabel.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("propertiesLabel.Cursor")));
                this.propertiesLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertiesLabel.Dock")));
                this.propertiesLabel.Enabled = ((bool)(resources.GetObject("propertiesLabel.Enabled")));
                this.propertiesLabel.Font = ((System.Drawing.Font)(resources.GetObject("propertiesLabel.Font")));
                this.propertiesLabel.Image = ((System.Drawing.Image)(resources.GetObject("propertiesLabel.Image")));
                this.propertiesLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("propertiesLabel.ImageAlign")));
                this.propertiesLabel.ImageIndex = ((int)(resources.GetObject("propertiesLabel.ImageIndex")));
                this.propertiesLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertiesLabel.ImeMode")));
                System.Drawing.Point objectPoint12 = ((System.Drawing.Point)(resources.GetObject("propertiesLabel.Location")));
                this.propertiesLabel.Location = new System.Drawing.Point(objectPoint12.X + difX14, objectPoint12.Y + (this.topPanel.Height + 2));
                this.propertiesLabel.Name = "propertiesLabel";
                this.propertiesLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertiesLabel.RightToLeft")));
                this.propertiesLabel.Size = ((System.Drawing.Size)(resources.GetObject("propertiesLabel.Size")));
                this.propertiesLabel.TabIndex = ((int)(resources.GetObject("propertiesLabel.TabIndex")));
                this.propertiesLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("propertiesLabel.TextAlign")));
                this.propertiesLabel.Visible = ((bool)(resources.GetObject("propertiesLabel.Visible")));

                // 
                // propertyBrowser
                // 
                this.propertyBrowser.ToolbarVisible = false;
                this.propertyBrowser.HelpVisible = false;
                this.propertyBrowser.BackColor = SystemColors.Window;
                this.propertyBrowser.CommandsVisibleIfAvailable = false;
                this.propertyBrowser.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGrid_propertyValueChanged);
                this.propertyBrowser.AccessibleDescription = ((string)(resources.GetObject("propertyBrowser.AccessibleDescription")));
                this.propertyBrowser.AccessibleName = ((string)(resources.GetObject("propertyBrowser.AccessibleName")));
                this.propertyBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("propertyBrowser.Anchor")));
                this.propertyBrowser.AutoScroll = ((bool)(resources.GetObject("propertyBrowser.AutoScroll")));
                this.propertyBrowser.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("propertyBrowser.AutoScrollMargin")));
                this.propertyBrowser.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("propertyBrowser.AutoScrollMinSize")));
                this.propertyBrowser.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("propertyBrowser.BackgroundImage")));
                this.propertyBrowser.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("propertyBrowser.Cursor")));
                this.propertyBrowser.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("propertyBrowser.Dock")));
                this.propertyBrowser.Enabled = ((bool)(resources.GetObject("propertyBrowser.Enabled")));
                this.propertyBrowser.Font = ((System.Drawing.Font)(resources.GetObject("propertyBrowser.Font")));
                this.propertyBrowser.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("propertyBrowser.ImeMode")));
                this.propertyBrowser.LargeButtons = false;
                this.propertyBrowser.LineColor = SystemColors.ScrollBar;
                System.Drawing.Point objectPoint18 = ((System.Drawing.Point)(resources.GetObject("propertyBrowser.Location")));
                this.propertyBrowser.Location = new System.Drawing.Point(objectPoint18.X + difX14, objectPoint18.Y + (this.topPanel.Height + 2));
                this.propertyBrowser.Name = "propertyBrowser";
                this.propertyBrowser.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("propertyBrowser.RightToLeft")));
                System.Drawing.Size objectSize19 = ((System.Drawing.Size)(resources.GetObject("propertyBrowser.Size")));
                // this.propertyBrowser.Size
                this.propertyBrowser.Size = new System.Drawing.Size(objectSize19.Width + difX14, ( objectSize19.Height - (this.topPanel.Height + 2) ) + difX14);
                this.propertyBrowser.TabIndex = ((int)(resources.GetObject("propertyBrowser.TabIndex")));
                this.propertyBrowser.Text = resources.GetString("propertyBrowser.Text");
                this.propertyBrowser.ViewBackColor = SystemColors.Window;
                this.propertyBrowser.ViewForeColor = SystemColors.WindowText;
                this.propertyBrowser.Visible = ((bool)(resources.GetObject("propertyBrowser.Visible")));

                // 
                // groupBox1
                // 
                this.groupBox1.AccessibleDescription = ((string)(resources.GetObject("groupBox1.AccessibleDescription")));
                this.groupBox1.AccessibleName = ((string)(resources.GetObject("groupBox1.AccessibleName")));
                this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
                this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
                this.groupBox1.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("groupBox1.Cursor")));
                this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
                this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
                this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
                this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
                System.Drawing.Point objectPoint8 = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
                this.groupBox1.Location = new System.Drawing.Point(objectPoint8.X, objectPoint8.Y + difX14);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
                System.Drawing.Size objectSize9 = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
                this.groupBox1.Size = new System.Drawing.Size(objectSize9.Width + difX14 * 2, objectSize9.Height);
                this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
                this.groupBox1.TabStop = false;
                this.groupBox1.Text = resources.GetString("groupBox1.Text");
                this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));

                // 
                // okButton
                // 
                this.okButton.DialogResult = DialogResult.OK;
                this.okButton.Click += new EventHandler(this.okButton_Click);
                this.okButton.AccessibleDescription = ((string)(resources.GetObject("okButton.AccessibleDescription")));
                this.okButton.AccessibleName = ((string)(resources.GetObject("okButton.AccessibleName")));
                this.okButton.Anchor = ((AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
                this.okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
                this.okButton.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("okButton.Cursor")));
                this.okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okButton.Dock")));
                this.okButton.Enabled = ((bool)(resources.GetObject("okButton.Enabled")));
                this.okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("okButton.FlatStyle")));
                this.okButton.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
                this.okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
                this.okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
                this.okButton.ImageIndex = ((int)(resources.GetObject("okButton.ImageIndex")));
                this.okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okButton.ImeMode")));
                this.okButton.Name = "okButton";
                this.okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okButton.RightToLeft")));
                this.okButton.Size = ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
                System.Drawing.Point objectPoint4 = ((System.Drawing.Point)(resources.GetObject("helpButton.Location")));
                this.okButton.Location = new System.Drawing.Point(objectPoint4.X + difX14 * 2 - this.okButton.Width / 3, objectPoint4.Y + difX14);
                this.okButton.TabIndex = ((int)(resources.GetObject("okButton.TabIndex")));
                this.okButton.Text = resources.GetString("okButton.Text");
                this.okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.TextAlign")));
                this.okButton.Visible = ((bool)(resources.GetObject("okButton.Visible")));

                // 
                // OBDELIXCollectionEditorForm
                // 

                this.AcceptButton = this.okButton;
                this.CancelButton = this.cancelButton;
                this.ShowInTaskbar = false;
                this.HelpRequested += new HelpEventHandler(this.OBDELIXCollectionEditorForm_HelpRequested);
                this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
                this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
                this.Anchor = ((AnchorStyles)(resources.GetObject("$this.Anchor")));
                this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
                this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
                this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
                this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
                this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
                System.Drawing.Size objectSize23 = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
                this.ClientSize = new System.Drawing.Size(objectSize23.Width + difX14 * 2, objectSize23.Height + difX14);
                this.Controls.AddRange(new System.Windows.Forms.Control[] { 
                                                                              this.topPanel,
                                                                              this.okButton,
                                                                              this.groupBox1,
                                                                              this.propertyBrowser,
                                                                              this.propertiesLabel,
                                                                              this.downButton,
                                                                              this.upButton,
                                                                              this.listBox,
                                                                              this.membersLabel});

                this.ControlBox = true;
                this.Cursor = ((System.Windows.Forms.Cursor)(resources.GetObject("$this.Cursor")));
                this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
                this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
                this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
                this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
                this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
                this.MaximizeBox = false;
                this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
                this.MinimizeBox = false;
                this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
                this.Name = "Win32Form1";
                this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
                this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));

                this.Closing += new System.ComponentModel.CancelEventHandler(this.OBDELIXCustomEditorForm_Closing);
                this.propertyBrowser.ResumeLayout(false);
                this.ResumeLayout(false);

            }

            /// <summary>
            /// Lets other classes in the assembly reach the grid, for example through
            /// ActiveInstance.
            /// </summary>
            internal PropertyGrid PropertyBrowser
            {
                get 
                {
                    return this.propertyBrowser;
                }
            }


            /// <summary>
            /// Hook called by EditValue after the context is set and before EditValue is assigned;
            /// the base does nothing.
            /// </summary>
            internal virtual void CreateDesigner()
            {
            }


            /// <summary>
            /// Hook called by EditValue just before Dispose; the base does nothing.
            /// </summary>
            internal virtual void DestroyDesigner()
            {
            }


            /// <summary>
            /// Used as the registry value name for saved window settings, so forms that keep
            /// "Default" share one saved size and position.
            /// </summary>
            internal virtual string DesignerID()
            {
                return "Default";
            }

            internal virtual void DoBarResize(int width, int height)
            {
            }

            internal virtual void DoControlSelect(string controlID)
            {
            }


            /// <summary>
            /// Shows the selected node's item in the grid. Types that count as immutable are
            /// wrapped in a SelectionWrapper; other types show their Value directly. Items marked
            /// inherited read-only clear and disable the grid and disable the remove, up and down
            /// buttons. Every node's Tag is expected to be a ListItem.
            /// </summary>
            protected virtual void UpdateEnabled()
            {
                if (this.listBox.SelectedNode == null) 
                {
                    this.propertiesLabel.Text = "Properties:";
                    this.propertyBrowser.SelectedObject = null;
                }
                else 
                {
                    object[] items;
                    if (this.IsImmutable) 
                    {
                        items = new object[] { new SelectionWrapper(this.CollectionType, this.CollectionItemType, this.listBox, (ListItem)this.listBox.SelectedNode.Tag) };
                    }
                    else 
                    {
                        items = new object[] { ( (ListItem)this.listBox.SelectedNode.Tag ).Value };
                    }
                    this.propertiesLabel.Text = this.GetDisplayText((ListItem)this.listBox.SelectedNode.Tag);
                    if (this.editor.IsAnyObjectInheritedReadOnly(items))
                    {
                        this.propertyBrowser.SelectedObjects = null;
                        this.propertyBrowser.Enabled = false;
                        this.removeButton.Enabled = false;
                        this.upButton.Enabled = false;
                        this.downButton.Enabled = false;
                    }
                    else
                    {
                        this.propertyBrowser.Enabled = true;
                        this.propertyBrowser.SelectedObjects = items;
                    }
                }
            }


            /// <summary>
            /// Thin forwards to the owning editor, so the form and the editor share one policy for
            /// creating, destroying and removing items.
            /// </summary>
            protected bool CanRemoveInstance(object value)
            {
                return this.editor.CanRemoveInstance(value);
            }


            protected virtual bool CanSelectMultipleInstances()
            {
                return this.editor.CanSelectMultipleInstances();
            }


            protected object CreateInstance(Type itemType)
            {
                return this.editor.CreateInstance(itemType);
            }


            protected void DestroyInstance(object instance)
            {
                this.editor.DestroyInstance(instance);
            }


            /// <summary>
            /// True when the item type's converter supports CreateInstance, such as Point, whose
            /// converter rebuilds the value from its properties. Also true when every property is
            /// read-only, including a type with no properties. It returns false at the first
            /// writable property of a type whose converter cannot create instances.
            /// </summary>
            protected bool IsImmutable
            {
                get 
                {
                    bool flag = true;
                    if (!TypeDescriptor.GetConverter(this.CollectionItemType).GetCreateInstanceSupported()) 
                    {
                        foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this.CollectionItemType)) 
                        {
                            if (!descriptor.IsReadOnly) 
                            {
                                return false;
                            }
                        }
                    }
                    return flag;
                }
            }


            /// <summary>
            /// Prefers the designer's IUIService; otherwise it shows a message box with the
            /// exception message, or the full ToString text when the message is empty.
            /// </summary>
            protected virtual void DisplayError(Exception e)
            {
                IUIService service = (IUIService)this.GetService(typeof(IUIService));
                if (service != null) 
                {
                    service.ShowError(e);
                }
                else 
                {
                    string message = e.Message;
                    if ((message == null) || (message.Length == 0)) 
                    {
                        message = e.ToString();
                    }
                    MessageBox.Show(message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }


            /// <summary>
            /// Sends lookups to the editor, and through it to the current context, so the
            /// designer's services are found while a session is active.
            /// </summary>
            protected override object GetService(Type serviceType)
            {
                if (this.editor != null)
                {
                    return this.editor.GetService(serviceType);
                }
                return base.GetService(serviceType);
            }


            /// <summary>
            /// Called by the EditValue setter each time, including when teardown sets the value to
            /// null.
            /// </summary>
            protected virtual void OnEditValueChanged()
            {
            }


            /// <summary>
            /// In dynamic mode it recomputes on every read: editable when the collection type
            /// implements IList and the current value, if it is an IList, is not read-only. A null
            /// value therefore keeps the result of the type test. Once the setter runs, the state
            /// is pinned to 1 or 2 and cannot return to dynamic.
            /// </summary>
            internal virtual bool CollectionEditable
            {
                get 
                {
                    if (this.editableState == 0) 
                    {
                        bool editValue = typeof(IList).IsAssignableFrom(this.editor.CollectionType);
                        if (editValue) 
                        {
                            IList list = this.EditValue as IList;
                            if (list != null) 
                            {
                                editValue = !list.IsReadOnly;
                            }
                        }
                        return editValue;
                    }
                    return (this.editableState == 1);
                }
                set 
                {
                    if (value) 
                    {
                        this.editableState = 1;
                    }
                    else 
                    {
                        this.editableState = 2;
                    }
                }
            }


            protected Type CollectionItemType
            {
                get 
                {
                    return this.editor.CollectionItemType;
                }
            }


            protected Type CollectionType
            {
                get 
                {
                    return this.editor.CollectionType;
                }
            }


            protected ITypeDescriptorContext Context
            {
                get 
                {
                    return this.editor.Context;
                }
            }


            public object EditValue
            {
                get 
                {
                    return this.value;
                }
                set 
                {
                    this.value = value;
                    this.OnEditValueChanged();
                }
            }


            /// <summary>
            /// Reading gives a fresh snapshot from the editor. Writing asks the context for
            /// permission first; a veto makes the write a silent no-op. A new collection object
            /// returned by SetItems replaces EditValue, and the changed notification follows.
            /// </summary>
            protected object[] Items
            {
                get 
                {
                    return this.editor.GetItems(this.EditValue);
                }
                set 
                {
                    if (this.Context.OnComponentChanging()) 
                    {
                        object editValue = this.editor.SetItems(this.EditValue, value);
                        if (editValue != this.EditValue) 
                        {
                            this.EditValue = editValue;
                        }
                        this.Context.OnComponentChanged();
                    }
                }
            }

            protected Type[] NewItemTypes
            {
                get 
                {
                    return this.editor.NewItemTypes;
                }
            }

            private void Form_Load(object sender, EventArgs e)
            {
            }

            protected virtual bool OnLoadSetting(string[] settings)
            {
                return false;
            }

            protected virtual void RestoreSettings()
            {
            }

            /// <summary>
            /// Restores settings every time the form becomes visible, not only on the first load.
            /// </summary>
            private void Form_VisibleChanged(object sender, EventArgs e)
            {
                if (this.Visible) 
                {
                    this.RestoreSettings();
                }
            }

            /// <summary>
            /// The stored value is "width,height,left,top" optionally followed by extra fields;
            /// "600,400,100,50" gives Location (100,50) and Size 600×400, and OnLoadSetting
            /// receives the whole array. A value with fewer than four parts is ignored, and a parse
            /// error is shown in a message box. Any other failure is dropped by the outer catch.
            /// </summary>
            protected void RestoreSize()
            {
                try 
                {
                    using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey("SOFTWARE\\ObroVik\\User Settings\\ObroVik 2009 for .NET\\"))
                    {
                        if (reg.CurrentKey != null)
                        {
                            // Missing values come back as string.Empty, which leads to the branch
                            // that offers the override four "0" fields.
                            string strValue = (string)reg.CurrentKey.GetValue(this.DesignerID(), string.Empty);
                            if (strValue != string.Empty) 
                            {
                                string[] Parms = strValue.Split(new char[] {','});
                                if (Parms.Length >= 4) 
                                {
                                    try 
                                    {
                                        this.Location = new Point(Convert.ToInt32(Parms[2].Trim()), Convert.ToInt32(Parms[3].Trim()));
                                        this.Size = new Size(Convert.ToInt32(Parms[0].Trim()), Convert.ToInt32(Parms[1].Trim()));
                                        this.OnLoadSetting(Parms);
                                    }
                                    catch(Exception exc)
                                    {
                                        System.Windows.Forms.MessageBox.Show(exc.Message, exc.Source, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else 
                            {
                                // An override can fill these four fields and return true; the size
                                // is then taken from fields 0 and 1, and the location is left as
                                // it is.
                                string[] Parms = new string[] { "0", "0", "0", "0" };
                                if (this.OnLoadSetting(Parms)) 
                                {
                                    this.Size = new Size(Convert.ToInt32(Parms[0].Trim()), Convert.ToInt32(Parms[1].Trim()));
                                }
                            }
                        }
                    }
                } 
                catch 
                {
                }
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged (e);
            }

            /// <summary>
            /// A non-null result is appended as a fifth field after width, height, left and top,
            /// and is handed back to OnLoadSetting on restore.
            /// </summary>
            protected virtual string OnSaveSetting()
            {
                return null;
            }

            /// <summary>
            /// Writes "width,height,left,top" under the DesignerID value name, for example
            /// "600,400,100,50", plus ",extra" when OnSaveSetting returns text.
            /// </summary>
            private void Form_FormClosed(object sender, EventArgs e)
            {
                using (OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey("SOFTWARE\\ObroVik\\User Settings\\ObroVik 2009 for .NET\\"))
                {
                    if (reg.CurrentKey != null)
                    {
                        string extSetting = this.OnSaveSetting();
                        if (extSetting == null)
                            reg.CurrentKey.SetValue(this.DesignerID(), this.Size.Width.ToString() 
                                + "," + 
                                this.Size.Height.ToString()
                                + "," +
                                this.Left.ToString()
                                + "," + 
                                this.Top.ToString());
                        else
                            reg.CurrentKey.SetValue(this.DesignerID(), this.Size.Width.ToString() 
                                + "," + 
                                this.Size.Height.ToString()
                                + "," +
                                this.Left.ToString()
                                + "," + 
                                this.Top.ToString()
                                + "," + 
                                extSetting);
                    }
                }
            }

            /// <summary>
            /// Checked only by the Delete key handler; the base always allows removal.
            /// </summary>
            protected virtual bool IsRemoveItemAllowed()
            {
                return true;
            }


            private void OBDELIXCollectionEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
            {
                this.editor.ShowHelp();
            }


            private void helpButton_Click(object sender, EventArgs e)
            {
                this.editor.ShowHelp();
            }


            /// <summary>
            /// Insert is ignored. Delete calls RemoveButtonClick when IsRemoveItemAllowed returns
            /// true. Ctrl+Up and Ctrl+Down act only when the matching button is enabled, and only
            /// with Control alone, since Modifiers must equal Control exactly, so Ctrl+Shift+Up
            /// does nothing.
            /// </summary>
            private void listBox_KeyDown(object sender, KeyEventArgs e)
            {
                switch (e.KeyData)
                {
                    case Keys.Insert:
                        return;

                    case Keys.Delete:
                        if (this.IsRemoveItemAllowed())
                        {
                            this.RemoveButtonClick(this.removeButton, EventArgs.Empty);
                        }
                        return;
                    default:
                        if (e.Modifiers == Keys.Control)
                        {
                            if ((e.KeyCode == Keys.Up) && this.upButton.Enabled)
                            {
                                this.UpButtonClick(this.upButton, EventArgs.Empty);
                                e.Handled = true;
                            }
                            else if ((e.KeyCode == Keys.Down) && this.downButton.Enabled)
                            {
                                this.DownButtonClick(this.downButton, EventArgs.Empty);
                                e.Handled = true;
                            }
                        }
                        return;
                }
            }

            /// <summary>
            /// Skipped during a drag because DragOver keeps moving the selection to hovered nodes;
            /// DragDrop refreshes the grid once at the end.
            /// </summary>
            private void listBox_SelectedIndexChanged(object sender, System.Windows.Forms.TreeViewEventArgs e)
            {
                if (this.dragNode == null)
                    this.UpdateEnabled();
            }

            /// <summary>
            /// Refuses every close, whatever the button or key, until the OK handler has run once.
            /// </summary>
            private void OBDELIXCustomEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                e.Cancel = !collectionUpdated;
            }

            /// <summary>
            /// The button's DialogResult is OK, so the dialog ends as OK unless this handler
            /// changes it. Nothing changed or a read-only collection turns the result into Cancel.
            /// An exception sets None, which keeps the dialog open and shows the error. The finally
            /// block marks the form closable in every case.
            /// </summary>
            private void okButton_Click(object sender, EventArgs e)
            {
                try
                {
                    this.timer.Enabled = false;

                    if (!this.dirty || !this.CollectionEditable)
                    {
                        this.dirty = false;
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    if ((this.EditValue != null) && this.dirty)
                    {
                        // Needs a first root node whenever the form is dirty; each child's
                        // ListItem.Value is taken in tree order, so reordering nodes reorders the
                        // collection.
                        object[] newOrder = new object[this.listBox.Nodes[0].Nodes.Count];
                        for (int i = 0; i < newOrder.Length; i++)
                        {
                            newOrder[i] = ((ListItem)this.listBox.Nodes[0].Nodes[i].Tag).Value;
                        }
                        this.Items = newOrder;
                    }
                    if (this.createdItems != null)
                    {
                        this.createdItems.Clear();
                    }
                    if (this.originalItems != null)
                    {
                        this.originalItems.Clear();
                    }
                    this.listBox.Nodes.Clear();
                    this.dirty = false;
                    
                }
                catch (Exception exception1)
                {
                    this.DialogResult = DialogResult.None;
                    this.DisplayError(exception1);
                }
                finally
                {
                    this.collectionUpdated = true;
                }
            }

            /// <summary>
            /// Marks the form dirty, repaints the tree so node text reflects the edit, and
            /// refreshes the caption; it expects a selected node, since the grid only shows an
            /// object while one is selected.
            /// </summary>
            private void PropertyGrid_propertyValueChanged(object s, PropertyValueChangedEventArgs e)
            {
                this.dirty = true;
                this.listBox.Invalidate();
                this.propertiesLabel.Text = this.GetDisplayText((ListItem) this.listBox.SelectedNode.Tag);
                Cursor.Current = Cursors.Default;
            }


            /// <summary>
            /// The base only refreshes the grid and buttons from the current selection.
            /// </summary>
            protected virtual void RemoveButtonClick(object sender, EventArgs e)
            {
                this.UpdateEnabled();
            }


            protected virtual void UpButtonClick(object sender, EventArgs e)
            {
            }


            /// <summary>
            /// Right-click selects the node under the pointer, so any context action applies to
            /// that node; clicks on empty space keep the old selection.
            /// </summary>
            private void listBox_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    System.Windows.Forms.TreeNode tn = this.listBox.GetNodeAt(e.X, e.Y);
                    if (tn != null)
                        this.listBox.SelectedNode = tn;
                }
            }


            /// <summary>
            /// Stops drag auto-scrolling as soon as the button is released.
            /// </summary>
            private void listBox_MouseUp(object sender, MouseEventArgs e)
            {
                this.timer.Enabled = false;
            }


            /// <summary>
            /// Font height plus twice the border width, e.g. 13 + 2 × 1 = 15 px per row.
            /// </summary>
            protected void AdjustListBoxItemHeight()
            {
                this.listBox.ItemHeight = this.Font.Height + SystemInformation.BorderSize.Width * 2;
            }

            private void addButton_Click(object sender, System.EventArgs e)
            {

            }

            private void addDownButton_Click(object sender, System.EventArgs e)
            {

            }

            /// <summary>
            /// ItemDrag indexes the returned list by the dragged node's ImageIndex, so dragging
            /// needs an override that returns an image list covering every node's index.
            /// </summary>
            protected virtual ImageList GetImages()
            {
                return null;
            }

            /// <summary>
            /// Builds a drag image as wide as the node plus the tree indent: the node's icon at the
            /// left and its text starting at the indent. The hotspot keeps the image at the same
            /// offset under the pointer; for example, pointer x 120, node left 80 and indent 19
            /// give Xpos 59.
            /// </summary>
            private void listBox_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
            {
                this.dragNode = (System.Windows.Forms.TreeNode) e.Item;
                this.listBox.SelectedNode = this.dragNode;

                imageListDrag.Images.Clear();

                // Set ImageList size 
                imageListDrag.ImageSize = new Size(this.dragNode.Bounds.Size.Width + listBox.Indent, this.dragNode.Bounds.Height);

                // Create new bitmap 
                Bitmap bitmap = new Bitmap(this.dragNode.Bounds.Width + listBox.Indent, this.dragNode.Bounds.Height);
                Graphics gp = Graphics.FromImage(bitmap);

                // Create new image with + indent size 
                gp.DrawImage(this.GetImages().Images[this.dragNode.ImageIndex], 0, 0);
                gp.DrawString(this.dragNode.Text, this.listBox.Font, new SolidBrush(this.listBox.ForeColor),
                    (float) listBox.Indent, 1.0f);

                // Add to ImageList 
                imageListDrag.Images.Add(bitmap);

                // Start new draging 
                Point cpos = this.listBox.PointToClient(Control.MousePosition);
                int Xpos = cpos.X + listBox.Indent - this.dragNode.Bounds.Left;
                int Ypos = cpos.Y - this.dragNode.Bounds.Top;

                // DoDragDrop blocks until the drop or cancel, so the drag image is ended only
                // after the whole operation.
                if (DragHelper.ImageList_BeginDrag(imageListDrag.Handle, 0, Xpos, Ypos))
                {
                    this.listBox.DoDragDrop(bitmap, System.Windows.Forms.DragDropEffects.Move);
                    DragHelper.ImageList_EndDrag();
                }
            }

            /// <summary>
            /// The base leaves Effect at None, so no drop is accepted unless an override sets Move
            /// for acceptable targets.
            /// </summary>
            protected virtual void DragOverCondition(System.Windows.Forms.TreeNode dropNode, System.Windows.Forms.DragEventArgs e)
            {
            }

            private void listBox_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
            {
                // Reset on every event so that a target an override does not approve shows the
                // no-drop cursor.
                e.Effect = DragDropEffects.None;

                // Drag events report screen coordinates; they are converted to tree client
                // coordinates before use.
                Point formP = this.listBox.PointToClient(new Point(e.X, e.Y));
                // show image while drag and drop
                DragHelper.ImageList_DragMove(formP.X, formP.Y);

                System.Windows.Forms.TreeNode dropNode = this.listBox.GetNodeAt(this.listBox.PointToClient(new Point(e.X, e.Y)));
                // Outside any node, or when no internal drag is running, the effect stays None.
                if (dropNode == null) return;
                if (this.dragNode == null) return;

                this.DragOverCondition(dropNode, e);

                // evaluate only if DragDropEffects = Move
                if (e.Effect == DragDropEffects.Move)
                {
                    // change Node position only if is not the same node
                    if (this.tempDropNode != dropNode)
                    {
                        DragHelper.ImageList_DragShowNolock(false);
                        // select node above current node
                        this.listBox.SelectedNode = dropNode;
                        DragHelper.ImageList_DragShowNolock(true);
                        this.tempDropNode = dropNode;
                    }
                    // if DropNode is Parent of dragNode or dragNode return 
                    for (System.Windows.Forms.TreeNode checkNode = dropNode; checkNode.Parent != null; checkNode = checkNode.Parent)
                    {
                        if (checkNode.Parent == this.dragNode)
                            e.Effect = DragDropEffects.None;
                    }
                }
            }

            /// <summary>
            /// Hook that performs the actual move for an accepted drop; the base does nothing.
            /// </summary>
            protected virtual void DragDropCondition(System.Windows.Forms.TreeNode dropNode, System.Windows.Forms.DragEventArgs e)
            {
            }

            /// <summary>
            /// A drop onto the dragged node itself skips the hook. Otherwise the hook runs, the
            /// dragged node is reselected, and if it was expanded before the move its whole subtree
            /// is expanded again. The drop node can be null when released over empty space.
            /// </summary>
            private void listBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
            {
                DragHelper.ImageList_DragLeave(this.listBox.Handle);

                System.Windows.Forms.TreeNode dropNode = this.listBox.GetNodeAt(this.listBox.PointToClient(new Point(e.X, e.Y)));
                if (this.dragNode != dropNode)
                {
                    bool expand = this.dragNode.IsExpanded;
                    this.DragDropCondition(dropNode, e);
                    this.listBox.SelectedNode = this.dragNode;
                    if (expand)
                        this.dragNode.ExpandAll();
                }
                this.dragNode = null;
                this.timer.Enabled = false;
                this.UpdateEnabled();
            }

            /// <summary>
            /// Shows the drag image and starts the auto-scroll timer when the pointer enters the
            /// tree.
            /// </summary>
            private void listBox_DragEnter(object sender, DragEventArgs e)
            {
                DragHelper.ImageList_DragEnter(this.listBox.Handle, e.X - this.listBox.Left, e.Y - this.listBox.Top);
                this.timer.Enabled = true;
            }

            /// <summary>
            /// Clearing dragNode here means DragOver reports None for the rest of this drag, even
            /// if the pointer comes back over the tree.
            /// </summary>
            private void listBox_DragLeave(object sender, System.EventArgs e)
            {
                DragHelper.ImageList_DragLeave(this.listBox.Handle);
                this.dragNode = null;
                this.timer.Enabled = false;
            }

            /// <summary>
            /// For moves, the tree keeps the arrow cursor so the custom drag image stands alone;
            /// other effects use the system cursors.
            /// </summary>
            private void listBox_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
            {
                if (e.Effect == DragDropEffects.Move)
                {
                    e.UseDefaultCursors = false;
                    this.listBox.Cursor = Cursors.Default;
                }
                else
                    e.UseDefaultCursors = true;
            }

            /// <summary>
            /// Auto-scrolls while dragging: within 30 px of the top it brings the previous visible
            /// node into view, and within 30 px of the bottom the next one. For a tree 300 px tall,
            /// that means y &lt; 30 scrolls up and y &gt; 270 scrolls down.
            /// </summary>
            private void timer_Tick(object sender, System.EventArgs e)
            {
                Point cpos = this.listBox.PointToClient(Control.MousePosition);
                System.Windows.Forms.TreeNode dropNode = this.listBox.GetNodeAt(cpos);
                if (dropNode == null) return;

                if (cpos.Y < 30)
                {
                    // set nodePos to prevNode 
                    if (dropNode.PrevVisibleNode != null)
                    {
                        dropNode = dropNode.PrevVisibleNode;
                        // Hide image to avoid a lot of ghosting 
                        DragHelper.ImageList_DragShowNolock(false);
                        // scroll Up 
                        dropNode.EnsureVisible();
                        this.listBox.Refresh();
                        // show image 
                        DragHelper.ImageList_DragShowNolock(true);
                    }
                }
                else if (cpos.Y > this.listBox.Size.Height - 30)
                {
                    // set nodePos to nextNode 
                    if (dropNode.NextVisibleNode != null)
                    {
                        dropNode = dropNode.NextVisibleNode;
                        DragHelper.ImageList_DragShowNolock(false);
                        // scroll Down 
                        dropNode.EnsureVisible();
                        this.listBox.Refresh();
                        DragHelper.ImageList_DragShowNolock(true);
                    }
                }
            }

            protected virtual void DownButtonClick(object sender, EventArgs e)
            {
            }

            protected virtual void CancelButtonClick(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Tries, in order: the item's non-empty Name property, then the collection type's
            /// default string property read from the collection itself, then the item's converter
            /// string. The first non-empty one gets the type suffix, e.g. "button1 [Button]"; if
            /// all are empty, only the type name is shown. item.Converter must be non-null when the
            /// last step is reached.
            /// </summary>
            protected string GetDisplayText(ListItem item)
            {
                if (item == null)
                {
                    return string.Empty;
                }

                object value = item.Value;
                string str;
                if (value == null)
                {
                    return string.Empty;
                }
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(value)["Name"];
                if (descriptor != null)
                {
                    str = (string)descriptor.GetValue(value);
                    if ((str != null) && (str.Length > 0))
                    {
                        return str + " [" + value.GetType().Name + "]";
                    }
                }
                descriptor = TypeDescriptor.GetDefaultProperty(this.CollectionType);
                if ((descriptor != null) && (descriptor.PropertyType == typeof(string)))
                {
                    str = (string)descriptor.GetValue(this.EditValue);
                    if ((str != null) && (str.Length > 0))
                    {
                        return str + " [" + value.GetType().Name + "]";
                    }
                }

                str = item.Converter.ConvertToString(value);
                if ((str != null) && (str.Length != 0))
                {
                    return str + " [" + value.GetType().Name + "]";
                }
                return value.GetType().Name;
            }

            /// <summary>
            /// Same lookup order as GetDisplayText but without the type suffix. A Name property or
            /// default string property is returned even when it is null or empty, so only the
            /// converter step falls through to the type name.
            /// </summary>
            protected string GetDisplayShortText(ListItem item)
            {
                if (item == null)
                {
                    return string.Empty;
                }

                object value = item.Value;
                string str;
                if (value == null)
                {
                    return string.Empty;
                }
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(value)["Name"];
                if (descriptor != null)
                {
                    str = (string)descriptor.GetValue(value);
                    return str;
                }
                descriptor = TypeDescriptor.GetDefaultProperty(this.CollectionType);
                if ((descriptor != null) && (descriptor.PropertyType == typeof(string)))
                {
                    str = (string)descriptor.GetValue(this.EditValue);
                    return str;
                }

                str = item.Converter.ConvertToString(value);
                if ((str != null) && (str.Length != 0))
                {
                    return str;
                }
                return value.GetType().Name;
            }

            /// <summary>
            /// Cached so the digit count can be taken as a base-10 logarithm through the natural
            /// log.
            /// </summary>
            private static readonly double LOG10 = Math.Log(10.0);
            /// <summary>
            /// Width estimate for a row: a digit column sized for the node count, plus the measured
            /// text, plus 21 px when the item's editor paints values, plus borders. With 250 nodes,
            /// log10 ≈ 2.39 gives 3 digits; with a font height of 14 and a border of 1, the digit
            /// column is 4 + 3×7 + 4 = 29. A count of 0 is treated as 1 so the logarithm stays
            /// defined.
            /// </summary>
            private int CalcItemWidth(Graphics g, ListItem item)
            {
                int count = this.listBox.Nodes.Count;
                if (count == 0)
                {
                    count = 1;
                }
                int digitCount = ((int)(Math.Log((double)count) / LOG10)) + 1;
                int indexWidth = 4 + ((digitCount * (this.Font.Height / 2)) + (SystemInformation.BorderSize.Width * 4));
                SizeF textSize = g.MeasureString(this.GetDisplayText(item), this.listBox.Font);
                int swatchWidth = 0;
                if ((item.Editor != null) && item.Editor.GetPaintValueSupported())
                {
                    swatchWidth = 0x12 + 3;
                }
                return (((int)Math.Ceiling((double)textSize.Width)) + indexWidth) + swatchWidth + (SystemInformation.BorderSize.Width * 4);
            }
            /// <summary>
            /// Keeps the row height in step with the new font.
            /// </summary>
            protected override void OnFontChanged(EventArgs e)
            {
                base.OnFontChanged(e);
                AdjustListBoxItemHeight();
            }

            /// <summary>
            /// Hook that receives only change events that name a member; the base ignores them.
            /// </summary>
            protected virtual void ComponentChanged(ComponentChangedEventArgs e)
            {
            }

            /// <summary>
            /// Marks the form dirty when a changed component is one of originalItems, compared by
            /// reference, so edits made outside the grid still count on OK. Events naming a member
            /// are then passed to the ComponentChanged hook.
            /// </summary>
            private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
            {
                if (!this.dirty)
                {
                    foreach (object item in this.originalItems)
                    {
                        if (item == e.Component)
                        {
                            this.dirty = true;
                            break;
                        }
                    }
                }
                if (e.Member != null)
                {
                    this.ComponentChanged(e);
                }
            }

            /// <summary>
            /// Listens for component changes only while the dialog is up and removes the handler
            /// even if ShowDialog throws. The tree gets focus first, and the editor service's
            /// result is returned. editor.Context must be set, as EditValue does before calling
            /// this.
            /// </summary>
            protected internal virtual DialogResult ShowEditorDialog(IWindowsFormsEditorService edSvc)
            {
                IComponentChangeService service = null;
                DialogResult result = DialogResult.OK;
                try
                {
                    service = (IComponentChangeService)editor.Context.GetService(typeof(IComponentChangeService));
                    if (service != null)
                    {
                        service.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);
                    }
                    this.ActiveControl = this.listBox;
                    result = edSvc.ShowDialog(this);
                }
                finally
                {
                    if (service != null)
                    {
                        service.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);
                    }
                }
                return result;
            }
        } // OBDELIXCustomCollectionForm
    } //OBDELIXCustomTreeViewCollectionEditor
}
