/*
 * Converts a drop-position flags value to and from a semicolon-separated list of the names Bottom,
 * Left, Right and Top for display in the designer. ConvertTo reads the numeric bits and builds the
 * text. ConvertFrom splits the text and ORs the matching enum members together. Both CanConvert
 * methods report true for every type, and unsupported conversions are left to the TypeConverter
 * base calls.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.PP.Design
{
	public class OBDELIXPowerPointAllowedDropPositionsConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		public override Object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, Object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// Reads the flags from the value argument; the context is not needed.
				long num = Convert.ToInt32(value);
				// Bits are tested in display order and each name gets a trailing semicolon: value
				// 10 (bits 2 and 8) gives "Bottom;Left;", and the last semicolon is removed below.
				string res = ((num & 2) == 2 ? "Bottom;" : "") + 
					((num & 8) == 8 ? "Left;" : "") + 
					((num & 4) == 4 ? "Right;" : "") + 
					((num & 1) == 1 ? "Top;" : "");
				if (res.Length > 0)
				{
					if (res[res.Length - 1] == ';')
					{
						res = res.Remove(res.Length - 1, 1);
					}
				}
				else
				{
					// When none of bits 1, 2, 4 and 8 is set, for example for 0 or 16, this
					// placeholder is returned.
					res = "Unknown";
				}
				return res;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			if (value is string)
			{
				OBDELIXPowerPointAllowedDropPositions hit = 0;
				string s = (string)value;
				string[] ss = s.Split(';');
				if (ss.Length > 0)
				{
					for (int i = 0; i < ss.Length; i++)
					{
                        // Each part is trimmed and checked against the four names in turn. A part
                        // matching none of them adds no flag, and the loop goes on to the next
                        // part.
                        if (ObroVik.Extensions.Design.Globals.CompareOBDELIXStrings(ss[i].Trim(), "Bottom".ToUpper(CultureInfo.InvariantCulture)))
							hit |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointBottom;
                        else if (ObroVik.Extensions.Design.Globals.CompareOBDELIXStrings(ss[i].Trim(), "Left".ToUpper(CultureInfo.InvariantCulture)))
							hit |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointLeft;
                        else if (ObroVik.Extensions.Design.Globals.CompareOBDELIXStrings(ss[i].Trim(), "Right".ToUpper(CultureInfo.InvariantCulture)))
							hit |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointRight;
                        else if (ObroVik.Extensions.Design.Globals.CompareOBDELIXStrings(ss[i].Trim(), "Top".ToUpper(CultureInfo.InvariantCulture)))
							hit |= OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointTop;
					}
				}
				return hit;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
