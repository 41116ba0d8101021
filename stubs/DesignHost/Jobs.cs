// Runs the design-time jobs (11 to 14) on the example's documents and prints what each showed.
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
					case "11": Job11(output); break;
					case "12": Job12(output); break;
					case "13": Job13(output); break;
					case "14": Job14(output); break;
					default: output.WriteLine("no such job"); return false;
				}
			}
			catch (Exception e) { output.WriteLine("job " + job + " failed: " + e); return false; }
			return true;
		}
	}
}
