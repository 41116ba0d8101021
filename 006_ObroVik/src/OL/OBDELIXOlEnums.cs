using System;

namespace ObroVik.OL
{
	/// <summary>
	/// The kinds of folder items an explorer form is shown for; the names and values are those of
	/// the runtime's (ObroVik.MSO) enum of the same name.
	/// </summary>
	[Flags]
	public enum OBDELIXOlExplorerItemTypes
	{
		olUnknownItem = 0,
		olMailItem = 1,
		olAppointmentItem = 2,
		olContactItem = 4,
		olTaskItem = 8,
		olJournalItem = 16,
		olNoteItem = 32,
		olPostItem = 64,
		olDistributionListItem = 128
	}

	/// <summary>
	/// The kinds of items an inspector form is shown for; names and values as in ObroVik.MSO.
	/// </summary>
	[Flags]
	public enum OBDELIXOlInspectorItemTypes
	{
		olUnknown = 0,
		olRecipient = 1,
		olAppointment = 2,
		olMeetingRequest = 4,
		olMeetingCancellation = 8,
		olMeetingResponseNegative = 16,
		olMeetingResponsePositive = 32,
		olMeetingResponseTentative = 64,
		olContact = 128,
		olJournal = 256,
		olMail = 512,
		olPost = 1024,
		olTask = 2048,
		olTaskRequest = 4096,
		olTaskRequestUpdate = 8192,
		olTaskRequestAccept = 16384,
		olTaskRequestDecline = 32768,
		olDistributionList = 65536,
		olReport = 131072
	}

	/// <summary>
	/// Whether an inspector form is shown when an item is read, composed, or both.
	/// </summary>
	[Flags]
	public enum OBDELIXOlInspectorMode
	{
		ach_Read = 1,
		ach_Compose = 2
	}

	/// <summary>
	/// The explorer regions a form may be docked to, one bit each from 1 to 4096.
	/// </summary>
	[Flags]
	public enum OBDELIXOlExplorerAllowedDropRegions
	{
		OBDELIXOlAllowDropInTopSubpane = 1,
		OBDELIXOlAllowDropInBottomSubpane = 2,
		OBDELIXOlAllowDropInRightSubpane = 4,
		OBDELIXOlAllowDropInLeftSubpane = 8,
		OBDELIXOlAllowDropInBottomOutlookBar = 16,
		OBDELIXOlAllowDropInBottomNavigationPane = 32,
		OBDELIXOlAllowDropInBottomTodoBar = 64,
		OBDELIXOlAllowDropInTopReadingPane = 128,
		OBDELIXOlAllowDropInBottomReadingPane = 256,
		OBDELIXOlAllowDropInLeftReadingPane = 512,
		OBDELIXOlAllowDropInRightReadingPane = 1024,
		OBDELIXOlAllowDropInReadingPane = 2048,
		OBDELIXOlAllowDropInFolderView = 4096
	}

	/// <summary>
	/// The inspector regions a form may be docked to.
	/// </summary>
	[Flags]
	public enum OBDELIXOlInspectorAllowedDropRegions
	{
		ach_AllowDropInTopSubpane = 1,
		ach_AllowDropInBottomSubpane = 2,
		ach_AllowDropInRightSubpane = 4,
		ach_AllowDropInLeftSubpane = 8,
		ach_AllowDropInInspectorRegion = 16
	}
}
