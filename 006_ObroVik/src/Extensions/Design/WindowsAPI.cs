/*
 * Declares user32 and ole32 imports; GetDTE_old in ADXXFormsItemDesigner uses the two ole32
 * functions to reach the COM Running Object Table and create bind contexts.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.Extensions.Design
{
  /// <summary>
  /// Summary description for WindowsAPI.
  /// </summary>
  class WindowsAPI
  {
    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();
    [DllImport("User32")]
    public static extern int GetActiveWindow();

    [DllImport("ole32.dll")]
    public static extern int GetRunningObjectTable(int reserved, 
      out UCOMIRunningObjectTable prot);
  
    [DllImport("ole32.dll")]
    public static extern int CreateBindCtx(int reserved, out UCOMIBindCtx ppbc);
    
    public WindowsAPI()
    {
    }
  }
}
