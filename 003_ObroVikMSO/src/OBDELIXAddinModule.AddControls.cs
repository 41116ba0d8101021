/*
 * Creates, rebinds or removes the Office command bar controls described by the add-in's control
 * components, and keeps them in step with one registry subkey per control tag under the add-in's
 * Controls key. InternalAddControl picks a path from the component's control type. On each path it
 * looks for an existing Office control by tag or Id and deletes it when its Id changed or, in
 * Publisher, when the registry marks it absent. It then checks the registry so a recorded control
 * is not re-added, adds the control at a computed position and binds the component to it. Popups
 * recurse into their children with themselves as parent, ClearPopup and DeletePopupInPublisher
 * take a popup's subtree apart, and InternalAddBuiltInControl attaches a component to an existing
 * built-in control and sets its OnAction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Extensibility;
using Microsoft.Office.Core;
using ObroVik.MSO;

namespace ObroVik.MSO
{
    public partial class OBDELIXAddinModule : Component, IDTExtensibility2, ICustomTaskPaneConsumer,
        IRibbonExtensibility, IFormRegionStartup, UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
    {
        /// <summary>
        /// Brings one control component in line with the Office command bar commandBar, placing it
        /// under commandBarPopup when that is given. With checkRegistry set, a recorded registry
        /// entry stops the control from being created again. forceUpdate is only passed on to
        /// SetProperties. Exceptions raised inside the main try go to DoError instead of the
        /// caller.
        /// </summary>
        internal void InternalAddControl(OBDELIXCommandBarControl control, OBDELIXCommandBar commandBar,
            OBDELIXCommandBarPopup commandBarPopup, bool checkRegistry, bool forceUpdate)
        {
            // This check throws before the try block, so unlike every later error it reaches the
            // caller instead of DoError.
            if (applicationType == OBDELIXOfficeHostApp.ohaMapPoint)
                throw new Exception("Can't add a control to MS MapPoint.");

            // Without a connected command bar there is nowhere to put the control, so the call
            // returns without doing anything.
            if (commandBar == null || commandBar.CommandBarObj == null)
                return;

            // The same bar is used for lookups, for the default insertion point and for position
            // calculations in every branch below.
            ICommandBar cmdBar = commandBar.CommandBarObj as ICommandBar;
            
            try
            {
                // A null control type marks an untyped control component that is identified only
                // by its Id; the switch below handles typed components.
                if (control._ControlType == null)
                {
                    // The finally block below clears this local reference; the component keeps the
                    // control through ControlObj.
                    ICommandBarControl cbcontrol = null;
                    try
                    {
                        // Only an Id above 1 is added here, as the built-in control with that Id.
                        // An Id of 1 or less goes to the else branch, which removes any leftover
                        // control carrying this tag.
                        if (control._Id > 1)
                        {
                            int oldIndex = 0;
                            ICommandBar parentBar = null;
                            // The lookup is by tag, first on this bar and then, if nothing is
                            // found, across the host's command bars.
                            cbcontrol = FindControlObj(cmdBar, System.Type.Missing, control._ControlTag) as ICommandBarControl;
                            if (cbcontrol == null)
                                cbcontrol = FindControlObj(System.Type.Missing, control._ControlTag) as ICommandBarControl;

                            if (cbcontrol != null)
                            {
                                // A tagged control whose Id no longer matches the component is
                                // stale. Its registry subkey is dropped and it is deleted, but its
                                // parent and index are kept so the replacement lands in the same
                                // place. Example: a control at index 4 with Id 3, while the
                                // component now says 21, is deleted and then re-added with Id 21
                                // at index 4.
                                if (control._Id != cbcontrol.Id)
                                {
                                    try
                                    {
                                        // CreateKey opens the Controls key under the path from
                                        // GetRegKey, and each control owns the subkey named by its
                                        // tag. A registry failure is swallowed, so the Office
                                        // control is still deleted below.
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key.CurrentKey != null)
                                                key.CurrentKey.DeleteSubKey(control._ControlTag, false);
                                        }
                                    }
                                    catch { }
                                    // Parent and Index are captured before the control is deleted
                                    // so the re-add can reuse them.
                                    parentBar = cbcontrol.Parent;
                                    oldIndex = cbcontrol.Index;
                                    // Delete(false) removes the control permanently rather than
                                    // only for this session.
                                    cbcontrol.Delete(false);
                                    cbcontrol = null;
                                }
                                else if (applicationType == OBDELIXOfficeHostApp.ohaPublisher)
                                {
                                    // In Publisher, a control whose Id still matches is kept
                                    // unless its subkey holds InPublisherPresent equal to 0. A 0
                                    // deletes it here so it is re-added below. When the value is
                                    // absent it reads as 1.
                                    try
                                    {
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls\\" + control._ControlTag))
                                        {
                                            if (key.CurrentKey != null
                                                && (int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
                                            {
                                                cbcontrol.Delete(false);
                                                cbcontrol = null;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            // Reached when nothing matched, or when the match was just deleted as
                            // stale or absent in Publisher.
                            if (cbcontrol == null)
                            {
                                bool isExist = false;
                                // With checkRegistry set, an existing subkey for this tag means
                                // the control was recorded earlier, and it is not created again.
                                // In Publisher the rule flips: InPublisherPresent equal to 1,
                                // which is also the default, still lets it be re-added.
                                if (checkRegistry)
                                    try
                                    {
                                        using (OBDELIXRegistry key1 = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key1.CurrentKey != null)
                                                using (OBDELIXRegistry key2 = OBDELIXRegistry.OpenSubKey(key1, control._ControlTag, false))
                                                {
                                                    if (key2.CurrentKey != null)
                                                    {
                                                        isExist = true;
                                                        if (applicationType == OBDELIXOfficeHostApp.ohaPublisher
                                                            && (int)key2.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
                                                            isExist = false;
                                                    }
                                                }
                                        }
                                    }
                                    catch { }
                                // The place to add is chosen in order: the stale control's old
                                // parent and index, then the parent popup, then the command bar
                                // itself.
                                if (!isExist)
                                {
                                    // oldIndex stays 0 unless a stale control was deleted above,
                                    // because Office counts control indexes from 1.
                                    if (parentBar != null && oldIndex != 0)
                                    {
                                        try
                                        {
                                            // The type argument is Missing and the Id is given, so
                                            // Office adds the built-in control with that Id.
                                            if (parentBar.Controls != null)
                                                cbcontrol = parentBar.Controls.Add(System.Type.Missing, control._Id,
                                                    control._Parameter, oldIndex, control.Temporary);
                                        }
                                        catch { }
                                    }
                                    else if (commandBarPopup != null)
                                    {
                                        try
                                        {
                                            // The parent popup component holds the live Office
                                            // popup in ControlObj, and children go into that
                                            // popup's CommandBar.
                                            ICommandBarPopup cbPopup = commandBarPopup.ControlObj as ICommandBarPopup;
                                            if (cbPopup.Controls != null)
                                            {
                                                // GetControlPosition returns 0 when no position is
                                                // set. The 0 is passed as Missing, which makes
                                                // Office append the control at the end.
                                                int nIndex = GetControlPosition(cbPopup.CommandBar, control);
                                                cbcontrol = cbPopup.Controls.Add(System.Type.Missing, control._Id,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (cmdBar.Controls != null)
                                            {
                                                // The position is computed against this bar, so
                                                // Before, BeforeID and AfterID refer to its
                                                // top-level controls.
                                                int nIndex = GetControlPosition(cmdBar, control);
                                                cbcontrol = cmdBar.Controls.Add(System.Type.Missing, control._Id,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            // The component needs this module and the live Office control before
                            // SetProperties runs. SetProperties receives the add-in's registry key
                            // path.
                            if (cbcontrol != null)
                            {
                                control.AddinModule = this;
                                control.ControlObj = cbcontrol;
                                control.SetProperties(GetRegKey(applicationType, progID), forceUpdate);
                            }
                        }
                        else
                        {
                            // With an Id of 1 or less there is no built-in control to add. Any
                            // control still carrying this tag, on this bar or another, is deleted
                            // together with its registry subkey.
                            cbcontrol = FindControlObj(System.Type.Missing, control._ControlTag) as ICommandBarControl;
                            if (cbcontrol != null)
                            {
                                try
                                {
                                    using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                        progID) + "\\Controls"))
                                    {
                                        if (key.CurrentKey != null)
                                            key.CurrentKey.DeleteSubKey(control._ControlTag, false);
                                    }
                                }
                                catch { }
                                cbcontrol.Delete(false);
                                cbcontrol = null;
                            }
                        }
                    }
                    finally
                    {
                        cbcontrol = null;
                    }
                }
                else
                switch ((MsoControlType)control._ControlType)
                {
                    // Advanced controls are handed to the component's own UpdateControlObj. This
                    // happens only when a control adapter class is set and the component wraps a
                    // control.
                    case MsoControlType.msoControlCustom:
                        if (this.ControlAdapterClass != null && (control as OBDELIXCommandBarAdvancedControl).Control != null)
                        {
                            // Built-in command bars are refused; the exception reaches DoError
                            // through the outer catch.
                            if (commandBar.BuiltIn)
                                throw new ApplicationException("The OBDELIXCommandBarAdvancedControl cannot be placed into the built-in commandbar.");
                            try
                            {
                                // Errors from UpdateControlObj are swallowed here and do not reach
                                // DoError.
                                control.UpdateControlObj(this);
                            }
                            catch {}
                        }
                        break;
                    // Buttons follow the same sequence of find, stale check, registry check and
                    // add as the untyped branch, but the lookups also filter by control type.
                    case MsoControlType.msoControlButton:
                        ICommandBarControl cbcontrol1 = null;
                        try
                        {
                            int oldIndex = 0;
                            ICommandBar parentBar = null;
                            // Lookup by type and tag, first on this bar and then across all bars.
                            cbcontrol1 = FindControlObj(cmdBar, control._ControlType, control._ControlTag) as ICommandBarControl;
                            if (cbcontrol1 == null)
                                cbcontrol1 = FindControlObj(control._ControlType, control._ControlTag) as ICommandBarControl;

                            if (cbcontrol1 != null)
                            {
                                // Same stale-Id rule as the untyped branch: the registry subkey is
                                // dropped, the old parent and index are kept, and the control is
                                // deleted.
                                if (control._Id != cbcontrol1.Id)
                                {
                                    try
                                    {
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key.CurrentKey != null)
                                                key.CurrentKey.DeleteSubKey(control._ControlTag, false);
                                        }
                                    }
                                    catch { }
                                    parentBar = cbcontrol1.Parent;
                                    oldIndex = cbcontrol1.Index;
                                    cbcontrol1.Delete(false);
                                    cbcontrol1 = null;
                                }
                                else if (applicationType == OBDELIXOfficeHostApp.ohaPublisher)
                                {
                                    // Publisher only: InPublisherPresent equal to 0 in the
                                    // control's subkey forces a delete and re-add.
                                    try
                                    {
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls\\" + control._ControlTag))
                                        {
                                            if (key.CurrentKey != null
                                                && (int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
                                            {
                                                cbcontrol1.Delete(false);
                                                cbcontrol1 = null;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            // Reached when no usable button exists, either because none was found
                            // or because it was just deleted.
                            if (cbcontrol1 == null)
                            {
                                bool isExist = false;
                                // The registry check matches the untyped branch: a recorded subkey
                                // blocks the add, except in Publisher when InPublisherPresent is 1
                                // or absent.
                                if (checkRegistry)
                                    try
                                    {
                                        using (OBDELIXRegistry key1 = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key1.CurrentKey != null)
                                                using (OBDELIXRegistry key2 = OBDELIXRegistry.OpenSubKey(key1, control._ControlTag, false))
                                                {
                                                    if (key2.CurrentKey != null)
                                                    {
                                                        isExist = true;
                                                        if (applicationType == OBDELIXOfficeHostApp.ohaPublisher
                                                            && (int)key2.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
                                                            isExist = false;
                                                    }
                                                }
                                        }
                                    }
                                    catch { }
                                if (!isExist)
                                {
                                    // Reuses the old parent and index only after a stale control
                                    // was deleted, so a replaced button keeps its place.
                                    if (parentBar != null && oldIndex != 0)
                                    {
                                        try
                                        {
                                            // An Id above 1 adds the built-in control by Id with
                                            // the type left Missing. Otherwise the control is
                                            // created from its type with the Id left Missing,
                                            // which gives a new custom button. Example: Id 3 sends
                                            // (Missing, 3), and Id 1 sends (msoControlButton,
                                            // Missing).
                                            if (parentBar.Controls != null)
                                                cbcontrol1 = parentBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, oldIndex, control.Temporary);
                                        }
                                        catch { }
                                    }
                                    else if (commandBarPopup != null)
                                    {
                                        try
                                        {
                                            ICommandBarPopup cbPopup = commandBarPopup.ControlObj as ICommandBarPopup;
                                            if (cbPopup.Controls != null)
                                            {
                                                int nIndex = GetControlPosition(cbPopup.CommandBar, control);
                                                // Same Id-or-type choice as above; the position
                                                // inside the parent popup comes from
                                                // GetControlPosition, with 0 meaning append.
                                                cbcontrol1 = cbPopup.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (cmdBar.Controls != null)
                                            {
                                                int nIndex = GetControlPosition(cmdBar, control);
                                                // Same Id-or-type choice, placed on the command bar
                                                // itself when there is no old parent and no parent
                                                // popup.
                                                cbcontrol1 = cmdBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            if (cbcontrol1 != null)
                            {
                                // A built-in Id can resolve to a control that is not a button.
                                // Such a control is deleted again and reported, and the exception
                                // goes to DoError through the outer catch.
                                if (!(cbcontrol1 is ICommandBarButton))
                                {
                                    cbcontrol1.Delete(false);
                                    throw new Exception("The control with Id=" + control._Id.ToString() + " is not a CommandBarButton object. Use the OBDELIXCommandBarControl component to add this control to a command bar.");
                                }
                                // The button is bound only after the type check has passed.
                                control.AddinModule = this;
                                control.ControlObj = cbcontrol1;
                                control.SetProperties(GetRegKey(applicationType, progID), forceUpdate);
                            }
                            
                        }
                        finally
                        {
                            cbcontrol1 = null;
                        }
                        break;
                    // Office exposes edit boxes, drop-downs and combo boxes all as
                    // CommandBarComboBox, so one branch with the button sequence serves all three.
                    case MsoControlType.msoControlEdit:
                    case MsoControlType.msoControlDropdown:
                    case MsoControlType.msoControlComboBox:
                        ICommandBarControl cbcontrol2 = null;
                        try
                        {
                            int oldIndex = 0;
                            ICommandBar parentBar = null;
                            // Lookup by the component's own type and tag, first on this bar and
                            // then across all bars.
                            cbcontrol2 = FindControlObj(cmdBar, control._ControlType, control._ControlTag) as ICommandBarControl;
                            if (cbcontrol2 == null)
                                cbcontrol2 = FindControlObj(control._ControlType, control._ControlTag) as ICommandBarControl;

                            if (cbcontrol2 != null)
                            {
                                // Stale-Id handling as for buttons: drop the registry subkey, keep
                                // parent and index, delete the control.
                                if (control._Id != cbcontrol2.Id)
                                {
                                    try
                                    {
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key.CurrentKey != null)
                                                key.CurrentKey.DeleteSubKey(control._ControlTag, false);
                                        }
                                    }
                                    catch { }
                                    parentBar = cbcontrol2.Parent;
                                    oldIndex = cbcontrol2.Index;
                                    cbcontrol2.Delete(false);
                                    cbcontrol2 = null;
                                }
                                else if (applicationType == OBDELIXOfficeHostApp.ohaPublisher)
                                {
                                    try
                                    {
                                        // Publisher only: InPublisherPresent equal to 0 forces
                                        // this control to be deleted and re-created.
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls\\" + control._ControlTag))
                                        {
                                            if (key.CurrentKey != null
                                                && (int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
                                            {
                                                cbcontrol2.Delete(false);
                                                cbcontrol2 = null;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            if (cbcontrol2 == null)
                            {
                                bool isExist = false;
                                // With checkRegistry set, a recorded subkey prevents re-creation,
                                // except in Publisher when InPublisherPresent is 1 or absent.
                                if (checkRegistry)
                                    try
                                    {
                                        using (OBDELIXRegistry key1 = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls"))
                                        {
                                            if (key1.CurrentKey != null)
                                                using (OBDELIXRegistry key2 = OBDELIXRegistry.OpenSubKey(key1, control._ControlTag, false))
                                                {
                                                    if (key2.CurrentKey != null)
                                                    {
                                                        isExist = true;
                                                        if (applicationType == OBDELIXOfficeHostApp.ohaPublisher
                                                            && (int)key2.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
                                                            isExist = false;
                                                    }
                                                }
                                        }
                                    }
                                    catch { }
                                if (!isExist)
                                {
                                    // A replaced control goes back to its old parent at its old
                                    // index.
                                    if (parentBar != null && oldIndex != 0)
                                    {
                                        try
                                        {
                                            // The arguments depend on the Id: built-in controls
                                            // are added by Id, and custom ones by their type with
                                            // the Id left Missing.
                                            if (parentBar.Controls != null)
                                                cbcontrol2 = parentBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, oldIndex, control.Temporary);
                                        }
                                        catch { }
                                    }
                                    else if (commandBarPopup != null)
                                    {
                                        try
                                        {
                                            // Children of a popup go into the CommandBar of the
                                            // popup's live Office object.
                                            ICommandBarPopup cbPopup = commandBarPopup.ControlObj as ICommandBarPopup;
                                            if (cbPopup.Controls != null)
                                            {
                                                int nIndex = GetControlPosition(cbPopup.CommandBar, control);
                                                cbcontrol2 = cbPopup.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (cmdBar.Controls != null)
                                            {
                                                // With no parent popup, the position is taken
                                                // against the command bar.
                                                int nIndex = GetControlPosition(cmdBar, control);
                                                cbcontrol2 = cmdBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
                                                    control._Id > 1 ? (object)control._Id : System.Type.Missing,
                                                    control._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, control.Temporary);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                            }
                            if (cbcontrol2 != null)
                            {
                                // Whichever of the three types was requested, the result must be
                                // an ICommandBarComboBox; anything else is deleted and reported.
                                if (!(cbcontrol2 is ICommandBarComboBox))
                                {
                                    cbcontrol2.Delete(false);
                                    throw new Exception("The control with Id=" + control._Id.ToString() + " is not a CommandBarComboBox object. Use the OBDELIXCommandBarControl component to add this control to a command bar.");
                                }
                                control.AddinModule = this;
                                control.ControlObj = cbcontrol2;
                                control.SetProperties(GetRegKey(applicationType, progID), forceUpdate);
                            }
                        }
                        finally
                        {
                            cbcontrol2 = null;
                        }
                        break;
                    // Popups work differently. Built-in ones are found by Id rather than tag, and
                    // the registry's stored Id is used to take down a popup created under an
                    // earlier Id. After binding, every child component is added recursively.
                    case MsoControlType.msoControlPopup:
                        ICommandBarPopup popup = null;
                        try
                        {
                            OBDELIXCommandBarPopup cbp = control as OBDELIXCommandBarPopup;
                            // An Id other than 1 means a built-in popup, which is located by Id,
                            // first on this bar and then anywhere.
                            if (cbp._Id != 1)
                            {
                                popup = FindControlObj(cmdBar, MsoControlType.msoControlPopup, cbp._Id) as ICommandBarPopup;
                                if (popup == null)
                                    popup = FindControlObj(MsoControlType.msoControlPopup, cbp._Id) as ICommandBarPopup;
                                // The registry remembers the Id each popup was last created with.
                                // When it differs from the component's Id, the old popup's
                                // children and registry entries are removed before the current
                                // popup is bound.
                                try
                                {
                                    ICommandBarPopup popup1 = null;
                                    ICommandBarControl childControl = null;
                                    int id;
                                    // The key is opened writable because subkeys are deleted
                                    // through rcontrols below.
                                    using (OBDELIXRegistry rcontrols = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(applicationType,
                                        progID) + "\\Controls", true))
                                    {
                                        if (rcontrols.CurrentKey != null)
                                            using (OBDELIXRegistry rcontrol = OBDELIXRegistry.OpenSubKey(rcontrols, cbp._ControlTag, false))
                                            {
                                                if (rcontrol.CurrentKey != null)
                                                {
                                                    // When the Id value is missing, the default is the
                                                    // component's own Id. The comparison below is then
                                                    // equal and no teardown happens.
                                                    id = (int)rcontrol.CurrentKey.GetValue("Id", cbp._Id);
                                                    // The control's own handle is closed before its
                                                    // subkey is deleted through the parent key.
                                                    rcontrol.CurrentKey.Close();

                                                    if (id != cbp._Id)
                                                    {
                                                        rcontrols.CurrentKey.DeleteSubKey(cbp._ControlTag, false);
                                                        // The old popup is searched in the parent popup's
                                                        // bar when there is one, otherwise in this command
                                                        // bar. A stored Id of 1 means it was a custom popup
                                                        // found by tag; any other Id means a built-in popup
                                                        // found by Id.
                                                        if (commandBarPopup != null)
                                                        {
                                                            if (id == 1)
                                                                popup1 = FindControlObj((commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, cbp._ControlType, cbp._ControlTag) as ICommandBarPopup;
                                                            else
                                                                popup1 = FindControlObj((commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, cbp._ControlType, id) as ICommandBarPopup;
                                                        }
                                                        else
                                                        {
                                                            if (id == 1)
                                                                popup1 = FindControlObj(cmdBar, cbp._ControlType, cbp._ControlTag) as ICommandBarPopup;
                                                            else
                                                                popup1 = FindControlObj(cmdBar, cbp._ControlType, id) as ICommandBarPopup;
                                                        }
                                                        // If nothing is found on the nearer bar, the search
                                                        // widens to all command bars using the same
                                                        // tag-or-Id rule.
                                                        if (popup1 == null)
                                                        {
                                                            if (id == 1)
                                                                popup1 = FindControlObj(cbp._ControlType, cbp._ControlTag) as ICommandBarPopup;
                                                            else
                                                                popup1 = FindControlObj(cbp._ControlType, id) as ICommandBarPopup;
                                                        }
                                                        // Each child is found as in ClearPopup: nested
                                                        // built-in popups by Id and everything else by tag,
                                                        // first under the old popup and then anywhere.
                                                        // childControl is reset on each pass so a match from
                                                        // the previous child is never reused.
                                                        foreach (OBDELIXCommandBarControl c in cbp.Controls)
                                                        {
                                                            childControl = null;
                                                            if (((c is OBDELIXCommandBarPopup) && (c as OBDELIXCommandBarPopup)._Id > 1))
                                                            {
                                                                if (popup1 != null)
                                                                    childControl = FindControlObj(popup1.CommandBar, c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                                                                if (childControl == null)
                                                                    childControl = FindControlObj(c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                                                            }
                                                            else
                                                            {
                                                                if (popup1 != null)
                                                                    childControl = FindControlObj(popup1.CommandBar, c._ControlType, c._ControlTag) as ICommandBarControl;
                                                                if (childControl == null)
                                                                    childControl = FindControlObj(c._ControlType, c._ControlTag) as ICommandBarControl;
                                                            }
                                                            // Nested popups are emptied recursively through
                                                            // ClearPopup, which also deletes their own subkeys.
                                                            if (c is OBDELIXCommandBarPopup)
                                                                ClearPopup(rcontrols.CurrentKey, c as OBDELIXCommandBarPopup, childControl as ICommandBarPopup);
                                                            else
                                                            {
                                                                // Leaf children lose both their registry subkey and
                                                                // their Office control.
                                                                rcontrols.CurrentKey.DeleteSubKey(c._ControlTag, false);
                                                                if (childControl != null)
                                                                    childControl.Delete(false);
                                                            }
                                                        }
                                                        // Only a custom popup with Id 1 is deleted; a
                                                        // built-in popup stays in place without the add-in's
                                                        // children.
                                                        if (popup1 != null && popup1.Id == 1)
                                                            DeletePopup(popup1);
                                                    }
                                                }
                                            }
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // A custom popup with Id 1 is looked up by tag across all command
                                // bars.
                                popup = FindControlObj(MsoControlType.msoControlPopup, cbp._ControlTag) as ICommandBarPopup;
                                if (popup != null && applicationType == OBDELIXOfficeHostApp.ohaPublisher)
                                    try
                                    {
                                        // In Publisher, a popup whose subkey holds
                                        // InPublisherPresent equal to 0 is taken apart.
                                        // DeletePopupInPublisher removes its leaf descendants,
                                        // then the popup itself is deleted and left null so it is
                                        // created again below.
                                        using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                            progID) + "\\Controls\\" + control._ControlTag))
                                        {
                                            if (key.CurrentKey != null
                                                && (int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
                                            {
                                                this.DeletePopupInPublisher(cbp, popup);
                                                popup.Delete(false);
                                                popup = null;
                                            }
                                        }
                                    }
                                    catch { }
                                if (popup == null)
                                {
                                    // Reached when no popup was found or the Publisher check
                                    // removed it.
                                    bool isExist = false;
                                    if (checkRegistry)
                                        try
                                        {
                                            using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(GetRegKey(applicationType,
                                                progID) + "\\Controls"))
                                            {
                                                if (key.CurrentKey != null)
                                                    using (OBDELIXRegistry ctrlkey = OBDELIXRegistry.OpenSubKey(key, control._ControlTag, false))
                                                    {
                                                        if (ctrlkey.CurrentKey != null)
                                                        {
                                                            // Unlike plain controls, a recorded popup counts as
                                                            // existing only when its stored Id equals the
                                                            // component's Id. A missing Id reads as -1, which
                                                            // never equals the 1 used on this path.
                                                            int nId = (int)ctrlkey.CurrentKey.GetValue("Id", -1);
                                                            if (nId == cbp._Id)
                                                            {
                                                                isExist = true;
                                                                if (applicationType == OBDELIXOfficeHostApp.ohaPublisher
                                                                    && (int)ctrlkey.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
                                                                    isExist = false;
                                                            }
                                                        }
                                                    }
                                            }
                                        }
                                        catch { }
                                    if (!isExist)
                                    {
                                        // 0 means no position was chosen and becomes Missing in
                                        // the Add call, so the popup is appended.
                                        int nIndex = 0;
                                        if (commandBarPopup != null)
                                        {
                                            try
                                            {
                                                ICommandBarPopup cbPopup = commandBarPopup.ControlObj as ICommandBarPopup;
                                                if (cbPopup.Controls != null)
                                                {
                                                    nIndex = GetControlPosition(cbPopup.CommandBar, cbp);
                                                    // Popups are always created from their type with the
                                                    // Id left Missing, which makes a new custom popup.
                                                    popup = cbPopup.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing, cbp._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex,
                                                        cbp.Temporary) as ICommandBarPopup;
                                                }
                                            }
                                            catch { }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                if (cmdBar.Controls != null)
                                                {
                                                    nIndex = GetControlPosition(cmdBar, cbp);
                                                    popup = cmdBar.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing, cbp._Parameter, nIndex == 0 ? System.Type.Missing : (object)nIndex, 
                                                        cbp.Temporary) as ICommandBarPopup;
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }

                            // Runs for a found popup and for a newly created one alike. If no
                            // popup exists at this point, neither it nor its children are
                            // processed.
                            if (popup != null)
                            {
                                cbp.AddinModule = this;
                                
                                // Binding comes before the second stored-Id check and before the
                                // children are added, because the recursive calls read the popup
                                // through cbp.ControlObj.
                                cbp.ControlObj = popup;
                                // This is a second stored-Id check, made after binding. On the
                                // built-in path the first check has already deleted a mismatching
                                // subkey, so it finds nothing there. For a custom popup it clears
                                // children left under a popup recorded with another Id. The old
                                // popup is looked up by Id only, and unlike the first check it is
                                // not deleted itself.
                                try
                                {
                                    ICommandBarPopup popup1 = null;
                                    ICommandBarControl childControl = null;
                                    int id;
                                    using (OBDELIXRegistry rcontrols = OBDELIXRegistry.CurrentUser.OpenKey(GetRegKey(applicationType,
                                        progID) + "\\Controls", true))
                                    {
                                        if (rcontrols.CurrentKey != null)
                                            using (OBDELIXRegistry rcontrol = OBDELIXRegistry.OpenSubKey(rcontrols, cbp._ControlTag, false))
                                            {
                                                if (rcontrol.CurrentKey != null)
                                                {
                                                    id = (int)rcontrol.CurrentKey.GetValue("Id", cbp._Id);
                                                    rcontrol.CurrentKey.Close();

                                                    if (id != cbp._Id)
                                                    {
                                                        rcontrols.CurrentKey.DeleteSubKey(cbp._ControlTag, false);
                                                        if (commandBarPopup != null)
                                                            popup1 = FindControlObj((commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, cbp._ControlType, id) as ICommandBarPopup;
                                                        else
                                                            popup1 = FindControlObj(cmdBar, cbp._ControlType, id) as ICommandBarPopup;

                                                        if (popup1 == null)
                                                            popup1 = FindControlObj(cbp._ControlType, id) as ICommandBarPopup;
                                                        // Children are matched under the old popup, or
                                                        // anywhere, with the same Id-or-tag rule as the
                                                        // first check.
                                                        foreach (OBDELIXCommandBarControl c in cbp.Controls)
                                                        {
                                                            childControl = null;
                                                            if (((c is OBDELIXCommandBarPopup) && (c as OBDELIXCommandBarPopup)._Id > 1))
                                                            {
                                                                if (popup1 != null)
                                                                    childControl = FindControlObj(popup1.CommandBar, c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                                                                if (childControl == null)
                                                                    childControl = FindControlObj(c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                                                            }
                                                            else
                                                            {
                                                                if (popup1 != null)
                                                                    childControl = FindControlObj(popup1.CommandBar, c._ControlType, c._ControlTag) as ICommandBarControl;
                                                                if (childControl == null)
                                                                    childControl = FindControlObj(c._ControlType, c._ControlTag) as ICommandBarControl;
                                                            }
                                                            if (c is OBDELIXCommandBarPopup)
                                                                ClearPopup(rcontrols.CurrentKey, c as OBDELIXCommandBarPopup, childControl as ICommandBarPopup);
                                                            else
                                                            {
                                                                rcontrols.CurrentKey.DeleteSubKey(c._ControlTag, false);
                                                                if (childControl != null)
                                                                    childControl.Delete(false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                    }
                                }
                                catch { }

                                // Properties are applied before the children are added. Each child
                                // is then passed back into InternalAddControl with cbp as its
                                // parent popup, so nested popups are built depth first.
                                cbp.SetProperties(GetRegKey(applicationType, progID), forceUpdate);
                                for (int i = 0; i < cbp.Controls.Count; i++)
                                    InternalAddControl(cbp.Controls[i], commandBar, cbp, checkRegistry, forceUpdate);

                            }
                        }
                        finally
                        {
                            popup = null;
                        }
                        break;
                    default:
                        // Any other control type is reported through DoError via the outer catch.
                        throw new Exception(String.Format("Can't create a control. The {0} type control does not supported.", control._ControlType.ToString()));
                }

                cmdBar = null;
            }
            catch(Exception ex)
            {
                // Every exception raised inside the try, including the built-in bar, button and
                // combo box checks, goes to DoError instead of propagating.
                this.DoError(this, ex);
            }
        }

        /// <summary>
        /// Returns the 1-based index at which to insert control into cmdBar, or 0 for no
        /// preference. An explicit Before index wins. Otherwise BeforeID yields the index of that
        /// control, so the new one goes in front of it, and AfterID yields the index after it.
        /// Example: with the reference control at index 4, BeforeID gives 4 and AfterID gives 5. A
        /// positive BeforeID that is not found returns 0 without trying AfterID.
        /// </summary>
        private int GetControlPosition(ICommandBar cmdBar, OBDELIXCommandBarControl control)
        {
            if (control.Before > 0)
            {
                return control.Before;
            }
            if (control.BeforeID > 0)
            {
                // The search is by Id only and not recursive, so only top-level controls of this
                // bar can serve as the reference.
                ICommandBarControl ctrl = cmdBar.FindControl(System.Type.Missing, control.BeforeID, System.Type.Missing, System.Type.Missing, false);
                if (ctrl != null)
                {
                    return ctrl.Index;
                }
            }
            else if (control.AfterID > 0)
            {
                ICommandBarControl ctrl = cmdBar.FindControl(System.Type.Missing, control.AfterID, System.Type.Missing, System.Type.Missing, false);
                if (ctrl != null)
                {
                    return ctrl.Index + 1;
                }
            }

            // Callers turn 0 into Missing, which appends at the end.
            return 0;
        }

        /// <summary>
        /// Recursively removes the add-in's controls under popup. For each child it finds the
        /// Office control, recurses into child popups, and for a leaf control deletes both the
        /// registry subkey named by its tag and the Office control. key must be the writable
        /// Controls key, because subkeys are deleted through it. popupObj may be null, and then
        /// children are searched across all bars.
        /// </summary>
        private void ClearPopup(Microsoft.Win32.RegistryKey key, OBDELIXCommandBarPopup popup, ICommandBarPopup popupObj)
        {
            ICommandBarControl cbcontrol = null;
            foreach (OBDELIXCommandBarControl c in popup.Controls)
            {
                cbcontrol = null;
                // Nested built-in popups are found by Id; everything else is found by tag, first
                // inside popupObj's bar and then anywhere.
                if (((c is OBDELIXCommandBarPopup) && (c as OBDELIXCommandBarPopup)._Id > 1))
                {
                    if (popupObj != null)
                        cbcontrol = FindControlObj(popupObj.CommandBar, c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                    if (cbcontrol == null)
                        cbcontrol = FindControlObj(c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                }
                else
                {
                    if (popupObj != null)
                        cbcontrol = FindControlObj(popupObj.CommandBar, c._ControlType, c._ControlTag) as ICommandBarControl;
                    if (cbcontrol == null)
                        cbcontrol = FindControlObj(c._ControlType, c._ControlTag) as ICommandBarControl;
                }
                if (c is OBDELIXCommandBarPopup)
                    ClearPopup(key, c as OBDELIXCommandBarPopup, cbcontrol as ICommandBarPopup);
                else
                {
                    key.DeleteSubKey(c._ControlTag, false);
                    if (cbcontrol != null)
                        cbcontrol.Delete(false);
                }
            }
            // After the children, the popup's own subkey is deleted. The Office popup is deleted
            // only when its Id is 1, so a built-in popup remains in place.
            key.DeleteSubKey(popup._ControlTag, false);
            if (popupObj != null && popupObj.Id == 1)
                popupObj.Delete(false);
        }

        /// <summary>
        /// Deletes only the Office leaf controls beneath popup, recursing into nested popups with
        /// the same Id-or-tag lookup as ClearPopup. It leaves the registry untouched and never
        /// deletes a popup object, not even a nested one. The caller deletes the top popup
        /// afterwards.
        /// </summary>
        private void DeletePopupInPublisher(OBDELIXCommandBarPopup popup, ICommandBarPopup popupObj)
        {
            ICommandBarControl cbcontrol = null;
            foreach (OBDELIXCommandBarControl c in popup.Controls)
            {
                cbcontrol = null;
                if (((c is OBDELIXCommandBarPopup) && (c as OBDELIXCommandBarPopup)._Id > 1))
                {
                    if (popupObj != null)
                        cbcontrol = FindControlObj(popupObj.CommandBar, c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                    if (cbcontrol == null)
                        cbcontrol = FindControlObj(c._ControlType, (c as OBDELIXCommandBarPopup)._Id) as ICommandBarControl;
                }
                else
                {
                    if (popupObj != null)
                        cbcontrol = FindControlObj(popupObj.CommandBar, c._ControlType, c._ControlTag) as ICommandBarControl;
                    if (cbcontrol == null)
                        cbcontrol = FindControlObj(c._ControlType, c._ControlTag) as ICommandBarControl;
                }
                if (c is OBDELIXCommandBarPopup)
                    DeletePopupInPublisher(c as OBDELIXCommandBarPopup, cbcontrol as ICommandBarPopup);
                else
                {
                    // A child whose Office control was not found is skipped.
                    if (cbcontrol != null)
                        cbcontrol.Delete(false);
                }
            }
        }

        /// <summary>
        /// Attaches a built-in control component to an existing Office control with its Id instead
        /// of creating one, then sets or clears that control's OnAction. Every failure inside is
        /// swallowed, and the component may then stay unbound.
        /// </summary>
        private void InternalAddBuiltInControl(OBDELIXBuiltInControl control)
        {
            // Index into a CommandBarControls collection, which counts from 1.
            int nValue = 1;
            ICommandBarControls cbControls = null;

            try
            {
                // The host's CommandBars object is fetched on first use and kept for later calls.
                if (this.CommandBarsObj == null)
                    this.CommandBarsObj = this.GetAppCommandBars();

                // ControlObj is reset first, so no earlier binding survives a failed lookup.
                control.ControlObj = null;
                // An Id of 1 is skipped, because such a control cannot be located by Id.
                if (this.CommandBarsObj != null && control.Id != 1)
                {
                    control.AddinModule = this;

                    if (control.CommandBar != null)
                    {
                        // With an owning command bar the search is limited to that bar but
                        // recursive, so controls inside its popups are found too; an unconnected
                        // owning bar leaves the component unbound.
                        if (control.CommandBar.IsConnected)
                        {
                            control.ControlObj = (control.CommandBar.CommandBarObj as ICommandBar).FindControl(System.Type.Missing, control.Id, System.Type.Missing, System.Type.Missing, true);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Without an owning bar, all command bars are searched, and several
                            // controls can share the same Id.
                            cbControls = this.icmdBars.FindControls(System.Type.Missing, control.Id, System.Type.Missing, System.Type.Missing);
                        }
                        catch { }
                        if (cbControls != null)
                        {
                            // With one or more matches, each is tried in turn until the control
                            // reports it is connected.
                            if (cbControls.Count >= 1)
                            {
                                for (; !control.IsConnected && nValue <= cbControls.Count; nValue++)
                                    control.ControlObj = cbControls[nValue];
                            }
                        }
                        else
                        {
                            // When FindControls yields no collection, a single FindControl across
                            // all bars is tried.
                            control.ControlObj = icmdBars.FindControl(System.Type.Missing, control.Id, System.Type.Missing, System.Type.Missing);
                        }
                    }

                    if (control.IsConnected)
                    {
                        ICommandBarControl cbControl = control.ControlObj as ICommandBarControl;

                        // With DisableStandardAction set, OnAction is set to the add-in's ProgID
                        // in the "!<ProgID>" form, which routes a click to the COM add-in.
                        // Otherwise a nonempty OnAction is reset to an empty string.
                        if (control.DisableStandardAction)
                            try
                            {
                                cbControl.OnAction = "!<" + this.GetProgID() + ">";
                            }
                            catch { }
                        else
                            try
                            {
                                if (cbControl.OnAction != null && cbControl.OnAction != String.Empty)
                                    cbControl.OnAction = "";
                            }
                            catch { }
                    }
                }

            }
            catch { }
            finally
            {
                // The collection is released in finally whether or not binding succeeded; the
                // control taken from it stays referenced by the component.
                if (cbControls != null)
                    Globals.ReleaseComObject(cbControls);
            }
        }
    }
}
