/*
 * Wraps one registry root and opens or creates a nested key path one segment at a time. It keeps
 * every key it opened so they can be closed together. A wrapper comes from one of the root
 * properties; OpenKey or CreateKey then points CurrentKey at the last segment, or at null when a
 * segment is missing or throws. Disposing closes the opened keys innermost first. The root key is
 * never among them and stays open.
 */
using System;
using Microsoft.Win32;
using System.Collections;

namespace PelteLor
{
	internal class OBDELIXRegistry : IDisposable
	{
		/// <summary>
		/// Holds the keys opened by the last OpenKey or CreateKey, outermost first.
		/// </summary>
		ArrayList keys;
		RegistryKey rootKey;
		RegistryKey currentKey;

		private OBDELIXRegistry(RegistryKey rootKey)
		{
			this.rootKey = rootKey;
			this.keys = new ArrayList();
			this.currentKey = this.rootKey;
		}

		~OBDELIXRegistry()
		{
			Dispose(false);
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Closes the keys, as IDisposable.Dispose does, for callers that close a key without a using block.</summary>
		public void Dispose()
		{
			((IDisposable)this).Dispose();
		}

		/// <summary>
		/// Only an explicit dispose closes keys; the finalizer passes false and leaves them as they
		/// are.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
				Free();
		}

		private void Free()
		{
			RegistryKey o;
			for (int i = keys.Count - 1;i >= 0; i--)
			{
				o = keys[i] as RegistryKey;
				if (o != null)
				{
					o.Close();
					((IDisposable)o).Dispose();;
				}
			}
			keys.Clear();
		}

		public static OBDELIXRegistry ClassesRoot
		{
			get{return new OBDELIXRegistry(Registry.ClassesRoot);}
		}

		public static OBDELIXRegistry CurrentUser
		{
			get{return new OBDELIXRegistry(Registry.CurrentUser);}
		}

		public static OBDELIXRegistry LocalMachine
		{
			get{return new OBDELIXRegistry(Registry.LocalMachine);}
		}

		public static OBDELIXRegistry Users
		{
			get{return new OBDELIXRegistry(Registry.Users);}
		}

		
		public RegistryKey CurrentKey
		{
			get{return this.currentKey;}
		}

		/// <summary>
		/// The new wrapper borrows the other wrapper's current key as its root, so the other must
		/// stay undisposed while the result is in use.
		/// </summary>
		public static OBDELIXRegistry OpenSubKey(OBDELIXRegistry rootKey, string name, bool writable)
		{
			OBDELIXRegistry result = new OBDELIXRegistry(rootKey.CurrentKey);
			return result.OpenKey(name, writable);
		}

		public static OBDELIXRegistry CreateSubKey(OBDELIXRegistry rootKey, string name)
		{
			OBDELIXRegistry result = new OBDELIXRegistry(rootKey.CurrentKey);
			return result.CreateKey(name);
		}

		/// <summary>
		/// Each call first closes the previous call's keys, including any RegistryKey a caller took
		/// from CurrentKey. For example, "A\B" opens A, then B, and ends with CurrentKey at B. If B
		/// is missing, CurrentKey is null and nothing stays open.
		/// </summary>
		public OBDELIXRegistry OpenKey(string name, bool writable)
		{
			currentKey = null;
			string[] parts = name.Split(new char[] {'\\'});
			Free();
			if (parts.Length > 0)
			{
				try
				{
					currentKey = rootKey;
					for (int i = 0; i < parts.Length; i++)
					{
						currentKey = currentKey.OpenSubKey(parts[i], writable);
						if (currentKey == null)
							break;
						keys.Add(currentKey);
					}
				}
				catch
				{
					currentKey = null;
				}
				if (currentKey == null)
					Free();
			}
			return this;
		}

		public OBDELIXRegistry CreateKey(string name)
		{
			currentKey = null;
			string[] parts = name.Split(new char[] {'\\'});
			Free();
			if (parts.Length > 0)
			{
				try
				{
					currentKey = rootKey;
					for (int i = 0; i < parts.Length; i++)
					{
						currentKey = currentKey.CreateSubKey(parts[i]);
						if (currentKey == null)
							break;
						keys.Add(currentKey);
					}
				}
				catch
				{
					currentKey = null;
				}
				if (currentKey == null)
					Free();
			}
			return this;
		}
	}
}
