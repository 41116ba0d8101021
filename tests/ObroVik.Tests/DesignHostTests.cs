/*
 * Drives design-time editors, designer verbs, registration and code generation on example design
 * documents, and checks the results through grid text, component containers, the document log, the
 * registry and the generated code. Each test opens a Document, either from Example or built from a
 * root type, and finds components by site name through its indexer. The work goes through the
 * Grid, Jobs and Document.Verb helpers. The constructor starts Dialogs and Dispose stops it, so
 * every test runs with Dialogs recording what would have been shown.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using DesignHost;
using Microsoft.Win32;
using ObroVik.Design;
using ObroVik.MSO;
using ObroVik.OL;
using Xunit;

namespace ObroVik.Tests
{
	// The design-time runs (arguments 11 to 14) as the stand-in designer host runs them on the
	// example's design surfaces.
	public class DesignHostTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each fact, so Start and Stop bracket every single test
		/// rather than the class as a whole.
		/// </summary>
		public DesignHostTests() { Dialogs.Start(); }
		public void Dispose() { Dialogs.Stop(); }

		[Fact]
		public void TheGridsDropDownEditorsSetTheValueTheConverterShows()
		{
			using (Document doc = Example.AddinModule())
				foreach (var (name, property, checks, text) in new[] { ("AddinModule1", "LoadBehavior", new[] { "Connected", "LoadOnDemand" }, "Connected;LoadOnDemand"),
					("commandBar1", "SupportedApps", new[] { "Word", "Visio" }, "Word;Visio"), ("ribbonTab1", "Ribbons", new[] { "OutlookContact", "WordDocument" }, "OutlookContact;WordDocument"),
					("commandBarButton1", "ShortcutText", new[] { "Ctrl+Shift+K" }, "Ctrl+Shift+K"), ("taskPane1", "OutlookWindows", new[] { "Inspectors" }, "Inspectors") })
				{
					// If the indexer yields null for a name, the grid opens on the root component
					// instead, so the module's own properties can share this table with its
					// children.
					Grid grid = Grid.For(doc, doc[name] ?? doc.Root, property);
					// Checking the listed entries in the drop-down must leave the grid showing
					// them ';'-joined in that order; for example, Word and Visio give
					// "Word;Visio".
					grid.Edit(Grid.Check(checks));
					Assert.Equal(text, grid.Text);
				}
			// The Word document editor lists through the module's own designer, which asks Visual Studio for its DTE through ole32.
			using (var doc = new Document("WordDocumentModule1", typeof(OBDELIXWordDocumentModule)))
			{
				// The count is taken first, so Seen[seen] is the first dialog raised by this edit
				// and not one left by earlier rows.
				int seen = Dialogs.Seen.Count;
				Grid.For(doc, doc.Root, "Document").Edit(Grid.Check(" < Create... >"));
				Assert.Contains("ole32.dll", Dialogs.Seen[seen]);
			}
		}

		[Fact]
		public void EditorFormsAddTwoControlsRefuseOneUnderAButtonAndHandThemToTheComponent()
		{
			using (Document doc = Example.AddinModule())
				foreach (var (name, item, type) in new[] { ("commandBar1", "Button", typeof(OBDELIXCommandBarButton)), ("ribbonTab1", "Group", typeof(OBDELIXRibbonGroup)) })
				{
					// Controls is read through TypeDescriptor, as a property grid would read it,
					// and read again after the form closes, so the count reflects what the
					// property returns at that point.
					var controls = (IList)TypeDescriptor.GetProperties(doc[name])["Controls"].GetValue(doc[name]);
					int before = controls.Count;
					// TreeFormLine drives the tree editor form that the "Edit Controls" verb
					// opens, adding items of the given kind.
					Jobs.TreeFormLine(doc, name, item, () => Document.Verb(doc.DesignerOf(doc[name]), "Edit Controls"));
					controls = (IList)TypeDescriptor.GetProperties(doc[name])["Controls"].GetValue(doc[name]);
					// The form adds exactly two items; the attempt it refuses is logged instead,
					// as the last assertion checks.
					Assert.Equal(before + 2, controls.Count);
					// Each new control has the expected type and is sited in the document under
					// its own name, so looking it up by that name returns the same object.
					Assert.All(controls.Cast<IComponent>().Skip(before), c => { Assert.IsType(type, c); Assert.Same(c, doc[c.Site.Name]); });
					Assert.Contains(doc.Log, l => l.StartsWith("error: \"" + item + "\" disabled under"));
				}
		}

		[Fact]
		public void RootDesignerVerbsAddComponentsUntilComActivation()
		{
			using (var doc = new Document("AddinModule1", typeof(OBDELIXAddinModule)))
			{
				// The module's designer fails in Initialize, and the later verbs still have to
				// work after that failure.
				Assert.Contains(doc.Log, l => l.StartsWith("AddinModuleDesigner.Initialize: NotImplementedException"));
				Document.Verb(doc.RootDesigner, "Add Main Menu");
				Assert.Single(doc.Host.Container.Components.OfType<OBDELIXMainMenu>());
				// The CommandBar verb is expected to fail here with NotImplementedException, while
				// the verbs before and after it succeed.
				Assert.Throws<NotImplementedException>(() => Document.Verb(doc.RootDesigner, "Add CommandBar"));
				((OBDELIXAddinModule)doc.Root).SupportedApps = OBDELIXOfficeHostApp.ohaExcel;
				Document.Verb(doc.RootDesigner, "Add Ribbon Tab");
				// SupportedApps set to Excel before the tab is added gives the new tab the Excel
				// workbook, Access database and PowerPoint presentation ribbons, not the Excel one
				// alone.
				Assert.Equal(OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrAccessDatabase | OBDELIXRibbons.msrPowerPointPresentation,
					doc.Host.Container.Components.OfType<OBDELIXRibbonTab>().Single().Ribbons);
				int seen = Dialogs.Seen.Count;
				Document.Verb(doc.RootDesigner, "Add Events");
				Assert.StartsWith("Application Events:", Dialogs.Seen[seen]);
			}
			using (var doc = new Document("XLLModule1", typeof(ADXXLLModule)))
			{
				Document.Verb(doc.RootDesigner, "Add Excel Function Category");
				Assert.Single(doc.Host.Container.Components.OfType<OBDELIXExcelFunctionCategory>());
			}
		}

		[Fact]
		public void RegistrationRunnerWritesAndRemovesTheAddinKeysOfTheInstalledHosts()
		{
			// The add-in assembly is expected next to the test assembly.
			string addin = Path.Combine(Path.GetDirectoryName(typeof(Jobs).Assembly.Location), "ExampleAddin.dll");
			const string key = @"Software\Microsoft\Office\Excel\Addins\ExampleAddin.AddinModule";
			// Registration runs inside the scope OfficeInstalled returns. The finally block
			// removes the whole Office subtree under HKCU even if an assertion fails.
			using (Jobs.OfficeInstalled())
				try
				{
					Assert.StartsWith("done", Jobs.Register("RegistrationRunnerMSO", "Register", addin));
					using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
						Assert.Equal(3, k.GetValue("LoadBehavior"));
					Assert.Null(Registry.CurrentUser.OpenSubKey(key.Replace("Excel", "Word")));
					Assert.StartsWith("done", Jobs.Register("RegistrationRunnerMSO", "Unregister", addin));
					Assert.Null(Registry.CurrentUser.OpenSubKey(key));
				}
				finally { Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office", false); }
		}

		[Fact]
		public void FormsManagerItemsAddedInItsEditorAreSitedAndWrittenIntoTheCode()
		{
			using (Document doc = Example.AddinModule())
			{
				// The forms manager's designer fails in Initialize, yet its Items collection can
				// still be edited.
				Assert.Contains(doc.Log, l => l.StartsWith("olFormsManager1: OBDELIXOlFormsManagerDesigner.Initialize -> DllNotFoundException"));
				var forms = (OBDELIXOlFormsManager)doc["olFormsManager1"];
				Jobs.CollectionLine(doc, forms, "Items");
				Assert.Equal(3, forms.Items.Count);
				string code = Jobs.Code(doc, forms);
				foreach (OBDELIXOlFormsCollectionItem item in forms.Items)
					Assert.Contains("this.olFormsManager1.Items.Add(this." + item.Site.Name + ");", code);
			}
		}

		// The rules the design-time runs rest on.
		[Fact]
		public void FlagConvertersRoundTripAFlagSet()
		{
			using (Document doc = Example.AddinModule())
				foreach (var (name, property, value) in new (string, string, object)[] { ("commandBar1", "SupportedApps", OBDELIXOfficeHostApp.ohaExcel | OBDELIXOfficeHostApp.ohaOutlook | OBDELIXOfficeHostApp.ohaVisio),
					("ribbonTab1", "Ribbons", OBDELIXRibbons.msrOutlookMailRead | OBDELIXRibbons.msrExcelWorkbook | OBDELIXRibbons.msrPowerPointPresentation),
					("AddinModule1", "LoadBehavior", OBDELIXLoadBehavior.lbConnected | OBDELIXLoadBehavior.lbConnectFirstTime) })
				{
					Grid grid = Grid.For(doc, doc[name] ?? doc.Root, property);
					// The value is set straight through the descriptor, and grid.Text then has to
					// convert back to the same flags. For example, Excel, Outlook and Visio must
					// survive the round trip.
					grid.PropertyDescriptor.SetValue(grid.Instance, value);
					Assert.Equal(value, grid.PropertyDescriptor.Converter.ConvertFrom(grid, null, grid.Text));
				}
		}

		// A popup holds no drop-down lists or advanced controls, a ribbon combo box only items; Mono
		// asks an editor for these types from CollectionEditor's constructor.
		[Fact]
		public void CollectionEditorsOfferOnlyTheItemsTheirCollectionHolds()
		{
			using (Document doc = Example.AddinModule())
				foreach (var (name, property, types) in new[] { ("commandBarPopup1", "Controls", new[] { typeof(OBDELIXCommandBarButton), typeof(OBDELIXCommandBarComboBox),
					typeof(OBDELIXCommandBarEdit), typeof(OBDELIXCommandBarPopup), typeof(OBDELIXCommandBarControl) }), ("ribbonComboBox1", "Items", new[] { typeof(OBDELIXRibbonItem) }) })
				{
					Grid grid = Grid.For(doc, doc[name], property);
					// NewItemTypes is non-public on CollectionEditor and is read through
					// reflection. Assert.Equal on the arrays compares order as well as members.
					Assert.Equal(types, typeof(System.ComponentModel.Design.CollectionEditor).GetProperty("NewItemTypes", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grid.Editor));
					Jobs.CollectionLine(doc, doc[name], property);
					// After the editor run, the collection holds two items.
					Assert.Equal(2, ((ICollection)grid.PropertyDescriptor.GetValue(doc[name])).Count);
				}
		}

		[Fact]
		public void EditorsDropWhatTheirListDoesNotHold()
		{
			using (Document doc = Example.AddinModule())
			{
				Grid grid = Grid.For(doc, doc["ribbonTab1"], "Ribbons");
				// Bit 24 is not in the ribbon list, so editing Excel plus that bit returns Excel
				// alone.
				Assert.Equal(OBDELIXRibbons.msrExcelWorkbook, grid.Editor.EditValue(grid, grid, OBDELIXRibbons.msrExcelWorkbook | (OBDELIXRibbons)(1 << 24)));
				grid = Grid.For(doc, doc["commandBarButton1"], "ShortcutText");
				// A shortcut missing from the editor's list becomes the empty string.
				Assert.Equal("", grid.Editor.EditValue(grid, grid, "Alt+F13"));
			}
		}

		[Fact]
		public void LocalizedStringsAreWrittenAfterTheComponentClearedFirst()
		{
			using (Document doc = Example.SmartTagModule())
			{
				// Trimming each line drops the indentation and any '\r' left by splitting on '\n'.
				string[] lines = Jobs.Code(doc, doc["smartTag1"]).Split('\n').Select(l => l.Trim()).ToArray();
				int create = Array.IndexOf(lines, "this.smartTag1 = new ObroVik.SmartTag.OBDELIXSmartTag();"), clear = Array.IndexOf(lines, "this.smartTag1.Caption.Clear();");
				// The constructor call has to come before Clear, and the first localized Add has
				// to follow Clear directly.
				Assert.True(create >= 0 && clear > create);
				Assert.Equal("this.smartTag1.Caption.Add(0, \"City\");", lines[clear + 1]);
			}
		}
	}
}
