/*
 * Acts as the COM event sink: it implements the _ApplicationEvents callbacks and forwards each one
 * to the matching delegate field, skipping the call when that field is null. The event provider
 * creates one helper per subscription, advises it on the source's connection point, and then
 * stores the cookie and a single delegate on it. As a result, each helper forwards just one kind
 * of event and ignores the rest.
 */
namespace Microsoft.Office.Interop.InfoPath
{
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.InfoPath;
    
    /// <summary>
    /// With ClassInterfaceType.None, COM callers see only the interfaces the class implements, here
    /// _ApplicationEvents, and no generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    
    public sealed class _ApplicationEvents_SinkHelper : _ApplicationEvents
    {
        /// <summary>
        /// One field per callback. The provider assigns at most one of them on a given helper, so
        /// the rest stay null.
        /// </summary>
        public _ApplicationEvents_XDocumentChangeEventHandler m_XDocumentChangeDelegate;
        public _ApplicationEvents_QuitEventHandler m_QuitDelegate;
        public _ApplicationEvents_XDocumentOpenEventHandler m_XDocumentOpenDelegate;
        public _ApplicationEvents_NewXDocumentEventHandler m_NewXDocumentDelegate;
        public _ApplicationEvents_XDocumentBeforeSaveEventHandler m_XDocumentBeforeSaveDelegate;
        public _ApplicationEvents_XDocumentBeforePrintEventHandler m_XDocumentBeforePrintDelegate;
        public _ApplicationEvents_XDocumentBeforeCloseEventHandler m_XDocumentBeforeCloseDelegate;
        public _ApplicationEvents_WindowSizeEventHandler m_WindowSizeDelegate;
        public _ApplicationEvents_WindowDeactivateEventHandler m_WindowDeactivateDelegate;
        public _ApplicationEvents_WindowActivateEventHandler m_WindowActivateDelegate;
        /// <summary>
        /// Cookie returned by Advise for this helper. The provider reads it back when it calls
        /// Unadvise.
        /// </summary>
        public int m_dwCookie;

        #region _ApplicationEvents Members

        /// <summary>
        /// Each callback returns without doing anything when its delegate is null, which is true
        /// for every event this helper was not created for.
        /// </summary>
        public void XDocumentChange()
        {
            if (m_XDocumentChangeDelegate != null)
            {
                m_XDocumentChangeDelegate();
            }
            return;
        }

        public void Quit()
        {
            if (m_QuitDelegate != null)
            {
                m_QuitDelegate();
            }
            return;
        }

        public void XDocumentOpen(_XDocument pDoc)
        {
            if (m_XDocumentOpenDelegate != null)
            {
                m_XDocumentOpenDelegate(pDoc);
            }
            return;
        }

        public void NewXDocument(_XDocument pDoc)
        {
            if (m_NewXDocumentDelegate != null)
            {
                m_NewXDocumentDelegate(pDoc);
            }
            return;
        }

        /// <summary>
        /// Cancel is passed by reference to the handler, so a value set there is what the caller
        /// sees after this method returns. With no handler, Cancel is left unchanged.
        /// </summary>
        public void XDocumentBeforeSave(_XDocument pDoc, ref bool Cancel)
        {
            if (m_XDocumentBeforeSaveDelegate != null)
            {
                m_XDocumentBeforeSaveDelegate(pDoc, ref Cancel);
            }
            return;
        }

        public void XDocumentBeforePrint(_XDocument pDoc, ref bool Cancel)
        {
            if (m_XDocumentBeforePrintDelegate != null)
            {
                m_XDocumentBeforePrintDelegate(pDoc, ref Cancel);
            }
            return;
        }

        public void XDocumentBeforeClose(_XDocument pDoc, ref bool Cancel)
        {
            if (m_XDocumentBeforeCloseDelegate != null)
            {
                m_XDocumentBeforeCloseDelegate(pDoc, ref Cancel);
            }
            return;
        }

        /// <summary>
        /// The document and window are forwarded as received, with no checks on either argument.
        /// </summary>
        public void WindowSize(_XDocument pDoc, Window Window)
        {
            if (m_WindowSizeDelegate != null)
            {
                m_WindowSizeDelegate(pDoc, Window);
            }
            return;
        }

        public void WindowDeactivate(_XDocument pDoc, Window Window)
        {
            if (m_WindowDeactivateDelegate != null)
            {
                m_WindowDeactivateDelegate(pDoc, Window);
            }
            return;
        }

        public void WindowActivate(_XDocument pDoc, Window Window)
        {
            if (m_WindowActivateDelegate != null)
            {
                m_WindowActivateDelegate(pDoc, Window);
            }
            return;
        }

        #endregion

        /// <summary>
        /// These values match the field defaults. The provider sets the cookie and one delegate
        /// after Advise.
        /// </summary>
        internal _ApplicationEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_XDocumentChangeDelegate = null;
            m_QuitDelegate = null;
            m_XDocumentOpenDelegate = null;
            m_NewXDocumentDelegate = null;
            m_XDocumentBeforeSaveDelegate = null;
            m_XDocumentBeforePrintDelegate = null;
            m_XDocumentBeforeCloseDelegate = null;
            m_WindowSizeDelegate = null;
            m_WindowDeactivateDelegate = null;
            m_WindowActivateDelegate = null;
        }
    }
}
