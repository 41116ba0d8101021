/*
 * Design-time designer that checks placement in Initialize: the root component's short type name
 * must match one of four module names, and, when a current project name is non-empty, there may be
 * only one forms manager and a COM class must be creatable from its ProgID. Initialize subscribes
 * to component change notifications, and Dispose unsubscribes. The single "Reset Regions" verb
 * first scans solution classes to find the add-in ProgID. It then clears registry values and
 * item-related subkeys under the forms add-ins key and under both module keys for that ProgID.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using EnvDTE;
using ObroVik.Extensions.Design;

namespace ObroVik.OL.Design
{
    /// <summary>
    /// Design-time designer for OBDELIXOlFormsManager. It only allows the component on a root component
    /// whose type name is one of four add-in module names, and only one such component per designer
    /// container.
    /// </summary>
    public class OBDELIXOlFormsManagerDesigner : ComponentDesigner
    {
        private OBDELIXOlFormsManager formsManager = null;
        private IComponentChangeService iComponentChangeService = null;
        private DesignerVerbCollection dVerbs = new DesignerVerbCollection();
        /// <summary>
        /// Short type name of the root component, or empty when reading it throws.
        /// </summary>
        private string AddinModuleType = string.Empty;
        /// <summary>
        /// Full type name of the root component; OnSetAddinProgID uses it to select which classes
        /// count as the add-in module.
        /// </summary>
        private string FullNameAddinModuleBaseClass = string.Empty;
        /// <summary>
        /// Filled by OnSetAddinProgID; stays empty if no processed class passes the derivation
        /// test, and then the module keys are opened with an empty ProgID.
        /// </summary>
        private string addinProgID = string.Empty;
        private string assemblyName = string.Empty;

        public OBDELIXOlFormsManagerDesigner()
        {
            // The verb list is built once per designer instance, so Verbs always returns this same
            // collection.
            dVerbs.Add(new DesignerVerb("Reset Regions", new EventHandler(this.OnResetRegions)));
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                return dVerbs;
            }
        }

        public override ICollection AssociatedComponents
        {
            get
            {
                // Null only if Initialize got a component that is not an OBDELIXOlFormsManager. In
                // that case there are no associated components.
                if (formsManager != null)
                {
                    // Capacity is preset to the item count, because each item is copied over one
                    // by one.
                    ArrayList components = new ArrayList(formsManager.Items.Count);
                    foreach (OBDELIXOlFormsCollectionItem item in formsManager.Items)
                        components.Add(item);
                    return components;
                }
                else
                {
                    Trace.WriteLine("AssociatedComponents: formsManager is null");
                    return null;
                }
            }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // If no host is available, the next try block throws on host.RootComponent; the catch
            // leaves AddinModuleType empty, and the type check below then rejects the component.
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            formsManager = component as OBDELIXOlFormsManager;
            try
            {
                AddinModuleType = host.RootComponent.GetType().Name;
                FullNameAddinModuleBaseClass = host.RootComponent.GetType().FullName;
            }
            catch
            {
                AddinModuleType = string.Empty;
            }

            // Throwing here aborts Initialize before any event subscription or solution lookup
            // takes place.
            if (!Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddinModule") &&
                !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXOutlookModule") &&
                !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXOutlookAddin") &&
                !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddin"))
            {
                throw new Exception("It isn't possible to place the component on the module of an inappropriate type." +
                    " AddinModuleType: " + AddinModuleType + ".");
            }

            OBDELIXSolutionUtilites solUtils = new OBDELIXSolutionUtilites();
            try
            {
                // Components are matched by short type name, so every container entry named like
                // OBDELIXOlFormsManager counts; with two such entries, found reaches 2 and
                // placement is refused.
                if (solUtils.CurrentProjectName != "")
                {
                    int found = 0;
                    for (int i = 0; i < host.Container.Components.Count; i++)
                    {
                        Type t = typeof(OBDELIXOlFormsManager);
                        if (Globals.CompareOBDELIXStrings(host.Container.Components[i].GetType().Name, t.Name))
                        {
                            found++;
                            if (found == 2)
                                throw new Exception("It isn't possible to place second " + t.Name + " component!");
                        }
                    }
                }

                iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (iComponentChangeService != null)
                    iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(this.ComponentPropertyChanged);

                // The created instance is not kept; the only effect is that creation must succeed,
                // or Initialize fails.
                if (solUtils.CurrentProjectName != "")
                {
                    Type type = Type.GetTypeFromProgID("ADXOLUtils.ADXOLTemplateGenerator");
                    if (type == null)
                        throw new Exception("Class ADXOLUtils.ADXOLTemplateGenerator is not registered.");


                    object obj = null;
                    obj = Activator.CreateInstance(type);
                }
            }
            finally
            {
                // Runs even when the duplicate or registration check throws, so the utilities
                // object is always disposed.
                solUtils.Dispose();
                solUtils = null;
            }
        }
        /// <summary>
        /// Empty handler; subscribing only ensures a matching subscription exists for Dispose to
        /// remove.
        /// </summary>
        public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // A newly built delegate removes the earlier subscription because delegates compare
            // equal by target and method.
            if (iComponentChangeService != null)
                iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(this.ComponentPropertyChanged);
            base.Dispose(disposing);
        }

        protected void onVerb(object sender, EventArgs e)
        {
        }

        protected void onAbout(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called once per class by ProcessClasses; if several classes pass the test, the last one
        /// processed decides addinProgID. A class whose ProgId attribute value is
        /// "\"Sample.Addin\"" yields Sample.Addin once the quotes are trimmed; with no ProgId
        /// attribute, the class full name is used.
        /// </summary>
        private void OnSetAddinProgID(object processedObject)
        {
            CodeClass processedClass = (CodeClass)processedObject;
            if (processedClass.get_IsDerivedFrom(this.FullNameAddinModuleBaseClass))
            {
                string className = processedClass.FullName;
                CodeElements attribs = processedClass.Attributes;
                this.addinProgID = className;
                if (attribs.Count == 0)
                {
                    this.addinProgID = className;
                }
                else
                    foreach (CodeAttribute ca in attribs)
                    {
                        if (Globals.CompareOBDELIXStrings(ca.Name, "ProgId"))
                        {
                            this.addinProgID = ca.Value.Trim(new char[] { '"' });
                        }
                    }
            }

        }
        private void SetAddinProgID()
        {
            OBDELIXSolutionUtilites.ProcessClasses(new OBDELIXSolutionUtilites.OnProcessClass(OnSetAddinProgID));
        }

        private void SetProjectAssemblyName()
        {
            this.assemblyName = OBDELIXSolutionUtilites.GetAssemblyName();
        }

        /// <summary>
        /// The ProgID must be resolved first, because both module keys below are opened by it.
        /// </summary>
        protected void OnResetRegions(object sender, EventArgs e)
        {
            {
                this.SetAddinProgID();

                // Only the values of the forms add-ins key are deleted here, not its subkeys.
                RegistryKey rgKey = Utils.OutlookFormAddinsRegistryKey(true);
                if (rgKey != null)
                {
                    Utils.DeleteAllValuesForTheRegistryKey(rgKey);
                    rgKey.Close();
                }
                rgKey = null;

                rgKey = Utils.OutlookFormAddinModuleRegistryKey(true, this.addinProgID);
                if (rgKey != null)
                {
                    Utils.DeleteAllValuesForTheRegistryKey(rgKey);
                    // Only subkeys related to the OBDELIXOlFormsCollectionItem type name are passed
                    // for deletion.
                    Utils.DeleteAllKeysForTheRegistryKey(rgKey, typeof(OBDELIXOlFormsCollectionItem).Name);
                    rgKey.Close();
                }
                rgKey = null;

                // Same cleanup as above, repeated with the first argument false, so both variants
                // of the module key are cleared.
                rgKey = Utils.OutlookFormAddinModuleRegistryKey(false, this.addinProgID);
                if (rgKey != null)
                {
                    Utils.DeleteAllValuesForTheRegistryKey(rgKey);
                    Utils.DeleteAllKeysForTheRegistryKey(rgKey, typeof(OBDELIXOlFormsCollectionItem).Name);
                    rgKey.Close();
                }

                // Shown whether or not any of the three keys existed.
                MessageBox.Show("ObroVik Regions data have been reset.", "ObroVik 2009 for .NET");
            }
        }
    }
}
