/*
 * Helper methods for the wizard check the local-machine registry for project-type entries under a
 * given Visual Studio version, create a strong-name key file for a new project, and write lines of
 * text to a file. The two registry checks swallow every exception and return false, while the file
 * helpers pass failures to NativeMethods.DoError instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Xml.Serialization;
using EnvDTE;

namespace ObroVik.Wizard
{
	/// <summary>
	///   Visual Studio wizard to create an add-in project.
	/// </summary>
	public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
		/// <summary>
		/// Returns true only when the project key exists and its Package value matches the expected
		/// GUID string according to CompareOBDELIXStrings; a missing key or value, or any
		/// exception, gives false.
		/// </summary>
		private bool IsChromeInstalled(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry reg = OBDELIXRegistry.LocalMachine.OpenKey(
					@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{656346D9-4656-40DA-A068-22D5425D4639}", false))
				{
					if (reg.CurrentKey != null)
					{
						string pkg = (string)reg.CurrentKey.GetValue("Package", string.Empty);
						if (NativeMethods.CompareOBDELIXStrings(pkg, "{5133A728-E83E-4C0D-BCB9-AB02B9C172C0}"))
						{
							return true;
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Unlike IsChromeInstalled, any non-empty Package value counts, without checking what it
		/// contains.
		/// </summary>
		private bool IsDeploymentAvailable(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry reg = OBDELIXRegistry.LocalMachine.OpenKey(
					@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{54435603-DBB4-11D2-8724-00A0C9A8B90C}", false))
				{
					if (reg.CurrentKey != null)
					{
						string pkg = (string)reg.CurrentKey.GetValue("Package", string.Empty);
						if (!string.IsNullOrEmpty(pkg))
							return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		private void CreateSNKFile(object project, string snPath, string projectLocation, string projectName)
		{
			try
			{
				if (project != null)
				{
					try
					{
						// Late-bound call to the project's GenerateKeyPairFiles to write
						// projectName.snk into projectLocation; success skips the external tool,
						// and any failure falls through to it.
						project.GetType().InvokeMember("GenerateKeyPairFiles", BindingFlags.InvokeMethod, null, project,
							new object[] { Path.Combine(projectLocation, projectName + ".snk"), false });

						return;
					}
					catch
					{
					}
				}

				// Runs the tool at snPath with -k and the quoted key path, and blocks until it
				// exits.
				System.Diagnostics.Process proc = new System.Diagnostics.Process();
				proc.StartInfo.FileName = snPath;
				proc.StartInfo.Arguments = "-k \"" + Path.Combine(projectLocation, projectName + ".snk") + "\"";

				proc.StartInfo.UseShellExecute = true;
				proc.StartInfo.RedirectStandardOutput = false;
				proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				proc.Start();
				proc.WaitForExit();
				proc.Close();
				proc.Dispose();
			}
			catch (Exception ex)
			{
				NativeMethods.DoError(this, ex);
			}
		}

		private void WriteStrings(string fileName, string[] strings)
		{
			FileStream stream = null;
			StreamWriter writer = null;

			try
			{
				// FileMode.Create overwrites an existing file.
				stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				writer = new StreamWriter(stream);
				for (int i = 0; i < strings.Length; i++)
					writer.WriteLine(strings[i]);
				writer.Close();
				stream.Close();
			}
			catch (Exception ex)
			{
				// Closes whatever was opened so the file handle is released when writing fails
				// partway.
				if (writer != null)
					writer.Close();
				if (stream != null)
					stream.Close();
				NativeMethods.DoError(this, ex);
			}
		}
	}
}
