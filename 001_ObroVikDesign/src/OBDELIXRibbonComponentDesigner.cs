/*
 * Supplies design-time behaviour for the ribbon custom control component. Initialize accepts the
 * component only when the designer's root component is an add-in module or an additional module,
 * and throws otherwise. The ribbon's controls are exposed as associated components. An "Edit
 * Controls" verb opens the editor for the Controls property. New components get their site name as
 * the caption.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
    [ComVisible(false)]
    public class OBDELIXRibbonComponentDesigner : ComponentDesigner
    {
        /// <summary>
        /// Root component of the design surface, stored by Initialize after the root type check
        /// passes.
        /// </summary>
        private object module;
        /// <summary>
        /// Built on the first Verbs read that finds a Controls collection, then reused on later
        /// reads.
        /// </summary>
        private DesignerVerbCollection verbCollection;
        private MSO.OBDELIXRibbonCustomControl instance;

        public OBDELIXRibbonComponentDesigner()
            : base()
        {
            module = null;
            verbCollection = null;
            instance = null;
        }

        /// <summary>
        /// Returns a new ArrayList holding each control, so the designer handles those controls
        /// together with this component. Falls back to the base list when Controls is null.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                if (instance.AsRibbon.Controls != null)
                {
                    var list = new ArrayList(instance.AsRibbon.Controls.Count);
                    var count = instance.AsRibbon.Controls.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        list.Add(instance.AsRibbon.Controls[i]);
                    }
                    return list;
                }
                return base.AssociatedComponents;
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // While Controls is null nothing is cached and null is returned, so a later read
                // tries again.
                if (verbCollection == null && instance.AsRibbon.Controls != null)
                {
                    DesignerVerb[] verbs = new DesignerVerb[] { new DesignerVerb("Edit Controls", OnVerbControls) };
                    verbCollection = new DesignerVerbCollection(verbs);
                }
                return verbCollection;
            }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // instance stays null when the component is not an OBDELIXRibbonCustomControl, and
            // AssociatedComponents, Verbs and OnSetComponentDefaults use it without a null check.
            instance = component as MSO.OBDELIXRibbonCustomControl;
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            bool isAddinModule = host.RootComponent is MSO.OBDELIXAddinModule;
            bool isAdditionalModule = host.RootComponent is MSO.OBDELIXAddinAdditionalModule;
            // Throwing here stops the component from being sited under any other kind of root
            // designer.
            if ((!isAddinModule) && (!isAdditionalModule))
            {
                throw new Exception("It isn't possible to place the " + component.GetType().Name + " component here!");
            }
            else
            {
                module = host.RootComponent;
            }
        }

        protected void OnVerbControls(object sender, EventArgs e)
        {
            EditorServiceContext.EditValue(this, instance, "Controls");
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void OnSetComponentDefaults()
        {
            // A component sited as ribbon1 gets the caption ribbon1; the caption is set before the
            // base defaults run.
            instance.AsRibbon.Caption = instance.Site.Name;
            base.OnSetComponentDefaults();
        }
    }
}
