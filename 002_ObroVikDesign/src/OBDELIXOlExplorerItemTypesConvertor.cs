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
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The value argument is ignored. The text comes from the property's current value
				// on context.Instance, which must unbox as an int.
				int explorerItemType = (int)context.PropertyDescriptor.GetValue(context.Instance);
				// An item type counts only when all of its bits are set.
				bool Mail = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemMail) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemMail;
				bool Appointment = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemAppointment) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemAppointment;
				bool Contact = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemContact) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemContact;
				bool Task = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemTask) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemTask;
				bool Journal = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemJournal) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemJournal;
				bool Note = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemNote) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemNote;
				bool Post = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemPost) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemPost;
				bool DistributionList = (explorerItemType & (int)OBDELIXOlExplorerItemTypes.dispExplorerItemDistributionList) == (int)OBDELIXOlExplorerItemTypes.dispExplorerItemDistributionList;

				// Names follow this fixed order regardless of bit values. For example, Contact
				// plus Mail gives "Mail;Contact" once the trailing ';' is removed.
				string strExplorerItemType = (Mail ? "Mail;" : "") + (Appointment ? "Appointment;" : "") + (Contact ? "Contact;" : "") + (Task ? "Task;" : "") + (Journal ? "Journal;" : "") + (Note ? "Note;" : "") + (Post ? "Post;" : "") + (DistributionList ? "DistributionList;" : "");

				// An empty set shows as "Unknown". That word matches no token, so converting it
				// back gives 0.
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
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				OBDELIXOlExplorerItemTypes resValue = (OBDELIXOlExplorerItemTypes)0;
				string strValue = (string)value;
				// Tokens are split on ';', trimmed and compared whole. Unlike host parsing,
				// "Mailbox" does not select Mail, and unrecognised tokens are skipped.
				string[] subStrings = strValue.Split(';');
				if (subStrings.Length > 0)
				{
					// Repeating a name sets the same bit again and has no further effect.
					for (int i = 0; i < subStrings.Length; i++)
					{
						if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MAIL"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemMail;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "APPOINTMENT"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemAppointment;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONTACT"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemContact;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASK"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemTask;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "JOURNAL"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemJournal;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "NOTE"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemNote;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "POST"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemPost;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "DISTRIBUTIONLIST"))
							resValue |= OBDELIXOlExplorerItemTypes.dispExplorerItemDistributionList;
					}
				}
				return resValue;
			}
			
			return base.ConvertFrom(context, culture, value);
		}
	}
}
