/*
 * Turns a bit set of Office host applications into a ';'-separated list of names and back.
 * ConvertTo tests each of eleven host flags in a fixed order and joins the names it finds.
 * ConvertFrom looks for host names in the text, and which names count depends on the kind of
 * component being edited.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Converts a set of Office host applications to and from a string.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class OBDELIXHostAppSetConvertor: TypeConverter
  {
    /// <summary>
    /// Reports true for any destination type, though only string is built here; other targets go to
    /// the base class.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
    {
      return true;
    }
    
    /// <summary>
    /// Convert.ToInt32 turns the enum value into its bits; a null value becomes 0 and so shows as
    /// "Unknown".
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        string result = string.Empty;
        // The text is built from the value argument; the context is not needed.
        int hostSet = Convert.ToInt32(value);
        // A flag counts only when all of its bits are set in hostSet.
        bool use_Excel = ((hostSet & (int)OBDELIXOfficeHostApp.ohaExcel) == (int)OBDELIXOfficeHostApp.ohaExcel);
        bool use_Word = ((hostSet & (int)OBDELIXOfficeHostApp.ohaWord) == (int)OBDELIXOfficeHostApp.ohaWord);
        bool use_Outlook = ((hostSet & (int)OBDELIXOfficeHostApp.ohaOutlook) == (int)OBDELIXOfficeHostApp.ohaOutlook);
        bool use_PowerPoint = ((hostSet & (int)OBDELIXOfficeHostApp.ohaPowerPoint) == (int)OBDELIXOfficeHostApp.ohaPowerPoint);
        bool use_Access = ((hostSet & (int)OBDELIXOfficeHostApp.ohaAccess) == (int)OBDELIXOfficeHostApp.ohaAccess);
        bool use_Project = ((hostSet & (int)OBDELIXOfficeHostApp.ohaProject) == (int)OBDELIXOfficeHostApp.ohaProject);
        bool use_FrontPage = ((hostSet & (int)OBDELIXOfficeHostApp.ohaFrontPage) == (int)OBDELIXOfficeHostApp.ohaFrontPage);
        bool use_MapPoint = ((hostSet & (int)OBDELIXOfficeHostApp.ohaMapPoint) == (int)OBDELIXOfficeHostApp.ohaMapPoint);
        bool use_Visio = ((hostSet & (int)OBDELIXOfficeHostApp.ohaVisio) == (int)OBDELIXOfficeHostApp.ohaVisio);
        bool use_Publisher = ((hostSet & (int)OBDELIXOfficeHostApp.ohaPublisher) == (int)OBDELIXOfficeHostApp.ohaPublisher);
        bool use_InfoPath = ((hostSet & (int)OBDELIXOfficeHostApp.ohaInfoPath) == (int)OBDELIXOfficeHostApp.ohaInfoPath);
        
        // Names are appended in this fixed order, each followed by ';', whatever order they were
        // entered in; for example Word plus Excel gives "Excel;Word;".
        result =
          (use_Excel ? "Excel;" : "") +
          (use_Word ? "Word;" : "") +
          (use_Outlook ? "Outlook;" : "") +
          (use_PowerPoint ? "PowerPoint;" : "") +
          (use_Access ? "Access;" : "") +
          (use_Project ? "Project;" : "") +
          (use_FrontPage ? "FrontPage;" : "") +
          (use_MapPoint ? "MapPoint;" : "") +
          (use_Visio ? "Visio;" : "") +
          (use_Publisher ? "Publisher;" : "") +
          (use_InfoPath ? "InfoPath;" : "");

        // Drops the final ';', so "Excel;Word;" becomes "Excel;Word"; with no flag set the text is
        // "Unknown".
        if (result.Length > 0)
        {
          if (result[result.Length - 1] == ';')
            result = result.Remove(result.Length - 1, 1);
        }
        else
          result = "Unknown";

        return result;
      }

      // Non-string targets are left to the base TypeConverter.
      return base.ConvertTo(context, culture, value, destinationType);
    }
    
    public override bool CanConvertFrom(ITypeDescriptorContext  context,  Type  sourceType)
    {
      return true;
    }
    
    /// <summary>
    /// Expects a non-null context, because the component type is read from context.Instance. Only
    /// strings are parsed here; other input goes to the base class.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string)
      {
        // Starts from no hosts and ORs in one flag for each name found, so text that names no host
        // gives 0.
        OBDELIXOfficeHostApp hostSet = (OBDELIXOfficeHostApp)0;
        string tmp = (string)value;
        // Which names are accepted depends on the component. OBDELIXTaskPane takes six hosts and
        // OBDELIXDocumentInspector takes three. Any other name typed for them is dropped.
        if (context.Instance is OBDELIXTaskPane)
        {
          // Each name is looked up anywhere in the text with Globals.IndexOfOBDELIXString rather than
          // as a ';'-separated token. Order and repeats do not change the result.
          if (Globals.IndexOfOBDELIXString(tmp, "EXCEL") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaExcel;
          // For a task pane, "Excel;Visio" sets only Excel, because Visio is not among the names
          // checked in this branch.
          if (Globals.IndexOfOBDELIXString(tmp, "WORD") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaWord;
          if (Globals.IndexOfOBDELIXString(tmp, "OUTLOOK") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaOutlook;
          if (Globals.IndexOfOBDELIXString(tmp, "POWERPOINT") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaPowerPoint;
          if (Globals.IndexOfOBDELIXString(tmp, "ACCESS") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaAccess;
          if (Globals.IndexOfOBDELIXString(tmp, "INFOPATH") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaInfoPath;
        }
        else if (context.Instance is OBDELIXDocumentInspector)
        {
          if (Globals.IndexOfOBDELIXString(tmp, "EXCEL") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaExcel;
          if (Globals.IndexOfOBDELIXString(tmp, "WORD") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaWord;
          if (Globals.IndexOfOBDELIXString(tmp, "POWERPOINT") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaPowerPoint;
        }
        else
        {
          // Any other component, including a null instance, accepts all eleven host names.
          if (Globals.IndexOfOBDELIXString(tmp, "EXCEL") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaExcel;
          if (Globals.IndexOfOBDELIXString(tmp, "WORD") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaWord;
          if (Globals.IndexOfOBDELIXString(tmp, "OUTLOOK") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaOutlook;
          if (Globals.IndexOfOBDELIXString(tmp, "POWERPOINT") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaPowerPoint;
          if (Globals.IndexOfOBDELIXString(tmp, "ACCESS") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaAccess;
          if (Globals.IndexOfOBDELIXString(tmp, "PROJECT") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaProject;
          if (Globals.IndexOfOBDELIXString(tmp, "FRONTPAGE") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaFrontPage;
          if (Globals.IndexOfOBDELIXString(tmp, "MAPPOINT") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaMapPoint;
          if (Globals.IndexOfOBDELIXString(tmp, "VISIO") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaVisio;
          if (Globals.IndexOfOBDELIXString(tmp, "PUBLISHER") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaPublisher;
          if (Globals.IndexOfOBDELIXString(tmp, "INFOPATH") >= 0) hostSet |= OBDELIXOfficeHostApp.ohaInfoPath;			
        }
        // The result is an OBDELIXOfficeHostApp value, not an int, although ConvertTo accepts
        // anything Convert.ToInt32 can read.
        return hostSet;
      }
      return base.ConvertFrom(context, culture, value);
    }
  }
}
