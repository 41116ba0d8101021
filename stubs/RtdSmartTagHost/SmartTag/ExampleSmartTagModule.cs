// Stands in for a customer's smart-tag project: the short example built on ObroVik.SmartTag that
// the Word stand-in (WordSmartTagHost) loads. A list tag for city names with two actions, and a
// custom tag that recognizes numbers itself. Its recognizer and action classes are registered
// through the module's register functions, as regasm would call them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ObroVik.SmartTag;

namespace RtdSmartTagHost
{
	[Guid("0E6C1F5A-93B2-4E7D-8A40-2C9D5B7F1E62"), ComVisible(true)]
	public class SmartTagModule : OBDELIXSmartTagModule
	{
		private IContainer components;
		public OBDELIXSmartTag City, Number;
		public OBDELIXSmartTagAction ShowMap, CopyName, Spell;
		/// <summary>The module's, tags' and actions' events, in the order they arrived.</summary>
		public static readonly List<string> Events = new List<string>();

		public SmartTagModule()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new Container();
			NamespaceURI = "urn:rtd-smarttag-host";
			LibraryName[0] = "Example smart tags";
			Description[0] = "Cities and numbers";
			City = new OBDELIXSmartTag(components);
			City.OBDELIXTag = "City";
			City.Caption[0] = "City";
			City.RecognizedWords.AddRange(new[] { "Oslo", "Paris" });
			ShowMap = NewAction(City, "ShowMap", "Show on map");
			CopyName = NewAction(City, "CopyName", "Copy the name");
			City.ActionNeeded += delegate { Events.Add("ActionNeeded City"); };
			Number = new OBDELIXSmartTag(components);
			Number.OBDELIXTag = "Number";
			Number.Caption[0] = "Number";
			Number.Kind = OBDELIXSmartTagKindType.ktCustom;
			Number.Recognize += delegate(object sender, OBDELIXSmartTagRecognizeEventArgs e)
			{
				foreach (Match m in Regex.Matches(e.Text, @"\d+"))
					e.CommitProc(m.Index + 1, m.Length);
			};
			Spell = NewAction(Number, "Spell", "Spell the number");
			RecognizerInitialize += delegate(object sender, string app) { Events.Add("RecognizerInitialize " + app); };
			RecognizerFinalize += delegate { Events.Add("RecognizerFinalize"); };
		}

		private OBDELIXSmartTagAction NewAction(OBDELIXSmartTag tag, string name, string caption)
		{
			OBDELIXSmartTagAction action = new OBDELIXSmartTagAction();
			action.OBDELIXTag = name;
			action.Caption[0] = caption;
			action.Click += delegate(object sender, OBDELIXSmartTagActionEventArgs e) { Events.Add("Click " + name + " '" + e.Text + "' in " + e.AppName); };
			tag.Actions.Add(action);
			return action;
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		[ComRegisterFunction]
		public static void RegisterSmartTag(Type t)
		{
			OBDELIXSmartTagRegister(typeof(SmartTagModule), typeof(SmartTagRecognizer), typeof(SmartTagAction));
		}

		[ComUnregisterFunction]
		public static void UnregisterSmartTag(Type t)
		{
			OBDELIXSmartTagUnregister(typeof(SmartTagModule), typeof(SmartTagRecognizer), typeof(SmartTagAction));
		}
	}

	[Guid("7A1D2C3E-4B5F-4061-9278-8394A5B6C7D8"), ProgId("RtdSmartTagHost.SmartTagRecognizer"), ComVisible(true)]
	public class SmartTagRecognizer : OBDELIXSmartTagRecognizerImpl
	{
		public SmartTagRecognizer() : base(typeof(SmartTagModule)) { }
	}

	[Guid("8B2E3D4F-5C60-4172-A389-94A5B6C7D8E9"), ProgId("RtdSmartTagHost.SmartTagAction"), ComVisible(true)]
	public class SmartTagAction : OBDELIXSmartTagActionImpl
	{
		public SmartTagAction() : base(typeof(SmartTagModule)) { }
	}
}
