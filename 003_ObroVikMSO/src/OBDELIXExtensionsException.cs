using System;

namespace ObroVik.MSO
{

  /// <summary>
  /// A class for wrapping an exception occured in a ObroVik plug-in.
  /// </summary>
  internal class OBDELIXExtensionsException : Exception
  {
    public OBDELIXExtensionsException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// The plug-in Id goes into the message. A null extID is concatenated as an empty string.
    /// </summary>
    public static OBDELIXExtensionsException Wrap(Exception err, string extID)
    {
      return new OBDELIXExtensionsException("An error has occured in the code of the plug-in for ObroVik (plug-in ID = " + extID + ").", err);
    }
  }

}
