using System;

namespace PelteLor
{
	/// <summary>
	/// dwFlags of IAssemblyCache.InstallAssembly: REFRESH replaces an older file of the same
	/// version, FORCE_REFRESH replaces it whatever its version.
	/// </summary>
	internal enum eInstallFlags
	{
		IASSEMBLYCACHE_INSTALL_FLAG_REFRESH = 1,
		IASSEMBLYCACHE_INSTALL_FLAG_FORCE_REFRESH = 2
	}

	/// <summary>
	/// dwFlags of IAssemblyCache.QueryAssemblyInfo.
	/// </summary>
	internal enum eQueryFlags
	{
		QUERYASMINFO_FLAG_VALIDATE = 1,
		QUERYASMINFO_FLAG_GETSIZE = 2
	}

	/// <summary>
	/// dwFlags of CreateAssemblyNameObject.
	/// </summary>
	internal enum CANOF
	{
		PARSE_DISPLAY_NAME = 1,
		SET_DEFAULT_VALUES = 2
	}
}
