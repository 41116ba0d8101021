/*
 * Shows forms collections as the fixed text "(Forms)" for string output and leaves every other
 * conversion to the base CollectionConverter.
 */
#region using directives
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
#endregion

namespace ObroVik.OL.Design{
	/// <summary>
	///  OBDELIXOlFormsCollectionConverter class is a converter class for OBDELIXOlFormsCollection items (OBDELIXOlForm).
	/// </summary>
	public class OBDELIXOlFormsCollectionConverter : CollectionConverter {

		public OBDELIXOlFormsCollectionConverter() {}

		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) {
			
			// A null value or a non-string target skips this branch and reaches the base
			// converter.
			if(destinationType == typeof(string) && value is ICollection)
				return "(Forms)";

			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
