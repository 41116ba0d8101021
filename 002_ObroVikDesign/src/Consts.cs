namespace ObroVik.Design
{
	/// <summary>Constants of the design-time registration.</summary>
	internal class Consts
	{
		/// <summary>Host keys under Software\Microsoft[\Office], in the order of OBDELIXOfficeHostApp's fields.</summary>
		public static readonly string[] obdelixOfficeAppKeys = new string[] { "(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "MS Project", "FrontPage", "MapPoint", "Visio", "Publisher", "InfoPath" };
	}
}
