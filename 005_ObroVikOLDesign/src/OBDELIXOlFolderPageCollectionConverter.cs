/*
 * Shows page collections as the fixed text "(Pages)" when a string is asked for, and leaves every
 * other conversion to CollectionConverter.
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
	///  OBDELIXOlFolderPageCollectionConverter class is a converter class for OBDELIXOlFolderPageCollection items (OBDELIXOlFolder).
	/// </summary>
	public class OBDELIXOlFolderPageCollectionConverter : CollectionConverter {

		public OBDELIXOlFolderPageCollectionConverter() {}

		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) {
			
			// A null value is not an ICollection, so it takes the base path.
			if(destinationType == typeof(string) && value is ICollection)
				return "(Pages)";

			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
