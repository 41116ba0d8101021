using System;

namespace ObroVik.SmartTag
{
  #region OBDELIXErrorEventArgs
  /// <summary>
  /// ObroVik.SmartTag.OBDELIXErrorEventArgs
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class OBDELIXErrorEventArgs : System.EventArgs
  {
    #region Fields (2) 

    private bool handled;
    private System.Exception error; 

    #endregion Fields 

    #region .ctors (1) 

    /// <summary>
    /// .ctor for the OBDELIXErrorEventArgs class
    /// </summary>
    /// <param name="e">error exception</param> 
    public OBDELIXErrorEventArgs(System.Exception e)
    {
		  // Starts false for every error; a handler sets it to true to mark the error as dealt
		  // with.
		  this.handled = false;
      this.error = e;
    } 

    #endregion .ctors 

    #region Properties (2) 

    /// <summary>
    /// This property will return True if the error was handled
    /// </summary>
    public bool Handled 
    {
      get
      {
        return this.handled;
      }

      set
      {
        this.handled = value;
      }
    }
    /// <summary>
    /// This property will return pointer on the exception that caused the error
    /// </summary>
    public System.Exception OBDELIXError 
    {
      get
      {
        return this.error;
      }
    } 

    #endregion Properties 
  }
  #endregion
}
