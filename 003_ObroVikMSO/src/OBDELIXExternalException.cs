using System;

namespace ObroVik.MSO
{

  /// <summary>
  /// A class for wrapping an exception occured in an add-in.
  /// </summary>
  public class OBDELIXExternalException : Exception
  {
    public OBDELIXExternalException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Always uses the same fixed message and keeps the add-in's exception as InnerException.
    /// </summary>
    public static OBDELIXExternalException Wrap(Exception err)
    {
      return new OBDELIXExternalException("An error has occured in the code of the add-in.", err);
    }
  }

}
