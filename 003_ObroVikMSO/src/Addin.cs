/*
 * Declares managed views of COM interfaces so .NET code can call COM objects through them or
 * implement them for COM callers. The set covers two picture interfaces, several host application
 * event interfaces, a property page, ribbon callbacks and a sync event interface. None of them
 * holds state or code. The runtime builds a proxy or callable wrapper from each declaration,
 * matching the interface by its Guid and, for dispatch interfaces, each member by its DispId.
 * Changing a Guid, a DispId, a parameter type or, on vtable-based interfaces, the member order
 * breaks that matching with no compile-time error.
 */
using ObroVik.MSO;
using Microsoft.Win32;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.MSO
{
    /// <summary>
    /// Dispatch-only picture view: every call goes through IDispatch by the DispId on the member,
    /// so member order here is free but each DispId must stay fixed.
    /// </summary>
    [ComImport]
    [ComConversionLoss()]
    [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Handle")]
    public interface IPictureDisp
    {
        /// <summary>
        /// DispId 0 is the dispatch default value, which agrees with DefaultMember("Handle") on the
        /// interface. The getter repeats the DispId so the accessor dispatches under the same
        /// number. The handle is carried in a 32-bit int.
        /// </summary>
        [DispId(0)]
        [ComAliasName("stdole.OLE_HANDLE")]
        int Handle
        {
            [DispId(0)]
            get;
        }

        /// <summary>
        /// This view lets the palette handle be set through the property itself, while IPicture
        /// exposes only a getter plus SetHPal.
        /// </summary>
        [DispId(2)]
        [ComAliasName("stdole.OLE_HANDLE")]
        int hPal
        {
            [DispId(2)]
            get;
            [DispId(2)]
            set;
        }

        [DispId(3)]
        short Type
        {
            [DispId(3)]
            get;
        }

        /// <summary>
        /// Width and Height are in HIMETRIC units, hundredths of a millimetre, as their aliases
        /// state, not pixels. Drawing at screen size needs a conversion through the device's
        /// resolution.
        /// </summary>
        [DispId(4)]
        [ComAliasName("stdole.OLE_XSIZE_HIMETRIC")]
        int Width
        {
            [DispId(4)]
            get;
        }

        [ComAliasName("stdole.OLE_YSIZE_HIMETRIC")]
        [DispId(5)]
        int Height
        {
            [DispId(5)]
            get;
        }

        /// <summary>
        /// Draws into device context hdc: x, y, cx and cy place the output in that context's units,
        /// and the four src values choose the source area in HIMETRIC. PreserveSig keeps the
        /// declared signature instead of having the runtime turn a failure result into an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(6)]
        void Render(int hdc, int x, int y, int cx, int cy, [ComAliasName("stdole.OLE_XPOS_HIMETRIC")] int xSrc, [ComAliasName("stdole.OLE_YPOS_HIMETRIC")] int ySrc, [ComAliasName("stdole.OLE_XSIZE_HIMETRIC")] int cxSrc, [ComAliasName("stdole.OLE_YSIZE_HIMETRIC")] int cySrc, IntPtr prcWBounds);
    }
    /// <summary>
    /// IUnknown-based, so calls bind through the vtable in declaration order. Inserting, removing
    /// or reordering a member shifts every later slot and calls the wrong native method. The large
    /// DispId values route nothing on this kind of interface.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss()]
    [Guid("7BF80980-BF32-101A-8BBB-00AA00300CAB")]
    public interface IPicture
    {
        [ComAliasName("stdole.OLE_HANDLE")]
        [DispId(1610678272)]
        int Handle {[return: ComAliasName("stdole.OLE_HANDLE")] get; }
        [DispId(1610678273)]
        [ComAliasName("stdole.OLE_HANDLE")]
        int hPal
        {
            [return: ComAliasName("stdole.OLE_HANDLE")]
            get;
        }
        [DispId(1610678274)]
        short Type { get; }
        [DispId(1610678275)]
        [ComAliasName("stdole.OLE_XSIZE_HIMETRIC")]
        int Width
        {
            [return: ComAliasName("stdole.OLE_XSIZE_HIMETRIC")]
            get;
        }
        [ComAliasName("stdole.OLE_YSIZE_HIMETRIC")]
        [DispId(1610678276)]
        int Height
        {
            [return: ComAliasName("stdole.OLE_YSIZE_HIMETRIC")]
            get;
        }
        /// <summary>
        /// Same parameters as IPictureDisp.Render, but without PreserveSig a failure result from
        /// the object surfaces as a COMException.
        /// </summary>
        void Render([In] int hdc, [In] int x, [In] int y, [In] int cx, [In] int cy, [In][ComAliasName("stdole.OLE_XPOS_HIMETRIC")] int xSrc, [In][ComAliasName("stdole.OLE_YPOS_HIMETRIC")] int ySrc, [In][ComAliasName("stdole.OLE_XSIZE_HIMETRIC")] int cxSrc, [In][ComAliasName("stdole.OLE_YSIZE_HIMETRIC")] int cySrc, [In] IntPtr prcWBounds);
        /// <summary>
        /// The only way to change the palette through this interface, since hPal here has a getter
        /// only.
        /// </summary>
        [DispId(1610678278)]
        void SetHPal([In][ComAliasName("stdole.OLE_HANDLE")] int hPal);
        [DispId(1610678279)]
        int CurDC { get; }

        /// <summary>
        /// Both out parameters are int-sized values written by the object, and phbmpOut carries a
        /// handle alias.
        /// </summary>
        void SelectPicture([In] int hdcIn, out int phdcOut, [ComAliasName("stdole.OLE_HANDLE")] out int phbmpOut);

        [DispId(1610678281)]
        bool KeepOriginalFormat
        {
            get;
            // The setter's value is marked In only, so nothing written to it flows back.
            [param: In]
            set;
        }

        void PictureChanged();

        /// <summary>
        /// pstm is a raw stream pointer passed as IntPtr, so the caller must supply a live pointer
        /// and keep ownership of it. pcbSize receives the byte count the object reports.
        /// </summary>
        void SaveAsFile([In] IntPtr pstm, [In] bool fSaveMemCopy, out int pcbSize);

        [DispId(1610678285)]
        int Attributes { get; }

        void SetHdc([In][ComAliasName("stdole.OLE_HANDLE")] int hdc);
    }

    /// <summary>
    /// Every member returns int rather than void, so an implementation's return value goes back to
    /// the dispatching caller as the call result. DispIds run 2001 to 2024 in declaration order.
    /// </summary>
    [ComImport]
    [Guid("914934C2-5A91-11CF-8700-00AA0060263B")]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPowerPointApplicationEvents
    {
        [DispId(2001)]
        int WindowSelectionChange(object selection);
        /// <summary>
        /// cancel is passed by reference, so a value an implementation assigns is written back to
        /// the object that made the call. The same pattern recurs in the other event interfaces
        /// here.
        /// </summary>
        [DispId(2002)]
        int WindowBeforeRightClick(object selection, ref bool cancel);
        [DispId(2003)]
        int WindowBeforeDoubleClick(object selection, ref bool cancel);
        [DispId(2004)]
        int PresentationClose(object presentation);
        [DispId(2005)]
        int PresentationSave(object presentation);
        [DispId(2006)]
        int PresentationOpen(object presentation);
        [DispId(2007)]
        int NewPresentation(object presentation);
        [DispId(2008)]
        int PresentationNewSlide(object slide);
        [DispId(2009)]
        int WindowActivate(object presentation, object documentWindow);
        [DispId(2010)]
        int WindowDeactivate(object presentation, object documentWindow);
        [DispId(2011)]
        int SlideShowBegin(object slideShowWindow);
        [DispId(2012)]
        int SlideShowNextBuild(object slideShowWindow);
        [DispId(2013)]
        int SlideShowNextSlide(object slideShowWindow);
        [DispId(2014)]
        int SlideShowEnd(object presentation);
        [DispId(2015)]
        int PresentationPrint(object presentation);
        [DispId(2016)]
        int SlideSelectionChanged(object slideRange);
        [DispId(2017)]
        int ColorSchemeChanged(object slideRange);
        [DispId(2018)]
        int PresentationBeforeSave(object presentation, ref bool cancel);
        [DispId(2019)]
        int SlideShowNextClick(object slideShowWindow, object effect);
        [DispId(2020)]
        int AfterNewPresentation(object presentation);
        [DispId(2021)]
        int AfterPresentationOpen(object presentation);
        [DispId(2022)]
        int PresentationSync(object presentation, object syncEventType);
        [DispId(2023)]
        int SlideShowOnNext(object window);
        [DispId(2024)]
        int SlideShowOnPrevious(object window);
    }

    /// <summary>
    /// Declaration order does not follow DispId order: NewProject is 1, while close, save and print
    /// take 2 to 4 further down. Dispatch binds by DispId, so this is harmless, but any new member
    /// needs an unused DispId.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("7B7597D0-0C9F-11D0-8C43-00A0C904DCD4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IProjectApplicationEvents
    {
        [DispId(1)]
        void NewProject(object project);
        [DispId(6)]
        void ProjectBeforeTaskDelete(object task, ref bool cancel);
        [DispId(7)]
        void ProjectBeforeResourceDelete(object resource, ref bool cancel);
        [DispId(8)]
        void ProjectBeforeAssignmentDelete(object assignment, ref bool cancel);
        /// <summary>
        /// pjField is typed as the OBDELIXField enum. Converting a number to an enum does no range
        /// check, so a value with no named member still arrives.
        /// </summary>
        [DispId(9)]
        void ProjectBeforeTaskChange(object task, OBDELIXField pjField, object newVal, ref bool cancel);
        [DispId(10)]
        void ProjectBeforeResourceChange(object resource, OBDELIXField pjField, object newVal, ref bool cancel);
        [DispId(11)]
        void ProjectBeforeAssignmentChange(object assignment, OBDELIXAssignmentField pjAssignmentField, object newVal, ref bool cancel);
        [DispId(12)]
        void ProjectBeforeTaskNew(object project, ref bool cancel);
        [DispId(13)]
        void ProjectBeforeResourceNew(object project, ref bool cancel);
        [DispId(14)]
        void ProjectBeforeAssignmentNew(object project, ref bool cancel);
        [DispId(2)]
        void ProjectBeforeClose(object project, ref bool cancel);
        [DispId(4)]
        void ProjectBeforePrint(object project, ref bool cancel);
        /// <summary>
        /// saveAsUi is passed by value, so only cancel can carry a value back.
        /// </summary>
        [DispId(3)]
        void ProjectBeforeSave(object project, bool saveAsUi, ref bool cancel);
        [DispId(5)]
        void ProjectCalculate(object project);
    }

    /// <summary>
    /// Repeats all fourteen members of IProjectApplicationEvents with the same DispIds, then adds
    /// DispIds 15 to 31 and a group of members whose names end in 2. Its separate Guid makes it a
    /// distinct interface, not an extension of the first one.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("5066D7C4-1ED7-48C4-ACE7-299E109D368C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IProjectApplicationEvents2
    {
        [DispId(1)]
        void NewProject(object project);

        [DispId(6)]
        void ProjectBeforeTaskDelete(object task, ref bool cancel);

        [DispId(7)]
        void ProjectBeforeResourceDelete(object resource, ref bool cancel);

        [DispId(8)]
        void ProjectBeforeAssignmentDelete(object assignment, ref bool cancel);

        [DispId(9)]
        void ProjectBeforeTaskChange(object task, OBDELIXField field, object newVal, ref bool cancel);

        [DispId(10)]
        void ProjectBeforeResourceChange(object resource, OBDELIXField field, object newVal, ref bool cancel);

        [DispId(11)]
        void ProjectBeforeAssignmentChange(object assignment, OBDELIXAssignmentField assignmentField, object newVal, ref bool cancel);

        [DispId(12)]
        void ProjectBeforeTaskNew(object project, ref bool cancel);

        [DispId(13)]
        void ProjectBeforeResourceNew(object project, ref bool cancel);

        [DispId(14)]
        void ProjectBeforeAssignmentNew(object project, ref bool cancel);

        [DispId(2)]
        void ProjectBeforeClose(object project, ref bool cancel);

        [DispId(4)]
        void ProjectBeforePrint(object project, ref bool cancel);

        [DispId(3)]
        void ProjectBeforeSave(object project, bool saveAsUi, ref bool cancel);

        [DispId(5)]
        void ProjectCalculate(object project);

        [DispId(15)]
        void WindowGoalAreaChange(object window, int goalArea);

        [DispId(16)]
        void WindowSelectionChange(object window, object selection, object selType);

        [DispId(17)]
        void WindowBeforeViewChange(object window, object prevView, object newView, bool projectHasViewWindow, object info);

        [DispId(18)]
        void WindowViewChange(object window, object prevView, object newView, bool success);

        [DispId(19)]
        void WindowActivate(object activatedWindow);

        [DispId(20)]
        void WindowDeactivate(object deactivatedWindow);

        [DispId(21)]
        void WindowSidepaneDisplayChange(object window, bool close);

        [DispId(22)]
        void WindowSidepaneTaskChange(object window, int id, bool isGoalArea);

        [DispId(23)]
        void WorkpaneDisplayChange(bool displayState);

        /// <summary>
        /// targetPage crosses by reference as a null-terminated UTF-16 pointer, so a string
        /// assigned in an implementation is marshalled back to the caller.
        /// </summary>
        [DispId(24)]
        void LoadWebPage(object window, [MarshalAs(UnmanagedType.LPWStr)] ref string targetPage);

        [DispId(25)]
        void ProjectAfterSave();

        [DispId(26)]
        void ProjectTaskNew(object project, int id);

        [DispId(27)]
        void ProjectResourceNew(object project, int id);

        [DispId(28)]
        void ProjectAssignmentNew(object project, int id);

        [DispId(29)]
        void ProjectBeforeSaveBaseline(object project, bool interim, OBDELIXBaselines bl, OBDELIXSaveBaselineFrom interimCopy, OBDELIXSaveBaselineTo interimInto, bool allTasks, bool rollupToSummaryTasks, bool rollupFromSubtasks, object info);

        [DispId(30)]
        void ProjectBeforeClearBaseline(object project, bool interim, OBDELIXBaselines bl, OBDELIXSaveBaselineTo interimFrom, bool allTasks, object info);

        /// <summary>
        /// Each member ending in 2 has DispId 0x40000000 plus the DispId of its like-named member;
        /// ProjectBeforeClose is 2, so this one is 0x40000002. These members take an info object
        /// where the older ones take ref bool cancel.
        /// </summary>
        [DispId(0x40000002)]
        void ProjectBeforeClose2(object project, object info);

        [DispId(0x40000004)]
        void ProjectBeforePrint2(object project, object info);

        [DispId(0x40000003)]
        void ProjectBeforeSave2(object project, bool saveAsUi, object info);

        [DispId(0x40000006)]
        void ProjectBeforeTaskDelete2(object task, object info);

        [DispId(0x40000007)]
        void ProjectBeforeResourceDelete2(object resource, object info);

        [DispId(0x40000008)]
        void ProjectBeforeAssignmentDelete2(object assigment, object info);

        /// <summary>
        /// newVal is marshalled as a VARIANT, so it arrives as whatever boxed type the caller
        /// packed. Check its runtime type before converting it.
        /// </summary>
        [DispId(0x40000009)]
        void ProjectBeforeTaskChange2(object task, OBDELIXField field, [MarshalAs(UnmanagedType.Struct)] object newVal, object info);

        [DispId(0x4000000a)]
        void ProjectBeforeResourceChange2(object resource, OBDELIXField field, [MarshalAs(UnmanagedType.Struct)] object newVal, object info);

        [DispId(0x4000000b)]
        void ProjectBeforeAssignmentChange2(object assigment, OBDELIXAssignmentField field, [MarshalAs(UnmanagedType.Struct)] object newVal, object info);

        [DispId(0x4000000c)]
        void ProjectBeforeTaskNew2(object project, object info);

        [DispId(0x4000000d)]
        void ProjectBeforeResourceNew2(object project, object info);

        [DispId(0x4000000e)]
        void ProjectBeforeAssignmentNew2(object project, object info);

        [DispId(31)]
        void ApplicationBeforeClose(object info);
    }

    /// <summary>
    /// GetPageInfo and Apply carry no DispId attribute, so their dispatch identifiers come from the
    /// runtime's defaults. Only Dirty has a fixed number.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    [Guid("0006307E-0000-0000-C000-000000000046")]
    public interface IPropertyPage
    {
        /// <summary>
        /// Both arguments are In/Out by reference: the caller's values go in, and whatever an
        /// implementation assigns travels back.
        /// </summary>
        void GetPageInfo([In, Out, MarshalAs(UnmanagedType.BStr)] ref string helpFile, [In, Out] ref int helpContext);

        [DispId(0x2101)]
        bool Dirty { get; }

        void Apply();
    }

    /// <summary>
    /// DispIds rise with declaration order but skip 3, 14 and 15. Reusing one of those gaps for a
    /// new member would bind it to whatever the caller sends under that number.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("00021240-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPublisherApplicationEvents
    {
        [DispId(1)]
        void WindowActivate(object window);

        [DispId(2)]
        void WindowDeactivate(object window);

        [DispId(4)]
        void WindowPageChange(object view);

        [DispId(5)]
        void Quit();

        [DispId(6)]
        void NewDocument(object document);

        [DispId(7)]
        void DocumentOpen(object document);

        [DispId(8)]
        void DocumentBeforeClose(object document, ref bool cancel);

        [DispId(9)]
        void MailMergeAfterMerge(object document);

        [DispId(10)]
        void MailMergeAfterRecordMerge(object document);

        [DispId(11)]
        void MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel);

        [DispId(12)]
        void MailMergeBeforeRecordMerge(object document, ref bool cancel);

        [DispId(13)]
        void MailMergeDataSourceLoad(object document);

        [DispId(16)]
        void MailMergeWizardSendToCustom(object document);

        [DispId(17)]
        void MailMergeWizardStateChange(object document, int fromState);

        /// <summary>
        /// handled, okToInsert and cancel in the members below are all ref bool, so an
        /// implementation's assignment returns to the caller.
        /// </summary>
        [DispId(18)]
        void MailMergeDataSourceValidate(object document, ref bool handled);

        [DispId(19)]
        void MailMergeInsertBarcode(object document, ref bool okToInsert);

        [DispId(20)]
        void MailMergeRecipientListClose(object document);

        /// <summary>
        /// The string crosses as a BSTR by reference, so a replacement string set by the
        /// implementation is marshalled back.
        /// </summary>
        [DispId(21)]
        void MailMergeGenerateBarcode(object document, [MarshalAs(UnmanagedType.BStr)] ref string bstrString);

        [DispId(22)]
        void MailMergeWizardFollowUpCustom(object document);

        [DispId(23)]
        void BeforePrint(object document, ref bool cancel);

        [DispId(24)]
        void AfterPrint(object document);

        [DispId(25)]
        void ShowCatalogUI();

        [DispId(26)]
        void HideCatalogUI();
    }

    /// <summary>
    /// DispIds 64147 to 64152 are consecutive in declaration order. ReminderRemove is the only
    /// member with no argument.
    /// </summary>
    [Guid("000630B2-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    [ComImport]
    public interface IRemindersEvents
    {
        [DispId(64147)]
        void BeforeReminderShow(ref bool cancel);
        
        [DispId(64148)]
        void ReminderAdd(object reminderObj);

        [DispId(64149)]
        void ReminderChange(object reminderObj);

        [DispId(64150)]
        void ReminderFire(object reminderObj);

        [DispId(64151)]
        void ReminderRemove();

        [DispId(64152)]
        void Snooze(object reminderObj);
    }

    /// <summary>
    /// No InterfaceType is given, so the runtime treats this as a dual interface. Member order then
    /// matters for vtable calls in addition to the DispIds.
    /// </summary>
    [ComImport]
    [Guid("000C0395-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    public interface IRibbonControl
    {
        /// <summary>
        /// Each getter repeats its DispId and returns its string as a BSTR, which the marshaller
        /// converts to a managed string.
        /// </summary>
        [DispId(1)]
        string Id { [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get; }

        /// <summary>
        /// Returned as an IDispatch reference, so callers get a plain object and reach its members
        /// late-bound or by casting to a known interface.
        /// </summary>
        [DispId(2)]
        object Context { [DispId(2)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get; }

        [DispId(3)]
        string Tag { [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get; }
    }

    [ComImport]
    [Guid("000C0396-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(false)]
    public interface IRibbonExtensibility
    {
        /// <summary>
        /// The id arrives as a BSTR and the returned string goes back as one. A null return becomes
        /// a null BSTR.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
    }

    /// <summary>
    /// Also dual by default, since no InterfaceType is given. Invalidate takes no argument, and
    /// InvalidateControl names one control by its id string.
    /// </summary>
    [ComImport]
    [Guid("000C03A7-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    public interface IRibbonUI
    {
        [DispId(1)]
        void Invalidate();

        [DispId(2)]
        void InvalidateControl([In, MarshalAs(UnmanagedType.BStr)] string ControlID);
    }

    /// <summary>
    /// Unlike most interfaces here it has no ComVisible(false), so it follows the assembly's
    /// default visibility. Every member is PreserveSig, and DispIds run 61441 to 61444.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("00063085-0000-0000-C000-000000000046")]
    public interface ISyncObjectEvents
    {
        [DispId(61441)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void SyncStart();

        /// <summary>
        /// state is typed as the OBDELIXOlSyncState enum with no range check on conversion.
        /// description arrives as a BSTR, and value and max are plain In ints.
        /// </summary>
        [DispId(61442)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Progress([In] OBDELIXOlSyncState state, [In, MarshalAs(UnmanagedType.BStr)] string description, [In] int value, [In] int max);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        [DispId(61443)]
        void OnError([In] int code, [In, MarshalAs(UnmanagedType.BStr)] string description);

        [DispId(61444)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void SyncEnd();
    }
}
