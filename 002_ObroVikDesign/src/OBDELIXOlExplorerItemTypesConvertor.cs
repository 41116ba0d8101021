/*
 * Converts a set of eight Outlook explorer item-type flags to a ';'-separated name list and back.
 * ConvertTo tests each flag and joins the names in a fixed order. ConvertFrom splits the text on
 * ';' and ORs in one flag for each recognised token.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Converts a set of Outlook explorer item types to and from a string.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXOlExplorerItemTypesConvertor : TypeConverter
	{
		/// <summary>
		/// Reports true for any destination type, though only string is built here; other targets
		/// go to the base class.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text comes from the value argument; the context is not needed.
				int explorerItemType = Convert.ToInt32(value);
				// A flag counts only when all of its bits are present, and Convert.ToInt32 on a
				// null value gives 0.
				bool Mail = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olMailItem) == (int)OBDELIXOlExplorerItemTypes.olMailItem;
				bool Appointment = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olAppointmentItem) == (int)OBDELIXOlExplorerItemTypes.olAppointmentItem;
				bool Contact = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olContactItem) == (int)OBDELIXOlExplorerItemTypes.olContactItem;
				bool Task = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olTaskItem) == (int)OBDELIXOlExplorerItemTypes.olTaskItem;
				bool Journal = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olJournalItem) == (int)OBDELIXOlExplorerItemTypes.olJournalItem;
				bool Note = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olNoteItem) == (int)OBDELIXOlExplorerItemTypes.olNoteItem;
				bool Post = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olPostItem) == (int)OBDELIXOlExplorerItemTypes.olPostItem;
				bool DistributionList = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.olDistributionListItem) == (int)OBDELIXOlExplorerItemTypes.olDistributionListItem;

				// The order is fixed: Mail, Appointment, Contact, Task, Journal, Note, Post,
				// DistributionList. For example, Contact plus Mail gives "Mail;Contact;".
				string strExplorerItemType = (Mail ? "Mail;" : "") + (Appointment ? "Appointment;" : "") + (Contact ? "Contact;" : "") + (Task ? "Task;" : "") + (Journal ? "Journal;" : "") + (Note ? "Note;" : "") + (Post ? "Post;" : "") + (DistributionList ? "DistributionList;" : "");

				// The trailing ';' is removed, giving "Mail;Contact". No flags set gives
				// "Unknown", which is not a name ConvertFrom checks.
				if (strExplorerItemType.Length > 0)
				{
					if (strExplorerItemType[strExplorerItemType.Length - 1] == ';')
						strExplorerItemType = strExplorerItemType.Remove(strExplorerItemType.Length - 1, 1);
				}
				else
					strExplorerItemType = "Unknown";

				return strExplorerItemType;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		/// <summary>
		/// Only strings are parsed; any other input goes to the base TypeConverter.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Starts at 0, so text with no recognised token converts to no item types.
				OBDELIXOlExplorerItemTypes resValue = (OBDELIXOlExplorerItemTypes)0;
				string strValue = (string)value;
				// Each piece is trimmed before comparison, so spaces around names do not stop them
				// from being read.
				string[] subStrings = strValue.Split(';');
				if (subStrings.Length > 0)
				{
					for (int i = 0; i < subStrings.Length; i++)
					{
						// Because of the else-if chain, a token sets at most one flag; repeating a
						// name changes nothing.
						if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MAIL"))
							resValue |= OBDELIXOlExplorerItemTypes.olMailItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "APPOINTMENT"))
							resValue |= OBDELIXOlExplorerItemTypes.olAppointmentItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONTACT"))
							resValue |= OBDELIXOlExplorerItemTypes.olContactItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASK"))
							resValue |= OBDELIXOlExplorerItemTypes.olTaskItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "JOURNAL"))
							resValue |= OBDELIXOlExplorerItemTypes.olJournalItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "NOTE"))
							resValue |= OBDELIXOlExplorerItemTypes.olNoteItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "POST"))
							resValue |= OBDELIXOlExplorerItemTypes.olPostItem;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "DISTRIBUTIONLIST"))
							resValue |= OBDELIXOlExplorerItemTypes.olDistributionListItem;
					}
				}
				// Returns the enum value, not an int.
				return resValue;
			}
			
			return base.ConvertFrom(context, culture, value);
		}
	}
}
