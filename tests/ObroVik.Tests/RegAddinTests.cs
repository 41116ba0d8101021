/*
 * Builds a small add-in assembly from source against the runtime assemblies in the test directory,
 * writes manifests beside it and seeds the registry. It then runs the registration tool to check
 * what it writes and removes. xUnit creates a new instance for each test, so the constructor and
 * Dispose bracket every test. Each test gets its own temporary folder, and the Office 12.0, Smart
 * Tag and Excel.Application keys are deleted afterwards. The tests judge the outcome only through
 * Run, Exists and Option: the tool's exit code, whether a key exists, and an Excel option value.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ObroVik.Tests
{
	/// <summary>
	/// The registration tool (007) started through its own Main, as the wizard's setup runs
	/// adxregaddin.exe, on an add-in built on the runtime: smart-tag recognizer and action, XLL
	/// module, add-in module and Tools-for-Office add-in. The last two look their hosts up with
	/// Type.GetTypeFromProgID, which Mono lacks: their error gives exit code 3. Each run has an
	/// application domain of its own, as a process of its own would.
	/// </summary>
	public class RegAddinTests : IDisposable
	{
		/// <summary>
		/// These GUIDs match the Guid attributes of Recognizer and Action in Source, so these are
		/// the keys registering those two classes must write.
		/// </summary>
		const string Recognizer = @"Software\Microsoft\Office\Common\Smart Tag\Recognizers\{5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F11}";
		const string Action = @"Software\Microsoft\Office\Common\Smart Tag\Actions\{5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F12}";
		/// <summary>
		/// Excel 12 options of the current user, matching the version the constructor gives
		/// Excel.Application's CurVer.
		/// </summary>
		const string Options = @"Software\Microsoft\Office\12.0\Excel\Options";
		/// <summary>
		/// SupportedApps is Excel for the add-in module and Word for the Tools-for-Office add-in.
		/// </summary>
		const string Source = @"using System.Runtime.InteropServices;
namespace RegAddinTest {
	public class SmartTagModule : ObroVik.SmartTag.OBDELIXSmartTagModule { }
	[Guid(""5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F11"")] public class Recognizer : ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl { public Recognizer() : base(typeof(SmartTagModule)) { } }
	[Guid(""5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F12"")] public class Action : ObroVik.SmartTag.OBDELIXSmartTagActionImpl { public Action() : base(typeof(SmartTagModule)) { } }
	[Guid(""5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F13""), ProgId(""RegAddinTest.AddinModule"")]
	public class AddinModule : ObroVik.MSO.OBDELIXAddinModule { public AddinModule() { SupportedApps = ObroVik.MSO.OBDELIXOfficeHostApp.ohaExcel; } }
	[Guid(""5F4C4A8E-7B1D-4E8A-9C21-0A6B3E2D9F14""), ProgId(""RegAddinTest.VstoAddin"")]
	public class VstoAddin : ObroVik.MSO.OfficeTools.OBDELIXAddin { public VstoAddin() { SupportedApps = ObroVik.MSO.OBDELIXOfficeHostApp.ohaWord; } }
	public class XLLModule : ObroVik.MSO.ADXXLLModule { }
}";
		/// <summary>
		/// The directory of the test run, from which the runtime assemblies and the tool are taken.
		/// </summary>
		static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// A new GUID for each instance keeps the folders of different tests and leftover runs
		/// apart.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "RegAddinTests-" + Guid.NewGuid().ToString("N"));

		// The add-in and the two manifests the wizard writes for it (OBDELIXWizard.LoaderManifest.cs), and
		// Excel 12 of the current user with an OPEN option of another add-in.
		public RegAddinTests()
		{
			Directory.CreateDirectory(folder);
			string[] refs = { "ObroVik.MSO.dll", "ObroVik.MSO.OfficeTools.dll", "ObroVik.SmartTag.dll", "office.dll", "Microsoft.VisualStudio.Interop.dll" };
			// Only System.dll and the listed runtime assemblies are referenced; a compile error
			// stops the constructor with its first message.
			CompilerParameters options = new CompilerParameters(new string[] { "System.dll" }, Path.Combine(folder, "RegAddinTest.dll"));
			foreach (string r in refs) options.ReferencedAssemblies.Add(Path.Combine(bin, r));
			CompilerResults result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, Source);
			if (result.Errors.HasErrors) throw new InvalidOperationException(result.Errors[0].ToString());
			File.WriteAllText(Path.Combine(folder, "adxloader.dll.manifest"), "<configuration><assemblyIdentity name=\"RegAddinTest\" /><loaderSettings privileges=\"user\" /></configuration>");
			File.WriteAllText(Path.Combine(folder, "vstoloader.manifest"), "<assembly xmlns=\"urn:schemas-microsoft-com:asm.v1\" xmlns:asmv2=\"urn:schemas-microsoft-com:asm.v2\" manifestVersion=\"1.0\">" +
				"<assemblyIdentity name=\"RegAddinTest.dll\" version=\"1.0.0.0\" /><asmv2:dependency asmv2:name=\"dependency0\"><asmv2:dependentAssembly>" +
				"<assemblyIdentity name=\"RegAddinTest\" version=\"1.0.0.0\" /><asmv2:installFrom codebase=\"RegAddinTest.dll\" /></asmv2:dependentAssembly></asmv2:dependency></assembly>");
			// bad.manifest is cut off in the middle of an element so that it cannot be parsed.
			File.WriteAllText(Path.Combine(folder, "bad.manifest"), "<configuration><assemblyIdentity");
			// CurVer and the other add-in's OPEN option set up the state the XLL checks compare
			// against: install must add OPEN1 and keep OPEN.
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"Excel.Application\CurVer")) key.SetValue("", "Excel.Application.12");
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Options)) key.SetValue("OPEN", "/R \"other.xll\"");
		}

		public void Dispose()
		{
			// Passing false lets Dispose ignore keys that a test never created.
			Registry.ClassesRoot.DeleteSubKeyTree("Excel.Application", false);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\12.0", false);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\Common\Smart Tag", false);
			Directory.Delete(folder, true);
		}

		int Run(string job, string manifest)
		{
			// With no job, only /displayerrors=1 is passed. Otherwise the job switch carries the
			// manifest's full path in quotes, for example
			// /install="<folder>\adxloader.dll.manifest".
			string[] args = job == null ? new string[] { "/displayerrors=1" } : new string[] { "/" + job + "=\"" + Path.Combine(folder, manifest) + "\"", "/displayerrors=1" };
			// ApplicationBase is the test directory, so the tool resolves the runtime assemblies
			// there. The domain is unloaded in finally, even when the tool throws.
			AppDomain domain = AppDomain.CreateDomain("adxregaddin", null, new AppDomainSetup { ApplicationBase = bin });
			try { return domain.ExecuteAssembly(Path.Combine(bin, "adxregaddin.exe"), args); }
			finally { AppDomain.Unload(domain); }
		}

		static bool Exists(string key)
		{
			// A null key from OpenSubKey means the key is absent; the using disposes a key that
			// was opened.
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key)) return k != null;
		}

		static object Option(string name)
		{
			// This throws if the Options key itself is gone; the constructor creates it and only
			// Dispose removes it.
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Options)) return k.GetValue(name);
		}

		[Fact]
		public void InstallWritesTheSmartTagKeysAndTheXllOptionPastAFailingModule()
		{
			// The tool exits with 3 because of the failing modules, yet the smart-tag keys and the
			// XLL option are still written.
			Assert.Equal(3, Run("install", "adxloader.dll.manifest"));
			Assert.True(Exists(Recognizer));
			Assert.True(Exists(Action));
			// OPEN already belongs to the other add-in, so the new entry goes under OPEN1 and
			// names adxloader.RegAddinTest.dll in the add-in's folder.
			Assert.Equal("/R \"" + Path.Combine(folder, "adxloader.RegAddinTest.dll") + "\"", Option("OPEN1"));
		}

		[Fact]
		public void UninstallRemovesWhatInstallWrote()
		{
			Run("install", "adxloader.dll.manifest");
			// Uninstall also ends with 3 for the same modules, and it must leave the other
			// add-in's OPEN as it was.
			Assert.Equal(3, Run("uninstall", "adxloader.dll.manifest"));
			Assert.False(Exists(Recognizer));
			Assert.False(Exists(Action));
			Assert.Null(Option("OPEN1"));
			Assert.Equal("/R \"other.xll\"", Option("OPEN"));
		}

		[Fact]
		public void TheVstoManifestTakesOnlyTheToolsForOfficeAddin()
		{
			// This manifest leads to neither smart-tag keys nor an XLL option, and the failing
			// Tools-for-Office add-in still gives 3.
			Assert.Equal(3, Run("install", "vstoloader.manifest"));
			Assert.False(Exists(Recognizer));
			Assert.Null(Option("OPEN1"));
		}

		[Fact]
		public void ABadCommandLineOrManifestRegistersNothing()
		{
			// Exit code 1 is for a command line with no job, and 2 for a manifest that is missing
			// or cannot be parsed.
			Assert.Equal(1, Run(null, null));
			Assert.Equal(2, Run("install", "missing.manifest"));
			Assert.Equal(2, Run("install", "bad.manifest"));
			Assert.False(Exists(Recognizer));
			Assert.Null(Option("OPEN1"));
		}
	}
}
