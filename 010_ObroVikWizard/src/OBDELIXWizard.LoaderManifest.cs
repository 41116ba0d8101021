/*
 * Writes the loader manifest for a newly generated add-in project into loaderDir. When vsto is
 * true it writes "vstoloader.manifest", which holds an assembly identity, a Startup entry point
 * that invokes the add-in's entry class, and a dependency installed from the assembly's DLL.
 * Otherwise it writes "adxloader.dll.manifest", which holds the assembly identity and fixed loader
 * settings. Any exception is reported rather than rethrown.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Resources;
using EnvDTE;
namespace ObroVik.Wizard
{
    public partial class OBDELIXWizard : IDTWizard, IWin32Window
    {
		private void CreateLoaderManifest(string loaderDir, string assemblyName, 
            bool vsto, OBDELIXNewProjectType projectType)
		{
			XmlTextWriter manifestWriter = null;
			try
			{
                // The bare name is kept here because the else branch may append a PublicKeyToken
                // to assemblyName, and xllClass must use the name without it.
                string assemblyNameWithExtension = assemblyName;

				if (vsto)
				{
					string manifestFolder = Path.Combine(loaderDir, @"..\");
					string vstoFile = Path.Combine(loaderDir, @"vstoloader.manifest");
					// Any existing manifest is removed before it is written again.
					if (File.Exists(vstoFile))
						File.Delete(vstoFile);

                    manifestWriter = new XmlTextWriter(vstoFile, System.Text.Encoding.UTF8);
					manifestWriter.Formatting = Formatting.Indented;
					manifestWriter.WriteStartDocument();
					manifestWriter.WriteStartElement("assembly");
					manifestWriter.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:asm.v1");
					manifestWriter.WriteAttributeString("xmlns:asmv2", "urn:schemas-microsoft-com:asm.v2");
					manifestWriter.WriteAttributeString("manifestVersion", "1.0");

					manifestWriter.WriteStartElement("assemblyIdentity");
					// For "MyAddin" this writes "MyAddin.dll".
					manifestWriter.WriteAttributeString("name", assemblyName + ".dll");
					manifestWriter.WriteAttributeString("version", "1.0.0.0");
					manifestWriter.WriteEndElement();

					manifestWriter.WriteStartElement("asmv2:entryPoint");
					manifestWriter.WriteAttributeString("name", "Startup");
					// "dependency0" must match the asmv2:name written below, which ties this entry
					// point to the dependent assembly.
					manifestWriter.WriteAttributeString("dependencyName", "dependency0");
					manifestWriter.WriteStartElement("asmv2:clrClassInvocation");
					// The class is the assembly name plus ".OBDELIXAddinEntryPoint", e.g.
					// "MyAddin.OBDELIXAddinEntryPoint".
					manifestWriter.WriteAttributeString("class", assemblyName + ".OBDELIXAddinEntryPoint");
					manifestWriter.WriteEndElement();
					manifestWriter.WriteEndElement();

					manifestWriter.WriteStartElement("asmv2:dependency");
					manifestWriter.WriteAttributeString("asmv2:name", @"dependency0");
					manifestWriter.WriteStartElement("asmv2:dependentAssembly");
					manifestWriter.WriteStartElement("assemblyIdentity");
					// This strips only the last dotted part. "MyAddin" stays "MyAddin", but
					// "My.Addin" becomes "My".
					manifestWriter.WriteAttributeString("name", Path.GetFileNameWithoutExtension(assemblyName));
					manifestWriter.WriteAttributeString("version", "1.0.0.0");
					manifestWriter.WriteEndElement();

					manifestWriter.WriteStartElement("asmv2:installFrom");
					manifestWriter.WriteAttributeString("codebase", assemblyName + ".dll");
					manifestWriter.WriteEndElement();
					manifestWriter.WriteEndElement();

					manifestWriter.Flush();
				}
				else
				{
					// This is the parent folder of loaderDir, where the strong-name key file is
					// looked up.
					string manifestFolder = Path.Combine(loaderDir, @"..\");
					string adxloaderFile = Path.Combine(loaderDir, @"adxloader.dll.manifest");
					if (File.Exists(adxloaderFile))
						File.Delete(adxloaderFile);

                    manifestWriter = new XmlTextWriter(adxloaderFile, System.Text.Encoding.UTF8);
					manifestWriter.Formatting = Formatting.Indented;
					manifestWriter.WriteStartDocument();
					manifestWriter.WriteStartElement("configuration");
					manifestWriter.WriteStartElement("assemblyIdentity");

					// If a token is found, the name becomes, for example, "MyAddin,
					// PublicKeyToken=" followed by the token. An empty token leaves the name
					// unchanged.
					string publicKeyToken = ExtractPublicKeyToken(Path.Combine(manifestFolder, assemblyName + ".snk"));
					if (publicKeyToken != String.Empty)
						assemblyName = assemblyName + ", PublicKeyToken=" + publicKeyToken;

					manifestWriter.WriteAttributeString("name", assemblyName);

                    // XLL add-ins also get xllClass, for example "MyAddin.XLLModule".
                    if (projectType == OBDELIXNewProjectType.XLLAddin)
                        manifestWriter.WriteAttributeString("xllClass", assemblyNameWithExtension + ".XLLModule");

					manifestWriter.WriteEndElement();
					manifestWriter.WriteStartElement("loaderSettings");
					manifestWriter.WriteAttributeString("generateLogFile", "true");
					manifestWriter.WriteAttributeString("shadowCopyEnabled", "true");
					manifestWriter.WriteAttributeString("privileges", "user");
					manifestWriter.WriteAttributeString("configFileName", "app.config");
					manifestWriter.WriteEndElement();
					manifestWriter.WriteEndElement();
					manifestWriter.Flush();
				}
			}
			catch (Exception ex)
			{
				// The failure is shown but not rethrown, so the caller continues either way.
				NativeMethods.DoError(this, ex);
			}
			finally
			{
				// The writer is null if the failure happened before it was created.
				if (manifestWriter != null) manifestWriter.Close();
			}
		}
    }
}
