/*
 * Wraps an exception thrown by user smart tag code as the inner exception under one fixed message,
 * before it is passed to the module's DoError.
 */
using System;

namespace ObroVik.SmartTag
{
	internal class OBDELIXExternalException : System.Exception
	{
		public OBDELIXExternalException(string message, System.Exception innerException)
			: base (message, innerException)
		{
		}

		public static OBDELIXExternalException Wrap(System.Exception err)
		{
			return new OBDELIXExternalException("Error occured in the code of the smart tag.", err);
		}
	}
}
