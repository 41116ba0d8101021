/*
 * Exercises runtime components through their own entry points. A ribbon is built on a module
 * subclass that is connected to a small Excel object, and the test reads the custom UI XML and
 * calls ribbon callbacks. Publisher, InfoPath and MapPoint sink helpers are wired to event
 * components and their host events fired through the sink interfaces. The XLL uninstall runs
 * against seeded Excel startup values, and a task pane is deleted through its adapter. The nested
 * classes supply the host objects and the ribbon control these calls receive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Extensibility;
using Microsoft.Win32;
using ObroVik.MSO;
using Xunit;

namespace ObroVik.Tests
{
	// The runtime's ribbon controls, the Publisher/InfoPath/MapPoint events, the XLL module and the
	// Tools-for-Office task pane adapter, driven through the runtime's own entry points.
	public class MSOComponentsTests
	{
		// The late-bound members OnConnection and OnStartupComplete read from an Excel host.
		public class Workbooks { public int Count { get { return 0; } } }
		/// <summary>
		/// Version is settable and defaults to "14.0"; CommandBars is null and Workbooks reports a
		/// count of zero.
		/// </summary>
		public class Excel
		{
			public string Name { get { return "Microsoft Excel"; } }
			public string Version { get; set; } = "14.0";
			public object CommandBars { get { return null; } }
			public Workbooks Workbooks { get; } = new Workbooks();
		}

		/// <summary>
		/// Callbacks receive only this object, and the module finds controls by Id; Context is null
		/// and Tag is empty.
		/// </summary>
		public class Control : IRibbonControl
		{
			private string id;
			public Control(string id) { this.id = id; }
			public string Id { get { return id; } }
			public object Context { get { return null; } }
			public string Tag { get { return String.Empty; } }
		}

		/// <summary>
		/// The ProgId matches the last part of the Excel add-in key that the test deletes in its
		/// finally block.
		/// </summary>
		[ProgId("ObroVik.Tests.RibbonAddin")]
		public class RibbonAddin : OBDELIXAddinModule
		{
			public Container Components = new Container();
			/// <summary>
			/// The module reaches its components through GetContainer; returning this container
			/// exposes the tab and controls created with it.
			/// </summary>
			public override IContainer GetContainer() { return Components; }
		}

		/// <summary>
		/// The Id is set through AsRibbon and the control is appended to its owner's Controls. The
		/// control comes back with its own type, so the caller can keep it.
		/// </summary>
		private static T Add<T>(OBDELIXRibbonCustomControl owner, T control, string id) where T : OBDELIXRibbonCustomControl
		{
			control.AsRibbon.Id = id;
			owner.AsRibbon.Controls.Add(control);
			return control;
		}

		[Fact]
		public void RibbonXmlIsBuiltFromTheControlsAndCallbacksReachThem()
		{
			const string key = @"Software\Microsoft\Office\Excel\AddIns\ObroVik.Tests.RibbonAddin";
			RibbonAddin module = new RibbonAddin();
			List<string> log = new List<string>();
			// The error handler logs and marks errors handled. Because the log is compared exactly
			// at the end, any error fails the test.
			module.OnError += (s, e) => { log.Add("Error " + e.OBDELIXError.Message); e.Handled = true; };
			OBDELIXRibbonTab tab = new OBDELIXRibbonTab(module.Components) { Id = "tab1", Caption = "Tab" };
			OBDELIXRibbonGroup group = Add(tab, new OBDELIXRibbonGroup(module.Components), "grp1");
			OBDELIXRibbonDialogBoxLauncher launcher = Add(group, new OBDELIXRibbonDialogBoxLauncher(module.Components), "dl1");
			OBDELIXRibbonButton toggle = Add(group, new OBDELIXRibbonButton(module.Components) { ToggleButton = true, Caption = "T" }, "btn1");
			OBDELIXRibbonMenu menu = Add(group, new OBDELIXRibbonMenu(module.Components), "mnu1");
			Add(menu, new OBDELIXRibbonButton(module.Components), "mbtn1");
			OBDELIXRibbonEditBox edit = Add(group, new OBDELIXRibbonEditBox(module.Components) { MaxLength = 5 }, "ed1");
			OBDELIXRibbonComboBox combo = Add(group, new OBDELIXRibbonComboBox(module.Components), "cb1");
			OBDELIXRibbonItem item = new OBDELIXRibbonItem(module.Components) { Id = "it1", Caption = "One" };
			combo.Items.Add(item);
			OBDELIXRibbonMenu dynamicMenu = Add(group, new OBDELIXRibbonMenu(module.Components) { Dynamic = true }, "dyn1");
			// The dynamic menu gets its content only on demand, so the XML holds no children for
			// it while getContent returns made1.
			dynamicMenu.OnCreate += (s, e) => e.AddControl(new OBDELIXRibbonButton { Id = "made1" });
			toggle.OnClick += (s, c, pressed) => log.Add("Click " + c.Id + " " + pressed);
			edit.OnChange += (s, c, text) => log.Add("Change " + text);
			Array custom = new object[0];
			try
			{
				((IDTExtensibility2)module).OnConnection(new Excel(), ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
				// The ribbon id passed selects Excel's workbook ribbon.
				string ui = ((IRibbonExtensibility)module).GetCustomUI("Microsoft.Excel.Workbook");
				XmlDocument xml = new XmlDocument();
				xml.LoadXml(ui);
				XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
				ns.AddNamespace("c", "http://schemas.microsoft.com/office/2006/01/customui");
				XmlElement g = (XmlElement)xml.SelectSingleNode("//c:tab[@id='tab1']/c:group[@id='grp1']", ns);
				Assert.NotNull(g);
				// The launcher was added first but stays last in its group.
				Assert.Equal(new[] { "toggleButton", "menu", "editBox", "comboBox", "dynamicMenu", "dialogBoxLauncher" },
					new List<XmlNode>(EnumerableOf(g.ChildNodes)).ConvertAll(n => n.LocalName).ToArray());
				// The toggle button's onAction goes to the state callback, while the launcher's
				// button uses the common one.
				Assert.Equal("onActionState_Callback", ((XmlElement)g.SelectSingleNode("c:toggleButton", ns)).GetAttribute("onAction"));
				Assert.NotNull(g.SelectSingleNode("c:menu/c:button[@id='mbtn1']", ns));
				Assert.Equal("5", ((XmlElement)g.SelectSingleNode("c:editBox", ns)).GetAttribute("maxLength"));
				Assert.Equal("getItemCount_Callback", ((XmlElement)g.SelectSingleNode("c:comboBox", ns)).GetAttribute("getItemCount"));
				Assert.Null(g.SelectSingleNode("c:dynamicMenu/*", ns));
				Assert.Equal("onActionCommon_Callback", ((XmlElement)g.SelectSingleNode("c:dialogBoxLauncher/c:button", ns)).GetAttribute("onAction"));

				// Passing pressed as true through the callback sets toggle.Pressed and raises
				// OnClick.
				module.onActionState_Callback(new Control("btn1"), true);
				Assert.True(toggle.Pressed);
				module.OnChange_Callback(new Control("ed1"), "abc");
				// The text stored by OnChange is what getText returns.
				Assert.Equal("abc", module.getText_Callback(new Control("ed1")));
				Assert.Equal(1, module.getItemCount_Callback(new Control("cb1")));
				// Combo box items are indexed from zero.
				Assert.Equal("it1", module.getItemID_Callback(new Control("cb1"), 0));
				Assert.Equal("One", module.getItemLabel_Callback(new Control("cb1"), 0));
				Assert.Contains("id=\"made1\"", module.getContent_Callback(new Control("dyn1")));
				Assert.Equal(new[] { "Click btn1 True", "Change abc" }, log);
			}
			finally { Registry.CurrentUser.DeleteSubKeyTree(key, false); }
		}

		/// <summary>
		/// XmlNodeList is non-generic, so this adapts it for the List&lt;XmlNode&gt; constructor.
		/// </summary>
		private static IEnumerable<XmlNode> EnumerableOf(XmlNodeList list) { foreach (XmlNode n in list) yield return n; }

		[Fact]
		public void HostEventsPassFlagsBackAndReportHandlerErrors()
		{
			OBDELIXAddinModule module = new OBDELIXAddinModule();
			List<string> errors = new List<string>();
			// The message comes from the inner exception, where the handler's own exception is
			// expected.
			module.OnError += (s, e) => { errors.Add(e.OBDELIXError.InnerException.Message); e.Handled = true; };

			OBDELIXPublisherAppEvents publisher = new OBDELIXPublisherAppEvents { AddinModule = module };
			publisher.MailMergeGenerateBarcode += (s, e) => e.BarCode = e.BarCode + "-42";
			publisher.DocumentBeforeClose += (s, e) => e.Cancel = true;
			// Cancel is set before the exception, so the host's flag showing unchanged comes from
			// the thrown exception.
			publisher.BeforePrint += (s, e) => { e.Cancel = true; throw new InvalidOperationException("print"); };
			OBDELIXAddinModule.PublisherApplicationEvents_SinkHelper pubSink = new OBDELIXAddinModule.PublisherApplicationEvents_SinkHelper(module);
			// ConnectTo with a plain object returns false, yet the sink still dispatches when its
			// interface methods are called directly.
			Assert.False(pubSink.ConnectTo(new object(), publisher));
			IPublisherApplicationEvents pub = pubSink;
			string barcode = "code";
			// The barcode travels by ref, so "code" comes back as "code-42".
			pub.MailMergeGenerateBarcode(new object(), ref barcode);
			bool cancel = false;
			pub.DocumentBeforeClose(new object(), ref cancel);
			bool printCancel = false;
			pub.BeforePrint(new object(), ref printCancel);
			Assert.Equal("code-42", barcode);
			Assert.True(cancel);
			// A handler that throws leaves the host's flag as it came in.
			Assert.False(printCancel);

			OBDELIXInfoPathAppEvents infoPath = new OBDELIXInfoPathAppEvents { AddinModule = module };
			infoPath.XDocumentBeforeSave += (s, doc, e) => e.Cancel = !e.Cancel;
			OBDELIXAddinModule.InfoPathApplicationEvents_SinkHelper ipSink = new OBDELIXAddinModule.InfoPathApplicationEvents_SinkHelper(module);
			ipSink.ConnectTo(new object(), infoPath);
			bool saveCancel = true;
			((IInfoPathApplicationEvents)ipSink).XDocumentBeforeSave(new object(), ref saveCancel);
			// The flag came in true and the handler inverted it.
			Assert.False(saveCancel);

			OBDELIXMapPointAppEvents mapPoint = new OBDELIXMapPointAppEvents { AddinModule = module };
			mapPoint.BeforeSave += (s, e) => e.Cancel = e.SaveAsUI;
			OBDELIXAddinModule.MapPointApplicationEvents_SinkHelper mpSink = new OBDELIXAddinModule.MapPointApplicationEvents_SinkHelper(module);
			mpSink.ConnectTo(new object(), mapPoint);
			bool mapCancel = false;
			((IMapPointApplicationEvents)mpSink).BeforeSave(true, ref mapCancel);
			Assert.True(mapCancel);
			// Only the throwing Publisher handler reaches OnError.
			Assert.Equal(new[] { "print" }, errors);
		}

		/// <summary>
		/// The subclass is empty, so its BaseType is ADXXLLModule, where UninstallXLL is looked up.
		/// </summary>
		public class Functions : ADXXLLModule { }

		[Fact]
		public void XllUninstallRemovesOnlyItsOwnLoaderFromExcelStartup()
		{
			const string root = @"SOFTWARE\Microsoft\Office\12.0\Excel\InstallRoot";
			const string options = @"Software\Microsoft\Office\12.0\Excel\Options";
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(root)) k.SetValue("Path", "C:\\Office12");
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(options))
			{
				// OPEN names a loader whose file name carries ObroVik.Tests and OPEN1 names
				// another loader; only OPEN should be removed.
				k.SetValue("OPEN", "/R \"C:\\bin\\adxloader.ObroVik.Tests.dll\"");
				k.SetValue("OPEN1", "/R \"C:\\bin\\adxloader.Other.dll\"");
			}
			try
			{
				Functions module = new Functions();
				// As the registration tools call it: non-public, on the direct base type.
				module.GetType().BaseType.InvokeMember("UninstallXLL", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance, null, module, null);
				using (RegistryKey k = Registry.CurrentUser.OpenSubKey(options))
				{
					Assert.Null(k.GetValue("OPEN"));
					Assert.Equal("/R \"C:\\bin\\adxloader.Other.dll\"", k.GetValue("OPEN1"));
				}
			}
			finally
			{
				// Both 12.0 trees are removed even when an assertion fails.
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\12.0", false);
				Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Office\12.0", false);
			}
		}

		public class Panes
		{
			public List<object> Removed = new List<object>();
			/// <summary>
			/// The adapter's Delete call arrives here, and the pane it passes is recorded.
			/// </summary>
			public void Remove(object pane) { Removed.Add(pane); }
		}

		[Fact]
		public void ToolsForOfficePaneIsDeletedFromTheAddinsPaneCollection()
		{
			ObroVik.MSO.OfficeTools.OBDELIXAddin addin = new ObroVik.MSO.OfficeTools.OBDELIXAddin();
			Panes panes = new Panes();
			addin.CustomTaskPanes = panes;
			ObroVik.MSO.OfficeTools.OBDELIXTaskPane pane = new ObroVik.MSO.OfficeTools.OBDELIXTaskPane();
			pane.AsCTP.AddinModule = addin;
			object paneObj = new object();
			// CastCustomTaskPane is non-public, so reflection is used to get the adapter that
			// wraps paneObj.
			CustomTaskPane adapter = (CustomTaskPane)typeof(ObroVik.MSO.OfficeTools.OBDELIXTaskPane).GetMethod("CastCustomTaskPane",
				BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane, new object[] { paneObj });
			adapter.Delete();
			// Assert.Single returns the only element, and Assert.Same checks that it is the very
			// pane object wrapped.
			Assert.Same(paneObj, Assert.Single(panes.Removed));
		}
	}
}
