using System;
using System.Diagnostics;

namespace PelteLor
{
	/// <summary>
	/// Finds the main window of a process (Visual Studio's, for the designers).
	/// </summary>
	internal class MainWindowFinder
	{
		/// <summary>
		/// Throws when the process has no main window: the callers take that for a command-line or
		/// build-only host.
		/// </summary>
		public static IntPtr Find(int processId)
		{
			IntPtr handle = Process.GetProcessById(processId).MainWindowHandle;
			if (handle == IntPtr.Zero)
				throw new InvalidOperationException("The process " + processId + " has no main window.");
			return handle;
		}
	}
}
