/*
 * Declares a COM view of an Outlook form region that code calls into, rather than a sink it
 * implements. It exposes the region's host objects (session, parent, item, inspector), its layout
 * state and names, and methods to reflow, select and bind controls. Every accessor repeats its
 * member's DispId, so a getter and its setter bind to the same dispatch entry. The alias imports a
 * nested enum of OBDELIXAddinModule so that Class can be typed without qualification.
 */
using OutlookNativeObjectClasses = ObroVik.MSO.OBDELIXAddinModule.OutlookNativeObjectClasses;
using System;
using System.Runtime.InteropServices;

namespace ObroVik.MSO {
    using Microsoft.Win32;
    using System.Windows.Forms;

    /// <summary>
    /// Microsoft.Office.Interop.Outlook.FormRegion event sink.
    /// </summary>
    [ComImport, Guid("0006305A-0000-0000-C000-000000000046")]
    internal interface IFormRegion {
        [DispId(61440)]
        System.Windows.Forms.Application Application { [DispId(61440)]
        [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// The class arrives as a number read as OutlookNativeObjectClasses, so that enum's
        /// numbering must match the values returned.
        /// </summary>
        [ DispId(61450)]
        OutlookNativeObjectClasses Class { [DispId(61450)] get; }

        [DispId(61451)]
        object Session { [DispId(61451)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(61441)]
        object Parent { [DispId(61441)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(64312)]
        bool IsExpanded { [DispId(64312)] get; }

        /// <summary>
        /// Form returns, as IDispatch, the region's form object that hosts its controls.
        /// </summary>
        [DispId(64313)]
        object Form { [DispId(64313)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// Read-write: the getter precedes the setter, so the current text can be read back
        /// through this interface.
        /// </summary>
        [DispId(64309)]
        string Detail { [DispId(64309)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(64309)] [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Item is the Outlook item that the region displays.
        /// </summary>
        [DispId(64096)]
        object Item { [DispId(64096)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// Inspector is the window that hosts the region.
        /// </summary>
        [DispId(61502)]
        object Inspector { [DispId(61502)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// The value comes back as OBDELIXOlFormRegionMode, whose numbering must match the values
        /// returned.
        /// </summary>
        [DispId(64308)]
        OBDELIXOlFormRegionMode FormRegionMode { [DispId(64308)] get; }

        /// <summary>
        /// Language is a numeric locale identifier.
        /// </summary>
        [DispId(64065)]
        int Language { [DispId(64065)] get; }

        [DispId(64315)]
        void Reflow();

        /// <summary>
        /// DisplayName is the name shown to users, while InternalName is the name the region is
        /// registered under.
        /// </summary>
        [DispId(12289)]
        string DisplayName { [DispId(12289)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(8450)]
        string InternalName { [DispId(8450)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Binds Control to the property of the region's item named by PropertyName, so the control
        /// shows and edits that property.
        /// </summary>
        [DispId(64201)]
        void SetControlItemProperty(
            [In, MarshalAs(UnmanagedType.IDispatch)] object Control,
            [In, MarshalAs(UnmanagedType.BStr)] string PropertyName);

        /// <summary>
        /// When true, Outlook keeps the standard form controls instead of replacing them with its
        /// own themed versions.
        /// </summary>
        [DispId(64518)]
        bool SuppressControlReplacement { [DispId(64518)] get; [DispId(64518)][param: In] set; }

        [DispId(8457)]
        void Select();

        /// <summary>
        /// When true, Outlook arranges the region's controls automatically.
        /// </summary>
        [DispId(64538)]
        bool EnableAutoLayout { [DispId(64538)] get; [DispId(64538)][param: In] set; }

    }
}
