/*
 * Declares COM interop interfaces only, with no executable logic: three IUnknown-based interfaces
 * from the CLR Fusion assembly API and one IDispatch-based configuration manager. Callers obtain
 * the native objects elsewhere and cast them to these types. The runtime then routes each call
 * either through the vtable or through IDispatch. The IUnknown declarations use PreserveSig, so
 * each call returns the raw HRESULT as an int, and the caller must check that value because no
 * exception is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroVik.MSO;
namespace ObroVik.SmartTag
{
    #region CLR Fusion
    /// <summary>
    /// CLR Fusion IAssemblyName interface
    /// </summary>
    [Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    internal interface IAssemblyName
    {
        /// <summary>
        /// Because the interface is InterfaceIsIUnknown, calls bind by vtable slot. These members
        /// must stay in exactly this order, since inserting, removing or reordering one would make
        /// a call reach a different native method.
        /// </summary>
        [PreserveSig]
        int SetProperty(uint propertyId, IntPtr pvProperty, uint cbProperty);

        [PreserveSig]
        int GetProperty(uint propertyId, out IntPtr pvProperty, ref uint pcbProperty);

        [PreserveSig]
        int Finalize();

        /// <summary>
        /// The length argument is passed by ref so the native side can both read the caller's value
        /// and write a new one back.
        /// </summary>
        [PreserveSig]
        int GetDisplayName([MarshalAs(UnmanagedType.LPWStr)]out string szDisplayName, ref uint pccDisplayName, uint dwDisplayFlags);

        [PreserveSig]
        int BindToObject(ref Guid refIID, IntPtr pUnkSink, IntPtr pUnkContext, [MarshalAs(UnmanagedType.LPWStr)]String szCodeBase, Int64 llFlags, IntPtr pvReserved, uint cbReserved, out IntPtr ppv);

        [PreserveSig]
        int GetName(ref uint lpcwBuffer, [MarshalAs(UnmanagedType.LPWStr)] out string pwzName);

        [PreserveSig]
        int GetVersion(out uint pdwVersionHi, out uint pdwVersionLow);

        [PreserveSig]
        int IsEqual([MarshalAs(UnmanagedType.Interface)]IAssemblyName pName, uint dwCmpFlags);

        [PreserveSig]
        int Clone([MarshalAs(UnmanagedType.Interface)]out IAssemblyName pName);
    }

    [Guid("56B1A988-7C0C-4AA2-8639-C3EB5A90226F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    internal interface IInstallReferenceEnum
    {
        /// <summary>
        /// Callers enumerate by calling this repeatedly and reading one item per call from the out
        /// parameter. PreserveSig turns an end-of-enumeration or failure code into a plain return
        /// value, so the loop must test the returned HRESULT to know when to stop.
        /// </summary>
        [PreserveSig]
        int GetNextInstallReferenceItem([MarshalAs(UnmanagedType.Interface)]out IInstallReferenceItem ppRefItem, Int32 dwFlags, IntPtr pvReserved);
    }

    [Guid("582DAC66-E678-449F-ABA6-6FAAEC8A9394")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    internal interface IInstallReferenceItem
    {
        /// <summary>
        /// The reference data arrives only as an unmanaged pointer, and no managed type is attached
        /// to it here. The caller must marshal whatever structure it points to.
        /// </summary>
        [PreserveSig]
        int GetReference(out IntPtr ppRefData, uint dwFlags, IntPtr pvReserved);
    }

    #endregion

    /// <summary>
    /// Unlike the Fusion interfaces, this one is InterfaceIsIDispatch, so every member is invoked
    /// late-bound through IDispatch by its DispId. The numbers below must agree with the native
    /// object, not the declaration order.
    /// </summary>
    [Guid("9043FDA1-345B-4364-900F-BC8598EB8E4F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    internal interface IVSConfigurationManager
    {
        [DispId(1)]
        object DTE { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(2)]
        object Parent { [DispId(2)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// DispId -4 is the standard new-enum identifier. Together with the NetToComEnumerator
        /// marshaler, it exposes the native enumerator as an IEnumerator, so callers can foreach
        /// over the manager.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "NetToComEnumerator")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes Item the default member. The index is marshaled as a VARIANT, so any
        /// value convertible to a VARIANT can be passed as the index.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IVSConfiguration Item([In][MarshalAs(UnmanagedType.Struct)]object index, [Optional][MarshalAs(UnmanagedType.BStr)]string Platform);

        [DispId(3)]
        int Count { [DispId(3)] get; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object ConfigurationRow([MarshalAs(UnmanagedType.BStr)]string Name);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object AddConfigurationRow([MarshalAs(UnmanagedType.BStr)]string NewName, [MarshalAs(UnmanagedType.BStr)]string ExistingName, [In]bool Propagate);

        [DispId(6)]
        void DeleteConfigurationRow([MarshalAs(UnmanagedType.BStr)]string Name);

        /// <summary>
        /// These name lists come back as VARIANTs, so callers receive plain objects that they must
        /// cast before use.
        /// </summary>
        [DispId(7)]
        object ConfigurationRowNames { [DispId(7)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object Platform([MarshalAs(UnmanagedType.BStr)]string Name);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object AddPlatform([MarshalAs(UnmanagedType.BStr)]string NewName, [MarshalAs(UnmanagedType.BStr)]string ExistingName, [In]bool Propagate);

        [DispId(10)]
        void DeletePlatform([MarshalAs(UnmanagedType.BStr)]string Name);

        [DispId(11)]
        object PlatformNames { [DispId(11)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(12)]
        object SupportedPlatforms { [DispId(12)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(13)]
        IVSConfiguration ActiveConfiguration { [DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
