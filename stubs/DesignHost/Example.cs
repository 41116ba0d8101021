// Stands in for a customer's add-in project open in Visual Studio: the modules of the short
// example, with the components a user adds from the toolbox and the designers' verbs.
using System;
using System.Collections.Generic;
using ObroVik.MSO;
using ObroVik.OL;
using ObroVik.PP;
using ObroVik.RTD;
using ObroVik.SmartTag;

namespace DesignHost
{
	public static class Example
	{
		public static Document AddinModule()
		{
			var doc = new Document("AddinModule1", typeof(OBDELIXAddinModule));
			var module = (OBDELIXAddinModule)doc.Root;
			var bar = doc.Add<OBDELIXCommandBar>("commandBar1");
			bar.CommandBarName = "Example Bar";
			var button = doc.Add<OBDELIXCommandBarButton>("commandBarButton1");
			button.Caption = "Run";
			bar.Controls.Add(button);
			var popup = doc.Add<OBDELIXCommandBarPopup>("commandBarPopup1");
			popup.Caption = "More";
			bar.Controls.Add(popup);
			doc.Add<OBDELIXContextMenu>("contextMenu1");
			doc.Add<OBDELIXMainMenu>("mainMenu1");
			var tab = doc.Add<OBDELIXRibbonTab>("ribbonTab1");
			tab.Caption = "Example";
			var group = doc.Add<OBDELIXRibbonGroup>("ribbonGroup1");
			group.Caption = "Tools";
			tab.Controls.Add(group);
			var ribbonButton = doc.Add<OBDELIXRibbonButton>("ribbonButton1");
			ribbonButton.Caption = "Go";
			group.Controls.Add(ribbonButton);
			group.Controls.Add(doc.Add<OBDELIXRibbonComboBox>("ribbonComboBox1"));
			doc.Add<OBDELIXOlBarShortcutManager>("olBarShortcutManager1");
			module.TaskPanes.Add(doc.Add<OBDELIXTaskPane>("taskPane1"));
			var forms = doc.Add<OBDELIXOlFormsManager>("olFormsManager1");
			var form = doc.Add<OBDELIXOlFormsCollectionItem>("olFormsItem1");
			form.FormClassName = "Example.OlForm1";
			forms.Items.Add(form);
			var panes = doc.Add<OBDELIXPowerPointTaskPanesManager>("powerPointTaskPanesManager1");
			var pane = doc.Add<OBDELIXPowerPointTaskPanesCollectionItem>("powerPointTaskPanesItem1");
			pane.TaskPaneClassName = "Example.Pane1";
			panes.Items.Add(pane);
			return doc;
		}

		public static Document RTDServerModule()
		{
			var doc = new Document("RTDServerModule1", typeof(ADXRTDServerModule));
			var topic = doc.Add<ADXRTDTopic>("rtdTopic1");
			topic.String01 = "Quote";
			topic.String02 = "MSFT";
			return doc;
		}

		public static Document SmartTagModule()
		{
			var doc = new Document("SmartTagModule1", typeof(OBDELIXSmartTagModule));
			var tag = doc.Add<OBDELIXSmartTag>("smartTag1");
			tag.OBDELIXTag = "City";
			tag.RecognizedWords.Add("Oslo");
			tag.Caption[0] = "City";
			var action = doc.Add<OBDELIXSmartTagAction>("smartTagAction1");
			tag.Actions.Add(action);
			return doc;
		}

		public static IEnumerable<Document> All()
		{
			yield return AddinModule();
			yield return RTDServerModule();
			yield return SmartTagModule();
		}
	}
}
