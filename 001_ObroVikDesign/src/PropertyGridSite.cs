/*
 * A minimal ISite that ties a component to an outside service provider. It forwards service
 * requests and reports no container, no name and no design mode.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ObroVik.Design
{
    internal class PropertyGridSite : ISite, IServiceProvider
    {
        private IComponent comp;
        private bool inGetService;
        private IServiceProvider sp;
        public PropertyGridSite(IServiceProvider sp, IComponent comp)
        {
            inGetService = false;
            this.sp = sp;
            this.comp = comp;
        }
        public object GetService(Type t)
        {
            // The flag blocks re-entrant lookups: a nested request made while sp is answering gets
            // null instead of recursing. The finally block clears the flag even when sp throws.
            if (!inGetService && sp != null)
            {
                try
                {
                    inGetService = true;
                    return sp.GetService(t);
                }
                finally
                {
                    inGetService = false;
                }
            }
            return null;
        }
        public IComponent Component
        {
            get { return comp; }
        }
        public IContainer Container
        {
            get { return null; }
        }
        public bool DesignMode
        {
            get { return false; }
        }
        public string Name
        {
            get { return null; }
            set { }
        }
    }
}
