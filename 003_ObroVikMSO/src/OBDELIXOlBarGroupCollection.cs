/*
 * Tracks the Outlook bar group wrappers of one shortcut manager and binds them to live group
 * objects. Add(string) works late-bound through InvokeMember on the manager's OutlookGroupsObj. It
 * looks a group up by name and creates the group when the lookup yields nothing. It then reuses or
 * creates a local wrapper matched by caption. Every list insertion passes through
 * OnInsertComplete, which links the wrapper to this collection. Remove first asks the manager to
 * uninstall the group, then unlinks it and drops it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
	[ComVisible(false)]
	[TypeConverter("ObroVik.Design.OBDELIXOlBarGroupCollectionConverter, ObroVik.Design")]
	[Editor("ObroVik.Design.OBDELIXOlBarGroupCollectionEditor, ObroVik.Design",
		"System.Drawing.Design.UITypeEditor, System.Drawing")]
	public class OBDELIXOlBarGroupCollection: CollectionBase, IDisposable
	{
		private bool disposed = false;
		private OBDELIXOlBarShortcutManager owner = null;

		public OBDELIXOlBarGroupCollection(OBDELIXOlBarShortcutManager owner)
		{
			this.owner = owner;
		}
		~OBDELIXOlBarGroupCollection()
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

		public OBDELIXOlBarShortcutManager  Owner
		{
			get	{return owner;}
		}

		public OBDELIXOlBarGroup this[int index]
		{
			get	{return (OBDELIXOlBarGroup)base.List[index];} 
		}

		public OBDELIXOlBarGroup Add(OBDELIXOlBarGroup group)
		{
			if (this.List.Contains(group))
				return group;
			return (this.List.Add(group) < 0) ? null : group;
		}
		public OBDELIXOlBarGroup Add(string name)
		{
			// Without a connection no lookup is tried and null is returned.
			if (this.owner.IsConnected)
			{
				Object retObj = null;
				try
				{
					// Exceptions from the lookup are swallowed, so a name with no group simply
					// leaves retObj null and leads to creation below.
					try
					{
						retObj = this.owner.OutlookGroupsObj.GetType().InvokeMember("Item",
							System.Reflection.BindingFlags.InvokeMethod, null, this.owner.OutlookGroupsObj, new Object[] {name});
					}
					catch
					{
					}
					if (retObj == null)
					{
						// Type.Missing leaves the second Add argument unspecified.
						retObj = this.owner.OutlookGroupsObj.GetType().InvokeMember("Add",
							System.Reflection.BindingFlags.InvokeMethod, null, this.owner.OutlookGroupsObj, new Object[] {name, System.Type.Missing});
						if (retObj != null)
						{
							OBDELIXOlBarGroup group = new OBDELIXOlBarGroup(owner.AddinModule.GetContainer());
							group.GroupObj = retObj;
							this.List.Add(group);
							return group;
						}
					}
					else
					{
						// A group that already exists may also have a wrapper. That wrapper is
						// found by matching its caption against the requested name and is rebound
						// to the fresh object instead of being duplicated.
						int groupIndex = this.IndexOf(name);
						if (groupIndex == -1)
						{
							OBDELIXOlBarGroup group = new OBDELIXOlBarGroup(owner.AddinModule.GetContainer());
							group.GroupObj = retObj;
							this.List.Add(group);
							return group;
						}
						else
						{
							this[groupIndex].GroupObj = retObj;
							return this[groupIndex];
						}
					}
				}
				catch(Exception ex)
				{
					// Failures are reported through the add-in module. The method then falls
					// through to return null, as it also does when Add yields no object.
					owner.AddinModule.DoError(this, ex);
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
		public int IndexOf(OBDELIXOlBarGroup group)
		{
			return this.List.IndexOf(group);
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
		public bool Contains(Object group)
		{
			return this.List.Contains(group);
		}
		public void Remove(OBDELIXOlBarGroup group)
		{
			if (this.List.IndexOf(group) != -1)
			{
				owner.UninstallGroup(group);
				group.SetCollection(null);
				this.List.Remove(group);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			OBDELIXOlBarGroup group = value as OBDELIXOlBarGroup;
			if (group != null) group.SetCollection(this);
		}
	}
}
