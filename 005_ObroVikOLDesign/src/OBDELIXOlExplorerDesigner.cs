/*
 * Converts several flag enums to and from semicolon-separated text for TypeConverter consumers
 * such as a property grid, and shows a folder-name collection as fixed text. Each flag converter
 * tests the enum members in a fixed order and joins the names of those that are set, falling back
 * to "Unknown" when none are. Parsing splits the text on ';', trims each token and ORs in the
 * member whose name matches, ignoring tokens that match nothing. The converters share no state.
 * The explorer item type converter upper-cases the input and compares with ==; the other four call
 * Globals.CompareOBDELIXStrings.
 */
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms.Design;
using EnvDTE;
using ObroVik.Extensions.Design;
using System.Windows.Forms;
#endregion

namespace ObroVik.OL.Design{
	#region Convertors
	#region OBDELIXOlExplorerItemTypesConvertor
	/// <summary>
	/// Converts OBDELIXOlExplorerItemTypes flags to text such as "Mail;Task" and back. The tokens
	/// are separated by ';'.
	/// </summary>
	public class OBDELIXOlExplorerItemTypesConvertor : TypeConverter
	{
		/// <summary>
		/// Reports every destination type as supported, but ConvertTo builds text only for string
		/// and passes any other target to the base implementation.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)      
		{
			return true;
		}
      
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			// A null value is read as 0 by Convert.ToInt32. Worked example: a value with
			// olMailItem and olTaskItem set concatenates to "Mail;Task;", and the trailing
			// separator is then cut to give "Mail;Task".
			if (destinationType == typeof(string)) 
			{
				// The flags come from the value argument; the context is not needed.
				int valueType = Convert.ToInt32(value);            
				// A name is added only when every bit of its member is set in the value, so bits
				// that belong to no listed member are dropped. Names always come out in this fixed
				// order, whatever order the text was parsed from: a value parsed from "Task;Mail"
				// is written back as "Mail;Task".
				string ret = ((valueType & (int)OBDELIXOlExplorerItemTypes.olMailItem) == (int)OBDELIXOlExplorerItemTypes.olMailItem ? "Mail;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olAppointmentItem) == (int)OBDELIXOlExplorerItemTypes.olAppointmentItem ? "Appointment;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olContactItem) == (int)OBDELIXOlExplorerItemTypes.olContactItem ? "Contact;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olTaskItem) == (int)OBDELIXOlExplorerItemTypes.olTaskItem ? "Task;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olJournalItem) == (int)OBDELIXOlExplorerItemTypes.olJournalItem ? "Journal;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olNoteItem) == (int)OBDELIXOlExplorerItemTypes.olNoteItem ? "Note;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olPostItem) == (int)OBDELIXOlExplorerItemTypes.olPostItem ? "Post;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerItemTypes.olDistributionListItem) == (int)OBDELIXOlExplorerItemTypes.olDistributionListItem ? "DistributionList;" : "");
				// Every name carries its own ';', so any non-empty text ends with one and the
				// check below always strips exactly that separator. Empty text means no member
				// matched and becomes "Unknown"; parsing "Unknown" back matches no token here and
				// gives 0.
				if (ret.Length > 0) 
				{
					if (ret[ret.Length - 1] == ';') ret = ret.Remove(ret.Length - 1, 1);
				}
				else 
					ret = "Unknown";
				return ret;
			}
			// Destinations other than string are left to the base TypeConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
      
		/// <summary>
		/// Accepts every source type, but ConvertFrom parses only strings; anything else goes to
		/// the base implementation.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true;
		}
      
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				// Parsing starts with no flags set and each recognised token ORs in its member, so
				// a repeated token such as "Mail;Mail" sets the bit once and token order does not
				// matter.
				OBDELIXOlExplorerItemTypes itemType = (OBDELIXOlExplorerItemTypes) 0;
				// Upper-casing uses the current culture here, while the other converters
				// upper-case their literals with the invariant culture; after this step "mail",
				// "Mail" and "MAIL" all compare equal to "MAIL".
				string s = ((string)value).ToUpper();
				// String.Split returns at least one element, so the loop runs even for "": that
				// gives a single empty token, which matches no name, and the result is 0.
				string[] types = s.Split(';');
				if (types.Length > 0) 
				{
					for (int i = 0; i < types.Length; i++) 
					{
						// The else-if chain adds at most one member per token, and a token naming
						// no member, such as "Unknown" or a misspelling, is skipped without error.
						// Worked example: "mail; task" becomes "MAIL; TASK", splits into "MAIL"
						// and " TASK", and after trimming yields olMailItem | olTaskItem.
						if (types[i].Trim() == "MAIL")
							itemType |= OBDELIXOlExplorerItemTypes.olMailItem;
						else
							if (types[i].Trim() == "APPOINTMENT")
							itemType |= OBDELIXOlExplorerItemTypes.olAppointmentItem;
						else
							if (types[i].Trim() == "CONTACT")
							itemType |= OBDELIXOlExplorerItemTypes.olContactItem;
						else
							if (types[i].Trim() == "TASK")
							itemType |= OBDELIXOlExplorerItemTypes.olTaskItem;
						else
							if (types[i].Trim() == "JOURNAL")
							itemType |= OBDELIXOlExplorerItemTypes.olJournalItem;
						else
							if (types[i].Trim() == "NOTE")
							itemType |= OBDELIXOlExplorerItemTypes.olNoteItem;
						else
							if (types[i].Trim() == "POST")
							itemType |= OBDELIXOlExplorerItemTypes.olPostItem;
						else
							if (types[i].Trim() == "DISTRIBUTIONLIST")
							itemType |= OBDELIXOlExplorerItemTypes.olDistributionListItem;
					}
				}
				// The combined flags are returned boxed as the enum type, not as an int.
				return itemType;
			}
			// Non-string input, including null, goes to the base TypeConverter.
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion//class OBDELIXOlExplorerItemTypesConvertor

	#region OBDELIXOlInspectorAllowedDropRegionsConvertor
	/// <summary>
	/// Converts OBDELIXOlInspectorAllowedDropRegions flags to text such as
	/// "LeftSubpane;TopSubpane" and back.
	/// </summary>
	public class OBDELIXOlInspectorAllowedDropRegionsConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)      
		{
			return true;
		}
      
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			// The Int32 from Convert.ToInt32 is widened into a long; each int mask below is
			// widened too, so the tests see the same bits as an int would.
			if (destinationType == typeof(string)) 
			{
				// The flags come from the value argument; the context is not needed.
				long valueType = Convert.ToInt32(value);
              
				// The five regions are tested in the order Bottom, Inspector, Left, Right, Top. A
				// value with ach_AllowDropInLeftSubpane and ach_AllowDropInTopSubpane set builds
				// "LeftSubpane;TopSubpane;" before the last separator is cut.
				string ret = ((valueType & (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane) 
					== (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane ? "BottomSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInInspectorRegion) 
					== (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInInspectorRegion ? "InspectorRegion;" : "")
					+ ((valueType & (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInLeftSubpane) 
					== (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInLeftSubpane ? "LeftSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInRightSubpane) 
					== (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInRightSubpane ? "RightSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInTopSubpane) 
					== (int)OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInTopSubpane ? "TopSubpane;" : "");
				// Each name ends in ';', so non-empty text always loses exactly one character
				// here; with no region set the text becomes "Unknown".
				if (ret.Length > 0) 
				{
					if (ret[ret.Length - 1] == ';') ret = ret.Remove(ret.Length - 1, 1);
				}
				else 
					ret = "Unknown";
              
				return ret;
			}
			// Non-string destinations are handled by the base TypeConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
      
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true;
		}
      
		/// <summary>
		/// Tokens are trimmed and compared with the upper-cased region names through
		/// Globals.CompareOBDELIXStrings. The input itself is not upper-cased here.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				// Starts with no regions; each recognised token ORs in one region, so repeated
				// tokens and token order do not change the result.
				OBDELIXOlInspectorAllowedDropRegions itemType = (OBDELIXOlInspectorAllowedDropRegions) 0;
				
				string s = (string)value;
				string[] types = s.Split(';');
				if (types.Length > 0) 
				{
					for (int i = 0; i < types.Length; i++) 
					{
						// Each trimmed token is checked against "BOTTOMSUBPANE", "INSPECTORREGION"
						// and so on in turn; the first match wins, so a token adds at most one
						// region. Whether mixed-case input matches rests on
						// Globals.CompareOBDELIXStrings.
						if (Globals.CompareOBDELIXStrings(types[i].Trim(), "BottomSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInBottomSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "InspectorRegion".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInInspectorRegion;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "LeftSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInLeftSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "RightSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInRightSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TopSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInTopSubpane;
					}
				}
				// If no token matches, the result is the empty flag set (0).
				return itemType;
			}
			// Non-string input, including null, is left to the base TypeConverter.
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion//class OBDELIXOlInspectorAllowedDropRegionsConvertor
	
	#region OBDELIXOlExplorerAllowedDropRegionsConvertor
	/// <summary>
	/// Converts OBDELIXOlExplorerAllowedDropRegions flags to text, in the same format as the
	/// inspector drop regions, and back.
	/// </summary>
	public class OBDELIXOlExplorerAllowedDropRegionsConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)      
		{
			return true;
		}
      
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			// Convert.ToInt32 reads the enum's numeric value; a null value is read as 0.
			if (destinationType == typeof(string)) 
			{
				// The flags come from the value argument; the context is not needed.
				long valueType = Convert.ToInt32(value);
              
				// Thirteen regions are tested in alphabetical order of their names, so the text
				// lists regions alphabetically: a value with ReadingPane and BottomOutlookBar set
				// builds "BottomOutlookBar;ReadingPane;".
				string ret = ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomNavigationPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomNavigationPane ? "BottomNavigationPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomOutlookBar) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomOutlookBar ? "BottomOutlookBar;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomReadingPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomReadingPane ? "BottomReadingPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane ? "BottomSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomTodoBar) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomTodoBar ? "BottomTodoBar;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInFolderView) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInFolderView ? "FolderView;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftReadingPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftReadingPane ? "LeftReadingPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftSubpane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftSubpane ? "LeftSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInReadingPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInReadingPane ? "ReadingPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightReadingPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightReadingPane ? "RightReadingPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightSubpane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightSubpane ? "RightSubpane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopReadingPane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopReadingPane ? "TopReadingPane;" : "")
					+ ((valueType & (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopSubpane) 
					== (int)OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopSubpane ? "TopSubpane;" : "");
				// Cuts the separator left by the last name; empty text, where no region matched,
				// becomes "Unknown".
				if (ret.Length > 0) 
				{
					if (ret[ret.Length - 1] == ';') ret = ret.Remove(ret.Length - 1, 1);
				}
				else 
					ret = "Unknown";
              
				return ret;
			}
			// Other destination types are handled by the base TypeConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
      
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true;
		}
      
		/// <summary>
		/// Tokens are trimmed and compared with the upper-cased names through
		/// Globals.CompareOBDELIXStrings. A token that matches none is ignored.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				// Starts with no regions set and ORs in one region per recognised token.
				OBDELIXOlExplorerAllowedDropRegions itemType = (OBDELIXOlExplorerAllowedDropRegions) 0;
				
				string s = (string)value;
				string[] types = s.Split(';');
				if (types.Length > 0) 
				{
					for (int i = 0; i < types.Length; i++) 
					{
						// Tokens are tested against the names in the same alphabetical order as
						// ConvertTo, and the first match ends the chain. Adding a region needs
						// both a term in ConvertTo and a branch here with the same name
						// upper-cased, or text written by one side is lost on the other.
						if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"BottomNavigationPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomNavigationPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"BottomOutlookBar".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomOutlookBar;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"BottomReadingPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomReadingPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"BottomSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"BottomTodoBar".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInBottomTodoBar;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"FolderView".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInFolderView;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"LeftReadingPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftReadingPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"LeftSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInLeftSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"ReadingPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInReadingPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"RightReadingPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightReadingPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"RightSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInRightSubpane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"TopReadingPane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopReadingPane;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), 
							"TopSubpane".ToUpper(CultureInfo.InvariantCulture)))
							itemType |= OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInTopSubpane;
					}
				}
				// Unmatched tokens leave the result unchanged, so text that matches no region
				// gives 0.
				return itemType;
			}
			// Non-string input, including null, is passed to the base TypeConverter.
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion//class OBDELIXOlExplorerAllowedDropRegionsConvertor
	
	#region OBDELIXOlInspectorItemTypesConvertor
	/// <summary>
	/// Converts OBDELIXOlInspectorItemTypes flags to text such as "Mail;Task" and back.
	/// </summary>
	public class OBDELIXOlInspectorItemTypesConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)      
		{
			return true;
		}
      
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			// Convert.ToInt32 reads the enum's numeric value into an int, which is then widened to
			// long; a null value is read as 0.
			if (destinationType == typeof(string)) 
			{
				// The flags come from the value argument; the context is not needed.
				long valueType = Convert.ToInt32(value);
              
				// Eighteen item types are tested in this fixed order, which is not alphabetical:
				// Recipient first, Report last. A value with olMail and olContact set gives
				// "Contact;Mail" because Contact is tested before Mail.
				string ret = ((valueType & (int)OBDELIXOlInspectorItemTypes.olRecipient) 
					== (int)OBDELIXOlInspectorItemTypes.olRecipient ? "Recipient;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olAppointment) 
					== (int)OBDELIXOlInspectorItemTypes.olAppointment ? "Appointment;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMeetingRequest) 
					== (int)OBDELIXOlInspectorItemTypes.olMeetingRequest ? "MeetingRequest;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMeetingCancellation) 
					== (int)OBDELIXOlInspectorItemTypes.olMeetingCancellation ? "MeetingCancellation;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) 
					== (int)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative ? "MeetingResponseNegative;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) 
					== (int)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive ? "MeetingResponsePositive;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) 
					== (int)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative ? "MeetingResponseTentative;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olContact) 
					== (int)OBDELIXOlInspectorItemTypes.olContact ? "Contact;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olJournal) 
					== (int)OBDELIXOlInspectorItemTypes.olJournal ? "Journal;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olMail) 
					== (int)OBDELIXOlInspectorItemTypes.olMail ? "Mail;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olPost) 
					== (int)OBDELIXOlInspectorItemTypes.olPost ? "Post;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olTask) 
					== (int)OBDELIXOlInspectorItemTypes.olTask ? "Task;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olTaskRequest) 
					== (int)OBDELIXOlInspectorItemTypes.olTaskRequest ? "TaskRequest;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) 
					== (int)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate ? "TaskRequestUpdate;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestAccept) 
					== (int)OBDELIXOlInspectorItemTypes.olTaskRequestAccept ? "TaskRequestAccept;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestDecline) 
					== (int)OBDELIXOlInspectorItemTypes.olTaskRequestDecline ? "TaskRequestDecline;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olDistributionList) 
					== (int)OBDELIXOlInspectorItemTypes.olDistributionList ? "DistributionList;" : "")					
					+ ((valueType & (int)OBDELIXOlInspectorItemTypes.olReport) 
					== (int)OBDELIXOlInspectorItemTypes.olReport ? "Report;" : "");
				// Every name brings its own ';', so the last one is removed from non-empty text;
				// when no type is set the text becomes "Unknown".
				if (ret.Length > 0) 
				{
					if (ret[ret.Length - 1] == ';') ret = ret.Remove(ret.Length - 1, 1);
				}
				else 
					ret = "Unknown";
              
				return ret;
			}
			// Non-string destinations fall through to the base TypeConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
      
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true;
		}
      
		/// <summary>
		/// Tokens are trimmed and compared with upper-case literals through
		/// Globals.CompareOBDELIXStrings.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				// Starts from no types set; each recognised token ORs in its type, so "Mail;Mail"
				// sets olMail once.
				OBDELIXOlInspectorItemTypes itemType = (OBDELIXOlInspectorItemTypes) 0;
				
				string s = (string)value;
				string[] types = s.Split(';');
				if (types.Length > 0) 
				{
					for (int i = 0; i < types.Length; i++) 
					{
						// Each literal is the upper-cased form of the name ConvertTo writes, which
						// is what lets text produced there parse back to the same flags. The chain
						// stops at the first match, so a token adds at most one type.
						if (Globals.CompareOBDELIXStrings(types[i].Trim(), "RECIPIENT"))
							itemType |= OBDELIXOlInspectorItemTypes.olRecipient;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "APPOINTMENT"))
							itemType |= OBDELIXOlInspectorItemTypes.olAppointment;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MEETINGREQUEST"))
							itemType |= OBDELIXOlInspectorItemTypes.olMeetingRequest;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MEETINGCANCELLATION"))
							itemType |= OBDELIXOlInspectorItemTypes.olMeetingCancellation;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MEETINGRESPONSENEGATIVE"))
							itemType |= OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
							itemType |= OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MEETINGRESPONSETENTATIVE"))
							itemType |= OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "CONTACT"))
							itemType |= OBDELIXOlInspectorItemTypes.olContact;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "JOURNAL"))
							itemType |= OBDELIXOlInspectorItemTypes.olJournal;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "MAIL"))
							itemType |= OBDELIXOlInspectorItemTypes.olMail;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "POST"))
							itemType |= OBDELIXOlInspectorItemTypes.olPost;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TASK"))
							itemType |= OBDELIXOlInspectorItemTypes.olTask;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TASKREQUEST"))
							itemType |= OBDELIXOlInspectorItemTypes.olTaskRequest;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TASKREQUESTUPDATE"))
							itemType |= OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TASKREQUESTACCEPT"))
							itemType |= OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "TASKREQUESTDECLINE"))
							itemType |= OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "DISTRIBUTIONLIST"))
							itemType |= OBDELIXOlInspectorItemTypes.olDistributionList;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "REPORT"))
							itemType |= OBDELIXOlInspectorItemTypes.olReport;
					}
				}
				// Text whose tokens match no literal returns the empty flag set (0).
				return itemType;
			}
			// Non-string input, including null, is left to the base TypeConverter.
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion//class OBDELIXOlInspectorItemTypesConvertor

	#region OBDELIXOlInspectorModeConvertor
	/// <summary>
	/// Converts OBDELIXOlInspectorMode flags to "Read", "Compose", "Read;Compose" or "Unknown",
	/// and back.
	/// </summary>
	public class OBDELIXOlInspectorModeConvertor : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)      
		{
			return true;
		}
      
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				// The flags come from the value argument; the context is not needed.
				long valueType = Convert.ToInt32(value);
				// Only two members are tested, Read before Compose, so a value with both set
				// builds "Read;Compose;" and ends up as "Read;Compose".
				string ret = ((valueType & (int)OBDELIXOlInspectorMode.ach_Read) 
					== (int)OBDELIXOlInspectorMode.ach_Read ? "Read;" : "")
					+ ((valueType & (int)OBDELIXOlInspectorMode.ach_Compose) 
					== (int)OBDELIXOlInspectorMode.ach_Compose ? "Compose;" : "");
				// Cuts the final separator; with neither member set the text becomes "Unknown".
				if (ret.Length > 0) 
				{
					if (ret[ret.Length - 1] == ';') ret = ret.Remove(ret.Length - 1, 1);
				}
				else 
					ret = "Unknown";
              
				return ret;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
      
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return true;
		}
      
		/// <summary>
		/// Tokens are trimmed and compared with "READ" and "COMPOSE" through
		/// Globals.CompareOBDELIXStrings. Anything else is ignored.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string) 
			{
				// Starts with neither flag; "Compose;Read" and "Read;Compose" both set both flags,
				// since each token ORs in its member.
				OBDELIXOlInspectorMode itemType = (OBDELIXOlInspectorMode) 0;
				
				string s = (string)value;
				string[] types = s.Split(';');
				if (types.Length > 0) 
				{
					for (int i = 0; i < types.Length; i++) 
					{
						// A token matching neither "READ" nor "COMPOSE", including "Unknown" and
						// empty tokens, adds nothing.
						if (Globals.CompareOBDELIXStrings(types[i].Trim(), "READ"))
							itemType |= OBDELIXOlInspectorMode.ach_Read;
						else
							if (Globals.CompareOBDELIXStrings(types[i].Trim(), "COMPOSE"))
							itemType |= OBDELIXOlInspectorMode.ach_Compose;
					}
				}
				// Returns the combined flags boxed as OBDELIXOlInspectorMode; text that matches
				// nothing gives 0.
				return itemType;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion//class OBDELIXOlInspectorModeConvertor

	/// <summary>
	/// Shows any collection value that uses this converter as the fixed text "(Folders)" instead of
	/// the base CollectionConverter's text, whatever the collection holds.
	/// </summary>
	public class OBDELIXOlFolderNamesCollectionConverter: CollectionConverter
	{
		public OBDELIXOlFolderNamesCollectionConverter()
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType)
		{
			// A null value is not an ICollection, so it takes the base path, as do all non-string
			// destinations.
			if(destinationType == typeof(string) && value is ICollection)
				return "(Folders)";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
    #endregion
}
