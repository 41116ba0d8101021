/*
 * Read-only carrier for the values of one smart tag action call: host application name, target
 * object, recognized text, its XML and the locale ID. All five are set once in the constructor and
 * exposed only through getters, so handlers cannot change them.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.SmartTag
{
    #region OBDELIXSmartTagActionEventArgs
  /// <summary>
  /// ObroVik.SmartTag.OBDELIXSmartTagActionEventArgs
  /// </summary>
    [ComVisibleAttribute(false)]
    public class OBDELIXSmartTagActionEventArgs : EventArgs
    {
        #region Fields (5)

        private string appName;
        private object targetObj;
        private string text;
        private string xml;
        private int localeID;

        #endregion Fields

      #region .ctors (1)

        /// <summary>
        /// No argument is checked, so a null text, xml or target passes through unchanged and
        /// handlers must test for it.
        /// </summary>
        public OBDELIXSmartTagActionEventArgs(string appName, object targetObj, string text, string xml, int localeID)
        {
            this.appName = appName;
            this.targetObj = targetObj;
            this.text = text;
            this.xml = xml;
            this.localeID = localeID;
        }

      #endregion .ctors

      #region Properties (5)

        public string AppName
        {
            get
            {
                return appName;
            } 
        }
        public object TargetObj
        {
            get
            {
                return targetObj;
            } 
        }
        public string Text
        {
            get
            {
                return text;
            } 
        }
        public string Xml
        {
            get
            {
                return xml;
            } 
        }
        /// <summary>
        /// This is the raw LCID as received; 0 is not mapped to any culture here.
        /// </summary>
        public int LocaleID
        {
            get
            {
                return localeID;
            } 
        }

      #endregion Properties
    }
    #endregion
}
