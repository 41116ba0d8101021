using System;
using System.Collections.Generic;
using ObroVik.RTD;
using RtdSmartTagHost;
using Xunit;

namespace ObroVik.Tests
{
	public partial class RtdSmartTagTests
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
			Assert.Equal(1, server.ServerStart(excel));
			bool getNew;
			Assert.Equal("n/a", ExcelRtdHost.Connect(server, 11, out getNew, "Quote", "MSFT"));
			Assert.True(getNew);
			ExcelRtdHost.Connect(server, 12, out getNew, "Quote", "IBM");
			Assert.True(excel.WaitForNotify(5000));
			int count = 0;
			Array data = server.RefreshData(ref count);
			Assert.Equal(2, count);
			Assert.Equal(new object[] { 11, 25.25m, 12, 120.25m }, new[] { data.GetValue(0, 0), data.GetValue(1, 0), data.GetValue(0, 1), data.GetValue(1, 1) });
			Assert.Equal(1, server.Heartbeat());
			server.DisconnectData(11);
			server.DisconnectData(12);
			server.ServerTerminate();
			module.Dispose();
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
			Assert.Equal("Quote", module.QuoteAny[0]);
			Assert.Equal("*", module.QuoteAny[1]);
			Assert.Equal("Unrecognized", ExcelRtdHost.Connect(server, 22, out getNew, "Quote", "ORCL", "Bid"));
			Assert.Equal("Unrecognized", ExcelRtdHost.Connect(server, 23, out getNew, "Weather"));
			Assert.False(getNew);
			Array none = null;
			Assert.Equal("", server.ConnectData(24, ref none, ref getNew));
			int count = 0;
			Array data = server.RefreshData(ref count);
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
			Assert.Equal(1, server.RefreshData(ref count).GetLength(1));
			Assert.Null(server.RefreshData(ref count));
			Assert.Equal(0, count);
			fixedValue = 5.0;
			Assert.Equal(5.0, server.RefreshData(ref count).GetValue(1, 0));
			getNew = false;
			Assert.Equal(5.0, ExcelRtdHost.Connect(server, 32, out getNew, "Quote", "MSFT"));
			Assert.True(getNew);
			module.QuoteIBM.UseStoredValue = true;
			Assert.Equal("", ExcelRtdHost.Connect(server, 33, out getNew, "Quote", "IBM"));
			Assert.False(getNew);
			Close(module, 32, 33);
		}

		[Fact]
		public void FailingInitializeStopsTheStartAndErrorsReachOnError()
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			List<OBDELIXErrorEventArgs> errors = new List<OBDELIXErrorEventArgs>();
			module.OnError += delegate(OBDELIXErrorEventArgs e) { e.Handled = true; errors.Add(e); };
			module.RTDInitialize += delegate { throw new InvalidOperationException("no feed"); };
			module.QuoteIBM.RefreshData += delegate(object s) { throw new InvalidOperationException("bad quote"); };
			Assert.Equal(0, server.ServerStart(new ExcelRtdHost()));
			bool getNew;
			ExcelRtdHost.Connect(server, 41, out getNew, "Quote", "IBM");
			ExcelRtdHost.Connect(server, 42, out getNew, "Quote", "MSFT");
			int count = 0;
			server.RefreshData(ref count);
			Assert.Equal(1, count);
			server.ServerTerminate();
			Close(module, 41, 42);
			Assert.Equal(new[] { "no feed", "bad quote" }, errors.ConvertAll(e => e.OBDELIXError.InnerException.Message));
		}
	}
}
