/*
 * Undoes COM registration and GAC installation of an assembly inside a throwaway application
 * domain. OBDELIXUninstaller creates the domain, instantiates UnregistrationHelper in it as a
 * remote object and calls one method, then unloads the domain so the loaded assembly goes with it.
 * WizardUnregister removes only the COM registration. AssemblyUnregister first uses the GAC
 * reference count to decide whether the type library, COM registration and exported .tlb folder
 * can go. It then removes this file's GAC reference and cleans up product keys under HKLM.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Policy;
using System.Runtime.InteropServices;

namespace PelteLor
{
	internal class UnregistrationHelper : MarshalByRefObject
	{
		/// <summary>
		/// PreserveSig=false turns a failing HRESULT into an exception, which the caller catches.
		/// </summary>
		[DllImport("oleaut32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, PreserveSig=false)]
        private static extern void UnRegisterTypeLib(ref Guid g, UInt16 wVerMajor, UInt16 wVerMinor, Int32 LCID, System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

		/// <summary>
		/// Default constructor
		/// </summary>
		public UnregistrationHelper()
		{
		}

		private void DoErrorQuestion(string message, string source)
		{
			if (System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show(message + " Click 'Yes' to continue.", source, 
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Error))
			{
				throw new Exception(message);
			}
		}

		/// <summary>
		/// Performs an unregistration of the assembly
		/// </summary>
		/// <param name="fileName">the path and name of the file</param>
		public void WizardUnregister(string fileName)
		{
			Assembly asm = Assembly.LoadFrom(fileName);
			System.Runtime.InteropServices.RegistrationServices registration = new System.Runtime.InteropServices.RegistrationServices();
			registration.UnregisterAssembly(asm);
		}

		/// <summary>
		/// Performs an unregistration and deletes any unnecessary class/interface
		/// files and registry keys
		/// </summary>
		/// <param name="fileName">the path and name of the file</param>
		public void AssemblyUnregister(string fileName, bool regAsm)
		{
			int refCount = 0;
            Assembly asm = Assembly.LoadFrom(fileName);

			// get reference count
			try
			{
				// Adds processorArchitecture to the display name so the lookup matches one build.
				// Any failure leaves refCount at 0.
				refCount = GACInstall.GetReferenceCount(asm.FullName + ", processorArchitecture=" + asm.GetName().ProcessorArchitecture.ToString());
			}
			catch{}

			// Registration is removed only when this file holds the last reference or none. A
			// refCount of 1 gives 0 and 0 gives -1, so both take this branch; 2 skips it for the
			// other holders.
			if ((refCount-1) <= 0)
			{
				if (regAsm)
				{
					Guid g = Marshal.GetTypeLibGuidForAssembly(asm);
					try
					{
                        UnRegisterTypeLib(ref g, (UInt16)asm.GetName().Version.Major, (UInt16)asm.GetName().Version.Minor, 0, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);
					}
					catch
					{}

					// delete exported tlb
					string dirPath;
					// Deletes the exported .tlb folder recursively, then each parent folder only
					// if it has no files or subfolders left. A missing folder throws, and the
					// catch ends this cleanup.
					try
					{
						dirPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
						dirPath = Path.Combine(dirPath, @"ObroVik\ObroVik .NET\" + asm.FullName);
						if (Directory.Exists(dirPath) == true)
						{
							Directory.Delete(dirPath, true);
						}
						
						dirPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles), @"ObroVik\ObroVik .NET");
						if (Directory.GetFiles(dirPath).Length == 0)
						{
							if (Directory.GetDirectories(dirPath).Length == 0)
							{
								Directory.Delete(dirPath);
							}
						}
						
						dirPath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles), @"ObroVik");
						if (Directory.GetFiles(dirPath).Length == 0)
						{
							if (Directory.GetDirectories(dirPath).Length == 0)
							{
								Directory.Delete(dirPath);
							}
						}
					}
					catch{}

                    System.Runtime.InteropServices.RegistrationServices registration = new System.Runtime.InteropServices.RegistrationServices();
					registration.UnregisterAssembly(asm);
				}
			}

			// Removes the GAC reference identified by fileName whenever any reference exists, even
			// when others keep the assembly installed. fileName must match the productPath given
			// at install.
			if (refCount > 0)
			{
                GACInstall.RemoveAssemblyFromCache(asm.FullName + ", processorArchitecture=" + asm.GetName().ProcessorArchitecture.ToString(), fileName);
			}

			//delete registry
			try
			{
				// Reopens the product key read-only after the deletion to see whether any subkeys
				// remain. Only if none do is the parent entry removed, with false so a missing key
				// does not throw.
				bool emptyip = false;
				using (OBDELIXRegistry RK = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\", true))
				{
					if (RK.CurrentKey != null) RK.CurrentKey.DeleteSubKey(asm.FullName);
				}
				
				// delete product if empty
				using (OBDELIXRegistry RK = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for .NET\", false))
				{
					if (RK.CurrentKey != null) 
						if (RK.CurrentKey.GetSubKeyNames().Length == 0) emptyip = true;
				}
				
				if (emptyip)
				{
					using (OBDELIXRegistry RK = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\", true))
					{
						if (RK.CurrentKey != null) RK.CurrentKey.DeleteSubKey(@"ObroVik .NET", false);
					}
				}

			}
			catch{}
		} //AssemblyUnregister()
	}

	/// <summary>
	/// Creates an AppDomain to perform the unregistration on the file
	/// in the specified path
	/// </summary>
	internal class OBDELIXUninstaller
	{
		/// <summary>
		/// calls WizardUnregister() on the specified path
		/// </summary>
		public static void WizardUninstall( string assemblyfile )
		{
			Evidence evidence = null;
			UnregistrationHelper helper = null;
			AppDomain helperDomain = null;
			AppDomain parentDomain = null;
			// A new GUID in the friendly name keeps each helper domain's name distinct.
			string friendlyName = "OBDELIXUninstaller: " + Guid.NewGuid().ToString();
			string str = Path.GetFullPath(assemblyfile);
			if (File.Exists(assemblyfile))
			{
				try
				{
					parentDomain = AppDomain.CurrentDomain;
					// While the helper is created and called, every failed assembly resolve in the
					// calling domain is answered with this assembly, so the helper type can be
					// found when its proxy is unwrapped.
					parentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

					// Passing null evidence gives the new domain the calling domain's evidence.
					helperDomain = AppDomain.CreateDomain(friendlyName,  evidence);
					if (helperDomain == null)
						throw new ApplicationException("Unable to create a new AppDomain.");
					helper = helperDomain.CreateInstanceFromAndUnwrap(Assembly.GetAssembly(typeof(UnregistrationHelper)).Location, typeof(UnregistrationHelper).FullName) as UnregistrationHelper;
					helper.WizardUnregister(assemblyfile);
				}
				finally
				{
					// Runs even when unregistration throws: the handler is removed and the domain
					// unloaded, and the exception still reaches the caller.
					if (parentDomain != null)
						parentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
					if (helperDomain != null)
						AppDomain.Unload(helperDomain);
				}
			} //if (File.Exists(assemblyfile))
		}

		/// <summary>
		/// calls AssemblyUnregister() on the specified path
		/// </summary>
		public static void AssemblyUninstall( string assemblyfile, bool regAsm )
		{
			Evidence evidence = null;
			UnregistrationHelper helper = null;
			AppDomain helperDomain = null;
			AppDomain parentDomain = null;
			string friendlyName = "OBDELIXUninstaller: " + Guid.NewGuid().ToString();
			string str = Path.GetFullPath(assemblyfile);
			// A missing file does nothing and raises nothing.
			if (File.Exists(assemblyfile))
			{
				try
				{
					parentDomain = AppDomain.CurrentDomain;
					parentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

					helperDomain = AppDomain.CreateDomain(friendlyName,  evidence);
					if (helperDomain == null)
						throw new ApplicationException("Unable to create a new AppDomain.");
					helper = helperDomain.CreateInstanceFromAndUnwrap(Assembly.GetAssembly(typeof(UnregistrationHelper)).Location, typeof(UnregistrationHelper).FullName) as UnregistrationHelper;
					helper.AssemblyUnregister(assemblyfile, regAsm);
				}
				finally
				{
					if (parentDomain != null)
						parentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
					if (helperDomain != null)
						AppDomain.Unload(helperDomain);
				}
			} //if (File.Exists(assemblyfile))
		}

		/// <summary>
		/// Returns the helper's assembly for every request, whatever name was asked for.
		/// </summary>
		public static Assembly AssemblyResolveEventHandler(object sender, System.ResolveEventArgs args)
		{
			return typeof(UnregistrationHelper).Assembly;
		}		
	} //OBDELIXUninstaller
} //namespace PelteLor
