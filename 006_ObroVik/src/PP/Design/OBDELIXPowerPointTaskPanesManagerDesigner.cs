/*
 * Gives design-time support to the task pane manager component. Initialize rejects placement
 * unless the root component's type name is one of four allowed names, allows only one manager per
 * container, requires a COM class to be creatable, and subscribes to component changes, which
 * Dispose undoes. The "Reset Task Panes" verb resolves the add-in ProgId from the solution's
 * classes, then clears registry values and item subkeys under keys derived from it.
 * AssociatedComponents exposes the manager's items.
 */
using System;
using System.Windows.Forms.Design;

namespace ObroVik.PP.Design
{
	#region OBDELIXPowerPointTaskPanesManagerDesigner
	public class OBDELIXPowerPointTaskPanesManagerDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		private OBDELIXPowerPointTaskPanesManager formsManager = null;
		private System.ComponentModel.Design.IComponentChangeService iComponentChangeService = null;
		#region create verbs
        /// <summary>
        /// This collection is filled once in the constructor, and the Verbs property returns the
        /// same collection every time.
        /// </summary>
        private System.ComponentModel.Design.DesignerVerbCollection dVerbs = new System.ComponentModel.Design.DesignerVerbCollection();
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get {return dVerbs;}
		}

		public OBDELIXPowerPointTaskPanesManagerDesigner()
		{
			dVerbs.Add(new System.ComponentModel.Design.DesignerVerb("Reset Task Panes", new EventHandler(OnResetTaskPanes)));
		}
		#endregion

		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				if (this.formsManager != null)
				{
					// A new list is built on each call, and each item is cast to the task pane
					// item type during the copy.
					System.Collections.ArrayList sl = new System.Collections.ArrayList(formsManager.Items.Count);
					foreach (OBDELIXPowerPointTaskPanesCollectionItem item in formsManager.Items)
						sl.Add(item);
					return sl;			
				}
				else 
				{
					System.Diagnostics.Trace.WriteLine("AssociatedComponents: formsManager is null");
					// formsManager is null when Initialize received a component of another type,
					// and in that case no associated components are reported.
					return null;
				}
				
			}
		}

		// handler of any verb 
		protected void onVerb(object sender, System.EventArgs e)
		{
		}

		protected void onAbout(object sender, System.EventArgs e)
		{
		}

		private string AddinModuleType = string.Empty;
		private string FullNameAddinModuleBaseClass = string.Empty;
		#region call "Reset Task Panes" verb

		private string addinProgID = string.Empty;
		private string assemblyName = string.Empty;

		private void OnSetAddinProgID(object processedClass)
		{
			// This is the callback for ProcessClasses, and the object it receives must be an
			// EnvDTE CodeClass or the cast throws.
			EnvDTE.CodeClass codeClass = (EnvDTE.CodeClass)processedClass;
			// FullNameAddinModuleBaseClass holds the root component's full type name set in
			// Initialize, so only classes derived from that type are considered.
			if (codeClass.get_IsDerivedFrom(this.FullNameAddinModuleBaseClass))
			{
				string fullName = codeClass.FullName;
				EnvDTE.CodeElements attributes= codeClass.Attributes;
				this.addinProgID = fullName;
				if (attributes.Count == 0)
				{
					this.addinProgID = fullName;		
				}				
				else
				{
					// A ProgId attribute overrides the full class name, with double quotes trimmed
					// from its value, so an argument written as "A.B" becomes A.B. If several
					// classes or attributes match, the last one visited wins.
					foreach (EnvDTE.CodeAttribute attr in attributes)
					{
						if (ObroVik.Extensions.Design.Globals.CompareOBDELIXStrings(attr.Name, "ProgId"))
						{
							this.addinProgID = attr.Value.Trim(new char[] {'"'});
						}
					}
				}
			}
		}

		private void SetAddinProgID()
		{
            ObroVik.Extensions.Design.OBDELIXSolutionUtilites.ProcessClasses(new ObroVik.Extensions.Design.OBDELIXSolutionUtilites.OnProcessClass(this.OnSetAddinProgID));
		}

		private void SetProjectAssemblyName()
		{
			this.assemblyName = ObroVik.Extensions.Design.OBDELIXSolutionUtilites.GetAssemblyName();
		}

		protected void OnResetTaskPanes(object sender, System.EventArgs e)
		{
			// The ProgId has to be resolved first because it selects the module keys below. If no
			// class matches, addinProgID keeps its previous value.
			this.SetAddinProgID();
			Microsoft.Win32.RegistryKey k = ObroVik.Extensions.Design.Utils.PowerPointFormAddinsRegistryKey(true);
			if (k != null)
			{
				ObroVik.Extensions.Design.Utils.DeleteAllValuesForTheRegistryKey(k);
				k.Close();
			}

			// The module key is opened with true and then with false as the first argument. Each
			// time, its values are deleted and the item type name is passed for subkey deletion. A
			// null key is skipped, and each key that is opened is closed.
			k = ObroVik.Extensions.Design.Utils.PowerPointFormAddinModuleRegistryKey(true, this.addinProgID);
			if (k != null)
			{
				ObroVik.Extensions.Design.Utils.DeleteAllValuesForTheRegistryKey(k);
				ObroVik.Extensions.Design.Utils.DeleteAllKeysForTheRegistryKey(k, typeof(OBDELIXPowerPointTaskPanesCollectionItem).Name);
				k.Close();
			}
			k = ObroVik.Extensions.Design.Utils.PowerPointFormAddinModuleRegistryKey(false, this.addinProgID);
			if (k != null)
			{
				ObroVik.Extensions.Design.Utils.DeleteAllValuesForTheRegistryKey(k);
				ObroVik.Extensions.Design.Utils.DeleteAllKeysForTheRegistryKey(k, typeof(OBDELIXPowerPointTaskPanesCollectionItem).Name);
				k.Close();
			}
			
			System.Windows.Forms.MessageBox.Show("ObroVik Task Panes data have been reset.", "ObroVik 2009 for .NET");
		}
		#endregion

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			System.ComponentModel.Design.IDesignerHost host = 
				(System.ComponentModel.Design.IDesignerHost)GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            this.formsManager = component as OBDELIXPowerPointTaskPanesManager;
            try
            {
              // If the host or its root component is missing, the exception is swallowed and the
              // type name is left empty. That empty name then fails the check below and throws.
              AddinModuleType = host.RootComponent.GetType().Name;
              FullNameAddinModuleBaseClass = host.RootComponent.GetType().FullName;
            }
            catch
            {
              AddinModuleType = string.Empty;
            }
            // The comparison trims and ignores case, so a root type named obdelixaddin is
            // accepted.
            if (
                !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddinModule")
                && !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXPowerPointModule")
                && !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXPowerPointAddin")      
                && !Globals.CompareOBDELIXStrings(AddinModuleType, "OBDELIXAddin") 

                
				)
				throw new Exception("It isn't possible to place the component on the module of an inappropriate type. AddinModuleType: " + AddinModuleType + ".");

			ObroVik.Extensions.Design.OBDELIXSolutionUtilites solutionUtilites = new ObroVik.Extensions.Design.OBDELIXSolutionUtilites();
			try
			{
				if (solutionUtilites.CurrentProjectName != "")
				{
					// Check if it's only one OBDELIXPowerPointTaskPanesManager on the AddinModule
					int count = 0;
					// Counts the components whose type name equals the manager's and throws as
					// soon as a second one is found.
					for (int i = 0; i < host.Container.Components.Count; i++)
					{
						if (Globals.CompareOBDELIXStrings(host.Container.Components[i].GetType().Name, typeof(OBDELIXPowerPointTaskPanesManager).Name))
						{
							count++;
							if (count == 2)
								throw new Exception(
									"It isn't possible to place second " + typeof(OBDELIXPowerPointTaskPanesManager).Name + " component!");
						}
					}
				}

				this.iComponentChangeService = (System.ComponentModel.Design.IComponentChangeService)GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
				if (this.iComponentChangeService != null)
				{
					this.iComponentChangeService.ComponentChanged += new System.ComponentModel.Design.ComponentChangedEventHandler(ComponentPropertyChanged);
				}

				if (solutionUtilites.CurrentProjectName != "")
				{
					// The instance is created only to show that the COM class can be created, and
					// it is not kept.
					System.Type t = System.Type.GetTypeFromProgID("ADXOLUtils.ADXOLTemplateGenerator");
					if (t == null)
						throw new Exception("Class OBDELIXOutlookTemplateGenerator is not registered.");
					object o = null;
					o = System.Activator.CreateInstance(t);
				}
			}
			finally
			{
				// This runs even when a check above throws, so the utilities object is disposed in
				// every case.
				solutionUtilites.Dispose();
				solutionUtilites = null;
			}
		}

		public void ComponentPropertyChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (this.iComponentChangeService != null)
			{
				// Detaches the handler added in Initialize before base disposal, so the change
				// service no longer calls this designer.
				this.iComponentChangeService.ComponentChanged -= new System.ComponentModel.Design.ComponentChangedEventHandler(ComponentPropertyChanged);
			}
			base.Dispose (disposing);
		}
	}
	#endregion
}
