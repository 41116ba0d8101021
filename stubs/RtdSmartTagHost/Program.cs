// Stands in for Excel and Word loading the example RTD server and smart tag, and for the setup
// that runs their installers: "rtd", "smarttag" or "setup" runs one of them, no argument all.
using System;
using System.Collections;
using System.Configuration.Install;

namespace RtdSmartTagHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string what = args.Length > 0 ? args[0] : "all";
			if (what == "all" || what == "rtd") ExcelRtdHost.Run(Console.Out);
			if (what == "all" || what == "smarttag") WordSmartTagHost.Run(Console.Out);
			if (what == "all" || what == "setup")
			{
				// The setup passes the add-in's path; the library is expected beside it.
				foreach (Installer installer in new Installer[] { new ObroVik.RTD.ADXRTDInstaller(), new ObroVik.SmartTag.OBDELIXSmartTagInstaller() })
				{
					installer.Context = new InstallContext(null, new[] { "Addin=" + typeof(Program).Assembly.Location });
					try { installer.Install(new Hashtable()); Console.WriteLine("Setup: {0}.Install done", installer.GetType().Name); }
					catch (Exception e) { Console.WriteLine("Setup: {0}.Install -> {1}: {2}", installer.GetType().Name, e.GetType().Name, e.Message); }
				}
			}
			return 0;
		}
	}
}
