/*
 * Holds the child controls of a ribbon control and tells listeners about additions and removals.
 * Outside design mode, the single-argument Add enforces an optional size cap and the owner's
 * allowed-control check. When the owner is a group, that Add also keeps dialog box launchers after
 * the other controls. Every insertion runs OnInsertComplete, which links ribbon components to this
 * collection and hands them the owner's module. Change notifications go through CollectionChanged,
 * which BeginUpdate silences until EndUpdate; exceptions thrown by listeners are swallowed.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.MSO
{
	[ComVisible(false)]
	public class OBDELIXRibbonControlCollection: CollectionBase, IDisposable
	{
		internal delegate void OBDELIXOnCollectionChanged_EventHandler(int index, Object value, Action action);
		internal event EventHandler OnBeginUpdate;
		internal event EventHandler OnEndUpdate;
		internal event OBDELIXOnCollectionChanged_EventHandler OnCollectionChanged;
		internal enum Action {Added = 0, Removed = 1};
		
		private bool disposed = false;
		private OBDELIXRibbonCustomControl owner = null;
		private bool protect = true;
		/// <summary>
		/// Maximum number of controls. A value of 0 or less means no cap, and design mode ignores
		/// the cap.
		/// </summary>
		private int restrict = 0;
		private bool lockUpdates = false;
		public OBDELIXRibbonControlCollection(OBDELIXRibbonCustomControl owner, int restrict)
		{
			this.owner = owner;
			this.restrict = restrict;
		}
		~OBDELIXRibbonControlCollection()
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
		
		public int Restricted
		{
			get {return this.restrict;}
		}

		internal bool IsProtected
		{
			get	{return protect;}
			set	{protect = value;}
		}
    
		public OBDELIXRibbonCustomControl  Owner
		{
			get	{return owner;}
		}

		public OBDELIXRibbonCustomControl this[int index]
		{
			get	{return (OBDELIXRibbonCustomControl)base.List[index];} 
		}

		/// <summary>
		/// Appends without the cap, allowed-control or duplicate checks, and sets the control's
		/// Ribbons before raising the Added notification.
		/// </summary>
		public OBDELIXRibbonCustomControl Add(OBDELIXRibbonCustomControl control, OBDELIXRibbons ribbons)
		{
			int index =  List.Add(control);
			if (index >= 0)
			{
				control.AsRibbon.Ribbons = ribbons;
				CollectionChanged(index, control, Action.Added);
				return control;
			}
			return null;
		}
		public OBDELIXRibbonCustomControl Add(OBDELIXRibbonCustomControl control)
		{
			int index = -1;
			if (!owner.IsDesignMode)
			{
				if (restrict > 0 && Count >= restrict)
					return null;
				if (!Owner.AsRibbon.IsControlAllowed(control))
					return null;
			}
			if (List.Contains(control))
				return control;
			// New controls go in front of the first dialog box launcher. For example, with
			// [Button, Launcher], adding X finds index 1 and yields [Button, X, Launcher].
			if (Owner is OBDELIXRibbonGroup)
			{
				for (int i = 0; i < Count; i++)
				{
					if (List[i] is OBDELIXRibbonDialogBoxLauncher)
					{
						index = i;
						break;
					}
				}
			}
			if (index == -1)
			{
				index =  List.Add(control);
				if (index >= 0)
				{
					CollectionChanged(index, control, Action.Added);
					return control;
				}
			}
			else
			{
				List.Insert(index, control);	
				CollectionChanged(index, control, Action.Added);
				return control;
			}
			return null;		
		}
		public void Clear()
		{
			while (List.Count > 0)
				this[0].Dispose();
		}
		public void RemoveAt(int index)
		{
			// An out-of-range index is ignored here instead of throwing.
			if (index >= 0 && index < Count)
				this[index].Dispose();
		}
		public int IndexOf(OBDELIXRibbonCustomControl control)
		{
			return List.IndexOf(control);
		}
		public bool Contains(Object control)
		{
			return List.Contains(control);
		}
		public void Remove(OBDELIXRibbonCustomControl control)
		{
			int index = List.IndexOf(control);
			if (index != -1)
			{
				control.AsRibbon.SetCollection(null);
				List.Remove(control);
				// The notification carries the index the control had before removal.
				CollectionChanged(index, control, Action.Removed);
			}
		}
		public OBDELIXRibbonControlCollection Copy()
		{
			// Each control goes through the checked Add, so outside design mode the cap or the
			// allowed-control check can leave some controls out. Inserting into the copy also
			// relinks each ribbon component to the copy.
			OBDELIXRibbonControlCollection newColl = new OBDELIXRibbonControlCollection(owner, restrict);
			foreach(OBDELIXRibbonCustomControl ctrl in List)
				newColl.Add(ctrl);
			return newColl;
		}
		protected override void OnInsert(int index, Object value)
		{
			base.OnInsert (index, value);
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			IADXRibbonComponent comp = value as IADXRibbonComponent;
			if (comp != null) 
			{
				comp.SetCollection(this);
				comp.OBDELIXModule = owner.AsRibbon.OBDELIXModule;
			}
		}
		public void BeginUpdate()
		{
			lockUpdates = true;
			if (OnBeginUpdate != null)
				try {OnBeginUpdate(this, EventArgs.Empty);}	catch{}
		}
		public void EndUpdate()
		{
			// Changes made while updates were locked are not replayed; listeners only receive
			// OnEndUpdate.
			lockUpdates = false;
			if (OnEndUpdate != null)
				try {OnEndUpdate(this, EventArgs.Empty);} catch{}
		}
		private void CollectionChanged(int index, Object value, Action action)
		{
			if (!lockUpdates && OnCollectionChanged != null)
				try {OnCollectionChanged(index, value, action);} catch{}	
		}
	}
}
