/*
 * Shows any collection value in the property grid as the fixed text "(Panes)" in place of the base
 * CollectionConverter text; other values and target types are passed to the base class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Design;

namespace ObroVik.Design
{
  /// <summary>
  /// OBDELIXTaskPaneCollection Converter.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXTaskPaneCollectionConverter : CollectionConverter
  {
    public OBDELIXTaskPaneCollectionConverter()
    {
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is ICollection)
        return "(Panes)";

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
