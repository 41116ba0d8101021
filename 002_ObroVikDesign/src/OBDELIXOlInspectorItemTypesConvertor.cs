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
		public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The value argument is ignored. The text comes from the property's current value
				// on context.Instance, so a usable context and PropertyDescriptor are required.
				int inspectorItemType = (int)context.PropertyDescriptor.GetValue(context.Instance);
				// An item type counts only when all of its bits are set in inspectorItemType.
				bool Recipient = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemRecipient) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemRecipient;
				bool Appointment = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemAppointment) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemAppointment;
				bool MeetingRequest = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingRequest) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingRequest;
				bool MeetingCancellation = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingCancellation) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingCancellation;
				bool MeetingResponseNegative = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseNegative) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseNegative;
				bool MeetingResponsePositive = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponsePositive) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponsePositive;
				bool MeetingResponseTentative = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseTentative) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseTentative;
				bool Contact = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemContact) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemContact;
				bool Journal = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemJournal) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemJournal;
				bool Mail = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMail) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemMail;
				bool Post = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemPost) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemPost;
				bool Task = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTask) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTask;
				bool TaskRequest = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequest) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequest;
				bool TaskRequestUpdate = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestUpdate) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestUpdate;
				bool TaskRequestAccept = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestAccept) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestAccept;
				bool TaskRequestDecline = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestDecline) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestDecline;
				bool DistributionList = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemDistributionList) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemDistributionList;
				bool Report = (inspectorItemType & (int)OBDELIXOlInspectorItemTypes.dispInspectorItemReport) == (int)OBDELIXOlInspectorItemTypes.dispInspectorItemReport;

				// Names follow this fixed order regardless of bit values. For example, Task plus
				// Mail gives "Mail;Task" once the trailing ';' is removed. The order matters only
				// for display, because ConvertFrom reads the tokens in any order.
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

				// An empty set shows as "Unknown". That word matches no token, so converting it
				// back gives 0.
				if (strInspectorItemType.Length > 0)
				{
					if (strInspectorItemType[strInspectorItemType.Length - 1] == ';')
						strInspectorItemType = strInspectorItemType.Remove(strInspectorItemType.Length - 1, 1);
				}
				else
					strInspectorItemType = "Unknown";
				
				return strInspectorItemType;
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
				OBDELIXOlInspectorItemTypes resValue = (OBDELIXOlInspectorItemTypes)0;
				string strValue = (string)value;
				// Each ';'-separated token is trimmed and compared whole. Tokens that match no
				// name, including empty ones, are ignored.
				string[] subStrings = strValue.Split(';');
				if (subStrings.Length > 0)
				{
					// Whole-token matching keeps names that share a prefix apart.
					// "TaskRequestAccept" sets only its own flag, and "Task" or "TaskRequest" are
					// not also set. Substring matching would turn on all three.
					for (int i = 0; i < subStrings.Length; i++)
					{
						if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "RECIPIENT"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemRecipient;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "APPOINTMENT"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemAppointment;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGREQUEST"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingRequest;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGCANCELLATION"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingCancellation;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSENEGATIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseNegative;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSEPOSITIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponsePositive;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MEETINGRESPONSETENTATIVE"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMeetingResponseTentative;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "CONTACT"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemContact;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "JOURNAL"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemJournal;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "MAIL"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemMail;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "POST"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemPost;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASK"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemTask;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUEST"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequest;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTUPDATE"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestUpdate;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTACCEPT"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestAccept;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "TASKREQUESTDECLINE"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemTaskRequestDecline;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "DISTRIBUTIONLIST"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemDistributionList;
						else if (Globals.CompareOBDELIXStrings(subStrings[i].Trim(), "REPORT"))
							resValue |= OBDELIXOlInspectorItemTypes.dispInspectorItemReport;
					}
				}
				return resValue;
			}
			
			return base.ConvertFrom(context, culture, value);
		}
	}
}
