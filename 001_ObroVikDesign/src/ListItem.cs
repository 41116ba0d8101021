/*
 * Wraps one value and lazily looks up its TypeConverter and UITypeEditor through TypeDescriptor,
 * caching both until Value is replaced.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.Design
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ListItem
    {
        TypeConverter converter;
        object editor;
        object value;

        public ListItem(object value)
        {
            this.value = value;
        }

        public TypeConverter Converter
        {
            get
            {
                if (converter == null)
                {
                    converter = TypeDescriptor.GetConverter(value);
                }
                return converter;
            }
        }

        public UITypeEditor Editor
        {
            get
            {
                if (editor == null)
                {
                    editor = TypeDescriptor.GetEditor(value, typeof(UITypeEditor));
                    if (editor == null)
                    {
                        // When no editor exists, the item itself is stored as a marker so the
                        // lookup is not repeated, and the getter returns null.
                        editor = this;
                    }
                }
                if (editor != this)
                {
                    return (UITypeEditor)editor;
                }
                return null;
            }
        }
        public object Value
        {
            get { return value; }
            set
            {
                // Clearing both caches makes the next Converter or Editor read look up the new
                // value's type.
                converter = null;
                editor = null;
                this.value = value;
            }
        }
    }
}
