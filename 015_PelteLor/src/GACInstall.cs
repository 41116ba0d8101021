/*
 * Wraps the Fusion assembly-cache API to add or remove one file-path install reference on a GAC
 * assembly, to count an assembly's references and to test whether it is in the cache. Each method
 * creates its own IAssemblyCache, uses it once and releases it, so calls share no state.
 * AddAssemblyToCache and RemoveAssemblyFromCache build the same reference from productPath, which
 * lets a later remove match an earlier add. UnregistrationHelper calls GetReferenceCount first and
 * uses the count to decide what to undo before calling RemoveAssemblyFromCache.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using ObroVik.ToolbarControls;

namespace PelteLor
{
	internal class GACInstall
	{
		/// <summary>
		/// These are scheme identifiers for install references. Only the file-path scheme is used
		/// below, so szIdentifier carries a path.
		/// </summary>
		static readonly Guid FUSION_REFCOUNT_UNINSTALL_SUBKEY_GUID = new Guid("{8cedc215-ac4b-488b-93c0-a50a49cb2fb8}");
		static readonly Guid FUSION_REFCOUNT_FILEPATH_GUID = new Guid("{b02f9d65-fb77-4f7a-afa5-b391309f11c9}");
		static readonly Guid FUSION_REFCOUNT_OPAQUE_STRING_GUID = new Guid("{2ec93463-b0c3-45e1-8364-327e96aea856}");
		static readonly Guid FUSION_REFCOUNT_MSI_GUID = new Guid("{25df0fc1-7f97-4070-add7-4b13bbfd7cb8}");

		[DllImport("Fusion.dll", CharSet = CharSet.Auto)]
		internal static extern int CreateAssemblyCache(
			[MarshalAs(UnmanagedType.Interface)] out IAssemblyCache ppAsmCache,
			uint dwReserved);

		[DllImport("Fusion.dll", CharSet = CharSet.Auto)]
		internal static extern int CreateAssemblyNameObject(
			[MarshalAs(UnmanagedType.Interface)] out IAssemblyName ppAssemblyNameObj, 
			[MarshalAs(UnmanagedType.LPWStr)]string szAssemblyName,
			uint dwFlags,
			IntPtr pvReserved);

		[DllImport("Fusion.dll", CharSet = CharSet.Auto)]
		internal static extern int CreateInstallReferenceEnum(
			[MarshalAs(UnmanagedType.Interface)] out IInstallReferenceEnum ppRefEnum,
			[MarshalAs(UnmanagedType.Interface)] IAssemblyName pName,
			uint dwFlags,
			IntPtr pvReserved);
		
		/// <summary>
		/// Returns the HRESULT of CreateAssemblyCache if that fails, otherwise that of
		/// InstallAssembly. 0 means the assembly is cached with this reference added.
		/// </summary>
		internal static int AddAssemblyToCache(string assembly, string productPath)
		{
			IAssemblyCache pAsmCache = null;

			// retrives the IAssemblyCache interface
			int hresult = CreateAssemblyCache(out pAsmCache, 0);
			if (hresult == 0)
			{
				// set assembly information
				FUSION_INSTALL_REFERENCE ir = new FUSION_INSTALL_REFERENCE();

				// Fusion expects cbSize to hold the structure's marshaled size.
				ir.cbSize = (uint)Marshal.SizeOf(ir);
				ir.dwFlags = 0;
				ir.guidScheme = FUSION_REFCOUNT_FILEPATH_GUID;
				ir.szIdentifier = productPath;
				ir.szNonCannonicalData = "ObroVik .NET";

				// Allocate unmanaged memory for struct, and popolate
				IntPtr ir_ptr = Marshal.AllocHGlobal((int)ir.cbSize);
				// Passes false because the freshly allocated block holds nothing to free yet.
				Marshal.StructureToPtr(ir, ir_ptr, false);

				// Install the assembly into the assembly cache.
				hresult = pAsmCache.InstallAssembly(
                    (uint)eInstallFlags.IASSEMBLYCACHE_INSTALL_FLAG_REFRESH,
					assembly, 
					ir_ptr
					);										

				// Releases what StructureToPtr allocated for the fields. This must run before
				// FreeHGlobal, because once the block is gone those allocations can no longer be
				// reached.
				Marshal.DestroyStructure(ir_ptr, typeof(FUSION_INSTALL_REFERENCE));
				Marshal.FreeHGlobal(ir_ptr);
				Marshal.ReleaseComObject(pAsmCache);
			}
			
			return hresult;
		}

		/// <summary>
		/// Builds the same reference fields as AddAssemblyToCache so the cache can find the
		/// reference that add created. Here assembly is a display name, as in the call from
		/// AssemblyUnregister. pDisposition receives the outcome but is not returned.
		/// </summary>
		internal static int RemoveAssemblyFromCache(string assembly, string productPath)
		{
			IAssemblyCache pAsmCache = null;
			uint pDisposition = 0;

			// retrives the IAssemblyCache interface
			int hresult = CreateAssemblyCache(out pAsmCache, 0);
			if (hresult == 0)
			{
				// set assembly information
				FUSION_INSTALL_REFERENCE ir = new FUSION_INSTALL_REFERENCE();

				ir.cbSize = (uint)Marshal.SizeOf(ir);
				ir.dwFlags = 0;
				ir.guidScheme = FUSION_REFCOUNT_FILEPATH_GUID;
				ir.szIdentifier = productPath;
				ir.szNonCannonicalData = "ObroVik .NET";

				// Allocate unmanaged memory for struct, and popolate
				IntPtr ir_ptr = Marshal.AllocHGlobal((int)ir.cbSize);
				Marshal.StructureToPtr(ir, ir_ptr, false);

				// Uninstall the assembly into the assembly cache.
				hresult = pAsmCache.UninstallAssembly(
					0,
					assembly, 
					ir_ptr,
					out pDisposition);

				Marshal.DestroyStructure(ir_ptr, typeof(FUSION_INSTALL_REFERENCE));
				Marshal.FreeHGlobal(ir_ptr);
				Marshal.ReleaseComObject(pAsmCache);
			}
			
			return hresult;
		}

		/// <summary>
		/// Counts references by stepping the enumerator until it returns a nonzero HRESULT. If any
		/// setup step fails, the result is 0, so 0 means either no references or a failed lookup.
		/// For example, two references make the loop run twice and return 2.
		/// </summary>
		internal static int GetReferenceCount(string assembly)
		{
			int refCount = 0;
			IAssemblyCache pAsmCache = null;
			IAssemblyName pName = null;
			IInstallReferenceItem pItem = null;
			IInstallReferenceEnum pEnum = null;

			// retrives the IAssemblyCache interface
			int hresult = CreateAssemblyCache(out pAsmCache, 0);
			if (hresult == 0)
			{
				hresult = CreateAssemblyNameObject(out pName, assembly, (uint) CANOF.PARSE_DISPLAY_NAME, System.IntPtr.Zero);

				if (hresult == 0)
				{
					hresult = CreateInstallReferenceEnum(out pEnum, pName, 0, System.IntPtr.Zero);

					if (hresult == 0)
					{
						while ((hresult = pEnum.GetNextInstallReferenceItem(out pItem, 0, System.IntPtr.Zero))== 0)
						{
							refCount += 1;
							Marshal.ReleaseComObject(pItem);
						}

						Marshal.ReleaseComObject(pEnum);
					}

					Marshal.ReleaseComObject(pName);
				}

				Marshal.ReleaseComObject(pAsmCache);
			}
			
			return refCount;
		}

		/// <summary>
		/// Returns true only when QueryAssemblyInfo returns 0 for the name; the structure it fills
		/// is never read.
		/// </summary>
		internal static bool IsInstalled(string assembly)
		{
			bool isInstalled = false;
			IAssemblyCache pAsmCache = null;
		
			int hresult = CreateAssemblyCache(out pAsmCache, 0);
			if (hresult == 0)
			{
				// set assembly information
				ASSEMBLY_INFO ai = new ASSEMBLY_INFO();
				ai.cbAssemblyInfo = (uint)Marshal.SizeOf(typeof(ASSEMBLY_INFO));

				// Allocate unmanaged memory for struct, and popolate
				IntPtr ai_ptr = Marshal.AllocHGlobal((int)ai.cbAssemblyInfo);
				Marshal.StructureToPtr(ai, ai_ptr, false);

				// find assembly in the GAC
                hresult = pAsmCache.QueryAssemblyInfo(
                    (int)eQueryFlags.QUERYASMINFO_FLAG_GETSIZE,
					assembly, 
					ai_ptr);
				if (hresult == 0)
					isInstalled = true;

				Marshal.FreeHGlobal(ai_ptr);
				Marshal.ReleaseComObject(pAsmCache);
			}
				
			return isInstalled;
		}
	} //GACInstall

} //namespace PelteLor
