using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.PP.Design
{
  /// <summary>
  /// Converts a collection of PowerPoint task panes into text.
  /// </summary>
  /// <remarks>This type supports the ObroVik infrastructure and is not intended to be used directly from your code.</remarks>
  public class OBDELIXPowerPointTaskPanesCollectionConverter : CollectionConverter
	{
    /// <summary>
    /// Initializes a new instance of the OBDELIXPowerPointTaskPanesCollectionConverter class.
    /// </summary>
    public OBDELIXPowerPointTaskPanesCollectionConverter() {}

    /// <summary>
    /// Converts the specified collection into text.
    /// </summary>
    /// <param name="context">The context in which the conversion takes place.</param>
    /// <param name="culture">The CultureInfo object containing the culture information to use in the conversion.</param>
    /// <param name="value">The collection to convert to text.</param>
    /// <param name="destinationType">The Type of object to convert the specified collection into.</param>
    /// <returns>Returns "(Task Panes)" if the specified collection is an ICollection object.</returns>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
    {
      // Any ICollection is shown as the fixed text "(Task Panes)", whatever its count. Every other
      // conversion falls back to the base converter.
      if ((destinationType == typeof(System.String)) && 
        (value is ICollection))
      {
        return "(Task Panes)";
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

	}
}
