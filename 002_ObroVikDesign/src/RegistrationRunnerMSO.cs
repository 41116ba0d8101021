/*
 * Runs OBDELIXPrimaryOutputMSO in a fresh AppDomain with a unique GUID-based name and calls it
 * through the proxy returned by CreateInstanceFromAndUnwrap. The domain is unloaded in finally, so
 * the user assembly the worker loaded goes with it. While a run is active, the current domain's
 * AssemblyResolve is answered with this design assembly, and the handler is removed in the same
 * finally. An exception returned by the worker is rethrown to the caller, and a failed domain or
 * proxy creation throws ApplicationException.
 */
using System;
using System.Security.Policy;
using System.IO;
using ObroVik.Design;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;
using ObroVik.MSO;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	internal class RegistrationRunnerMSO
	{
		public static void Execute(string assemblyfile, OBDELIXMode opMode, string kind, string configurationName, string projectFolder, int handle, string manifestAssemblyName)
		{
			Evidence evidence = null;
			AppDomain newDomain = null;
			string domainName = "OBDELIXReg: " + Guid.NewGuid().ToString();
			string file = Path.GetFullPath(assemblyfile);
			OBDELIXPrimaryOutputMSO worker = null;
			AppDomain thisDomain = null;
			System.Exception ex;
			try
			{
				thisDomain = AppDomain.CurrentDomain;
				thisDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
				newDomain = AppDomain.CreateDomain(domainName, evidence);
				if (newDomain == null)
					throw new ApplicationException ("Unable to create an instance of the AppDomain class." );
				worker = newDomain.CreateInstanceFromAndUnwrap(
					Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputMSO)).Location, typeof(OBDELIXPrimaryOutputMSO).FullName) as OBDELIXPrimaryOutputMSO;
				if (worker != null)
				{
					worker.SetHandle(handle);
					ex = worker.RegisterPrimaryOutput(file, (int)opMode, kind, configurationName, projectFolder, newDomain, manifestAssemblyName);
					if (ex != null)
						throw ex;
				}
				else
					throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutputMSO class.");
			}
			finally
			{
				if (thisDomain != null)
				{
					thisDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
				}
				if (newDomain != null)
					AppDomain.Unload(newDomain);
			}
		}

		/// <summary>
		/// Throws when Visual Studio's last solution build failed, so the assembly left from an
		/// earlier build is not registered.
		/// </summary>
		public static void CheckLastBuild(object dte)
		{
			object solution = dte.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, dte, null);
			object build = solution.GetType().InvokeMember("SolutionBuild", BindingFlags.GetProperty, null, solution, null);
			// LastBuildInfo is the number of projects that failed in the last solution build, so
			// any value other than zero throws.
			if (Convert.ToInt32(build.GetType().InvokeMember("LastBuildInfo", BindingFlags.GetProperty, null, build, null)) != 0)
				throw new System.ApplicationException("Error: The project build failed.");
		}

		public static void GetPublicToken(string assemblyfile, int handle, bool searchForXll, ref string publicToken, ref string xllClass)
		{
			Evidence evidence = null;
			AppDomain newDomain = null;
			string domainName = "OBDELIXPublicToken: " + Guid.NewGuid().ToString();
			string file = Path.GetFullPath(assemblyfile);
			OBDELIXPrimaryOutputMSO worker = null;
			AppDomain thisDomain = null;
			AppDomainSetup domainSetup;
			System.Exception ex;
			try
			{
				domainSetup = new AppDomainSetup();
				// Shadow copying is off and the application base is the assembly's own folder, so
				// the worker domain probes for its dependencies beside it.
				domainSetup.ShadowCopyFiles = "false";
				domainSetup.ApplicationBase = Path.GetDirectoryName(assemblyfile);
				thisDomain = AppDomain.CurrentDomain;
				thisDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
				newDomain = AppDomain.CreateDomain(domainName, evidence, domainSetup);
				if (newDomain == null)
					throw new ApplicationException ("Unable to create an instance of the AppDomain class." );
				worker = newDomain.CreateInstanceFromAndUnwrap(
					Assembly.GetAssembly(typeof(OBDELIXPrimaryOutputMSO)).Location, typeof(OBDELIXPrimaryOutputMSO).FullName) as OBDELIXPrimaryOutputMSO;
				if (worker != null)
				{
					worker.SetHandle(handle);
					// publicToken and xllClass are ref parameters, so values set by the worker are
					// copied back across the proxy.
					ex = worker.GetPublicToken(file, searchForXll, ref publicToken, ref xllClass);
					if (ex != null)
						throw ex;
				}
				else
					throw new ApplicationException("Unable to create proxy for the OBDELIXPrimaryOutput class.");
			}
			finally
			{
				if (thisDomain != null)
				{
					thisDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
				}
				if (newDomain != null)
					AppDomain.Unload(newDomain);
			}
		}

		public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
		{
			// Answers every failed resolution in the current domain with this assembly, whatever
			// name was asked for.
			return typeof(RegistrationRunnerMSO).Assembly;
		}
	}
}
