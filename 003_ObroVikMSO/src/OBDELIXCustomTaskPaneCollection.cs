/*
 * Keeps the task panes of one add-in module, linking each pane to this collection on insert and
 * unlinking it on Remove. Clear, RemoveAt and Dispose dispose panes rather than removing them, and
 * Dispose clears the list only on its first call.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace ObroVik.MSO
{
	[TypeConverter("ObroVik.Design.OBDELIXTaskPaneCollectionConverter, ObroVik.Design")]
	[ComVisible(false)]
	[Serializable ()]	
	public class OBDELIXCustomTaskPaneCollection : CollectionBase, IDisposable
	{
		private bool disposed = false;
		private OBDELIXAddinModule owner = null;
				
		public OBDELIXCustomTaskPaneCollection(OBDELIXAddinModule owner)
		{
			this.owner = owner;
		}
		/// <summary>
		/// The finalizer runs the same Dispose, which then suppresses finalization so it does not
		/// run a second time.
		/// </summary>
		~OBDELIXCustomTaskPaneCollection()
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
		public OBDELIXTaskPane this[int index]
		{
			get	{return (OBDELIXTaskPane)base.List[index];} 
		}
		public OBDELIXTaskPane Add(OBDELIXTaskPane pane)
		{
			// Adding a pane that is already present returns it unchanged.
			if (this.List.Contains(pane))
				return pane;
			return (this.List.Add(pane) < 0) ? null : pane;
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
		public int IndexOf(OBDELIXTaskPane pane)
		{
			return this.List.IndexOf(pane);
		}
		public bool Contains(Object pane)
		{
			return this.List.Contains(pane);
		}
		public void Remove(OBDELIXTaskPane pane)
		{
			if (this.List.IndexOf(pane) != -1)
			{
				// The pane is unlinked first, so it no longer points here once it leaves the list.
				pane.SetCollection(null);
				this.List.Remove(pane);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			OBDELIXTaskPane pane = value as OBDELIXTaskPane;
			if (pane != null) pane.SetCollection(this);
		}
	}
}
