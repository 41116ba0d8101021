using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.MSO
{
	/// <summary>Constants used internally by the add-in runtime.</summary>
	internal class Consts
	{
		/// <summary>Interface id of the connection point through which plug-ins get the module's events.</summary>
		public static readonly Guid OBDELIXExtensionsID = new Guid("6E3C61A2-4F0B-4D8E-9C5B-2A7D15E0B3F1");
		/// <summary>Interface id of the connection point through which the Tools-for-Office task panes get host events.</summary>
		public static readonly Guid OBDELIXOfficeToolsID = new Guid("B1D4E7F2-3A6C-4E29-8F05-C93A2D6B7E14");
		/// <summary>Values of the OBDELIXStartMode registry value, in the order of OBDELIXStartMode's fields.</summary>
		public static readonly string[] obdelixStartModeNames = new string[] { "FIRSTSTART", "NORMAL", "UNINSTALL" };
		/// <summary>Host names, in the order of OBDELIXOfficeHostApp's fields.</summary>
		public static readonly string[] obdelixOfficeAppNames = new string[] { "(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "Microsoft Project", "FrontPage", "Microsoft MapPoint", "Visio", "Microsoft Publisher", "Microsoft Office InfoPath" };
		/// <summary>Host keys under Software\Microsoft[\Office], in the order of OBDELIXOfficeHostApp's fields.</summary>
		public static readonly string[] obdelixOfficeAppKeys = new string[] { "(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "MS Project", "FrontPage", "MapPoint", "Visio", "Publisher", "InfoPath" };
		/// <summary>Host ProgIDs, in the order of OBDELIXOfficeHostApp's fields.</summary>
		public static readonly string[] obdelixOfficeProgIDs = new string[] { "(None)", "Excel.Application", "Word.Application", "Outlook.Application", "PowerPoint.Application", "Access.Application", "MSProject.Application", "FrontPage.Application", "MapPoint.Application", "Visio.InvisibleApp", "Publisher.Application", "InfoPath.Application" };
	}

	/// <summary>
	/// The Windows calls of the runtime beyond PelteLor's: GDI for button faces, the clipboard,
	/// OLE pictures, window messages and the keyboard hook.
	/// </summary>
	internal class Win32 : PelteLor.Win32
	{
		public const int WM_USER = 0x0400;

		public delegate int KeyboardHookProc(int code, IntPtr wParam, IntPtr lParam);
		public delegate void SendAsyncProc(IntPtr hWnd, uint uMsg, UIntPtr dwData, IntPtr lResult);

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT { public int left, top, right, bottom; }

		[StructLayout(LayoutKind.Sequential)]
		public struct PICTDESC { public int cbSizeOfStruct; public int picType; public int handle1; public int handle2; public int handle3; }

		[DllImport("user32.dll")] public static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("user32.dll")] public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[DllImport("gdi32.dll")] public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
		[DllImport("gdi32.dll")] public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);
		[DllImport("gdi32.dll")] public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);
		[DllImport("gdi32.dll")] public static extern bool DeleteDC(IntPtr hdc);
		[DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr ho);
		[DllImport("gdi32.dll")] public static extern int SetBkColor(IntPtr hdc, int color);
		[DllImport("gdi32.dll")] public static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, uint rop);
		[DllImport("gdi32.dll")] public static extern IntPtr CreateSolidBrush(uint color);
		[DllImport("msimg32.dll")] public static extern bool TransparentBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint crTransparent);
		[DllImport("user32.dll")] public static extern bool SetRect(ref RECT lprc, int xLeft, int yTop, int xRight, int yBottom);
		[DllImport("user32.dll")] public static extern int FillRect(IntPtr hDC, ref RECT lprc, IntPtr hbr);
		[DllImport("user32.dll")] public static extern IntPtr GetSysColorBrush(uint nIndex);
		[DllImport("user32.dll")] public static extern bool OpenClipboard(int hWndNewOwner);
		[DllImport("user32.dll")] public static extern bool EmptyClipboard();
		[DllImport("user32.dll")] public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
		[DllImport("user32.dll")] public static extern bool CloseClipboard();
		[DllImport("oleaut32.dll")] public static extern int OleCreatePictureIndirect(ref PICTDESC pPictDesc, ref Guid riid, bool fOwn, [MarshalAs(UnmanagedType.Interface)] ref IPictureDisp ppvObj);
		[DllImport("user32.dll")] public static extern bool IsWindowVisible(IntPtr hWnd);
		[DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern int RegisterWindowMessage(string lpString);
		[DllImport("user32.dll")] public static extern int SetWindowsHookEx(int idHook, KeyboardHookProc lpfn, IntPtr hMod, int dwThreadId);
		[DllImport("user32.dll")] public static extern bool UnhookWindowsHookEx(int hhk);
		[DllImport("user32.dll")] public static extern int CallNextHookEx(int hhk, int nCode, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll")] public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll")] public static extern bool SendMessageCallback(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam, SendAsyncProc lpCallBack, UIntPtr dwData);
	}

	/// <summary>
	/// Items kept in order of addition, each under a tag by which it is found and removed.
	/// </summary>
	internal class TaggedObjectList : IEnumerable
	{
		private ArrayList items = new ArrayList();
		private ArrayList tags = new ArrayList();

		public int Count { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } }

		public void Add(object item, object tag)
		{
			items.Add(item);
			tags.Add(tag);
		}

		/// <summary>Returns the item stored under the tag, or null.</summary>
		public object FindItem(object tag)
		{
			int i = tags.IndexOf(tag);
			return i < 0 ? null : items[i];
		}

		/// <summary>Removes the item stored under the tag; false when there is none.</summary>
		public bool Remove(object tag)
		{
			int i = tags.IndexOf(tag);
			if (i < 0) return false;
			items.RemoveAt(i);
			tags.RemoveAt(i);
			return true;
		}

		public object TagAt(int index) { return tags[index]; }

		public IEnumerator GetEnumerator() { return ((ArrayList)items.Clone()).GetEnumerator(); }
	}

	/// <summary>
	/// Makes the wrapper that a connection point keeps for each advised sink.
	/// </summary>
	internal abstract class ConnectionFactory
	{
		public abstract OBDELIXExtensionsSinkClass CreateSink(object sink);
	}

	internal class OBDELIXSinkFactory : ConnectionFactory
	{
		public override OBDELIXExtensionsSinkClass CreateSink(object sink) { return new OBDELIXExtensionsSinkClass(sink); }
	}

	internal class OBDELIXOfficeToolsFactory : ConnectionFactory
	{
		public override OBDELIXExtensionsSinkClass CreateSink(object sink) { return new OBDELIXOfficeToolsSinkClass(sink); }
	}

	/// <summary>
	/// A plug-in advised on the module's extensions connection point. DoEvent calls the plug-in's
	/// method of the event's name, late-bound, so a plug-in needs only the events it handles.
	/// </summary>
	internal class OBDELIXExtensionsSinkClass
	{
		private object sink;

		public OBDELIXExtensionsSinkClass(object sink) { this.sink = sink; }

		public object Sink { get { return sink; } }

		public object DoEvent(string eventName, object[] args)
		{
			return sink.GetType().InvokeMember(eventName, BindingFlags.InvokeMethod, null, sink, args);
		}
	}

	/// <summary>
	/// A Tools-for-Office sink advised on the module's office tools connection point; it gets the
	/// host's Quit before the add-in does.
	/// </summary>
	internal class OBDELIXOfficeToolsSinkClass : OBDELIXExtensionsSinkClass
	{
		public OBDELIXOfficeToolsSinkClass(object sink) : base(sink) { }
	}

	/// <summary>
	/// A connection point of the add-in module: Advise wraps the sink through the factory and
	/// returns its cookie; enumerating it yields the wrappers.
	/// </summary>
	internal class ConnectionPoint : UCOMIConnectionPoint, IEnumerable
	{
		private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
		private UCOMIConnectionPointContainer container;
		private Guid iid;
		private ConnectionFactory factory;
		private TaggedObjectList sinks = new TaggedObjectList();
		private int lastCookie = 0;

		public ConnectionPoint(UCOMIConnectionPointContainer container, Guid iid, ConnectionFactory factory)
		{
			this.container = container;
			this.iid = iid;
			this.factory = factory;
		}

		public void GetConnectionInterface(out Guid pIID) { pIID = iid; }

		public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC) { ppCPC = container; }

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			lock (this)
			{
				pdwCookie = ++lastCookie;
				sinks.Add(factory.CreateSink(pUnkSink), pdwCookie);
			}
		}

		public void Unadvise(int dwCookie)
		{
			lock (this)
				if (!sinks.Remove(dwCookie))
					throw new COMException("No connection for cookie " + dwCookie, CONNECT_E_NOCONNECTION);
		}

		public void EnumConnections(out UCOMIEnumConnections ppEnum)
		{
			CONNECTDATA[] data = new CONNECTDATA[sinks.Count];
			for (int i = 0; i < data.Length; i++)
			{
				data[i].pUnk = (sinks[i] as OBDELIXExtensionsSinkClass).Sink;
				data[i].dwCookie = (int)sinks.TagAt(i);
			}
			ppEnum = new ConnectionEnumerator(data, 0);
		}

		public IEnumerator GetEnumerator() { return sinks.GetEnumerator(); }

		private class ConnectionEnumerator : UCOMIEnumConnections
		{
			private CONNECTDATA[] data;
			private int position;

			public ConnectionEnumerator(CONNECTDATA[] data, int position) { this.data = data; this.position = position; }

			public int Next(int celt, CONNECTDATA[] rgelt, out int pceltFetched)
			{
				pceltFetched = 0;
				while (pceltFetched < celt && position < data.Length)
					rgelt[pceltFetched++] = data[position++];
				return pceltFetched == celt ? 0 : 1;
			}

			public int Skip(int celt)
			{
				position = Math.Min(position + celt, data.Length);
				return position < data.Length ? 0 : 1;
			}

			public void Reset() { position = 0; }

			public void Clone(out UCOMIEnumConnections ppenum) { ppenum = new ConnectionEnumerator(data, position); }
		}
	}

	/// <summary>
	/// Turns a managed image into the OLE picture that the ribbon's image callbacks return,
	/// through the protected converter of AxHost.
	/// </summary>
	internal class PictureConverter : AxHost
	{
		private PictureConverter() : base(String.Empty) { }

		public static IPictureDisp ImageToPictureDisp(Image image)
		{
			return (IPictureDisp)GetIPictureDispFromPicture(image);
		}
	}
}
