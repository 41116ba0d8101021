/*
 * Passes string values through unchanged in both directions and keeps the last string converted
 * from in NewValue. Any non-string input or target type goes to the base TypeConverter.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.Extensions.Design
{
	internal class OBDELIXForCheckingPurposesConverter: TypeConverter
	{
		string newValue = string.Empty;
		
		#region properties
		public  string NewValue
		{
			get { return newValue; }
			set {newValue = value;}
		}
		#endregion


		public OBDELIXForCheckingPurposesConverter()
		{
		}

		/// <summary>
		/// Every target type is reported as supported, so non-string requests still reach ConvertTo
		/// and are handed to the base class.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType) 
		{
			return true; 
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (((destinationType == typeof(string))) && (value is string)) 
			{
				return (string)value;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true; 
		}

		/// <summary>
		/// The string is stored before it is returned, so NewValue then holds the most recently
		/// converted text.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value is string)
			{
				newValue = (string)value;
				return newValue;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
