using System;

namespace ObroVik.RTD {
	/// <summary>Contains an exception and settings that allow to suppress its propagation up the call stack.</summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OBDELIXErrorEventArgs : EventArgs {
		/// <summary>Initializes the new instance of the OBDELIXErrorEventArgs class with the specified exception.</summary>
		public OBDELIXErrorEventArgs(Exception e) {
			// Handled starts false, so the exception propagates unless a handler sets it to true.
			this.handled = false;
			this.error = e;
		}
		/// <summary>Gets or sets the value indicating whether the exception should be handled or not.</summary>
		public bool Handled {
			get { return this.handled; }
			set { this.handled = value; }
		}
		/// <summary>Gets the exception being handled.</summary>
		public Exception OBDELIXError {
			get { return this.error; }
		}
		bool handled;
		Exception error;
	}

	internal class OBDELIXExternalException : Exception {
		public OBDELIXExternalException(string message, Exception innerException) : base(message, innerException) {
		}
		// Factory
		public static OBDELIXExternalException Wrap(Exception err) {
			// Keeps the original exception as the inner exception under a fixed message, so its
			// type and stack trace stay available.
			return new OBDELIXExternalException("An error occured in the code of the RTD server.", err);
		}

	}

}
