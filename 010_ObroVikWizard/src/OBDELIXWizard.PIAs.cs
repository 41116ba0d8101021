/*
 * Adds COM interop assemblies to a project that the EnvDTE wizard is creating. AddPIAs walks the
 * target-application flags. For each flag it either copies a bundled interop DLL with CopyPIA or,
 * once FindPIA locates a type library, calls GeneratePIA, which copies a registered assembly from
 * the GAC folder or builds one with tlbimp.exe. Both routes put files in an OfficePIAs folder
 * beside the project file and consult FindDuplicates before adding a reference. Each reference
 * name and path goes into one SortedList, which AddPIAs returns. Errors inside CopyPIA and
 * GeneratePIA are reported through NativeMethods.DoError and do not stop the remaining flags.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
using EnvDTE;

namespace ObroVik.Wizard
{
   public partial class OBDELIXWizard : EnvDTE.IDTWizard, System.Windows.Forms.IWin32Window
   {
      /// <summary>
      /// Returns the public key token of a strong-name key pair file as lowercase hex. The result
      /// is an empty string when the file is missing or the native call fails, and whatever text
      /// was built so far when an exception occurs.
      /// </summary>
      private string ExtractPublicKeyToken(string fileName)
      {
         string strPublicKeyToken = String.Empty;
         if (File.Exists(fileName))
         {
            FileStream pfsFile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            if (pfsFile != null)
            {
               try
               {
                  // StrongNameKeyPair reads the key pair from the stream. Its PublicKey blob is
                  // copied into an HGlobal block because StrongNameTokenFromPublicKey takes a
                  // pointer to unmanaged memory.
                  StrongNameKeyPair strongNameKeyPair = new StrongNameKeyPair(pfsFile);
                  IntPtr ptrPublicKeyToken = IntPtr.Zero;
                  int nPublicKeyTokenLength = 0;
                  IntPtr ptrData = Marshal.AllocHGlobal(strongNameKeyPair.PublicKey.Length);

                  Marshal.Copy(strongNameKeyPair.PublicKey, 0, ptrData, strongNameKeyPair.PublicKey.Length);

                  // The native call allocates the token buffer itself and returns its pointer and
                  // length through the ref arguments. On failure, the Win32 last error is shown in
                  // a message box owned by this wizard window, and the token stays empty.
                  if (StrongNameTokenFromPublicKey(ptrData, strongNameKeyPair.PublicKey.Length, ref ptrPublicKeyToken, ref nPublicKeyTokenLength))
                  {
                     byte[] abPublicKeyToken = new byte[nPublicKeyTokenLength];
                     Marshal.Copy(ptrPublicKeyToken, abPublicKeyToken, 0, nPublicKeyTokenLength);

                     // Builds the text one byte at a time: ToString("x") writes values under 16 as
                     // a single digit, and the else branch adds a "0" in front of bytes that are
                     // not above WM_PAINT. For example, byte 0xA5 gives "a5".
                     for (int nIndex = 0; nIndex < abPublicKeyToken.Length; nIndex++)
                     {
                        if (abPublicKeyToken[nIndex] > WM_PAINT)
                           strPublicKeyToken += abPublicKeyToken[nIndex].ToString("x");
                        else
                           strPublicKeyToken += "0" + abPublicKeyToken[nIndex].ToString("x");
                     }
                  }
                  else
                     MessageBox.Show(this, "Public key token extracting error (ErrorCode: " + Marshal.GetLastWin32Error().ToString() + ").", 
                        "ObroVik .NET Wizard", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                  // Both unmanaged blocks are released only after the token bytes are in the
                  // managed array. The token buffer goes back through StrongNameFreeBuffer because
                  // the native call allocated it, not FreeHGlobal.
                  Marshal.FreeHGlobal(ptrData);
                  StrongNameFreeBuffer(ptrPublicKeyToken);
                  pfsFile.Close();
               }
               catch (Exception ex)
               {
                  // Any exception, such as one from a malformed key file, is reported here and is
                  // not rethrown.
                  NativeMethods.DoError(this, ex);
               }
            }
         }
         return strPublicKeyToken;
      }

      /// <summary>
      /// Returns the major version number taken from the CurVer default value of the
      /// Excel.Application ProgID. It falls back to the Word.Application key, and then to 9.
      /// </summary>
      private int GetOfficeVersion()
      {
         try
         {
            using (OBDELIXRegistry reg = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false))
            {
               if (reg.CurrentKey != null)
               {
                  // Example: the value "Excel.Application.11" has its last '.' at index 17.
                  // Remove(0, 18) leaves "11", which converts to 11. If the fallback text
                  // "Excel.Application.9" is returned instead, the result is 9.
                  String desc = reg.CurrentKey.GetValue("", "Excel.Application.9").ToString();
                  int lastDrop = desc.LastIndexOf(".");
                  if (lastDrop >= 0)
                  {
                     desc = desc.Remove(0, lastDrop + 1);
                     return Convert.ToInt32(desc);
                  }
               }
            }

            // Reached only when the first key is absent or its value has no '.'. The second key is
            // parsed the same way.
            using (OBDELIXRegistry reg = OBDELIXRegistry.ClassesRoot.OpenKey(@"Word.Application\CurVer", false))
            {
               if (reg.CurrentKey != null)
               {
                  String desc = reg.CurrentKey.GetValue("", "Word.Application.9").ToString();
                  int lastDrop = desc.LastIndexOf(".");
                  if (lastDrop >= 0)
                  {
                     desc = desc.Remove(0, lastDrop + 1);
                     return Convert.ToInt32(desc);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // A suffix that is not a number makes Convert.ToInt32 throw. The error is reported and
            // the method falls through to return 9.
            NativeMethods.DoError(this, ex);
         }
         return 9;
      }

      private string BuildFullPIAPath(string fullName)
      {
         string strPiaFullPath = String.Empty;
         fullName = fullName.Replace(" ", String.Empty);
         string[] strParams = fullName.Split(new char[] { ',' });
         // The parent of the system folder plus assembly\GAC. GetFullPath collapses the ".." so
         // the result is absolute.
         strPiaFullPath = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"..\assembly\GAC"));
         strPiaFullPath = Path.Combine(strPiaFullPath, strParams[0]);
         // Only the text after '=' is kept: part 1 gives the version folder and part 3 the token;
         // part 2 (culture) is not used.
         string strFolder1 = strParams[1].Split(new char[] { '=' })[1];
         string strFolder2 = strParams[3].Split(new char[] { '=' })[1];
         strPiaFullPath = Path.Combine(strPiaFullPath, strFolder1 + "__" + strFolder2);
         strPiaFullPath = Path.Combine(strPiaFullPath, strParams[0] + ".dll");
         return strPiaFullPath;
      }

      private string GetDisplayName(string fullName)
      {
         fullName = fullName.Replace(" ", String.Empty);
         string[] strParams = fullName.Split(new char[] { ',' });
         return strParams[0];
      }

      /// <summary>
      /// Copies a prebuilt interop DLL into the project's OfficePIAs folder. It adds a reference to
      /// the copy unless a reference of that name already exists or addReference is false. When no
      /// reference is added, the file name without extension is mapped to the local copy in
      /// piaList, unless that key is already there.
      /// </summary>
      private void CopyPIA(string interopName, OBDELIXProjectLang lang, string obdelixPIADir, References references, 
         SortedList piaList, bool addReference)
      {
         string pia;
         Reference reference = null;
         object projectObj = null;
         Project project = null;
         try
         {
            // Bundled DLLs are read from the "Interop Assemblies" folder beside obdelixPIADir, not
            // from obdelixPIADir itself.
            obdelixPIADir = Path.Combine(obdelixPIADir, @"..\Interop Assemblies");
            // For C++ projects, Parent is read as a plain object and its Object property is
            // fetched by reflection to reach the Project. Other languages reach it through
            // ContainingProject.
            if (lang == OBDELIXProjectLang.CPP)
            {
               projectObj = references.Parent;
               project = projectObj.GetType().InvokeMember("Object",
                  BindingFlags.GetProperty ,
                  null ,
                  projectObj ,
                  null) as Project;
            }
            else
            {
               project = references.ContainingProject as Project;
               projectObj = project.Object;
            }
            // OfficePIAs sits next to the project file. A DLL already there is kept and not
            // overwritten, so later runs reuse earlier copies.
            string projectPath = Path.GetDirectoryName(project.FullName);
            string piaPath = Path.Combine(projectPath, "OfficePIAs");
            if (!(Directory.Exists(piaPath)))
               Directory.CreateDirectory(piaPath);
            string pathInOfficePIAs = Path.Combine(piaPath, interopName);
            if (!(File.Exists(pathInOfficePIAs)))
               File.Copy(Path.Combine(obdelixPIADir, interopName), pathInOfficePIAs);
            pia = Path.GetFileNameWithoutExtension(interopName);

            // The duplicate check uses the file name without extension; for example,
            // "Interop.Excel.dll" is checked as "Interop.Excel".
            if (FindDuplicates(pia, references) == false && addReference != false)
            {
               reference = references.Add(pathInOfficePIAs);
               if (reference != null)
               {
                  // Only Chrome projects get CopyLocal set explicitly.
                  if (lang == OBDELIXProjectLang.Chrome)
                     reference.CopyLocal = true;
                  String pstrName = Convert.ToString(reference.Name);
                  // Keyed by the name the reference reports. The SortedList indexer replaces any
                  // earlier entry with the same key.
                  piaList[pstrName] = reference.Path;
               }
               else
                  throw new ApplicationException("Can't add the '" + interopName + "' PIA to the project.");
            }
            else
               if (!piaList.Contains(pia))
                  piaList[pia] = pathInOfficePIAs;
         }
         catch (Exception ex)
         {
            // Errors stop here instead of propagating, so AddPIAs goes on with the next assembly.
            NativeMethods.DoError(this, ex);
         }
      }

      /// <summary>
      /// Adds one interop assembly by one of two routes. With a non-empty piaFullName, the
      /// registered assembly is copied from the GAC folder into OfficePIAs and referenced.
      /// Otherwise, tlbimp.exe converts the type library at tlbFullPath into
      /// OfficePIAs\interopName, optionally signed with a temporary key, and the DLLs in that
      /// folder are then referenced.
      /// </summary>
      private void GeneratePIA(string interopName, string _namespace, OBDELIXProjectLang lang, string piaFullName, References references, 
         string tlbFullPath, string tlbID, int major, int minor, int localID,
         string snFullPath, bool allowSigh, SortedList piaList, string vsVersion)
      {
         string displayName;
         Reference reference = null;
         try
         {
            string[] piaFiles;
            object projectObj = null;
            Project project = null;
            // tlbimp.exe is expected in the same folder as the file given by snFullPath.
            string tlbimpFullPath = Path.Combine(Path.GetDirectoryName(snFullPath), "tlbimp.exe");
            // Same project lookup as in CopyPIA. projectObj is kept because CreateSNKFile takes
            // it.
            if (lang == OBDELIXProjectLang.CPP)
            {
               projectObj = references.Parent;
               project = projectObj.GetType().InvokeMember("Object",
                  BindingFlags.GetProperty,
                  null,
                  projectObj,
                  null) as Project;
            }
            else
            {
               project = references.ContainingProject as Project;
               projectObj = project.Object;
            }
            string projectPath = Path.GetDirectoryName(project.FullName);
            string piaPath = Path.Combine(projectPath, "OfficePIAs");
            if (!(Directory.Exists(piaPath)))
               Directory.CreateDirectory(piaPath);
            if (piaFullName != String.Empty)
            {
               displayName = GetDisplayName(piaFullName);
               // If the simple name is already referenced, nothing is copied, and piaList maps
               // that name to the GAC path instead of a local copy.
               if (FindDuplicates(displayName, references) == false)
               {
                  string realPiaFullName = BuildFullPIAPath(piaFullName);
                  string modifiedPiaFullName = Path.Combine(piaPath, Path.GetFileName(realPiaFullName));
                  // A full name whose file is missing from the GAC folder is raised as an error
                  // before anything is copied.
                  if (!(File.Exists(realPiaFullName)))
                     throw new ApplicationException("The '" + piaFullName + "' PIA is registered in the system registry but it doesn't exist in the GAC folder.");

                  if (!(File.Exists(modifiedPiaFullName)))
                     File.Copy(realPiaFullName, modifiedPiaFullName);
                  reference = references.Add(modifiedPiaFullName);
                  if (reference != null)
                  {
                     string piaName = reference.Name;
                     piaList[piaName] = reference.Path;
                     // When vsVersion matches "10.0", EmbedInteropTypes is set to false through
                     // reflection on the reference object. The assembly is then referenced
                     // normally instead of having its types embedded.
                     if (NativeMethods.CompareOBDELIXStrings(vsVersion, "10.0"))
                        reference.GetType().InvokeMember(
                           "EmbedInteropTypes" ,
                           BindingFlags.SetProperty,
                           null ,
                           reference ,
                           new object[] { false } );
                  }
                  else
                     throw new ApplicationException("Can't add the '" + piaFullName + "' PIA to the project.");
               }
               else
                  if (!piaList.Contains(displayName))
                     piaList[displayName] = BuildFullPIAPath(piaFullName);
            }
            else
            {
               string piaSnkPath = Path.Combine(piaPath, "pia.snk");
               string pathOfficePIAs = Path.Combine(piaPath, interopName);
               // If the generated assembly already exists, the method returns at once: no tool
               // run, no new reference and no piaList entry.
               if (File.Exists(pathOfficePIAs))
                  return;
               try
               {
                  // CreateSNKFile is expected to leave pia.snk in OfficePIAs. If it is missing, an
                  // error is raised before tlbimp runs.
                  if (allowSigh)
                  {
                     CreateSNKFile(projectObj, snFullPath, piaPath, "pia");
                     if (!(File.Exists(piaSnkPath)))
                        throw new ApplicationException("Can't create a new key pair to sign the interop assembly.");
                  }
                  System.Diagnostics.Process tlbimpProcess = null;
                  try
                  {
                     tlbimpProcess = new System.Diagnostics.Process();
                     tlbimpProcess.StartInfo.FileName = tlbimpFullPath;
                     // tlbimp writes to OfficePIAs\interopName under the given namespace; the
                     // signed variant adds pia.snk as the key file.
                     if (allowSigh)
                        tlbimpProcess.StartInfo.Arguments = "/nologo /silent \"" + tlbFullPath + "\" /keyfile:\"" + piaSnkPath +
                           "\" /out:\"" + pathOfficePIAs + "\" /namespace:" + _namespace;
                     else
                        tlbimpProcess.StartInfo.Arguments = "/nologo /silent \"" + tlbFullPath +
                           "\" /out:\"" + pathOfficePIAs + "\" /namespace:" + _namespace;
                     // The tool runs hidden through the shell, and WaitForExit blocks until it
                     // ends. Its exit code is not read; instead, the output file is checked for
                     // existence afterwards.
                     tlbimpProcess.StartInfo.UseShellExecute = true;
                     tlbimpProcess.StartInfo.RedirectStandardOutput = false;
                     tlbimpProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                     tlbimpProcess.Start();
                     tlbimpProcess.WaitForExit();
                  }
                  finally
                  {
                     if (tlbimpProcess != null)
                     {
                        tlbimpProcess.Close();
                        tlbimpProcess.Dispose();
                     }
                  }
               }
               finally
               {
                  // pia.snk is deleted in a finally block, so it does not stay in the project
                  // folder even when key creation or tlbimp fails.
                  if (File.Exists(piaSnkPath))
                     File.Delete(piaSnkPath);
               }

               if (!(File.Exists(pathOfficePIAs)))
                  throw new ApplicationException("Can't create the '" + pathOfficePIAs + "' assembly.");

               // Every file in OfficePIAs is visited, because tlbimp can write interop assemblies
               // for referenced type libraries beside the main output. Files from earlier calls
               // are visited too, and FindDuplicates keeps them from being added twice.
               piaFiles = Directory.GetFiles(piaPath);
               for (int index = 0; index < piaFiles.Length; index++)
               {
                  reference = null;
                  if(NativeMethods.CompareOBDELIXStrings(Path.GetFileName(piaFiles[index]), interopName))
                  {
                     // The main output is added without a duplicate check.
                     reference = references.Add(pathOfficePIAs);
                     if (reference != null)
                     {
                        if (lang == OBDELIXProjectLang.Chrome)
                           reference.CopyLocal = true;
                        string piaName = reference.Name;
                        piaList[piaName] = reference.Path;
                     }
                     else
                        throw new ApplicationException("Can't add the '" + pathOfficePIAs + "' assembly to the project.");
                  }
                  else
                  {
                     try
                     {
                        // STDOLE.DLL in this folder is never referenced. Other files are added
                        // unless a reference of the same name exists; in that case piaList maps
                        // the name to the file. Errors on these extra files are swallowed so the
                        // loop continues.
                        if (!(NativeMethods.CompareOBDELIXStrings(Path.GetFileName(piaFiles[index]), "STDOLE.DLL")))
                        {
                           displayName = Path.GetFileNameWithoutExtension(piaFiles[index]);
                           if (FindDuplicates(displayName, references) == false)
                           {
                              reference = references.Add(piaFiles[index]);
                              if (reference != null)
                              {
                                 if(lang == OBDELIXProjectLang.Chrome)
                                    reference.CopyLocal = true;
                                 string piaName = reference.Name;
                                 piaList[piaName] = reference.Path;
                              }
                           }
                           else
                              if (!piaList.Contains(displayName))
                                 piaList[displayName] = piaFiles[index];
                        }
                     }
                     catch
                     {}
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // As in CopyPIA, errors are reported here and not rethrown.
            NativeMethods.DoError(this, ex);
         }
      }

      /// <summary>
      /// Reports whether the project already has a reference with this name, using
      /// CompareOBDELIXStrings. Items are indexed from 1 as the collection requires. Any exception
      /// is treated as "not found".
      /// </summary>
      private bool FindDuplicates(string name, References references)
      {
         bool retVal = false;
         try
         {
            Reference reference = null;
            string refName = String.Empty;
            // The count is read once before the loop, and the loop stops at the first match.
            int refCount = references.Count;
            for (int index = 1; index <= refCount; index++)
            {
               reference = references.Item(index);
               refName = reference.Name;
               if(NativeMethods.CompareOBDELIXStrings(name, refName))
               {
                  retVal = true;
                  break;
               }
            }
         }
         catch
         { }
         return retVal;
      }

      /// <summary>
      /// Adds interop references for every application flag set in targetApps and returns the
      /// name-to-path list. With office2000Support, bundled DLLs are copied through CopyPIA.
      /// Otherwise, FindPIA looks up the type library by the GUID given with each flag, and
      /// GeneratePIA runs only when that lookup succeeds. A flag whose lookup fails adds nothing.
      /// </summary>
      private SortedList AddPIAs(OBDELIXProjectLang lang, TargetApplications targetApps, References references, 
         string snFullPath, bool allowSigh, bool office2000Support, string obdelixBinDir, string vsVersion)
      {
         bool addPublisher = false;
         int major, minor, localID;
         SortedList piaList = new SortedList();
         string tlbFullPath, tlbID, strPiaFullPath;
         // Each flag is tested on its own, so one call can add several applications.
         // Per-application assemblies come first and the shared ones last.
         if ((targetApps & TargetApplications.ohaExcel) == TargetApplications.ohaExcel)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.Excel.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{00020813-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Excel.dll", "Interop.Excel", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaWord) == TargetApplications.ohaWord)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.Word.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{00020905-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Word.dll", "Interop.Word", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaOutlook) == TargetApplications.ohaOutlook)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.Outlook.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{00062FFF-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Outlook.dll", "Interop.Outlook", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaPowerPoint) == TargetApplications.ohaPowerPoint)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.PowerPoint.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{91493440-5A91-11CF-8700-00AA0060263B}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.PowerPoint.dll", "Interop.PowerPoint", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaAccess) == TargetApplications.ohaAccess)
         {
            if (office2000Support)
            {
               // In bundled mode some flags bring extra DLLs: Access adds DAO and ADODB, FrontPage
               // adds FrontPageEditor, and InfoPath adds MSXML2. In the generated route only the
               // main library is imported, and any extra tlbimp output is picked up by
               // GeneratePIA's folder scan.
               CopyPIA("Interop.Access.dll", lang, obdelixBinDir, references, piaList, true);
               CopyPIA("Interop.DAO.dll", lang, obdelixBinDir, references, piaList, true);
               CopyPIA("Interop.ADODB.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{4AFFC9A0-5F99-101B-AF4E-00AA003F0F07}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Access.dll", "Interop.Access", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaProject) == TargetApplications.ohaProject)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.MSProject.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{A7107640-94DF-1068-855E-00DD01075445}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.MSProject.dll", "Interop.MSProject", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaFrontPage) == TargetApplications.ohaFrontPage)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.FrontPage.dll", lang, obdelixBinDir, references, piaList, true);
               CopyPIA("Interop.FrontPageEditor.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{3824BCD5-7042-11CE-8E17-0020AF9F9648}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.FrontPage.dll", "Interop.FrontPage", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaMapPoint) == TargetApplications.ohaMapPoint)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.MapPoint.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{15A40120-24D2-4FDB-8155-5F65FCE7017F}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.MapPoint.dll", "Interop.MapPoint", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaVisio) == TargetApplications.ohaVisio)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.Visio.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{00021A98-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Visio.dll", "Interop.Visio", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaPublisher) == TargetApplications.ohaPublisher)
         {
            if (office2000Support)
            {
               // Records that Publisher was copied in bundled mode, which changes how the shared
               // Office assemblies are added below.
               addPublisher = true;
               CopyPIA("Interop.Publisher.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{0002123C-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.Publisher.dll", "Interop.Publisher", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         if ((targetApps & TargetApplications.ohaInfoPath) == TargetApplications.ohaInfoPath)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.InfoPath.dll", lang, obdelixBinDir, references, piaList, true);
               CopyPIA("Interop.MSXML2.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else if (FindPIA("{FD34A360-115F-43CA-8D6F-BBD45FD6F828}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
               GeneratePIA("Interop.InfoPath.dll", "Interop.InfoPath", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
         }
         // Any flag set brings the shared VBIDE and Office assemblies after the per-application
         // ones.
         if (targetApps != 0)
         {
            if (office2000Support)
            {
               CopyPIA("Interop.VBIDE.dll", lang, obdelixBinDir, references, piaList, true);
               // With Publisher, Interop.Office.dll is copied without a reference (its file-name
               // key still goes into piaList) and Office.dll is referenced instead. Without
               // Publisher, Interop.Office.dll itself is referenced.
               if (addPublisher)
               {
                  CopyPIA("Interop.Office.dll", lang, obdelixBinDir, references, piaList, false);
                  CopyPIA("Office.dll", lang, obdelixBinDir, references, piaList, true);
               }
               else
                  CopyPIA("Interop.Office.dll", lang, obdelixBinDir, references, piaList, true);
            }
            else
            {
               // In the generated route the shared libraries are imported as VBIDE.dll and
               // Office.dll. If a file of that name already exists in OfficePIAs and no registered
               // assembly is found, GeneratePIA returns early for it.
               if (FindPIA("{0002E157-0000-0000-C000-000000000046}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
                  GeneratePIA("VBIDE.dll", "VBIDE", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);

               if (FindPIA("{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}", out tlbFullPath, out tlbID, out major, out minor, out localID, out strPiaFullPath))
                  GeneratePIA("Office.dll", "Office", lang, strPiaFullPath, references, tlbFullPath, tlbID, major, minor, localID, snFullPath, allowSigh, piaList, vsVersion);
            }
         }
         return piaList;
      }
   }
}
