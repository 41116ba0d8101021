using System;

namespace ObroVik.Design
{
	/// <summary>
	/// The operation of a design-time registration run. The designers keep it while the project
	/// builds; the runners pass it on to the primary-output classes as an int, so every name for
	/// the same operation carries the same number.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum OBDELIXMode : int
	{
		Unknown = 0,
		Register = 1,
		Unregister = 2,
		UnRegister = Unregister,
		obdelixRegister = Register,
		obdelixUnRegister = Unregister,
		adxmRegister = Register,
		adxmUnregister = Unregister
	}
}
