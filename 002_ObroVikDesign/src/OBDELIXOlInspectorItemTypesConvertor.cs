/*
 * Converts a set of eighteen Outlook inspector item-type flags to a ';'-separated name list and
 * parses such a list back. ConvertTo tests every flag on its own and joins the names in one fixed
 * order. ConvertFrom splits the text on ';' and passes each whole trimmed token to
 * Globals.CompareOBDELIXStrings, so unlike the host-application converter it does not search for
 * names inside the text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.MSO;

namespace ObroVik.Design
{
  /// <summary>
  /// Converts a set of Outlook inspector item types to and from a string.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXOlInspectorItemTypesConvertor : TypeConverter
	{
		/// <summary>
		/// Reports true for any destination type; only string is produced here, and other targets
		/// go to the base class.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		/// <summary>
		/// Convert.ToInt32 accepts the enum or an int; a null value becomes 0 and therefore
		/// "Unknown".
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The text comes from the value argument; the context is not needed.
				int inspectorItemType = Convert.ToInt32(value);
				// Each test needs every bit of the flag to be set, so a flag made of several bits
				// shows only when all of them are present.
				bool Recipient = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olRecipient) == (int)OBDELIXOlInspectorItemTypes.olRecipient;
				bool Appointment = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olAppointment) == (int)OBDELIXOlInspectorItemTypes.olAppointment;
				bool MeetingRequest = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMeetingRequest) == (int)OBDELIXOlInspectorItemTypes.olMeetingRequest;
				bool MeetingCancellation = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMeetingCancellation) == (int)OBDELIXOlInspectorItemTypes.olMeetingCancellation;
				bool MeetingResponseNegative = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) == (int)OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
				bool MeetingResponsePositive = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) == (int)OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
				bool MeetingResponseTentative = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) == (int)OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
				bool Contact = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olContact) == (int)OBDELIXOlInspectorItemTypes.olContact;
				bool Journal = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olJournal) == (int)OBDELIXOlInspectorItemTypes.olJournal;
				bool Mail = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olMail) == (int)OBDELIXOlInspectorItemTypes.olMail;
				bool Post = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olPost) == (int)OBDELIXOlInspectorItemTypes.olPost;
				bool Task = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olTask) == (int)OBDELIXOlInspectorItemTypes.olTask;
				bool TaskRequest = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olTaskRequest) == (int)OBDELIXOlInspectorItemTypes.olTaskRequest;
				bool TaskRequestUpdate = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) == (int)OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
				bool TaskRequestAccept = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestAccept) == (int)OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
				bool TaskRequestDecline = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olTaskRequestDecline) == (int)OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
				bool DistributionList = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olDistributionList) == (int)OBDELIXOlInspectorItemTypes.olDistributionList;
				bool Report = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.olReport) == (int)OBDELIXOlInspectorItemTypes.olReport;

				// Names go out in this fixed order whatever the input order was. For example, Mail
				// with Recipient gives "Recipient;Mail;", and Task with TaskRequest gives
				// "Task;TaskRequest;".
				string strInspectorItemType = 
					(Recipient ? "Recipient;" : "") +
					(Appointment ? "Appointment;" : "") +
					(MeetingRequest ? "MeetingRequest;" : "") + 
					(MeetingCancellation ? "MeetingCancellation;" : "") + 
					(MeetingResponseNegative ? "MeetingResponseNegative;" : "") +
					(MeetingResponsePositive ? "MeetingResponsePositive;" : "") +
					(MeetingResponseTentative ? "MeetingResponseTentative;" : "") +
					(Contact ? "Contact;" : "") +
					(Journal ? "Journal;" : "") +
					(Mail ? "Mail;" : "") +					
					(Post ? "Post;" : "") +
					(Task ? "Task;" : "") +
					(TaskRequest ? "TaskRequest;" : "") +
					(TaskRequestUpdate ? "TaskRequestUpdate;" : "") +
					(TaskRequestAccept ? "TaskRequestAccept;" : "") +
					(TaskRequestDecline ? "TaskRequestDecline;" : "") +
					(DistributionList ? "DistributionList;" : "") +
					(Report ? "Report;" : "");

				// The final ';' is cut, so "Recipient;Mail;" becomes "Recipient;Mail". With no
				// flag set the text is "Unknown", which is not among the names ConvertFrom checks.
				if (strInspectorItemType.Length > 0)
				{
					if (strInspectorItemType[strInspectorItemType.Length - 1] == ';')
						strInspectorItemType = strInspectorItemType.Remove(strInspectorItemType.Length - 1, 1);
				}
				else
					strInspectorItemType = "Unknown";
				
				// Only string targets reach this point, and the returned text never ends in ';'.
				return strInspectorItemType;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		
		/// <summary>
		/// Reports true for any source type, but only strings are parsed below; anything else is
		/// handed to the base class.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		/// <summary>
		/// Expects text such as "Mail; Task" and returns an OBDELIXOlInspectorItemTypes value.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Starts from 0, so text with no recognised token gives an empty set.
				OBDELIXOlInspectorItemTypes resValue = (OBDELIXOlInspectorItemTypes)0;
				string strValue = (string)value;
				// Splitting on ';' keeps empty pieces, for example from a trailing ';' or ";;",
				// and they are checked like any other token.
				string[] subStrings = strValue.Split(';');
				if (subStrings.Length > 0)
				{
					for (int i = 0; i < subStrings.Length; i++)
					{
						// Tokens are trimmed before each comparison, so " Mail " and "Mail" are
						// treated alike. Each token sets at most one flag, the first name in this
						// chain that it matches. A repeated name ORs the same flag again and
						// changes nothing.
						if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "RECIPIENT"))
							resValue |= OBDELIXOlInspectorItemTypes.olRecipient;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "APPOINTMENT"))
							resValue |= OBDELIXOlInspectorItemTypes.olAppointment;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGREQUEST"))
							resValue |= OBDELIXOlInspectorItemTypes.olMeetingRequest;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGCANCELLATION"))
							resValue |= OBDELIXOlInspectorItemTypes.olMeetingCancellation;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSENEGATIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSETENTATIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONTACT"))
							resValue |= OBDELIXOlInspectorItemTypes.olContact;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "JOURNAL"))
							resValue |= OBDELIXOlInspectorItemTypes.olJournal;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MAIL"))
							resValue |= OBDELIXOlInspectorItemTypes.olMail;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "POST"))
							resValue |= OBDELIXOlInspectorItemTypes.olPost;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASK"))
							resValue |= OBDELIXOlInspectorItemTypes.olTask;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUEST"))
							resValue |= OBDELIXOlInspectorItemTypes.olTaskRequest;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTUPDATE"))
							resValue |= OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTACCEPT"))
							resValue |= OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTDECLINE"))
							resValue |= OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "DISTRIBUTIONLIST"))
							resValue |= OBDELIXOlInspectorItemTypes.olDistributionList;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "REPORT"))
							resValue |= OBDELIXOlInspectorItemTypes.olReport;
					}
				}
				// Unrecognised tokens are skipped without error, so a misspelt name simply drops
				// out of the set.
				return resValue;
			}
			
			// Non-string input goes to the base TypeConverter.
			return base.ConvertFrom(context, culture, value);
		}
	}
}
