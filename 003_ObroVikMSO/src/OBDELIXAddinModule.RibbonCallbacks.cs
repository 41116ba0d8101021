/*
 * Answers the host's Office ribbon callbacks and acts as a COM connection point container and
 * enumerator for the module. Each callback strips "_wrapped" from the control id and looks the
 * result up in allRibbonControls. When that yields no component, it falls back to FindMsoControl,
 * which searches msoRibbonIds for a built-in control, filtered in Outlook by the message class of
 * the inspector's current item. The callback then either returns one property of the component or
 * hands an event-args object to DoAction or DoCreateMenu. The control's COM reference and its
 * Context are released in finally blocks on every path. The connection point half keeps its
 * entries in connPoints, and Next and Skip share one cursor, currentConnection, which Reset moves
 * to before the first entry.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using Extensibility;

namespace ObroVik.MSO
{
	public partial class OBDELIXAddinModule: Component, IDTExtensibility2, ICustomTaskPaneConsumer,
        IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
    {
        #region Ribbons

        /// <summary>
        /// Bit masks tested against a component's Ribbons value with a bitwise AND; any shared bit
        /// counts as a match. For example, 3 is binary 11, so a component whose Ribbons value has
        /// bit 1 or bit 2 set matches mail items.
        /// </summary>
        private const int MailRibbons = 3;
        /// <summary>
        /// 12 is 4 + 8, so it overlaps MeetingCancellationRibbons (4). A component whose Ribbons
        /// value is 4 matches both meeting requests and cancellations.
        /// </summary>
        private const int MeetingRequestRibbons = 12;
        private const int MeetingCancellationRibbons = 4;
        private const int AppointmentRibbons = 16;
        private const int ContactRibbons = 32;
        private const int JournalRibbons = 64;
        private const int TaskRibbons = 128;
        private const int DistributionListRibbons = 256;
        private const int ReportRibbons = 512;
        private const int ResendRibbons = 1024;
        /// <summary>
        /// 14336 is 2048 + 4096 + 8192, so any of those three bits selects meeting responses.
        /// </summary>
        private const int MeetingResponseRibbons = 14336;
        private const int RssItemRibbons = 16384;
        /// <summary>
        /// 98304 is 32768 + 65536; RssItemRibbons (16384) shares no bit with it, so a component
        /// flagged only for RSS does not match plain post items.
        /// </summary>
        private const int PostRibbons = 98304;
        /// <summary>
        /// 393216 is 131072 + 262144, two bits above every other mask here.
        /// </summary>
        private const int SharingRibbons = 393216;

        /// <summary>
        /// Looks up a built-in (idMso) control registered in msoRibbonIds. In Outlook the same
        /// idMso can be registered once per item type, so the match also depends on the inspector's
        /// current item. In other hosts the first matching idMso wins. When repurposed is true,
        /// only an OBDELIXRibbonCommand is returned, because only commands take part in the repurposed
        /// onAction callbacks. Returns null when nothing matches.
        /// </summary>
        private IADXRibbonComponent FindMsoControl(string id, object context, bool repurposed)
        {
            // Reused as the loop variable in both host branches; it holds each msoRibbonIds entry
            // cast to IADXRibbonComponent.
            IADXRibbonComponent rc;
            if(HostType == OBDELIXOfficeHostApp.ohaOutlook)
            {
                // Any context that is not an inspector fails this cast. The Outlook branch then
                // does no scan at all and the method returns null.
                IOlInspector inspector = context as IOlInspector;
                if (inspector != null)
                {
                    // These defaults survive when the late-bound reads below throw. An empty
                    // message class matches none of the prefix tests, so no component is selected.
                    object currentItem = null;
                    string messageClass = String.Empty;
                    // Exceptions from either reflective read are swallowed so that a missing or
                    // unreadable item only leaves messageClass empty; the callback is not aborted.
                    try
                    {
                        // Read by late binding with InvokeMember because the inspector's item can
                        // be any of several Outlook item types, and each exposes CurrentItem and
                        // MessageClass.
                        currentItem = inspector.GetType().InvokeMember("CurrentItem",
                            BindingFlags.GetProperty, null, inspector, null);
                        // Convert.ToString turns a null MessageClass into an empty string, so the
                        // prefix tests below never receive null.
                        messageClass = Convert.ToString(currentItem.GetType().InvokeMember("MessageClass",
                            BindingFlags.GetProperty, null, currentItem, null));
                    }
                    catch { }
                    finally
                    {
                        // The item is released here. This is done only after MessageClass has been
                        // copied into a managed string, because nothing after this point touches
                        // the COM item.
                        if (currentItem != null)
                            Globals.ReleaseComObject(currentItem);
                    }

                    // Entries are scanned in registration order. The first entry that passes both
                    // the idMso test and the item-type mask, and in repurposed mode is also a
                    // command, is returned.
                    for (int i = 0; i < msoRibbonIds.Count; i++)
                    {
                        // Reset on every pass so that a match from an earlier entry that was
                        // rejected in repurposed mode does not leak into the next entry's check.
                        IADXRibbonComponent res = null;
                        rc = msoRibbonIds[i] as IADXRibbonComponent;
                        // Only entries registered for the requested built-in id are considered.
                        // Entries with another idMso leave res null and the loop moves on.
                        if (Globals.CompareOBDELIXStrings(rc.IdMso, id))
                        {
                            // IndexOfOBDELIXString(...) == 0 is a prefix test. "IPM.Note.Custom"
                            // therefore counts as mail. Because the tests are prefix matches,
                            // their order matters: a longer class must be checked before any
                            // shorter class that is its prefix.
                            if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Note") == 0)
                            {
                                // Trace: with messageClass "IPM.Note" and rc.Ribbons 1, 3 & 1 = 1,
                                // so rc is selected. With rc.Ribbons 4, 3 & 4 = 0, so this entry
                                // is skipped.
                                if ((MailRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Schedule.Meeting.Request") == 0)
                            {
                                if ((MeetingRequestRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Schedule.Meeting.Canceled") == 0)
                            {
                                // Trace: messageClass "IPM.Schedule.Meeting.Canceled" with
                                // rc.Ribbons 4 gives 4 & 4 = 4, a match. The same entry would also
                                // match a request, because 12 & 4 = 4.
                                if ((MeetingCancellationRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Appointment") == 0
                                || Globals.IndexOfOBDELIXString(messageClass, "IPM.OLE.CLASS.{00061055-0000-0000-C000-000000000046}") == 0)
                            {
                                // Two class prefixes lead to the appointment mask; either one
                                // selects the same bit.
                                if ((AppointmentRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Contact") == 0)
                            {
                                if ((ContactRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Activity") == 0)
                            {
                                if ((JournalRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Task") == 0)
                            {
                                if ((TaskRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.DistList") == 0)
                            {
                                if ((DistributionListRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Report") == 0)
                            {
                                if ((ReportRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Resend") == 0)
                            {
                                if ((ResendRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Schedule.Meeting.Resp") == 0)
                            {
                                // Reached only when none of the earlier prefixes matched; a
                                // response class starts with neither "...Meeting.Request" nor
                                // "...Meeting.Canceled".
                                if ((MeetingResponseRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Post.Rss") == 0)
                            {
                                // Trace: "IPM.Post.Rss" stops here and never reaches the
                                // "IPM.Post" test below, so a component flagged only with
                                // PostRibbons is not returned for RSS items.
                                if ((RssItemRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Post") == 0)
                            {
                                if ((PostRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                            else if (Globals.IndexOfOBDELIXString(messageClass, "IPM.Sharing") == 0)
                            {
                                // A message class that matches no prefix in this chain leaves res
                                // null for every entry, so the Outlook branch ends with null.
                                if ((SharingRibbons & (int)rc.Ribbons) != 0)
                                    res = rc;
                            }
                        }
                        // In repurposed mode a match that is not an OBDELIXRibbonCommand is passed
                        // over and the scan continues. A later registration of the same idMso can
                        // still be returned.
                        if (res != null)
                        {
                            // Non-repurposed callbacks accept any matching component, whatever its
                            // concrete type.
                            if (repurposed)
                            {
                                if (res is OBDELIXRibbonCommand)
                                    return res;
                            }
                            else
                                return res;
                        }
                    }
                }
            }
            else
            {
                // Outside Outlook neither the item type nor the repurposed flag is checked. The
                // first entry whose idMso matches is returned, even if it is not an
                // OBDELIXRibbonCommand.
                for (int i = 0; i < msoRibbonIds.Count; i++)
                {
                    rc = msoRibbonIds[i] as IADXRibbonComponent;
                    if (Globals.CompareOBDELIXStrings(rc.IdMso, id))
                        return rc;
                }
            }
            // Reached when no entry matched, when the Outlook context was not an inspector, or
            // when msoRibbonIds is empty.
            return null;
        }

        #region Standard interface
        /// <summary>
        /// Every callback below follows this same lookup: strip "_wrapped", try the custom control
        /// table, fall back to the built-in search using the control's Context, then read one
        /// property. Any other callback must keep both release steps in place.
        /// </summary>
        public string getKeytip_Callback(IRibbonControl control)
        {
            try
            {
                // Replace removes every occurrence, not only a suffix. For example,
                // "btnSend_wrapped" becomes "btnSend", so the wrapped and unwrapped ids resolve to
                // the same component.
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                // The "as" cast yields null both when the stored value is not an
                // IADXRibbonComponent and when the lookup returns null; either case triggers the
                // built-in fallback.
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    // Declared outside the try so the finally can release it even when reading
                    // Context or the search throws.
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        // Non-repurposed search: in Outlook the first entry for this idMso whose
                        // mask fits the current item is used, whatever its type.
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        // Released after FindMsoControl has returned, so the search can still read
                        // the inspector from it.
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.KeyTip;
            }
            finally
            {
                // The control is released on every exit path, including after the return value has
                // been read from the component. A throw from the lookup still propagates after
                // this release.
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            // An empty key tip is returned when neither the custom table nor the built-in search
            // found a component.
            return String.Empty;
        }


        /// <summary>
        /// Same lookup as the key tip callback; it returns the component's Caption, or an empty
        /// string when nothing matched.
        /// </summary>
        public string getLabel_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Caption;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the component's Visible value. When no component matches, it answers true, so an
        /// unresolved id still shows as visible.
        /// </summary>
        public bool getVisible_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Visible;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return true;
        }

        /// <summary>
        /// Returns the component's Enabled value, and true when no component matches, so an unknown
        /// control is never greyed out by this callback.
        /// </summary>
        public bool getEnabled_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Enabled;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return true;
        }

        /// <summary>
        /// Returns the component's Pressed value. When no component matches, it answers false, so
        /// the toggle shows as released.
        /// </summary>
        public bool getPressed_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Pressed;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return false;
        }

        /// <summary>
        /// Builds the control's picture from an ImageList index. It returns null when no component
        /// matches, the index is negative, no image list is available, or the index is out of
        /// range.
        /// </summary>
        public IPictureDisp getImage_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                // An Image value of -1 or below means no picture is set; only values of 0 or above
                // go on to the image list lookup.
                if (ctrl != null && ctrl.Image > -1)
                {
                    ImageList ctrlImageList = null;
                    // A component without its own ImageList falls back to the module-wide
                    // imageList field.
                    if (ctrl.ImageList == null) 
                        ctrlImageList = this.imageList;
                    else 
                        ctrlImageList = ctrl.ImageList;
                    if (ctrlImageList == null) 
                        return null;
                    // Bounds check before indexing. For example, with 3 images, Image 2 is used
                    // and Image 3 returns null through the fall-through.
                    if (ctrlImageList.Images.Count > 0 && ctrl.Image < ctrlImageList.Images.Count)
                    {
                        Bitmap bmp = null;
                        try
                        {
                            // The stored image is cloned so that MakeTransparent alters only this
                            // copy and not the ImageList entry. If the entry is not a Bitmap, the
                            // "as" cast yields null and the method returns null.
                            bmp = ctrlImageList.Images[ctrl.Image].Clone() as Bitmap;
                            if (bmp != null)
                            {
                                // Color.Transparent is the "no key colour" setting; any other
                                // colour has its pixels made transparent before the image is
                                // converted.
                                if (!ctrl.ImageTransparentColor.Equals(Color.Transparent))
                                    bmp.MakeTransparent(ctrl.ImageTransparentColor);
                                // The return value is computed before the finally runs, so the
                                // bitmap is disposed only after ImageToPictureDisp has returned.
                                return PictureConverter.ImageToPictureDisp(bmp);
                            }
                        }
                        finally
                        {
                            if (bmp != null) bmp.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return null;
        }

        /// <summary>
        /// Returns the component's ScreenTip, or an empty string for an unresolved id.
        /// </summary>
        public string getScreenTip_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.ScreenTip;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the component's SuperTip, or an empty string for an unresolved id.
        /// </summary>
        public string getSuperTip_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.SuperTip;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Handles plain button clicks: the matched component's DoAction receives args built from
        /// the control alone. When nothing matches, the click is ignored.
        /// </summary>
        public void onActionCommon_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    ctrl.DoAction(new OBDELIXRibbonOnActionEventArgs(control));
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Handles clicks on repurposed built-in commands. The host's cancelDefault is passed into
        /// the args, and whatever the handler leaves in CancelDefault is written back to the ref
        /// parameter, which is how a handler suppresses the built-in action.
        /// </summary>
        public void onActionCommonRepurposed_Callback(IRibbonControl control, ref bool cancelDefault)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        // Repurposed search: in Outlook, matching entries that are not
                        // OBDELIXRibbonCommand are passed over.
                        ctrl = FindMsoControl(ControlID, ctx, true);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                {
                    OBDELIXRibbonOnActionEventArgs ea = new OBDELIXRibbonOnActionEventArgs(control, cancelDefault);
                    ctrl.DoAction(ea);
                    // Written back only when a component was found. With no match, cancelDefault
                    // keeps the host's value, so the built-in action runs as usual.
                    cancelDefault = ea.CancelDefault;
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Handles toggle state changes; the new pressed state goes into the args, and false is
        /// passed as the args' third value.
        /// </summary>
        public void onActionState_Callback(IRibbonControl control, bool pressed)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    ctrl.DoAction(new OBDELIXRibbonOnActionEventArgs(control, pressed, false));
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Repurposed form of the toggle handler. The pressed state and the host's cancelDefault go
        /// into the args, and the handler's CancelDefault is copied back.
        /// </summary>
        public void onActionStateRepurposed_Callback(IRibbonControl control, bool pressed, ref bool cancelDefault)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, true);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                {
                    OBDELIXRibbonOnActionEventArgs ea = new OBDELIXRibbonOnActionEventArgs(control, pressed, cancelDefault);
                    ctrl.DoAction(ea);
                    // Without this copy-back, a handler setting CancelDefault would have no effect
                    // on the host's ref flag.
                    cancelDefault = ea.CancelDefault;
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Handles selection in item-based controls; both the selected item's id and its index
        /// reach the handler through the args.
        /// </summary>
        public void onActionSelected_Callback(IRibbonControl control, string selectedId, int selectedIndex)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    ctrl.DoAction(new OBDELIXRibbonOnActionEventArgs(control, selectedId, selectedIndex));
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Handles text changes; the entered text is forwarded to the component through the args.
        /// </summary>
        public void OnChange_Callback(IRibbonControl control, string text)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    ctrl.DoAction(new OBDELIXRibbonOnActionEventArgs(control, text));
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
        }

        /// <summary>
        /// Returns the component's ShowCaption. When no component matches, it answers true, so the
        /// label stays visible.
        /// </summary>
        public bool getShowLabel_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.ShowCaption;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return true;
        }


        /// <summary>
        /// Returns the component's Size. When nothing matches, it falls back to
        /// OBDELIXRibbonXControlSize.Regular.
        /// </summary>
        public OBDELIXRibbonXControlSize getSize_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Size;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return OBDELIXRibbonXControlSize.Regular;
        }

        /// <summary>
        /// Returns the component's Description, or an empty string for an unresolved id.
        /// </summary>
        public string getDescription_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Description;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the component's Text, or an empty string for an unresolved id.
        /// </summary>
        public string getText_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Text;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }
        #endregion

        #region ItemsElement functions
        /// <summary>
        /// Returns the number of entries in the component's Items collection. The host uses this
        /// count to bound the index it passes to the per-item callbacks below.
        /// </summary>
        public int getItemCount_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                // Assumes Items is set on any component that reaches this point; the count is read
                // without a null check.
                if (ctrl != null)
                    return ctrl.Items.Count;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return 0;
        }

        /// <summary>
        /// Returns the Id of the item at the host-supplied index, read through the item's AsRibbon
        /// view.
        /// </summary>
        public string getItemID_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Items[index].AsRibbon.Id;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Per-item form of the image callback. The item's own Image index, ImageList, fallback to
        /// the module imageList and transparent colour are applied exactly as for a single control.
        /// </summary>
        public IPictureDisp getItemImage_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                // Short-circuit evaluation means the item is indexed only after ctrl is known to
                // be non-null. An item Image of -1 means the item has no picture.
                if (ctrl != null && ctrl.Items[index].AsRibbon.Image > -1)
                {
                    ImageList ctrlImageList = null;
                    if (ctrl.Items[index].AsRibbon.ImageList == null) ctrlImageList = this.imageList;
                    else ctrlImageList = ctrl.Items[index].AsRibbon.ImageList;
                    if (ctrlImageList == null) return null;
                    // Bounds check on the item's image index against the chosen list. For example,
                    // with 2 images, an index of 2 falls through and returns null.
                    if (ctrlImageList.Images.Count > 0 && ctrl.Items[index].AsRibbon.Image < ctrlImageList.Images.Count)
                    {
                        Bitmap bmp = null;
                        try
                        {
                            // The clone keeps MakeTransparent from changing the shared ImageList
                            // entry. A non-Bitmap image makes the cast null and leads to a null
                            // return.
                            bmp = ctrlImageList.Images[ctrl.Items[index].AsRibbon.Image].Clone() as Bitmap;
                            if (bmp != null)
                            {
                                if (!ctrl.Items[index].AsRibbon.ImageTransparentColor.Equals(Color.Transparent))
                                    bmp.MakeTransparent(ctrl.Items[index].AsRibbon.ImageTransparentColor);
                                // The return value is evaluated before the finally, so the bitmap
                                // is disposed only after the conversion call has returned.
                                return PictureConverter.ImageToPictureDisp(bmp);
                            }
                        }
                        finally
                        {
                            if (bmp != null) bmp.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return null;
        }

        /// <summary>
        /// Returns the built-in image name for the item at the given index, for items that use an
        /// Office icon instead of an ImageList picture.
        /// </summary>
        public string getItemImageMso_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Items[index].AsRibbon.ImageMso;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the Caption of the item at the given index as its label.
        /// </summary>
        public string getItemLabel_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Items[index].AsRibbon.Caption;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the ScreenTip of the item at the given index.
        /// </summary>
        public string getItemScreenTip_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Items[index].AsRibbon.ScreenTip;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the SuperTip of the item at the given index.
        /// </summary>
        public string getItemSuperTip_Callback(IRibbonControl control, int index)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Items[index].AsRibbon.SuperTip;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the component's SelectedItemIndex. When no component matches, it answers -1,
        /// meaning no selection.
        /// </summary>
        public int getSelectedItemIndex_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.SelectedItemIndex;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return -1;
        }

        /// <summary>
        /// Returns the component's SelectedItemId, or an empty string when nothing matches.
        /// </summary>
        public string getSelectedItemId_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.SelectedItemId;
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }

        /// <summary>
        /// Reports the item height for gallery-style controls.
        /// </summary>
        public int getItemHeight_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                {
                    // -1 is the component's "not set" value and is reported to the host as 0. For
                    // example, an ItemHeight of 32 is returned unchanged, while -1 becomes 0.
                    if (ctrl.ItemHeight == -1) return 0;
                    else return ctrl.ItemHeight;
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return 0;
        }

        /// <summary>
        /// Reports the item width; the value -1 is mapped to 0 in the same way as the height.
        /// </summary>
        public int getItemWidth_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                {
                    if (ctrl.ItemWidth == -1) return 0;
                    else return ctrl.ItemWidth;
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return 0;
        }
        #endregion

        #region contentControl

        /// <summary>
        /// Supplies dynamic menu content. The component's DoCreateMenu fills XmlContent on the
        /// args, and that string goes back to the host as the menu's markup.
        /// </summary>
        public string getContent_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                {
                    // The args wrap the control and the flag true. The handler is expected to
                    // write the markup into XmlContent.
                    OBDELIXRibbonOnCreateMenuEventArgs ea = new OBDELIXRibbonOnCreateMenuEventArgs(control, true);
                    ctrl.DoCreateMenu(ea);
                    // Whatever XmlContent holds after DoCreateMenu is returned as is; the handler
                    // alone decides whether the menu is empty.
                    return ea.XmlContent;
                }
            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return String.Empty;
        }
        #endregion

        #region Outlook-only
        /// <summary>
        /// Returns the component's Title, or an empty string when no component matches.
        /// </summary>
        public string getTitle_Callback(IRibbonControl control)
        {
            try
            {
                string ControlID = control.Id.Replace("_wrapped", String.Empty);
                IADXRibbonComponent ctrl = allRibbonControls[ControlID] as IADXRibbonComponent;
                if (ctrl == null)
                {
                    object ctx = null;
                    try
                    {
                        ctx = control.Context;
                        ctrl = FindMsoControl(ControlID, ctx, false);
                    }
                    finally
                    {
                        if (ctx != null)
                            Globals.ReleaseComObject(ctx);
                    }
                }
                if (ctrl != null)
                    return ctrl.Title;

            }
            finally
            {
                if (control != null)
                    Globals.ReleaseComObject(control);
            }
            return string.Empty;
        }

        #endregion

        #endregion

        #region Connection Points

        /// <summary>
        /// Looks up a registered connection point by its sink interface Guid. It yields null when
        /// nothing is registered under that Guid or when the stored item is not a ConnectionPoint.
        /// </summary>
        internal ConnectionPoint FindSink(Guid id)
        {
            return connPoints.FindItem(id) as ConnectionPoint;
        }

        /// <summary>
        /// Adds a connection point only when none exists for the Guid, so a repeated registration
        /// for the same sink interface is ignored and the first factory stays in use.
        /// </summary>
        internal void CreateConnectionPoint(Guid id, ConnectionFactory fct)
        {
            if (FindSink(id) == null)
                this.connPoints.Add(new ConnectionPoint(this, id, fct), id);
        }

        #region UCOMIConnectionPointContainer Members
        /// <summary>
        /// The connection point found through FindSink is handed back directly, so an unknown sink
        /// Guid gives the caller a null cp.
        /// </summary>
        void UCOMIConnectionPointContainer.FindConnectionPoint(ref Guid sinkID, out UCOMIConnectionPoint cp)
        {
            cp = FindSink(sinkID);
        }

        /// <summary>
        /// The container acts as its own enumerator, so enumeration resumes from wherever
        /// currentConnection currently points; callers call Reset to start from the first entry.
        /// </summary>
        void UCOMIConnectionPointContainer.EnumConnectionPoints(out UCOMIEnumConnectionPoints cps)
        {
            cps = this;
        }
        #endregion

        #region UCOMIEnumConnectionPoints Members

        /// <summary>
        /// Returns the same object, not a separate enumerator, so the clone and the original share
        /// currentConnection and advancing one also advances the other.
        /// </summary>
        void UCOMIEnumConnectionPoints.Clone(out UCOMIEnumConnectionPoints cps)
        { cps = this; }
        
        /// <summary>
        /// Copies up to celt connection points into rgelt starting at slot 0 and returns 0 (S_OK)
        /// when all celt were fetched, or 1 (S_FALSE) when the list ran out first.
        /// </summary>
        int UCOMIEnumConnectionPoints.Next(int celt, UCOMIConnectionPoint[] rgelt, out int pceltFetched)
        {
            pceltFetched = 0;
            for (int i = 0; i < celt; i++)
            {
                // Trace with 2 entries, cursor -1 and celt 3: slots 0 and 1 are filled and the
                // cursor ends at 1; on the third pass 1 + 1 >= 2, so the method returns 1 with
                // pceltFetched 2.
                if (currentConnection + 1 >= this.connPoints.Count)
                    return 1;
                pceltFetched = pceltFetched + 1;
                currentConnection++;
                // pceltFetched has already been incremented, so subtracting one gives the next
                // free slot in rgelt.
                rgelt.SetValue(connPoints[currentConnection], pceltFetched - 1);
            }
            return 0;
        }
        
        /// <summary>
        /// -1 places the cursor before the first entry, so the next call to Next begins at index 0.
        /// </summary>
        int UCOMIEnumConnectionPoints.Reset()
        { currentConnection = -1; return 0; }
        
        /// <summary>
        /// Moves the cursor forward by i and returns 0 when currentConnection + i does not exceed
        /// connPoints.Count; otherwise it leaves the cursor unchanged and returns 1.
        /// </summary>
        int UCOMIEnumConnectionPoints.Skip(int i)
        {
            if (currentConnection + i <= this.connPoints.Count)
            {
                currentConnection = currentConnection + i;
                return 0;
            }
            else
                return 1;
        }
        #endregion
        #endregion
    }
}
