/*
 * Tracks the shortcut wrappers of one Outlook bar group. Add(target, name, iconFileName) reads the
 * group's Shortcuts collection late-bound and asks the group to add the shortcut there. It then
 * rebinds the wrapper whose caption matches the name, or appends a new one. The add-in container
 * is reached through the chain of group, group collection, shortcut manager and add-in module.
 * Remove has the shortcut manager uninstall the shortcut before unlinking and dropping the
 * wrapper.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
	[TypeConverter("ObroVik.Design.OBDELIXOlBarShortcutCollectionConverter, ObroVik.Design")]
	[Editor("ObroVik.Design.OBDELIXOlBarShortcutCollectionEditor, ObroVik.Design",
		"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[ComVisible(false)]
	public class OBDELIXOlBarShortcutCollection: CollectionBase, IDisposable
	{
		private bool disposed = false;
		private OBDELIXOlBarGroup owner = null;

		public OBDELIXOlBarShortcutCollection(OBDELIXOlBarGroup owner)
		{
			this.owner = owner;
		}
		~OBDELIXOlBarShortcutCollection()
		{
			this.Dispose();
		}
		#region IDisposable implementation

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				this.Clear();
			}
			GC.SuppressFinalize(this);
		}
		#endregion

		public OBDELIXOlBarGroup  Owner
		{
			get	{return owner;}
		}

		public OBDELIXOlBarShortcut this[int index]
		{
			get	{return (OBDELIXOlBarShortcut)base.List[index];} 
		}

		public OBDELIXOlBarShortcut Add(OBDELIXOlBarShortcut shortcut)
		{
			if (this.List.Contains(shortcut))
				return shortcut;
			return (this.List.Add(shortcut) < 0) ? null : shortcut;
		}
		public OBDELIXOlBarShortcut Add(Object target, string name, string iconFileName)
		{
			// Returns null without touching Outlook when the group is not connected.
			if (this.owner.IsConnected)
			{
				Object shortcuts = null;
				Object shortcut = null;
				try
				{
					shortcuts = this.owner.GroupObj.GetType().InvokeMember("Shortcuts",
						System.Reflection.BindingFlags.GetProperty, null, this.owner.GroupObj, null);
					shortcut = this.owner.AddShortcut(shortcuts, target, name);
					// A null result from AddShortcut adds no wrapper and ends in null.
					if (shortcut != null)
					{
						// The lookup compares captions with the requested name. Adding the same
						// name twice therefore rebinds the existing wrapper to the new object and
						// replaces its icon file name.
						int shIndex = this.IndexOf(name);
						if (shIndex == -1)
						{
							OBDELIXOlBarShortcut sh = new OBDELIXOlBarShortcut(owner.Collection.Owner.AddinModule.GetContainer());
							sh.ShortcutObj = shortcut;
							sh.IconFileName = iconFileName;
							this.List.Add(sh);
							return sh;
						}
						else
						{
							this[shIndex].ShortcutObj = shortcut;
							this[shIndex].IconFileName = iconFileName;
							return this[shIndex];
						}
					}
				}
				catch(Exception ex)
				{
					this.owner.Collection.Owner.AddinModule.DoError(this, ex);
				}
				finally
				{
					// Once obtained, the Shortcuts object is released on every exit, including
					// after an error; the shortcut itself stays held by the wrapper.
					if(shortcuts != null) Globals.ReleaseComObject(shortcuts);
				}
			}
			return null;
		}
		public void Clear()
		{
			while (this.List.Count > 0)
				this[0].Dispose();
		}
		public void RemoveAt(int index)
		{
			this[index].Dispose();
		}
		public int IndexOf(OBDELIXOlBarShortcut shortcut)
		{
			return this.List.IndexOf(shortcut);
		}
		public int IndexOf(string caption)
		{
			int index = -1;
			for (int i = 0; i < this.Count; i++ )
			{
				if (Globals.CompareOBDELIXStrings(this[i].Caption, caption))
				{ index = i; break;	}
			}
			return index;
		}
		public bool Contains(Object shortcut)
		{
			return this.List.Contains(shortcut);
		}
		public void Remove(OBDELIXOlBarShortcut shortcut)
		{
			if (this.List.IndexOf(shortcut) != -1)
			{
				owner.Collection.Owner.UninstallShortcut(shortcut);
				// Uninstalling happens before the wrapper is unlinked, while it still points at
				// this collection.
				shortcut.SetCollection(null);
				this.List.Remove(shortcut);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			OBDELIXOlBarShortcut shortcut = value as OBDELIXOlBarShortcut;
			if (shortcut != null) shortcut.SetCollection(this);
		}
	}
}
