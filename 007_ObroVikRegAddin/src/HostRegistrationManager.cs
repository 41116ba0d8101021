/*
 * A command-line tool that reads an add-in loader manifest, loads the assembly that manifest
 * points to, and writes or removes the registry entries Office hosts read to find COM add-ins,
 * smart tags and XLL add-ins. Main parses the switches into CommandLineArguments and hands them to
 * Run, which resolves the assembly path and calls RegisterPrimaryOutput; that method picks public
 * classes by the full name of their direct base type and dispatches each one to a
 * Perform*Registration method. Host applications are single-bit enum values, and IndexOfApp turns
 * each into an index for the parallel key and ProgID arrays, so the enum and arrays must stay in
 * step. Failures come back as a returned exception or are swallowed locally, and Run turns them
 * into exit codes 1 to 3.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using System.Xml;
using PelteLor;

namespace ObroVik.RegAddin {
	internal class HostRegistrationManager {
		#region OBDELIXOfficeHostApp enumeration
		/// <summary>
		/// Each host is one bit, so an add-in's SupportedApps value can combine them, and the
		/// registration loops visit exactly these bits by doubling from 1 to 1024. Declaration
		/// order also matters, because IndexOfApp counts fields in that order.
		/// </summary>
		[Flags]
		private enum OBDELIXOfficeHostApp : int // the host application type
		{
			// as flags
			ohaUnknown        = 0,
			ohaExcel          = 1,
			ohaWord           = 2,
			ohaOutlook        = 4,
			ohaPowerPoint     = 8,
			ohaAccess         = 16,
			ohaProject        = 32,
			ohaFrontPage      = 64,
			ohaMapPoint       = 128,
			ohaVisio          = 256,
			ohaPublisher	  = 512,
            ohaInfoPath       = 1024
		}
		#endregion

		#region Registry key constants
		/// <summary>
		/// {0} is the host's entry in obdelixOfficeAppKeys and {1} the add-in ProgID. For example,
		/// Excel and "My.Addin" give Software\Microsoft\Office\Excel\AddIns\My.Addin. With an empty
		/// ProgID the path ends at AddIns\, which the cleanup code opens as the parent to delete
		/// from.
		/// </summary>
		private const string obdelixAddInRegKey = @"Software\Microsoft\Office\{0}\AddIns\{1}";
		/// <summary>
		/// MapPoint and Visio keep their add-in keys outside the Office branch, e.g.
		/// Software\Microsoft\Visio\AddIns\My.Addin.
		/// </summary>
		private const string obdelixMapPointAndVisioRegKey = @"Software\Microsoft\{0}\AddIns\{1}";
		/// <summary>
		/// {0} is the major version from GetExcelVersion, so 11 gives Office\11.0\Excel\Options,
		/// where Excel's OPEN, OPEN1, ... values list add-ins loaded at startup.
		/// </summary>
		private const string obdelixExcelAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Options";
		/// <summary>
		/// In this key the value names are the paths of add-ins Excel lists but does not open at
		/// startup; their data is left empty.
		/// </summary>
		private const string obdelixExcelAddInManagerRegKey = @"Software\Microsoft\Office\{0}.0\Excel\Add-in Manager";
		private const string obdelixWordAutomationAddInRegKey = @"Software\Microsoft\Office\{0}.0\Word\Options";
		#endregion

		// the main window
		private MainWindow mainWindow;
		
		// the current culture
		private CultureInfo wizardLocalization = CultureInfo.InvariantCulture;
		
		private readonly string[] obdelixStartModeNames = new string[3] { "FIRSTSTART", "NORMAL", "UNINSTALL" };
		
		private readonly string[] obdelixOfficeAppNames = new string[12]{"(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", 
		                                                             "Microsoft Project", "FrontPage", "Microsoft MapPoint", "Visio",
		                                                             "Microsoft Publisher", "Microsoft Office InfoPath"};
		                                                             
		/// <summary>
		/// Registry path segments indexed by IndexOfApp; index 6 is "MS Project" here, which
		/// differs from the display name in obdelixOfficeAppNames.
		/// </summary>
		private readonly string[] obdelixOfficeAppKeys = new string[12]{"(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", 
		                                                             "MS Project", "FrontPage", "MapPoint", "Visio",
		                                                             "Publisher", "InfoPath"};
		                                                             
		/// <summary>
		/// ProgIDs that IsHostAppInstalled looks up, in the same index order; Visio is probed
		/// through "Visio.InvisibleApp".
		/// </summary>
		private readonly string[] obdelixOfficeProgIDs = new string[12]{"(None)", "Excel.Application", "Word.Application", "Outlook.Application", "PowerPoint.Application", "Access.Application", 
		                                                             "MSProject.Application", "FrontPage.Application", "MapPoint.Application", "Visio.InvisibleApp",
		                                                             "Publisher.Application", "InfoPath.Application"};
		
		#region CommandLineUtility
		#region CommandLineArguments class

		/// <summary>
		/// The MainWindow instance is used only as the owner of the error message box; its handle
		/// is zero.
		/// </summary>
		public HostRegistrationManager() {
			mainWindow = new MainWindow();
		}

		/// <summary>
		/// Compares ignoring case under wizardLocalization, which is the invariant culture. A null
		/// against a non-null string is unequal, so a missing /displayerrors switch yields false.
		/// </summary>
		private bool CompareOBDELIXStrings(string str1, string str2) {
			if(string.Compare(str1, str2, true, wizardLocalization) == 0)
				return true;
			return false;
		}

		// The switches "/name=value" (or "-name=value") by name in any case; the quotes around a
		// value, as the setup puts them around the manifest path, are dropped.
		private class CommandLineArguments {
			/// <summary>
			/// StringDictionary keys are case-insensitive and a missing key reads as null; a
			/// repeated switch overwrites the earlier value.
			/// </summary>
			private System.Collections.Specialized.StringDictionary parameters = new System.Collections.Specialized.StringDictionary();

			public CommandLineArguments(string[] args) {
				foreach(string arg in args) {
					int eq = arg.IndexOf('=');
					// eq > 1 needs at least one name character after the prefix. For example,
					// /install="C:\a\b.manifest" stores name "install" and value C:\a\b.manifest.
					// Arguments with no '=' or no '/' or '-' prefix are ignored.
					if(eq > 1 && (arg[0] == '/' || arg[0] == '-'))
						parameters[arg.Substring(1, eq - 1)] = arg.Substring(eq + 1).Trim('"');
				}
			}

			public string this[string name] {
				get { return parameters[name]; }
			}
		}

		#endregion CommandLineArguments class
		#region Main section

		// returns an error description
		private string GetErrorNumber(int number) {
			// For example, 2 gives " Error code is 2.", which Run appends after the message.
			return " Error code is " + number.ToString() + ".";
		}

		/// <summary>
		/// The STA attribute is what Windows Forms expects on the thread that shows MessageBox. The
		/// process exit code is Run's error number.
		/// </summary>
		[STAThread]
		private static int Main(string[] args) {
			return new HostRegistrationManager().Run(new CommandLineArguments(args));
		}

		// /install="<manifest>" registers (opMode "1") and /uninstall="<manifest>" unregisters
		// (opMode "2") the add-in that the loader manifest beside it names; /displayerrors=1 shows an
		// error in a message box. Returns 0, or the error's code: 1 command line, 2 manifest,
		// 3 registration.
		private int Run(CommandLineArguments arguments) {
			// /install wins when both switches are given; /uninstall is read only when /install is
			// absent.
			string manifestPath = arguments["install"], opMode = "1", message = null;
			if(manifestPath == null) {
				manifestPath = arguments["uninstall"];
				opMode = "2";
			}
			int errorNumber = 0;
			// An empty value such as /install= is treated the same as a missing switch.
			if(manifestPath == null || manifestPath == string.Empty) {
				errorNumber = 1;
				message = "Usage: adxregaddin /install=\"<manifest>\" | /uninstall=\"<manifest>\" [/displayerrors=1].";
			}
			else {
				bool vstoSupport = false;
				string primaryOutput = null, assemblyName = null;
				try {
					XmlDocument manifest = new XmlDocument();
					// A missing file or malformed XML throws here, and the catch below turns it
					// into error 2.
					manifest.Load(manifestPath);
					// The VSTO loader's manifest ("assembly") gives the add-in's file as the codebase
					// of its dependency; the add-in loader's ("configuration") names the assembly.
					vstoSupport = CompareOBDELIXStrings(manifest.DocumentElement.LocalName, "assembly");
					if(vstoSupport) {
						// The first installFrom element in the asm.v2 namespace supplies the
						// codebase. For example, "MyAddin.dll" gives assemblyName "MyAddin". If
						// the element is missing, the null result fails on GetAttribute and also
						// becomes error 2.
						primaryOutput = ((XmlElement)manifest.GetElementsByTagName("installFrom", "urn:schemas-microsoft-com:asm.v2")[0]).GetAttribute("codebase");
						assemblyName = Path.GetFileNameWithoutExtension(primaryOutput);
					}
					else {
						assemblyName = ((XmlElement)manifest.GetElementsByTagName("assemblyIdentity")[0]).GetAttribute("name").Split(',')[0].Trim();
						primaryOutput = assemblyName + ".dll";
					}
					// A relative file name is resolved against the manifest's directory.
					// Path.Combine returns a rooted codebase unchanged, so an absolute path stays
					// as it is.
					primaryOutput = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(manifestPath)), primaryOutput);
				}
				catch(Exception ex) {
					errorNumber = 2;
					message = "The manifest '" + manifestPath + "' cannot be read: " + ex.Message;
				}
				if(errorNumber == 0) {
					// Only the manifest's file name is passed. The VSTO branch later rebuilds its
					// full path from the assembly's directory plus this name.
					Exception error = RegisterPrimaryOutput(primaryOutput, opMode, vstoSupport, Path.GetFileName(manifestPath), assemblyName);
					if(error != null) {
						errorNumber = 3;
						message = "The add-in '" + primaryOutput + "' cannot be " + (opMode == "1" ? "registered: " : "unregistered: ") + error.Message;
					}
				}
			}
			if(errorNumber != 0) {
				// Nobody can answer a message box in a non-interactive session.
				if(CompareOBDELIXStrings(arguments["displayerrors"], "1") && Environment.UserInteractive)
					MessageBox.Show(mainWindow, message + GetErrorNumber(errorNumber), "adxregaddin", MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
					Console.Error.WriteLine(message + GetErrorNumber(errorNumber));
			}
			return errorNumber;
		}
		#endregion Main section
		#region Reg Add-in section

		/// <summary>
		/// Loads the assembly with LoadFrom and walks every public class. Only a direct base type
		/// with one of the listed full names counts, so deeper descendants are skipped; a match is
		/// built with its parameterless constructor and dispatched. A failure for one type is
		/// caught and the scan goes on, but only the last such error is returned, keeping just its
		/// message. The Boolean results of the Perform methods are ignored, and null means no
		/// exception was seen.
		/// </summary>
		public Exception RegisterPrimaryOutput(string primaryOutput, string opMode, bool vstoSupport, string vstoManifestName, string manifestAssemblyName) {
			Assembly asm = null;
			Exception error = null;
			try {
				asm = Assembly.LoadFrom(primaryOutput);
				if(asm != null) {
					object obj = null;
					foreach(Module md in asm.GetModules()) {
						// GetTypes can throw when a type fails to load; that goes to the outer
						// catch and ends the scan for the whole assembly.
						foreach(Type t in md.GetTypes()) {
							if(t.IsPublic && t.IsClass) {
								try {
									if(vstoSupport) {
										// With vstoSupport set, only OBDELIXAddin descendants are
										// handled; the smart tag, XLL and other module kinds are
										// handled only on the non-VSTO path.
										if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.MSO.OfficeTools.OBDELIXAddin")) {
											obj = Activator.CreateInstance(t);
											if(obj != null)
												PerformAddinRegistration(asm, obj, opMode, primaryOutput, vstoSupport, vstoManifestName);
										}
									}
									else {
										if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.MSO.OBDELIXAddinModule")) {
											obj = Activator.CreateInstance(t);
											if(obj != null)
												PerformAddinRegistration(asm, obj, opMode, primaryOutput, vstoSupport, vstoManifestName);
										}
										else if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.RTD.ADXRTDServerModule")) 
											; // no registration
										else if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagActionImpl")) {
											obj = Activator.CreateInstance(t);
											if(obj != null)
												PerformSmartTagActionRegistration(obj, t, opMode);
										}
										else if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.SmartTag.OBDELIXSmartTagRecognizerImpl")) {
											obj = Activator.CreateInstance(t);
											if(obj != null)
												PerformSmartTagRecognizerRegistration(obj, t, opMode);
										}
										else if(CompareOBDELIXStrings(t.BaseType.FullName, "ObroVik.MSO.ADXXLLModule")) {
											obj = Activator.CreateInstance(t);
											if(obj != null) 
												PerformXLLAddinRegistration(asm, obj, opMode, primaryOutput, vstoSupport, vstoManifestName, manifestAssemblyName);
										}
									}
								}
								catch(Exception ex) {
									// A new Exception carrying only the message replaces any
									// earlier error, so Run reports the last failure.
									error = new Exception(ex.Message);
								}
								finally {
									if(obj != null) {
										// Every instance created above is disposed through a
										// late-bound call to Dispose. If a type has no such
										// method, the throw leaves this finally, reaches the outer
										// catch and ends the scan.
										obj.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, obj, null);
										obj = null;
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex) {
				error = new Exception(ex.Message);
			}
			finally {
				asm = null;
			}
			return error;
		}

		/// <summary>
		/// Returns the position of the enum member among the public static fields of
		/// OBDELIXOfficeHostApp. Because ohaUnknown comes first, ohaExcel gives 1 and ohaInfoPath gives
		/// 11, which are the indexes into obdelixOfficeAppNames, obdelixOfficeAppKeys and obdelixOfficeProgIDs.
		/// Those arrays must keep the enum's declaration order, with "(None)" at 0. A combined flag
		/// value has no matching field and yields -1.
		/// </summary>
		private int IndexOfApp(OBDELIXOfficeHostApp host) {
			FieldInfo[] fields = host.GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField);
			return Array.IndexOf(fields, host.GetType().GetField(host.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField));
		}

		/// <summary>
		/// Callers pass single-bit values only. For example, ohaWord and "A.B" give
		/// Software\Microsoft\Office\Word\AddIns\A.B, and ohaVisio gives
		/// Software\Microsoft\Visio\AddIns\A.B.
		/// </summary>
		private string GetRegKey(OBDELIXOfficeHostApp host, string pID) {
			int indx = IndexOfApp(host);
			if(host == OBDELIXOfficeHostApp.ohaMapPoint || host == OBDELIXOfficeHostApp.ohaVisio)
				return string.Format(obdelixMapPointAndVisioRegKey, obdelixOfficeAppKeys[indx], pID);
			return string.Format(obdelixAddInRegKey, obdelixOfficeAppKeys[indx], pID);
		}

		/// <summary>
		/// First tries the plain ProgID. If that is not registered, it takes the highest numeric
		/// subkey under HKCU Software\Microsoft\Office and tries a versioned ProgID. For example,
		/// subkeys "11.0", "12.0" and "Common" give 12 and "Excel.Application.12". Any registry
		/// failure simply leaves the host counted as not installed.
		/// </summary>
		private bool IsHostAppInstalled(OBDELIXOfficeHostApp host) {
			// try to find the requested application
			Type hostType = Type.GetTypeFromProgID(obdelixOfficeProgIDs[IndexOfApp(host)], false);
			if(hostType == null) {
				// the application hasn't been installed yet
				// try to find a side-by-side installation of the application
				try {
					using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office", false)) {
						if(regKey.CurrentKey != null) {
							// enumerate all subkeys that are version numbers like "9.0" or "10.0"
							double maxVersion = 0;
							double aVersion = 0;
							string[] subkeys = regKey.CurrentKey.GetSubKeyNames();
							for(int indx = 0; indx < subkeys.Length; indx++) {
								aVersion = 0;
								try {
									// Names that are not numbers, like "Common", throw and are
									// counted as 0, so they never raise maxVersion.
									aVersion = Convert.ToDouble(subkeys[indx], CultureInfo.CreateSpecificCulture("en-US").NumberFormat);
								}
								catch {}
								if(aVersion > maxVersion)
									maxVersion = aVersion;
							}
							// A maximum of 0 means no numeric subkey exists, so no versioned
							// ProgID is tried. The comma replace turns a culture-formatted 12,5
							// into "12.5".
							if(maxVersion != 0)
								hostType = Type.GetTypeFromProgID(obdelixOfficeProgIDs[IndexOfApp(host)] + "." + maxVersion.ToString().Replace(",", "."), false);
						}
					}
				}
				catch {}
			}
			return hostType != null;
		}

		/// <summary>
		/// Returns false, touching nothing, only when GetProgID gives an empty string;
		/// Convert.ToString also turns null into empty. Otherwise both modes first delete the
		/// add-in's key for every installed host, whether or not it is in SupportedApps. Then mode
		/// "1" writes the keys again, and mode "2" calls UninstallControls on the add-in. Any other
		/// mode does only the cleanup and still returns true.
		/// </summary>
		private bool PerformAddinRegistration(Assembly primaryAsm, object addin, string opMode, string primaryOutput, bool vstoSupport, string vstoManifestName) {
			// check each known host application
			bool res = false;
			bool isMachine;
			OBDELIXRegistry mainKey;
			string progID = Convert.ToString(addin.GetType().InvokeMember("GetProgID", BindingFlags.InvokeMethod, null, addin, null));
			if(progID != string.Empty) {
				// RegisterForAllUsers decides whether HKLM is cleaned and written in addition to
				// HKCU.
				isMachine = Convert.ToBoolean(addin.GetType().InvokeMember("RegisterForAllUsers", BindingFlags.GetProperty, null, addin, null));
				// Doubling from 1 visits the eleven host bits, Excel (1) through InfoPath (1024).
				for(int indx = 1; indx <= (int)OBDELIXOfficeHostApp.ohaInfoPath; indx = indx*2) {
					// indx represents one (and only one) enum value
					// being converted to an int for easy processing
					//
					// check if an instance of the host application is installed in the system
					if(IsHostAppInstalled((OBDELIXOfficeHostApp)indx)) {
						#region Uninstall the Add-in if it is already installed
						// try to remove an installed addin to guarantee a clean install
						// user hive
						try {
							// The ProgID key is opened read-only just to test that it exists and
							// is closed again. Then its AddIns parent is opened writable so
							// DeleteSubKeyTree can remove it. Errors are swallowed so one host
							// cannot stop the others.
							using(mainKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)indx, progID), false)) {
								if(mainKey.CurrentKey != null) {
									mainKey.CurrentKey.Close();
									using(OBDELIXRegistry regPitKey = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey((OBDELIXOfficeHostApp)indx, ""), true)) {
										if(regPitKey.CurrentKey != null)
											regPitKey.CurrentKey.DeleteSubKeyTree(progID);
									}
								}
							}
						}
						catch {}
						// The machine hive is cleaned only for all-users add-ins; failures there,
						// such as missing rights, are swallowed as in the user hive.
						if(isMachine) {
							// machine hive
							try {
								using(mainKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)indx, progID), false)) {
									if(mainKey.CurrentKey != null) {
										mainKey.CurrentKey.Close();
										using(OBDELIXRegistry regPitKey = OBDELIXRegistry.LocalMachine.OpenKey(GetRegKey((OBDELIXOfficeHostApp)indx, ""), true)) {
											if(regPitKey.CurrentKey != null)
												regPitKey.CurrentKey.DeleteSubKeyTree(progID);
										}
									}
								}
							}
							catch {}
						}
						#endregion

					}
				}
				#region Workaround for COM-Registration-Free on Office 2007/2010
				// The reason for limiting to VSTO is to minimize side effects. If any, the SmartTag section will not be affected as it uses does not use 
				// this workaround section.
				if(vstoSupport) {
					// Remove stale registry entries from the workaround section since the last run.
					string clsId = addin.GetType().GUID.ToString("B").ToUpper();
					// clsId is the add-in type's GUID in upper-case braced form. The CLSID and
					// ProgID trees written by mode "1" are deleted first: from HKCR for all-users
					// add-ins, otherwise from HKCU Software\Classes. Every delete swallows its own
					// failure.
					if(isMachine) {
						using(OBDELIXRegistry regCLSID = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true)) {
							if(regCLSID.CurrentKey != null) {
								try { regCLSID.CurrentKey.DeleteSubKeyTree(clsId); }
								catch {}
							}
						}
						// Here the ProgID key sits directly under the classes root, so the root
						// itself is the parent to delete from.
						using(OBDELIXRegistry regProgID = OBDELIXRegistry.ClassesRoot) {
							if(regProgID.CurrentKey != null) {
								try { regProgID.CurrentKey.DeleteSubKeyTree(progID); }
								catch {}
							}
						}
					}
					else {
						using(OBDELIXRegistry regCLSIDu = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID", true)) {
							if(regCLSIDu.CurrentKey != null) {
								try { regCLSIDu.CurrentKey.DeleteSubKeyTree(clsId); }
								catch {}
							}
						}
						using(OBDELIXRegistry regProgIDu = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true)) {
							if(regProgIDu.CurrentKey != null) {
								try { regProgIDu.CurrentKey.DeleteSubKeyTree(progID); }
								catch {}
							}
						}
					}
					// The policy name "<clsId> <progID>" is the same one AddSecurityPolicy
					// receives in mode "1", so a rerun drops the previous entry.
					try {
						string secpKeyName = clsId + " " + progID;
						CaspolSecurityPolicyCreator.RemoveSecurityPolicy(isMachine, secpKeyName);
					}
					catch {}
				}
				#endregion
				// The switch runs only after cleanup, so install always writes onto a hive cleared
				// of this add-in's entries.
				switch(opMode) {
					case "1": {
						#region Register the Add-in in the system
						// SupportedApps is a bit mask of OBDELIXOfficeHostApp flags. For example, 3
						// means Excel and Word.
						int obdelixHosts = Convert.ToInt32(addin.GetType().InvokeMember("SupportedApps", BindingFlags.GetProperty, null, addin, null));
						string friendlyName = Convert.ToString(addin.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, addin, null));
						string description = Convert.ToString(addin.GetType().InvokeMember("Description", BindingFlags.GetProperty, null, addin, null));
						int loadBehavior = Convert.ToInt32(addin.GetType().InvokeMember("LoadBehavior", BindingFlags.GetProperty, null, addin, null));

						// Registers the add-in class as an in-process COM server whose
						// InprocServer32 points at the loader. Under it go ManifestLocation and
						// ManifestName, plus ProgId, Programmable and VersionIndependentProgID
						// subkeys. A ProgID key with a CLSID subkey points back to the class. The
						// CLSID tree is built first, then the ProgID key, then that key's CLSID
						// subkey.
						if(vstoSupport) {
							string clsId = addin.GetType().GUID.ToString("B").ToUpper();
							if(isMachine) {
								using(OBDELIXRegistry regCLSID = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true)) {
									if(regCLSID.CurrentKey != null) {
										using(OBDELIXRegistry regGUID = OBDELIXRegistry.CreateSubKey(regCLSID, clsId)) {
											if(regGUID.CurrentKey != null) {
												regGUID.CurrentKey.SetValue(string.Empty, progID);
												using(OBDELIXRegistry regInProc32 = OBDELIXRegistry.CreateSubKey(regGUID, "InprocServer32")) {
													if(regInProc32.CurrentKey != null) {
														// required values 
														regInProc32.CurrentKey.SetValue(string.Empty, GetVSTOLoaderPath());
														regInProc32.CurrentKey.SetValue("ThreadingModel", "Both");
														// optional values
														regInProc32.CurrentKey.SetValue("ManifestLocation", System.IO.Path.GetDirectoryName(primaryOutput));
														regInProc32.CurrentKey.SetValue("ManifestName", vstoManifestName);
													}
												}
												using(OBDELIXRegistry regProgID = OBDELIXRegistry.CreateSubKey(regGUID, "ProgId")) {
													if(regProgID.CurrentKey != null)
														regProgID.CurrentKey.SetValue(string.Empty, progID);
												}
												// Programmable is created empty; only its presence
												// is written.
												using(OBDELIXRegistry regProgrammable = OBDELIXRegistry.CreateSubKey(regGUID, "Programmable")) {
													;
												}
												using(OBDELIXRegistry regVersionIndependentProgID = OBDELIXRegistry.CreateSubKey(regGUID, "VersionIndependentProgID")) {
													if(regVersionIndependentProgID.CurrentKey != null)
														regVersionIndependentProgID.CurrentKey.SetValue(string.Empty, progID);
												}
											}
										}
										// create key
										using(OBDELIXRegistry regProgID = OBDELIXRegistry.ClassesRoot.CreateKey(progID)) {
											if(regProgID.CurrentKey != null)
												regProgID.CurrentKey.SetValue(string.Empty, progID);
										}
										// create the CLSID subkey and set it's values
										using(OBDELIXRegistry regProgID = OBDELIXRegistry.ClassesRoot.OpenKey(progID, true)) {
											if(regProgID.CurrentKey != null) {
												using(OBDELIXRegistry regCLSIDgd = OBDELIXRegistry.CreateSubKey(regProgID, "CLSID")) {
													if(regCLSIDgd.CurrentKey != null)
														regCLSIDgd.CurrentKey.SetValue(string.Empty, clsId);
												}
											}
										}
									}
								}
							}
							else {
								// This per-user mirror of the HKCR entries has no local catch. An
								// exception here reaches RegisterPrimaryOutput's per-type catch,
								// and the host keys below are then not written.
								using(OBDELIXRegistry regCLSIDc = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Classes\CLSID\" + clsId)) { // could throw UnauthorizedAccessException
									if(regCLSIDc.CurrentKey != null) {
										regCLSIDc.CurrentKey.SetValue(string.Empty, progID);
										using(OBDELIXRegistry regInProc32c = OBDELIXRegistry.CreateSubKey(regCLSIDc, "InprocServer32")) {
											if(regInProc32c.CurrentKey != null) {
												// required values 
												regInProc32c.CurrentKey.SetValue(string.Empty, GetVSTOLoaderPath());
												regInProc32c.CurrentKey.SetValue("ThreadingModel", "Both");
												// optional values
												regInProc32c.CurrentKey.SetValue("ManifestLocation", System.IO.Path.GetDirectoryName(primaryOutput));
												regInProc32c.CurrentKey.SetValue("ManifestName", vstoManifestName);
											}
										}
										using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CreateSubKey(regCLSIDc, "ProgId")) {
											if(regProgIDc.CurrentKey != null)
												regProgIDc.CurrentKey.SetValue(string.Empty, progID);
										}
										using(OBDELIXRegistry regProgrammablec = OBDELIXRegistry.CreateSubKey(regCLSIDc, "Programmable")) {
											;
										}
										using(OBDELIXRegistry regIndependentProgIDc = OBDELIXRegistry.CreateSubKey(regCLSIDc, "VersionIndependentProgID")) {
											if(regIndependentProgIDc.CurrentKey != null)
												regIndependentProgIDc.CurrentKey.SetValue(string.Empty, progID);
										}
									}
								}
								// create key
								using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true)) {
									if(regProgIDc.CurrentKey != null) {
										using(OBDELIXRegistry cRegProgId = OBDELIXRegistry.CreateSubKey(regProgIDc, progID)) {
											if(cRegProgId.CurrentKey != null)
												cRegProgId.CurrentKey.SetValue(string.Empty, progID);
										}
									}
								}
								// create the CLSID subkey and set it's values
								using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\" + progID, true)) {
									if(regProgIDc.CurrentKey != null) {
										using(OBDELIXRegistry regCLSIDgd = OBDELIXRegistry.CreateSubKey(regProgIDc, "CLSID")) {
											if(regCLSIDgd.CurrentKey != null)
												regCLSIDgd.CurrentKey.SetValue(string.Empty, clsId);
										}
									}
								}
							}
							// The code group name matches the one RemoveSecurityPolicy deletes
							// during cleanup.
							string codeGroupKeyName = clsId + " " + progID;
							CaspolSecurityPolicyCreator.AddSecurityPolicy(addin, isMachine, codeGroupKeyName, friendlyName + " - code group.", primaryOutput, System.IO.Path.GetFileNameWithoutExtension(primaryOutput), System.IO.Path.GetFileName(primaryOutput) + " - code group.");
						}

						// Covers Excel (1) through InfoPath (1024). A host is written only when it
						// is both in the add-in's mask and found by IsHostAppInstalled.
						for(int i = 1; i <= (int)OBDELIXOfficeHostApp.ohaInfoPath; i = i*2) {
							// For example, SupportedApps 3 passes for i = 1 (Excel) and i = 2
							// (Word), provided those hosts are installed; every higher bit fails
							// the mask test.
							if(((obdelixHosts & i) == i) && IsHostAppInstalled((OBDELIXOfficeHostApp)i)) {
								// user hive
								try {
									using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey((OBDELIXOfficeHostApp)i, progID))) { // could throw UnauthorizedAccessException
										if(regKey.CurrentKey != null) {
											// An empty AddinName falls back to the add-in type's
											// simple name.
											regKey.CurrentKey.SetValue("FriendlyName", (friendlyName != string.Empty ? friendlyName : addin.GetType().Name));
											regKey.CurrentKey.SetValue("Description", description);
											// ObdelixStartMode represents the host application mode (first start or normal)
											regKey.CurrentKey.SetValue("OBDELIXStartMode", "FIRSTSTART");
											// LoadBehavior represents the current connection state of the addin (0=unconnected, 1=connected)
											regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
											if(vstoSupport) {
												// VSTO add-ins get CommandLineSafe 1 and a Manifest
												// value holding the full path built from the
												// assembly directory and the manifest file name;
												// others get CommandLineSafe 0.
												regKey.CurrentKey.SetValue("CommandLineSafe", 1);
												regKey.CurrentKey.SetValue("Manifest", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(primaryOutput), vstoManifestName));
											}
											else
												regKey.CurrentKey.SetValue("CommandLineSafe", 0);
										}
									}
								}
								catch {} // could throw UnauthorizedAccessException
								// machine hive
								if(isMachine) {
									try {
										// The machine entry carries the same values as the user
										// entry, except that OBDELIXStartMode is written only in
										// the user hive.
										using(OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine.CreateKey(GetRegKey((OBDELIXOfficeHostApp)i, progID))) {
											if(regKey.CurrentKey != null) {
												regKey.CurrentKey.SetValue("FriendlyName", (friendlyName != string.Empty ? friendlyName : addin.GetType().Name));
												regKey.CurrentKey.SetValue("Description", description);
												// LoadBehavior represents the current connection state of the addin (0=unconnected, 1=connected)
												regKey.CurrentKey.SetValue("LoadBehavior", loadBehavior);
												if(vstoSupport) {
													regKey.CurrentKey.SetValue("CommandLineSafe", 1);
													regKey.CurrentKey.SetValue("Manifest", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(primaryOutput), vstoManifestName));
												}
												else
													regKey.CurrentKey.SetValue("CommandLineSafe", 0);
											}
										}
									}
									catch {} // could throw UnauthorizedAccessException
								}
							}
						}
						#endregion
						break;
					}
					case "2": {
						#region Unregister the Add-in from the system
						// The registry keys were already removed by the cleanup above; this
						// late-bound call lets the add-in undo its own controls. A throw
						// propagates to RegisterPrimaryOutput.
						addin.GetType().InvokeMember("UninstallControls", BindingFlags.InvokeMethod, null, addin, null);
						#endregion
						break;
					}
				}
				res = true;
			}
			return res;
		}
		
		/// <summary>
		/// Reads the default value of the InprocServer32 key under a fixed CLSID in HKCR. The
		/// result becomes the add-in class's InprocServer32 path, and it is an empty string when
		/// the key or value is absent.
		/// </summary>
		private string GetVSTOLoaderPath() {
			string loaderPath = string.Empty;
			using(OBDELIXRegistry regKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{24AB8A9E-6C81-41DA-8D5C-5B99A3A62DAE}\InprocServer32", false)) {
				if(regKey.CurrentKey != null) {
					loaderPath = (string)regKey.CurrentKey.GetValue(string.Empty, string.Empty);
					return loaderPath;
				}
			}
			return loaderPath;
		}

		/// <summary>
		/// Always deletes the HKCU Smart Tag Actions subkey named by the type's braced GUID first;
		/// the false argument makes a missing key no error. In mode "1" an empty key named by the
		/// upper-cased GUID is created again unless the smart tag module reports UseShim. Returns
		/// false only when a registry call throws.
		/// </summary>
		private bool PerformSmartTagActionRegistration(object actionObj, Type actionType, string opMode) {
			bool res = true;
			// unreg
			try {
				using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions", true)) {
					if(regProgIDc.CurrentKey != null)
						regProgIDc.CurrentKey.DeleteSubKey(actionType.GUID.ToString("B"), false);
				}
			}
			catch {
				return false;
			}
			// reg
			switch(opMode) {
				case "1":
					#region Register the OBDELIXSmartTagAction object
					bool useShim = false;
					// SmartTagModule may be null; useShim then stays false and the key is written.
					object obj = actionObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, actionObj, null);
					if(obj != null)
						useShim = Convert.ToBoolean(obj.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, obj, null));
					if(!useShim) {
						// create key
						try {
							using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Actions\" + Globals.ToUpperOBDELIXString(actionType.GUID.ToString("B")))) {
							}
						}
						catch { return false; }
					}
					#endregion
					break;
				// Removal has already been done above, so uninstall needs no further step.
				case "2":
					break;
			}
			return res;
		}

		/// <summary>
		/// Mirrors the action registration under the Recognizers key: delete first, then recreate
		/// in mode "1" unless the module uses the shim.
		/// </summary>
		private bool PerformSmartTagRecognizerRegistration(object recognizerObj, Type recognizerType, string opMode) {
			bool res = true;
			// unreg
			try {
				using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers", true)) {
					if(regProgIDc.CurrentKey != null)
						regProgIDc.CurrentKey.DeleteSubKey(recognizerType.GUID.ToString("B"), false);
				}
			}
			catch {
				return false;
			}
			// reg
			switch(opMode) {
				case "1":
					#region Register the OBDELIXSmartTagRecognizer object
					bool useShim = false;
					object obj = recognizerObj.GetType().InvokeMember("SmartTagModule", BindingFlags.GetProperty, null, recognizerObj, null);
					if(obj != null)
						useShim = Convert.ToBoolean(obj.GetType().InvokeMember("UseShim", BindingFlags.GetProperty, null, obj, null));
					if(!useShim) {
						// create key
						try {
							using(OBDELIXRegistry regProgIDc = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Office\Common\Smart Tag\Recognizers\" + Globals.ToUpperOBDELIXString(recognizerType.GUID.ToString("B")))) {
							}
						}
						catch { return false; }
					}
					#endregion
					break;
				case "2":
					break;
			}
			return res;
		}

		/// <summary>
		/// Takes the number after the last dot of HKCR Excel.Application\CurVer. For example,
		/// "Excel.Application.12" gives 12. A missing value reads as "Excel.Application.9", and a
		/// missing key, a value with no dot or a non-numeric suffix all end at the fallback 9.
		/// </summary>
		private int GetExcelVersion() {
			// try to find a side-by-side installation of the application
			try {
				using(OBDELIXRegistry regKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false)) {
					if(regKey.CurrentKey != null) {
						// for example, "Excel.Application.11" or "Excel.Application.9"
						string xlVer = regKey.CurrentKey.GetValue("", "Excel.Application.9").ToString(); 
						int ind = xlVer.LastIndexOf(".");
						if(ind >= 0) {
							xlVer = xlVer.Remove(0, ind+1);
							return Convert.ToInt32(xlVer);
						}
					}
				}
			}
			catch {}
			return 9; // Excel 2000
		}

		/// <summary>
		/// Registers the loader DLL named adxloader.&lt;assembly name&gt;.dll that sits in the
		/// assembly's folder. With autoLoad it adds an Excel Options OPEN value of the form /R
		/// "&lt;path&gt;". Otherwise it adds a value named by that path, with empty data, to the
		/// Add-in Manager key. Nothing happens for versions below 9, and a missing key is not
		/// created.
		/// </summary>
		private void RegisterXLL(string primaryOutput, bool autoLoad) {
			int excelVer = GetExcelVersion();
			if(excelVer >= 9) {
				try {
					string xllPath = System.IO.Path.GetDirectoryName(primaryOutput);
					string xllName = System.IO.Path.GetFileNameWithoutExtension(primaryOutput);
					if(autoLoad) {
						using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAutomationAddInRegKey, excelVer), true)) {
							if(regKey.CurrentKey != null) {
								string[] valueNames = regKey.CurrentKey.GetValueNames();
								System.Array.Sort(valueNames);
								int lastIndx = -1;
								// After sorting, lastIndx marks the last name for which
								// Globals.IndexOfOBDELIXString reports "OPEN" at position 0. For
								// example, OPEN, OPEN1 and OPEN2 leave it on OPEN2.
								for(int indx = 0; indx < valueNames.Length; indx++) {
									if(Globals.IndexOfOBDELIXString(valueNames[indx], "OPEN") == 0)
										lastIndx = indx;
								}
								if(lastIndx == -1)
									// add the default option
									regKey.CurrentKey.SetValue("OPEN", "/R \"" + System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll") + "\"");
								else if(Globals.CompareOBDELIXStrings(valueNames[lastIndx], "OPEN"))
									// add the first option
									regKey.CurrentKey.SetValue("OPEN1", "/R \"" + System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll") + "\"");
								else {
									// add an option
									string num = valueNames[lastIndx].Remove(0, 4);
									// The digits after the "OPEN" prefix give the next number:
									// "OPEN2" gives 2, so OPEN3 is written. A non-numeric suffix
									// throws, and the outer catch leaves nothing written.
									int intnum = Convert.ToInt32(num);
									regKey.CurrentKey.SetValue("OPEN" + (intnum + 1).ToString(), "/R \"" + System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll") + "\"");
								}
							}
						}
					}
					else {
						using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAddInManagerRegKey, excelVer), true)) {
							if(regKey.CurrentKey != null) {
								regKey.CurrentKey.SetValue(System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll"), string.Empty);
							}
						}
					}
				}
				catch {} // could throw UnauthorizedAccessException
			}
		}

		/// <summary>
		/// Uses the manifest's assembly name, or the assembly file name when that is empty, to
		/// rebuild the loader path. It deletes every OPEN value whose data contains that path and
		/// every Add-in Manager value whose name equals it, so duplicate entries all go.
		/// </summary>
		private void UnregisterXLL(string primaryOutput, string manifestAssemblyName) {
			int excelVer = GetExcelVersion();
			if(excelVer >= 9) {
				try {
					string xllPath = System.IO.Path.GetDirectoryName(primaryOutput);
					string xllName = manifestAssemblyName;
					if(xllName == string.Empty)
						xllName = System.IO.Path.GetFileNameWithoutExtension(primaryOutput);
					using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAutomationAddInRegKey, excelVer), true)) {
						if(regKey.CurrentKey != null) {
							string[] valueNames = regKey.CurrentKey.GetValueNames();
							System.Array.Sort(valueNames);
							for(int indx = 0; indx < valueNames.Length; indx++) {
								// The test is > 0 rather than >= 0 because the stored data starts
								// with /R and a quote, so the path never sits at position 0.
								if(Globals.IndexOfOBDELIXString(valueNames[indx], "OPEN") == 0 && 
									Globals.IndexOfOBDELIXString(regKey.CurrentKey.GetValue(valueNames[indx]).ToString(), System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll")) > 0)
									regKey.CurrentKey.DeleteValue(valueNames[indx]);
							}
						}
					}
					using(OBDELIXRegistry regKey = OBDELIXRegistry.CurrentUser.OpenKey(string.Format(obdelixExcelAddInManagerRegKey, excelVer), true)) {
						if(regKey.CurrentKey != null) {
							string[] valueNames = regKey.CurrentKey.GetValueNames();
							System.Array.Sort(valueNames);
							for(int indx = 0; indx < valueNames.Length; indx++) {
								if(Globals.CompareOBDELIXStrings(valueNames[indx], System.IO.Path.Combine(xllPath, "adxloader." + xllName + ".dll")))
									regKey.CurrentKey.DeleteValue(valueNames[indx]);
							}
						}
					}
				}
				catch {} // could throw UnauthorizedAccessException
			}
		}

		/// <summary>
		/// Mode "1" reads LoadAtStartup, then unregisters before registering, so reinstalling does
		/// not leave a second OPEN entry for the same loader. Mode "2" calls UninstallXLL and then
		/// removes the registry values. Any other mode returns false.
		/// </summary>
		private bool PerformXLLAddinRegistration(Assembly primaryAsm, object addin, string opMode, string primaryOutput, bool vstoSupport, string vstoManifestName, string manifestAssemblyName) {
			bool res = false;
			bool autoLoad;
			switch(opMode) {
				case "1": {
					#region Register the Add-in in the system
					autoLoad = Convert.ToBoolean(addin.GetType().InvokeMember("LoadAtStartup", BindingFlags.GetProperty, null, addin, null));
					UnregisterXLL(primaryOutput, manifestAssemblyName);
					RegisterXLL(primaryOutput, autoLoad);
					res = true;
					#endregion
					break;
				}
				case "2": {
					#region Unregister the Add-in from the system
					// Reflection on a derived type does not return private members of its base, so
					// the non-public UninstallXLL is looked up on BaseType and invoked on the
					// add-in instance.
					addin.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, null, addin, null);
					UnregisterXLL(primaryOutput, manifestAssemblyName);
					res = true;
					#endregion
					break;
				}
			}
			return res;
		}
		#endregion Reg Add-in section
		#endregion CommandLineUtility

		#region MainWindow
		/// <summary>
		/// Gives MessageBox.Show an owner whose handle is zero, so no real window owns the message
		/// box.
		/// </summary>
		private class MainWindow : System.Windows.Forms.IWin32Window {
			public IntPtr Handle {
				get { return IntPtr.Zero; }
			}
		}
		#endregion MainWindow
	}
}
