/*
 * Lets a property grid edit the first entry of an OBDELIXLocalizedList directly in the property's
 * text box. ConvertTo shows entry 0. ConvertFrom reads the list the property now holds, sets entry
 * 0 on the object returned by its Clone(), and returns that object for the grid to assign.
 */
using ObroVik.SmartTag;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    /// <summary>
    /// Shows an OBDELIXLocalizedList by its entry at index 0 and edits that entry. The other entries
    /// are reached by expanding the property.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXLocalizedStringsConverter : ExpandableObjectConverter
    {
        public OBDELIXLocalizedStringsConverter() : base() { }

        #region ConvertTo
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is OBDELIXLocalizedList)
            {
                OBDELIXLocalizedList list = value as OBDELIXLocalizedList;
                // A null entry 0 is shown as an empty string.
                if (list[0] != null)
                    return list[0];
                else
                    return "";
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion ConvertTo

        #region ConvertFrom
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Needs a non-null context, because it is dereferenced here to read the property's
                // current value from context.Instance.
                OBDELIXLocalizedList list = context.PropertyDescriptor.GetValue(context.Instance) as OBDELIXLocalizedList;
                if (list != null)
                {
                    list = list.Clone() as OBDELIXLocalizedList;
                    // Only entry 0 is set, and the other entries stay as Clone() returned them.
                    list[0] = (string)value;
                    return list;
                }
            }
            // Reached for non-string values and when the property does not hold an
            // OBDELIXLocalizedList. The base converter then converts or rejects the value.
            return base.ConvertFrom(context, culture, value);
        }
        #endregion ConvertFrom
    }
}
