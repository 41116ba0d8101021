/*
 * Base component for an Excel COM add-in that implements IDTExtensibility2. The host's connection,
 * startup-complete, begin-shutdown and disconnection callbacks each raise a matching event, and
 * any exception from a handler goes to DoError. DoError raises OnError and shows a message box
 * unless a handler marks the error handled. The host object is kept from OnConnection until
 * OnDisconnection, which releases it after AddinFinalize has run. The static register and
 * unregister methods read a type's ProgId, create an instance and edit the OPEN values under each
 * installed Excel version's per-user Options key. CVErr builds Excel error values for COM.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Extensibility;
using System.Reflection;
using System.Security;

namespace ObroVik.MSO
{
	/// <summary>
	///   OBDELIXExcelAddinModule class
	/// </summary>
	[ToolboxItem(false)]
    [Guid("AB1CAA5E-9924-463c-964C-36CC66EF8AB7")]
	[DesignerAttribute("ObroVik.Design.ExcelAddinModuleDesigner, ObroVik.Design", "System.ComponentModel.Design.IRootDesigner, System")]
	public class OBDELIXExcelAddinModule : System.ComponentModel.Component, Extensibility.IDTExtensibility2
	{
		public OBDELIXExcelAddinModule() : base()
		{
		}

		private bool disposed = false;
		/// <summary>
		/// Set in OnConnection and returned by HostApplication; OnDisconnection releases it and
		/// sets it back to null.
		/// </summary>
		private object		applicationObject = null;
		/// <summary>
		/// Holds AfterStartup until OnConnection overwrites it with the host's mode, cast to
		/// OBDELIXConnectMode.
		/// </summary>
		private OBDELIXConnectMode	connectMode = OBDELIXConnectMode.obdelix_cm_AfterStartup;
		/// <summary>
		/// Backing delegates for the public events; each is null until a handler is added, and
		/// every raising site checks for null first.
		/// </summary>
		private OBDELIXEvents_EventHandler addinInitialize = null;
		private OBDELIXEvents_EventHandler addinStartupComplete = null;
		private OBDELIXEvents_EventHandler addinFinalize = null;
		private OBDELIXEvents_EventHandler addinBeginShutdown = null;
		/// <summary>
		/// Read only by DoError, whose handlers decide whether the default message box appears.
		/// </summary>
		private OBDELIXError_EventHandler onError = null;

		#region IDTExtensibility2 implementation
		/// <summary>
		/// Raised from OnConnection after HostApplication has been set, so handlers can already use
		/// the host.
		/// </summary>
		[Category("Excel Add-in")]
		[Description("Occurs when the add-in is connected to the host application.")]
		public event OBDELIXEvents_EventHandler AddinInitialize
		{
			[ComVisible(false)]
			add { addinInitialize += value; }
			[ComVisible(false)]
			remove { addinInitialize -= value; }
		}
		[Category("Excel Add-in")]
		[Description("Fires when the startup of the host application is complete (after the AddInInitialize event).")]
		public event OBDELIXEvents_EventHandler AddinStartupComplete
		{
			[ComVisible(false)]
			add { addinStartupComplete += value; }
			[ComVisible(false)]
			remove { addinStartupComplete -= value; }
		}
		[Category("Excel Add-in")]
		[Description("This event fires when the add-in is disconnected from the host application, either programmatically or through the Add-in Manager.")]
		public event OBDELIXEvents_EventHandler AddinFinalize
		{
			[ComVisible(false)]
			add { addinFinalize += value; }
			[ComVisible(false)]
			remove { addinFinalize -= value; }
		}
		[Category("Excel Add-in")]
		[Description("This event fires before the host application begins its unloading process.")]
		public event OBDELIXEvents_EventHandler AddinBeginShutdown
		{
			[ComVisible(false)]
			add { addinBeginShutdown += value; }
			[ComVisible(false)]
			remove { addinBeginShutdown -= value; }
		}

		/// <summary>
		/// Use this property to access the host application.
		/// </summary>
		[ComVisible(false)]
		[Browsable(false)]
		public object HostApplication
		{
			// Null before OnConnection and again after OnDisconnection.
			get{ return applicationObject; }
		}

		#endregion

		#region Registration/unregistration

		/// <summary>
		/// Does nothing unless the type has a ProgIdAttribute with a non-empty value. The type must
		/// derive from this class for any registry change to happen.
		/// </summary>
		public static void OBDELIXExcelAddinRegister(Type t)
		{
			string pID = string.Empty;
			foreach (Attribute attr in t.GetCustomAttributes(false))
			{
				// Attributes are matched by full type name; if several match, the last one wins.
				if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.ProgIdAttribute"))
				{
					System.Runtime.InteropServices.ProgIdAttribute pAttr = (System.Runtime.InteropServices.ProgIdAttribute)attr;
					pID = pAttr.Value;
				}
			}
			if (pID == string.Empty)
				return;
			// The type needs a public parameterless constructor. A type that isn't an
			// OBDELIXExcelAddinModule gives null and is skipped.
			OBDELIXExcelAddinModule addinModule = System.Activator.CreateInstance(t) as OBDELIXExcelAddinModule;
			if (addinModule != null)
			{
				// Unregistering first removes any existing OPEN values that contain this ProgId,
				// so repeated registration leaves one entry per Excel version.
				addinModule.AutomationAddinUnregister(pID);
				addinModule.AutomationAddinRegister(pID);
				// Business apps COM Add-ins can fail to load in VSTO Excel.exe process
				// http://connect.microsoft.com/VisualStudio/feedback/details/417083
				try
				{
					// Format "B" gives the braced GUID form. The per-user classes key is tried
					// first, and the machine-wide ClassesRoot is used only if it is absent.
					OBDELIXRegistry keyClsId = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + t.GUID.ToString("B"), false);
					if (keyClsId.CurrentKey == null)
						keyClsId = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + t.GUID.ToString("B"), false);
					if (keyClsId.CurrentKey != null)
					{
						try
						{
							using(OBDELIXRegistry keyNetVersion = OBDELIXRegistry.OpenSubKey(keyClsId, "InprocServer32", true))
							{
								if (keyNetVersion.CurrentKey != null)
								{
									// Only a bare "mscoree.dll" default value is changed, to the
									// full path in the system folder. Any other value is left
									// alone, and every failure in this block is swallowed so
									// registration still completes.
									string s = (string)keyNetVersion.CurrentKey.GetValue("", string.Empty);
									if (Globals.CompareOBDELIXStrings(s, "mscoree.dll"))
										keyNetVersion.CurrentKey.SetValue("", Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
								}
							}
						}
						finally
						{
							// Closes the CLSID key even if opening or editing InprocServer32
							// throws; the using block has already disposed the subkey.
							keyClsId.CurrentKey.Close();
						}
					}
				}
				catch {}
				addinModule.Dispose();
			}
		}

		/// <summary>
		/// Reverses registration: removes this ProgId's OPEN values for every installed Excel
		/// version, then disposes the temporary instance.
		/// </summary>
		public static void OBDELIXExcelAddinUnregister(Type t)
		{
			string pID = string.Empty;
			foreach (Attribute attr in t.GetCustomAttributes(false))
			{
				if (Globals.CompareOBDELIXStrings(attr.GetType().FullName, "System.Runtime.InteropServices.ProgIdAttribute"))
				{
					System.Runtime.InteropServices.ProgIdAttribute pAttr = (System.Runtime.InteropServices.ProgIdAttribute)attr;
					pID = pAttr.Value;
				}
			}
			if (pID == string.Empty)
				return;
			OBDELIXExcelAddinModule addinModule = System.Activator.CreateInstance(t) as OBDELIXExcelAddinModule;
			if (addinModule != null)
			{
				addinModule.AutomationAddinUnregister(pID);
				addinModule.Dispose();
			}

		}

		internal void AutomationAddinRegister(string pID)
		{
			// Versions are unboxed as int. Only 10 and later are touched, e.g. 12 formats to
			// Software\Microsoft\Office\12.0\Excel\Options.
			ArrayList arr = Globals.GetInstalledExcelVersions();
			for (int j = 0; j < arr.Count; j++)
			{
				int version = (int)arr[j];
				if (version >= 10)
					RegKey(pID, "Software\\Microsoft\\Office\\{0}.0\\Excel\\Options", version);
			}
		}

		internal void AutomationAddinUnregister(string pID)
		{
			ArrayList arr = Globals.GetInstalledExcelVersions();
			for (int j = 0; j < arr.Count; j++)
			{
				int version = (int)arr[j];
				if (version >= 10)
					UnregKey(pID, "Software\\Microsoft\\Office\\{0}.0\\Excel\\Options", version);
			}
		}

		/// <summary>
		/// Parses the number after the last dot of the CurVer default value, e.g.
		/// "Excel.Application.12" gives 12. A missing key or value, no dot, or a parse error all
		/// give 9.
		/// </summary>
		private int GetExcelVersion()
		{
			// 8-excel97
			// 9-excel2000
			// 10-excel2002
			// 11-excel2003
			// 12-excel2007
			// 14-excel2010
			try
			{
				using(OBDELIXRegistry key = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false))
				{
					if (key.CurrentKey != null)
					{
						string version = key.CurrentKey.GetValue("", "Excel.Application.9").ToString();
						int index = version.LastIndexOf(".");
						if (index >= 0)
						{
							version = version.Remove(0,index + 1);
							return Convert.ToInt32(version);
						}
					}
				}
			}
			catch {}
			return 9;
		}

		/// <summary>
		/// Adds one OPEN value of the form /A "ProgId" under the per-user key and writes nothing if
		/// the key does not exist. It takes the last name beginning with OPEN in the sorted list
		/// and numbers the new value after it.
		/// </summary>
		private void RegKey(string pID, string keyName, int version)
		{
			// The following Addin subkey entries are not widely known.
			// According to http://support.microsoft.com/kb/313153 (for XL2000) and http://support.microsoft.com/kb/302860 (for XL2002),
			// the OPEN subkeys are used to list one or more check boxes in the Add-Ins Available list on the Tools Add-Ins dialog box.
			try
			{
				using(OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(String.Format(keyName, version), true))
				{
					if (key.CurrentKey != null)
					{
						string[] valueNames = key.CurrentKey.GetValueNames();
						Array.Sort(valueNames);
						int lastIndex = -1;
						for (int i = 0; i < valueNames.Length; i++)
						{
							if (Globals.IndexOfOBDELIXString(valueNames[i], "OPEN") == 0)
								lastIndex = i;
						}
						// Case examples: no OPEN value gives OPEN; only OPEN gives OPEN1; with
						// OPEN, OPEN1 and OPEN2 the last is OPEN2, so OPEN3 is written.
						if (lastIndex == -1)
							key.CurrentKey.SetValue("OPEN", @"/A """ + pID + @"""");
						else if (Globals.CompareOBDELIXStrings(valueNames[lastIndex], "OPEN"))
							key.CurrentKey.SetValue("OPEN1", @"/A """ + pID + @"""");
						else
						{
							// Drops the four-letter prefix and parses the rest. A non-numeric
							// suffix throws, the catch swallows it, and nothing is written.
							string subKey = valueNames[lastIndex].Remove(0,4);
							int i = Convert.ToInt32(subKey);
							key.CurrentKey.SetValue("OPEN" + (i + 1).ToString(), @"/A """ + pID + @"""");
						}
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Deletes every value whose name begins with OPEN. It keeps the text of those that do not
		/// contain pID and rewrites them in sorted order as OPEN, OPEN1, OPEN2 and so on.
		/// </summary>
		private void UnregKey(string pID, string keyName, int version)
		{
			// The following Addin subkey entries are not widely known.
			// According to http://support.microsoft.com/kb/313153 (for XL2000) and http://support.microsoft.com/kb/302860 (for XL2002),
			// the OPEN subkeys are used to list one or more check boxes in the Add-Ins Available list on the Tools Add-Ins dialog box.
			try
			{
				using(OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey(String.Format(keyName, version), true))
				{
					if (key.CurrentKey != null)
					{
						string[] valueNames = key.CurrentKey.GetValueNames();
						Array.Sort(valueNames);
						ArrayList keysList = new ArrayList();
						for (int i = 0; i < valueNames.Length; i++)
						{
							if (Globals.IndexOfOBDELIXString(valueNames[i], "OPEN") == 0)
							{
								// Substring match: any OPEN value whose text contains pID anywhere
								// is dropped rather than kept.
								if (Globals.IndexOfOBDELIXString(key.CurrentKey.GetValue(valueNames[i]).ToString(), pID) >= 0)
									key.CurrentKey.DeleteValue(valueNames[i]);
								else
								{
									keysList.Add(key.CurrentKey.GetValue(valueNames[i]).ToString());
									key.CurrentKey.DeleteValue(valueNames[i]);
								}
							}
						}
						// Example: OPEN=/A "X", OPEN1=/A "P", OPEN2=/A "Y" with pID P becomes
						// OPEN=/A "X", OPEN1=/A "Y", so the numbering stays gapless.
						if (keysList.Count > 0)
						{
							for (int i = 0; i < keysList.Count; i++)
							{
								string newSubKey = "";
								if (i == 0)
									newSubKey = "OPEN";
								else
									newSubKey = "OPEN" + i.ToString();
								key.CurrentKey.SetValue(newSubKey, keysList[i].ToString());
							}
						}
					}
				}
			}
			catch {}
		}
		#endregion

		#region Exception handling
		/// <summary>
		/// OnError handlers run first and may set Handled. Otherwise a message box shows the
		/// runtime type name and the exception message, with the exception's Source as its caption.
		/// </summary>
		internal void DoError(Exception e)
		{
			OBDELIXErrorEventArgs eventArgs = new OBDELIXErrorEventArgs(e);
			if (onError != null)
				onError(eventArgs);
			if (!eventArgs.Handled)
				MessageBox.Show(String.Format("{0} error: the add-in has fired an exception. ", this.GetType().Name) + e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error); 
		}
		#endregion

		/// <summary>
		/// Stores the host before raising AddinInitialize. A handler's exception is wrapped and
		/// passed to DoError instead of being rethrown from here.
		/// </summary>
		void IDTExtensibility2.OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			applicationObject = application;
			this.connectMode = (OBDELIXConnectMode)connectMode;
			if (addinInitialize != null)
			{
				try
				{
					addinInitialize(this, EventArgs.Empty);
				}
				catch (Exception exc)
				{
					DoError(OBDELIXExternalException.Wrap(exc));
				}
			}
		}

		/// <summary>
		/// Intentionally empty; no event corresponds to add-in list changes.
		/// </summary>
		void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
		{
		}

		/// <summary>
		/// AddinFinalize fires while HostApplication is still set; the host object is released after it.
		/// </summary>
		void IDTExtensibility2.OnDisconnection(Extensibility.ext_DisconnectMode removeMode, ref Array custom)
		{
			if (addinFinalize != null)
			{
				try
				{
					addinFinalize(this, EventArgs.Empty);
				}
				catch (Exception exc)
				{
					DoError(OBDELIXExternalException.Wrap(exc));
				}
			}
			// Runs after the finalize handlers, so they can still reach the host; HostApplication
			// returns null from then on.
			Globals.ReleaseComObject(applicationObject);
			applicationObject = null;
		}
		
		/// <summary>
		/// Raised only when the host calls OnStartupComplete, which follows OnConnection.
		/// </summary>
		void IDTExtensibility2.OnStartupComplete(ref Array custom)
		{
			if (addinStartupComplete != null)
			{
				try
				{
					addinStartupComplete(this, EventArgs.Empty);
				}
				catch (Exception exc)
				{
					DoError(OBDELIXExternalException.Wrap(exc));
				}
			}
		}
		
		/// <summary>
		/// Same pattern as the other callbacks: raise if subscribed, route exceptions through
		/// DoError.
		/// </summary>
		void IDTExtensibility2.OnBeginShutdown(ref Array custom)
		{
			if (addinBeginShutdown != null)
			{
				try
				{
					addinBeginShutdown(this, EventArgs.Empty);
				}
				catch (Exception exc)
				{
					DoError(OBDELIXExternalException.Wrap(exc));
				}
			}
		}

		#region IDisposable implementation
		/// <summary>
		/// Only records that explicit disposal happened; base.Dispose runs whether or not disposing
		/// is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!disposed) 
				{
					disposed = true;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// This and the following overrides only call the base; they exist to carry
		/// ComVisible(false) and keep these members off the COM interface.
		/// </summary>
		[ComVisible(false)]
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}
		
		[ComVisible(false)]
		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}

		[ComVisible(false)]
		public override string ToString()
		{
			return base.ToString ();
		}
		
		[ComVisible(false)]
		public override ObjRef CreateObjRef(Type requestedType)
		{
			return base.CreateObjRef (requestedType);
		}

		[ComVisible(false)]
		public override object InitializeLifetimeService()
		{
			return base.InitializeLifetimeService ();
		}

		#region ObroVik error event
		/// <summary>
		/// Fires when the add-in code generates an exception.
		/// </summary>
		[Category("Excel Add-in")]
		[Description("Fires when the add-in code generates an exception.")]
		public event OBDELIXError_EventHandler OnError
		{
			[ComVisible(false)]
			add { onError += value; }
			[ComVisible(false)]
			remove { onError -= value; }
		}
		#endregion
		/// <summary>
		/// 32778 is 0x800A, so the shift gives the bit pattern 0x800A0000 (a negative int) and the
		/// error code fills the low 16 bits. For example, code 7 gives 0x800A0007. ErrorWrapper
		/// makes COM interop pass it as an error value rather than a number.
		/// </summary>
		public object CVErr(ADXxlCVError xlError)
		{
			int errorBase = 32778;
			return new ErrorWrapper((errorBase << 16) | ((int)xlError));
		}
	}
}
