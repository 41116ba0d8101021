using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ObroVik.MSO;

namespace ObroVik.Design
{
	/// <summary>
	/// Represents the OBDELIXRibbons converter.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXRibbonsConvertor : TypeConverter
	{
		/// <summary>
		/// This member overrides TypeConverter.CanConvertTo
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			// True for every type, but ConvertTo builds text only for string and passes every
			// other destination to the base.
			return true;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertTo
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// The value is read through IConvertible, so the boxed enum and plain integers are
				// both accepted.
				int val = Convert.ToInt32(value);
				// A member counts only when all its bits are set in val. Names always appear in
				// this fixed order, whatever order the value was built in. Bits that belong to no
				// listed member leave no trace in the text.
				string svalue = 
                    ((val & (int)OBDELIXRibbons.msrOutlookMailRead) == (int)OBDELIXRibbons.msrOutlookMailRead ? "OutlookMailRead;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookMailCompose) == (int)OBDELIXRibbons.msrOutlookMailCompose ? "OutlookMailCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookMeetingRequestRead) == (int)OBDELIXRibbons.msrOutlookMeetingRequestRead ? "OutlookMeetingRequestRead;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookMeetingRequestSend) == (int)OBDELIXRibbons.msrOutlookMeetingRequestSend ? "OutlookMeetingRequestSend;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookAppointment) == (int)OBDELIXRibbons.msrOutlookAppointment ? "OutlookAppointment;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookContact) == (int)OBDELIXRibbons.msrOutlookContact ? "OutlookContact;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookJournal) == (int)OBDELIXRibbons.msrOutlookJournal ? "OutlookJournal;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookTask) == (int)OBDELIXRibbons.msrOutlookTask ? "OutlookTask;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookDistributionList) == (int)OBDELIXRibbons.msrOutlookDistributionList ? "OutlookDistributionList;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookReport) == (int)OBDELIXRibbons.msrOutlookReport ? "OutlookReport;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookResend) == (int)OBDELIXRibbons.msrOutlookResend ? "OutlookResend;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookResponseRead) == (int)OBDELIXRibbons.msrOutlookResponseRead ? "OutlookResponseRead;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookResponseCompose) == (int)OBDELIXRibbons.msrOutlookResponseCompose ? "OutlookResponseCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookResponseCounterPropose) == (int)OBDELIXRibbons.msrOutlookResponseCounterPropose ? "OutlookResponseCounterPropose;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookRSS) == (int)OBDELIXRibbons.msrOutlookRSS ? "OutlookRSS;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookPostRead) == (int)OBDELIXRibbons.msrOutlookPostRead ? "OutlookPostRead;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookPostCompose) == (int)OBDELIXRibbons.msrOutlookPostCompose ? "OutlookPostCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookSharingRead) == (int)OBDELIXRibbons.msrOutlookSharingRead ? "OutlookSharingRead;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookSharingCompose) == (int)OBDELIXRibbons.msrOutlookSharingCompose ? "OutlookSharingCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.msrOutlookExplorer) == (int)OBDELIXRibbons.msrOutlookExplorer ? "OutlookExplorer;" : "") +
                    ((val & (int)OBDELIXRibbons.msrExcelWorkbook) == (int)OBDELIXRibbons.msrExcelWorkbook ? "ExcelWorkbook;" : "") +
                    ((val & (int)OBDELIXRibbons.msrWordDocument) == (int)OBDELIXRibbons.msrWordDocument ? "WordDocument;" : "") +
                    ((val & (int)OBDELIXRibbons.msrAccessDatabase) == (int)OBDELIXRibbons.msrAccessDatabase ? "AccessDatabase;" : "") +
                    ((val & (int)OBDELIXRibbons.msrPowerPointPresentation) == (int)OBDELIXRibbons.msrPowerPointPresentation ? "PowerPointPresentation;" : "");
				// Every name is written with a trailing ';', so only the final one is removed,
				// e.g. "OutlookMailRead;OutlookMailCompose". A value with no listed member shows
				// as "(None)", which ConvertFrom reads back as msrNone.
				if(!string.IsNullOrEmpty(svalue))
				{
					int last = svalue.Length;
					if(svalue[last - 1] == ';')
					{
						svalue = svalue.Remove(last - 1, 1);
					}
				}
				else
				{
					svalue = "(None)";
				}
				return svalue;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// This member overrides TypeConverter.CanConvertFrom
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertFrom
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Reads the text ConvertTo writes: names separated by ';', each trimmed. Empty text,
			// "(None)" and unknown names add nothing, so they give msrNone rather than an error. A
			// repeated name sets the same bit again and changes nothing.
			if(value is string)
			{
				var val = OBDELIXRibbons.msrNone;
				string value1 = (string)value;
				string[] ss = value1.Split(';');
			    if (ss.Length > 0)
			    {
			        for (int i = 0; i < ss.Length; i++)
			        {
			            var s1 = ss[i].Trim();
			            // ConvertTo writes mixed-case names while these keys are upper case, so
			            // reading a displayed value back depends on how
			            // Globals.CompareOBDELIXStrings compares.
			            if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMAILREAD"))
			                val |= OBDELIXRibbons.msrOutlookMailRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMAILCOMPOSE"))
						    val |= OBDELIXRibbons.msrOutlookMailCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMEETINGREQUESTREAD"))
						    val |= OBDELIXRibbons.msrOutlookMeetingRequestRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMEETINGREQUESTSEND"))
						    val |= OBDELIXRibbons.msrOutlookMeetingRequestSend;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKAPPOINTMENT"))
						    val |= OBDELIXRibbons.msrOutlookAppointment;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKCONTACT"))
						    val |= OBDELIXRibbons.msrOutlookContact;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKJOURNAL"))
						    val |= OBDELIXRibbons.msrOutlookJournal;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKTASK"))
						    val |= OBDELIXRibbons.msrOutlookTask;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKDISTRIBUTIONLIST"))
						    val |= OBDELIXRibbons.msrOutlookDistributionList;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKREPORT"))
						    val |= OBDELIXRibbons.msrOutlookReport;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESEND"))
						    val |= OBDELIXRibbons.msrOutlookResend;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSEREAD"))
						    val |= OBDELIXRibbons.msrOutlookResponseRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSECOMPOSE"))
						    val |= OBDELIXRibbons.msrOutlookResponseCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSECOUNTERPROPOSE"))
						    val |= OBDELIXRibbons.msrOutlookResponseCounterPropose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRSS"))
						    val |= OBDELIXRibbons.msrOutlookRSS;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKPOSTREAD"))
						    val |= OBDELIXRibbons.msrOutlookPostRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKPOSTCOMPOSE"))
						    val |= OBDELIXRibbons.msrOutlookPostCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKSHARINGREAD"))
						    val |= OBDELIXRibbons.msrOutlookSharingRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKSHARINGCOMPOSE"))
						    val |= OBDELIXRibbons.msrOutlookSharingCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKEXPLORER"))
						    val |= OBDELIXRibbons.msrOutlookExplorer;
					    else if (Globals.CompareOBDELIXStrings(s1, "EXCELWORKBOOK"))
						    val |= OBDELIXRibbons.msrExcelWorkbook;
					    else if (Globals.CompareOBDELIXStrings(s1, "WORDDOCUMENT"))
						    val |= OBDELIXRibbons.msrWordDocument;
					    else if (Globals.CompareOBDELIXStrings(s1, "ACCESSDATABASE"))
						    val |= OBDELIXRibbons.msrAccessDatabase;
					    else if (Globals.CompareOBDELIXStrings(s1, "POWERPOINTPRESENTATION"))
						    val |= OBDELIXRibbons.msrPowerPointPresentation;
			        }
			    }
				return val;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// The collection shows as the fixed label "(Controls)" instead of the base's collection text;
	/// every other conversion goes to CollectionConverter.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXRibbonControlCollectionConverter : CollectionConverter
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public OBDELIXRibbonControlCollectionConverter()
			: base()
		{
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Controls)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// The collection shows as the fixed label "(Items)"; every other conversion goes to the base.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXRibbonItemCollectionConverter : CollectionConverter
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public OBDELIXRibbonItemCollectionConverter()
			: base()
		{
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Items)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

    /// <summary>
    /// Context tab set names pass through as plain strings. GetStandardValuesExclusive is not
    /// overridden, so the list below only suggests names and other names can still be typed.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXRibbonContextConverter : CollectionConverter
    {
        /// <summary>
        /// This member overrides TypeConverter.CanConvertFrom.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        /// <summary>
        /// This member overrides TypeConverter.CanConvertTo.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertFrom.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A non-string value becomes null instead of going to the base converter.
            if (value is string)
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // destinationType is not checked: a string comes back unchanged, and anything else,
            // including null, gives null.
            if (value is string)
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// This member overrides TypeConverter.GetStandardValues.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // These are grouped by host application prefix, one entry per tab set; the drop-down
            // lists them in this order.
            var values = new ArrayList
            {
                "Access.TabSetFormToolsLayout",
                "Access.TabSetFormTools",
                "Access.TabSetReportToolsLayout",
                "Access.TabSetReportTools",
                "Access.TabSetRelationshipTools",
                "Access.TabSetQueryTools",
                "Access.TabSetMacroTools",
                "Access.TabSetPivotTableAccess",
                "Access.TabSetPivotChartAccess",
                "Access.TabSetTableToolsDatasheet",
                "Access.TabSetTableToolsDesign",
                "Access.TabSetAdpFunctionAndViewTools",
                "Access.TabSetAdpStoredProcedure",
                "Access.TabSetAdpSqlStatement",
                "Access.TabSetAdpDiagram",
                "Access.TabSetFormReportExtensibility",
                "Excel.TabSetSmartArtTools",
                "Excel.TabSetChartTools",
                "Excel.TabSetDrawingTools",
                "Excel.TabSetPictureTools",
                "Excel.TabSetPivotTableTools",
                "Excel.TabSetHeaderAndFooterTools",
                "Excel.TabSetTableToolsExcel",
                "Excel.TabSetPivotChartTools",
                "Excel.TabSetInkTools",
                "OutlookItem.TabSetSmartArtTools",
                "OutlookItem.TabSetChartTools",
                "OutlookItem.TabSetPictureTools",
                "OutlookItem.TabSetDrawingToolsClassic",
                "OutlookItem.TabSetWordArtTools",
                "OutlookItem.TabSetDiagramTools",
                "OutlookItem.TabSetOrganizationChartTools",
                "OutlookItem.TabSetTextBoxTools",
                "OutlookItem.TabSetTableTools",
                "OutlookItem.TabSetEquationTools",
                "OutlookItem.TabSetPictureToolsClassic",
                "OutlookItem.TabSetInkTools",
                "PowerPoint.TabSetSmartArtTools",
                "PowerPoint.TabSetChartTools",
                "PowerPoint.TabSetDrawingTools",
                "PowerPoint.TabSetPictureTools",
                "PowerPoint.TabSetTableTools",
                "PowerPoint.TabSetSoundTools",
                "PowerPoint.TabSetMovieTools",
                "PowerPoint.TabSetCDAudioTools",
                "PowerPoint.TabSetInkTools",
                "Word.TabSetSmartArtTools",
                "Word.TabSetChartTools",
                "Word.TabSetPictureTools",
                "Word.TabSetDrawingToolsClassic",
                "Word.TabSetWordArtTools",
                "Word.TabSetDiagramTools",
                "Word.TabSetOrganizationChartTools",
                "Word.TabSetTextBoxTools",
                "Word.TabSetTableTools",
                "Word.TabSetHeaderAndFooterTools",
                "Word.TabSetEquationTools",
                "Word.TabSetPictureToolsClassic",
                "Word.TabSetInkTools"
            };
            return new StandardValuesCollection(values);
        }

        /// <summary>
        /// This member overrides TypeConverter.GetStandardValuesSupported.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The context must not be null here. With no selected instance, no drop-down is
            // offered.
            if (context.Instance != null)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Represents the ADXCTPOutlookWindows converter.
    /// </summary>
    [ComVisible(false)]
    public class ADXCTPOutlookWindowsConvertor : TypeConverter
    {
        /// <summary>
        /// This member overrides TypeConverter.CanConvertTo
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertTo
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string svalue = string.Empty;
                int val = Convert.ToInt32(value);
                // Explorers is tested first, so a value with both flags becomes
                // "Explorers;Inspectors" once the trailing ';' is removed.
                svalue = (((val & (int)ObroVik.MSO.ADXCTPOutlookWindow.olExplorers) == (int)ObroVik.MSO.ADXCTPOutlookWindow.olExplorers) ?
                    "Explorers;" : "") + (((val & (int)ObroVik.MSO.ADXCTPOutlookWindow.olInspectors) == (int)ObroVik.MSO.ADXCTPOutlookWindow.olInspectors) ?
                    "Inspectors;" : "");

                // Only the final ';' is removed; when no flag is set, the text is "(None)", which
                // ConvertFrom reads back as 0.
                if (!string.IsNullOrEmpty(svalue))
                {
                    int last = svalue.Length;
                    if (svalue[last - 1] == ';')
                    {
                        svalue = svalue.Remove(last - 1, 1);
                    }
                }
                else
                {
                    svalue = "(None)";
                }
                return svalue;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// This member overrides TypeConverter.CanConvertFrom
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertFrom
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // This starts from 0, meaning no window kind. The checks below search for
                // substrings, so text containing "EXPLORERS" or "INSPECTORS" anywhere sets that
                // flag, whatever separates the names. Empty text or "(None)" gives 0, and a
                // repeated name changes nothing.
                ObroVik.MSO.ADXCTPOutlookWindow texport = (ObroVik.MSO.ADXCTPOutlookWindow)0;
                string value1 = (string)value;
                // Whether case matters here depends on Globals.IndexOfOBDELIXString.
                if (Globals.IndexOfOBDELIXString(value1, "EXPLORERS") >= 0)
                    texport |= ObroVik.MSO.ADXCTPOutlookWindow.olExplorers;

                if (Globals.IndexOfOBDELIXString(value1, "INSPECTORS") >= 0)
                    texport |= ObroVik.MSO.ADXCTPOutlookWindow.olInspectors;

                return texport;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

	/// <summary>
	/// The collection shows as the fixed label "(Functions)"; every other conversion goes to the
	/// base.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXExcelFunctionCollectionConverter : CollectionConverter
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public OBDELIXExcelFunctionCollectionConverter()
			: base()
		{
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Functions)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// The collection shows as the fixed label "(Parameters)"; every other conversion goes to the
	/// base.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXExcelParameterCollectionConverter : CollectionConverter
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public OBDELIXExcelParameterCollectionConverter()
			: base()
		{
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Parameters)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	
	/// <summary>
	/// Represents the OBDELIXSupportedApp type converter.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXSupportedAppConverter : CollectionConverter
	{
		/// <summary>
		/// This member overrides TypeConverter.CanConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only strings can be parsed, so the grid offers conversion from no other type.
			if(sourceType.Equals(typeof(string)))
				return true;
			
			return false;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.CanConvertTo.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return true;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.GetStandardValuesExclusive.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Exclusive means the grid shows a fixed drop-down of these values and does not accept
			// typed text.
			return true;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertFrom.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if(value is string)
			{
				string svalue = (string)value;
				// Empty text and any name not matched below both return ohaUnknown; no exception
				// is raised.
				if(svalue!=string.Empty)
				{
					if(Globals.CompareOBDELIXStrings(svalue, "Unknown"))
						return OBDELIXOfficeHostApp.ohaUnknown;
					else if(Globals.CompareOBDELIXStrings(svalue, "Excel"))
						return OBDELIXOfficeHostApp.ohaExcel;
					else if(Globals.CompareOBDELIXStrings(svalue, "Access"))
						return OBDELIXOfficeHostApp.ohaAccess;
					else if(Globals.CompareOBDELIXStrings(svalue, "FrontPage"))
						return OBDELIXOfficeHostApp.ohaFrontPage;
					else if(Globals.CompareOBDELIXStrings(svalue, "InfoPath"))
						return OBDELIXOfficeHostApp.ohaInfoPath;
					else if(Globals.CompareOBDELIXStrings(svalue, "Outlook"))
						return OBDELIXOfficeHostApp.ohaOutlook;
					else if(Globals.CompareOBDELIXStrings(svalue, "PowerPoint"))
						return OBDELIXOfficeHostApp.ohaPowerPoint;
					else if(Globals.CompareOBDELIXStrings(svalue, "Project"))
						return OBDELIXOfficeHostApp.ohaProject;
					else if(Globals.CompareOBDELIXStrings(svalue, "Publisher"))
						return OBDELIXOfficeHostApp.ohaPublisher;
					else if(Globals.CompareOBDELIXStrings(svalue, "Visio"))
						return OBDELIXOfficeHostApp.ohaVisio;
					else if(Globals.CompareOBDELIXStrings(svalue, "Word"))
						return OBDELIXOfficeHostApp.ohaWord;
				}
				return OBDELIXOfficeHostApp.ohaUnknown;
			}
			return base.ConvertFrom(context, culture, value);
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Any OBDELIXOfficeHostApp becomes its name, whatever destinationType asks for. Values
			// not named in the switch, including ohaUnknown, show as "Unknown", which ConvertFrom
			// maps back to ohaUnknown.
			if(value is OBDELIXOfficeHostApp)
			{
				OBDELIXOfficeHostApp hostApp = (OBDELIXOfficeHostApp)value;
				switch(hostApp)
				{
					case OBDELIXOfficeHostApp.ohaAccess:
						return "Access";
					case OBDELIXOfficeHostApp.ohaExcel:
						return "Excel";
					case OBDELIXOfficeHostApp.ohaFrontPage:
						return "FrontPage";
					case OBDELIXOfficeHostApp.ohaInfoPath:
						return "InfoPath";
					case OBDELIXOfficeHostApp.ohaOutlook:
						return "Outlook";
					case OBDELIXOfficeHostApp.ohaPowerPoint:
						return "PowerPoint";
					case OBDELIXOfficeHostApp.ohaProject:
						return "Project";
					case OBDELIXOfficeHostApp.ohaPublisher:
						return "Publisher";
					case OBDELIXOfficeHostApp.ohaVisio:
						return "Visio";
					case OBDELIXOfficeHostApp.ohaWord:
						return "Word";
					default:
						return "Unknown";
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		/// <summary>
		/// This member overrides TypeConverter.GetStandardValues.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// ohaUnknown is not in this list, and the list is exclusive, so it cannot be picked; a
			// property already holding it still shows "Unknown".
			var values = new ArrayList
			             	{
			             		OBDELIXOfficeHostApp.ohaAccess,
			             		OBDELIXOfficeHostApp.ohaExcel,
			             		OBDELIXOfficeHostApp.ohaFrontPage,
			             		OBDELIXOfficeHostApp.ohaInfoPath,
			             		OBDELIXOfficeHostApp.ohaOutlook,
			             		OBDELIXOfficeHostApp.ohaPowerPoint,
			             		OBDELIXOfficeHostApp.ohaProject,
			             		OBDELIXOfficeHostApp.ohaPublisher,
			             		OBDELIXOfficeHostApp.ohaVisio,
			             		OBDELIXOfficeHostApp.ohaWord
			             	};
			return new StandardValuesCollection(values);
		}
		
		/// <summary>
		/// This member overrides TypeConverter.GetStandardValuesSupported.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
            // The context must not be null here. With no selected instance, no drop-down is
            // offered.
            if (context.Instance != null)
            {
                return true;
            }
            return false;
		}
	}

	/// <summary>
	/// The collection shows as the fixed label "(Actions)"; every other conversion goes to the
	/// base.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXSmartTagActionCollectionConverter : CollectionConverter
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public OBDELIXSmartTagActionCollectionConverter()
            : base()
        {
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
            {
                return "(Actions)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// The collection shows as the fixed label "(Words)"; every other conversion goes to the base.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXRecognizedWordCollectionConverter : CollectionConverter
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public OBDELIXRecognizedWordCollectionConverter()
            : base()
        {
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
            {
                return "(Words)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
	/// Represents the localized strings converter.
	/// </summary>
	[ComVisible(false)]
    public class OBDELIXLocalizedStringsConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public OBDELIXLocalizedStringsConverter()
			: base()
		{
		}

		/// <summary>
		/// This member overrides TypeConverter.CanConvertTo.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
      return true;
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Only entry 0 is shown in the collapsed row, and a null entry shows as empty text.
			// The expanded rows come from ExpandableObjectConverter.
			if (destinationType == typeof(string) && value is ObroVik.SmartTag.OBDELIXLocalizedList)
			{
				var list = value as ObroVik.SmartTag.OBDELIXLocalizedList;
                if (list[0] != null)
                    return list[0];
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// This member overrides TypeConverter.CanConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// True for any type, though ConvertFrom handles only strings itself.
			return true;
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertFrom.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				// This needs a context with a property descriptor and an instance. It reads the
				// list the property holds right now.
				var list = context.PropertyDescriptor.GetValue(context.Instance) as ObroVik.SmartTag.OBDELIXLocalizedList;
                if (list != null)
                {
                    // Only entry 0 is replaced, in the object Clone returns, and that object goes
                    // back to the grid; all other entries are whatever Clone carried over from the
                    // current list.
                    list = list.Clone() as ObroVik.SmartTag.OBDELIXLocalizedList;
					list[0] = (string)value;
					return list;
				}
			}
			// If the property holds no list, or the value is not a string, the base converter
			// decides; for a string it raises NotSupportedException.
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// The collection shows as the fixed label "(Modules)"; every other conversion goes to the
	/// base.
	/// </summary>
	[ComVisible(false)]
    public class ADXXLLAdditionalModuleCollectionConverter : CollectionConverter
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ADXXLLAdditionalModuleCollectionConverter()
            : base()
        {
        }

        /// <summary>
        /// This member overrides TypeConverter.ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
            {
                return "(Modules)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
