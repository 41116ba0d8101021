/*
 * Finds the native window handle behind an explorer or inspector object and wraps Win32 window
 * enumeration for that search. GetNewInspectorWindowHandle first queries the object for
 * IOLEWindow. Failing that, for a Word-mail inspector it either sets the Word window caption to a
 * marker string for a moment and searches for a _WwB window with that title, or takes the first
 * _WwF window whose top-level ancestor has text. FindWindow extends _EnumWindows and collects
 * matching handles from EnumWindows callbacks, searching each top-level window's descendants once
 * through EnumChildWindows. GetAppHandle then climbs GetParent to the top-level ancestor of a
 * found window.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ObroVik.MSO
{
    /// <summary>
    /// Its instance methods only dispatch on the object's Class property; the search itself is in
    /// the static members and nested types.
    /// </summary>
    internal class OutlookWindowHandle : IDisposable
    {
        #region declarations
        private OBDELIXAddinModule module = null;

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32", SetLastError = true)]
        public static extern IntPtr GetParent(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowText(IntPtr hwnd, [In, Out] StringBuilder lpClassName, int nMaxCount);
        #endregion       

        #region common methods

        // class constructor
        public OutlookWindowHandle(OBDELIXAddinModule module)
        {
            this.module = module;
        }

        ~OutlookWindowHandle()
        {
            Dispose();
        }

        /// <summary>
        /// dispose class
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Written as the caption of the Word window so its native window can be found by exact
        /// title; the saved caption is put back afterwards.
        /// </summary>
        internal static string InspectorCaptionGuid = "ADE6F0D5-FFFF-406d-B0BF-F9879F100001";
        /// <summary>
        /// Message number sent by EnumWindowsItem.Text to read a window's text.
        /// </summary>
        internal static int WM_GETTEXT = 13;

        /// <summary>
        /// get window handle by explorer or inspector object
        /// </summary>
        /// <param name="ExplorerOrInspectorObj">Outlook explorer or inspector object</param>
        /// <param name="OutlookVersion">Outlook version</param>
        /// <returns>Outlook window handle</returns>
        public IntPtr GetOutlookWindowHandle(object ExplorerOrInspectorObj, OBDELIXOutlookVersion OutlookVersion)
        {
            if (ExplorerOrInspectorObj != null)
            {
                int Class = Convert.ToInt32(ExplorerOrInspectorObj.GetType().InvokeMember("Class",
                    BindingFlags.GetProperty, null, ExplorerOrInspectorObj, new object[] { }));

                switch (Class)
                {
                    case (int)OutlookClass.Inspector:
                        return GetNewInspectorWindowHandle(ExplorerOrInspectorObj, OutlookVersion, true);
                    case (int)OutlookClass.Explorer:
                        return GetNewInspectorWindowHandle(ExplorerOrInspectorObj, OutlookVersion, true);

                    default:
                        throw new Exception(String.Format("The '{0}' Outlook class is not supported by this method.", Class));
                }
            }
            return IntPtr.Zero;
        }

        // get application handle
        public static IntPtr GetAppHandle(IntPtr cmdBarHandle)
        {
            if (cmdBarHandle == IntPtr.Zero)
                return IntPtr.Zero;

            IntPtr hwndParent = IntPtr.Zero;
            for (IntPtr hwnd = GetParent(cmdBarHandle); hwnd != IntPtr.Zero; hwnd = GetParent(hwnd))
            {
                hwndParent = GetParent(hwnd);
                if (hwndParent == IntPtr.Zero)
                    return hwnd;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// IsWordMail inspector
        /// </summary>
        /// <param name="InspectorObj">inspector object</param>
        /// <returns>Boolean value, flag</returns>
        public static bool IsWordMailInspector(object InspectorObj)
        {
            bool bRes = false;
            try
            {
                bRes = Convert.ToBoolean(InspectorObj.GetType().InvokeMember("IsWordMail",
                    BindingFlags.GetProperty, null, InspectorObj, null));
            }
            catch { bRes = false; }

            return bRes;
        }

        /// <summary>
        /// Inspector WordEditor
        /// </summary>
        /// <param name="InspectorObj">inspector object</param>
        /// <returns>Inspector object</returns>
        public static object GetInspectorWordEditor(object InspectorObj)
        {
            if (InspectorObj == null)
                return null;
            try
            {
                return InspectorObj.GetType().InvokeMember("WordEditor",
                    BindingFlags.GetProperty, null, InspectorObj, new object[] { });
            }
            catch { return null; }
        }

        #endregion

        // get window handle by Outlook inspector
        public static IntPtr GetNewInspectorWindowHandle(object InspectorObj, OBDELIXOutlookVersion version, bool Visibility)
        {
            IntPtr Handle = IntPtr.Zero;

            if (InspectorObj == null)
                return IntPtr.Zero;

            // try to find window handle using OLEWindow interface (Outlook 2002, 2003 for Explorers)
            if (InspectorObj is IOLEWindow)
            {
                IOLEWindow oa = null;
                oa = InspectorObj as IOLEWindow;
                IntPtr wnd;
                oa.GetWindow(out wnd);
                return wnd;
            }

            // try to find inspector window handle by caption guid
            if (IsWordMailInspector(InspectorObj) && version != OBDELIXOutlookVersion.v2007)
            {
                switch (version)
                {
                    case OBDELIXOutlookVersion.v2003:
                        object wordEditorObj = null;
                        object activeLinkObj = null;
                        try
                        {
                            // Outlook 2003 for inspector
                            wordEditorObj = GetInspectorWordEditor(InspectorObj);
                            if (wordEditorObj != null)
                            {
                                activeLinkObj = wordEditorObj.GetType().InvokeMember("ActiveWindow",
                                    BindingFlags.GetProperty, null, wordEditorObj, new object[] { });
                                if (activeLinkObj != null)
                                {
                                    // get caption
                                    string origCaption = Convert.ToString(activeLinkObj.GetType().InvokeMember("Caption",
                                        BindingFlags.GetProperty, null, activeLinkObj, new object[] { }));

                                    // set caption guide
                                    activeLinkObj.GetType().InvokeMember("Caption",
                                        BindingFlags.SetProperty, null, activeLinkObj, new object[] { InspectorCaptionGuid });

                                    // find inspector window handle
                                    // class name = _WwB
                                    FindWindow fw = new FindWindow(IntPtr.Zero, 0, "_WwB", InspectorCaptionGuid);
                                    foreach (IntPtr hwnd in fw.Handles)
                                        if (IsWindowVisible(hwnd) == Visibility)
                                        {
                                            Handle = GetAppHandle(hwnd);
                                            break;
                                        }

                                    // restore caption
                                    if (origCaption == string.Empty)
                                    {
                                        string activeInspectorCaption = Convert.ToString(wordEditorObj.GetType().InvokeMember("Name",
                                         BindingFlags.GetProperty, null, wordEditorObj, new object[] { }));
                                        origCaption = activeInspectorCaption;
                                    }

                                    activeLinkObj.GetType().InvokeMember("Caption",
                                            BindingFlags.SetProperty, null, activeLinkObj, new object[] { origCaption });

                                    // Returning inside try still runs finally, so both COM objects
                                    // are released on this path too.
                                    return Handle;
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            if (wordEditorObj != null)
                                Globals.ReleaseComObject(wordEditorObj);
                            if (activeLinkObj != null)
                                Globals.ReleaseComObject(activeLinkObj);
                        }
                        break;
                    case OBDELIXOutlookVersion.v2002:
                        // Outlook 2002 for last adding window (class name = _WwF, window title)
                        FindWindow fw1 = new FindWindow(IntPtr.Zero, 0, "_WwF", "");
                        foreach (IntPtr hwnd in fw1.Handles)
                        {
                            // Each _WwF window is mapped to its top-level ancestor, and the first
                            // ancestor with non-empty text is returned, in enumeration order.
                            Handle = GetAppHandle(hwnd);

                            // A 255-character buffer is enough to tell empty text from non-empty
                            // text.
                            StringBuilder sb = new StringBuilder(255);
                            GetWindowText(Handle, sb, 255);
                            if (sb.Length > 0)
                                return Handle;
                        }
                        break;
                }
            }
            return IntPtr.Zero;
        }

        #region EnumWindowsItem class

        /// <summary>
        /// Wraps one window handle. Every property calls into user32 on each access, so values are
        /// never cached and reflect the window's current state.
        /// </summary>
        internal class EnumWindowsItem
        {
            /// <summary>
            /// Sequential layout with four int fields matches the Win32 RECT that GetWindowRect
            /// fills by reference.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            private struct RECT
            {
                public int Left;
                public int Top;
                public int Right;
                public int Bottom;
            }
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            private struct FLASHWINFO
            {
                public int cbSize;
                public IntPtr hwnd;
                public int dwFlags;
                public int uCount;
                public int dwTimeout;
            }
            /// <summary>
            /// BOOL results are declared as int here, so wrapper properties test for nonzero.
            /// </summary>
            class UnManagedMethods
            {
                [DllImport("user32", EntryPoint = "IsWindowVisible")]
                public static extern int IsWindowVisible(IntPtr hWnd);
                [DllImport("user32", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
                public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int cch);
                /// <summary>
                /// Takes the handle as int and uses the ANSI SendMessage entry to read text into
                /// the builder.
                /// </summary>
                [DllImport("user32.dll", CharSet = CharSet.Ansi, EntryPoint = "SendMessageA")]
                public static extern int SendMessageGetText(int _WindowHandler,
                                      int _WM_USER, int textSize,
                                      [Out] StringBuilder windowText);
                [DllImport("user32", EntryPoint = "GetWindowTextLength", CharSet = CharSet.Auto)]
                public static extern int GetWindowTextLength(IntPtr hWnd);
                [DllImport("user32", EntryPoint = "BringWindowToTop")]
                public static extern int BringWindowToTop(IntPtr hWnd);
                [DllImport("user32", EntryPoint = "SetForegroundWindow")]
                public static extern int SetForegroundWindow(IntPtr hWnd);
                [DllImport("user32", EntryPoint = "IsIconic")]
                public static extern int IsIconic(IntPtr hWnd);
                [DllImport("user32", EntryPoint = "IsZoomed")]
                public static extern int IsZoomed(IntPtr hwnd);
                [DllImport("user32", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
                public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
                [DllImport("user32", EntryPoint = "FlashWindow")]
                public static extern int FlashWindow(IntPtr hWnd, ref FLASHWINFO pwfi);
                [DllImport("user32", EntryPoint = "GetWindowRect")]
                public static extern int GetWindowRect(IntPtr hWnd, ref RECT lpRect);
                [DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
                public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
                [DllImport("user32", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
                public static extern uint GetWindowLong(IntPtr hwnd, int nIndex);

                public const int WM_COMMAND = 0x111;
                public const int WM_SYSCOMMAND = 0x112;
                public const int SC_RESTORE = 0xF120;
                public const int SC_CLOSE = 0xF060;
                public const int SC_MAXIMIZE = 0xF030;
                public const int SC_MINIMIZE = 0xF020;
                public const int GWL_STYLE = -16;
                public const int GWL_EXSTYLE = -20;
                public const int FLASHW_STOP = 0;
                public const int FLASHW_CAPTION = 0x00000001;
                public const int FLASHW_TRAY = 0x00000002;
                public const int FLASHW_ALL = 0x00000003;
                public const int FLASHW_TIMER = 0x00000004;
                public const int FLASHW_TIMERNOFG = 0x0000000C;
            }

            IntPtr hWnd = IntPtr.Zero;
            #region Constructors
            public EnumWindowsItem(IntPtr hWnd)
            {
                this.hWnd = hWnd;
            }
            #endregion

            #region Handle
            /// <summary>
            /// Hash is the handle value converted to int; Equals is not overridden, so two items
            /// for the same handle are still different objects.
            /// </summary>
            public override int GetHashCode()
            {
                return (int)hWnd;
            }
            public System.IntPtr Handle
            {
                get { return hWnd; }
            }
            #endregion

            #region Text
            /// <summary>
            /// The string returned is what GetWindowText writes into the 256-capacity builder, so
            /// at most 255 characters. FindWindow compares this value with its title.
            /// </summary>
            public string Text
            {
                get
                {
                    StringBuilder ClassName = new StringBuilder(256, 256);
                    EnumWindowsItem.UnManagedMethods.GetClassName(hWnd, ClassName, ClassName.Capacity);
                    int n = 60;
                    StringBuilder sb = new StringBuilder(n);
                    EnumWindowsItem.UnManagedMethods.SendMessageGetText((int)hWnd,
                                    OutlookWindowHandle.WM_GETTEXT, n, sb);
                    EnumWindowsItem.UnManagedMethods.GetWindowText(hWnd, ClassName, ClassName.Capacity);
                    string sa = ClassName.ToString();
                    return sa;
                }
            }
            #endregion
            #region ClassName
            /// <summary>
            /// Class name read into a 260-capacity builder; FindWindow compares it with an exact,
            /// case-sensitive string equality.
            /// </summary>
            public string ClassName
            {
                get
                {
                    StringBuilder sb = new StringBuilder(260, 260);
                    EnumWindowsItem.UnManagedMethods.GetClassName(hWnd, sb, sb.Capacity);
                    return sb.ToString();
                }
            }
            #endregion
            #region Iconic
            public bool Iconic
            {
                get
                {
                    // IsIconic returns nonzero for a minimised window.
                    if (EnumWindowsItem.UnManagedMethods.IsIconic(hWnd) != 0)
                        return true;
                    else
                        return false;
                }
                set
                {
                    EnumWindowsItem.UnManagedMethods.SendMessage(hWnd, EnumWindowsItem.UnManagedMethods.WM_SYSCOMMAND, (System.IntPtr)EnumWindowsItem.UnManagedMethods.SC_MINIMIZE, System.IntPtr.Zero);
                }

            }
            #endregion
            #region Maximised
            public bool Maximised
            {
                get
                {
                    if (EnumWindowsItem.UnManagedMethods.IsZoomed(hWnd) != 0)
                        return true;
                    else
                        return false;
                }
                set
                {
                    EnumWindowsItem.UnManagedMethods.SendMessage(hWnd, EnumWindowsItem.UnManagedMethods.WM_SYSCOMMAND, (System.IntPtr)EnumWindowsItem.UnManagedMethods.SC_MAXIMIZE, System.IntPtr.Zero);
                }
            }
            #endregion
            #region Visible
            public bool Visible
            {
                get
                {
                    if (EnumWindowsItem.UnManagedMethods.IsWindowVisible(hWnd) != 0)
                        return true;
                    else
                        return false;
                }
            }
            #endregion
            #region Rect
            /// <summary>
            /// GetWindowRect gives edge coordinates. Width is right minus left and height is bottom
            /// minus top, e.g. edges (10,20)-(110,70) give a 100x50 rectangle at (10,20).
            /// </summary>
            public Rectangle Rect
            {
                get
                {
                    RECT Rect = new RECT();
                    EnumWindowsItem.UnManagedMethods.GetWindowRect(hWnd, ref Rect);
                    Rectangle r = new Rectangle(Rect.Left,
                        Rect.Top,
                        Rect.Right - Rect.Left,
                        Rect.Bottom - Rect.Top);
                    return r;
                }
            }
            #endregion
            #region Location
            public Point Location
            {
                get
                {
                    Rectangle r = Rect;
                    Point p = new Point(r.Left, r.Top);
                    return p;
                }
            }
            #endregion
            #region Size
            /// <summary>
            /// Rectangle.Right and Bottom are Left+Width and Top+Height, so this equals the Width
            /// and Height of Rect.
            /// </summary>
            public Size Size
            {
                get
                {
                    Rectangle r = Rect;
                    Size s = new Size(r.Right - r.Left, r.Bottom - r.Top);
                    return s;
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Restore is sent only when the window is minimised; BringWindowToTop and
            /// SetForegroundWindow run either way.
            /// </summary>
            public void Restore()
            {
                // restore window if minimised. Do nothing if not
                if (this.Iconic)
                {
                    EnumWindowsItem.UnManagedMethods.SendMessage(hWnd,
                        EnumWindowsItem.UnManagedMethods.WM_SYSCOMMAND,
                        (IntPtr)EnumWindowsItem.UnManagedMethods.SC_RESTORE, IntPtr.Zero);
                }
                // bring the window to front
                EnumWindowsItem.UnManagedMethods.BringWindowToTop(hWnd);
                // and set it has the foreground window
                EnumWindowsItem.UnManagedMethods.SetForegroundWindow(hWnd);
            }
            #endregion

            #region WindowFlags
            internal WindowStyleFlags WindowStyle
            {
                get
                {
                    // The raw GWL_STYLE bits are reinterpreted as WindowStyleFlags without
                    // checking for unknown bits.
                    return (WindowStyleFlags)EnumWindowsItem.UnManagedMethods.GetWindowLong(this.hWnd, EnumWindowsItem.UnManagedMethods.GWL_STYLE);
                }
            }
            internal ExtendedWindowStyleFlags ExtendedWindowStyle
            {
                get
                {
                    return (ExtendedWindowStyleFlags)
                        EnumWindowsItem.UnManagedMethods.GetWindowLong(this.hWnd, EnumWindowsItem.UnManagedMethods.GWL_EXSTYLE);
                }
            }
            #endregion
        }
        #endregion

        #region EnumWindowsCollection
        /// <summary>
        /// Read-only to callers; only Add grows it, and the indexer returns items in the order they
        /// were added.
        /// </summary>
        internal class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
        {
            public void Add(System.IntPtr hWnd)
            {
                EnumWindowsItem item = new EnumWindowsItem(hWnd);
                this.InnerList.Add(item);
            }
            public EnumWindowsItem this[int index]
            {
                get { return (EnumWindowsItem)(this.InnerList[index]); }
            }
        }
        #endregion

        /// <summary>
        /// Collects handles through a native callback. Each GetWindows call replaces Items with a
        /// new collection, and a callback result of 0 stops the enumeration.
        /// </summary>
        internal class _EnumWindows
        {
            /// <summary>
            /// Matches the native enumeration callback: window handle, caller value, and a BOOL
            /// result.
            /// </summary>
            private delegate int EnumWindowsProc(IntPtr hwnd, int lParam);

            private EnumWindowsCollection items = null;
            #region Windows API
            private class UnManagedMethods
            {
                [DllImport("user32", EntryPoint = "EnumWindows")]
                public static extern int EnumWindows(EnumWindowsProc lpEnumFunc, int lParam);
                [DllImport("user32", EntryPoint = "EnumChildWindows")]
                public static extern int EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);
            }
            #endregion

            internal EnumWindowsCollection Items
            {
                get { return items; }
            }
            #region GetWindows methods
            public void GetWindows()
            {
                items = new EnumWindowsCollection();
                // EnumWindows makes all its callbacks before returning, so the temporary delegate
                // stays alive for as long as it is needed.
                UnManagedMethods.EnumWindows(new EnumWindowsProc(WindowEnum), 0);
            }

            public void GetWindows(IntPtr hWndParent)
            {
                items = new EnumWindowsCollection();
                // EnumChildWindows visits all descendants of the parent, not only its direct
                // children.
                UnManagedMethods.EnumChildWindows(hWndParent, new EnumWindowsProc(WindowEnum), 0);
            }

            /// <summary>
            /// Turns OnWindowEnum's bool into a native BOOL: 1 continues the enumeration, 0 stops
            /// it.
            /// </summary>
            private int WindowEnum(IntPtr hWnd, int lParam)
            {
                if (OnWindowEnum(hWnd))
                    return 1;
                else
                    return 0;
            }
            /// <summary>
            /// Default rule collects every handle; FindWindow overrides it and never fills Items.
            /// </summary>
            protected virtual bool OnWindowEnum(IntPtr hWnd)
            {
                items.Add(hWnd);
                return true;
            }
            #endregion
        }

        /// <summary>
        /// Runs its search in the constructor; results are read from Handles, which also gathers
        /// matches from nested searches.
        /// </summary>
        internal class FindWindow : _EnumWindows
        {
            private string findClassName = null;
            private string findTitle = null;
            private System.IntPtr findHandle = System.IntPtr.Zero;
            private System.IntPtr startHandle = System.IntPtr.Zero;

            private ArrayList handles = null;
            public ArrayList Handles
            {
                get { return handles; }
            }

            /// <summary>
            /// findHandle arrives as an int and becomes a handle; 0 means no particular handle is
            /// sought.
            /// </summary>
            public FindWindow(System.IntPtr startHandle, int findHandle, string findClassName, string findTitle)
            {
                this.findHandle = (System.IntPtr)findHandle;
                this.findClassName = findClassName;
                this.findTitle = findTitle;
                this.startHandle = startHandle;

                find();
            }
            private void find()
            {
                // Created before enumeration starts, because OnWindowEnum adds to it from the
                // callback.
                handles = new ArrayList(100);
                if (startHandle == System.IntPtr.Zero)
                    this.GetWindows();
                else
                    this.GetWindows(startHandle);
            }
            /// <summary>
            /// Three exclusive rules apply: class and title both set, so both must match; class
            /// only, so the class must match; title only, so the title must match. With neither
            /// set, only an exact handle match counts. Example: FindWindow(Zero, 0, "_WwF", "")
            /// uses the class-only rule.
            /// </summary>
            protected override bool OnWindowEnum(IntPtr hWnd)
            {
                System.IntPtr aHandle;
                bool Next = true;

                try
                {
                    aHandle = hWnd;
                    Next = true;
                    // An exact handle match is added and stops enumeration at this level.
                    if (aHandle == findHandle)
                    {
                        this.handles.Add(hWnd);
                        Next = false;
                    }
                    else
                    {
                        EnumWindowsItem Window = new EnumWindowsItem(hWnd);

                        if (findClassName != null && findClassName != string.Empty &&
                            findTitle != null && findTitle != string.Empty)
                            if (findClassName == Window.ClassName && findTitle == Window.Text)
                                this.handles.Add(hWnd);

                        if (findClassName != null && findClassName != string.Empty)
                            if (findTitle == null || findTitle == string.Empty)
                                if (findClassName == Window.ClassName)
                                    this.handles.Add(hWnd);

                        if (findClassName == null || findClassName == string.Empty)
                            if (findTitle != null && findTitle != string.Empty)
                                if (findTitle == Window.Text)
                                    this.handles.Add(hWnd);
                    }

                    // Only the top-level search, whose startHandle is zero, recurses. Each
                    // top-level window gets a child FindWindow over its descendants, and since
                    // that child's startHandle is non-zero it does not recurse again.
                    if (Next && startHandle == System.IntPtr.Zero)
                    // new find
                    // disable Next if object found
                    {
                        // recursive process
                        FindWindow next = new FindWindow(hWnd,
                            (int)findHandle, findClassName,
                            findTitle);

                        foreach (IntPtr Handle in next.Handles)
                        {
                            this.handles.Add(Handle);
                            // When a specific handle is sought, a hit among the descendants also
                            // stops the top-level enumeration.
                            if (findHandle != IntPtr.Zero)
                                Next = false;
                        }
                    }

                    return Next;
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Only v2002 and v2003 select a search path in GetNewInspectorWindowHandle, and v2007
        /// skips the caption search there.
        /// </summary>
        public enum OBDELIXOutlookVersion
        {
            vUnknown = 0,
            v2000 = 9,
            v2002 = 10,
            v2003 = 11,
            v2007 = 12
        }

        /// <summary>
        /// The zero-valued members are the defaults when the matching bit is clear; a test of the
        /// form (style &amp; flag) == flag is always true for them.
        /// </summary>
        [Flags]
        internal enum ExtendedWindowStyleFlags : int
        {
            WS_EX_DLGMODALFRAME = 0x00000001,
            WS_EX_NOPARENTNOTIFY = 0x00000004,
            WS_EX_TOPMOST = 0x00000008,
            WS_EX_ACCEPTFILES = 0x00000010,
            WS_EX_TRANSPARENT = 0x00000020,
            WS_EX_MDICHILD = 0x00000040,
            WS_EX_TOOLWINDOW = 0x00000080,
            WS_EX_WINDOWEDGE = 0x00000100,
            WS_EX_CLIENTEDGE = 0x00000200,
            WS_EX_CONTEXTHELP = 0x00000400,
            WS_EX_RIGHT = 0x00001000,
            WS_EX_LEFT = 0x00000000,
            WS_EX_RTLREADING = 0x00002000,
            WS_EX_LTRREADING = 0x00000000,
            WS_EX_LEFTSCROLLBAR = 0x00004000,
            WS_EX_RIGHTSCROLLBAR = 0x00000000,
            WS_EX_CONTROLPARENT = 0x00010000,
            WS_EX_STATICEDGE = 0x00020000,
            WS_EX_APPWINDOW = 0x00040000,
            WS_EX_LAYERED = 0x00080000,
            WS_EX_NOINHERITLAYOUT = 0x00100000,
            WS_EX_LAYOUTRTL = 0x00400000,
            WS_EX_COMPOSITED = 0x02000000,
            WS_EX_NOACTIVATE = 0x08000000
        }

        /// <summary>
        /// ComImport with the IID in the Guid attribute makes a cast or is test on a COM object
        /// query for this interface.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [ComVisible(false)]
        [Guid("00000114-0000-0000-C000-000000000046")]
        internal interface IOLEWindow
        {
            /// <summary>
            /// Declared void, so a failing HRESULT from GetWindow surfaces as an exception.
            /// </summary>
            void GetWindow(out IntPtr wnd);
            void ContextSensitiveHelp(bool fEnterMode);
        }

        /// <summary>
        /// Compared with the Class property in GetOutlookWindowHandle; Folder has no case there and
        /// falls to the throwing default.
        /// </summary>
        internal enum OutlookClass : int
        {
            Explorer = 34,
            Inspector = 35,
            Folder = 2
        }

        /// <summary>
        /// Several names share bits, WS_GROUP with WS_MINIMIZEBOX and WS_TABSTOP with
        /// WS_MAXIMIZEBOX, so a formatted flag set may show either name.
        /// </summary>
        [Flags]
        internal enum WindowStyleFlags : uint
        {
            WS_OVERLAPPED = 0x00000000,
            WS_POPUP = 0x80000000,
            WS_CHILD = 0x40000000,
            WS_MINIMIZE = 0x20000000,
            WS_VISIBLE = 0x10000000,
            WS_DISABLED = 0x08000000,
            WS_CLIPSIBLINGS = 0x04000000,
            WS_CLIPCHILDREN = 0x02000000,
            WS_MAXIMIZE = 0x01000000,
            WS_BORDER = 0x00800000,
            WS_DLGFRAME = 0x00400000,
            WS_VSCROLL = 0x00200000,
            WS_HSCROLL = 0x00100000,
            WS_SYSMENU = 0x00080000,
            WS_THICKFRAME = 0x00040000,
            WS_GROUP = 0x00020000,
            WS_TABSTOP = 0x00010000,
            WS_MINIMIZEBOX = 0x00020000,
            WS_MAXIMIZEBOX = 0x00010000
        }
    }// OutlookWindowHandle
}
