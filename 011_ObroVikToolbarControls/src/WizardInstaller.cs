/*
 * Writes or removes IDE wizard files and registry entries for one IDE version chosen by an index
 * string. For versions 7.1 and 8.0, a COM object created from a ProgID supplies template text per
 * item id, and RenderFile writes each text to a file under the language-specific folders that
 * VSADXPaths returns. DeleteWizardsForOneVersion removes the same files, so both directions rely
 * on the shared file-name fields. For the D9 index, a key under HKLM must hold a RootDir before
 * entries are written to or removed from HKCU.
 */
using System;
using ObroVik.OL;
using PelteLor;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;

namespace ObroVik.ToolbarControls
{
  #region WizardInstaller class
  internal class WizardInstaller
  {
    /// <summary>
    /// These names are used both when writing and when deleting, so changing one would leave files
    /// from an earlier install behind.
    /// </summary>
    internal static string obdelixOLNewFolderForm_vsz_FileName = "ADXOLNewFolderForm.vsz";
    internal static string obdelixOLNewFolderForm_vsdir_FileName = "ADXOLNewFolderForm.vsdir";
    internal static string obdelixOLItems_vsdir_FileName = "ADXOLItems.vsdir";
    
    /// <summary>
    /// The three checks are separate ifs, not else-ifs, and an index matching none of the constants
    /// writes nothing.
    /// </summary>
    internal static void CreateWizards(string index, string wizarduifile)
    {
      if (index == Consts.index_2003)
      {
        CreateWizardsForOneVersion("7.1", wizarduifile);
      }
      if (index == Consts.index_2005)
      {
        CreateWizardsForOneVersion("8.0", wizarduifile);
      }
      if (index == Consts.index_D9)
      {
        RegisterDelphi9Wizards(wizarduifile);
      }
    }

    internal static void DeleteWizards(string index)
    {
      if (index == Consts.index_2003)
      {
        DeleteWizardsForOneVersion("7.1");
      }
      if (index == Consts.index_2005)
      {
        DeleteWizardsForOneVersion("8.0");
      }
      if (index == Consts.index_D9)
      {
        UnregisterDelphi9Wizards();
      }
    }

    /// <summary>
    /// Proceeds only when the HKLM BDS 3.0 key exists and its RootDir value is non-empty, then
    /// removes the Consts.ADXXName subtree from the HKCU AssemblyFolders key. Every exception is
    /// swallowed.
    /// </summary>
    internal static void UnregisterDelphi9Wizards()
    {
      RegistryKey rk = null;
      try
      {
        string strBDSPath = string.Empty;
        rk = Registry.LocalMachine.OpenSubKey(@"Software\Borland\BDS\3.0", false);
        if (rk != null)
        {
          strBDSPath = (string)rk.GetValue("RootDir", string.Empty);
          rk.Close();
          if (strBDSPath != string.Empty)
          {
            rk = Registry.CurrentUser.OpenSubKey(@"Software\Borland\BDS\3.0\AssemblyFolders", true);
            if (rk != null)
            {
              // DeleteSubKeyTree throws when the subtree is absent; the catch below absorbs that
              // and closes rk.
              rk.DeleteSubKeyTree(Consts.ADXXName);
              rk.Close();
            }
          }
        }
      }
      catch
      {
        if (rk != null)
        {
          rk.Close();
        }
      }
    }

    /// <summary>
    /// Writes two HKCU entries: a value named by the full wizard path whose data is
    /// Consts.ADXXName, and a key named Consts.ADXXName whose default value is the wizard's folder.
    /// For example, a wizardfile of C:\W\x.dll gives the default value C:\W.
    /// </summary>
    internal static void RegisterDelphi9Wizards(string wizardfile)
    {
      RegistryKey rk = null;
      try
      {
        string strBDSPath = string.Empty;
        rk = Registry.LocalMachine.OpenSubKey(@"Software\Borland\BDS\3.0", false);
        if (rk != null)
        {
          strBDSPath = (string)rk.GetValue("RootDir", string.Empty);
          rk.Close();
          if (strBDSPath != string.Empty)
          {
            rk = Registry.CurrentUser.CreateSubKey(@"Software\Borland\BDS\3.0\Known IDE Assemblies");
            if (rk != null)
            {
              rk.SetValue(wizardfile, Consts.ADXXName);
              rk.Close();
              rk = Registry.CurrentUser.CreateSubKey(@"Software\Borland\BDS\3.0\AssemblyFolders\" + Consts.ADXXName);
              if (rk != null)
              {
                rk.SetValue(string.Empty, Path.GetDirectoryName(wizardfile));
                rk.Close();
              }
            }
          }
        }
      }
      catch
      {
        if (rk != null)
        {
          rk.Close();
        }
      }
    }

    internal static void RegisterDelphi10Wizards(string wizarduifile)
    {
    }

    /// <summary>
    /// suffix is 1 for 7.1 and 2 for 8.0, and each item id adds it to a per-language base: 6100 for
    /// C#, 6200 for VB and 6300 for J#. For 7.1, the C# block asks for 6101 with second argument 1
    /// for the .vsz file, 61010 with 2 for the items .vsdir, and 6101 with 2 for the
    /// new-folder-form .vsdir. The J# block asks only for 6301 with 1 and 6301 with 2. Any other
    /// version goes to OBDELIXExceptionManager.DoError.
    /// </summary>
    internal static void CreateWizardsForOneVersion(string vsVersion, string wizarduifile)
    {
      object oADXVSUtils = null;
      int suffix = 0;
      switch (vsVersion)
      {
        case "7.1":
          suffix = 1;
          break;
        case "8.0":
          suffix = 2;
          break;
        default:
          OBDELIXExceptionManager.DoError(new Exception("Version has not defined."), null, @"CreateWizards");
          break;
      }
      try
      {
        // throwOnError true makes an unregistered ProgID throw here, before oADXVSUtils is set, so
        // the finally block has nothing to release. The object is then driven by late binding
        // through InvokeMember.
        Type tADXVSUtils = Type.GetTypeFromProgID("ADXOLUtils.VelbeNiaGenerator", true);
        oADXVSUtils = Activator.CreateInstance(tADXVSUtils);
        // An IsRegistered value of 2 shows a stop message and throws, so no file is written; the
        // finally block still releases the COM object.
        if (Convert.ToInt32(oADXVSUtils.GetType().InvokeMember("IsRegistered", BindingFlags.GetProperty,
          null, oADXVSUtils, null)) == 2)
        {
          MessageBox.Show("ObroVik Extensions for Outlook is not activated!", "ObroVik .NET Extensions for Outlook", 
            MessageBoxButtons.OK, MessageBoxIcon.Stop);
          throw new Exception("ObroVik Extensions for Outlook is not activated!");
        }

        string data;
        // Each language block runs only when VSADXPaths gives a non-empty templates path for that
        // language and version.
        if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
        {
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { (6100 + suffix), 1 }));
          if (data != string.Empty)
          {
            // The .vsz text is written without substitution, because both arrays are empty.
            RenderFile(data, Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName), new string[0], new string[0]);
          }
          
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { ((6100 + suffix) * 10), 2 }));
          if (data != string.Empty)
          {
            // Every [%wizardui%] in the .vsdir text is replaced with wizarduifile before writing.
            // The path built with true gets the items file, and the path built with false gets the
            // new-folder-form file.
            RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), obdelixOLItems_vsdir_FileName), new string[] { "[%wizardui%]" }, new string[] { wizarduifile });
          }
          
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { ((6100 + suffix)), 2 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), obdelixOLNewFolderForm_vsdir_FileName), new string[] { "[%wizardui%]" }, new string[] { wizarduifile });
          }
        }
        
        if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
        {
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { (6200 + suffix), 1 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName), new string[0], new string[0]);
          }
          
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { ((6200 + suffix) * 10), 2 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), obdelixOLItems_vsdir_FileName), new string[] { "[%wizardui%]" }, new string[] { wizarduifile });
          }

          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { ((6200 + suffix)), 2 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), obdelixOLNewFolderForm_vsdir_FileName), new string[] { "[%wizardui%]" }, new string[] { wizarduifile });
          }
        }
        
        if (VSADXPaths.JSharpItemsTemplatesPath(vsVersion) != string.Empty)
        {
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { (6300 + suffix), 1 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.JSharpItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName), new string[0], new string[0]);
          }
          
          data = Convert.ToString(oADXVSUtils.GetType().InvokeMember("GetItemData", BindingFlags.GetProperty,
            null, oADXVSUtils, new object[] { (6300 + suffix), 2 }));
          if (data != string.Empty)
          {
            RenderFile(data, Path.Combine(VSADXPaths.JSharpOBDELIXOutlookItemsPath(vsVersion), obdelixOLNewFolderForm_vsdir_FileName), new string[] { "[%wizardui%]" }, new string[] { wizarduifile });
          }
        }
      }
      finally
      {
        if (oADXVSUtils != null)
        {
          Marshal.ReleaseComObject(oADXVSUtils);
        }
      }
    }

    /// <summary>
    /// Deletes the same files CreateWizardsForOneVersion writes, under the same non-empty path
    /// checks, then deletes the new-folder-form directory of each language.
    /// </summary>
    internal static void DeleteWizardsForOneVersion(string vsVersion)
    {
      // new PROGRAMMATIC! UNINSTALL the wizards!
      if (VSADXPaths.CSharpItemsTemplatesPath(vsVersion) != string.Empty)
      {
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName));
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, true), obdelixOLItems_vsdir_FileName));
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false), obdelixOLNewFolderForm_vsdir_FileName));
        FileInstaller.DeleteDir(VSADXPaths.CSharpOBDELIXOutlookItemsPath(vsVersion, false));
      }
      if (VSADXPaths.VBItemsTemplatesPath(vsVersion) != string.Empty)
      {
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName));
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, true), obdelixOLItems_vsdir_FileName));
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false), obdelixOLNewFolderForm_vsdir_FileName));
        FileInstaller.DeleteDir(VSADXPaths.VBADXOutlookItemsPath(vsVersion, false));
      }
      if (VSADXPaths.JSharpItemsTemplatesPath(vsVersion) != string.Empty)
      {
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.JSharpItemsTemplatesPath(vsVersion), obdelixOLNewFolderForm_vsz_FileName));
        FileInstaller.DeleteFile(Path.Combine(VSADXPaths.JSharpOBDELIXOutlookItemsPath(vsVersion), obdelixOLNewFolderForm_vsdir_FileName));
        FileInstaller.DeleteDir(VSADXPaths.JSharpOBDELIXOutlookItemsPath(vsVersion));
      }
    }

    /// <summary>
    /// Replaces each template[n] with value[n] for n below value.Length, so template must be at
    /// least as long as value. It then writes the text to newName split at ';' into lines, creating
    /// the folder if needed and overwriting any existing file. For example, data x=[%wizardui%];y
    /// with value C:\w.dll writes the lines x=C:\w.dll and y. Returns newName after writing, or an
    /// empty string when data is empty.
    /// </summary>
    internal static string RenderFile(string data, string newName, string[] template, string[] value)
    {
      FileStream fileLstOut = null;
      StreamWriter outFile = null;
      if (data != string.Empty)
      {
        for (int n = 0; n < value.Length; n++)
        {
          data = data.Replace(template[n], value[n]);
        }
        if(!Directory.Exists(Path.GetDirectoryName(newName)))
        {
          Directory.CreateDirectory(Path.GetDirectoryName(newName));
        }
        fileLstOut = new FileStream(newName, FileMode.Create, FileAccess.Write);
        if (fileLstOut != null)
        {
          outFile = new StreamWriter(fileLstOut);
          if (outFile != null)
          {
            // Splitting happens after substitution, so a ';' inside a substituted value also
            // starts a new line.
            string[] lines = data.Split(';');
            for (int i = 0; i < lines.Length; i++)
            {
              outFile.WriteLine(lines[i]);
            }
            outFile.Close();
          }
          fileLstOut.Close();
          return newName;
        }
      }
      return "";
    }
  }
  #endregion
}
