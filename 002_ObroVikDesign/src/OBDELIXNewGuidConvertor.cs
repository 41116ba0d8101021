/*
 * Lets a property be shown as text but not typed: CanConvertTo reports true for any type, while
 * CanConvertFrom always returns false.
 */
using System;
using System.ComponentModel;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// New guid value converter.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXNewGuidConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
	}
}
