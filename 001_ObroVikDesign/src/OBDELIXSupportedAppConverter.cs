/*
 * Maps OBDELIXOfficeHostApp values to and from host names for a property grid drop-down.
 * ConvertFrom compares the text with each name in turn through Globals.CompareOBDELIXStrings,
 * returns the first match and otherwise falls back to Unknown. ConvertTo uses a switch to give
 * each listed value its name and gives "Unknown" for the rest. The drop-down offers ten hosts,
 * leaves out Unknown, is exclusive, and appears only when the grid supplies an instance.
 */
using ObroVik.MSO;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    /// <summary>
    /// Picks a host application from a fixed list and maps between OBDELIXOfficeHostApp values and
    /// their names.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXSupportedAppConverter : CollectionConverter
    {
        /// <summary>
        /// Only string input is declared convertible. ConvertFrom passes other types to the base
        /// converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType.Equals(typeof(string)))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Claims every destination type. ConvertTo returns a host name for any enum value
        /// regardless of destinationType.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return true;
        }
        /// <summary>
        /// True tells the grid that only the values from GetStandardValues are valid for this
        /// property.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string stringValue = (string)value;
                // An empty string skips every comparison and returns Unknown below.
                if (stringValue != string.Empty)
                {
                    // Unknown can be typed and matched here, even though the drop-down does not
                    // list it.
                    if (Globals.CompareOBDELIXStrings(stringValue, "Unknown"))
                        return OBDELIXOfficeHostApp.Unknown;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Excel"))
                        return OBDELIXOfficeHostApp.Excel;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Access"))
                        return OBDELIXOfficeHostApp.Access;
                    if (Globals.CompareOBDELIXStrings(stringValue, "FrontPage"))
                        return OBDELIXOfficeHostApp.FrontPage;
                    if (Globals.CompareOBDELIXStrings(stringValue, "InfoPath"))
                        return OBDELIXOfficeHostApp.InfoPath;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Outlook"))
                        return OBDELIXOfficeHostApp.Outlook;
                    if (Globals.CompareOBDELIXStrings(stringValue, "PowerPoint"))
                        return OBDELIXOfficeHostApp.PowerPoint;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Project"))
                        return OBDELIXOfficeHostApp.Project;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Publisher"))
                        return OBDELIXOfficeHostApp.Publisher;
                    if (Globals.CompareOBDELIXStrings(stringValue, "Visio"))
                        return OBDELIXOfficeHostApp.Visio;
                    if(Globals.CompareOBDELIXStrings(stringValue, "Word"))
                        return OBDELIXOfficeHostApp.Word;
                }
                // Text that matches none of the eleven names also gives Unknown instead of an
                // error.
                return OBDELIXOfficeHostApp.Unknown;
            }
            else
                return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // Values of any other type, including plain integers, go to the base converter.
            if (value is OBDELIXOfficeHostApp)
            {
                OBDELIXOfficeHostApp intValue = (OBDELIXOfficeHostApp)value;
                // Unknown has no case and falls through to the return below. So does any integer
                // cast to the enum that no case names.
                switch (intValue)
                {
                    case OBDELIXOfficeHostApp.Access:
                        return "Access";
                    case OBDELIXOfficeHostApp.Excel:
                        return "Excel";
                    case OBDELIXOfficeHostApp.FrontPage:
                        return "FrontPage";
                    case OBDELIXOfficeHostApp.InfoPath:
                        return "InfoPath";
                    case OBDELIXOfficeHostApp.Outlook:
                        return "Outlook";
                    case OBDELIXOfficeHostApp.PowerPoint:
                        return "PowerPoint";
                    case OBDELIXOfficeHostApp.Project:
                        return "Project";
                    case OBDELIXOfficeHostApp.Publisher:
                        return "Publisher";
                    case OBDELIXOfficeHostApp.Visio:
                        return "Visio";
                    case OBDELIXOfficeHostApp.Word:
                        return "Word";
                }
                return "Unknown";
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Builds a new list on each call that holds the enum values themselves. The grid turns
        /// them into text through ConvertTo, so they read as host names.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList standardValues = new ArrayList();
            // Ten hosts in alphabetical order. Unknown is left out, so it cannot be picked from
            // the list.
            standardValues.Add(OBDELIXOfficeHostApp.Access);
            standardValues.Add(OBDELIXOfficeHostApp.Excel);
            standardValues.Add(OBDELIXOfficeHostApp.FrontPage);
            standardValues.Add(OBDELIXOfficeHostApp.InfoPath);
            standardValues.Add(OBDELIXOfficeHostApp.Outlook);
            standardValues.Add(OBDELIXOfficeHostApp.PowerPoint);
            standardValues.Add(OBDELIXOfficeHostApp.Project);
            standardValues.Add(OBDELIXOfficeHostApp.Publisher);
            standardValues.Add(OBDELIXOfficeHostApp.Visio);
            standardValues.Add(OBDELIXOfficeHostApp.Word);
            return new StandardValuesCollection(standardValues);
        }
        /// <summary>
        /// A null context throws here. Without an instance, no drop-down is offered.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context.Instance != null)
                return true;
            else
                return false;
        }
    }
}
