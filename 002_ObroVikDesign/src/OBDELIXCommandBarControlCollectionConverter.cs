/*
 * Shows any collection value in the property grid as the fixed text "(Controls)" in place of the
 * base CollectionConverter text; other values and target types are passed to the base class
 * unchanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Design;

namespace ObroVik.Design
{
  /// <summary>
  /// OBDELIXCommandBarControl Collection Converter.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXCommandBarControlCollectionConverter : CollectionConverter
  {
    public OBDELIXCommandBarControlCollectionConverter()
    {
    }
    
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is ICollection)
        return "(Controls)";

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
