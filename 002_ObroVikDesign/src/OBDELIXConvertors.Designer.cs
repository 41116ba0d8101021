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
			return true;
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertTo
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				int val = (int)context.PropertyDescriptor.GetValue(context.Instance);
				string svalue = 
                    ((val & (int)OBDELIXRibbons.OutlookMailRead) == (int)OBDELIXRibbons.OutlookMailRead ? "OutlookMailRead;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookMailCompose) == (int)OBDELIXRibbons.OutlookMailCompose ? "OutlookMailCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookMeetingRequestRead) == (int)OBDELIXRibbons.OutlookMeetingRequestRead ? "OutlookMeetingRequestRead;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookMeetingRequestSend) == (int)OBDELIXRibbons.OutlookMeetingRequestSend ? "OutlookMeetingRequestSend;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookAppointment) == (int)OBDELIXRibbons.OutlookAppointment ? "OutlookAppointment;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookContact) == (int)OBDELIXRibbons.OutlookContact ? "OutlookContact;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookJournal) == (int)OBDELIXRibbons.OutlookJournal ? "OutlookJournal;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookTask) == (int)OBDELIXRibbons.OutlookTask ? "OutlookTask;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookDistributionList) == (int)OBDELIXRibbons.OutlookDistributionList ? "OutlookDistributionList;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookReport) == (int)OBDELIXRibbons.OutlookReport ? "OutlookReport;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookResend) == (int)OBDELIXRibbons.OutlookResend ? "OutlookResend;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookResponseRead) == (int)OBDELIXRibbons.OutlookResponseRead ? "OutlookResponseRead;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookResponseCompose) == (int)OBDELIXRibbons.OutlookResponseCompose ? "OutlookResponseCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookResponseCounterPropose) == (int)OBDELIXRibbons.OutlookResponseCounterPropose ? "OutlookResponseCounterPropose;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookRSS) == (int)OBDELIXRibbons.OutlookRSS ? "OutlookRSS;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookPostRead) == (int)OBDELIXRibbons.OutlookPostRead ? "OutlookPostRead;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookPostCompose) == (int)OBDELIXRibbons.OutlookPostCompose ? "OutlookPostCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookSharingRead) == (int)OBDELIXRibbons.OutlookSharingRead ? "OutlookSharingRead;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookSharingCompose) == (int)OBDELIXRibbons.OutlookSharingCompose ? "OutlookSharingCompose;" : "") +
                    ((val & (int)OBDELIXRibbons.OutlookExplorer) == (int)OBDELIXRibbons.OutlookExplorer ? "OutlookExplorer;" : "") +
                    ((val & (int)OBDELIXRibbons.ExcelWorkbook) == (int)OBDELIXRibbons.ExcelWorkbook ? "ExcelWorkbook;" : "") +
                    ((val & (int)OBDELIXRibbons.WordDocument) == (int)OBDELIXRibbons.WordDocument ? "WordDocument;" : "") +
                    ((val & (int)OBDELIXRibbons.AccessDatabase) == (int)OBDELIXRibbons.AccessDatabase ? "AccessDatabase;" : "") +
                    ((val & (int)OBDELIXRibbons.PowerPointPresentation) == (int)OBDELIXRibbons.PowerPointPresentation ? "PowerPointPresentation;" : "");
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
			if(value is string)
			{
				var val = OBDELIXRibbons.None;
				string value1 = (string)value;
				string[] ss = value1.Split(';');
			    if (ss.Length > 0)
			    {
			        for (int i = 0; i < ss.Length; i++)
			        {
			            var s1 = ss[i].Trim();
			            if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMAILREAD"))
			                val |= OBDELIXRibbons.OutlookMailRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMAILCOMPOSE"))
						    val |= OBDELIXRibbons.OutlookMailCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMEETINGREQUESTREAD"))
						    val |= OBDELIXRibbons.OutlookMeetingRequestRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKMEETINGREQUESTSEND"))
						    val |= OBDELIXRibbons.OutlookMeetingRequestSend;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKAPPOINTMENT"))
						    val |= OBDELIXRibbons.OutlookAppointment;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKCONTACT"))
						    val |= OBDELIXRibbons.OutlookContact;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKJOURNAL"))
						    val |= OBDELIXRibbons.OutlookJournal;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKTASK"))
						    val |= OBDELIXRibbons.OutlookTask;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKDISTRIBUTIONLIST"))
						    val |= OBDELIXRibbons.OutlookDistributionList;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKREPORT"))
						    val |= OBDELIXRibbons.OutlookReport;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESEND"))
						    val |= OBDELIXRibbons.OutlookResend;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSEREAD"))
						    val |= OBDELIXRibbons.OutlookResponseRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSECOMPOSE"))
						    val |= OBDELIXRibbons.OutlookResponseCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRESPONSECOUNTERPROPOSE"))
						    val |= OBDELIXRibbons.OutlookResponseCounterPropose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKRSS"))
						    val |= OBDELIXRibbons.OutlookRSS;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKPOSTREAD"))
						    val |= OBDELIXRibbons.OutlookPostRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKPOSTCOMPOSE"))
						    val |= OBDELIXRibbons.OutlookPostCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKSHARINGREAD"))
						    val |= OBDELIXRibbons.OutlookSharingRead;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKSHARINGCOMPOSE"))
						    val |= OBDELIXRibbons.OutlookSharingCompose;
					    else if (Globals.CompareOBDELIXStrings(s1, "OUTLOOKEXPLORER"))
						    val |= OBDELIXRibbons.OutlookExplorer;
					    else if (Globals.CompareOBDELIXStrings(s1, "EXCELWORKBOOK"))
						    val |= OBDELIXRibbons.ExcelWorkbook;
					    else if (Globals.CompareOBDELIXStrings(s1, "WORDDOCUMENT"))
						    val |= OBDELIXRibbons.WordDocument;
					    else if (Globals.CompareOBDELIXStrings(s1, "ACCESSDATABASE"))
						    val |= OBDELIXRibbons.AccessDatabase;
					    else if (Globals.CompareOBDELIXStrings(s1, "POWERPOINTPRESENTATION"))
						    val |= OBDELIXRibbons.PowerPointPresentation;
			        }
			    }
				return val;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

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
                int val = (int)context.PropertyDescriptor.GetValue(context.Instance);
                svalue = (((val & (int)ObroVik.MSO.ADXCTPOutlookWindow.ExplorerWillUse) == (int)ObroVik.MSO.ADXCTPOutlookWindow.ExplorerWillUse) ?
                    "Explorers;" : "") + (((val & (int)ObroVik.MSO.ADXCTPOutlookWindow.InspectorWillUse) == (int)ObroVik.MSO.ADXCTPOutlookWindow.InspectorWillUse) ?
                    "Inspectors;" : "");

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
                ObroVik.MSO.ADXCTPOutlookWindow texport = ObroVik.MSO.ADXCTPOutlookWindow.None;
                string value1 = (string)value;
                if (Globals.IndexOfOBDELIXString(value1, "EXPLORERS") >= 0)
                    texport |= ObroVik.MSO.ADXCTPOutlookWindow.ExplorerWillUse;

                if (Globals.IndexOfOBDELIXString(value1, "INSPECTORS") >= 0)
                    texport |= ObroVik.MSO.ADXCTPOutlookWindow.InspectorWillUse;

                return texport;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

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
				if(svalue!=string.Empty)
				{
					if(Globals.CompareOBDELIXStrings(svalue, "Unknown"))
						return OBDELIXOfficeHostApp.Unknown;
					else if(Globals.CompareOBDELIXStrings(svalue, "Excel"))
						return OBDELIXOfficeHostApp.Excel;
					else if(Globals.CompareOBDELIXStrings(svalue, "Access"))
						return OBDELIXOfficeHostApp.Access;
					else if(Globals.CompareOBDELIXStrings(svalue, "FrontPage"))
						return OBDELIXOfficeHostApp.FrontPage;
					else if(Globals.CompareOBDELIXStrings(svalue, "InfoPath"))
						return OBDELIXOfficeHostApp.InfoPath;
					else if(Globals.CompareOBDELIXStrings(svalue, "Outlook"))
						return OBDELIXOfficeHostApp.Outlook;
					else if(Globals.CompareOBDELIXStrings(svalue, "PowerPoint"))
						return OBDELIXOfficeHostApp.PowerPoint;
					else if(Globals.CompareOBDELIXStrings(svalue, "Project"))
						return OBDELIXOfficeHostApp.Project;
					else if(Globals.CompareOBDELIXStrings(svalue, "Publisher"))
						return OBDELIXOfficeHostApp.Publisher;
					else if(Globals.CompareOBDELIXStrings(svalue, "Visio"))
						return OBDELIXOfficeHostApp.Visio;
					else if(Globals.CompareOBDELIXStrings(svalue, "Word"))
						return OBDELIXOfficeHostApp.Word;
				}
				return OBDELIXOfficeHostApp.Unknown;
			}
			return base.ConvertFrom(context, culture, value);
		}
		
		/// <summary>
		/// This member overrides TypeConverter.ConvertTo.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(value is OBDELIXOfficeHostApp)
			{
				OBDELIXOfficeHostApp hostApp = (OBDELIXOfficeHostApp)value;
				switch(hostApp)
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
			var values = new ArrayList
			             	{
			             		OBDELIXOfficeHostApp.Access,
			             		OBDELIXOfficeHostApp.Excel,
			             		OBDELIXOfficeHostApp.FrontPage,
			             		OBDELIXOfficeHostApp.InfoPath,
			             		OBDELIXOfficeHostApp.Outlook,
			             		OBDELIXOfficeHostApp.PowerPoint,
			             		OBDELIXOfficeHostApp.Project,
			             		OBDELIXOfficeHostApp.Publisher,
			             		OBDELIXOfficeHostApp.Visio,
			             		OBDELIXOfficeHostApp.Word
			             	};
			return new StandardValuesCollection(values);
		}
		
		/// <summary>
		/// This member overrides TypeConverter.GetStandardValuesSupported.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
            if (context.Instance != null)
            {
                return true;
            }
            return false;
		}
	}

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
			return true;
		}

		/// <summary>
		/// This member overrides TypeConverter.ConvertFrom.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				var list = context.PropertyDescriptor.GetValue(context.Instance) as ObroVik.SmartTag.OBDELIXLocalizedList;
                if (list != null)
                {
                    list = list.Clone() as ObroVik.SmartTag.OBDELIXLocalizedList;
					list[0] = (string)value;
					return list;
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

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
