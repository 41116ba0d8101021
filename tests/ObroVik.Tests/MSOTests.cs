/*
 * Drives an add-in module through IDTExtensibility2 as its host would, and checks the events it
 * raises, the host it records and the registry key it writes under the current user's Excel
 * add-ins. Both tests use the same ProgId, so the key path is fixed. Each test deletes that tree
 * in finally, passing false so an absent key raises no error, and a failed assert leaves no key
 * behind for the next run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Win32;
using ObroVik.MSO;
using Xunit;

namespace ObroVik.Tests
{
	public class MSOTests
	{
		/// <summary>
		/// The module's key under Excel's AddIns is named by this ProgId, which is why both key
		/// constants end in exactly this string.
		/// </summary>
		[ProgId("ObroVik.Tests.LifeCycleAddin")]
		public class LifeCycleAddin : OBDELIXAddinModule { }

		[Fact]
		public void AddinConnectsStartsShutsDownAndDisconnectsRaisingItsEvents()
		{
			const string key = @"Software\Microsoft\Office\Excel\AddIns\ObroVik.Tests.LifeCycleAddin";
			LifeCycleAddin module = new LifeCycleAddin();
			List<string> log = new List<string>();
			module.AddinInitialize += delegate { log.Add("Initialize"); };
			module.AddinStartupComplete += delegate { log.Add("StartupComplete"); };
			module.AddinBeginShutdown += delegate { log.Add("BeginShutdown"); };
			module.AddinFinalize += delegate { log.Add("Finalize"); };
			// Any error the module reports is logged with its message and marked handled, so it
			// would show up in the log compared below.
			module.OnError += (s, e) => { log.Add("Error " + e.OBDELIXError.Message); e.Handled = true; };
			IDTExtensibility2 addin = module;
			Array custom = new object[0];
			try
			{
				// Loaded after the host's startup: OnConnection runs the startup itself.
				addin.OnConnection(new MSOComponentsTests.Excel { Version = "11.0" }, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
				// HostType is taken from the application object passed to OnConnection, here the
				// test's Excel object.
				Assert.Equal(OBDELIXOfficeHostApp.ohaExcel, module.HostType);
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
					Assert.Equal("FIRSTSTART", k.GetValue("OBDELIXStartMode"));
				// OnConnection already raised StartupComplete, so this call must not raise it a
				// second time for the log below to match.
				addin.OnStartupComplete(ref custom);
				addin.OnBeginShutdown(ref custom);
				addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
				Assert.Equal(new[] { "Initialize", "StartupComplete", "BeginShutdown", "Finalize" }, log);
				// Disconnection must release the host object as well as raise Finalize.
				Assert.Null(module.HostApplication);
			}
			finally { Registry.CurrentUser.DeleteSubKeyTree(key, false); }
		}

		[Fact]
		public void AnAddinWithoutAContainerUninstallsAndRemovesItsHostKey()
		{
			const string key = @"Software\Microsoft\Office\Excel\AddIns\ObroVik.Tests.LifeCycleAddin";
			OfficeHost.Session.InstallExcel(true);
			try
			{
				IDTExtensibility2 addin = new LifeCycleAddin();
				Array custom = new object[0];
				addin.OnConnection(new MSOComponentsTests.Excel(), ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
				addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
				// Connecting and disconnecting leave the host key in place; only the uninstall
				// below removes it.
				Assert.NotNull(Registry.CurrentUser.OpenSubKey(key));
				// A fresh module that is in no container, with SupportedApps set to Excel, is
				// enough to find and delete the key the first module wrote.
				new LifeCycleAddin { SupportedApps = OBDELIXOfficeHostApp.ohaExcel }.UninstallControls();
				Assert.Null(Registry.CurrentUser.OpenSubKey(key));
			}
			finally
			{
				OfficeHost.Session.InstallExcel(false);
				Registry.CurrentUser.DeleteSubKeyTree(key, false);
			}
		}
	}
}
