/*
 * Loads the add-in's extra modules, indexes the command bars, controls, shortcuts and other
 * components they contribute, and creates the matching Office host UI. Install drives the work. It
 * creates each enabled module from its ProgID, adopts its UI components into obdelixComponents and
 * rebuilds the lookup tables. It then calls FindDebris before any bar is added. FindDebris and
 * InternalAddCmdBar share a per-user registry area under GetRegKey(...): a CommandBars subkey maps
 * bar tags to bar names, and a Controls subkey maps control tags to their bar name. Host objects
 * are reached through interfaces or late-bound InvokeMember, and most failures are swallowed so
 * one bad item does not stop the rest.
 */
namespace ObroVik.MSO
{
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Runtime.InteropServices;
  using System.Reflection;
  using System.Security.Permissions;
  using System;
  using System.Windows.Forms;
  using System.ComponentModel.Design.Serialization;
  using Extensibility;

  public partial class OBDELIXAddinModule : System.ComponentModel.Component, 
    Extensibility.IDTExtensibility2, ObroVik.MSO.ICustomTaskPaneConsumer,
    ObroVik.MSO.IRibbonExtensibility, ObroVik.MSO.IFormRegionStartup,
    UCOMIConnectionPointContainer, UCOMIEnumConnectionPoints
  {
    #region Additional Modules
    /// <summary>
    /// Compares the registry record of previously created bars and controls with the components now
    /// declared, and removes stale records together with their host objects. A bar record is stale
    /// when no declared bar has its tag, or when that bar's name differs from the stored default
    /// value. A control record is stale when crlByTag has no entry for its tag. This relies on
    /// crlByTag being filled first, which Install does before calling this method; with an empty
    /// table every stored control would be removed.
    /// </summary>
    private void FindDebris()
    {
      bool found = false;
      OBDELIXCommandBar commandBar;
      ICommandBar cmdBarObj;
      ICommandBarControl controlObj;
      object normalTemplate = null;
      string normalTemplateName = string.Empty;
      // The normal template is looked up only for Word without the ribbon and with
      // insureCommandBarsSaved set. Otherwise normalTemplate stays null, which later skips the
      // OrganizerDelete step. Errors in these late-bound calls are ignored.
      if (this.applicationType == OBDELIXOfficeHostApp.ohaWord && !this.IsRibbonPresent && this.insureCommandBarsSaved)
      {
        try
        {
          normalTemplate = this.applicationObject.GetType().InvokeMember("NormalTemplate",
            BindingFlags.GetProperty,
            null, this.applicationObject, new object[] { });
          // FullName gives the template path that OrganizerDelete takes as its source argument
          // below.
          normalTemplateName = Convert.ToString(normalTemplate.GetType().InvokeMember("FullName",
            BindingFlags.GetProperty,
            null, normalTemplate, new object[] { }));
        }
        catch
        {
        }
      }

      // remove subkeys of command bars which don't exist anymore
      try
      {
        // The key is opened writable because stale bar subkeys are deleted through
        // cmdBarsReg.CurrentKey.
        using (OBDELIXRegistry cmdBarsReg = OBDELIXRegistry.CurrentUser.OpenKey(
          GetRegKey(this.applicationType, this.progID) + "\\CommandBars", true))
        {
          if (cmdBarsReg.CurrentKey != null)
          {
            string name = string.Empty;
            // Each subkey name is a command bar tag, and its default value is the bar name stored
            // when the bar was recorded.
            string[] subKeys = cmdBarsReg.CurrentKey.GetSubKeyNames();
            for (int i = 0; i < subKeys.Length; i++)
            {
              using (OBDELIXRegistry subReg = OBDELIXRegistry.OpenSubKey(cmdBarsReg, subKeys[i], false))
              {
                if (subReg.CurrentKey != null)
                {
                  // This subkey holds saved bar positions, such as those Install reads back for
                  // temporary explorer bars, not a bar record, so it is skipped.
                  if (Globals.CompareOBDELIXStrings(subKeys[i], "POSITIONS"))
                    continue;
                  name = (string)subReg.CurrentKey.GetValue("", string.Empty);
                  // The subkey handle is closed before the parent key deletes that subkey below.
                  subReg.CurrentKey.Close();
                  found = false;
                  // Example: a subkey "tagA" with default value "Tools" is kept only if
                  // CommandBarByTag("tagA") returns a bar whose CommandBarName matches "Tools". If
                  // the bar was renamed to "My Tools" or removed, the record is stale.
                  commandBar = CommandBarByTag(subKeys[i]);
                  if (commandBar != null && Globals.CompareOBDELIXStrings(commandBar.CommandBarName, name))
                    found = true;
                  if (!found)
                  {
                    // The record is removed first, and the host bar is then looked up by the
                    // stored name so that its controls and the bar itself can be removed.
                    cmdBarsReg.CurrentKey.DeleteSubKey(subKeys[i], false);
                    cmdBarObj = FindCommandBarObj(name) as ICommandBar;
                    if (cmdBarObj != null)
                    {
                      try
                      {
                        // Control records whose CommandBarName equals the stale bar's name are
                        // deleted from the registry. The host control with that tag is searched on
                        // the bar first and then anywhere.
                        using (OBDELIXRegistry controlsReg = OBDELIXRegistry.CurrentUser.OpenKey(
                          GetRegKey(this.applicationType, this.progID) + "\\Controls", true))
                        {
                          if (controlsReg.CurrentKey != null)
                          {
                            string cmdBarName;
                            string[] controlKeys = controlsReg.CurrentKey.GetSubKeyNames();
                            for (int j = 0; j < controlKeys.Length; j++)
                            {
                              using (OBDELIXRegistry controlReg = OBDELIXRegistry.OpenSubKey(controlsReg, controlKeys[j], true))
                              {
                                if (controlReg.CurrentKey != null)
                                {
                                  cmdBarName = (string)controlReg.CurrentKey.GetValue("CommandBarName", string.Empty);
                                  controlReg.CurrentKey.Close();
                                  if (cmdBarName == name)
                                  {
                                    controlsReg.CurrentKey.DeleteSubKey(controlKeys[j], false);
                                    controlObj = FindControlObj(cmdBarObj, Type.Missing, controlKeys[j]) as ICommandBarControl;
                                    if (controlObj == null)
                                      controlObj = FindControlObj(Type.Missing, controlKeys[j]) as ICommandBarControl;
                                    if (controlObj != null)
                                    {
                                      // Popups go through DeletePopup so their nested controls are
                                      // removed before the popup itself.
                                      if (controlObj.Type == MsoControlType.msoControlPopup)
                                        DeletePopup(controlObj as ICommandBarPopup);
                                      else
                                        controlObj.Delete(false);
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                      catch
                      {
                      }
                      // Built-in host bars are never deleted; only the controls recorded for them
                      // were removed above.
                      if (!cmdBarObj.BuiltIn)
                      {
                        try
                        {
                          for (int k = 1; k <= cmdBarObj.Controls.Count; k++)
                          {
                            if (cmdBarObj.Controls[k].Type == MsoControlType.msoControlPopup)
                              DeletePopup(cmdBarObj.Controls[k] as ICommandBarPopup);
                            else
                              cmdBarObj.Controls[k].Delete(false);
                          }
                        }
                        catch
                        {
                        }
                        cmdBarObj.Delete();
                        // In Word the bar also lives in the normal template, so it is removed
                        // there too, using the same organizer object type 2 that InternalAddCmdBar
                        // passes to OrganizerCopy.
                        if (normalTemplate != null)
                        {
                          try
                          {
                            this.applicationObject.GetType().InvokeMember("OrganizerDelete",
                              BindingFlags.InvokeMethod,
                              null, this.applicationObject, new object[] { normalTemplateName, name, 2 });
                          }
                          catch
                          {
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch
      {
      }

      // check controls
      try
      {
        // In a second pass, every control record whose tag is not a key in crlByTag is deleted
        // from the registry, and the matching host control is removed.
        using (OBDELIXRegistry controlsReg = OBDELIXRegistry.CurrentUser.OpenKey(
          GetRegKey(this.applicationType, this.progID) + "\\Controls", true))
        {
          if (controlsReg.CurrentKey != null)
          {
            string cmdBarName = string.Empty;
            string[] controlKeys = controlsReg.CurrentKey.GetSubKeyNames();
            for (int i = 0; i < controlKeys.Length; i++)
            {
              // Tags found in crlByTag belong to declared controls and are left untouched.
              if (this.crlByTag[controlKeys[i]] == null)
              {
                using (OBDELIXRegistry controlReg = OBDELIXRegistry.OpenSubKey(controlsReg, controlKeys[i], true))
                {
                  if (controlReg.CurrentKey != null)
                  {
                    cmdBarName = (string)controlReg.CurrentKey.GetValue("CommandBarName", string.Empty);
                    controlReg.CurrentKey.Close();
                    controlsReg.CurrentKey.DeleteSubKey(controlKeys[i], false);
                  }
                }
                // controlObj is reset so that a control found for an earlier tag cannot be deleted
                // again for this one.
                controlObj = null;
                // The stored bar name narrows the search. If that bar is gone or does not hold the
                // control, the search falls back to any bar.
                cmdBarObj = FindCommandBarObj(cmdBarName) as ICommandBar;
                if (cmdBarObj != null)
                  controlObj = FindControlObj(cmdBarObj, Type.Missing, controlKeys[i]) as ICommandBarControl;
                if (controlObj == null)
                  controlObj = FindControlObj(Type.Missing, controlKeys[i]) as ICommandBarControl;
                if (controlObj != null)
                {
                  if (controlObj.Type == MsoControlType.msoControlPopup)
                    DeletePopup(controlObj as ICommandBarPopup);
                  else
                    controlObj.Delete(false);
                }
              }
            }
          }
        }
      }
      catch
      {
      }
    }
    #endregion

    #region Registry Methods
    /// <summary>
    /// Runs in three phases. It loads modules that are enabled, have a ProgID and have no module
    /// object yet, so modules already loaded are not created again. It then rebuilds the lookup
    /// tables from obdelixComponents. Finally it creates host UI: event components, Outlook
    /// shortcut managers, control adapters, command bars and built-in controls.
    /// </summary>
    private void Install()
    {
      System.Type gotType = null;
      OBDELIXAddinAdditionalModuleItem arrItem = null;
      OBDELIXAddinAdditionalModule additionalModule = null;

      for (int i = 0; i < this.Modules.Count; i++)
      {
        // The container is created on the first loop pass. With no modules it is not created here,
        // and the later null check then skips all indexing and UI creation.
        if (this.obdelixComponents == null)
          this.obdelixComponents = new System.ComponentModel.Container();
        arrItem = this.Modules[i];
        if (arrItem.Enabled && arrItem.ModuleProgID != String.Empty && arrItem.Module == null)
        {
          try
          {
            // COM Interop
            gotType = System.Type.GetTypeFromProgID(arrItem.ModuleProgID, false);

            // .NET Interop
            if (gotType == null)
              gotType = TryToFindInAssembly(arrItem.ModuleProgID);

            // An ID that neither lookup resolves leaves the module unloaded and reports no error.
            if (gotType != null)
            {
              // A type that does not derive from OBDELIXAddinAdditionalModule yields null from the
              // cast and is ignored.
              additionalModule = Activator.CreateInstance(gotType) as OBDELIXAddinAdditionalModule;
              if (additionalModule != null)
              {
                // The module is stored on its item and linked back to this main module before its
                // designer components are built by InitializeComponents.
                this.Modules[i].SetModule(additionalModule);
                additionalModule.SetMainModule(this);

                additionalModule.InitializeComponents();

                // Only command bars, controls, built-in controls, keyboard shortcuts and Outlook
                // bar shortcut managers are adopted into obdelixComponents. The module's other
                // components stay in its own container.
                foreach (System.ComponentModel.Component c in additionalModule.GetContainer().Components)
                {
                  //create command bars and controls
                  if (c is OBDELIXCommandBar || c is OBDELIXCommandBarControl
                    || c is OBDELIXBuiltInControl || c is OBDELIXKeyboardShortcut || c is OBDELIXOlBarShortcutManager)
                  {
                    this.obdelixComponents.Add(c);
                  }
                }
              }
            }
          }
          catch (Exception exc)
          {
            // A failure in one module is reported through DoError, and the loop continues with the
            // next module.
            DoError(this, exc);
          }
        }
      }

      // The tables are cleared and rebuilt on every call, so they match the current contents of
      // obdelixComponents.
      this.cmdByIndex.Clear();
      this.shortcutByIndex.Clear();
      this.crlByTag.Clear();
      this.builtInByTag.Clear();

      if (this.obdelixComponents != null)
      {
        System.ComponentModel.IComponent c;
        // Named bars get consecutive indexes starting at 0, in container order, and unnamed bars
        // get none. Example: bars "A", "" and "B" give cmdByIndex {0: A, 1: B}.
        int cmdBarIndex = -1;
        string controlTag;
        OBDELIXCommandBar cb;
        for (int i = 0; i < this.obdelixComponents.Components.Count; i++)
        {
          c = this.obdelixComponents.Components[i];
          if (c is OBDELIXCommandBarControl)
          {
            controlTag = (c as OBDELIXCommandBarControl).ControlTag;
            // A later control with the same ControlTag replaces the earlier entry in crlByTag.
            this.crlByTag[controlTag] = c;
          }
          else if (c is OBDELIXCommandBar)
          {
            cb = c as OBDELIXCommandBar;
            if (cb.CommandBarName != String.Empty)
            {
              cmdBarIndex = cmdBarIndex + 1;
              this.cmdByIndex[cmdBarIndex] = c;
            }
          }
          else if (c is OBDELIXBuiltInControl)
          {
            controlTag = (c as OBDELIXBuiltInControl).ControlTag;
            this.builtInByTag[controlTag] = c;
          }
          else if (c is OBDELIXKeyboardShortcut)
          {
            (c as OBDELIXKeyboardShortcut).AddinModule = this;
            // Using the current key count as the new key numbers shortcuts 0, 1, 2 and so on after
            // the Clear above.
            this.shortcutByIndex[this.shortcutByIndex.Keys.Count] = c;
          }
          else if (Globals.IndexOfOBDELIXString(c.ToString(), "OBDELIXControlAdapter") >= 0)
          {
            // Adapter components are recognised by their ToString text. The second dot-separated
            // segment names a public static field on HostType's type, and that field's position
            // among the type's public static fields becomes the adapter's slot. Example: for text
            // "A.B.C", if B is the third such field, the type goes into slot 2.
            string[] s = c.ToString().Split(new char[] { '.' });
            int typeIndex = System.Array.IndexOf(this.HostType.GetType().GetFields(
              System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetField)
              , this.HostType.GetType().GetField(s[1], System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetField));
            this.obdelixControlAdapterClasses[typeIndex] = c.GetType();
          }
          else if (Globals.IndexOfOBDELIXString(c.ToString(), "ADXMAPIManager") >= 0)
          {
            // MAPI manager components are initialised through their non-public Initialize method
            // only when the host is Outlook; in other hosts they are left alone.
            if (this.applicationType == OBDELIXOfficeHostApp.ohaOutlook)
            {
              c.GetType().InvokeMember("Initialize",
                    BindingFlags.Instance |
                    BindingFlags.NonPublic |
                    BindingFlags.InvokeMethod,
                    null, c,
                    new object[] { this });
            }
          }
        }

        // FindDebris runs after crlByTag is rebuilt and before any bar is added, so
        // InternalAddCmdBar reads only records that match declared components.
        this.FindDebris();

        // Outside Outlook, or without an explorer or folder, folderName stays empty and folderType
        // stays 0. Both feed the visibility checks for explorer bars and their controls.
        string folderName = "";
        int folderType = 0;

        object explorer = null;
        object mapiFolder = null;
        try
        {
          if (this.applicationType == OBDELIXOfficeHostApp.ohaOutlook)
          {
            try
            {
              // ActiveExplorer returns null when no Outlook explorer window is open. Explorer bars
              // are then disabled, and Outlook command bars are skipped below.
              explorer = applicationObject.GetType().InvokeMember("ActiveExplorer",
                    BindingFlags.GetProperty,
                    null, applicationObject, new object[] { });
              if (explorer != null)
              {
                mapiFolder = explorer.GetType().InvokeMember("CurrentFolder",
                  BindingFlags.GetProperty,
                  null, explorer, new object[] { });

                if (mapiFolder != null)
                {
                  // DefaultItemType gives the kind of item the current folder holds. Together with
                  // the folder's full name, it is matched against each explorer bar's folder and
                  // item-type filters.
                  folderType = Convert.ToInt32(mapiFolder.GetType().InvokeMember("DefaultItemType",
                    BindingFlags.GetProperty,
                    null, mapiFolder, new object[] { }));

                  folderName = GetFullFolderName(mapiFolder, false);
                }
              }
            }
            catch
            {
            }
          }

          // Type tests run in order, so the explorer bar branch must come before the general
          // OBDELIXCommandBar branch. Explorer bars are passed to InternalAddCmdBar and are
          // therefore command bars too. Inspector bars get no setup in this pass and do not reach
          // the general branch.
          for (int i = 0; i < this.obdelixComponents.Components.Count; i++)
          {
            c = this.obdelixComponents.Components[i];
            if (c is OBDELIXBaseAppEvents)
            {
              (c as OBDELIXBaseAppEvents).AddinModule = this;
              // Event components are keyed by ClassName, so a duplicate name replaces the earlier
              // entry.
              this.evtByName[(c as OBDELIXBaseAppEvents).ClassName] = c;
            }
            else if (c is OBDELIXOlBarShortcutManager)
            {
              if (this.applicationType == OBDELIXOfficeHostApp.ohaOutlook)
              {
                OBDELIXOlBarShortcutManager shortcutManager = c as OBDELIXOlBarShortcutManager;
                shortcutManager.AddinModule = this;
                // The manager is installed only when Connect succeeds with the current explorer,
                // which may be null.
                if (shortcutManager.Connect(explorer))
                  shortcutManager.Install();
              }
            }
            else if (c is OBDELIXCommandBarAdvancedControl)
            {
              OBDELIXCommandBarAdvancedControl abstractControl = c as OBDELIXCommandBarAdvancedControl;
              abstractControl.AddinModule = this;
              // An adapter is built only when ControlAdapterClass is set and the control has none
              // yet, so an existing adapter is kept.
              if (this.ControlAdapterClass != null && abstractControl.ControlAdapter == null)
              {
                try
                {
                  // The adapter needs a constructor taking the control type and an int. If none
                  // exists, ci is null and the catch leaves the control without an adapter.
                  System.Reflection.ConstructorInfo ci = ControlAdapterClass.GetConstructor(new System.Type[] { abstractControl.GetType(), typeof(int) });
                  abstractControl.SetControlAdapter(ci.Invoke(new object[] { abstractControl, 0 }));
                }
                catch
                {
                }
              }
            }
            else if (c is OBDELIXOlInspectorCommandBar)
            {
            }
            else if (c is OBDELIXOlExplorerCommandBar)
            {
              // Explorer bars are created only in Outlook with an open explorer; otherwise the
              // else branch just sets Enabled to false.
              if (this.applicationType == OBDELIXOfficeHostApp.ohaOutlook && explorer != null)
              {
                OBDELIXOlExplorerCommandBar exCbc = c as OBDELIXOlExplorerCommandBar;
                // With the ribbon present, only bars marked UseForRibbon are created.
                if (!this.isRibbonPresent || exCbc.UseForRibbon)
                {
                  if (exCbc.CommandBarName != String.Empty)
                  {
                    if (exCbc.BuiltIn == false)
                    {
                      // Office deletes temporary bars when the host closes, so their last
                      // Position, Left, Top and RowIndex are read from the Positions subkey and
                      // applied. Missing values default to floating and -1, and each property is
                      // assigned only when it differs.
                      if (exCbc.Temporary)
                      {
                        // restore properties
                        using (OBDELIXRegistry pr = OBDELIXRegistry.CurrentUser.OpenKey(
                          GetRegKey(this.applicationType, this.progID) + "\\CommandBars\\Positions\\" + exCbc.CommandBarName, false))
                        {
                          if (pr.CurrentKey != null)
                          {
                            int val = (int)pr.CurrentKey.GetValue("Position", (int)OBDELIXMsoBarPosition.obdelixMsoBarFloating);
                            if ((int)exCbc.Position != val)
                              exCbc.Position = (OBDELIXMsoBarPosition)val;

                            val = (int)pr.CurrentKey.GetValue("Left", -1);
                            if (exCbc.Left != val)
                              exCbc.Left = val;

                            val = (int)pr.CurrentKey.GetValue("Top", -1);
                            if (exCbc.Top != val)
                              exCbc.Top = val;

                            val = (int)pr.CurrentKey.GetValue("RowIndex", -1);
                            if (exCbc.RowIndex != val)
                              exCbc.RowIndex = val;
                          }
                        }
                      }
                      // The bar's folder filters and the current folder's name and type decide
                      // Enabled, and Visible simply follows it. Built-in explorer bars skip this
                      // step.
                      exCbc.Enabled = CheckExplorerCommandBarVisible(exCbc.FolderName, folderName,
                        exCbc.FolderNames, exCbc.ItemTypes, folderType);
                      exCbc.Visible = exCbc.Enabled;
                    }
                    // Controls are scanned against the current folder type before the bar is
                    // added, and the registry check is requested.
                    ScanOlExplorerControls(folderType, exCbc, exCbc.Controls);

                    this.InternalAddCmdBar(exCbc, true);
                  }
                }
              }
              else
              {
                (c as OBDELIXOlExplorerCommandBar).Enabled = false;
              }
            }
            else if (c is OBDELIXCommandBar)
            {
              cb = c as OBDELIXCommandBar;
              if (!this.isRibbonPresent || cb.UseForRibbon)
              {
                if (cb.CommandBarName != String.Empty)
                {
                  // In Outlook, context menus are skipped, and so is every bar when there is no
                  // explorer; the continue statements move to the next component.
                  switch (this.applicationType)
                  {
                    case OBDELIXOfficeHostApp.ohaOutlook:
                      if (cb is OBDELIXContextMenu)
                        continue;
                      if (explorer == null)
                        continue;
                      break;
                    case OBDELIXOfficeHostApp.ohaWord:
                    case OBDELIXOfficeHostApp.ohaWord | OBDELIXOfficeHostApp.ohaExcel:
                      break;
                  }

                  // SupportedApps is a flag set, and the bar is added only if it has every bit of
                  // the current host. Example: Word|Excel with host Excel gives Excel, so the bar
                  // is added; with host Outlook the result is 0, so it is skipped. In Access the
                  // registry check is turned off.
                  if ((cb.SupportedApps & this.applicationType) == this.applicationType)
                    this.InternalAddCmdBar(cb, this.applicationType != OBDELIXOfficeHostApp.ohaAccess);
                }
              }
            }
          }

          // Built-in controls are attached after all bars exist, for every host except InfoPath.
          if (this.HostType != OBDELIXOfficeHostApp.ohaInfoPath)
          {
            foreach (OBDELIXBuiltInControl bic in this.builtInByTag.GetValueList())
            {
              this.InternalAddBuiltInControl(bic);
            }
          }
        }
        finally
        {
          // The explorer and folder references are released even if adding bars throws; the
          // exception still propagates.
          if (mapiFolder != null)
            Globals.ReleaseComObject(mapiFolder);
          if (explorer != null)
            Globals.ReleaseComObject(explorer);
        }
      }
    }
    /// <summary>
    /// Empties a popup depth-first, using Office's 1-based Controls indexes, and then deletes the
    /// popup. An error while clearing children stops that loop, but the popup itself is still
    /// deleted, and an error from that final Delete reaches the caller.
    /// </summary>
    private void DeletePopup(ICommandBarPopup popup)
    {
      try
      {
        for (int i = 1; i <= popup.Controls.Count; i++)
        {
          if (popup.Controls[i].Type == MsoControlType.msoControlPopup)
            DeletePopup(popup.Controls[i] as ICommandBarPopup);
          else
            popup.Controls[i].Delete(false);
        }
      }
      catch
      {
      }
      popup.Delete(false);
    }
    /// <summary>
    /// Walks Word's 1-based Templates collection and returns the first template whose FullName
    /// matches according to CompareOBDELIXStrings, or null. Non-matching items are released as the
    /// loop goes on. The match is returned unreleased, so the caller must release it, as
    /// InternalAddCmdBar does. Any error releases the held references and returns null.
    /// </summary>
    private object FindWordTemplate(string fullName)
    {
      object result = null;
      object templatesObj = null;
      object templateObj = null;
      try
      {
        string currFullName = string.Empty;
        templatesObj = this.applicationObject.GetType().InvokeMember("Templates",
          BindingFlags.GetProperty,
          null, this.applicationObject, new object[] { });
        int count = Convert.ToInt32(templatesObj.GetType().InvokeMember("Count",
          BindingFlags.GetProperty,
          null, templatesObj, new object[] { }));
        for (int i = 1; i <= count; i++)
        {
          templateObj = templatesObj.GetType().InvokeMember("Item",
            BindingFlags.InvokeMethod,
            null, templatesObj, new object[] { i });
          currFullName = Convert.ToString(templateObj.GetType().InvokeMember("FullName",
            BindingFlags.GetProperty,
            null, templateObj, new object[] { }));
          if (Globals.CompareOBDELIXStrings(currFullName, fullName))
          {
            result = templateObj;
            break;
          }
          else
            Globals.ReleaseComObject(templateObj);
        }
        Globals.ReleaseComObject(templatesObj);
      }
      catch
      {
        if (templateObj != null)
          Globals.ReleaseComObject(templateObj);
        if (templatesObj != null)
          Globals.ReleaseComObject(templatesObj);
      }
      return result;
    }
    /// <summary>
    /// Binds a declared bar to a host bar, creating one when needed, reconciles the bar's registry
    /// record, and then adds its controls. An empty name or a MapPoint host throws straight to the
    /// caller. Other errors in bar setup go to DoError, and controls are still added whenever a
    /// host object was obtained.
    /// </summary>
    private void InternalAddCmdBar(OBDELIXCommandBar commandBar, bool checkRegistry)
    {
      if (commandBar.CommandBarName == String.Empty)
        throw new System.Exception("Can't add a command bar. You need to specify the CommandBarName property.");

      if (this.applicationType == OBDELIXOfficeHostApp.ohaMapPoint)
        throw new System.Exception("Can't add a control to MS MapPoint.");

      bool startState = false;
      int cmdBarIndex;
      try
      {
        bool exist = false;

        commandBar.AddinModule = this;

        string currCommandBarName = commandBar.CommandBarName;
        commandBar.CommandBarObj = FindCommandBarObj(commandBar.CommandBarName);

        if (commandBar.CommandBarObj == null && !commandBar.BuiltIn)
        {
          // With checkRegistry, the record under CommandBars\<tag> decides what happens. A
          // different stored name means the bar was renamed: if a host bar with the old name
          // exists, it is adopted and exist is set. With the same name but no host bar, the method
          // returns without recreating it, except in Access, and in Publisher unless
          // InPublisherPresent is 0.
          if (checkRegistry)
          {
            try
            {
              using (OBDELIXRegistry cmdReg = OBDELIXRegistry.CurrentUser.OpenKey(
                GetRegKey(this.applicationType, this.progID) + "\\CommandBars\\" + commandBar.CommandBarTag, false))
              {
                if (cmdReg.CurrentKey != null)
                {
                  currCommandBarName = (string)cmdReg.CurrentKey.GetValue("", commandBar.CommandBarName);
                  if (currCommandBarName != commandBar.CommandBarName)
                  {
                    string save = commandBar.CommandBarName;
                    commandBar.CommandBarObj = FindCommandBarObj(currCommandBarName);
                    if (commandBar.CommandBarObj != null)
                    {
                      // The declared name is written back after the lookup under the old name and
                      // is also used as the local name.
                      commandBar.CommandBarName = save;
                      commandBar.CommandBarNameLocal = commandBar.CommandBarName;
                      exist = true;
                    }
                  }
                  else if (this.applicationType == OBDELIXOfficeHostApp.ohaPublisher)
                  {
                    if ((int)cmdReg.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
                    {
                      return;
                    }
                  }
                  else if (this.applicationType != OBDELIXOfficeHostApp.ohaAccess)
                    return;
                }
              }
            }
            catch
            {
            }
          }
          if (!exist)
          {
            try
            {
              // Creation passes the bar's Position and Temporary flag with no menu-bar argument.
              // If creation fails, the method returns without adding controls.
              commandBar.CommandBarObj = this.icmdBars.Add(commandBar.CommandBarName,
                commandBar.Position, Type.Missing, commandBar.Temporary);
            }
            catch
            {
              return;
            }
            commandBar.CommandBarNameLocal = commandBar.CommandBarName;
            // In Word without the ribbon, with insureCommandBarsSaved set, a new bar whose Context
            // is not the normal template is copied there with OrganizerCopy and deleted from its
            // original context. That source template is then marked Saved.
            if (this.applicationType == OBDELIXOfficeHostApp.ohaWord && !this.IsRibbonPresent)
            {
              if (this.insureCommandBarsSaved)
              {
                object normalTemplate = this.applicationObject.GetType().InvokeMember("NormalTemplate",
                  BindingFlags.GetProperty,
                  null, this.applicationObject, new object[] { });
                if (normalTemplate != null)
                {
                  string name = Convert.ToString(normalTemplate.GetType().InvokeMember("FullName",
                    BindingFlags.GetProperty,
                    null, normalTemplate, new object[] { }));
                  if (commandBar.Context != name)
                  {
                    string s = commandBar.Context;

                    // rewrite properties of the command bar
                    try
                    {
                      this.applicationObject.GetType().InvokeMember("OrganizerCopy",
                        BindingFlags.InvokeMethod,
                        null, this.applicationObject, new object[] { s, name, commandBar.CommandBarName, 2 });

                      this.applicationObject.GetType().InvokeMember("OrganizerDelete",
                        BindingFlags.InvokeMethod,
                        null, this.applicationObject, new object[] { s, commandBar.CommandBarName, 2 });

                      object templateObj = FindWordTemplate(s);
                      if (templateObj != null)
                      {
                        templateObj.GetType().InvokeMember("Saved", BindingFlags.SetProperty,
                          null, templateObj, new object[] { true });
                        Globals.ReleaseComObject(templateObj);
                      }
                    }
                    catch
                    {
                    }
                  }
                }
              }
            }
            else if (this.applicationType == OBDELIXOfficeHostApp.ohaAccess)
            {
              // A bar newly created in Access sets startState, which is passed on to SetProperties
              // and to every InternalAddControl call.
              startState = true;
            }
          }
        }

        if (commandBar.CommandBarObj != null)
        {
          if (!commandBar.BuiltIn)
          {
            // Non-built-in bars apply their stored settings from this add-in's registry key.
            commandBar.SetProperties(GetRegKey(this.applicationType, this.progID), startState);
          }
          else
          {
            try
            {
              // For built-in bars the record is created when missing, and its default value is set
              // to the declared name at the end. If the stored name differs, controls with _Id 1
              // that are found on the old bar are moved onto this bar.
              using (OBDELIXRegistry cmdReg = OBDELIXRegistry.CurrentUser.CreateKey(
                GetRegKey(this.applicationType, this.progID) + "\\CommandBars\\" + commandBar.CommandBarTag))
              {
                if (cmdReg.CurrentKey != null)
                {
                  currCommandBarName = (string)cmdReg.CurrentKey.GetValue("", commandBar.CommandBarName);
                  if (currCommandBarName != commandBar.CommandBarName)
                  {
                    ICommandBar cmb = commandBar.CommandBarObj as ICommandBar;
                    ICommandBar cmbo = FindCommandBarObj(currCommandBarName) as ICommandBar;
                    if (cmbo != null)
                    {
                      int cntrTotal = 0, cntrTag = 0;
                      try
                      {
                        for (int i = 1; i <= cmb.Controls.Count; i++)
                        {
                          if (cmb.Controls[i].Visible)
                            cntrTotal++;
                        }
                      }
                      catch
                      {
                      }
                      ICommandBarControl bControl = null;
                      for (int i = 0; i < commandBar.Controls.Count; i++)
                      {
                        bControl = FindControlObj(cmbo, commandBar.Controls[i]._ControlType, commandBar.Controls[i]._ControlTag) as ICommandBarControl;
                        if (bControl != null && commandBar.Controls[i]._Id == 1)
                        {
                          cntrTag = GetControlPosition(cmbo, commandBar.Controls[i]);
                          // Each control goes to its position from GetControlPosition, capped at
                          // one past the visible controls counted so far, or to the end when that
                          // position is 0. Example: 3 visible controls and position 7 give Before
                          // = 4.
                          bControl.Move(cmb, ((cntrTag == 0) ? Type.Missing : (object)((cntrTag > cntrTotal + 1) ? (cntrTotal + 1) : cntrTag)));
                          if (commandBar.Controls[i].Visible)
                            cntrTotal++;
                        }
                      }
                    }
                    exist = true;
                  }
                  cmdReg.CurrentKey.SetValue("", commandBar.CommandBarName);
                }
              }
            }
            catch
            {
            }
          }
          // After a rename, every control record naming the old bar is updated to the new name, so
          // FindDebris does not treat those records as stale. Example: "Tools" becomes "My Tools".
          if (exist)
          {
            try
            {
              using (OBDELIXRegistry cmdReg = OBDELIXRegistry.CurrentUser.OpenKey(
                GetRegKey(this.applicationType, this.progID) + "\\Controls", true))
              {
                if (cmdReg.CurrentKey != null)
                {
                  string[] subKeys = cmdReg.CurrentKey.GetSubKeyNames();
                  for (int i = 0; i < subKeys.Length; i++)
                  {
                    using (OBDELIXRegistry cntrReg = OBDELIXRegistry.OpenSubKey(cmdReg, subKeys[i], true))
                    {
                      if (cntrReg.CurrentKey != null)
                      {
                        string cmdBar = (string)cntrReg.CurrentKey.GetValue("CommandBarName", string.Empty);
                        if (cmdBar == currCommandBarName)
                          cntrReg.CurrentKey.SetValue("CommandBarName", commandBar.CommandBarName);
                      }
                    }
                  }
                }
              }
            }
            catch
            {
            }
          }
        }
      }
      catch (System.Exception e)
      {
        // Errors in bar setup are reported here, and adding controls still proceeds below.
        DoError(this, e);
      }
      // add controls
      if (commandBar.CommandBarObj != null)
      {
        // Context menus get DoBeforeAddControls first. Then each declared control is added in
        // order with the same checkRegistry and startState values.
        if (commandBar is OBDELIXContextMenu)
          commandBar.DoBeforeAddControls();
        for (cmdBarIndex = 0; cmdBarIndex < commandBar.Controls.Count; cmdBarIndex++)
        {
          InternalAddControl(commandBar.Controls[cmdBarIndex], commandBar, null, checkRegistry, startState);
        }
      }
    }
    #endregion
  }
}
