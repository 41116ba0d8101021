/*
 * Shows any collection value in the property grid as the fixed text "(Strings)" in place of the
 * base CollectionConverter text; other values and target types are passed to the base class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Design;

namespace ObroVik.Design
{
  /// <summary>
  /// OBDELIXStringCollection Converter.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXStringCollectionConverter : CollectionConverter
  {
    public OBDELIXStringCollectionConverter()
    {
    }
    
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is ICollection)
        return "(Strings)";

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
