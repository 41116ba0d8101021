using System;
using System.Reflection;
using System.Windows.Forms;
using ObroVik.Design;
using ObroVik.MSO;
using Xunit;

namespace ObroVik.Tests
{
	public class DesignTests
	{
		// The property grid's text for LoadBehavior and the Outlook item filters parses into the
		// runtime's flags: ';'-separated names, case and blanks ignored, unknown names skipped.
		[Fact]
		public void ConvertorsParseTextIntoTheRuntimeFlags()
		{
			Assert.Equal(OBDELIXLoadBehavior.lbConnected | OBDELIXLoadBehavior.lbLoadOnDemand,
				new OBDELIXLoadBehaviorConvertor().ConvertFrom(null, null, "connected; LoadOnDemand;bogus"));
			Assert.Equal(OBDELIXOlExplorerItemTypes.olMailItem | OBDELIXOlExplorerItemTypes.olDistributionListItem,
				new OBDELIXOlExplorerItemTypesConvertor().ConvertFrom(null, null, "Mail;DistributionList;Mailbox"));
			Assert.Equal(OBDELIXOlInspectorItemTypes.olTaskRequestAccept | OBDELIXOlInspectorItemTypes.olReport,
				new OBDELIXOlInspectorItemTypesConvertor().ConvertFrom(null, null, "TaskRequestAccept;Report"));
		}

		// Without a property grid context the text comes from the value being converted.
		[Fact]
		public void ConvertorsShowTheFlagsOfTheValueWithoutAContext()
		{
			Assert.Equal("Connected;LoadOnDemand",
				new OBDELIXLoadBehaviorConvertor().ConvertTo(null, null, OBDELIXLoadBehavior.lbConnected | OBDELIXLoadBehavior.lbLoadOnDemand, typeof(string)));
			Assert.Equal("Mail;DistributionList",
				new OBDELIXOlExplorerItemTypesConvertor().ConvertTo(null, null, OBDELIXOlExplorerItemTypes.olMailItem | OBDELIXOlExplorerItemTypes.olDistributionListItem, typeof(string)));
			Assert.Equal("Mail;Task",
				new OBDELIXOlInspectorItemTypesConvertor().ConvertTo(null, null, OBDELIXOlInspectorItemTypes.olMail | OBDELIXOlInspectorItemTypes.olTask, typeof(string)));
		}

		// The tree editor forms open with the resources this assembly ships (their image lists,
		// icons and the collection-editor layout that Mono's System.Design lacks).
		[Fact]
		public void EditorFormsOpenWithTheirShippedResources()
		{
			foreach (string name in new[] { "ObroVik.Design.OBDELIXCommandBarEditorForm", "ObroVik.Design.OBDELIXRibbonEditorForm" })
			{
				using (Form form = (Form)Activator.CreateInstance(typeof(ListItem).Assembly.GetType(name, true), true))
				{
					ImageList images = (ImageList)form.GetType().GetField("imageList1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
					Assert.Equal(32, images.Images.Count);
					Assert.NotNull(form.Icon);
					Assert.Contains(form.Controls.Find("okButton", true), c => c.Text == "OK");
				}
			}
		}
	}
}
