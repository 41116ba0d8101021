/*
 * Exercises the design-time support of the OL forms and PowerPoint task-pane components through
 * the System.ComponentModel entry points a designer uses. These are type converters and drop-down
 * editors reached through property descriptors, CodeDom serializers obtained from a serialization
 * manager, and collection editors. GridContext plays the property grid's part, and For binds it to
 * one property of one component. Most tests loop over pairs of components or types, so each check
 * holds for both component families.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.OL;
using ObroVik.PP;
using Xunit;

namespace ObroVik.Tests
{
	public class OLPPDesignTests
	{
		// What the property grid hands a converter or editor for one property of one component; its
		// drop-down returns at once, as if closed without a click.
		class GridContext : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			public object Instance { get; set; }
			public PropertyDescriptor PropertyDescriptor { get; set; }
			public IContainer Container { get { return null; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			/// <summary>
			/// Only the editor service is offered, and it is this object, so an editor that asks
			/// the context for it gets the drop-down that returns at once.
			/// </summary>
			public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
		}

		static GridContext For(object component, string property)
		{
			// The descriptor is looked up by name; a misspelt property gives null, and the test
			// then fails at its first use.
			return new GridContext { Instance = component, PropertyDescriptor = TypeDescriptor.GetProperties(component)[property] };
		}

		[Fact]
		public void FlagConvertersShowTheSetFlagsAndParseThemBackIgnoringCaseAndUnknownWords()
		{
			// Each property gets two flags. ExplorerAllowedDropRegions is combined as ReadingPane
			// then FolderView, yet the expected text is FolderView;ReadingPane, since the combined
			// value keeps no order.
			var ol = new OBDELIXOlFormsCollectionItem { InspectorMode = OBDELIXOlInspectorMode.ach_Read | OBDELIXOlInspectorMode.ach_Compose,
				ExplorerAllowedDropRegions = OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInReadingPane | OBDELIXOlExplorerAllowedDropRegions.OBDELIXOlAllowDropInFolderView,
				InspectorItemTypes = OBDELIXOlInspectorItemTypes.olTask | OBDELIXOlInspectorItemTypes.olTaskRequest };
			// Zero sets no flag on the PowerPoint item and must show as Unknown.
			var pp = new OBDELIXPowerPointTaskPanesCollectionItem { AllowedDropPositions = 0 };
			foreach (var (component, property, text) in new (object, string, string)[] { (ol, "InspectorMode", "Read;Compose"),
				(ol, "ExplorerAllowedDropRegions", "FolderView;ReadingPane"), (ol, "InspectorItemTypes", "Task;TaskRequest"), (pp, "AllowedDropPositions", "Unknown") })
			{
				GridContext context = For(component, property);
				TypeConverter converter = context.PropertyDescriptor.Converter;
				// ConvertTo gives the flag names without their prefixes, joined by semicolons:
				// InspectorMode Read|Compose becomes Read;Compose.
				Assert.Equal(text, converter.ConvertTo(context, null, context.PropertyDescriptor.GetValue(component), typeof(string)));
				// The parse input is the same text lower-cased, with spaces around each semicolon
				// and an unknown word at the end, for example " read ; compose;Other". It must
				// still give the original value, and " unknown;Other" must give 0 for the
				// PowerPoint item.
				Assert.Equal(context.PropertyDescriptor.GetValue(component), converter.ConvertFrom(context, null, " " + text.ToLowerInvariant().Replace(";", " ; ") + ";Other"));
			}
		}

		[Fact]
		public void DropDownEditorsRebuildTheValueFromTheirBoxesAndDropBitsWithoutOne()
		{
			// The drop-down closes without a click, so EditValue rebuilds the value from its boxes
			// alone, starting from bits 1, 8, 16 and 64.
			GridContext context = For(new OBDELIXOlFormsCollectionItem(), "InspectorAllowedDropRegions");
			var editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
			Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));
			// Three named flags come back; the one bit of the four that has no box is dropped.
			Assert.Equal(OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInTopSubpane | OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInLeftSubpane
				| OBDELIXOlInspectorAllowedDropRegions.ach_AllowDropInInspectorRegion, editor.EditValue(context, context, (OBDELIXOlInspectorAllowedDropRegions)(1 | 8 | 16 | 64)));
			context = For(new OBDELIXPowerPointTaskPanesCollectionItem(), "AllowedDropPositions");
			editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
			// Of bits 2, 4 and 32, only Bottom and Right come back for the PowerPoint item.
			Assert.Equal(OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointBottom | OBDELIXPowerPointAllowedDropPositions.obdelixPowerPointRight,
				editor.EditValue(context, context, (OBDELIXPowerPointAllowedDropPositions)(2 | 4 | 32)));
		}

		[Fact]
		public void SerializersPutItemIdLastAndCallSetOwnerAfterTheManager()
		{
			// One container holds both pairs; the second pass of the loop adds to it.
			var container = new Container();
			IDesignerSerializationManager serialization = new DesignerSerializationManager(new ServiceContainer());
			// What a CodeDom designer loader does: the provider of the components' serializers (Mono's
			// CodeDomSerializer names none) and the root the generated fields belong to.
			serialization.AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
				typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
			foreach (var (manager, item) in new (Component, Component)[] { (new OBDELIXOlFormsManager(), new OBDELIXOlFormsCollectionItem { FormClassName = "A.Form1" }),
				(new OBDELIXPowerPointTaskPanesManager(), new OBDELIXPowerPointTaskPanesCollectionItem { TaskPaneClassName = "A.Pane1" }) })
			{
				container.Add(manager);
				container.Add(item);
				((IList)manager.GetType().GetProperty("Items").GetValue(manager)).Add(item);
				// The manager's context stack and serializers work only inside a session, and
				// disposing the session resets them for the next pair.
				using (((DesignerSerializationManager)serialization).CreateSession())
				{
					// The root context makes the components members of this, which is why the
					// SetOwner argument checked below is a this-reference.
					serialization.Context.Push(new RootContext(new CodeThisReferenceExpression(), container));
					var statements = (CodeStatementCollection)((CodeDomSerializer)serialization.GetSerializer(item.GetType(), typeof(CodeDomSerializer))).Serialize(serialization, item);
					Assert.True(statements.Count > 1);
					// The item's last statement must assign ItemId, so every other property of the
					// item is set before it.
					Assert.Equal("ItemId", ((CodePropertyReferenceExpression)((CodeAssignStatement)statements[statements.Count - 1]).Left).PropertyName);
					statements = (CodeStatementCollection)((CodeDomSerializer)serialization.GetSerializer(manager.GetType(), typeof(CodeDomSerializer))).Serialize(serialization, manager);
					// The manager's last statement must be the SetOwner(this) call, after all of
					// the manager's own statements.
					var call = (CodeMethodInvokeExpression)((CodeExpressionStatement)statements[statements.Count - 1]).Expression;
					Assert.Equal("SetOwner", call.Method.MethodName);
					Assert.IsType<CodeThisReferenceExpression>(call.Parameters[0]);
				}
			}
		}

		[Fact]
		public void CollectionEditorsOfferTheirItemTypeAndBuildTheirForm()
		{
			foreach (var (manager, item) in new[] { (typeof(OBDELIXOlFormsManager), typeof(OBDELIXOlFormsCollectionItem)),
				(typeof(OBDELIXPowerPointTaskPanesManager), typeof(OBDELIXPowerPointTaskPanesCollectionItem)) })
			{
				PropertyDescriptor items = TypeDescriptor.GetProperties(manager)["Items"];
				var editor = (CollectionEditor)items.GetEditor(typeof(UITypeEditor));
				// NewItemTypes is protected, so it is read by reflection; it must list the item
				// type and nothing else.
				Assert.Equal(new[] { item }, typeof(CollectionEditor).GetProperty("NewItemTypes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor));
				// CreateCollectionForm is protected too. The form's caption is the name of the
				// Items property's type followed by " Editor".
				using (var form = (Form)editor.GetType().GetMethod("CreateCollectionForm", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null))
					Assert.Equal(items.PropertyType.Name + " Editor", form.Text);
			}
		}
	}
}
