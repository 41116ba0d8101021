/*
 * Defines a menu action item for a smart tag and the COM-visible handler the host calls to list,
 * caption and run those actions. OBDELIXSmartTagActionImpl takes the module shared through
 * OBDELIXSmartTagGlobal and indexes its OBDELIXSmartTag components by 1-based ID. When the host
 * asks for a tag's verb count, the tag's DoActionNeeded runs first, so handlers can fill its
 * Actions. get_VerbID then stamps each action with a numeric verb ID. The caption, name and invoke
 * calls find actions by that ID, and invoking one raises the action's Click event through DoClick.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ObroVik.SmartTag
{
	#region OBDELIXSmartTagAction
	/// <summary>
	/// Use the OBDELIXSmartTagAction objects to create the action items in the context menu 
	/// that appears when the user clicks the smart tag in a Microsoft® Word document.
	/// </summary>
	[DesignerSerializer("ObroVik.Design.OBDELIXLocalizedStringsCodeDomSerializer, ObroVik.Design", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	[Designer("ObroVik.Design.OBDELIXSmartTagActionDesigner, ObroVik.Design")]
	[System.Runtime.InteropServices.ComVisible(false)]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public sealed class OBDELIXSmartTagAction : System.ComponentModel.Component
	{
		#region _fields
		/// <summary>
		/// Set on the first disposing call, so later Dispose calls neither clear the caption again
		/// nor remove the action from its collection a second time.
		/// </summary>
		private bool disposed = false;
		private Container components = null;
		/// <summary>
		/// Back-reference to the collection that owns this action, set through SetCollection; null
		/// until then, in which case Dispose skips the removal.
		/// </summary>
		private OBDELIXSmartTagActionCollection collection = null;
		/// <summary>
		/// Stored with all spaces removed by the OBDELIXTag setter.
		/// </summary>
		private string obdelixTag = "";
		private OBDELIXLocalizedList caption = null;
		/// <summary>
		/// Zero until the handler's get_VerbID assigns an ID from the tag index and verb index.
		/// </summary>
		private int verbID = 0;
		private OBDELIXSmartTagAction_EventHandler smartTagActionDelegate = null;
		#endregion

		#region Click event
		/// <summary>
		/// Occurs when the user clicks the action item in the smart tag context menu.
		/// </summary>
		[Description("Occurs when the user clicks the action item in the smart tag context menu.")]
		public event OBDELIXSmartTagAction_EventHandler Click
		{
			// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
			// calls cannot lose a combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.smartTagActionDelegate += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.smartTagActionDelegate -= value; }
		}
		#endregion Click event

		#region Ctors & Dtor
		/// <summary>
		/// Adding the action to the given container lets that container dispose it along with its
		/// other components.
		/// </summary>
		public OBDELIXSmartTagAction(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public OBDELIXSmartTagAction()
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
			// The guard lets only the first disposing call clear the caption and detach from the
			// collection; base.Dispose still runs every time.
			if (disposing && !this.disposed)
			{
				this.disposed = true;
				caption.Clear();
				if (collection != null) 
					this.collection.Remove(this);
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.caption = new OBDELIXLocalizedList();
		}
		#endregion Ctors & Dtor
		
		#region Properties
		/// <summary>
		/// A string value that uniquely identifies the smart tag action.
		/// </summary>
		[Browsable(true)]
		[DefaultValue("")]
		[Description("A string value that uniquely identifies the smart tag action.")]
		public string OBDELIXTag
		{
			get{return obdelixTag;}
			// Spaces are stripped so the tag is usable as a single token, e.g. "Open Page" is
			// stored as "OpenPage".
			set{obdelixTag = value.Replace(" ", "");}
		}
		
		/// <summary>
		/// The caption of the smart tag action.
		/// </summary>
		[Browsable(true)]
		[Description("The caption of the smart tag action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter("ObroVik.Design.OBDELIXLocalizedStringsConverter, ObroVik.Design")]
		public OBDELIXLocalizedList Caption
		{
			get {return caption;}
			set
			{
				caption = value;
				// A null assignment is replaced with an empty list, so Caption is never null and
				// callers can index it without checking.
				if (caption == null) caption = new OBDELIXLocalizedList();
			}
		}
		#endregion Properties
		
		#region Internals

		/// <summary>
		/// Read and written by the handler; verb lookups compare the host's verb ID against this
		/// value.
		/// </summary>
		internal int VerbID
		{
			get {return verbID;}
			set {verbID = value;}
		}

		internal void SetCollection(OBDELIXSmartTagActionCollection collection)
		{
			this.collection = collection;
		}

		/// <summary>
		/// Exposes the protected Component.DesignMode to other types in the assembly.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				return DesignMode;
			}
		}
		/// <summary>
		/// Raises Click only when a handler is attached, so a menu item with no subscriber does
		/// nothing when invoked.
		/// </summary>
		internal void DoClick(Object sender, OBDELIXSmartTagActionEventArgs e)
		{
			if (smartTagActionDelegate != null)
				this.smartTagActionDelegate(sender, e);
		}
		#endregion Internals
	}
	#endregion OBDELIXSmartTagAction

	#region OBDELIXSmartTagActionImpl
    [Guid("C8EEF694-E009-49ec-ADCD-A47EBDF1803F")]
	[ClassInterface(ClassInterfaceType.None)]
    public class OBDELIXSmartTagActionImpl : ISmartTagAction, ISmartTagAction2, System.IDisposable
	{
		#region _fields
		private bool disposed = false;
		/// <summary>
		/// Maps boxed int keys 1..tagCount to OBDELIXSmartTag components; null when no module could
		/// be obtained.
		/// </summary>
		private SortedList smartTags = null;
		private int tagCount = 0;
		private OBDELIXSmartTagModule module = null;
		#endregion

		#region Ctor & Dtor
		/// <summary>
		/// One module instance is shared through OBDELIXSmartTagGlobal. The first handler created
		/// builds it, and later handlers reuse it. If creation fails, the error is shown in a
		/// message box, the module stays null and smartTags is never created.
		/// </summary>
		public OBDELIXSmartTagActionImpl(System.Type moduleType)
		{
			if (OBDELIXSmartTagGlobal.SmartTagModule == null)
			{
				try
				{
					OBDELIXSmartTagGlobal.SmartTagModule = Activator.CreateInstance(moduleType) as OBDELIXSmartTagModule;
				}
				catch (System.Exception Error)
				{
					MessageBox.Show(Error.Message, Error.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			module = OBDELIXSmartTagGlobal.SmartTagModule;

			if (module != null)
			{
				smartTags = new SortedList();
				// Counted only when a module was obtained, so only these handlers reach
				// ReleaseModule in Dispose.
				System.Threading.Interlocked.Increment(ref OBDELIXSmartTagGlobal.ModuleRefCount);
				if (module.GetContainer() != null)
				{
					// Only OBDELIXSmartTag components are indexed. Keys are boxed ints 1..tagCount in
					// container order, matching the 1-based smart tag IDs the host passes in.
					for (int i = 0; i < module.GetContainer().Components.Count; i++)
					{
						if (module.GetContainer().Components[i] is OBDELIXSmartTag)
						{
							this.tagCount ++;
							smartTags[this.tagCount] = module.GetContainer().Components[i];
						}
					}
				}
			}
		}

		/// <summary>
		/// The finalizer runs the same Dispose path, which releases the module if Dispose was not
		/// called explicitly.
		/// </summary>
		~OBDELIXSmartTagActionImpl()
		{
			Dispose();
		}
		#endregion

		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				if (module != null)
				{
					// smartTags is non-null whenever module is, because both are set in the same
					// branch of the constructor.
					smartTags.Clear();
					OBDELIXSmartTagGlobal.ReleaseModule(module);
				}
			}
			// Called unconditionally, so after an explicit Dispose the finalizer does not run
			// again.
			System.GC.SuppressFinalize(this);
		}

		#region Privates
		/// <summary>
		/// Returns null for IDs outside 1..Count, e.g. 0 or Count+1, instead of throwing, so the
		/// caption and name getters can test for null.
		/// </summary>
		private OBDELIXSmartTag this[int key]
		{
			get
			{
				if (key > 0 && key <= smartTags.Count)
					return smartTags[key] as OBDELIXSmartTag;
				else
					return null;
			}
		}
		
		private int SmartTagsCount
		{
			get {return this.smartTags.Count;}
		}

		public OBDELIXSmartTagModule SmartTagModule
		{
			get {return module;}
		}
		
		/// <summary>
		/// Reads the default value of the CurVer key, such as "Excel.Application.11", and returns
		/// the part after the last dot, here 11. Excel is tried first, then Word. A missing value
		/// defaults to the ".9" string, and any failure is reported through module.DoError before 9
		/// is returned.
		/// </summary>
		private int GetOfficeVersion()
		{
			try
			{
				using (OBDELIXRegistry xlApp = OBDELIXRegistry.ClassesRoot.OpenKey("Excel.Application\\CurVer", false)) 
				{
					if (xlApp.CurrentKey != null)
					{
						string val = xlApp.CurrentKey.GetValue("", "Excel.Application.9").ToString();
						int dotPos = val.LastIndexOf(".");
						if (dotPos >= 0)
						{
							val = val.Remove(0, dotPos + 1);
							return Convert.ToInt32(val);
						}
					}
				}
				using (OBDELIXRegistry wdApp = OBDELIXRegistry.ClassesRoot.OpenKey("Word.Application\\CurVer", false)) 
				{
					if (wdApp.CurrentKey != null)
					{
						string val = wdApp.CurrentKey.GetValue("", "Word.Application.9").ToString();
						int dotPos = val.LastIndexOf(".");
						if (dotPos >= 0)
						{
							val = val.Remove(0, dotPos + 1);
							return Convert.ToInt32(val);
						}
					}
				}
			}
			catch (System.Exception e)
			{
				module.DoError(this, e);
			}
			return 9;
		}
		#endregion privates
		
		#region Registration functions
		/// <summary>
		/// Runs during COM registration of type t. It finds the type's GuidAttribute and opens its
		/// CLSID key, first under the current user's classes and then under the classes root. It
		/// then rewrites InprocServer32 to point at a loader DLL when one sits beside the assembly.
		/// </summary>
		[ComRegisterFunction()]
		public static void Register(System.Type t)
	    {
		    string strGuid = string.Empty;
		    object[] customAttributes = t.GetCustomAttributes(false);
		    foreach (object item in customAttributes)
		    {
			    if ( Globals.CompareOBDELIXStrings(item.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute") )
                {
                    strGuid = (item as System.Runtime.InteropServices.GuidAttribute).Value;
					break;
                }
		    }
		    OBDELIXRegistry rkClass;
		    if ( strGuid != string.Empty)
		    {
			    // The per-user key is tried first; the classes-root key is opened only when the
			    // per-user one does not exist.
			    rkClass = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\{" + strGuid + "}", true);
				
				if (rkClass.CurrentKey == null)
				{
					rkClass = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\{" + strGuid + "}", true);
				}
				
				if (rkClass.CurrentKey != null)
				{
					try
					{
						using (OBDELIXRegistry rkClassFs = OBDELIXRegistry.OpenSubKey(rkClass, "InprocServer32", true))
						{
							if (rkClassFs.CurrentKey != null)
							{
								bool exists = false;
								string strParentName = string.Empty;
								strParentName = (string)rkClassFs.CurrentKey.GetValue("CodeBase", string.Empty);
								if (strParentName == string.Empty)
								{
									strParentName = t.Assembly.CodeBase;
								}
								strParentName = strParentName.Replace ("file:///", string.Empty);
								strParentName = System.IO.Path.GetDirectoryName(strParentName);
								string loader = System.IO.Path.Combine(strParentName, "adxloader.dll");
								exists = System.IO.File.Exists(loader);
								// A generic loader name is preferred; the assembly-specific name
								// "adxloader.<AssemblyName>.dll" is the fallback.
								if (!exists)
								{
									loader = System.IO.Path.Combine(strParentName, "adxloader." + t.Assembly.GetName().Name + ".dll");
									exists = System.IO.File.Exists(loader);
								}
								if (exists)
								{
									rkClassFs.CurrentKey.SetValue("", loader);
									string token = string.Empty;
									byte[] bytes = t.Assembly.GetName().GetPublicKeyToken();
									if (bytes != null)
									{
										// Each token byte becomes two uppercase hex digits, e.g.
										// bytes 0x1A, 0x2B give "1A2B". A null or empty token
										// leaves the string empty, and the Assembly value then
										// carries the name alone.
										for (int i = 0; i < bytes.GetLength(0); i++)
										{
											token += string.Format("{0:X2}", bytes[i]);
										}
									}
									if (token != string.Empty)
									{
										rkClassFs.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name + ", PublicKeyToken=" + token);
									}
									else
									{
										rkClassFs.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name);
									}
									rkClassFs.CurrentKey.DeleteSubKey(t.Assembly.GetName().Version.ToString(4), false);
									rkClass.CurrentKey.SetValue("", "{28BC6F38-ECB1-4B54-B3F3-BFC87E75CAC2}");
								}
								else
								{
									// Without a loader, a bare "mscoree.dll" server entry is
									// expanded to its full path in the system folder; any other
									// value is left unchanged.
									string current = (string)rkClassFs.CurrentKey.GetValue("", string.Empty);
									if (Globals.CompareOBDELIXStrings(current, "mscoree.dll"))
									{
										rkClassFs.CurrentKey.SetValue("", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
									}
								}
							}
						}
					}
					finally
					{
						// Closes the class key in every case, including when the InprocServer32
						// work throws.
						rkClass.CurrentKey.Close();
					}
				}
		    }
	    }
		#endregion Registration functions

		#region ISmartTagAction impl
        string ISmartTagAction.get_SmartTagCaption(int smartTagID, int localeID)
        {
            if (module != null)
            {
                OBDELIXSmartTag st = this[smartTagID];
                if (st != null)
                {
					// Looks up the caption for the host's locale and falls back to entry 0 when
					// that gives null or an empty string; the description, library name and verb
					// caption getters use the same fallback.
					string val = st.Caption[localeID];
					if ((val != null) && (val != string.Empty))
						return val;
					else
						return st.Caption[0];
                }
            }
            return null;
        }

        string ISmartTagAction.get_SmartTagName(int smartTagID)
        {
            if (module != null)
            {
                OBDELIXSmartTag st = this[smartTagID];
                if (st != null)
                {
                    // This is the same "NamespaceURI#OBDELIXTag" form that the verb lookups below
                    // compare against.
                    return module.NamespaceURI + "#" + st.OBDELIXTag;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the tag whose "NamespaceURI#OBDELIXTag" name matches and returns its action count,
        /// or 0 when no tag matches.
        /// </summary>
        int ISmartTagAction.get_VerbCount(string smartTagName)
        {
			for (int i = 1; i <= smartTags.Count; i++)
			{
				OBDELIXSmartTag st = smartTags[i] as OBDELIXSmartTag;
                if (smartTagName == module.NamespaceURI + "#" + st.OBDELIXTag)
                {
                    try
                    {
                        // DoActionNeeded runs before the count is read, so handlers can add or
                        // remove actions for this menu. An exception is reported through DoError
                        // and the count is still returned.
                        st.DoActionNeeded(st, EventArgs.Empty);
                    }
                    catch (System.Exception error)
                    {
                        module.DoError(this, OBDELIXExternalException.Wrap(error));
                    }
                    return st.Actions.Count;
                }
			}
            return 0;
        }

        string ISmartTagAction.get_Desc(int localeID)
        {
            if (module != null)
            {
				string val = module.Description[localeID];
				if ((val != null) && (val != string.Empty))
					return val;
				else
					return module.Description[0];
            }
            return null;
        }

        /// <summary>
        /// verbIndex is 1-based from the host, hence the -1 when indexing Actions.
        /// </summary>
        int ISmartTagAction.get_VerbID(string smartTagName, int verbIndex)
        {
			for (int i = 1; i <= smartTags.Count; i++)
			{
				OBDELIXSmartTag st = smartTags[i] as OBDELIXSmartTag;
                if (smartTagName == module.NamespaceURI + "#" + st.OBDELIXTag)
                {
                    // The ID encodes tag position and verb index, e.g. tag 2, verb 3 gives 203.
                    // Later caption, name and invoke calls match on this value, so it must be
                    // assigned here before they can find the action.
                    st.Actions[verbIndex - 1].VerbID = i * 100 + verbIndex;
                    return st.Actions[verbIndex - 1].VerbID;
                }
			}
            return 0;
        }

        string ISmartTagAction.get_Name(int localeID)
        {
            if (module != null)
            {
				string val = module.LibraryName[localeID];
				if ((val != null) && (val != string.Empty))
					return val;
				else
					return module.LibraryName[0];
            }
            return null;
        }

        /// <summary>
        /// Scans every tag's actions in order and uses the first action whose stored VerbID equals
        /// verbID; applicationName is not used.
        /// </summary>
        string ISmartTagAction.get_VerbCaptionFromID(int verbID, string applicationName, int localeID)
        {
			for (int i = 1; i <= this.smartTags.Count; i++)
			{
				OBDELIXSmartTag st = this.smartTags[i] as OBDELIXSmartTag;
				for (int j = 0; j < st.Actions.Count; j++)
				{
					if (st.Actions[j].VerbID == verbID)
					{
						string val = st.Actions[j].Caption[localeID];
						if ((val != null) && (val != string.Empty))
							return val;
						else
							return st.Actions[j].Caption[0];
					}
				}
			}
			return null;
        }

        /// <summary>
        /// Finds the first action with a matching VerbID and raises its Click with locale 0. An
        /// exception thrown by a handler is wrapped and passed to module.DoError rather than
        /// returned to the host.
        /// </summary>
        void ISmartTagAction.InvokeVerb(int verbID, string applicationName, object target, ISmartTagProperties properties, string text, string xml)
        {
            OBDELIXSmartTag st = null;
            OBDELIXSmartTagAction action = null;
            for (int i = 1; i <= smartTags.Count; i++)
            {
                st = smartTags[i] as OBDELIXSmartTag;
                for (int j = 0; j < st.Actions.Count; j++)
                {
                    if (st.Actions[j].VerbID == verbID)
                    {
                        action = st.Actions[j];
                        break;
                    }
                }
                if (action != null)
                    break;
            }
            if (action != null)
            {
                try
                {
                    action.DoClick(action, new OBDELIXSmartTagActionEventArgs(applicationName, target, text, xml, 0));
                }
                catch (System.Exception error)
                {
                    module.DoError(this, OBDELIXExternalException.Wrap(error));
                }
            }
        }

        /// <summary>
        /// Returns the action's space-free OBDELIXTag as the verb name, or null when no action
        /// carries the ID.
        /// </summary>
        string ISmartTagAction.get_VerbNameFromID(int verbID)
        {
			for (int i = 1; i <= this.smartTags.Count; i++)
			{
				OBDELIXSmartTag st = this.smartTags[i] as OBDELIXSmartTag;
				for (int j = 0; j < st.Actions.Count; j++)
				{
					if (st.Actions[j].VerbID == verbID)
					{
						return st.Actions[j].OBDELIXTag;
					}
				}
			}
			return null;
        }

        /// <summary>
        /// Equals the number of OBDELIXSmartTag components indexed in the constructor; 0 when no
        /// module or container was available.
        /// </summary>
        int ISmartTagAction.SmartTagCount
        {
            get {return tagCount;}
        }

        string ISmartTagAction.ProgId
        {
            get {return this.GetType().FullName;}
        }
		#endregion ISmartTagAction impl

		#region ISmartTagAction2 impl

        /// <summary>
        /// Every verb asks the host to show the smart tag indicator, whatever the verb, application
        /// or locale.
        /// </summary>
        bool ISmartTagAction2.get_ShowSmartTagIndicator(int VerbID, string ApplicationName, int LocaleID)
        {
            return true;
        }

        /// <summary>
        /// Reporting every caption as dynamic makes get_VerbCaptionFromID2 the caption path, which
        /// resolves captions the same way as get_VerbCaptionFromID.
        /// </summary>
        bool ISmartTagAction2.get_IsCaptionDynamic(int VerbID, string ApplicationName, int LocaleID)
        {
            return true;
        }

        string ISmartTagAction2.get_VerbCaptionFromID2(int verbID, string applicationName, int localeID, ISmartTagProperties properties, string text, string xml, object target)
        {
			for (int i = 1; i <= smartTags.Count; i++)
			{
				OBDELIXSmartTag st = smartTags[i] as OBDELIXSmartTag;
				for (int j = 0; j < st.Actions.Count; j++)
				{
					if (st.Actions[j].VerbID == verbID)
					{
						string val = st.Actions[j].Caption[localeID];
						if ((val != null) && (val != string.Empty))
							return val;
						else
							return st.Actions[j].Caption[0];
					}
				}
			}
			return null;
        }

        /// <summary>
        /// Same lookup as InvokeVerb, but the host's localeID is passed on in the event arguments
        /// instead of 0.
        /// </summary>
        void ISmartTagAction2.InvokeVerb2(int verbID, string applicationName, object target, ISmartTagProperties properties, string text, string xml, int localeID)
        {
			OBDELIXSmartTag st = null;
			OBDELIXSmartTagAction action = null;
			for (int i = 1; i <= smartTags.Count; i++)
			{
				st = smartTags[i] as OBDELIXSmartTag;
				for (int j = 0; j < st.Actions.Count; j++)
				{
					if (st.Actions[j].VerbID == verbID)
					{
						action = st.Actions[j];
						break;
					}
				}
				if (action != null) 
					break;
			}
			if (action != null)
			{
				try
				{
					action.DoClick(action, new OBDELIXSmartTagActionEventArgs(applicationName, target, text, xml, localeID));
				}
				catch (System.Exception error)
				{
					module.DoError(this, OBDELIXExternalException.Wrap(error));
				}
			}
        }

        /// <summary>
        /// Left empty: the tag index is already built in the constructor, so there is nothing to
        /// set up per application.
        /// </summary>
        void ISmartTagAction2.SmartTagInitialize(string applicationName)
        {
        }

		#endregion ISmartTagAction2 impl
	}
	#endregion OBDELIXSmartTagActionImpl
}
