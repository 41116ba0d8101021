/*
 * Read-only bundle passed to a custom smart tag's recognize handler: the text to scan, its data
 * type, the locale, the host application name, the token list and a callback for committing
 * matches. OBDELIXSmartTagRecognizerImpl builds one for each custom tag on each recognize call.
 * The first-version path supplies string.Empty for AppName and null for TokenListObj, so handlers
 * must not rely on either.
 */
using System;

namespace ObroVik.SmartTag
{
    #region OBDELIXSmartTagRecognizeEventArgs
    /// <summary>
    /// ObroVik.SmartTag.OBDELIXSmartTagRecognizeEventArgs
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class OBDELIXSmartTagRecognizeEventArgs : EventArgs
    {
        #region Fields (6)
        
        private string text;
        /// <summary>
        /// Holds the host's IF_TYPE value boxed as object.
        /// </summary>
        private object dataType;
        private int localeID;

        private string appName;
        private object tokenListObj;
        private OBDELIXSmartTagCommitProc_EventHandler commitProc;

        #endregion Fields

      #region .ctors (1)

        public OBDELIXSmartTagRecognizeEventArgs(string text, object dataType, int localeID, string appName, object tokenListObj, OBDELIXSmartTagCommitProc_EventHandler commitProc)
        {
            this.text = text;
            this.dataType = dataType;
            this.localeID = localeID;
            this.appName = appName;
            this.tokenListObj = tokenListObj;
            this.commitProc = commitProc;
        }

      #endregion .ctors

      #region Properties (6)

        public string Text 
        {
            get 
            { 
                return text;
            }
        }
        public object DataType 
        {
            get 
            { 
                return dataType;
            }
        }
        public int LocaleID 
        {
            get 
            { 
                return localeID;
            }
        }
        
        public string AppName
		{
			get
			{
                return appName;
			} 
		}
        public object TokenListObj
        {
            get
            {
                return tokenListObj;
            } 
        }
        /// <summary>
        /// The callback takes a 1-based start and a length, and it ignores a call where either is
        /// not positive. It commits under the site and tag that the recognizer holds at the time of
        /// the call. These match this event only while the handler is running, so the callback
        /// should be called from inside the handler.
        /// </summary>
        public OBDELIXSmartTagCommitProc_EventHandler CommitProc
        {
            get
            {
                return commitProc;
            } 
        }

      #endregion Properties
    }
    #endregion
}
