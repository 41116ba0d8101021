// Stands in for Word as a smart-tag host: it finds the recognizer and action classes registered
// under Office's Smart Tag keys, creates them by their class IDs, recognizes text through its own
// recognizer site, asks for the verbs of each recognized tag and invokes one, printing what comes
// back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ObroVik.SmartTag;

namespace RtdSmartTagHost
{
	public class WordSmartTagHost : ISmartTagRecognizerSite2
	{
		public const string SmartTagKey = @"Software\Microsoft\Office\Common\Smart Tag\";
		/// <summary>What the recognizer committed: tag name, 1-based start, length.</summary>
		public readonly List<string> Commits = new List<string>();

		class PropertyBag : ISmartTagProperties
		{
			readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
			public string get_Read(string key) { foreach (var i in items) if (i.Key == key) return i.Value; return null; }
			public void Write(string key, string value) { items.Add(new KeyValuePair<string, string>(key, value)); }
			public int Count { get { return items.Count; } }
			public string get_KeyFromIndex(int index) { return items[index - 1].Key; }
			public string get_ValueFromIndex(int index) { return items[index - 1].Value; }
		}

		public ISmartTagProperties GetNewPropertyBag() { return new PropertyBag(); }
		/// <summary>
		/// The property bag the recognizer filled is ignored here; Word keeps those properties with
		/// the committed tag.
		/// </summary>
		public void CommitSmartTag(string smartTagName, int start, int length, ISmartTagProperties properties) { Commits.Add(smartTagName + " at " + start + " length " + length); }
		public int CommitSmartTag2(string smartTagName, int start, int length, ISmartTagProperties properties) { CommitSmartTag(smartTagName, start, length, properties); return 0; }

		/// <summary>The class IDs registered under Smart Tag\Recognizers or \Actions.</summary>
		public static string[] Registered(string kind)
		{
			// Only HKCU is read here, unlike Office, which also reads the Smart Tag keys under
			// HKLM.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SmartTagKey + kind))
				return key == null ? new string[0] : key.GetSubKeyNames();
		}

		/// <summary>Creates the registered class by its class ID, as COM does from the registration.</summary>
		public static object Create(Assembly library, string clsid)
		{
			// Unlike COM, which looks the class ID up in the registry to find and load its server,
			// this stub searches only the given assembly's types by GUID and gives null when none
			// matches.
			foreach (Type t in library.GetTypes())
				if (t.GUID == new Guid(clsid)) return Activator.CreateInstance(t);
			return null;
		}

		public List<string> Recognize(ISmartTagRecognizer2 recognizer, string text)
		{
			Commits.Clear();
			recognizer.Recognize2(text, IF_TYPE.IF_TYPE_PARA, 1033, this, "Word", null);
			return new List<string>(Commits);
		}

		public static void Run(TextWriter o)
		{
			Assembly library = typeof(SmartTagModule).Assembly;
			// Plays regasm: COM registration first, then the library's register function.
			try { new RegistrationServices().RegisterAssembly(library, AssemblyRegistrationFlags.SetCodeBase); }
			catch (Exception e) { o.WriteLine("SmartTag: COM registration (RegistrationServices) -> {0}", e.GetType().Name); }
			SmartTagModule.RegisterSmartTag(typeof(SmartTagModule));
			string[] recognizers = Registered("Recognizers"), actions = Registered("Actions");
			o.WriteLine("SmartTag: registered Recognizers {0}, Actions {1}", string.Join(",", recognizers), string.Join(",", actions));
			ISmartTagRecognizer recognizer = (ISmartTagRecognizer)Create(library, recognizers[0]);
			ISmartTagAction action = (ISmartTagAction)Create(library, actions[0]);
			((ISmartTagRecognizer2)recognizer).SmartTagInitialize("Word");
			o.WriteLine("SmartTag: recognizer '{0}' ({1}), {2} smart tags: {3}, {4}", recognizer.get_Name(1033), recognizer.get_Desc(1033), recognizer.SmartTagCount, recognizer.get_SmartTagName(1), recognizer.get_SmartTagName(2));
			WordSmartTagHost word = new WordSmartTagHost();
			foreach (string text in new[] { "From Oslo to Paris in 3 hours.", "Nothing to see here." })
				o.WriteLine("SmartTag: Recognize(\"{0}\") -> [{1}]", text, string.Join("; ", word.Recognize((ISmartTagRecognizer2)recognizer, text)));
			for (int tag = 1; tag <= action.SmartTagCount; tag++)
			{
				string name = action.get_SmartTagName(tag);
				int count = action.get_VerbCount(name);
				o.WriteLine("SmartTag: {0} '{1}' has {2} verbs", name, action.get_SmartTagCaption(tag, 1033), count);
				for (int i = 1; i <= count; i++)
				{
					int id = action.get_VerbID(name, i);
					o.WriteLine("SmartTag:   verb {0}: id {1}, '{2}' ({3})", i, id, action.get_VerbCaptionFromID(id, "Word", 1033), action.get_VerbNameFromID(id));
				}
			}
			action.InvokeVerb(101, "Word", null, new PropertyBag(), "Oslo", "<xml/>");
			((ISmartTagAction2)action).InvokeVerb2(201, "Word", null, new PropertyBag(), "3", "<xml/>", 1033);
			((IDisposable)recognizer).Dispose();
			((IDisposable)action).Dispose();
			SmartTagModule.UnregisterSmartTag(typeof(SmartTagModule));
			o.WriteLine("SmartTag: after unregister: Recognizers [{0}], Actions [{1}]", string.Join(",", Registered("Recognizers")), string.Join(",", Registered("Actions")));
			o.WriteLine("SmartTag: module events: {0}", string.Join("; ", SmartTagModule.Events));
		}
	}
}
