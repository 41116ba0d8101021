// Stands in for a customer's RTD server project: the short example RTD server module built on
// ObroVik.RTD that the Excel stand-in (ExcelRtdHost) loads. Three topics: two quotes and a
// "Quote","*" topic that answers any other symbol.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ObroVik.RTD;

namespace RtdSmartTagHost
{
	[Guid("5B3E1A6C-2F47-4D8B-9C11-6A0E4F2D7B31"), ProgId("RtdSmartTagHost.RTDServerModule"), ComVisible(true)]
	public class RTDServerModule : ADXRTDServerModule
	{
		private IContainer components;
		public ADXRTDTopic QuoteMSFT, QuoteIBM, QuoteAny;
		/// <summary>The module's and topics' events, in the order they arrived.</summary>
		public readonly List<string> Events = new List<string>();
		private readonly Dictionary<string, int> ticks = new Dictionary<string, int>();

		public RTDServerModule()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new Container();
			QuoteMSFT = NewTopic("MSFT", "25.00");
			QuoteIBM = NewTopic("IBM", "120.00");
			QuoteAny = NewTopic("*", "0.00");
			Interval = 100;
			RTDInitialize += delegate { Events.Add("RTDInitialize"); };
			RTDFinalize += delegate { Events.Add("RTDFinalize"); };
		}

		private ADXRTDTopic NewTopic(string symbol, string price)
		{
			ADXRTDTopic topic = new ADXRTDTopic(components);
			topic.String01 = "Quote";
			topic.String02 = symbol;
			topic.Tag = price;
			topic.DefaultValue = "n/a";
			topic.RefreshData += Topic_RefreshData;
			topic.Connect += delegate(object sender, EventArgs e) { Events.Add("Connect " + ((ADXRTDTopic)sender).Text); };
			topic.Disconnect += delegate(object sender, EventArgs e) { Events.Add("Disconnect " + ((ADXRTDTopic)sender).Text); };
			return topic;
		}

		// The quote rises by 0.25 on every refresh of a topic.
		private object Topic_RefreshData(object sender)
		{
			ADXRTDTopic topic = (ADXRTDTopic)sender;
			int n;
			ticks.TryGetValue(topic.Text, out n);
			ticks[topic.Text] = ++n;
			Events.Add("RefreshData " + topic.Text);
			return decimal.Parse(topic.Tag, System.Globalization.CultureInfo.InvariantCulture) + n * 0.25m;
		}

		public override IContainer GetContainer()
		{
			return components;
		}
	}
}
