/*
 * Gives a string property a drop-down of contextual tab set names for Access, Excel, Outlook
 * items, PowerPoint and Word. Values pass through unchanged: ConvertFrom and ConvertTo return a
 * string argument as it is and return null for anything else. The list is offered only when the
 * grid supplies an instance. GetStandardValuesExclusive is not overridden, so the TypeConverter
 * default of false lets a name outside the list be typed.
 */
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    [ComVisible(false)]
    public class OBDELIXRibbonContextConverter : CollectionConverter
    {
        /// <summary>
        /// Claims every source type. ConvertFrom then turns non-strings into null instead of
        /// throwing.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return true;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            return true;
        }
        /// <summary>
        /// The string is neither trimmed nor checked against the list, so any text, including an
        /// empty string, is returned unchanged.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return (value);
            else
                return null;
        }
        /// <summary>
        /// destinationType is ignored. A non-string value yields null even when a string is
        /// requested, and a string is returned even when another type is requested.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (value is string)
                return value;
            else
                return null;
        }
        /// <summary>
        /// Builds a new list on each call. Each name is a host prefix, a dot and a tab set name,
        /// the names are grouped by host, and the collection keeps the order of the Add calls
        /// below.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList standardValues = new ArrayList();
            // Sixteen Access names come first.
            standardValues.Add("Access.TabSetFormToolsLayout");
            standardValues.Add("Access.TabSetFormTools");
            standardValues.Add("Access.TabSetReportToolsLayout");
            standardValues.Add("Access.TabSetReportTools");
            standardValues.Add("Access.TabSetRelationshipTools");
            standardValues.Add("Access.TabSetQueryTools");
            standardValues.Add("Access.TabSetMacroTools");
            standardValues.Add("Access.TabSetPivotTableAccess");
            standardValues.Add("Access.TabSetPivotChartAccess");
            standardValues.Add("Access.TabSetTableToolsDatasheet");
            standardValues.Add("Access.TabSetTableToolsDesign");
            standardValues.Add("Access.TabSetAdpFunctionAndViewTools");
            standardValues.Add("Access.TabSetAdpStoredProcedure");
            standardValues.Add("Access.TabSetAdpSqlStatement");
            standardValues.Add("Access.TabSetAdpDiagram");
            standardValues.Add("Access.TabSetFormReportExtensibility");
            // Nine Excel names follow.
            standardValues.Add("Excel.TabSetSmartArtTools");
            standardValues.Add("Excel.TabSetChartTools");
            standardValues.Add("Excel.TabSetDrawingTools");
            standardValues.Add("Excel.TabSetPictureTools");
            standardValues.Add("Excel.TabSetPivotTableTools");
            standardValues.Add("Excel.TabSetHeaderAndFooterTools");
            standardValues.Add("Excel.TabSetTableToolsExcel");
            standardValues.Add("Excel.TabSetPivotChartTools");
            standardValues.Add("Excel.TabSetInkTools");
            // Twelve names use the OutlookItem prefix.
            standardValues.Add("OutlookItem.TabSetSmartArtTools");
            standardValues.Add("OutlookItem.TabSetChartTools");
            standardValues.Add("OutlookItem.TabSetPictureTools");
            standardValues.Add("OutlookItem.TabSetDrawingToolsClassic");
            standardValues.Add("OutlookItem.TabSetWordArtTools");
            standardValues.Add("OutlookItem.TabSetDiagramTools");
            standardValues.Add("OutlookItem.TabSetOrganizationChartTools");
            standardValues.Add("OutlookItem.TabSetTextBoxTools");
            standardValues.Add("OutlookItem.TabSetTableTools");
            standardValues.Add("OutlookItem.TabSetEquationTools");
            standardValues.Add("OutlookItem.TabSetPictureToolsClassic");
            standardValues.Add("OutlookItem.TabSetInkTools");
            // Nine PowerPoint names follow.
            standardValues.Add("PowerPoint.TabSetSmartArtTools");
            standardValues.Add("PowerPoint.TabSetChartTools");
            standardValues.Add("PowerPoint.TabSetDrawingTools");
            standardValues.Add("PowerPoint.TabSetPictureTools");
            standardValues.Add("PowerPoint.TabSetTableTools");
            standardValues.Add("PowerPoint.TabSetSoundTools");
            standardValues.Add("PowerPoint.TabSetMovieTools");
            standardValues.Add("PowerPoint.TabSetCDAudioTools");
            standardValues.Add("PowerPoint.TabSetInkTools");
            // Thirteen Word names close the list, for 59 names in all.
            standardValues.Add("Word.TabSetSmartArtTools");
            standardValues.Add("Word.TabSetChartTools");
            standardValues.Add("Word.TabSetPictureTools");
            standardValues.Add("Word.TabSetDrawingToolsClassic");
            standardValues.Add("Word.TabSetWordArtTools");
            standardValues.Add("Word.TabSetDiagramTools");
            standardValues.Add("Word.TabSetOrganizationChartTools");
            standardValues.Add("Word.TabSetTextBoxTools");
            standardValues.Add("Word.TabSetTableTools");
            standardValues.Add("Word.TabSetHeaderAndFooterTools");
            standardValues.Add("Word.TabSetEquationTools");
            standardValues.Add("Word.TabSetPictureToolsClassic");
            standardValues.Add("Word.TabSetInkTools");
            // StandardValuesCollection wraps the ArrayList, so the grid receives the 59 names in
            // the order they were added.
            return new StandardValuesCollection(standardValues);
        }
        /// <summary>
        /// A null context throws here. A context without an instance returns false, and the grid
        /// then offers no list.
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
