using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// In case you need to convert an original property of the Object type into string.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXObjectToStringConvertor: TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text comes from the value argument. A null value shows as empty text, and a
				// value that is not a string fails the cast below.
				object resValue = value;
				if (resValue == null)
					return string.Empty;

				return (string)resValue;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Text is kept as the string itself. Other input goes to the base converter.
			if (value is string)
				return (string)value;
			
			return base.ConvertFrom(context, culture, value);
		}
	}
}
