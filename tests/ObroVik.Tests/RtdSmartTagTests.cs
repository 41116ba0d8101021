/*
 * Tests the RTD server module and the smart-tag recognizer and action of the example host project
 * by calling their COM interfaces directly, through the ExcelRtdHost and WordSmartTagHost helpers.
 * State outlives a single test: a module's RTD topic lists remain until its topics are
 * disconnected and it is disposed, and the smart-tag module is kept in a static field of the
 * runtime. Close and Done therefore restore that state. Most tests read back what happened from
 * the modules' Events lists, in which connect, refresh, disconnect, click and the initialize and
 * finalize steps appear in order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ObroVik.RTD;
using ObroVik.SmartTag;
using RtdSmartTagHost;
using Xunit;

namespace ObroVik.Tests
{
	public class RtdSmartTagTests
	{
		// Disconnects the topics the test connected and disposes the module, so the process-wide
		// topic lists are empty again for the next test.
		static void Close(RTDServerModule module, params int[] ids)
		{
			foreach (int id in ids) ((IRtdServer)module).DisconnectData(id);
			module.Dispose();
		}

		[Fact]
		public void RtdServerStartsConnectsRefreshesDisconnectsAndTerminates()
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			ExcelRtdHost excel = new ExcelRtdHost();
			// ServerStart returns 1 when RTDInitialize succeeds; the failing-initialize test
			// expects 0.
			Assert.Equal(1, server.ServerStart(excel));
			bool getNew;
			// Before any refresh, Connect returns n/a and sets getNew.
			Assert.Equal("n/a", ExcelRtdHost.Connect(server, 11, out getNew, "Quote", "MSFT"));
			Assert.True(getNew);
			ExcelRtdHost.Connect(server, 12, out getNew, "Quote", "IBM");
			// The connected topics notify the host, and the wait limits this to five seconds.
			Assert.True(excel.WaitForNotify(5000));
			int count = 0;
			// RefreshData returns a 2 × count array with one column per topic: row 0 holds the
			// topic id and row 1 its value, here 11 with 25.25 and 12 with 120.25.
			Array data = server.RefreshData(ref count);
			Assert.Equal(2, count);
			Assert.Equal(new object[] { 11, 25.25m, 12, 120.25m }, new[] { data.GetValue(0, 0), data.GetValue(1, 0), data.GetValue(0, 1), data.GetValue(1, 1) });
			Assert.Equal(1, server.Heartbeat());
			server.DisconnectData(11);
			server.DisconnectData(12);
			server.ServerTerminate();
			module.Dispose();
			// RTDInitialize comes before every connect, and RTDFinalize only after both
			// disconnects and ServerTerminate.
			Assert.Equal(new[] { "RTDInitialize", "Connect QuoteMSFT", "Connect QuoteIBM", "RefreshData QuoteMSFT", "RefreshData QuoteIBM",
				"Disconnect QuoteMSFT", "Disconnect QuoteIBM", "RTDFinalize" }, module.Events);
		}

		[Fact]
		public void WildcardTopicAnswersAnySymbolOfItsLengthAndOtherRequestsAreUnrecognized()
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			bool getNew = false;
			Assert.Equal("n/a", ExcelRtdHost.Connect(server, 21, out getNew, "Quote", "ORCL"));
			// Quote ORCL matches no named topic, so it goes to the wildcard topic QuoteAny, whose
			// strings are Quote and *.
			Assert.Equal("Quote", module.QuoteAny[0]);
			Assert.Equal("*", module.QuoteAny[1]);
			Assert.Equal("Unrecognized", ExcelRtdHost.Connect(server, 22, out getNew, "Quote", "ORCL", "Bid"));
			Assert.Equal("Unrecognized", ExcelRtdHost.Connect(server, 23, out getNew, "Weather"));
			Assert.False(getNew);
			Array none = null;
			// A null strings array gives an empty string.
			Assert.Equal("", server.ConnectData(24, ref none, ref getNew));
			int count = 0;
			Array data = server.RefreshData(ref count);
			// Only topic 21 is counted; the ids that were not recognized never became topics.
			Assert.Equal(1, count);
			Assert.Equal(21, data.GetValue(0, 0));
			server.DisconnectData(99); // unknown id: ignored
			Close(module, 21);
			Assert.Equal(new[] { "Connect QuoteORCL", "RefreshData QuoteORCL", "Disconnect QuoteORCL" }, module.Events);
		}

		[Fact]
		public void CheckOldValueSendsOnlyChangedValuesAndReconnectReturnsTheLastValue()
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			object fixedValue = 5;
			module.QuoteMSFT.RefreshData += delegate { return fixedValue; }; // runs after the example's handler
			module.QuoteMSFT.CheckOldValue = true;
			bool getNew;
			ExcelRtdHost.Connect(server, 31, out getNew, "Quote", "MSFT");
			int count = 0;
			// With CheckOldValue, the first refresh sends the value once. The second finds it
			// unchanged and returns null with a count of 0.
			Assert.Equal(1, server.RefreshData(ref count).GetLength(1));
			Assert.Null(server.RefreshData(ref count));
			Assert.Equal(0, count);
			// The double 5.0 is a different value from the int 5, so the next refresh sends it.
			fixedValue = 5.0;
			Assert.Equal(5.0, server.RefreshData(ref count).GetValue(1, 0));
			getNew = false;
			// A second connection to the same topic returns its last value, 5.0, at once.
			Assert.Equal(5.0, ExcelRtdHost.Connect(server, 32, out getNew, "Quote", "MSFT"));
			Assert.True(getNew);
			module.QuoteIBM.UseStoredValue = true;
			// With UseStoredValue, a topic that was never refreshed returns an empty string and
			// getNew false.
			Assert.Equal("", ExcelRtdHost.Connect(server, 33, out getNew, "Quote", "IBM"));
			Assert.False(getNew);
			Close(module, 32, 33);
		}

		[Fact]
		public void FailingInitializeStopsTheStartAndErrorsReachOnError()
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			List<Exception> errors = new List<Exception>();
			// The inner exception is kept, so the messages compared at the end are the ones the
			// handlers threw.
			module.OnError += e => { e.Handled = true; errors.Add(e.OBDELIXError.InnerException); };
			module.RTDInitialize += delegate { throw new InvalidOperationException("no feed"); };
			module.QuoteIBM.RefreshData += delegate(object s) { throw new InvalidOperationException("bad quote"); };
			// A throwing RTDInitialize makes ServerStart return 0, yet topics still connect and
			// refresh afterwards.
			Assert.Equal(0, server.ServerStart(new ExcelRtdHost()));
			bool getNew;
			ExcelRtdHost.Connect(server, 41, out getNew, "Quote", "IBM");
			ExcelRtdHost.Connect(server, 42, out getNew, "Quote", "MSFT");
			int count = 0;
			server.RefreshData(ref count);
			// Only one of the two topics is counted; the failing IBM refresh went to OnError.
			Assert.Equal(1, count);
			server.ServerTerminate();
			Close(module, 41, 42);
			Assert.Equal(new[] { "no feed", "bad quote" }, errors.ConvertAll(e => e.Message));
		}

		// Loads the example's recognizer and action as Word does; Done releases them and forgets
		// the module they share, so the next test starts from a new one.
		static ISmartTagRecognizer2 recognizer;
		static ISmartTagAction action;
		/// <summary>
		/// Clears the shared event log first. The module is read from the action, so the test gets
		/// the one both objects use.
		/// </summary>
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
			// OBDELIXSmartTagGlobal is found by name and its static SmartTagModule field is set to
			// null by reflection.
			typeof(OBDELIXSmartTagModule).Assembly.GetType("ObroVik.SmartTag.OBDELIXSmartTagGlobal").GetField("SmartTagModule").SetValue(null, null);
		}
		/// <summary>
		/// The tag types the example's recognizer commits, each a namespace URI followed by # and
		/// the tag name.
		/// </summary>
		const string City = "urn:rtd-smarttag-host#City", Number = "urn:rtd-smarttag-host#Number";

		[Fact]
		public void SmartTagsRegisterRecognizeCountAndInvokeVerbsAndUnregister()
		{
			// Registration writes recognizer and action keys under the current user's Smart Tag
			// key, which the test deletes at its end.
			SmartTagModule.RegisterSmartTag(typeof(SmartTagModule));
			string[] recognizers = WordSmartTagHost.Registered("Recognizers"), actions = WordSmartTagHost.Registered("Actions");
			Assert.Equal(new Guid("7A1D2C3E-4B5F-4061-9278-8394A5B6C7D8"), new Guid(Assert.Single(recognizers)));
			SmartTagModule.Events.Clear();
			// The objects are created from the registered ids, as the host creates them.
			recognizer = (ISmartTagRecognizer2)WordSmartTagHost.Create(typeof(SmartTagModule).Assembly, recognizers[0]);
			action = (ISmartTagAction)WordSmartTagHost.Create(typeof(SmartTagModule).Assembly, Assert.Single(actions));
			recognizer.SmartTagInitialize("Word");
			WordSmartTagHost word = new WordSmartTagHost();
			// Positions are one-based: in "From Oslo to Paris." Oslo starts at character 6 and
			// Paris, five letters long, at 14.
			Assert.Equal(new[] { City + " at 6 length 4", City + " at 14 length 5" }, word.Recognize(recognizer, "From Oslo to Paris."));
			Assert.Empty(word.Recognize(recognizer, "Nothing to see here."));
			Assert.Equal(2, action.get_VerbCount(City));
			// The City tag's second verb has id 102.
			int id = action.get_VerbID(City, 2);
			Assert.Equal(102, id);
			Assert.Equal("Copy the name", action.get_VerbCaptionFromID(id, "Word", 1033));
			action.InvokeVerb(id, "Word", null, null, "Oslo", "");
			Done();
			SmartTagModule.UnregisterSmartTag(typeof(SmartTagModule));
			Assert.Empty(WordSmartTagHost.Registered("Recognizers"));
			Assert.Empty(WordSmartTagHost.Registered("Actions"));
			// ActionNeeded is raised when the verbs are counted, and RecognizerFinalize when Done
			// releases the objects.
			Assert.Equal(new[] { "RecognizerInitialize Word", "ActionNeeded City", "Click CopyName 'Oslo' in Word", "RecognizerFinalize" }, SmartTagModule.Events);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\Common\Smart Tag");
		}

		[Fact]
		public void RecognizeCommitsEveryOccurrenceCaseInsensitivelyAtOneBasedPositions()
		{
			Load();
			WordSmartTagHost word = new WordSmartTagHost();
			// Every occurrence is committed regardless of case: in "PARIS, paris and oslo 42" oslo
			// is at 18, PARIS at 1, paris at 8 and 42 at 23.
			Assert.Equal(new[] { City + " at 18 length 4", City + " at 1 length 5", City + " at 8 length 5", Number + " at 23 length 2" },
				word.Recognize(recognizer, "PARIS, paris and oslo 42"));
			// Through the first interface the custom tag commits by CommitProc; non-positive positions commit nothing.
			((SmartTagModule)((SmartTagAction)action).SmartTagModule).Number.Recognize += (s, e) => { e.CommitProc(0, 3); e.CommitProc(2, 0); };
			// The commits of the previous call are cleared, so only this call's commits are
			// compared.
			word.Commits.Clear();
			((ISmartTagRecognizer)recognizer).Recognize("7 Oslo", IF_TYPE.IF_TYPE_PARA, 0, word);
			// In "7 Oslo", Oslo starts at 3. The custom handler's two calls add nothing, which
			// leaves the Number commit for 7 at 1.
			Assert.Equal(new[] { City + " at 3 length 4", Number + " at 1 length 1" }, word.Commits);
			Done();
		}

		[Fact]
		public void VerbIdsAreTagTimesHundredPlusIndexAndUnknownIdsFindNothing()
		{
			SmartTagModule module = Load();
			// Number is the second tag, so its first verb has id 2 × 100 + 1 = 201.
			Assert.Equal(201, action.get_VerbID(Number, 1));
			Assert.Equal("Spell", action.get_VerbNameFromID(201));
			// A caption set for locale 1031 is used for that locale; 1036 has none and gets the
			// default caption.
			module.Spell.Caption[1031] = "Buchstabieren";
			Assert.Equal("Buchstabieren", action.get_VerbCaptionFromID(201, "Word", 1031));
			Assert.Equal("Spell the number", action.get_VerbCaptionFromID(201, "Word", 1036));
			Assert.Equal(0, action.get_VerbCount("urn:other#City"));
			Assert.Null(action.get_VerbCaptionFromID(101, "Word", 1033)); // not asked for by get_VerbID yet
			// The unknown id 999 raises no click, and index 3 is past the two tags, so it gives no
			// name; Events therefore stays empty.
			action.InvokeVerb(999, "Word", null, null, "x", "");
			Assert.Null(((ISmartTagRecognizer)recognizer).get_SmartTagName(3));
			Assert.Empty(SmartTagModule.Events);
			Done();
		}

		[Fact]
		public void ARecognizerLoadedAgainSharesTheModuleTheActionStillHolds()
		{
			SmartTagModule module = Load();
			((IDisposable)recognizer).Dispose();
			recognizer = new SmartTagRecognizer();
			// The new recognizer joins the module the action still holds instead of making
			// another, so the tag count and the verbs are unchanged.
			Assert.Equal(2, ((ISmartTagRecognizer)recognizer).SmartTagCount);
			Assert.Same(module, ((SmartTagRecognizer)recognizer).SmartTagModule);
			Assert.Equal(2, action.get_VerbCount(City));
			Done();
		}

		[Fact]
		public void RegistrationNeedsTheGuidsOfRecognizerAndAction()
		{
			// The test class, passed here as the recognizer type, has no Guid, so nothing is
			// registered, not even the action.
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
			// Counting the verbs raises City's ActionNeeded, which throws, yet the count is still
			// 2.
			Assert.Equal(2, action.get_VerbCount(City));
			((ISmartTagAction2)action).InvokeVerb2(action.get_VerbID(Number, 1), "Excel", null, null, "3", "", 1033);
			Assert.Equal(new[] { "context", "click" }, errors.ConvertAll(e => e.Message));
			Assert.Contains("Click Spell '3' in Excel", SmartTagModule.Events);
			Done();
		}
	}
}
