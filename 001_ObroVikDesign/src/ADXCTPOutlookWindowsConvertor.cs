/*
 * Lets a property grid show and edit an ADXCTPOutlookWindow flag value as text. ConvertTo lists
 * the names of the set flags, separated by semicolons. ConvertFrom tests the typed text for each
 * name and ORs in the flag of every name it finds, so "Explorers;Inspectors" reads back as both
 * flags.
 */
using ObroVik.MSO;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    [ComVisible(false)]
    public class ADXCTPOutlookWindowsConvertor : TypeConverter
    {
        /// <summary>
        /// Answers true for any destination type. Only string is handled here, and every other type
        /// goes to the base TypeConverter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string stringResult = string.Empty;
                // Reads the flags from the value argument.
                int result = Convert.ToInt32(value);
                // A flag is named only when all of its bits are set. With both flags set the text
                // is "Explorers;Inspectors;", which is trimmed below to "Explorers;Inspectors".
                // With neither flag set the text is empty and becomes "(None)".
                stringResult = ((result & (int)ADXCTPOutlookWindow.Explorers) == (int)ADXCTPOutlookWindow.Explorers ? "Explorers;" : "") +
                    ((result & (int)ADXCTPOutlookWindow.Inspectors) == (int)ADXCTPOutlookWindow.Inspectors ? "Inspectors;" : "");
                if (stringResult.Length > 0)
                {
                    if (stringResult[stringResult.Length - 1] == ';')
                        stringResult = stringResult.Remove(stringResult.Length - 1, 1);
                }
                else
                    stringResult = "(None)";
                return stringResult;
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                ADXCTPOutlookWindow result = 0;
                string stringValue = (string)value;
                // Any result of zero or more from Globals.IndexOfOBDELIXString counts as a match.
                // The two names are tested independently, so one text can set both flags, and if
                // neither matches the result stays 0.
                if (Globals.IndexOfOBDELIXString(stringValue, "EXPLORERS") >= 0)
                    result |= ADXCTPOutlookWindow.Explorers;
                if (Globals.IndexOfOBDELIXString(stringValue, "INSPECTORS") >= 0)
                    result |= ADXCTPOutlookWindow.Inspectors;
                return result;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
    }
}
