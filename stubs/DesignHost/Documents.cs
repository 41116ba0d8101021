// Stands in for Visual Studio's designer documents: one DesignSurface per module, its root the
// module's class as Visual Studio loads it, and the components a user would have added to it.
// Mono's ComponentDocumentDesigner throws NotImplementedException in Initialize, so the module's
// own root designer (named by its [Designer(..., IRootDesigner)]) can't load: while a document
// loads, TrayDesigner (the component tray Visual Studio would show) is its root designer; then
// the module's own designer is created, initialized as far as Mono lets it, and answered by the
// host for the root, as Visual Studio does; the tray stays the document's view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace DesignHost
{
	public class Document : IDisposable
	{
		public readonly string Name;
		public readonly DesignSurface Surface;
		public IDesignerHost Host { get { return (IDesignerHost)Surface.GetService(typeof(IDesignerHost)); } }
		public IComponent Root { get { return Host.RootComponent; } }
		public readonly List<string> Log = new List<string>();
		/// <summary>What the user does in a dialog that a designer opens through the host (none: it is closed).</summary>
		public Action<Control> User;

		public Document(string name, Type rootType)
		{
			Name = name;
			// What the property grid and the editors ask Visual Studio for, beside the surface's own.
			var services = new ServiceContainer();
			services.AddService(typeof(System.Windows.Forms.Design.IUIService), new UIService(this));
			services.AddService(typeof(INameCreationService), new NameCreation());
			services.AddService(typeof(ITypeResolutionService), new TypeResolution());
			Surface = new DesignSurface(services);
			var container = (IServiceContainer)Surface.GetService(typeof(IServiceContainer));
			container.RemoveService(typeof(ITypeDescriptorFilterService));
			container.AddService(typeof(ITypeDescriptorFilterService), new Filter(this));
			TypeDescriptionProvider tray = TypeDescriptor.AddAttributes(rootType, new DesignerAttribute(typeof(TrayDesigner), typeof(IRootDesigner)));
			try { Surface.BeginLoad(new Loader(rootType, name)); }
			finally { TypeDescriptor.RemoveProvider(tray, rootType); }
			foreach (object error in Surface.LoadErrors) Log.Add("load error: " + error);
			Tray = (TrayDesigner)Host.GetDesigner(Root);
			RootDesigner = CreateRootDesigner();
			// Mono's host keeps the designers it made in a table with no public setter.
			Designers[Root] = RootDesigner;
			var changes = (IComponentChangeService)Surface.GetService(typeof(IComponentChangeService));
			changes.ComponentAdded += (s, e) => Log.Add("added " + e.Component.Site.Name + " (" + e.Component.GetType().Name + ")");
			changes.ComponentRemoved += (s, e) => Log.Add("removed " + e.Component.GetType().Name);
			changes.ComponentChanged += (s, e) => Log.Add("changed " + (e.Component is IComponent c && c.Site != null ? c.Site.Name : e.Component.GetType().Name)
				+ (e.Member != null ? "." + e.Member.Name : ""));
		}

		/// <summary>Adds a component as the toolbox does. Where the component's designer fails in
		/// Initialize (as those that look for Visual Studio through the running-object table do under
		/// Mono), the component stays on the surface with that designer, as Mono's host leaves it, and
		/// the error is logged.</summary>
		public T Add<T>(string name) where T : IComponent
		{
			try { return (T)Host.CreateComponent(typeof(T), name); }
			catch (Exception e) when (Host.Container.Components[name] is T component)
			{
				Log.Add(name + ": " + Host.GetDesigner(component)?.GetType().Name + ".Initialize -> " + e.GetType().Name + ": " + e.Message);
				return component;
			}
		}

		public readonly TrayDesigner Tray;
		public readonly ComponentDesigner RootDesigner;

		public IComponent this[string name] { get { return Host.Container.Components[name]; } }

		public IDesigner DesignerOf(IComponent component) { return Host.GetDesigner(component); }

		static readonly System.Reflection.FieldInfo designers = typeof(DesignSurface).Assembly.GetType("System.ComponentModel.Design.DesignerHost", true)
			.GetField("_designers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Hashtable Designers { get { return (Hashtable)designers.GetValue(Host); } }

		/// <summary>Runs a designer verb by its text, as the designer's context menu does.</summary>
		public static void Verb(IDesigner designer, string text)
		{
			DesignerVerb verb = designer.Verbs.Cast<DesignerVerb>().FirstOrDefault(v => v.Text == text);
			if (verb == null) throw new ArgumentException("no verb '" + text + "' in " + string.Join(", ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));
			verb.Invoke();
		}

		static readonly Action<ComponentDesigner, IComponent> initializeComponentDesigner = InitializeComponentDesigner();
		static Action<ComponentDesigner, IComponent> InitializeComponentDesigner()
		{
			// Calls ComponentDesigner.Initialize itself (not the override), which Mono implements.
			var method = new DynamicMethod("ComponentDesigner.Initialize", null, new[] { typeof(ComponentDesigner), typeof(IComponent) }, typeof(Document), true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Call, typeof(ComponentDesigner).GetMethod("Initialize"));
			il.Emit(OpCodes.Ret);
			return (Action<ComponentDesigner, IComponent>)method.CreateDelegate(typeof(Action<ComponentDesigner, IComponent>));
		}

		/// <summary>
		/// Creates the root designer that the root's class names and initializes it as Visual
		/// Studio would; where Mono's ComponentDocumentDesigner throws, the designer is tied to the
		/// root through ComponentDesigner.Initialize (what the .NET base class does first), so its
		/// verbs run on this document. The designer's own Initialize code after base.Initialize
		/// does not run then; the error is logged.
		/// </summary>
		ComponentDesigner CreateRootDesigner()
		{
			DesignerAttribute attribute = Attribute.GetCustomAttributes(Root.GetType(), typeof(DesignerAttribute), true).Cast<DesignerAttribute>()
				.First(a => a.DesignerBaseTypeName.StartsWith(typeof(IRootDesigner).FullName));
			Type type = Type.GetType(attribute.DesignerTypeName, true);
			var designer = (ComponentDesigner)Activator.CreateInstance(type);
			// Mono's ComponentDocumentDesigner throws in Dispose, which its finalizer calls.
			GC.SuppressFinalize(designer);
			try { designer.Initialize(Root); }
			catch (NotImplementedException e)
			{
				Log.Add(type.Name + ".Initialize: " + e.GetType().Name + " " + e.StackTrace.Split('\n')[0].Trim());
				initializeComponentDesigner(designer, Root);
			}
			return designer;
		}

		/// <summary>The root designer is disposed as Visual Studio does when the document closes; Mono's
		/// ComponentDocumentDesigner throws in Dispose, so the host disposes the tray in its place.</summary>
		public void Dispose()
		{
			Designers[Root] = Tray;
			try { RootDesigner.Dispose(); } catch (NotImplementedException) { }
			Surface.Dispose();
		}

		class Loader : BasicDesignerLoader
		{
			readonly Type rootType;
			readonly string name;
			public Loader(Type rootType, string name) { this.rootType = rootType; this.name = name; }
			protected override void PerformLoad(IDesignerSerializationManager manager) { LoaderHost.CreateComponent(rootType, name); }
			protected override void PerformFlush(IDesignerSerializationManager manager) { }
		}

		/// <summary>Filters a component's attributes, events and properties through its designer, as the
		/// host does. Mono's ComponentDocumentDesigner throws in PreFilterProperties, where Mono's
		/// ComponentDesigner filters nothing: the root's properties pass unfiltered there.</summary>
		class Filter : ITypeDescriptorFilterService
		{
			readonly Document document;
			public Filter(Document document) { this.document = document; }
			bool Run(IComponent component, Action<IDesignerFilter> pre, Action<IDesignerFilter> post)
			{
				if (document.Host.GetDesigner(component) is IDesignerFilter filter)
				{
					try { pre(filter); } catch (NotImplementedException) when (filter is System.Windows.Forms.Design.ComponentDocumentDesigner) { }
					post(filter);
				}
				return true;
			}
			public bool FilterAttributes(IComponent component, IDictionary attributes) { return Run(component, f => f.PreFilterAttributes(attributes), f => f.PostFilterAttributes(attributes)); }
			public bool FilterEvents(IComponent component, IDictionary events) { return Run(component, f => f.PreFilterEvents(events), f => f.PostFilterEvents(events)); }
			public bool FilterProperties(IComponent component, IDictionary properties) { return Run(component, f => f.PreFilterProperties(properties), f => f.PostFilterProperties(properties)); }
		}

		/// <summary>Names a new component after its type, as Visual Studio does: oBDELIXSmartTag1, ...</summary>
		class NameCreation : INameCreationService
		{
			public string CreateName(IContainer container, Type type)
			{
				string name = char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1);
				int n = 1;
				while (container != null && container.Components[name + n] != null) n++;
				return name + n;
			}
			public bool IsValidName(string name) { return !string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && name.All(char.IsLetterOrDigit); }
			public void ValidateName(string name) { if (!IsValidName(name)) throw new ArgumentException("invalid name " + name); }
		}

		/// <summary>Resolves type names in the project's references (the assemblies loaded here), as Visual Studio does.</summary>
		class TypeResolution : ITypeResolutionService
		{
			public System.Reflection.Assembly GetAssembly(System.Reflection.AssemblyName name) { return GetAssembly(name, false); }
			public System.Reflection.Assembly GetAssembly(System.Reflection.AssemblyName name, bool throwOnError) { return System.Reflection.Assembly.Load(name); }
			public string GetPathOfAssembly(System.Reflection.AssemblyName name) { return GetAssembly(name).Location; }
			public Type GetType(string name) { return GetType(name, false, false); }
			public Type GetType(string name, bool throwOnError) { return GetType(name, throwOnError, false); }
			public Type GetType(string name, bool throwOnError, bool ignoreCase)
			{
				Type type = Type.GetType(name, false, ignoreCase) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, ignoreCase)).FirstOrDefault(t => t != null);
				if (type == null && throwOnError) throw new TypeLoadException(name);
				return type;
			}
			public void ReferenceAssembly(System.Reflection.AssemblyName name) { }
		}

		/// <summary>What the designers and editors show the user: errors and messages go to the log.</summary>
		class UIService : System.Windows.Forms.Design.IUIService
		{
			readonly Document document;
			public UIService(Document document) { this.document = document; }
			public System.Collections.IDictionary Styles { get; } = new System.Collections.Hashtable();
			public bool CanShowComponentEditor(object component) { return false; }
			public IWin32Window GetDialogOwnerWindow() { return null; }
			public void SetUIDirty() { }
			public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
			public DialogResult ShowDialog(Form form) { return document.User != null ? Grid.Drive(form, document.User) : Dialogs.Show(form); }
			public void ShowError(string message) { document.Log.Add("error: " + message); }
			public void ShowError(Exception ex) { document.Log.Add("error: " + ex.Message); }
			public void ShowError(Exception ex, string message) { document.Log.Add("error: " + message + ": " + ex.Message); }
			public void ShowMessage(string message) { document.Log.Add("message: " + message); }
			public void ShowMessage(string message, string caption) { document.Log.Add("message: " + message); }
			public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) { document.Log.Add("message: " + message); return DialogResult.OK; }
			public bool ShowToolWindow(Guid toolWindow) { return false; }
		}
	}

	/// <summary>The component tray: the root designer's view lists the document's components.</summary>
	public class TrayDesigner : ComponentDesigner, IRootDesigner
	{
		ListBox view;
		public ViewTechnology[] SupportedTechnologies { get { return new[] { ViewTechnology.Default }; } }
		public object GetView(ViewTechnology technology)
		{
			if (view == null)
			{
				var host = (IDesignerHost)GetService(typeof(IDesignerHost));
				var selection = (ISelectionService)GetService(typeof(ISelectionService));
				view = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
				Action fill = () => { view.Items.Clear(); foreach (IComponent c in host.Container.Components) view.Items.Add(c.Site.Name); };
				fill();
				var changes = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				changes.ComponentAdded += delegate { fill(); };
				changes.ComponentRemoved += delegate { view.BeginInvoke(fill); };
				changes.ComponentRename += delegate { view.BeginInvoke(fill); };
				view.SelectedIndexChanged += delegate
				{
					if (view.SelectedItem != null) selection.SetSelectedComponents(new[] { host.Container.Components[(string)view.SelectedItem] });
				};
			}
			return view;
		}
	}
}
