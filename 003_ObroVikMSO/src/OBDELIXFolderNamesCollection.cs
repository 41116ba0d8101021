/*
 * Stores folder names as a string list tied to an untyped owner, and adds a lookup that matches
 * entries through Globals.CompareOBDELIXStrings instead of plain equality. Dispose only sets a
 * flag and stops finalization; the strings are left in place.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.MSO
{
    [TypeConverter("ObroVik.Design.OBDELIXFolderNamesCollectionConverter, ObroVik.Design")]
	[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design",
		"System.Drawing.Design.UITypeEditor, System.Drawing")]
	[ComVisible(false)]
    public sealed class OBDELIXFolderNamesCollection : StringCollection
    {
		private bool disposed = false;
        private object owner = null;

        public OBDELIXFolderNamesCollection(object owner)
        {
            this.owner = owner;
        }

        ~OBDELIXFolderNamesCollection()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
            GC.SuppressFinalize(this);
        }
		
		public object Owner
		{
			get { return owner; }
		}
			
		/// <summary>
		/// Scans the list in order and returns the index of the first matching entry, or -1 when
		/// nothing matches or the list is empty.
		/// </summary>
		public int IndexOfString(string str)
        {
			int index = -1;
			for (int i = 0; i < base.Count; i++)
			{
				if (Globals.CompareOBDELIXStrings(base[i], str))
				{
					index = i;
					break;
				}
			}
            return index;			
        }
    }
}
