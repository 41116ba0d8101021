/*
 * Shows any collection value in the property grid as the fixed text "(Folders)" in place of the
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
	/// Summary description for OBDELIXFolderNamesCollectionConverter.
	/// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXFolderNamesCollectionConverter : CollectionConverter
  {
    public OBDELIXFolderNamesCollectionConverter()
    {
    }
    
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is ICollection)
        return "(Folders)";

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
