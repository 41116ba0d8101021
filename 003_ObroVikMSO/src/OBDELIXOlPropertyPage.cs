/*
 * A Windows Forms user control exposed to COM as an Outlook property page through IPropertyPage.
 * The host asks whether the page is dirty, and the page answers by raising its Dirty event and
 * reading the flag that subscribers set. When the host calls Apply, the page raises its Apply
 * event. The page finds its COM client site by reflecting into Control's non-public
 * ActiveXInstance property and invoking GetClientSite on it, then caches the result in clientSite.
 * Loading the control releases any earlier site and fetches a fresh one, and OnStatusChange only
 * reaches the site after load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
namespace ObroVik.MSO
{
    // Outlook property page
    [GuidAttribute("7778C053-6FF1-409a-A0B9-CE47F50ECAC3"), ToolboxItem(false)]
    public class OBDELIXOlPropertyPage : System.Windows.Forms.UserControl, IPropertyPage
    {
        /// <summary>
        /// Backing delegate for the Dirty event; the accessors are synchronized on the instance so
        /// concurrent subscribe and unsubscribe calls do not lose handlers.
        /// </summary>
        private OBDELIXDirty_EventHandler dirtyHandler;
        /// <summary>
        /// Occurs when an item on the Properties pages is changed.
        /// </summary>
        [CategoryAttribute("Outlook")]
        public event OBDELIXDirty_EventHandler Dirty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.dirtyHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.dirtyHandler -= value; }
        }
        /// <summary>
        /// Backing delegate for the Apply event, guarded the same way as dirtyHandler.
        /// </summary>
        private System.EventHandler applyHandler;
        /// <summary>
        /// Occurs after changes in the properties page are applied.
        /// </summary>
        [CategoryAttribute("Outlook")]
        public event System.EventHandler Apply
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.applyHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.applyHandler -= value; }
        }
        private System.ComponentModel.Container components = null;
        private string helpFile = "";
        private int helpContext = 0;
        /// <summary>
        /// Cached client site obtained by reflection; null means it must be fetched again before
        /// use.
        /// </summary>
        protected object clientSite = null;
        private string title = string.Empty;
        /// <summary>
        /// Set by the Load handler; OnStatusChange does nothing until it becomes true.
        /// </summary>
        private bool isLoaded = false;

        public OBDELIXOlPropertyPage()
        {
            this.InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (this.components != null) this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // 
            // OlPropertyPage
            // 
            this.Name = "OlPropertyPage";
            this.Size = new System.Drawing.Size(168, 136);
            this.Load += new System.EventHandler(this.OlPropertyPage_Load);
        }

        /// <summary>
        /// Gets/sets the caption (title) of the property page
        /// </summary>
        [System.Runtime.InteropServices.DispId(-518), LocalizableAttribute(true)]
        public string Caption
        {
            get { return title; }
            set { title = value; }
        }


        #region IPropertyPage Members

        /// <summary>
        /// Copies the HelpFile and HelpContext properties into the caller's ref parameters, which
        /// are an empty string and 0 unless they have been set.
        /// </summary>
        void IPropertyPage.GetPageInfo(ref string helpFile, ref int helpContext)
        {
            helpFile = this.HelpFile;
            helpContext = this.HelpContext;
        }

        /// <summary>
        /// Raises Dirty with fresh event args and returns the value left in e.Dirty after all
        /// handlers run; with no subscribers the page always reports itself dirty.
        /// </summary>
        bool IPropertyPage.Dirty
        {
            get
            {
                if (this.dirtyHandler != null)
                {
                    OBDELIXDirtyEventArgs e = new OBDELIXDirtyEventArgs();
                    this.dirtyHandler(this, e);
                    return e.Dirty;
                }
                return true;
            }
        }
        /// <summary>
        /// Gets/sets the Help file for the property page
        /// </summary>
        [CategoryAttribute("Outlook"), DefaultValue(""), BrowsableAttribute(true)]
        public string HelpFile
        {
            get { return helpFile; }
            set { helpFile = value; }
        }
        /// <summary>
        /// Gets/sets the Help context ID for the property page
        /// </summary>
        [CategoryAttribute("Outlook"), DefaultValue(0), BrowsableAttribute(true)]
        public int HelpContext
        {
            get { return helpContext; }
            set { helpContext = value; }
        }
        /// <summary>
        /// Raises Apply with empty event args; does nothing when there are no subscribers.
        /// </summary>
        void IPropertyPage.Apply()
        {
            if (this.applyHandler != null) this.applyHandler(this, System.EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Linear search comparing names exactly; returns the first match, or null when no property
        /// has that name.
        /// </summary>
        private System.Reflection.PropertyInfo GetMemberByName(System.Reflection.PropertyInfo[] pi, string suche)
        {
            foreach (System.Reflection.PropertyInfo ttt in pi)
            {
                if (ttt.Name == suche)
                {
                    return ttt;
                }
            }
            return null;
        }

        private void GetClientSite()
        {
            // Skipped in the designer, where no COM host exists.
            if (!this.DesignMode)
            {
                try
                {
                    // Builds the assembly-qualified name of System.Windows.Forms.Control by taking
                    // mscorlib's code base, swapping the file name for System.Windows.Forms.dll in
                    // the same folder and reading that file's full assembly name.
                    string frameworkAssemblyName = System.Type.GetType("System.Object").Assembly.CodeBase;
                    frameworkAssemblyName = frameworkAssemblyName.Replace("mscorlib.dll", "System.Windows.Forms.dll");
                    // Strips the file URI prefix so GetAssemblyName receives a plain path.
                    frameworkAssemblyName = frameworkAssemblyName.Replace("file:///", string.Empty);
                    frameworkAssemblyName = System.Reflection.AssemblyName.GetAssemblyName(frameworkAssemblyName).FullName;

                    string typeName = System.Reflection.Assembly.CreateQualifiedName(frameworkAssemblyName, "System.Windows.Forms.Control");
                    Type controlType = System.Type.GetType(typeName);

                    // Non-public members are included because the page needs ActiveXInstance,
                    // which is not public.
                    System.Reflection.BindingFlags bfi = System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

                    System.Reflection.PropertyInfo[] piKlasse = controlType.GetProperties(bfi);
                    System.Reflection.PropertyInfo pi = GetMemberByName(piKlasse, "ActiveXInstance");

                    // If the property is not found, pi is null, and the resulting exception lands
                    // in the catch below, as does any failure of the later invoke.
                    object objAxClient = pi.GetValue(this, null);

                    // Late-bound call to GetClientSite on the ActiveX wrapper object; the returned
                    // site is cached for later calls.
                    clientSite = objAxClient.GetType().InvokeMember("GetClientSite", System.Reflection.BindingFlags.InvokeMethod | bfi, null, objAxClient, null);
                }
                catch (Exception ex)
                {
                    // Failures are reported to the user instead of being thrown, and clientSite
                    // keeps its previous value.
                    MessageBox.Show(String.Format("{0} error: the add-in has fired an exception. ", this.GetType().Name) + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Fetches the site only when none is cached, so repeated calls cost nothing once a site is
        /// held.
        /// </summary>
        private void UpdateClientSite()
        {
            if (clientSite == null)
                GetClientSite();
        }

        /// <summary>
        /// Call this method from an add-in (for example, on errors) to mark the Apply button as enabled or disabled. A hosting container is responsible for enabling or disabling the Apply button as necessary.
        /// </summary>
        public void OnStatusChange()
        {
            // Calls made before the control has loaded are ignored.
            if (this.isLoaded)
            {
                try
                {
                    UpdateClientSite();
                    // Late-bound call that notifies the site of a status change, letting the host
                    // update its Apply button.
                    this.clientSite.GetType().InvokeMember("OnStatusChange", System.Reflection.BindingFlags.InvokeMethod, null, this.clientSite, null);
                }
                catch
                {
                    // On any failure, the cached site is dropped and fetched again, and the call
                    // is retried once; if the retry also fails, the error is shown in a message
                    // box.
                    clientSite = null;
                    UpdateClientSite();
                    try
                    {
                        this.clientSite.GetType().InvokeMember("OnStatusChange", System.Reflection.BindingFlags.InvokeMethod, null, this.clientSite, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(String.Format("{0} error: the add-in has fired an exception. ", this.GetType().Name) + ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        private void OlPropertyPage_Load(object sender, System.EventArgs e)
        {
            // Marks the page as loaded first so that OnStatusChange works from this point on.
            this.isLoaded = true;
            if (this.clientSite != null)
            {
                try
                {
                    try
                    {
                        // Releases a site cached before load and ignores release errors; the
                        // finally block clears the field in every case.
                        Globals.ReleaseComObject(this.clientSite);
                    }
                    catch { }
                }
                finally
                {
                    this.clientSite = null;
                }
            }
            // Fetches a fresh site now that the control is hosted.
            UpdateClientSite();
        }
        /// <summary>
        /// Runs during COM registration with the class key path. It strips the HKEY_CLASSES_ROOT
        /// prefix so the path is relative to ClassesRoot, then creates an empty Control subkey. Any
        /// error is swallowed.
        /// </summary>
        [ComRegisterFunction()]
        public static void OlPropertyPageRegister(string key)
        {
            try
            {
                StringBuilder k = new StringBuilder(key);
                k.Replace(@"HKEY_CLASSES_ROOT\", "");
                using (OBDELIXRegistry r = OBDELIXRegistry.ClassesRoot.OpenKey(k.ToString(), true))
                {
                    if (r.CurrentKey != null)
                    {
                        OBDELIXRegistry regKey = OBDELIXRegistry.CreateSubKey(r, "Control");
                        if (regKey != null) regKey.Dispose();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reverses registration by deleting the Control subkey; passing false means no error is
        /// raised if the subkey is missing, and any other error is swallowed.
        /// </summary>
        [ComUnregisterFunction()]
        public static void OlPropertyPageUnregister(string key)
        {
            try
            {
                StringBuilder k = new StringBuilder(key);
                k.Replace(@"HKEY_CLASSES_ROOT\", "");
                using (OBDELIXRegistry r = OBDELIXRegistry.ClassesRoot.OpenKey(k.ToString(), true))
                {
                    if (r.CurrentKey != null)
                        r.CurrentKey.DeleteSubKey("Control", false);
                }
            }
            catch { }
        }
    }
}
