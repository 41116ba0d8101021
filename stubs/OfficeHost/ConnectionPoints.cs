// Stands in for the COM connection points of an Office object: a sink advised on the interface
// an object sources gets that interface's calls, made by name as IDispatch::Invoke does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace OfficeHost
{
#pragma warning disable 618
	public class ConnectionPointContainer : UCOMIConnectionPointContainer
	{
		private readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

		/// <summary>The object sources these event interfaces.</summary>
		protected void Sources(params string[] iids) { foreach (string iid in iids) points[new Guid(iid)] = new ConnectionPoint(this, new Guid(iid)); }

		public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }

		public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
		{
			ConnectionPoint cp;
			if (!points.TryGetValue(riid, out cp)) throw new COMException("CONNECT_E_NOCONNECTION", unchecked((int)0x80040200));
			ppCP = cp;
		}

		/// <summary>Calls the event on every sink advised on any of the object's interfaces that has it; returns how many took it.</summary>
		public int Raise(string name, params object[] args)
		{
			int n = 0;
			foreach (ConnectionPoint cp in points.Values) n += cp.Fire(name, args);
			return n;
		}

	}

	public class ConnectionPoint : UCOMIConnectionPoint
	{
		private readonly ConnectionPointContainer owner;
		private readonly Guid iid;
		private int nextCookie = 1;
		internal readonly SortedDictionary<int, object> Sinks = new SortedDictionary<int, object>();

		public ConnectionPoint(ConnectionPointContainer owner, Guid iid) { this.owner = owner; this.iid = iid; }
		public void GetConnectionInterface(out Guid pIID) { pIID = iid; }
		public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC) { ppCPC = owner; }

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			// A sink must implement the source interface (COM's QueryInterface for it).
			if (SinkInterface(pUnkSink) == null) throw new COMException("CONNECT_E_CANNOTCONNECT", unchecked((int)0x80040202));
			pdwCookie = nextCookie++;
			Sinks[pdwCookie] = pUnkSink;
		}

		public void Unadvise(int dwCookie)
		{
			if (!Sinks.Remove(dwCookie)) throw new COMException("CONNECT_E_NOCONNECTION", unchecked((int)0x80040200));
		}

		public void EnumConnections(out UCOMIEnumConnections ppEnum) { throw new NotImplementedException(); }

		private Type SinkInterface(object sink) { return sink.GetType().GetInterfaces().FirstOrDefault(t => t.GUID == iid); }

		internal int Fire(string name, object[] args)
		{
			int n = 0;
			foreach (object sink in Sinks.Values.ToArray())
			{
				var m = SinkInterface(sink).GetMethod(name);
				if (m == null) continue;
				m.Invoke(sink, args);
				n++;
			}
			return n;
		}
	}
#pragma warning restore 618
}
