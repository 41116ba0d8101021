/*
 * Builds a new project item for a JSharp or Chrome project from a template fetched through the COM
 * class registered as OBDELIXUtils.TemplateGenerator. The template's placeholders, such as
 * %SAFE_CLASS_NAME% and %SAFE_GUID%, are filled according to the wizard name, and the result is
 * written to disk. When the item is shimmed, InsertShimProject then makes sure the project has a
 * .snk key file. It points the AssemblyInfo key-file attribute at that file by editing the
 * document through the EnvDTE text selection, fills the activeContext field and calls AddShim. The
 * two render methods differ in how they reach the project (ContainingProject versus Parent), in
 * the template separator character and in the placeholder names. IsLanguageInstalled and
 * IsVCInstalled probe the Visual Studio registry hive for a project type's template directories.
 */
using EnvDTE;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using ObroVik.Wizard;

namespace ObroVik.Wizard
{
	#region OBDELIXWizard
	public partial class OBDELIXWizard: IDTWizard, IWin32Window
	{
		/// <summary>
		/// Returns the full path of the written file, or an empty string when any step throws;
		/// errors are reported through NativeMethods.DoError rather than rethrown, so callers must
		/// test for the empty string. template selects which text GetTemplate returns, templateName
		/// selects the placeholder rules, and newItemName is both the output file name and the
		/// source of the class name.
		/// </summary>
		private string RenderTemplateJSharp(int template, string templateName, 
			string newItemName, string destdir, string projectName, bool shimed, 
			string sdkRoot, string vsVersion) 
		{ 
			// Declared outside the try so the catch block can close whatever was opened before a
			// failure.
			FileStream Stream = null;
			StreamWriter StreamWriter = null;
			object utilsObj = null;
			try
			{   
				// Passing false makes an unregistered ProgID yield null instead of an exception,
				// which the next check turns into an explicit error.
				Type type = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator", false);
				if (type == null) 
				{
					throw new System.Exception("Class TemplateGenerator is not registered."); 
				}
				utilsObj = Activator.CreateInstance(type);

				
				// Falls back to the project name when the project has no DefaultNamespace
				// property. EnvDTE property collections are 1-based, hence the loop from 1 to
				// Count inclusive.
				string safeNamespaceName = projectName;
				for(int i=1;i <= projectItems.ContainingProject.Properties.Count;i++)
				{
					if(projectItems.ContainingProject.Properties.Item(i).Name == "DefaultNamespace")
					{
						safeNamespaceName = (string)projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}

				// For a newItemName of "MyAddin.ext" this gives "MyAddin", which is used for
				// class-name placeholders and as the second half of every ProgID.
				string safeClassName = Path.GetFileNameWithoutExtension(newItemName);

				// The template comes back as one string whose lines are separated by apostrophes;
				// for example "a'b'c" splits into three entries, each later written as its own
				// line. An apostrophe in the template text therefore also ends a line.
				string[] templateLines = Convert.ToString(utilsObj.GetType().InvokeMember
					("GetTemplate", BindingFlags.Default | BindingFlags.InvokeMethod, 
					null, utilsObj, new object[] {template})).Split('\'');

				if(templateLines.Length > 0)
				{
					// Every line gets the same set of replacements, and lines without a
					// placeholder pass through unchanged. The continue statements inside the
					// switch move on to the next line of the for loop. An unknown templateName
					// leaves the text untouched but the file is still written.
					for(int i=0;i < templateLines.Length;i++)
					{
						switch(templateName)
						{
							case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								// A new GUID is generated on each pass through the loop, so if
								// %SAFE_GUID% appears on more than one line, each occurrence gets
								// a different value.
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								// With project "Proj" and class "MyAddin" the ProgID becomes
								// "Proj.MyAddin".
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = ADDINMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								// Shimmed modules get a property setter that reads
								// this.set_ShimProgID("Proj_MyAddinShim.Proxy"); with the example
								// names, while unshimmed modules get the placeholder removed.
								if(shimed) 
								{
									templateLines[i] = templateLines[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", 
										"this.set_ShimProgID(\"" + projectName + "_" + safeClassName + "Shim.Proxy\");"); 
								}
								else
								{
									templateLines[i] = templateLines[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", ""); 
								}
								// Convert.ToChar(32) is a space, so only "AddinModule" preceded by
								// a space is renamed to the class name; occurrences after a dot or
								// at the start of a line stay as they are.
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "AddinModule", 
									Convert.ToChar(32) + safeClassName);
								// These host-related placeholders are always emptied for this
								// wizard.
								templateLines[i] = templateLines[i].Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_NAMESPACE%", string.Empty);
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_ACCESS%", string.Empty);
								continue;
							// Additional modules fill the package, GUID, ProgID and class name but
							// rename no identifier.
							case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = EXCELADDINMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								// Same space-prefixed rename as for AddinModule, applied here to
								// the ExcelAddinModule identifier.
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "ExcelAddinModule", 
									Convert.ToChar(32) + safeClassName);
								continue;
							// These wizards only need the package and class names; no GUID or
							// ProgID is filled in.
							case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
							case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
							case "WIZARD_NAME = CLICKONCEMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
							case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							// RTD server modules also set %SAFE_MODULE_NAME% to the project name
							// and rename a space-prefixed RTDServerModule.
							case "WIZARD_NAME = RTDSERVERMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "RTDServerModule", 
									Convert.ToChar(32) + safeClassName);
								continue;
							case "WIZARD_NAME = SMARTTAGMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								// Order is harmless here, because %SAFE_PACKAGE_NAME% cannot match
								// inside %SAFE_PACKAGE_NAME_TOLOWER%: the character after NAME
								// differs. Lower-casing uses the invariant culture, so the result
								// does not depend on the machine's locale.
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME_TOLOWER%", 
									safeNamespaceName.ToLower(CultureInfo.InvariantCulture));
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								// Hard-coded to false whatever the shimed argument says.
								templateLines[i] = templateLines[i].Replace("%SAFE_USE_SHIM%", "false");
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								// %SAFE_GUID%, %SAFE_GUID1% and %SAFE_GUID2% each get their own
								// fresh value; %SAFE_GUID% does not match the numbered forms
								// because of its closing percent sign.
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID1%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID2%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "SmartTagModule", 
									Convert.ToChar(32) + safeClassName);
								// Dotted references drop any "Impl" from the class name, so for
								// class "MyTagImpl" ".SmartTagModule" becomes ".MyTag", while the
								// space-prefixed form above keeps "MyTagImpl".
								templateLines[i] = templateLines[i].Replace(".SmartTagModule", 
									"." + safeClassName.Replace("Impl", ""));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = XLLMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_PACKAGE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "XLLModule", 
									Convert.ToChar(32) + safeClassName);
								// Dotted references are renamed too, and they use the full class
								// name.
								templateLines[i] = templateLines[i].Replace(".XLLModule", "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_SUPPORTEDAPPS%", string.Empty);
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_NAMESPACE%", string.Empty);
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_ACCESS%", string.Empty);
								continue;
							default:
								continue;
						}
					}
					// FileMode.Create overwrites an existing file of the same name in destdir.
					Stream = new FileStream(Path.Combine(destdir, newItemName), FileMode.Create,
						FileAccess.Write);
					StreamWriter = new StreamWriter(Stream);
					// WriteLine appends a newline after each piece, including the last, and an
					// empty piece between two adjacent separators becomes a blank line.
					for(int i=0;i < templateLines.Length;i++)
					{
						StreamWriter.WriteLine(templateLines[i]);
					}
					// Both are closed before the shim step, so the file is complete and its handle
					// released when File.Exists and InsertShimProject run.
					StreamWriter.Close();
					Stream.Close();

					// The shim project is only added when the item file exists on disk, and the
					// same generator object utilsObj is passed along to InsertShimProject.
					if(shimed)
					{
						if(File.Exists(Path.Combine(destdir, newItemName)))
							InsertShimProject(OBDELIXNewProjectType.Addin, OBDELIXProjectLang.JSharp, projectName, 
								projectItems, safeClassName, vsVersion, sdkRoot, utilsObj);
					}
					return Path.Combine(destdir, newItemName);
				}
				Marshal.ReleaseComObject(utilsObj);
			}
			catch(Exception ex)
			{ 
				// Failures anywhere in the try end here, including a missing COM registration or a
				// null project. The error is shown, the COM object and streams are released, and
				// the method falls through to return an empty string.
				NativeMethods.DoError(this, ex);
				if(utilsObj != null) Marshal.ReleaseComObject(utilsObj);
				if(StreamWriter != null) StreamWriter.Close();
				if(Stream != null) Stream.Close();
			}
			return("");
		}

		/// <summary>
		/// Mirrors RenderTemplateJSharp for Chrome projects, with three differences. The project is
		/// taken from projectItems.Parent, template lines are separated by '^', and namespace
		/// placeholders are named %SAFE_NAMESPACE_NAME% instead of %SAFE_PACKAGE_NAME%. It returns
		/// the written path, or an empty string after reporting an error.
		/// </summary>
		private string RenderTemplateChrome(int template, string templateName, 
			string newItemName, string destdir, string projectName, bool shimed, 
			string sdkRoot, string vsVersion) 
		{ 
			FileStream Stream = null;
			StreamWriter StreamWriter = null;
			object utilsObj = null;
			try
			{   
				Type type = Type.GetTypeFromProgID("OBDELIXUtils.TemplateGenerator", false);
				if (type == null) 
				{
					throw new System.Exception("Class TemplateGenerator is not registered."); 
				}
				utilsObj = Activator.CreateInstance(type);

				
				string safeNamespaceName = projectName;
				// If projectItems.Parent is not a Project, the cast yields null and the Properties
				// access throws; the catch block reports it and the method returns an empty
				// string.
				Project buildingProject = projectItems.Parent as Project;
				for(int i=1;i <= buildingProject.Properties.Count;i++)
				{
					if(buildingProject.Properties.Item(i).Name == "DefaultNamespace")
					{
						safeNamespaceName = (string)buildingProject.Properties.Item(i).Value;
						break;
					}
				}

				string safeClassName = Path.GetFileNameWithoutExtension(newItemName);

				// Chrome templates use '^' as the line separator, so apostrophes can appear
				// literally in the template text, for example in the single-quoted string set for
				// the shim ProgID below.
				string[] templateLines = Convert.ToString(utilsObj.GetType().InvokeMember
					("GetTemplate", BindingFlags.Default | BindingFlags.InvokeMethod, 
					null, utilsObj, new object[] {template})).Split('^');

				if(templateLines.Length > 0)
				{
					for(int i=0;i < templateLines.Length;i++)
					{
						switch(templateName)
						{
							case "WIZARD_NAME = OLPROPERTYPAGEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = ADDINMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								// Unlike the J# path, the add-in module here also fills
								// %SAFE_CLASS_NAME% and does not rename a space-prefixed
								// AddinModule identifier.
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								if(shimed) 
								{
									// Uses Chrome syntax with single quotes: for "Proj" and
									// "MyAddin" the line becomes self.ShimProgID :=
									// 'Proj_MyAddinShim.Proxy';.
									templateLines[i] = templateLines[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", 
										"self.ShimProgID := '" + projectName + "_" + safeClassName + "Shim.Proxy';"); 
								}
								else
								{
									templateLines[i] = templateLines[i].Replace("%SAFE_SHIMPROGID_PROPERTY%", ""); 
								}
								templateLines[i] = templateLines[i].Replace("%SAFE_SUPPORTEDAPPS%", "");
								// The host namespace placeholder becomes a lone semicolon here,
								// whereas the J# path empties it.
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_NAMESPACE%", ";");
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_ACCESS%", string.Empty);
								continue;
							case "WIZARD_NAME = ADDINADDITIONALMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = EXCELADDINMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = OLITEMSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLFOLDERSEVENTSCLASSWIZ":
							case "WIZARD_NAME = OLITEMEVENTSCLASSWIZ":
							case "WIZARD_NAME = XLWORKSHEETEVENTSCLASSWIZ":
							case "WIZARD_NAME = CLICKONCEMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = XLWORKSHEETMODULEWIZ":
							case "WIZARD_NAME = WDDOCUMENTMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								continue;
							case "WIZARD_NAME = XLLADDITIONALMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = RTDSERVERMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "RTDServerModule", 
									Convert.ToChar(32) + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								continue;
							case "WIZARD_NAME = SMARTTAGMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME_TOLOWER%", 
									safeNamespaceName.ToLower(CultureInfo.InvariantCulture));
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_USE_SHIM%", "false");
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID1%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID2%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								// Order matters here. The space-prefixed rename keeps the full
								// class name, then the dotted form and %SAFE_CLASS_NAME% use the
								// name without "Impl"; for "MyTagImpl" a %SAFE_CLASS_NAME%
								// placeholder becomes "MyTag".
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "SmartTagModule", 
									Convert.ToChar(32) + safeClassName);
								templateLines[i] = templateLines[i].Replace(".SmartTagModule", 
									"." + safeClassName.Replace("Impl", ""));
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", 
									safeClassName.Replace("Impl", ""));
								continue;
							case "WIZARD_NAME = XLLMODULEWIZ":
								templateLines[i] = templateLines[i].Replace("%SAFE_NAMESPACE_NAME%", safeNamespaceName);
								templateLines[i] = templateLines[i].Replace("%SAFE_MODULE_NAME%", projectName);
								templateLines[i] = templateLines[i].Replace("%SAFE_GUID%", 
									NativeMethods.ToUpperOBDELIXString(Guid.NewGuid().ToString()));
								templateLines[i] = templateLines[i].Replace("%SAFE_PROGID%", projectName + "." + safeClassName);
								templateLines[i] = templateLines[i].Replace(Convert.ToChar(32) + "XLLModule", 
									Convert.ToChar(32) + safeClassName);
								templateLines[i] = templateLines[i].Replace(".XLLModule", "." + safeClassName);
								templateLines[i] = templateLines[i].Replace("%SAFE_CLASS_NAME%", safeClassName);
								// As for the add-in module, the host namespace becomes a semicolon
								// and host access is emptied.
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_NAMESPACE%", ";");
								templateLines[i] = templateLines[i].Replace("%SAFE_HOST_ACCESS%", string.Empty);
								continue;
							default:
								continue;
						}
					}
					Stream = new FileStream(Path.Combine(destdir, newItemName), FileMode.Create,
						FileAccess.Write);
					StreamWriter = new StreamWriter(Stream);
					for(int i=0;i < templateLines.Length;i++)
					{
						StreamWriter.WriteLine(templateLines[i]);
					}
					StreamWriter.Close();
					Stream.Close();

					// Same shim step as the J# path, passing the Chrome language so that
					// InsertShimProject resolves the project through Parent.
					if(shimed)
					{
						if(File.Exists(Path.Combine(destdir, newItemName)))
							InsertShimProject(OBDELIXNewProjectType.Addin, OBDELIXProjectLang.Chrome, projectName, 
								projectItems, safeClassName, vsVersion, sdkRoot, utilsObj);
					}
					return Path.Combine(destdir, newItemName);
				}
				Marshal.ReleaseComObject(utilsObj);
			}
			catch(Exception ex)
			{ 
				NativeMethods.DoError(this, ex);
				if(utilsObj != null) Marshal.ReleaseComObject(utilsObj);
				if(StreamWriter != null) StreamWriter.Close();
				if(Stream != null) Stream.Close();
			}
			return("");
		}
		/// <summary>
		/// Ensures the project has a strong-name key file, records it in the AssemblyInfo item in
		/// the syntax of prjLang, and then calls AddShim with the current solution layout. If no
		/// key file exists after the search and creation attempt, nothing further happens. name is
		/// the class name passed on to AddShim.
		/// </summary>
		private void InsertShimProject(OBDELIXNewProjectType prjType, OBDELIXProjectLang prjLang, 
			string projectName, ProjectItems projectItems, string name, string vsVersion, 
			string sdkRoot, object utilsObj)
		{
			// snkItemFullName stays empty until a key file is found or added; the check before the
			// AssemblyInfo edit relies on that.
			bool snkExists = false;
			string snkItemFullName = string.Empty;
			ProjectItem asmInfo = null;

			// Scans the top-level items and one level of their children. A top-level item that has
			// children is not tested itself, only its children are, and when several items match,
			// the last one found wins.
			for(int i=1;i <= projectItems.Count;i++)
			{
				ProjectItems piList = projectItems.Item(i).ProjectItems;
				if(piList != null && piList.Count > 0)
				{
					for(int j=1;j <= piList.Count;j++)
					{
						if(NativeMethods.CompareOBDELIXStrings(Path.GetExtension(piList.Item(j).Name), ".snk"))
						{
							snkExists = true;
							// get_FileNames takes a 1-based index; 1 gives the full path of the
							// item's first file.
							snkItemFullName = piList.Item(j).get_FileNames(1);
						}
						else if(NativeMethods.CompareOBDELIXStrings(Path.GetFileNameWithoutExtension(piList.Item(j).Name), 
							"AssemblyInfo"))
						{
							asmInfo = piList.Item(j);
						}
					}
				}
				else
				{
					if(NativeMethods.CompareOBDELIXStrings(Path.GetExtension(projectItems.Item(i).Name), ".snk"))
					{
						snkExists = true;
						snkItemFullName = projectItems.Item(i).get_FileNames(1);
					}
					else if(NativeMethods.CompareOBDELIXStrings(Path.GetFileNameWithoutExtension(projectItems.Item(i).Name), 
						"AssemblyInfo"))
					{
						asmInfo = projectItems.Item(i);
					}
				}
			}

			// Chrome projects are reached through Parent and other languages through
			// ContainingProject; the same split repeats below for key creation and for the project
			// name.
			string prjDir = string.Empty;
			if(prjLang == OBDELIXProjectLang.Chrome) 
			{
				Project buildingProject = projectItems.Parent as Project;
				prjDir = Path.GetDirectoryName(buildingProject.FullName);
			}
			else
			{
				prjDir = Path.GetDirectoryName(projectItems.ContainingProject.FullName);
			}
			if(!snkExists)
			{
				if(prjLang == OBDELIXProjectLang.Chrome) 
				{
					Project buildingProject = projectItems.Parent as Project;
					// sn.exe is taken from the Bin folder under sdkRoot. The check that follows
					// looks for the key at prjDir\Proj.snk for project "Proj" and adds it to the
					// project only if it exists.
					CreateSNKFile(buildingProject.Object, Path.Combine(sdkRoot, @"Bin\sn.exe"), prjDir, projectName);
				}
				else
				{
					CreateSNKFile(projectItems.ContainingProject.Object, Path.Combine(sdkRoot, @"Bin\sn.exe"), 
						prjDir, projectName);
				}
				if(File.Exists(Path.Combine(prjDir, projectName + ".snk")))
				{
					// AddFromFile returns the new item, whose first file name becomes the key path
					// tested below.
					snkItemFullName = projectItems.AddFromFile(Path.Combine(prjDir, 
						projectName + ".snk")).get_FileNames(1);
				}
			}

			// Both the AssemblyInfo edit and the shim creation require the key file to exist on
			// disk.
			if(snkItemFullName != string.Empty && File.Exists(snkItemFullName))
			{
				if(asmInfo != null)
				{
					// The same find options value is used for every FindText call below.
					int findOptions = 258; 
					// Opens AssemblyInfo in the view given by that GUID and edits its text through
					// the document's selection; SelectAll first makes the following searches span
					// the whole file.
					Window asmInfoWindow = asmInfo.Open("{7651A703-06E5-11D1-8EBD-00A0C90F26EA}");
					TextDocument textDoc = asmInfoWindow.Document.Object("TextDocument") as TextDocument;
					textDoc.Selection.SelectAll();
					// A language not listed in this switch leaves AssemblyInfo unchanged, but the
					// shim is still created.
					switch(prjLang)
					{
						case OBDELIXProjectLang.CSharp:
							// Both spacings of the attribute are tried. If one is found, the
							// selection is widened to the whole line and only an empty key path is
							// replaced, so a path that is already set is kept. Otherwise a new
							// attribute is appended after the last line, and the written text is
							// AssemblyKeyFile("..\\..\\Proj.snk"), which points two folders up
							// using C# escapes.
							if(textDoc.Selection.FindText("[assembly: AssemblyKeyFile", findOptions) || 
								textDoc.Selection.FindText("[assembly:AssemblyKeyFile", findOptions)) 
							{
								textDoc.Selection.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstColumn, false);
								textDoc.Selection.EndOfLine(true);
								if(textDoc.Selection.FindText("AssemblyKeyFile(\"\")", findOptions))
								{
									textDoc.Selection.Text = "AssemblyKeyFile(\"..\\\\..\\\\" + projectName + ".snk\")";
								}
							}
							else
							{
								textDoc.Selection.GotoLine(textDoc.Selection.BottomLine, false);
								textDoc.Selection.NewLine(1);
								textDoc.Selection.Insert("[assembly: AssemblyKeyFile(\"..\\\\..\\\\" + projectName + 
									".snk\")]", 
									(int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
							}
							break;
						case OBDELIXProjectLang.VB:
							if(textDoc.Selection.FindText("<Assembly: AssemblyKeyFile", findOptions) || 
								textDoc.Selection.FindText("<Assembly:AssemblyKeyFile", findOptions)) 
							{
								textDoc.Selection.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstColumn, false);
								textDoc.Selection.EndOfLine(true);
								if(textDoc.Selection.FindText("AssemblyKeyFile(\"\")", findOptions))
								{
									// VB strings need no escaping, so the written path is
									// ..\..\Proj.snk with single backslashes.
									textDoc.Selection.Text = "AssemblyKeyFile(\"..\\..\\" + projectName + ".snk\")";
								}
							}
							else
							{
								textDoc.Selection.GotoLine(textDoc.Selection.BottomLine, false);
								textDoc.Selection.NewLine(1);
								textDoc.Selection.Insert("<Assembly: AssemblyKeyFile(\"..\\..\\" + projectName + 
									".snk\")>", 
									(int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
							}
							break;
						case OBDELIXProjectLang.CPP:
							if(textDoc.Selection.FindText("[assembly:AssemblyKeyFileAttribute", findOptions) || 
								textDoc.Selection.FindText("[assembly: AssemblyKeyFileAttribute", findOptions)) 
							{
								textDoc.Selection.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstColumn, false);
								textDoc.Selection.EndOfLine(true);
								if(textDoc.Selection.FindText("AssemblyKeyFileAttribute(\"\")", findOptions))
								{
									// For vsVersion "7.0" the C++ attribute is written as
									// AssemblyKeyFileAttribute("..\\Proj.snk"), one folder up; for
									// any other version it holds the bare file name.
									if(NativeMethods.CompareOBDELIXStrings(vsVersion, "7.0"))
									{
										textDoc.Selection.Text = "AssemblyKeyFileAttribute(\"..\\\\" + projectName + 
											".snk\")";
									}
									else
									{
										textDoc.Selection.Text = "AssemblyKeyFileAttribute(\"" + projectName + ".snk\")";
									}
								}
							}
							else
							{
								textDoc.Selection.GotoLine(textDoc.Selection.BottomLine, false);
								textDoc.Selection.NewLine(1);
								if(NativeMethods.CompareOBDELIXStrings(vsVersion, "7.0"))
								{
									// The appended C++ attribute ends with a semicolon, unlike
									// those of the other languages.
									textDoc.Selection.Insert("[assembly:AssemblyKeyFileAttribute(\"..\\\\" + projectName + 
										".snk\")];", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
								}
								else
								{
									textDoc.Selection.Insert("[assembly:AssemblyKeyFileAttribute(\"" + projectName + 
										".snk\")];", (int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
								}
							}
							break;
						case OBDELIXProjectLang.JSharp:
							if(textDoc.Selection.FindText("/** @assembly AssemblyKeyFile", findOptions) || 
								textDoc.Selection.FindText("/**@assembly AssemblyKeyFile", findOptions)) 
							{
								textDoc.Selection.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstColumn, false);
								textDoc.Selection.EndOfLine(true);
								if(textDoc.Selection.FindText("AssemblyKeyFile(\"\")", findOptions))
								{
									textDoc.Selection.Text = "AssemblyKeyFile(\"" + projectName + ".snk\")";
								}
							}
							else
							{
								textDoc.Selection.GotoLine(textDoc.Selection.BottomLine, false);
								textDoc.Selection.NewLine(1);
								textDoc.Selection.Insert("/** @assembly AssemblyKeyFile(\"" + projectName + 
									".snk\") */", 
									(int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
							}
							break;
						case OBDELIXProjectLang.Chrome:
							if(textDoc.Selection.FindText("[assembly: AssemblyKeyFile", findOptions) || 
								textDoc.Selection.FindText("[assembly:AssemblyKeyFile", findOptions)) 
							{
								textDoc.Selection.StartOfLine(vsStartOfLineOptions.vsStartOfLineOptionsFirstColumn, false);
								textDoc.Selection.EndOfLine(true);
								// Chrome uses single-quoted strings, so the empty form searched
								// for is AssemblyKeyFile('').
								if(textDoc.Selection.FindText("AssemblyKeyFile('')", findOptions))
								{
									textDoc.Selection.Text = "AssemblyKeyFile('" + projectName + ".snk')";
								}
							}
							else
							{
								textDoc.Selection.GotoLine(textDoc.Selection.BottomLine, false);
								textDoc.Selection.NewLine(1);
								textDoc.Selection.Insert("[assembly: AssemblyKeyFile('" + projectName + 
									".snk')]", 
									(int)vsInsertFlags.vsInsertFlagsInsertAtEnd);
							}
							break;
					}
				}
				// solName stays empty when the solution file sits in prjDir, or when it is found
				// in neither place. It becomes "Proj\" when a file with the solution's name exists
				// in the parent folder, for example a solution in C:\Work with the project in
				// C:\Work\Proj.
				string solName = string.Empty;
				if(!File.Exists(Path.Combine(prjDir, 
					Path.GetFileName(((Solution)application.Solution).FileName))))
				{
					if(File.Exists(Path.Combine(Path.GetFullPath(Path.Combine(prjDir, @"..\")), 
						Path.GetFileName(((Solution)application.Solution).FileName))))
					{
						solName = projectName + @"\";
					}
				}
				// activeContext is an instance field, and its seven entries are set here before
				// AddShim runs. Slots 1 to 3 hold the project name, the project folder and the
				// directory of application.FullName.
				activeContext = new object[7]; 
				activeContext[0] = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";
				if(prjLang == OBDELIXProjectLang.Chrome) 
				{
					Project buildingProject = projectItems.Parent as Project;
					activeContext[1] = buildingProject.Name;
				}
				else
				{
					activeContext[1] = projectItems.ContainingProject.Name; 
				}
				activeContext[2] = prjDir; 
				activeContext[3] = Path.GetDirectoryName(application.FullName);
				activeContext[4] = false; 
				activeContext[5] = "";
				activeContext[6] = false;
				Project shProj = AddShim(prjType, prjLang, vsVersion, utilsObj, prjDir, projectName, name, solName);
			}
		}
		/// <summary>
		/// Returns true when the registry key for the given project type under HKLM for vsVersion
		/// exists and either its ProjectTemplatesDir or its ItemTemplatesDir value names an
		/// existing directory. A missing value defaults to the empty string, for which
		/// Directory.Exists returns false. No try block surrounds this lookup, so registry errors
		/// reach the caller.
		/// </summary>
		private bool IsLanguageInstalled(string vsVersion, string language) 
		{ 
			using(OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" 
				+ vsVersion + @"\Projects\" + language, false)) 
			{
				// A null CurrentKey is treated as the key being absent.
				if(key.CurrentKey != null) 
				{ 
					string templatesDir = (string)key.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
					if(Directory.Exists(templatesDir))
					{
						return true;
					}
					templatesDir = (string)key.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
					if(Directory.Exists(templatesDir))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Checks one fixed project-type key and only its ProjectTemplatesDir value. An empty value
		/// short-circuits before Directory.Exists, and any exception during the lookup is swallowed
		/// and reported as false.
		/// </summary>
		private bool IsVCInstalled(string vsVersion) 
		{ 
			try
			{
				using(OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false))
				{
					if(key.CurrentKey != null) 
					{ 
						string templatesDir = (string)key.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
						if(templatesDir != string.Empty && Directory.Exists(templatesDir)) { return true; }
					}
				}
			}
			catch{}
			return false;
		}
	}
	#endregion
}
