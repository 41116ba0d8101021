/*
 * Passes string properties through unchanged in both directions. ConvertFrom also keeps the last
 * string it received in a field that NewValue exposes. Both CanConvert methods report true for any
 * type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Define this converter for String property that you need to check in IDE at design time
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXForCheckingPurposesConverter: TypeConverter
  {
    /// <summary>
    /// Holds the most recent string passed to ConvertFrom, or whatever was last set through
    /// NewValue; it starts empty and lasts as long as this converter instance.
    /// </summary>
    private string newValue = string.Empty;

    public OBDELIXForCheckingPurposesConverter()
    {			
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
    {
      return true;
    }
		
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is string)
        return (string)value;

      return base.ConvertTo(context, culture, value, destinationType);
    }
		
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return true;
    }
		
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      if (value is string)
      {
        newValue = (string)value;
        return newValue;
      }
			
      // Non-string input is left to the base TypeConverter and does not change newValue.
      return base.ConvertFrom(context, culture, value);
    }

    public string NewValue
    {
      get
      {
        return newValue;
      }
      set
      {
        newValue = value;
      }
    }

  }
}
