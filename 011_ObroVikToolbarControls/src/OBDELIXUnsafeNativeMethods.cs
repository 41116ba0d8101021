/*
 * Gives managed declarations for native assembly-cache structures, flag enums and COM interfaces,
 * so that interop calls marshal to the native layouts. The structs use sequential layout, which
 * makes field order the native order, and their string fields marshal as pointers to
 * wide-character strings. Each interface is imported by its IID as an IUnknown-based interface, so
 * the order of its methods must match the native vtable slots. PreserveSig makes every method
 * return its raw HRESULT as an int instead of throwing on failure.
 */
using System;
using System.Runtime.InteropServices;
using EnvDTE;

namespace ObroVik.ToolbarControls
{
  /// <summary>
  /// Field order and types fix the marshaled layout, so reordering or retyping a field changes the
  /// offsets the native side reads. uliAssemblySizeInKB is 64 bits wide and
  /// pszCurrentAssemblyPathBuf is a pointer-sized field.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  internal struct ASSEMBLY_INFO
  {
    public uint cbAssemblyInfo;	// size of the structure
    public uint dwAssemblyFlags;
    public ulong uliAssemblySizeInKB;
    [MarshalAs(UnmanagedType.LPWStr)]
    public String pszCurrentAssemblyPathBuf;
    public uint cchBuf; // size of path buf.
  }

  /// <summary>
  /// Laid out in declared order like ASSEMBLY_INFO. The Guid field is embedded by value, 16 bytes,
  /// between dwFlags and the two string pointers.
  /// </summary>
  [StructLayout (LayoutKind.Sequential)]
  internal struct FUSION_INSTALL_REFERENCE 
  {
    public uint   cbSize;
    public uint  dwFlags;
    public Guid  guidScheme;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string szIdentifier;
    [MarshalAs(UnmanagedType.LPWStr)]
		public string szNonCannonicalData;
  }

  [
		ComImport,
		Guid("E707DCDE-D1CD-11D2-BAB9-00C04F8ECEAE"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	internal interface IAssemblyCache
	{
    [PreserveSig()]
		int UninstallAssembly(uint dwFlags, 
      [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName,
			IntPtr pvReserved,
			out uint pulDisposition);
    /// <summary>
    /// Takes the info structure as an IntPtr, so a caller must allocate unmanaged memory, marshal
    /// an ASSEMBLY_INFO into it and read it back after the call.
    /// </summary>
    [PreserveSig()]
		int QueryAssemblyInfo(uint dwFlags, 
      [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName,
			IntPtr pAsmInfo);
    [PreserveSig()]
		int CreateAssemblyCacheItem(uint dwFlags, IntPtr pvReserved, 
			out IntPtr ppAsmItem, 
      [MarshalAs(UnmanagedType.LPWStr)] String pszAssemblyName); 
    [PreserveSig()]
		int CreateAssemblyScavenger(out Object ppAsmScavenger);
    [PreserveSig()]
		int InstallAssembly(uint dwFlags,
      [MarshalAs(UnmanagedType.LPWStr)] String pszManifestFilePath,
			IntPtr pvReserved);
	}

  internal enum CREATE_ASM_NAME_OBJ_FLAGS
  {
    CANOF_PARSE_DISPLAY_NAME  = 0x1,
    CANOF_SET_DEFAULT_VALUES   = 0x2
  }

  internal enum ASM_CMP_FLAGS
  {
    ASM_CMPF_NAME               = 0x1,
    ASM_CMPF_MAJOR_VERSION      = 0x2,
    ASM_CMPF_MINOR_VERSION      = 0x4,
    ASM_CMPF_BUILD_NUMBER       = 0x8,
    ASM_CMPF_REVISION_NUMBER    = 0x10,
    ASM_CMPF_PUBLIC_KEY_TOKEN   = 0x20,
    ASM_CMPF_CULTURE            = 0x40,
    ASM_CMPF_CUSTOM             = 0x80,
    /// <summary>
    /// ORs the eight single-bit flags 0x1 through 0x80 into 0xFF. ASM_CMPF_DEFAULT at 0x100 lies
    /// outside that mask, so ALL does not include it.
    /// </summary>
    ASM_CMPF_ALL                = ASM_CMPF_NAME |
    ASM_CMPF_MAJOR_VERSION      |
    ASM_CMPF_MINOR_VERSION      |
    ASM_CMPF_REVISION_NUMBER    |
    ASM_CMPF_BUILD_NUMBER       |
    ASM_CMPF_PUBLIC_KEY_TOKEN   |
    ASM_CMPF_CULTURE            |
    ASM_CMPF_CUSTOM,
    ASM_CMPF_DEFAULT            = 0x100

  }

  internal enum ASM_DISPLAY_FLAGS {
    ASM_DISPLAYF_VERSION                  = 0x1,
    ASM_DISPLAYF_CULTURE                  = 0x2,
    ASM_DISPLAYF_PUBLIC_KEY_TOKEN         = 0x4,
    ASM_DISPLAYF_PUBLIC_KEY               = 0x8,
    ASM_DISPLAYF_CUSTOM                   = 0x10,
    ASM_DISPLAYF_PROCESSORARCHITECTURE    = 0x20,
    ASM_DISPLAYF_LANGUAGEID               = 0x40
  }

	/// <summary>
	/// Members number upward from 0 with no gaps, so ASM_NAME_NAME is 3, ASM_NAME_CULTURE is 8 and
	/// ASM_NAME_MAX_PARAMS is 20. These values fit the uint propertyId of GetProperty and
	/// SetProperty, and inserting a member would shift every later id.
	/// </summary>
	internal enum ASM_NAME
	{
		ASM_NAME_PUBLIC_KEY                = 0,
		ASM_NAME_PUBLIC_KEY_TOKEN,
		ASM_NAME_HASH_VALUE,
		ASM_NAME_NAME,
		ASM_NAME_MAJOR_VERSION,
		ASM_NAME_MINOR_VERSION,
		ASM_NAME_BUILD_NUMBER,
		ASM_NAME_REVISION_NUMBER,
		ASM_NAME_CULTURE,
		ASM_NAME_PROCESSOR_ID_ARRAY,
		ASM_NAME_OSINFO_ARRAY,
		ASM_NAME_HASH_ALGID,
		ASM_NAME_ALIAS,
		ASM_NAME_CODEBASE_URL,
		ASM_NAME_CODEBASE_LASTMOD,
		ASM_NAME_NULL_PUBLIC_KEY,
		ASM_NAME_NULL_PUBLIC_KEY_TOKEN,
		ASM_NAME_CUSTOM,
		ASM_NAME_NULL_CUSTOM,
		ASM_NAME_MVID,
		ASM_NAME_MAX_PARAMS
	}

  [ComImport, 
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")
  ]
  internal interface IAssemblyName
  {
    [PreserveSig()]
    int SetProperty(
      uint propertyId,
      IntPtr pvProperty,
      uint cbProperty);

    [PreserveSig()]
    int GetProperty(
      uint propertyId,
      out IntPtr pvProperty,
      ref uint pcbProperty);

    [PreserveSig()]
    int Finalize();

    [PreserveSig()]
    int GetDisplayName(
      [MarshalAs(UnmanagedType.LPWStr)]out string szDisplayName,
      ref uint pccDisplayName,
      uint dwDisplayFlags);

    [PreserveSig()]
    int BindToObject(
      ref Guid refIID,
      IntPtr pUnkSink,
      IntPtr pUnkContext,
      [MarshalAs(UnmanagedType.LPWStr)] String szCodeBase,
      long llFlags,
      IntPtr pvReserved,
      uint cbReserved,
      out IntPtr ppv);

    [PreserveSig()]
    int GetName(
      ref uint lpcwBuffer,
      [MarshalAs(UnmanagedType.LPWStr)]out string pwzName);

    [PreserveSig()]
    int GetVersion(
      out uint pdwVersionHi,
      out uint pdwVersionLow);


    /// <summary>
    /// dwCmpFlags takes an ASM_CMP_FLAGS combination cast to uint; for example, ASM_CMPF_NAME |
    /// ASM_CMPF_MAJOR_VERSION gives 0x3.
    /// </summary>
    [PreserveSig()]
    int IsEqual(
      [MarshalAs(UnmanagedType.Interface)] IAssemblyName pName,
      uint dwCmpFlags);

    [PreserveSig()]
    int Clone(
      [MarshalAs(UnmanagedType.Interface)] out IAssemblyName pName);
  }

  [ComImport, 
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  Guid("582DAC66-E678-449F-ABA6-6FAAEC8A9394")
  ]
  internal interface IInstallReferenceItem
  {
    [PreserveSig()]
    int GetReference(out IntPtr ppRefData, uint dwFlags, IntPtr pvReserved);
  }

  [ComImport, 
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  Guid("56B1A988-7C0C-4AA2-8639-C3EB5A90226F")
  ]
  internal interface IInstallReferenceEnum
  {
    [PreserveSig()]
    int GetNextInstallReferenceItem(
      [MarshalAs(UnmanagedType.Interface)]out IInstallReferenceItem ppRefItem, int dwFlags, IntPtr pvReserved);
  }

  /// <summary>
  /// ComVisible(false) keeps this imported interface out of what the assembly exposes to COM.
  /// </summary>
  [ComImport, ComVisible(false), 
  Guid("00020406-0000-0000-C000-000000000046"), 
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface UCOMICreateITypeLib { 
    void CreateTypeInfo();
    void SetName();        
    void SetVersion();      
    void SetGuid();
    void SetDocString();   
    void SetHelpFileName();  
    void SetHelpContext();    
    void SetLcid();     
    void SetLibFlags();   
    void SaveAllChanges(); 
  }  
}
