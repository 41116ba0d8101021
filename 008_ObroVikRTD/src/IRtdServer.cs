using System;
using System.Runtime.InteropServices;

namespace ObroVik.RTD
{
	// Excel's RTD contracts, declared here the way the smart-tag library declares its host
	// interfaces: ADXRTDServerModule implements IRtdServer, and Excel hands it an IRTDUpdateEvent.
	[ComImport, Guid(Consts.RtdServerID), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRtdServer
	{
		[DispId(10)]
		int ServerStart([MarshalAs(UnmanagedType.Interface)] IRTDUpdateEvent callbackObject);

		[DispId(11)]
		object ConnectData(int topicID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array strings, ref bool getNewValues);

		[DispId(12)]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		Array RefreshData(ref int topicCount);

		[DispId(13)]
		void DisconnectData(int topicID);

		[DispId(14)]
		int Heartbeat();

		[DispId(15)]
		void ServerTerminate();
	}

	[ComImport, Guid(Consts.RTDUpdateEventID), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IRTDUpdateEvent
	{
		/// <summary>Tells Excel that new data waits; Excel then calls RefreshData.</summary>
		[DispId(10)]
		void UpdateNotify();
	}
}
