// Stands in for Excel as an RTD client: it gives the server its own IRTDUpdateEvent, connects
// topics, waits for the server's timer to call UpdateNotify (pumping messages as Excel does),
// then refreshes, disconnects and terminates, printing what comes back.
using System;
using System.IO;
using System.Windows.Forms;
using ObroVik.RTD;

namespace RtdSmartTagHost
{
	public class ExcelRtdHost : IRTDUpdateEvent
	{
		public int Notifications;

		void IRTDUpdateEvent.UpdateNotify()
		{
			Notifications++;
		}

		/// <summary>Pumps messages until the server has called UpdateNotify or the time is up.</summary>
		public bool WaitForNotify(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (Notifications == 0 && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			return Notifications > 0;
		}

		public static object Connect(IRtdServer server, int topicID, out bool getNewValues, params string[] strings)
		{
			Array a = strings;
			getNewValues = false;
			return server.ConnectData(topicID, ref a, ref getNewValues);
		}

		public static void Run(TextWriter o)
		{
			RTDServerModule module = new RTDServerModule();
			IRtdServer server = module;
			ExcelRtdHost excel = new ExcelRtdHost();
			o.WriteLine("RTD: ServerStart -> {0}", server.ServerStart(excel));
			string[][] requests = { new[] { "Quote", "MSFT" }, new[] { "Quote", "IBM" }, new[] { "Quote", "ORCL" }, new[] { "Weather", "Oslo" } };
			for (int i = 0; i < requests.Length; i++)
			{
				bool getNewValues;
				object value = Connect(server, i + 1, out getNewValues, requests[i]);
				o.WriteLine("RTD: ConnectData({0}, {1}) -> {2} (getNewValues={3})", i + 1, string.Join(",", requests[i]), value, getNewValues);
			}
			o.WriteLine("RTD: timer called UpdateNotify: {0}", excel.WaitForNotify(5000));
			int count = 0;
			Array data = server.RefreshData(ref count);
			o.WriteLine("RTD: RefreshData -> {0} topics", count);
			for (int i = 0; i < count; i++)
				o.WriteLine("RTD:   topic {0} = {1}", data.GetValue(0, i), data.GetValue(1, i));
			o.WriteLine("RTD: Heartbeat -> {0}", server.Heartbeat());
			for (int i = 1; i <= 3; i++)
				server.DisconnectData(i);
			server.ServerTerminate();
			module.Dispose();
			o.WriteLine("RTD: module events: {0}", string.Join("; ", module.Events));
		}
	}
}
