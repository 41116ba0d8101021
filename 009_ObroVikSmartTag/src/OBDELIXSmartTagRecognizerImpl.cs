/*
 * Implements the COM smart tag recognizer interfaces on top of a shared module object. The
 * constructor creates or reuses the module held in OBDELIXSmartTagGlobal, takes a reference on it
 * and numbers the module's OBDELIXSmartTag components from 1. Recognize and Recognize2 scan text
 * tag by tag: list tags by a case-insensitive word search, and custom tags by raising the tag's
 * recognize handler with a commit callback. Getters answer the host's name, description and
 * per-tag queries from the module and the numbered tags. Dispose runs the module's finalize
 * handler and drops the reference, and the last holder disposes the module.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections;
using System.ComponentModel;

namespace ObroVik.SmartTag
{
	/// <summary>
	///   smart tag recognizer
	/// </summary>
	[Guid("608F0D86-E228-4a5e-BBE2-481E243FA7C0")]
	[ClassInterface(ClassInterfaceType.None)]
	public class OBDELIXSmartTagRecognizerImpl : 
		ISmartTagRecognizer,
		ISmartTagRecognizer2,
		IDisposable
	{
    #region Fields (7) 

    /// <summary>
    /// Tag name of the custom tag whose handler is running. It is set just before each DoRecognize
    /// call, and CommitProc and CommitProc2 read it, so it is state shared across calls on this
    /// instance.
    /// </summary>
    private string currentOBDELIXTag;
    private bool disposed = false;
    /// <summary>
    /// Keyed by 1-based tag ID. It is created only when a module is available.
    /// </summary>
    private SortedList smartTags = null;
    /// <summary>
    /// Number of tags numbered by the constructor. This is also the highest key in smartTags, and
    /// it is reported to the host as SmartTagCount.
    /// </summary>
    private int tagCount = 0;
    private OBDELIXSmartTagModule module = null;
    /// <summary>
    /// Site object of the running custom recognize call. It is stored as object and cast back by
    /// CommitProc or CommitProc2 to the interface of the call that stored it.
    /// </summary>
    private object currentRecognizerSite = null;

    #endregion Fields 

    #region Registry (1)

		/// <summary>
		/// Runs during COM registration of the type. It reads the type's Guid attribute, opens the
		/// CLSID key under the current user's classes or, failing that, machine-wide, and rewrites
		/// its InprocServer32 entry depending on whether a loader DLL sits beside the assembly.
		/// </summary>
		[ComRegisterFunction()]
		public static void Register( Type t ) 
		{
			string guid	= string.Empty; 
			
			object[] CustomAttributes = t.GetCustomAttributes(false);

			foreach (Attribute classAttr in CustomAttributes)
			{
				// The attribute is matched by comparing its full type name without regard to case,
				// not by a type test.
				if(Globals.CompareOBDELIXStrings(classAttr.GetType().FullName, "System.Runtime.InteropServices.GuidAttribute"))
				{
					guid = (classAttr as GuidAttribute).Value;
					break;
				}
			}

      // Without a Guid attribute, nothing is written.
      if (guid != string.Empty)
            {
                OBDELIXRegistry CLSID = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\{" + guid + @"}", true);
                // A null CurrentKey means the per-user CLSID key could not be opened, so the
                // machine-wide CLSID key under the classes root is tried instead.
                if (CLSID.CurrentKey == null)
                {
                    CLSID = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid + @"}", true);
                }
                if (CLSID.CurrentKey != null)
                {
                    try
                    {
                        using (OBDELIXRegistry InProcServer32 = OBDELIXRegistry.OpenSubKey(CLSID, "InprocServer32", true))
                        {
                            if (InProcServer32.CurrentKey != null)
                            {
                                bool exists = false;
                                string assemblyPath = string.Empty;
                                assemblyPath = (string)InProcServer32.CurrentKey.GetValue("CodeBase", string.Empty);
                                if (assemblyPath == string.Empty) assemblyPath = t.Assembly.CodeBase;
                                assemblyPath = assemblyPath.Replace("file:///", string.Empty);
                                assemblyPath = Path.GetDirectoryName(assemblyPath);
                                string obdelixLoaderPath = Path.Combine(assemblyPath, "adxloader.dll");
                                exists = File.Exists(obdelixLoaderPath);
                                if (!exists)
                                {
                                    // The fallback loader name has the assembly's simple name
                                    // inserted before ".dll".
                                    obdelixLoaderPath = Path.Combine(assemblyPath, "adxloader." + t.Assembly.GetName().Name + ".dll");
                                    exists = File.Exists(obdelixLoaderPath);
                                }
                                if (exists)
                                {
                                    // A found loader becomes the server DLL, and the Assembly
                                    // value is written as the simple name followed by the public
                                    // key token in hex.
                                    InProcServer32.CurrentKey.SetValue("", obdelixLoaderPath);
                                    string publicKeyToken = string.Empty;
                                    byte[] publicKeyTokenBytes = t.Assembly.GetName().GetPublicKeyToken();
                                    if (publicKeyTokenBytes != null)
                                    {
                                        // Each token byte becomes two uppercase hex digits: for
                                        // example, bytes 0x0A and 0xFF give "0AFF". A null or
                                        // empty token leaves the string empty, and then the bare
                                        // name is written.
                                        for (int i = 0; i < publicKeyTokenBytes.GetLength(0); i++)
                                        {
                                            publicKeyToken += string.Format("{0:X2}", publicKeyTokenBytes[i]);
                                        }
                                    }
                                    if (publicKeyToken != string.Empty)
                                    {
                                        InProcServer32.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name + @", PublicKeyToken=" + publicKeyToken);
                                    }
                                    else
                                    {
                                        InProcServer32.CurrentKey.SetValue("Assembly", t.Assembly.GetName().Name);
                                    }
                                    // Removes the subkey named by the four-part assembly version,
                                    // such as 1.0.0.0. Passing false means no error is raised when
                                    // that subkey is absent.
                                    InProcServer32.CurrentKey.DeleteSubKey(t.Assembly.GetName().Version.ToString(4), false);
                                    CLSID.CurrentKey.SetValue("", @"{42DF579F-66E2-476E-B25E-D321E582F4C2}");
                                }
                                else
                                {
                                    // Without a loader, a bare mscoree.dll server value is
                                    // replaced by its full path in the system folder, and any
                                    // other value is left as it is.
                                    string outOfProc = (string)InProcServer32.CurrentKey.GetValue("", string.Empty);
                                    if (Globals.CompareOBDELIXStrings(outOfProc, "mscoree.dll"))
                                    {
                                        InProcServer32.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Closes only the CLSID key; the InprocServer32 wrapper is released by its
                        // using block.
                        CLSID.CurrentKey.Close();
                    }
                }
            }
    }

    #endregion Registry 

    #region .ctors (1) 

		/// <summary>
		/// The module is created only by the first instance and shared by all later ones through
		/// OBDELIXSmartTagGlobal. If creation fails, the error is shown and module stays null.
		/// </summary>
		public OBDELIXSmartTagRecognizerImpl(Type moduleType) 
		{
      if (OBDELIXSmartTagGlobal.SmartTagModule == null)
      {
        try
        {
          OBDELIXSmartTagGlobal.SmartTagModule = Activator.CreateInstance(moduleType) as OBDELIXSmartTagModule;
        }
        catch (Exception ex)
        {
          // An exception is shown in a message box and leaves the shared module null. A created
          // object that is not an OBDELIXSmartTagModule also becomes null through the as-cast, but
          // without a message.
          MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
      }

      this.module = OBDELIXSmartTagGlobal.SmartTagModule;
      if (this.module != null)
			{
				this.smartTags = new SortedList();
				// Each instance that has a module takes one reference, paired with ReleaseModule
				// in Dispose. An instance without a module takes no reference and releases none.
				System.Threading.Interlocked.Increment(ref OBDELIXSmartTagGlobal.ModuleRefCount);
				if (this.module.GetContainer() != null)
				{
					// Only OBDELIXSmartTag components get IDs, numbered in container order
					// starting at 1.
					ComponentCollection _containerComponents = this.module.GetContainer().Components;
					// Only OBDELIXSmartTag components get IDs. For example, a container holding [tag,
					// other, tag] yields keys 1 and 2.
					for (int i = 0; i < _containerComponents.Count; i++)
					{
						if (_containerComponents[i] is OBDELIXSmartTag)
						{
							tagCount ++;
							this.smartTags[tagCount] = _containerComponents[i];
						}
					}
				}
				// Here the initialize handler receives an empty application name. On other Office
				// versions, initialization comes only through
				// ISmartTagRecognizer2.SmartTagInitialize, which supplies the name.
				if (GetOfficeVersion() == 10)
				{	// Office XP
					try	
					{	// our event SmartTagInitialize 
						this.module.DoRecognizerInitialize(this, "");
					}
					catch(Exception err) 
					{
						this.module.DoError(this, OBDELIXExternalException.Wrap(err));
					}
				}
			}
		}
		/// <summary>
		/// If Dispose was never called explicitly, the finalizer still releases the module
		/// reference.
		/// </summary>
		~OBDELIXSmartTagRecognizerImpl()
		{
			Dispose();
		}

    #endregion .ctors 

    #region Properties (3) 

		/// <summary>
		/// Maps a 1-based tag ID to its tag. IDs outside 1..Count, including 0 and negative values,
		/// give null, which the getters below turn into a null name, a null URL or a default
		/// answer.
		/// </summary>
		private OBDELIXSmartTag this[int key] 
		{
			get 
			{
				if(key > 0 && key <= smartTags.Count)
					return smartTags[key] as OBDELIXSmartTag;
				else
					return null;
			}
		}
		private int SmartTagsCount 
		{
			get 
			{
				return smartTags.Count;
			}
		}
		public OBDELIXSmartTagModule SmartTagModule
		{
			get
			{
				return this.module;
			}
		}

    #endregion Properties 

    #region Methods (11) 

    // Public Methods (3) 

		public void Dispose()
		{
			// The flag makes repeated calls, and a later finalizer run, do nothing, so the module
			// reference is released exactly once. An error from the finalize handler goes to
			// DoError and does not stop the release.
			if (!this.disposed)
			{
				this.disposed = true;
				if (this.module != null)
				{
					try
					{
						this.module.DoRecognizerFinalize(this);
					}
					catch(Exception err) 
					{
						this.module.DoError(this, OBDELIXExternalException.Wrap(err));
					}
					this.smartTags.Clear();
					OBDELIXSmartTagGlobal.ReleaseModule(this.module);
				}
			}
			// Called on every path, so an object that has been disposed skips its finalizer.
			GC.SuppressFinalize(this);
		}
    void ISmartTagRecognizer.Recognize(string text, IF_TYPE dataType, int localeID, ISmartTagRecognizerSite recognizerSite)
    {
      // LCID 0 means the invariant culture; any other LCID lowercases both the text and the words
      // in that locale. The search itself also ignores case in the invariant culture.
      System.Globalization.CultureInfo localCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
      if (localeID != 0)
      {
        localCultureInfo = new System.Globalization.CultureInfo(localeID);
      }
      string lowText = text.ToLower(localCultureInfo);
      for (int i = 1; i <= this.smartTags.Count; i++)
      {
        OBDELIXSmartTag smartTag = this.smartTags[i] as OBDELIXSmartTag;
        switch (smartTag.Kind)
        {
          case OBDELIXSmartTagKindType.ktList:
            {
              for (int j = 0; j < smartTag.RecognizedWords.Count; j++)
              {
                string lowWord = (smartTag.RecognizedWords[j]).ToLower(localCultureInfo);
                // The host counts positions from 1, so the 0-based search result is shifted by
                // one, and a miss (-1) becomes 0, which ends the loop. For example, with text "ab
                // ab" and word "ab": the first find is at 0, so start 1 and length 2 are
                // committed. The search then resumes at 0-based 3 (index + length), finds 3 and
                // commits 4. Because 4 + 2 is not less than 5, scanning stops.
                int index = Globals.IndexOfOBDELIXString(lowText, lowWord) + 1;
                int length = lowWord.Length;
                while (index > 0)
                {
                  ISmartTagProperties ps = recognizerSite.GetNewPropertyBag();
                  // The tag type name is the module's namespace URI, then "#", then the tag name,
                  // matching what get_SmartTagName reports.
                  recognizerSite.CommitSmartTag(this.module.NamespaceURI + @"#" + smartTag.OBDELIXTag, index, length, ps);
                  if (index + length < lowText.Length)
                  {
                    index = Globals.IndexOfOBDELIXString(lowText, lowWord, index + length) + 1;
                  }
                  else
                  {
                    index = 0;
                  }
                }
              }
              break;
            }
          case OBDELIXSmartTagKindType.ktCustom:
            {
              // The site and tag name are stored on the instance before the handler runs, so a
              // call to CommitProc from the handler commits under this tag. A handler exception is
              // wrapped and reported, and scanning continues with the next tag.
              try
              {
                this.currentRecognizerSite = recognizerSite;
                this.currentOBDELIXTag = smartTag.OBDELIXTag;
                OBDELIXSmartTagRecognizeEventArgs e = new OBDELIXSmartTagRecognizeEventArgs(text, dataType, localeID, string.Empty, null, new OBDELIXSmartTagCommitProc_EventHandler(this.CommitProc));
                smartTag.DoRecognize(smartTag, e);
              }
              catch (Exception ex)
              {
                this.module.DoError(this, OBDELIXExternalException.Wrap(ex));
              }
              break;
            }
        }
      }
    }
    /// <summary>
    /// Same scan as Recognize, except that each list commit is guarded: a failing commit is passed
    /// unwrapped to DoError and the search carries on. Custom handlers also receive the application
    /// name, the token list and CommitProc2.
    /// </summary>
    void ISmartTagRecognizer2.Recognize2(string text, IF_TYPE dataType, int localeID, ISmartTagRecognizerSite2 recognizerSite2, string applicationName, ISmartTagTokenList tokenList)
    {
      System.Globalization.CultureInfo localCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
      if (localeID != 0)
      {
        localCultureInfo = new System.Globalization.CultureInfo(localeID);
      }
      string lowText = text.ToLower(localCultureInfo);
      for (int i = 1; i <= this.smartTags.Count; i++)
      {
        OBDELIXSmartTag smartTag = this.smartTags[i] as OBDELIXSmartTag;
        switch (smartTag.Kind)
        {
          case OBDELIXSmartTagKindType.ktList:
            {
              for (int j = 0; j < smartTag.RecognizedWords.Count; j++)
              {
                string lowWord = (smartTag.RecognizedWords[j]).ToLower(localCultureInfo);
                int index = Globals.IndexOfOBDELIXString(lowText, lowWord) + 1;
                int length = lowWord.Length;
                while (index > 0)
                {
                  try
                  {
                    ISmartTagProperties ps = recognizerSite2.GetNewPropertyBag();
                    recognizerSite2.CommitSmartTag(this.module.NamespaceURI + @"#" + smartTag.OBDELIXTag, index, length, ps);
                  }
                  catch (Exception errExc)
                  {
                    this.module.DoError(this, errExc);
                  }
                  if (index + length < lowText.Length)
                  {
                    index = Globals.IndexOfOBDELIXString(lowText, lowWord, index + length) + 1;
                  }
                  else
                  {
                    index = 0;
                  }
                }
              }
              break;
            }
          case OBDELIXSmartTagKindType.ktCustom:
            {
              try
              {
                this.currentRecognizerSite = recognizerSite2;
                this.currentOBDELIXTag = smartTag.OBDELIXTag;
                OBDELIXSmartTagRecognizeEventArgs e = new OBDELIXSmartTagRecognizeEventArgs(text, dataType, localeID, applicationName, tokenList, new OBDELIXSmartTagCommitProc_EventHandler(this.CommitProc2));
                smartTag.DoRecognize(smartTag, e);
              }
              catch (Exception err)
              {
                this.module.DoError(this, OBDELIXExternalException.Wrap(err));
              }
              break;
            }
        }
      }
    }
    /// <summary>
    /// Raises the module's initialize handler with the host's application name, and does nothing
    /// when no module was created.
    /// </summary>
    void ISmartTagRecognizer2.SmartTagInitialize(string applicationName)
    {
      if (this.module != null)
      {
        try
        {	// our event SmartTagInitialize 
          this.module.DoRecognizerInitialize(this, applicationName);
        }
        catch (Exception ex)
        {
          this.module.DoError(this, OBDELIXExternalException.Wrap(ex));
        }
      }
    }


		// Internal Methods (6) 

		int ISmartTagRecognizer.SmartTagCount
		{
			get 
			{
				// Valid tag IDs run from 1 to this count.
				return this.tagCount;
			}
		}
		/// <summary>
		/// Returns null when there is no module or when the ID is outside 1..count.
		/// </summary>
		string ISmartTagRecognizer.get_SmartTagName(int smartTagID) 
		{
			if (this.module != null)
			{
				OBDELIXSmartTag tempSmartTag = this[smartTagID];
				if (tempSmartTag != null)
				{
					return this.module.NamespaceURI + "#" + tempSmartTag.OBDELIXTag;
				}
			}
			return null;
		}
		string ISmartTagRecognizer.ProgId
		{
			// GetType() returns the runtime type, so a derived class reports its own full name.
			get { return GetType().FullName; }
		}
		/// <summary>
		/// When the entry for the requested LCID is null or empty, the entry at 0 is returned
		/// instead; with no module, the result is null.
		/// </summary>
		string ISmartTagRecognizer.get_Desc(int localeID)
		{
			if (this.module== null)
				return null;
			else
			{
				string descr = this.module.Description[localeID];
				if (descr != null && descr != string.Empty)
					return descr;
				else 
					return this.module.Description[0];
			}
		}	
		string ISmartTagRecognizer.get_SmartTagDownloadURL(int smartTagID)
		{
			
			// Returns null for an unknown ID.
			OBDELIXSmartTag tempSmartTag = this[smartTagID];
			if (tempSmartTag != null)
				return tempSmartTag.DownloadURL;
			else
				return null;
		}
		/// <summary>
		/// Uses the same fallback to entry 0 as get_Desc, applied to the library name.
		/// </summary>
		string ISmartTagRecognizer.get_Name(int localeID)
		{
			if (this.module == null)
				return null;
			else
			{
				string libName = this.module.LibraryName[localeID];
				if (libName != null && libName != string.Empty)
					return libName;
				else
					return this.module.LibraryName[0];
			}
		}

		// ISmartTagRecognizer2

		void ISmartTagRecognizer2.DisplayPropertyPage(int smartTagID, int localeID)
		{
			if (this.module != null)
			{
				OBDELIXSmartTag tempSmartTag = this[smartTagID];
				if (tempSmartTag != null)
				{
					try
					{
						// A handler error is wrapped and reported through DoError, and it is never
						// passed back to the host.
						tempSmartTag.DoPropertyPage(tempSmartTag, localeID);
					}
					catch(Exception err) 
					{
						this.module.DoError(this, OBDELIXExternalException.Wrap(err));
					}
				}
			}
		}
		/// <summary>
		/// Returns the tag's IsPropertyPage; when there is no module or the ID is unknown, the
		/// answer is true.
		/// </summary>
		bool ISmartTagRecognizer2.get_PropertyPage(int smartTagID, int LocaleID)
		{
			if (this.module != null)
			{
				OBDELIXSmartTag tempSmartTag = this[smartTagID];
				if (tempSmartTag != null)
					return tempSmartTag.IsPropertyPage;
			}
			return true;
		}

    #endregion Methods 

    #region Private Methods (4) 

		/// <summary>
		/// Reached through the event args from a custom tag's handler, and it commits under the
		/// site and tag stored by Recognize. A call with a non-positive index or length is ignored,
		/// so a handler passing IndexOf + 1 for a miss (-1 + 1 = 0) commits nothing.
		/// </summary>
		private void CommitProc(int index, int length)
		{
			if (length > 0 && index > 0)
			{
				ISmartTagRecognizerSite tempRecognizerSite = currentRecognizerSite as ISmartTagRecognizerSite;
				ISmartTagProperties ps = tempRecognizerSite.GetNewPropertyBag();
				tempRecognizerSite.CommitSmartTag(this.module.NamespaceURI + @"#" + currentOBDELIXTag, index, length, ps);
			}
		}
		/// <summary>
		/// Same as CommitProc, but it casts the stored site to the second-version interface, which
		/// is the one Recognize2 stored.
		/// </summary>
		private void CommitProc2(int index, int length)
		{
			if (length > 0 && index > 0)
			{
				ISmartTagRecognizerSite2 tempRecognizerSite = currentRecognizerSite as ISmartTagRecognizerSite2;
				ISmartTagProperties ps = tempRecognizerSite.GetNewPropertyBag();
				tempRecognizerSite.CommitSmartTag(this.module.NamespaceURI + @"#" + currentOBDELIXTag, index, length, ps);
			}
		}
		/// <summary>
		/// Reads the version-specific ProgID registered as CurVer for Excel, then for Word, and
		/// returns the number after its last dot: a value ending in ".15" gives 15. A missing
		/// default value falls back to the ".9" string and so gives 9. Without either key, or with
		/// a value that has no dot, the result is 9. A number that cannot be parsed is reported
		/// through DoError, and the result is also 9.
		/// </summary>
		private int GetOfficeVersion()
		{
			try
			{
				using (OBDELIXRegistry Key = OBDELIXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false))
				{
					if (Key.CurrentKey != null)
					{
						string AcadVer = Key.CurrentKey.GetValue("", "Excel.Application.9").ToString();
						int DotPos = AcadVer.LastIndexOf(".");

						if (DotPos >= 0)
						{
							AcadVer = AcadVer.Remove(0, DotPos + 1);
							return Convert.ToInt32(AcadVer);
						}
					}
				}
				using (OBDELIXRegistry Key = OBDELIXRegistry.ClassesRoot.OpenKey(@"Word.Application\CurVer", false))
				{
					if (Key.CurrentKey != null)
					{
						string AcadVer = Key.CurrentKey.GetValue("", "Word.Application.9").ToString();
						int DotPos = AcadVer.LastIndexOf(".");

						if (DotPos >= 0)
						{
							AcadVer = AcadVer.Remove(0, DotPos + 1);
							return Convert.ToInt32(AcadVer);
						}
					}
				}

			}
			catch(Exception err) 
			{
				// The module is not null here, because the constructor calls this method only
				// inside its module check.
				this.module.DoError(this, err);
			}
			return 9;
		}

    #endregion Private Methods 
	}
}
