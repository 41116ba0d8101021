using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ObroVik.SmartTag;
using RtdSmartTagHost;
using Xunit;

namespace ObroVik.Tests
{
	public partial class RtdSmartTagTests
	{
		// Loads the example's recognizer and action as Word does; Done releases them and forgets
		// the module they share, so the next test starts from a new one.
		static ISmartTagRecognizer2 recognizer;
		static ISmartTagAction action;
		static SmartTagModule Load()
		{
			SmartTagModule.Events.Clear();
			recognizer = new SmartTagRecognizer();
			action = new SmartTagAction();
			return (SmartTagModule)((SmartTagAction)action).SmartTagModule;
		}
		static void Done()
		{
			((IDisposable)recognizer).Dispose();
			((IDisposable)action).Dispose();
			typeof(OBDELIXSmartTagModule).Assembly.GetType("ObroVik.SmartTag.OBDELIXSmartTagGlobal").GetField("SmartTagModule").SetValue(null, null);
		}
		const string City = "urn:rtd-smarttag-host#City", Number = "urn:rtd-smarttag-host#Number";

		[Fact]
		public void SmartTagsRegisterRecognizeCountAndInvokeVerbsAndUnregister()
		{
			SmartTagModule.RegisterSmartTag(typeof(SmartTagModule));
			string[] recognizers = WordSmartTagHost.Registered("Recognizers"), actions = WordSmartTagHost.Registered("Actions");
			Assert.Equal(new Guid("7A1D2C3E-4B5F-4061-9278-8394A5B6C7D8"), new Guid(Assert.Single(recognizers)));
			SmartTagModule.Events.Clear();
			recognizer = (ISmartTagRecognizer2)WordSmartTagHost.Create(typeof(SmartTagModule).Assembly, recognizers[0]);
			action = (ISmartTagAction)WordSmartTagHost.Create(typeof(SmartTagModule).Assembly, Assert.Single(actions));
			recognizer.SmartTagInitialize("Word");
			WordSmartTagHost word = new WordSmartTagHost();
			Assert.Equal(new[] { City + " at 6 length 4", City + " at 14 length 5" }, word.Recognize(recognizer, "From Oslo to Paris."));
			Assert.Empty(word.Recognize(recognizer, "Nothing to see here."));
			Assert.Equal(2, action.get_VerbCount(City));
			int id = action.get_VerbID(City, 2);
			Assert.Equal(102, id);
			Assert.Equal("Copy the name", action.get_VerbCaptionFromID(id, "Word", 1033));
			action.InvokeVerb(id, "Word", null, null, "Oslo", "");
			Done();
			SmartTagModule.UnregisterSmartTag(typeof(SmartTagModule));
			Assert.Empty(WordSmartTagHost.Registered("Recognizers"));
			Assert.Empty(WordSmartTagHost.Registered("Actions"));
			Assert.Equal(new[] { "RecognizerInitialize Word", "ActionNeeded City", "Click CopyName 'Oslo' in Word", "RecognizerFinalize" }, SmartTagModule.Events);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\Common\Smart Tag");
		}

		[Fact]
		public void RecognizeCommitsEveryOccurrenceCaseInsensitivelyAtOneBasedPositions()
		{
			Load();
			WordSmartTagHost word = new WordSmartTagHost();
			Assert.Equal(new[] { City + " at 18 length 4", City + " at 1 length 5", City + " at 8 length 5", Number + " at 23 length 2" },
				word.Recognize(recognizer, "PARIS, paris and oslo 42"));
			// Through the first interface the custom tag commits by CommitProc; non-positive positions commit nothing.
			((SmartTagModule)((SmartTagAction)action).SmartTagModule).Number.Recognize += (s, e) => { e.CommitProc(0, 3); e.CommitProc(2, 0); };
			word.Commits.Clear();
			((ISmartTagRecognizer)recognizer).Recognize("7 Oslo", IF_TYPE.IF_TYPE_PARA, 0, word);
			Assert.Equal(new[] { City + " at 3 length 4", Number + " at 1 length 1" }, word.Commits);
			Done();
		}

		[Fact]
		public void VerbIdsAreTagTimesHundredPlusIndexAndUnknownIdsFindNothing()
		{
			SmartTagModule module = Load();
			Assert.Equal(201, action.get_VerbID(Number, 1));
			Assert.Equal("Spell", action.get_VerbNameFromID(201));
			module.Spell.Caption[1031] = "Buchstabieren";
			Assert.Equal("Buchstabieren", action.get_VerbCaptionFromID(201, "Word", 1031));
			Assert.Equal("Spell the number", action.get_VerbCaptionFromID(201, "Word", 1036));
			Assert.Equal(0, action.get_VerbCount("urn:other#City"));
			Assert.Null(action.get_VerbCaptionFromID(101, "Word", 1033)); // not asked for by get_VerbID yet
			action.InvokeVerb(999, "Word", null, null, "x", "");
			Assert.Null(((ISmartTagRecognizer)recognizer).get_SmartTagName(3));
			Assert.Empty(SmartTagModule.Events);
			Done();
		}

		[Fact]
		public void RegistrationNeedsTheGuidsOfRecognizerAndAction()
		{
			OBDELIXSmartTagModule.OBDELIXSmartTagRegister(typeof(SmartTagModule), typeof(RtdSmartTagTests), typeof(SmartTagAction));
			Assert.Empty(WordSmartTagHost.Registered("Actions"));
			OBDELIXSmartTagModule.OBDELIXSmartTagUnregister(typeof(SmartTagModule), typeof(SmartTagRecognizer), typeof(SmartTagAction));
			Assert.Empty(WordSmartTagHost.Registered("Recognizers"));
		}

		[Fact]
		public void FailingSmartTagEventsReachOnErrorAndTheHostCallGoesOn()
		{
			SmartTagModule module = Load();
			List<Exception> errors = new List<Exception>();
			module.OnError += e => { e.Handled = true; errors.Add(e.OBDELIXError.InnerException); };
			module.City.ActionNeeded += delegate { throw new InvalidOperationException("context"); };
			module.Spell.Click += delegate { throw new InvalidOperationException("click"); };
			Assert.Equal(2, action.get_VerbCount(City));
			((ISmartTagAction2)action).InvokeVerb2(action.get_VerbID(Number, 1), "Excel", null, null, "3", "", 1033);
			Assert.Equal(new[] { "context", "click" }, errors.ConvertAll(e => e.Message));
			Assert.Contains("Click Spell '3' in Excel", SmartTagModule.Events);
			Done();
		}
	}
}
