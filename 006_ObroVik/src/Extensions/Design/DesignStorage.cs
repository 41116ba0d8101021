/*
 * Saves and restores a Form's position and size in HKCU under SOFTWARE\ObroVik\User
 * Settings\<ProductName>\Task Panes, with one subkey per form caption. SaveFormSetings writes Top,
 * Left, Width and Height, and LoadFormSetings reads them back and falls back to the form's current
 * values when one is missing.
 */
using System;
using Microsoft.Win32;


namespace ObroVik.Extensions.Design
{
  /// <summary>
  /// Summary description for DesignStorage.
  /// </summary>
  class DesignStorage
  {
    /// <summary>
    /// Part of the registry path, so changing it makes saved positions land under a separate key.
    /// </summary>
    public const string ProductName = "ObroVik 2009 for .NET";

    /// <summary>
    /// Opens SOFTWARE writable and creates any missing level down to Task Panes. Any exception
    /// gives null, and both callers then do nothing.
    /// </summary>
    private static RegistryKey GetRootKey()
    {
      Microsoft.Win32.RegistryKey key;
      try
      {
        Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
        key =
          currentUser.OpenSubKey("SOFTWARE", true).CreateSubKey("ObroVik").CreateSubKey("User Settings").CreateSubKey(ProductName);

        return key.CreateSubKey("Task Panes");
      }
      catch
      {
        return null;
      }
    }
    
    /// <summary>
    /// The subkey is named from form.Text, so forms with the same caption share one entry. Integers
    /// are stored as DWORD values.
    /// </summary>
    internal static void SaveFormSetings(System.Windows.Forms.Form form)
    {
      RegistryKey taskPanes = GetRootKey();

      if (taskPanes != null)
      {
        RegistryKey childKey = taskPanes.OpenSubKey(form.Text, true);
        if (childKey == null)
          childKey = taskPanes.CreateSubKey(form.Text);


        if (childKey != null)
        {
          childKey.SetValue("Top", form.Top);
          childKey.SetValue("Left", form.Left);
          childKey.SetValue("Width", form.Size.Width);
          childKey.SetValue("Height", form.Size.Height);

          childKey.Close(); childKey = null;
        }

        taskPanes.Close(); taskPanes = null;
      }
    }

    /// <summary>
    /// When no subkey exists for the caption, the form is left unchanged. StartPosition is set to
    /// Manual so the restored Top and Left take effect when the form is shown.
    /// </summary>
    internal static void LoadFormSetings(System.Windows.Forms.Form form)
    {
      RegistryKey taskPanes = GetRootKey();

      if (taskPanes != null)
      {
        RegistryKey childKey = taskPanes.OpenSubKey(form.Text, true);

        if (childKey != null)
        {
          form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
          int width = Convert.ToInt32(childKey.GetValue("Width", form.Size.Width));
          int height = Convert.ToInt32(childKey.GetValue("Height", form.Size.Height));
          form.Size = new System.Drawing.Size(width, height);
          form.Top = Convert.ToInt32(childKey.GetValue("Top", form.Top));
          form.Left = Convert.ToInt32(childKey.GetValue("Left", form.Left));
          childKey.Close(); childKey = null;
        }

        taskPanes.Close(); taskPanes = null;
      }
    }

  }
}
