/*
 * Shows any collection value as the fixed text "(Classes)" when converting to string, such as in a
 * property grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.OL.Design
{
    public class OBDELIXOlMessageClassesCollectionConverter : CollectionConverter
	{
        public OBDELIXOlMessageClassesCollectionConverter()
		{
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Other destination types and non-collection values fall back to CollectionConverter's
			// default conversion.
			if (destinationType == typeof(string) && value is ICollection)
				return "(Classes)";
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
