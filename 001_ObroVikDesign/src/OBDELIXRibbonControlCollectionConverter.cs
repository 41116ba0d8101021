/*
 * Gives collection properties a fixed label in a property grid. Any ICollection converted to
 * string reads "(Controls)", and every other conversion is left to CollectionConverter.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    [ComVisible(false)]
    public class OBDELIXRibbonControlCollectionConverter : CollectionConverter
    {
        public OBDELIXRibbonControlCollectionConverter() : base() { }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // The label is the same whatever the collection holds, including when it is empty.
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
                return "(Controls)";
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
