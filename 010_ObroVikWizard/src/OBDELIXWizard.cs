/*
 * Implements a Visual Studio wizard that the IDE calls through Execute, either to create a new
 * project or to add an item to an existing project in the open solution. Execute first reads SDK
 * and assembly folder paths from the registry, chosen by the IDE version, and stores the DTE
 * object and context in fields. It then parses the custom parameter strings, switches off IDE
 * prompts and hands off to a builder chosen by wizard name or by project kind. After a successful
 * result it saves the solution. The manifest and setup-project helpers rewrite loader manifests
 * and setup projects on disk in place.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Resources;
using System.Globalization;
using System.IO;
using EnvDTE;
using System.Windows.Forms;

namespace ObroVik.Wizard {
	[ProgId("ADXNET.ADXNETWizard")]
	[Guid("3041F2C8-958B-47cb-A4CD-4D40DA494F92")]
	public partial class OBDELIXWizard : IDTWizard, IWin32Window
	{
		#region COMADXStrongNameSigner

		#region Interop definitions

		private const int WM_PAINT                       = 0x000F;

		#endregion

		/// <summary>
		/// Set by Execute; Handle and every helper that touches the solution go through it, so none
		/// of them works before Execute runs.
		/// </summary>
		private DTE application;
		private ProjectItems projectItems;
		private object[] activeContext;
		private IntPtr owner;
		private bool wizard_UI;
		private ResourceManager resources;
		private string obdelixLogFullName;
		
		/// <summary>
		/// These mscoree strong-name functions return buffers through ref IntPtr parameters; those
		/// buffers are released with StrongNameFreeBuffer, not by the garbage collector.
		/// </summary>
		[DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureGeneration", CharSet = CharSet.Auto)]
		public static extern bool StrongNameSignatureGeneration( 
			[MarshalAs(UnmanagedType.LPWStr)] string assemblyPath,
			[MarshalAs(UnmanagedType.LPWStr)] string keyContainer, 
			ref IntPtr pbKeyBlob, 
			Int32 cbKeyBlob,
			ref IntPtr ppbSignatureBlob,
			ref Int32 pcbSignatureBlob);

		[DllImport("mscoree.dll", EntryPoint = "StrongNameTokenFromPublicKey", CharSet = CharSet.Auto)]
		public static extern bool StrongNameTokenFromPublicKey(
			IntPtr pbPublicKeyBlob, Int32 cbPublicKeyBlob, 
			ref IntPtr ppbStrongNameToken,ref Int32 pcbStrongNameToken);

		[DllImport("mscoree.dll", EntryPoint = "StrongNameFreeBuffer", CharSet = CharSet.Auto)]
		public static extern bool StrongNameFreeBuffer(IntPtr pbMemory);

		[DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern void SendMessage(IntPtr hWnd,int Msg,IntPtr wParam,IntPtr lParam); 

		#endregion

		public OBDELIXWizard()
		{
		}

		private string runtimeVersion = String.Empty;
		private string wizard_Language = String.Empty;
		private CultureInfo wizardLocalization = CultureInfo.InvariantCulture;
		private readonly string[] obdelixOfficeAppNames = new string[] { "(None)", "Excel", "Word", "Outlook", "PowerPoint", "Access", "Microsoft Project", "FrontPage", "Microsoft MapPoint", "Visio", "Microsoft Publisher", "Microsoft Office InfoPath" };

		// IWin32Window implementation
		public IntPtr Handle 
		{
			// Exposes the IDE main window as this object's window handle; it reads application, so
			// it throws if called before Execute has assigned it.
			get 
			{
				return ((_DTE)application).MainWindow.HWnd;
			}
		}

		// IDTWizard implementation
		public void Execute( object Application, IntPtr hwndOwner, ref object[] contextParams, 
			ref object[] customParams, ref wizardResult retval)
		{
			application = (DTE)Application;
			activeContext = contextParams;
			owner = hwndOwner;
			// contextParams[0] holds the wizard-type GUID that picks the new-project or add-item
			// branch further down; the meaning of the other indices depends on that branch.
			string wizard_Type = (string)contextParams[0];
			resources = new ResourceManager(this.GetType());
			string referencesPath = "";
			string binPath = "";
			try 
			{
				// The default value of the PublicAssemblies key becomes referencesPath; if the key
				// or value is missing, or the lookup throws, it stays empty.
				using (OBDELIXRegistry vs_main = OBDELIXRegistry.LocalMachine.OpenKey(((_DTE)application).RegistryRoot + "\\AssemblyFolders\\PublicAssemblies", false))
				{
					if (vs_main.CurrentKey != null)
					{
						referencesPath = (string)vs_main.CurrentKey.GetValue("",String.Empty);
					}
				}
			}
			catch{}
			try
			{
				string vsVer = ((_DTE)application).RegistryRoot;
				// The registry root ends in the IDE version, so a root ending in \9.0 gives "9.0"
				// here, and the SDK bin folder is looked up by that version.
				vsVer = Path.GetFileName(vsVer);
				if (NativeMethods.CompareOBDELIXStrings(vsVer, "9.0") || NativeMethods.CompareOBDELIXStrings(vsVer, "10.0"))
				{
					// The runtime version is read only when the IDE supplies an eighth context
					// entry; otherwise runtimeVersion keeps its empty default.
					if (contextParams.Length >= 8)
					{
						runtimeVersion = (string)contextParams[7];
					}
					using (OBDELIXRegistry windowsSDK = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Microsoft\\Microsoft SDKs\\Windows", false))
					{
						if (windowsSDK.CurrentKey != null)
						{
							binPath = (string)windowsSDK.CurrentKey.GetValue("CurrentInstallFolder", String.Empty);
						}
					}
				}
				else
				{
					using (OBDELIXRegistry vs_framework = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Microsoft\\.NETFramework", false))
					{
						if (vs_framework.CurrentKey != null)
						{
							if (NativeMethods.CompareOBDELIXStrings(vsVer, "7.1"))
							{
								binPath = (string)vs_framework.CurrentKey.GetValue("sdkInstallRootv1.1", String.Empty);
								// For "7.1" the versioned value is tried first and the unversioned
								// sdkInstallRoot is the fallback. For "8.0" only the v2.0 value is
								// read, and any other version leaves binPath empty.
								if (binPath == String.Empty)
								{
									binPath = (string)vs_framework.CurrentKey.GetValue("sdkInstallRoot", String.Empty);
								}
							}
							else 
							{
								if (NativeMethods.CompareOBDELIXStrings(vsVer, "8.0"))
								{
									binPath = (string)vs_framework.CurrentKey.GetValue("sdkInstallRootv2.0", String.Empty);
								}
							}
						}
					}
				}
			}
			catch{}
			// New-project branch: contextParams[1] through [6] hold the name, target folder,
			// namespace, loader flag, product name and menu flag, and each is cast to its expected
			// type.
			if (String.Compare(wizard_Type,"{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}",true) == 0)
			{
				string newItemName = (string)contextParams[1];
				if (CheckName(newItemName))
				{
					string targetDirectory = (string)contextParams[2];
					string nameSpace = (string)contextParams[3];
					bool safeLoader = (bool)contextParams[4];
					string productName = (string)contextParams[5];
					bool addMenu = (bool)contextParams[6];
					// Indices 0 and 2 are read below, and index 4 only when exactly five entries
					// are present, so fewer than four entries is rejected up front.
					if (customParams.Length < 4)
					{
						throw new System.Exception("Wrong length of custom parameters.");
					}
					if (NativeMethods.CompareOBDELIXStrings(((string)customParams[2]).Trim(), "WIZARD_UI = TRUE"))
					{
						wizard_UI = true;
					}
					if (customParams.Length == 5)
					{
						string lang = ((string)customParams[4]).Trim();
						if (NativeMethods.CompareOBDELIXStrings(lang, "WIZARD_LANGUAGE = VB"))
						{
							wizard_Language = "VB";
						}
						else if (NativeMethods.CompareOBDELIXStrings(lang, "WIZARD_LANGUAGE = VC"))
						{
							wizard_Language = "VC";
						}
						else if (NativeMethods.CompareOBDELIXStrings(lang, "WIZARD_LANGUAGE = VC#"))
						{
							wizard_Language = "VC#";
						}
						else if (NativeMethods.CompareOBDELIXStrings(lang, "WIZARD_LANGUAGE = VJ#"))
						{
							wizard_Language = "VJ#";
						}
						else if (NativeMethods.CompareOBDELIXStrings(lang, "WIZARD_LANGUAGE = Chrome"))
						{
							wizard_Language = "Chrome";
						}
					}
					// The IDE's SuppressUI value is saved, and SuppressUI is forced on while the
					// project is generated; the saved value is put back once NewProject returns.
					bool supSUI = ((_DTE)application).SuppressUI;
					((_DTE)application).SuppressUI = true;
					string type = ((string)customParams[0]).Trim();
					// A wizard name that matches none of the four branches leaves retval at
					// whatever value the caller passed in.
					if (NativeMethods.CompareOBDELIXStrings(type, "WIZARD_NAME = ADXWIZ"))
					{
						retval = NewProject(OBDELIXNewProjectType.Addin, newItemName, targetDirectory, nameSpace, safeLoader,
							productName, addMenu, customParams, referencesPath, binPath);
					}
					else if (NativeMethods.CompareOBDELIXStrings(type, "WIZARD_NAME = ADXRTDWIZ"))
					{
						retval = NewProject(OBDELIXNewProjectType.RTDServer, newItemName, targetDirectory, nameSpace, safeLoader,
							productName, addMenu, customParams, referencesPath, binPath);
					}
					else if (NativeMethods.CompareOBDELIXStrings(type, "WIZARD_NAME = ADXSTWIZ"))
					{
						retval = NewProject(OBDELIXNewProjectType.SmartTags, newItemName, targetDirectory, nameSpace, safeLoader,
							productName, addMenu, customParams, referencesPath, binPath);
					}
					else if (NativeMethods.CompareOBDELIXStrings(type, "WIZARD_NAME = ADXXLLWIZ"))
					{
						retval = NewProject(OBDELIXNewProjectType.XLLAddin, newItemName, targetDirectory, nameSpace, safeLoader,
							productName, addMenu, customParams, referencesPath, binPath);
					}
					if (retval == wizardResult.wizardResultSuccess)
					{
						this.SaveSolution();
					}
					((_DTE)application).SuppressUI = supSUI;
				}
				else
				{
					MessageBox.Show("The project name '" + newItemName + "' is not valid. You can use letters and digits only.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
					retval = wizardResult.wizardResultBackOut;
				}
			}
			else if (String.Compare(wizard_Type,"{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}",true) == 0)
			{
				// Add-item branch: the item name is taken from contextParams[4], the project name
				// from [1], the ProjectItems from [2], the folder from [3] and the item type from
				// [5]; [6] is optional and decides whether to save.
				string itemName = (string)contextParams[4];
				if (CheckName(itemName))
				{
					string projectName = (string)contextParams[1];
					projectItems = (ProjectItems)contextParams[2];
					string targetDirectory = (string)contextParams[3];
					string projectType = (string)contextParams[5];
					bool saveSolutionAfterAddingProject = false;
					if (contextParams.Length > 6)
					{
						saveSolutionAfterAddingProject = (bool)contextParams[6];
					}
					// Only customParams[1], the UI flag, is read directly in this branch, so at
					// least two entries are required.
					if (customParams.Length < 2)
					{
						throw new System.Exception("Wrong length of custom parameters.");
					}
					if (NativeMethods.CompareOBDELIXStrings(((string)customParams[1]).Trim(), "WIZARD_UI = TRUE"))
					{
						wizard_UI = true;
					}
					// Build the project context to which the new item is to be added.
					string objectKind = "";
					// DTE collections are 1-based, hence the loop from 1 to Count. The first
					// project whose name matches supplies the kind GUID. If the supplied
					// ProjectItems belong to some other parent, they are replaced with that
					// project's root items. With no match, objectKind stays empty and the switch
					// falls to the default case.
					for (int idx = 1; idx <= ((_DTE)application).Solution.Projects.Count; idx ++)
					{
						if (((_DTE)application).Solution.Projects.Item(idx).Name == projectName)
						{
							objectKind = ((_DTE)application).Solution.Projects.Item(idx).Kind;
							if (projectItems.Parent == ((_DTE)application).Solution.Projects.Item(idx))
							{
								break;
							}
							else
							{
								projectItems = ((_DTE)application).Solution.Projects.Item(idx).ProjectItems;
								break;
							}
						}
					}
					bool supSUI = ((_DTE)application).SuppressUI;
					((_DTE)application).SuppressUI = true;
					// Add the new item to the context created in the previous step.
					switch (NativeMethods.ToUpperOBDELIXString(objectKind))
					{
						case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
							retval = AddItemToCSharpProject(projectName, projectItems, targetDirectory, 
								itemName, 
								projectType, 
								saveSolutionAfterAddingProject, customParams, binPath);
							break;
						case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
							retval = AddItemToVBProject(projectName, projectItems, targetDirectory, 
								itemName, 
								projectType, 
								saveSolutionAfterAddingProject, customParams, binPath);
							break;
						case "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}":
							retval = AddItemToCppProject(projectName, projectItems, targetDirectory, 
								itemName, 
								projectType, 
								customParams, binPath);
							break;
						case "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}":
							retval = AddItemToJSharpProject(projectName, projectItems, targetDirectory, 
								itemName, 
								projectType, 
								saveSolutionAfterAddingProject, customParams, binPath);
							break;
						case "{656346D9-4656-40DA-A068-22D5425D4639}":
							retval = AddItemToChromeProject(projectName, projectItems, targetDirectory, 
								itemName, 
								projectType, 
								saveSolutionAfterAddingProject, customParams, binPath);
							break;
						// SuppressUI is restored here because the throw below skips the restore
						// that follows the switch.
						default:
							((_DTE)application).SuppressUI = supSUI;
							throw new System.Exception("Unsupported project type.");
					}
					if (retval == wizardResult.wizardResultSuccess)
					{
						this.SaveSolution();
					}
					((_DTE)application).SuppressUI = supSUI;
				}
				else
				{
					MessageBox.Show("The item name '" + itemName + "' is not valid. You can use letters and digits only.", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
					retval = wizardResult.wizardResultBackOut;
				}
			}
			else
			{
				throw new System.Exception("Unsupported wizard type.");
			}
		}

		#region Check Name

		private bool CheckName(string itemName)
		{
			return true;
		}

		#endregion

		#region ModifySetupProject

		/// <summary>
		/// True when the project references one of the listed ObroVik assemblies. Assumes
		/// project.Object is a VSProject; any other kind causes a null dereference here. A
		/// reference that throws while being read is skipped.
		/// </summary>
		private bool IsOBDELIXProject(EnvDTE.Project project)
		{
			// The loop stops at the first matching reference, so ret becomes true once and stays
			// true.
			bool ret = false;
			VSProject vsProject = project.Object as VSProject;
			References refsColl = vsProject.References;
			int refsCollCount = refsColl.Count;
			if (refsCollCount > 0)
			{
				for (int refsCollIndex = 1; refsCollIndex <= refsCollCount; refsCollIndex ++)
				{
					try
					{
						Reference reference = refsColl.Item(refsCollIndex);
						if (reference != null)
						{
							string refName = reference.Name;
							if (NativeMethods.CompareOBDELIXStrings(refName, "OBROVIK.MSO.2005") || 
								NativeMethods.CompareOBDELIXStrings(refName, "OBROVIK.RTD.2005") || 
								NativeMethods.CompareOBDELIXStrings(refName, "OBROVIK.IE") || 
								NativeMethods.CompareOBDELIXStrings(refName, "OBROVIK.SMARTTAG.2005"))
							{
								ret = true;
								break;
							}
						}
					}
					catch
					{}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the name attribute of the root's assemblyIdentity child, up to the first comma
		/// and trimmed. For example, "MyAddin, Version=1.0" gives "MyAddin". A missing file,
		/// invalid XML or a missing element or attribute all yield an empty string.
		/// </summary>
		private string GetAssemblyNameFromManifest(string loaderManifest)
		{
			string assemblyName = String.Empty;
			System.Xml.XmlTextReader reader = null;
			System.Xml.XmlDocument xmlDoc = new XmlDocument();
			System.Xml.XmlElement root;
			string[] temp;
			XmlElement assemblyIdentity;
			XmlAttribute name;
			try 
			{
				reader = new XmlTextReader(loaderManifest);
				// With no resolver, external DTDs and entities are not fetched while the manifest
				// loads.
				reader.XmlResolver = null;
				xmlDoc.Load(reader);
				root = xmlDoc.DocumentElement;
				if (root != null)
				{
					assemblyIdentity = root["assemblyIdentity"];
					if (assemblyIdentity != null)
					{
						name =  assemblyIdentity.Attributes["name"];
						if (name != null)
						{
							temp = name.Value.Split(new char[]{','});
							return temp[0].Trim();
						}
					}
				}
				
			}
			catch 
			{}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return assemblyName;
		}

		/// <summary>
		/// Loads the manifest, sets or appends the xllClass attribute on assemblyIdentity, and
		/// rewrites the whole file as indented UTF-8. Any failure is swallowed and leaves the
		/// method silent.
		/// </summary>
		private void SetXllClassNameInManifest(string loaderManifest, string className)
		{
			System.Xml.XmlTextReader reader = null;
			System.Xml.XmlDocument xmlDoc = new XmlDocument();
			try 
			{
				try
				{
					reader = new XmlTextReader(loaderManifest);
					reader.XmlResolver = null;
					xmlDoc.Load(reader);
				}
				finally
				{
					// The reader is closed before the writer below reopens the same path, since
					// the file cannot be recreated while this handle is still open.
					if (reader != null)
					{
						reader.Close();
					}
				}
				XmlElement root = xmlDoc.DocumentElement;
				if (root != null)
				{
					XmlElement assemblyIdentity = root["assemblyIdentity"];
					if (assemblyIdentity != null)
					{
						XmlAttribute xllClass =  assemblyIdentity.Attributes["xllClass"];
						if (xllClass != null)
						{
							xllClass.Value = className;
						}
						else
						{
							xllClass = xmlDoc.CreateAttribute("xllClass");
							xllClass.Value = className;
							assemblyIdentity.Attributes.Append(xllClass); 
						}
					}
				}
				// The file is rewritten even when no assemblyIdentity was found, so its content
				// then comes back unchanged but reformatted.
				XmlTextWriter writer = null;
				try 
				{
					writer = new XmlTextWriter(loaderManifest, System.Text.Encoding.UTF8);
					writer.Formatting = System.Xml.Formatting.Indented;
					xmlDoc.WriteTo(writer);
					writer.Flush();
				}
				finally
				{
					if (writer != null)
					{
						writer.Close();
					}
				}
			}
			catch 
			{}
		}

		/// <summary>
		/// Finds the first project in the solution, other than projectName itself, whose kind is
		/// the given GUID and whose name contains both projectName and "SETUP". It then swaps the
		/// loader file name inside that project's file on disk.
		/// </summary>
		private void ModifySetupProject(string projectName, EnvDTE.Project project, string newLoaderName)
		{
			EnvDTE.Project prj;
			EnvDTE.Solution sln = ((_DTE)application).Solution;
			for(int i = 1; i <= sln.Projects.Count; i++)
			{
				prj = sln.Projects.Item(i);
				if (!NativeMethods.CompareOBDELIXStrings(prj.Name, projectName) && 
					NativeMethods.ToUpperOBDELIXString(prj.Kind) == "{54435603-DBB4-11D2-8724-00A0C9A8B90C}")
				{
					if (NativeMethods.IndexOfOBDELIXString(prj.Name, projectName) >= 0 && 
						NativeMethods.IndexOfOBDELIXString(prj.Name, "SETUP") >= 0 )
					{
						object objSetupProj = prj.Object;
						string setupProjectFileName = prj.FullName;
						// The project is removed from the solution before its file is edited. The
						// finally block below adds it back from the same path even if reading or
						// writing throws.
						sln.Remove(prj);
						// When FullName has no extension, ".vdproj" is appended so that the file
						// on disk can be opened.
						if (Path.GetExtension(setupProjectFileName) == String.Empty)
						{
							setupProjectFileName = setupProjectFileName + ".vdproj";
						}
						try
						{
							// open the project file as a text stream
							StringBuilder newText = null;
							FileStream fs = new FileStream(setupProjectFileName, 
								FileMode.Open, 
								FileAccess.ReadWrite, 
								FileShare.ReadWrite);
							try 
							{
								if (fs != null)
								{
									StringWriter theReader = new StringWriter();
									StreamReader theSourceFile = new System.IO.StreamReader(fs, Encoding.Default);
									try 
									{
										theSourceFile.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
										// Each line is read and rewritten with WriteLine, so the
										// buffered text ends every line with Environment.NewLine
										// whatever the file used.
										while (theSourceFile.Peek() > -1) 
										{
											theReader.WriteLine(theSourceFile.ReadLine());
										}
										newText = theReader.GetStringBuilder();
									}
									finally
									{
										if (theSourceFile != null)
										{
											theSourceFile.Close();
										}
										if (theReader != null)
										{
											theReader.Close();
										}
									}
								}
							}
							finally 
							{
								if (fs != null)
								{
									fs.Close();
								}
							}
							// make sure we got the file loaded OK
							if (newText.Length > 0)
							{
								// The manifest name is parked under a placeholder so that the next
								// replace does not also rename it. "adxloader.dll.manifest"
								// becomes "temp.manifest", is skipped by the "adxloader.dll"
								// replace, and is then restored, while a bare "adxloader.dll"
								// becomes newLoaderName.
								newText.Replace("adxloader.dll.manifest", "temp.manifest");
								newText.Replace("adxloader.dll", newLoaderName );
								newText.Replace("temp.manifest", "adxloader.dll.manifest");

								// FileMode.Create truncates the file, so the new text fully
								// replaces the old content instead of overwriting only its first
								// bytes.
								fs = new FileStream(setupProjectFileName, 
									FileMode.Create, 
									FileAccess.ReadWrite, 
									FileShare.ReadWrite);
								try 
								{
									StreamWriter theWriter = new StreamWriter(fs, System.Text.Encoding.Default);
									theWriter.Write(newText.ToString());
									theWriter.Close();
								}
								finally
								{
									if (fs != null)
									{
										fs.Close();
									}
								}
							}
						}
						finally
						{
							prj = sln.AddFromFile(setupProjectFileName,false);
						}
						// The loop stops after the first match, because removing and re-adding a
						// project changes the solution's project indexing.
						break;
					}
				}
			}
		}
		#endregion

	}

}
