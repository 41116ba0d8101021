/*
 * Holds the additional module items attached to one add-in module and keeps each item's link back
 * to its collection in step with membership. Inserting through List triggers OnInsertComplete,
 * which points the item at this collection, and Remove clears that link before dropping the item.
 * Clear, RemoveAt and Dispose dispose items rather than removing them from the list directly.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
	[TypeConverter("ObroVik.Design.OBDELIXAddinAdditionalModuleCollectionConverter, ObroVik.Design")]
	[Editor("ObroVik.Design.OBDELIXAddinAdditionalModuleCollectionEditor, ObroVik.Design", 
		"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[ComVisible(false)]
	public class OBDELIXAddinAdditionalModuleCollection : CollectionBase, IDisposable
	{
		private bool disposed = false;
		private OBDELIXAddinModule owner = null;
				
		public OBDELIXAddinAdditionalModuleCollection(OBDELIXAddinModule owner)
		{
			this.owner = owner;
		}
		~OBDELIXAddinAdditionalModuleCollection()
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

		public OBDELIXAddinModule  Owner
		{
			get	{return owner;}
		}
		public OBDELIXAddinAdditionalModuleItem this[int index]
		{
			// An index outside 0..Count-1 throws from the List indexer.
			get	{return (OBDELIXAddinAdditionalModuleItem)base.List[index];} 
		}
		/// <summary>
		/// First module whose ModuleName matches by CompareOBDELIXStrings, or null when none does.
		/// </summary>
		public OBDELIXAddinAdditionalModuleItem this[string moduleName]
		{
			get
			{
				// Items whose Module is null are skipped, not compared.
				foreach (OBDELIXAddinAdditionalModuleItem item in base.List)
					if (item.Module != null && Globals.CompareOBDELIXStrings(item.Module.ModuleName, moduleName))
						return item;
				return null;
			}
		}
		public OBDELIXAddinAdditionalModuleItem Add(OBDELIXAddinAdditionalModuleItem module)
		{
			// A duplicate is not added a second time; the instance already present is returned.
			if (this.List.Contains(module))
				return module;
			return (this.List.Add(module) < 0) ? null : module;
		}
		public void Clear()
		{
			// Each pass disposes whatever sits at index 0 and then rechecks Count, so the loop
			// ends only when an item's Dispose takes that item out of this list.
			while (this.List.Count > 0)
				this[0].Dispose();
		}
		public void RemoveAt(int index)
		{
			this[index].Dispose();
		}
		public int IndexOf(OBDELIXAddinAdditionalModuleItem module)
		{
			return this.List.IndexOf(module);
		}
		public bool Contains(Object module)
		{
			return this.List.Contains(module);
		}
		public void Remove(OBDELIXAddinAdditionalModuleItem module)
		{
			if (this.List.IndexOf(module) != -1)
			{
				// The link is cleared before removal, undoing what OnInsertComplete set when the
				// item was inserted.
				module.SetCollection(null);
				this.List.Remove(module);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			OBDELIXAddinAdditionalModuleItem module = value as OBDELIXAddinAdditionalModuleItem;
			if (module != null) module.SetCollection(this);
		}
	}
}
