// The Outlook forms manager and the PowerPoint task-panes manager on the add-in module,
// as Visual Studio drives their designers, editors, collection editors and serializers.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using ObroVik.OL;
using ObroVik.PP;

namespace DesignHost
{
	public static partial class Jobs
	{
		public static void OutlookPowerPointDesigners(TextWriter output)
		{
			using (Document doc = Example.AddinModule())
			{
				var forms = (OBDELIXOlFormsManager)doc["olFormsManager1"];
				var panes = (OBDELIXPowerPointTaskPanesManager)doc["powerPointTaskPanesManager1"];
				foreach (string line in doc.Log.Where(l => l.Contains("Manager1:"))) output.WriteLine("place " + line);
				// The drop-down editors: the user's checks become the value, its converter shows it.
				var item = doc["olFormsItem1"];
				foreach (var (property, checks) in new[] { ("ExplorerItemTypes", new[] { "Mail", "Contact" }), ("ExplorerAllowedDropRegions", new[] { "ReadingPane" }),
					("InspectorItemTypes", new[] { "Task" }), ("InspectorAllowedDropRegions", new[] { "LeftSubpane", "InspectorRegion" }), ("InspectorMode", new[] { "Compose" }) })
					output.WriteLine("edit " + EditLine(doc, item, property, Grid.Check(checks)));
				output.WriteLine("edit " + EditLine(doc, doc["powerPointTaskPanesItem1"], "AllowedDropPositions", Grid.Check("Top", "Right")));
				// The collection editors: two items added, and OK.
				output.WriteLine("collection " + CollectionLine(doc, forms, "Items"));
				output.WriteLine("collection " + CollectionLine(doc, panes, "Items"));
				// The verbs.
				foreach (IComponent manager in new IComponent[] { forms, panes })
					foreach (DesignerVerb verb in doc.DesignerOf(manager).Verbs)
						output.WriteLine("verb " + VerbLine(doc, doc.DesignerOf(manager), verb.Text));
				// The serializers.
				foreach (IComponent manager in new IComponent[] { forms, panes })
					output.Write(Code(doc, manager));
			}
		}

		public static string EditLine(Document doc, object component, string property, Action<System.Windows.Forms.Control> user)
		{
			Grid grid = Grid.For(doc, component, property);
			string before = grid.Text;
			grid.Edit(user);
			return string.Format("{0}.{1}: {2} -> {3} ({4})", ((IComponent)component).Site.Name, property, before, grid.Text, grid.Shown);
		}

		/// <summary>The collection editor opens on the component's collection; the user adds two items and presses OK.</summary>
		public static string CollectionLine(Document doc, object component, string property, Action<System.Windows.Forms.Control> user = null)
		{
			Grid grid = Grid.For(doc, component, property);
			int before = ((ICollection)grid.PropertyDescriptor.GetValue(component)).Count;
			grid.Edit(user ?? (form => { Grid.Click(form, "Add"); Grid.Click(form, "Add"); Grid.Click(form, "OK"); }));
			var items = ((IEnumerable)grid.PropertyDescriptor.GetValue(component)).Cast<object>().Select(o => (o as IComponent)?.Site?.Name ?? o.ToString());
			return string.Format("{0}.{1} in \"{2}\": {3} -> {4} items: {5}", ((IComponent)component).Site.Name, property, grid.Shown, before, items.Count(), string.Join(", ", items));
		}

		public static string VerbLine(Document doc, IDesigner designer, string verb)
		{
			int log = doc.Log.Count, seen = Dialogs.Seen.Count;
			string result;
			try { Document.Verb(designer, verb); result = "done"; }
			catch (Exception e) { e = e is System.Reflection.TargetInvocationException ? e.InnerException : e; result = e.GetType().Name + ": " + e.Message.Split('\n')[0]; }
			return string.Format("{0} \"{1}\": {2}{3}{4}", designer.GetType().Name, verb, result, string.Concat(doc.Log.Skip(log).Select(l => "; " + l)),
				string.Concat(Dialogs.Seen.Skip(seen).Select(l => "; dialog " + l)));
		}

		/// <summary>What the CodeDom designer loader writes into InitializeComponent for one component.</summary>
		public static string Code(Document doc, IComponent component)
		{
			var serialization = new DesignerSerializationManager(doc.Surface);
			// Mono's CodeDomSerializer names no provider of the components' base serializers; a CodeDom loader adds it.
			((IDesignerSerializationManager)serialization).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
				typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
			var writer = new StringWriter();
			using (serialization.CreateSession())
			{
				var manager = (IDesignerSerializationManager)serialization;
				manager.Context.Push(new RootContext(new CodeThisReferenceExpression(), doc.Root));
				// Visual Studio's CodeDom loader writes one InitializeComponent for the whole
				// root, covering every component in the container. Here only the given component
				// and the components its Items property holds are serialized, each by its own
				// serializer and in reverse order. Each one's statements are printed under a
				// comment naming the component and serializer, with no enclosing method or field
				// declarations.
				var components = new[] { component }.Concat((component.GetType().GetProperty("Items")?.GetValue(component) as IEnumerable)?.Cast<IComponent>() ?? new IComponent[0]);
				var provider = CodeDomProvider.CreateProvider("C#");
				foreach (IComponent c in components.Reverse())
				{
					var statements = (CodeStatementCollection)((CodeDomSerializer)manager.GetSerializer(c.GetType(), typeof(CodeDomSerializer))).Serialize(manager, c);
					writer.WriteLine("// " + c.Site.Name + " (" + manager.GetSerializer(c.GetType(), typeof(CodeDomSerializer)).GetType().Name + ")");
					foreach (CodeStatement s in statements) provider.GenerateCodeFromStatement(s, writer, new CodeGeneratorOptions());
				}
			}
			return writer.ToString();
		}
	}
}
