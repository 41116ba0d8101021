using System;
using System.Configuration.Install;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.SmartTag
{
    /// <summary>
    /// Represents a set of actions that should occur when a user clicks a 
    /// smart tag with which the action is associated. 
    /// </summary>
    [ComVisible(false)]
    [TypeConverter("ObroVik.Design.OBDELIXSmartTagActionCollectionConverter, ObroVik.Design")]
    [Editor("ObroVik.Design.OBDELIXSmartTagActionCollectionEditor, ObroVik.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
	public class OBDELIXSmartTagActionCollection : System.Collections.CollectionBase , IDisposable
    {
		private bool disposed = false;

		private OBDELIXSmartTag owner = null;
		/// <summary>
		/// OBDELIXSmartTagActionCollection constructor - internal usage only
		/// </summary>
		public OBDELIXSmartTagActionCollection(OBDELIXSmartTag owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The finalizer calls Dispose, so Clear can run on the finalizer thread if the collection
		/// was never disposed.
		/// </summary>
		~OBDELIXSmartTagActionCollection()
		{
			Dispose();
		}

		/// <summary>
		/// Releases resources - internal usage only
		/// </summary>
		public void Dispose()
		{
			// The flag makes a second Dispose, or the finalizer running after an explicit Dispose,
			// skip Clear.
			if(!disposed)
			{
				disposed = true;
				Clear();
			}
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Gets a reference to the OBDELIXSmartTag object that owns the collection
		/// </summary>
		public OBDELIXSmartTag Owner
		{
			get { return owner; }
		}

		/// <summary>
		/// Provides indexed access to the items in the collection
		/// </summary>
		public OBDELIXSmartTagAction this[int index]
		{
			get{ return (OBDELIXSmartTagAction)this.List[index];}
		}
		/// <summary>
		/// Adds a new OBDELIXSmartTagAction object to the collection
		/// </summary>
		/// <param name="action">OBDELIXSmartTagAction object to add</param>
		public OBDELIXSmartTagAction Add(OBDELIXSmartTagAction action)
		{
			// Adding an action that is already present returns that same instance and does not add
			// a second entry.
			if(List.Contains(action))
				return action;
			if(List.Add(action) >=0)
				return action;
			else
				return null;
		}
		/// <summary>
		/// Removes all items from the OBDELIXSmartTagActionCollection object
		/// </summary>
		public new void Clear()
		{
			// Each pass disposes the item at index 0, so the loop ends only if Dispose takes that
			// action out of this collection. If it does not, the count never falls and the loop
			// never ends.
			while(this.Count > 0)
				this[0].Dispose();
		}
		/// <summary>
		/// Removes an item of the OBDELIXSmartTagActionCollection object at the specified zero-based index
		/// </summary>
		/// <param name="index">zero-based index</param>
		public new void RemoveAt(int index)
		{
			// Removal is left to the action's Dispose, so the index is used only to find the item.
			// An index out of range throws from the indexer.
			this[index].Dispose();
		}
		/// <summary>
		/// Returns the index of a specific OBDELIXSmartTagAction object in the collection
		/// </summary>
		/// <param name="action">OBDELIXSmartTagAction object for which the zero-based index is returned</param>
		/// <returns>The zero-based index of the specific OBDELIXSmartTagAction object in the collection. If the object is not found, -1.</returns>
		public int  IndexOf(OBDELIXSmartTagAction action)
		{
			return this.List.IndexOf(action);
		}

		/// <summary>
		/// Searches for an OBDELIXSmartTagAction object with a specific OBDELIXTag property
		/// </summary>
		/// <param name="obdelixTag">Tag string</param>
		/// <returns>The zero-based index of the object with a specific OBDELIXTag property. If the object is not found, -1.</returns>
		public int IndexOf(string obdelixTag)
		{
			int res = -1;
			for(int i = 0; i < this.Count; i ++) 
			{
				// The first match wins. An empty collection, or no match, returns -1.
				if(Globals.CompareOBDELIXStrings(this[i].OBDELIXTag, obdelixTag))
				{
					res = i;
					break;
				}
			}
			return res;
		}
		/// <summary>
		/// Determines whether a specific OBDELIXSmartTagAction object is in the collection
		/// </summary>
		public bool Contains(object action)
		{
			return this.List.Contains(action);
		}
		/// <summary>
		/// Removes the specific OBDELIXSmartTagAction object from the collection
		/// </summary>
		/// <param name="action">OBDELIXSmartTagAction object to remove from the collection</param>
		public void Remove(OBDELIXSmartTagAction action)
		{
			if(List.IndexOf(action) != -1)
			{
				// The back-reference is cleared before the item is removed from the list. A call
				// with an action that is not in this collection does nothing.
				action.SetCollection(null);
				List.Remove(action);
			}
		}
		/// <summary>
		/// Performs additional custom processes after inserting a new element into the OBDELIXSmartTagActionCollection instance.
		/// </summary>
		/// <param name="index">zero-based index at which to insert value.</param>
		/// <param name="value">new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			OBDELIXSmartTagAction at = value as OBDELIXSmartTagAction;
			if(at != null)
			{
				// The back-reference is set here, after the insert succeeds, so it covers both Add
				// and inserts through the IList interface.
				at.SetCollection(this);
				if(at.IsDesignMode)
				{
					// The empty check applies only at design time. A caption set from code, or
					// restored at load, is left as it is.
					if(at.Caption[0] == null || at.Caption[0] == String.Empty)
					{
						// The default caption is numbered by position plus one. For example, an
						// action inserted at index 2 becomes "My Action 3". Two actions can end up
						// with the same caption after removals and later inserts.
						int card = this.IndexOf(at) + 1;
						at.Caption[0] = "My Action " + card.ToString();
					}
				}
			}
		}
	}

	/// <summary>
	/// Represents a collection of strings designating words to recognize in Microsoft Word documents.
	/// </summary>
	[ComVisible(false)]
	[TypeConverter("ObroVik.Design.OBDELIXRecognizedWordCollectionConverter, ObroVik.Design")]
	[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
	public sealed class OBDELIXRecognizedWordCollection : StringCollection
	{
		private bool disposed = false;
        private OBDELIXSmartTag owner = null;

        /// <summary>
		/// OBDELIXRecognizedWordCollection constructor - internal usage only  
		/// </summary>
        public OBDELIXRecognizedWordCollection(OBDELIXSmartTag owner)
        {
            this.owner = owner;
        }

		~OBDELIXRecognizedWordCollection()
		{Dispose();}


		/// <summary>
		/// Releases resources - internal usage only  
		/// </summary>
		public void Dispose()
		{
			// Only the flag is set here. The words are kept when this object is disposed.
			if(!disposed)
			{
				disposed = true;
			}
			GC.SuppressFinalize(this);
		}
        /// <summary>
        /// Gets a reference to the OBDELIXSmartTag object that owns the collection
        /// </summary>
        public OBDELIXSmartTag Owner
        {
            get { return owner; }
        }
	}    
}
