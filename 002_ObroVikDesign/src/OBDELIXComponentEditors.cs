/*
 * Gives the add-in components their design-time behaviour: the module's root designer adds an
 * About verb, two collection editors only retitle the standard form, and a context menu's name
 * editor fills its drop-down by host. The serializer first lets the standard component serializer
 * write a smart-tag component. It then appends Clear and Add calls that rebuild each
 * localized-string list from its entries.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using ObroVik.MSO;

namespace ObroVik.Design
{
	/// <summary>Root designer of the Excel automation add-in module, whose events and properties
	/// are edited in the property grid.</summary>
	[ComVisible(false)]
	public class ExcelAddinModuleDesigner : ComponentDocumentDesigner
	{
		/// <summary>
		/// Built on first read of Verbs and then reused, so every later read returns the same
		/// collection.
		/// </summary>
		private DesignerVerbCollection verbs;

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (verbs == null)
					verbs = new DesignerVerbCollection(new DesignerVerb[] { new DesignerVerb("About...", new EventHandler(OnVerbAbout)) });
				return verbs;
			}
		}

		protected void OnVerbAbout(object sender, EventArgs e)
		{
			using (About about = new About())
			{
				// The status line is fixed, so the box always shows "Registered".
				about.Status = "Registered";
				about.ShowDialog();
			}
		}
	}

	/// <summary>Collection editor of the add-in module's additional modules.</summary>
	[ComVisible(false)]
	public class OBDELIXAddinAdditionalModuleCollectionEditor : CollectionEditor
	{
		public OBDELIXAddinAdditionalModuleCollectionEditor(Type type) : base(type) { }

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			// The title is the only change from the base editor; adding and removing items works
			// as in CollectionEditor.
			form.Text = "OBDELIXAddinAdditionalModuleItem Collection Editor";
			return form;
		}
	}

	/// <summary>Collection editor of a smart tag's actions.</summary>
	[ComVisible(false)]
	public class OBDELIXSmartTagActionCollectionEditor : CollectionEditor
	{
		public OBDELIXSmartTagActionCollectionEditor(Type type) : base(type) { }

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			form.Text = "OBDELIXSmartTagAction Collection Editor";
			return form;
		}
	}

	/// <summary>
	/// A context menu's CommandBarName: the built-in context menus of the host chosen in its
	/// SupportedApp property.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXContextMenuEditor : OBDELIXNameListEditor
	{
		/// <summary>
		/// Returning false makes the base editor skip the drop-down and keep the old value, for
		/// example when the instance is not a context menu or SupportedApp is Access. The switch
		/// compares for equality, so only a single host value matches a case.
		/// </summary>
		protected override bool Scan(object rootDesigner, ITypeDescriptorContext context, ListBox listBox)
		{
			OBDELIXContextMenu menu = context.Instance as OBDELIXContextMenu;
			string[] names = null;
			if (menu != null)
				switch (menu.SupportedApp)
				{
					case OBDELIXOfficeHostApp.ohaExcel: names = new string[] { "Cell", "Column", "Row", "Ply", "Shapes", "Workbook tabs" }; break;
					case OBDELIXOfficeHostApp.ohaWord: names = new string[] { "Text", "Table Text", "Lists", "Spelling", "Grammar", "Hyperlink Context Menu" }; break;
					case OBDELIXOfficeHostApp.ohaPowerPoint: names = new string[] { "Frames", "Shapes", "Slide Sorter", "Thumbnails", "Notes Page" }; break;
					case OBDELIXOfficeHostApp.ohaOutlook: names = new string[] { "Context Menu" }; break;
				}
			if (names == null)
				return false;
			listBox.Items.AddRange(names);
			return true;
		}
	}

	/// <summary>
	/// Serializes a smart-tag component as the standard component serializer does and adds its
	/// localized strings, which the per-culture properties don't write: for each
	/// OBDELIXLocalizedList property, Clear() and one Add(lcid, text) per entry.
	/// </summary>
	[ComVisible(false)]
	public class OBDELIXLocalizedStringsCodeDomSerializer : CodeDomSerializer
	{
		private CodeDomSerializer BaseSerializer(IDesignerSerializationManager manager)
		{
			// The serializer registered for Component writes the statements any component would
			// get.
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			// Reading back goes entirely through the standard serializer.
			return BaseSerializer(manager).Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object codeObject = BaseSerializer(manager).Serialize(manager, value);
			CodeStatementCollection statements = codeObject as CodeStatementCollection;
			// Extra statements are added only when the base produced a statement collection and
			// the component can be named by an expression. Otherwise the base result is returned
			// as is.
			CodeExpression target = statements != null ? base.SerializeToExpression(manager, value) : null;
			if (target != null)
				foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(value))
				{
					ObroVik.SmartTag.OBDELIXLocalizedList list = prop.GetValue(value) as ObroVik.SmartTag.OBDELIXLocalizedList;
					if (list == null)
						continue;
					CodeExpression listRef = new CodePropertyReferenceExpression(target, prop.Name);
					// Clear is emitted before the Adds so the generated code rebuilds the list
					// from exactly these entries.
					statements.Add(new CodeMethodInvokeExpression(listRef, "Clear"));
					// One Add per key, in the order of list.Keys. For example, entries 1033 "Open"
					// and 1031 "Öffnen" give Prop.Clear(); Prop.Add(1033, "Open"); Prop.Add(1031,
					// "Öffnen").
					foreach (int lcid in list.Keys)
						statements.Add(new CodeMethodInvokeExpression(listRef, "Add", new CodePrimitiveExpression(lcid), new CodePrimitiveExpression(list[lcid])));
				}
			return codeObject;
		}
	}
}
