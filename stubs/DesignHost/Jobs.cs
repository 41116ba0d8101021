// Runs the design-time jobs that the arguments 11 to 14 choose on the example's documents and
// prints what each showed.
using System;
using System.IO;

namespace DesignHost
{
	public static partial class Jobs
	{
		public static bool Run(string job, TextWriter output)
		{
			output.WriteLine("== job " + job);
			try
			{
				switch (job)
				{
					case "11": PropertyEditing(output); break;
					case "12": CollectionEditors(output); break;
					case "13": Designers(output); break;
					case "14": OutlookPowerPointDesigners(output); break;
					default: output.WriteLine("no such job"); return false;
				}
			}
			catch (Exception e) { output.WriteLine("job " + job + " failed: " + e); return false; }
			return true;
		}
	}
}
