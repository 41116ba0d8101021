/*
 * Deletes product registry keys under HKLM and HKCU, one key per step. Each call sits in its own
 * empty catch, so a failure on one key does not stop the others.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using EnvDTE;

namespace ObroVik.ToolbarControls
{
	#region RegistryUtils class
  /// <summary>
  /// ObroVik Extensions For Outlook Registry Utils.
  /// </summary>
  internal class RegistryUtils
  {
    public RegistryUtils()
    {
    }
    /// <summary>
    /// Children are deleted before their parent because DeleteSubKey throws if the key still has
    /// subkeys. With throwOnMissingSubKey false an absent key is skipped, and any other exception,
    /// such as one from missing access rights, is swallowed and leaves that key in place.
    /// </summary>
    internal static void CheckBeforeInstall()
    {
      try
      {
        Registry.LocalMachine.DeleteSubKey(@"Software\Pelnonia\InstalledProducts", false);
      }
      catch
      {
      }

      try
      {
        Registry.LocalMachine.DeleteSubKey(@"Software\Pelnonia", false);
      }
      catch
      {
      }

      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\Pelnonia\OBDELIXExtNETFull", false);
      }
      catch
      {
      }

      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\Pelnonia\OBDELIXExtNETLite", false);
      }
      catch
      {
      }

      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\Pelnonia", false);
      }
      catch
      {
      }
    }

      
    /// <summary>
    /// Follows the same child-before-parent order, first under HKCU and then under HKLM.
    /// </summary>
    internal static void CheckBeforeUninstall()
    {
      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\ObroVik\OBDELIX Toolbar Controls NET Office 1 Developer", false);
      }
      catch
      {
      }

      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\ObroVik\OBDELIX Toolbar Controls NET Office 1 Professional", false);   
      }
      catch
      {
      }
      
      try
      {
        Registry.CurrentUser.DeleteSubKey(@"Software\ObroVik", false);
      }
      catch
      {
      }
                  
      try
      {
        Registry.LocalMachine.DeleteSubKey(@"Software\ObroVik\InstalledProducts", false);
      }
      catch
      {
      }

      try
      {
        Registry.LocalMachine.DeleteSubKey(@"Software\ObroVik", false);
      }
      catch
      {
      }
    }    
  }
	#endregion
}
