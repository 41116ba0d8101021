/*
 * Registers and unregisters the COM-visible types of a .NET assembly by writing the registry keys
 * itself, under either HKEY_CLASSES_ROOT or the current user's Software\Classes. Each public entry
 * point loads the assembly into the current application domain and hooks AssemblyResolve so that
 * failed dependency loads are logged. It then picks the root key and hands the assembly to
 * RegisterAssembly or UnregisterAssembly. Those two filter the exported types, write or delete the
 * CLSID, ProgId and category keys for each type, and call any static ComRegisterFunction or
 * ComUnregisterFunction method. The rootKey and rootKeyName fields, the log stream and the static
 * instance are shared state set by each entry point, so the private register and unregister
 * methods only have a usable root while an entry point is running; each entry point unhooks the
 * handler and closes the root key in its finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;

namespace ObroVik.MSO
{
    /// <summary>
    /// A Component hidden from the designer toolbox that exposes the registration entry points.
    /// They differ in where keys go and in how errors surface: RegistrationService_2 logs the error
    /// and returns an int code, while the ClickOnce methods raise closeProgress and then either
    /// show a dialog or rethrow.
    /// </summary>
    [ToolboxItem(false)]
    public class OBDELIXLoaderSupport : Component
    {
        /// <summary>
        /// Returned by RegistrationService_2 once every step has succeeded.
        /// </summary>
        const int S_OK = 00000000;
        const int ERROR_FILE_NOT_FOUND = 2;
        /// <summary>
        /// Subkey of the root key under which EnsureManagedCategoryExists records the .NET
        /// category.
        /// </summary>
        const string strComponentCategorySubKey = "Component Categories";
        const string strDocStringPrefix = "";
        const string strManagedCategoryDescription = ".NET Category";
        /// <summary>
        /// Written both under each managed class's Implemented Categories key and under Component
        /// Categories, so the two entries refer to the same category.
        /// </summary>
        const string strManagedCategoryGuid = "{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}";
        const string strManagedTypeThreadingModel = "Both";
        /// <summary>
        /// Combined with the System folder path to form the default InprocServer32 value of managed
        /// types.
        /// </summary>
        const string strMsCorEEFileName = "mscoree.dll";
        /// <summary>
        /// Root subkey under which RegisterValueType and UnregisterValueType keep value-type
        /// entries.
        /// </summary>
        const string strRecordRootName = "Record";
        /// <summary>
        /// Static so that the static AssemblyResolveEventHandler can write to this instance's log;
        /// each entry point overwrites it with its own instance before hooking the handler.
        /// </summary>
        private static OBDELIXLoaderSupport loaderSupportInst = null;
        /// <summary>
        /// Opened only by RegistrationService_2 and closed in its finally block; while it is null,
        /// WriteToLog writes nothing.
        /// </summary>
        FileStream logFile;
        string logFileName;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetModuleFileName(IntPtr BaseAddress, StringBuilder sbOutPath, int length);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetModuleHandle(string strLibrary);
        
        /// <summary>
        /// Appends one UTF-8 line made of "hh:mm:ss", the stream handle as a decimal number, two
        /// spaces and then the text. Any exception while formatting or writing is swallowed, so
        /// logging never makes registration fail. The lock on this keeps lines from concurrent
        /// callers from interleaving.
        /// </summary>
        private void WriteToLog(string text)
        {
            lock (this)
            {
                try
                {
                    if (logFile != null)
                    {
                        // Each field is padded to width 2 with spaces, and the next line turns
                        // those spaces into zeros, so 9:05:03 first formats as " 9: 5: 3" and then
                        // becomes "09:05:03".
                        string str = string.Format("{0,2:d}:{1,2:d}:{2,2:d}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        str = str.Replace(' ', '0');
                        str = str + " " + logFile.Handle.ToInt32().ToString("d") + "  ";
                        byte[] bytes = Encoding.UTF8.GetBytes(str + text + Environment.NewLine);
                        logFile.Write(bytes, 0, bytes.Length);
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Returned as is by GetManagedCategoryGuid; the registry writes in this class use the
        /// strManagedCategoryGuid string instead.
        /// </summary>
        private Guid s_ManagedCategoryGuid;

        /// <summary>
        /// Administrator form of RegistrationService_2: it passes adminRegistration as true, so
        /// keys are written under HKEY_CLASSES_ROOT.
        /// </summary>
        public int RegistrationService(bool register, string assemblyIdentity, bool generateLogFile)
        {
            return RegistrationService_2(register, assemblyIdentity, generateLogFile, true);
        }

        /// <summary>
        /// Returns 0 on success and 2 after any exception. Exceptions are logged together with the
        /// message of their first inner exception and are never rethrown. register chooses between
        /// RegisterAssembly and UnregisterAssembly, and adminRegistration chooses between
        /// HKEY_CLASSES_ROOT and the current user's Software\Classes.
        /// </summary>
        public int RegistrationService_2(bool register, string assemblyIdentity, bool generateLogFile, bool adminRegistration)
        {
            Assembly assembly = null;
            AppDomain domain = null;
            // Starts at 2 and only becomes S_OK after the last step of the try block, so a failure
            // at any step leaves 2 both for the return value and for the final log line.
            int num = 2;
            try
            {
                WriteToLog("Starting the managed registration process.");
                // The log is written only when the file already exists in the ObroVik folder
                // under Documents. It is never created, and earlier log calls write nothing.
                if (generateLogFile)
                {
                    string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"ObroVik\" + logFileName);
                    if (System.IO.File.Exists(path))
                    {
                        logFile = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                        // Seeking to the end makes new lines follow the text already in the file
                        // instead of overwriting it.
                        logFile.Seek(0, SeekOrigin.End);
                    }
                }
                WriteToLog("Connecting to the application domain of the ObroVik loader.");
                // Must be set before the handler is hooked, because the static handler logs
                // through this instance when the Load below cannot find a dependency.
                loaderSupportInst = this;
                domain = AppDomain.CurrentDomain;
                domain.AssemblyResolve += AssemblyResolveEventHandler;
                WriteToLog("Success.");
                WriteToLog("Loading the '" + assemblyIdentity + "' assembly.");          
                // Load takes an assembly display name. When the assembly or one of its
                // dependencies cannot be found, AssemblyResolve fires first; its handler only
                // logs, so the load still throws and the catch below takes over.
                assembly = domain.Load(assemblyIdentity);
                WriteToLog("Success.");
                // rootKeyName is the text form of rootKey and ends with a backslash;
                // CallUserDefinedRegistrationMethod appends "CLSID\{GUID}" to it to build the path
                // passed to registration functions that take a string.
                if (adminRegistration)
                {
                    rootKeyName = @"HKEY_CLASSES_ROOT\";
                    rootKey = OBDELIXRegistry.ClassesRoot;
                }
                else
                {
                    rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
                    rootKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
                }
                if (register)
                {
                    if (adminRegistration)
                    {
                        WriteToLog("Registering the '" + assemblyIdentity + "' assembly (administrator).");
                    }
                    else
                    {
                        WriteToLog("Registering the '" + assemblyIdentity + "' assembly (user).");
                    }
                    // With SetCodeBase, RegisterAssembly requires the assembly to have a CodeBase
                    // and writes it for every class it registers.
                    RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
                    WriteToLog("The ' " + assemblyIdentity + "' assembly has been registered successfully.");
                }
                else
                {
                    if (adminRegistration)
                    {
                        WriteToLog("Unregistering the '" + assemblyIdentity + "' assembly (administrator).");
                    }
                    else
                    {
                        WriteToLog("Unregistering the '" + assemblyIdentity + "' assembly (user).");
                    }
                    UnregisterAssembly(assembly);
                    WriteToLog("The ' " + assemblyIdentity + "' assembly has been unregistered successfully.");
                }
                num = S_OK;
            }
            catch (Exception ex)
            {
                WriteToLog("Error: " + ex.Message);
                if (ex.InnerException != null)
                {
                    WriteToLog("       Inner Exception: " + ex.InnerException.Message);
                }
            }
            finally
            {
                WriteToLog("The managed registration process is complete with HRESULT = " + num.ToString() + ".");
                if (domain != null)
                {
                    // Unhooked in the finally block so the handler does not stay attached to the
                    // shared current domain, whether the call succeeded or failed.
                    domain.AssemblyResolve -= AssemblyResolveEventHandler;
                }
                if (logFile != null)
                {
                    logFile.Close();
                }      
                // Closes the root key through its CurrentKey even after a failure; the null checks
                // cover the case where no root key has been opened.
                if (rootKey != null && rootKey.CurrentKey != null) rootKey.CurrentKey.Close();
            }
            return num;
        }

        /// <summary>
        /// Passes flags as 0, so no ClickOnce module actions run.
        /// </summary>
        public bool ClickOnceRegistrationService(bool register, string assemblyIdentity, bool showExceptions, EventHandler closeProgress)
        {
            return ClickOnceRegistrationService_2(register, assemblyIdentity, showExceptions, closeProgress, 0);
        }

        /// <summary>
        /// Always writes under the current user's Software\Classes and records the codebase.
        /// Returns true on success. On failure closeProgress is raised first; then either the error
        /// dialog is shown and false is returned, or the exception is rethrown wrapped in an
        /// ApplicationException that carries its message.
        /// </summary>
        public bool ClickOnceRegistrationService_2(bool register, string assemblyIdentity, bool showExceptions, EventHandler closeProgress, int flags)
        {
            Assembly assembly = null;
            AppDomain domain = null;
            try
            {
                loaderSupportInst = this;
                domain = AppDomain.CurrentDomain;
                domain.AssemblyResolve += AssemblyResolveEventHandler;
                assembly = domain.Load(assemblyIdentity);
                rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
                rootKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
                if (register)
                {
                    RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
                }
                else
                {
                    UnregisterAssembly(assembly);
                }
                // Positive flags are passed to DoClickOnceAction on every class whose base type
                // name contains OBDELIXClickOnceModule. Each instance is created with its default
                // constructor and disposed afterwards.
                if (flags > 0)
                {
                    object theObject = null;
                    // flags is boxed once and passed as the single argument to every
                    // DoClickOnceAction call.
                    object[] parameters = new object[] { flags };
                    Type[] types = assembly.GetTypes();

                    for (int i = 0; i < types.Length; i++)
                    {
                        Type type = types[i];
                        if (type.IsClass && type.BaseType != null)
                        {
                            // Only the name of the direct base type is tested, so a class that
                            // derives from OBDELIXClickOnceModule through an intermediate class is
                            // not matched.
                            string strBaseTypeName = type.BaseType.Name;
                            if (Globals.IndexOfOBDELIXString(strBaseTypeName, "OBDELIXClickOnceModule") >= 0)
                            {
                                // The method is looked up on the base type as a non-public
                                // instance method with case ignored, and then invoked on an
                                // instance of the derived type.
                                MethodInfo method = types[i].BaseType.GetMethod("DoClickOnceAction", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
                                if (method != null)
                                {
                                    try
                                    {
                                        // Activator.CreateInstance needs a parameterless
                                        // constructor. An exception here or inside the action
                                        // leaves the loop, because this try has no catch, and
                                        // reaches the outer catch.
                                        theObject = Activator.CreateInstance(types[i]);
                                        if (theObject != null)
                                            method.Invoke(theObject, parameters);
                                    }
                                    finally
                                    {
                                        // Dispose is found by name on the runtime type of the
                                        // created object.
                                        if (theObject != null)
                                            theObject.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null,
                                                theObject, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // closeProgress is raised before the dialog or the rethrow, so a progress display
                // can be closed first.
                if (closeProgress != null)
                    closeProgress(this, EventArgs.Empty);
                if (showExceptions)
                    DoError(this, ex);
                else
                    throw new ApplicationException(ex.Message, ex);
                return false;
            }
            finally
            {
                if (domain != null)
                {
                    domain.AssemblyResolve -= AssemblyResolveEventHandler;
                }
                if (rootKey != null && rootKey.CurrentKey != null) rootKey.CurrentKey.Close();
            }
            return true;
        }

        /// <summary>
        /// When dllType matches "assembly" according to Globals.CompareOBDELIXStrings, this loads
        /// the file at dllPath and registers or unregisters it under the current user's
        /// Software\Classes. Errors are handled the same way as in ClickOnceRegistrationService_2.
        /// </summary>
        public bool ClickOnceRegisterForComInterop(bool register, string dllType, string dllPath, bool showExceptions, EventHandler closeProgress)
        {
            Assembly assembly = null;
            AppDomain domain = null;
            try
            {
                if (Globals.CompareOBDELIXStrings(dllType, "assembly"))
                {
                    loaderSupportInst = this;
                    domain = AppDomain.CurrentDomain;
                    domain.AssemblyResolve += AssemblyResolveEventHandler;
                    // LoadFrom takes a file path, whereas the other entry points call Load with an
                    // assembly display name.
                    assembly = Assembly.LoadFrom(dllPath);
                    rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
                    rootKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes", true);
                    if (register)
                    {
                        RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
                    }
                    else
                    {
                        UnregisterAssembly(assembly);
                    }
                }
                else
                {
                    Globals.CompareOBDELIXStrings(dllType, "dll");
                }
            }
            catch (Exception ex)
            {
                if (closeProgress != null)
                    closeProgress(this, EventArgs.Empty);
                if (showExceptions)
                    DoError(this, ex);
                else
                    throw new ApplicationException(ex.Message, ex);
                return false;
            }
            finally
            {
                if (domain != null)
                {
                    domain.AssemblyResolve -= AssemblyResolveEventHandler;
                }
                if (rootKey != null && rootKey.CurrentKey != null) rootKey.CurrentKey.Close();
            }
            return true;
        }

        private void DoError(object sender, Exception e)
        {
            string strNewMessage = "The add-in registration fails. See 'Details' section to get more detailed information about the error.";
            // Shows the error dialog with a caption naming the sender's full type name, a fixed
            // message, the exception details and a single OK button.
            OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the setup has fired an exception. ", sender.GetType().FullName), strNewMessage, e, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
        }

        /// <summary>
        /// Only logs the name that failed to resolve and returns null, so the runtime still fails
        /// the load with its usual exception. It relies on loaderSupportInst having been set by the
        /// entry point that hooked it.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            loaderSupportInst.WriteToLog("Error: The ObroVik Loader can't resolve the '" + args.Name + "' assembly. Please check if the assembly exists in the application directory or in the GAC.");
            return null;
        }

        /// <summary>
        /// Finds and invokes the static method marked with ComRegisterFunctionAttribute, or with
        /// ComUnregisterFunctionAttribute when bRegister is false. It searches type first and then
        /// each base type, stopping once one method has been called. A marked method must be
        /// static, return void and take one string or Type; if it does not, or if a second marked
        /// method appears at the same level, InvalidOperationException is thrown.
        /// </summary>
        private void CallUserDefinedRegistrationMethod(Type type, bool bRegister)
        {
            bool bCalled = false;
            Type attrType = null;
            if (bRegister)
                attrType = typeof(ComRegisterFunctionAttribute);
            else
                attrType = typeof(ComUnregisterFunctionAttribute);

            // we need to traverse the inheritance tree to handle the case where a parent 
            // class has the ComReg[|Unreg]Function attribute and the current type overrides
            // the method. A new instance of the attribute is applied to the derived 
            // class's registration function, and we need to find it.
            Type curType = type;
            while ((!bCalled) && (curType != null))
            {
                // Without DeclaredOnly this also returns inherited public and protected instance
                // methods, but only the static methods declared on curType itself, so a base
                // class's static function is found only when the walk reaches that base.
                MethodInfo[] methods = curType.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
                int nMethods = methods.Length;

                for (int j = 0; j < nMethods; j++)
                {
                    MethodInfo mi = methods[j] as MethodInfo;
                    // Passing true also counts the attribute when it is found on a method that
                    // this one overrides.
                    if (mi.GetCustomAttributes(attrType, true).Length > 0)
                    {
                        if (!mi.IsStatic)
                        {
                            if (bRegister)
                                throw new InvalidOperationException("Invalid operation (non static ComRegisterFunction).");
                            else
                                throw new InvalidOperationException("Invalid operation (non static ComUnregisterFunction).");
                        }

                        ParameterInfo[] pai = mi.GetParameters();
                        if ((mi.ReturnType != typeof(void)) || (pai == null) || (pai.Length != 1) || ((pai[0].ParameterType != typeof(string)) && (pai[0].ParameterType != typeof(Type))))
                        {
                            if (bRegister)
                                throw new InvalidOperationException("Invalid operation (invalid ComRegisterFunction signature).");
                            else
                                throw new InvalidOperationException("Invalid operation (invalid ComUnregisterFunction signature).");
                        }

                        // bCalled can only be true here if an earlier method in this same array
                        // was invoked, so two marked methods at one level throw. Once bCalled is
                        // set, the while loop stops before any base type is searched.
                        if (bCalled)
                        {
                            if (bRegister)
                                throw new InvalidOperationException("Invalid operation (multiple ComRegisterFunctions).");
                            else
                                throw new InvalidOperationException("Invalid operation (multiple ComUnregisterFunctions).");
                        }
                        
                        object[] args = new object[1];
                        // A string parameter receives the full key path: with rootKeyName
                        // "HKEY_CLASSES_ROOT\" it is "HKEY_CLASSES_ROOT\CLSID\{GUID}", with the
                        // GUID in upper case. A Type parameter receives the type being registered,
                        // not curType where the method was found.
                        if (pai[0].ParameterType == typeof(string))
                        {
                            Guid g = Marshal.GenerateGuidForType(type);
                            args[0] = rootKeyName + "CLSID\\{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";
                        }
                        else
                            args[0] = type;

                        WriteToLog("Calling the '" + mi.Name + "' static method.");

                        // Exceptions thrown by the invoked method arrive wrapped in
                        // TargetInvocationException, and RegistrationService_2 logs their inner
                        // message.
                        mi.Invoke(null, args);

                        bCalled = true;
                    }
                }
                curType = curType.BaseType;
            }
        }
        /// <summary>
        /// Root under which every key is created or deleted. It is set by each public entry point
        /// and closed in that entry point's finally block.
        /// </summary>
        private OBDELIXRegistry rootKey;
        /// <summary>
        /// Text form of rootKey ending with a backslash, used only to build the key path given to
        /// registration functions that take a string.
        /// </summary>
        private string rootKeyName;

        /// <summary>
        /// Creates rootKey\Component Categories\{strManagedCategoryGuid} with value "0" holding the
        /// category description, so the category named under each class's Implemented Categories is
        /// itself registered. Each step is skipped when its key could not be created, that is, when
        /// CurrentKey is null.
        /// </summary>
        private void EnsureManagedCategoryExists()
        {
            using (OBDELIXRegistry componentCat = OBDELIXRegistry.CreateSubKey(rootKey, strComponentCategorySubKey))
            {
                if (componentCat.CurrentKey != null)
                {
                    using (OBDELIXRegistry managedCat = OBDELIXRegistry.CreateSubKey(componentCat, strManagedCategoryGuid))
                    {
                        if (managedCat.CurrentKey != null)
                        {
                            managedCat.CurrentKey.SetValue("0", strManagedCategoryDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the base chain and returns the first type marked as a COM import, or null when
        /// there is none.
        /// </summary>
        private Type GetBaseComImportType(Type type)
        {
            while (type != null)
            {
                if (type.IsImport)
                    break;
                type = type.BaseType;
            }
            return type;
        }

        public Guid GetManagedCategoryGuid()
        {
            return s_ManagedCategoryGuid;
        }

        /// <summary>
        /// Marshal.GenerateProgIdForType gives the ProgIdAttribute value when one is present and
        /// the full type name otherwise. An empty result makes RegisterManagedType and
        /// UnregisterManagedType skip the ProgId keys.
        /// </summary>
        public string GetProgIdForType(Type type)
        {
            return Marshal.GenerateProgIdForType(type);
        }

        /// <summary>
        /// Keeps the exported types that pass TypeRequiresRegistration, in the order
        /// GetExportedTypes returns them, and yields an empty array when none pass.
        /// </summary>
        public Type[] GetRegistrableTypesInAssembly(Assembly assembly)
        {
            Type[] exportedTypes = assembly.GetExportedTypes();
            int length = exportedTypes.Length;
            ArrayList list = new ArrayList();
            for (int i = 0; i < length; i++)
            {
                Type type = exportedTypes[i];
                if (this.TypeRequiresRegistration(type))
                {
                    list.Add(type);
                }
            }
            Type[] array = new Type[list.Count];
            list.CopyTo(array);
            return array;
        }

        /// <summary>
        /// For each registrable class it writes keys in COM-import style or managed style, as
        /// chosen by TypeRepresentsComType, and then calls the type's user registration function.
        /// Returns false when the assembly has no registrable types. A failure throws and stops at
        /// the type where it happened, leaving the earlier types registered.
        /// </summary>
        public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
        {
            string fullName = assembly.FullName;
            if (fullName == null)
            {
                throw new InvalidOperationException("Invalid operation (no assembly name).");
            }
            // The version string names the optional per-version subkey, and ImageRuntimeVersion is
            // written as the RuntimeVersion value.
            string strAsmVersion = assembly.GetName().Version.ToString();
            string strRuntimeVersion = assembly.ImageRuntimeVersion;
            string strAsmCodeBase = null;
            // A CodeBase value is written only with SetCodeBase; in that case a null CodeBase
            // stops the method before any key is written.
            if ((flags & AssemblyRegistrationFlags.SetCodeBase) != AssemblyRegistrationFlags.None)
            {
                strAsmCodeBase = assembly.CodeBase;
                if (strAsmCodeBase == null)
                {
                    throw new InvalidOperationException("Invalid operation (no assembly CodeBase).");
                }
            }
            Type[] registrableTypesInAssembly = this.GetRegistrableTypesInAssembly(assembly);
            int length = registrableTypesInAssembly.Length;
            for (int i = 0; i < length; i++)
            {
                // Value types get no keys in this loop but still reach the user registration
                // function call below.
                if (!registrableTypesInAssembly[i].IsValueType)
                {
                    if (this.TypeRepresentsComType(registrableTypesInAssembly[i]))
                    {
                        this.WriteToLog("Registering the '" + registrableTypesInAssembly[i].FullName + "' type.");
                        this.RegisterComImportedType(registrableTypesInAssembly[i], fullName, strAsmVersion, strAsmCodeBase, strRuntimeVersion);
                    }
                    else
                    {
                        this.WriteToLog("Registering the '" + registrableTypesInAssembly[i].FullName + "' type.");
                        this.RegisterManagedType(registrableTypesInAssembly[i], fullName, strAsmVersion, strAsmCodeBase, strRuntimeVersion);
                    }
                }
                this.WriteToLog("Searching for static methods that contain the 'ComRegisterFunction' attribute.");
                this.CallUserDefinedRegistrationMethod(registrableTypesInAssembly[i], true);
                this.WriteToLog("The '" + registrableTypesInAssembly[i].FullName + "' type has been registered successfully.");
            }
            if (registrableTypesInAssembly.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes CLSID\{GUID}\InprocServer32 with the Class, Assembly and RuntimeVersion values
        /// and, when given, CodeBase. Unlike RegisterManagedType it writes no server path,
        /// ThreadingModel, ProgId or category. When createVersionKey is set, the same values are
        /// repeated in a subkey named after the assembly version.
        /// </summary>
        private void RegisterComImportedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
        {
            Guid g = Marshal.GenerateGuidForType(type);
            // A braced, upper-case GUID formed with the invariant culture;
            // UnregisterComImportedType builds the same name to find the key again.
            string strGuidAsString = "{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";
            using (OBDELIXRegistry clsidKey = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID"))
            {
                if (clsidKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry guidKey = OBDELIXRegistry.CreateSubKey(clsidKey, strGuidAsString))
                    {
                        if (guidKey.CurrentKey != null)
                        {
                            using (OBDELIXRegistry inprocServerKey = OBDELIXRegistry.CreateSubKey(guidKey, "InprocServer32"))
                            {
                                if (inprocServerKey.CurrentKey != null)
                                {
                                    inprocServerKey.CurrentKey.SetValue("Class", type.FullName);
                                    inprocServerKey.CurrentKey.SetValue("Assembly", strAsmName);
                                    inprocServerKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
                                    if (strAsmCodeBase != null)
                                    {
                                        inprocServerKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
                                    }
                                    if (createVersionKey)
                                    {
                                        using (OBDELIXRegistry versKey = OBDELIXRegistry.CreateSubKey(inprocServerKey, strAsmVersion))
                                        {
                                            if (versKey.CurrentKey != null)
                                            {
                                                versKey.CurrentKey.SetValue("Class", type.FullName);
                                                versKey.CurrentKey.SetValue("Assembly", strAsmName);
                                                versKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
                                                if (strAsmCodeBase != null)
                                                {
                                                    versKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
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
        /// <summary>
        /// When true, both class register methods add a subkey named after the assembly version
        /// that repeats the class values, and RegisterValueType writes values only when it is set.
        /// </summary>
        private bool createVersionKey;

        /// <summary>
        /// Unless the ProgId is empty, writes a ProgId key whose default value is the type name and
        /// whose CLSID subkey holds the braced GUID. Then it writes CLSID\{GUID} with the type name
        /// as its default value, and InprocServer32 with the server path, ThreadingModel and the
        /// Class, Assembly, RuntimeVersion and CodeBase values. Last come an optional version
        /// subkey, a ProgId back-link and the .NET category under Implemented Categories.
        /// </summary>
        private void RegisterManagedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
        {
            string strComMethod = strDocStringPrefix + type.FullName;
            Guid g = Marshal.GenerateGuidForType(type);
            string strGuidAsString = "{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

            string strProgId = GetProgIdForType(type);
            if (strProgId != string.Empty)
            {
                using (OBDELIXRegistry progIdKey = OBDELIXRegistry.CreateSubKey(rootKey, strProgId))
                {
                    if (progIdKey.CurrentKey != null)
                    {
                        progIdKey.CurrentKey.SetValue("", strComMethod);
                        using (OBDELIXRegistry progIdClsidKey = OBDELIXRegistry.CreateSubKey(progIdKey, "CLSID"))
                        {
                            if (progIdClsidKey.CurrentKey != null)
                            {
                                progIdClsidKey.CurrentKey.SetValue("", strGuidAsString);
                            }
                        }
                    }
                }
            }

            using (OBDELIXRegistry clsidKey = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID"))
            {
                if (clsidKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry guidKey = OBDELIXRegistry.CreateSubKey(clsidKey, strGuidAsString))
                    {
                        if (guidKey.CurrentKey != null)
                        {
                            guidKey.CurrentKey.SetValue("", strComMethod);
                            using (OBDELIXRegistry inprocServerKey = OBDELIXRegistry.CreateSubKey(guidKey, "InprocServer32"))
                            {
                                if (inprocServerKey.CurrentKey != null)
                                {
                                    // The default value is the full path of mscoree.dll in the
                                    // System folder; the Class, Assembly, RuntimeVersion and
                                    // CodeBase values written next name the managed class.
                                    inprocServerKey.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), strMsCorEEFileName));
                                    inprocServerKey.CurrentKey.SetValue("ThreadingModel", strManagedTypeThreadingModel);

                                    inprocServerKey.CurrentKey.SetValue("Class", type.FullName);
                                    inprocServerKey.CurrentKey.SetValue("Assembly", strAsmName);
                                    inprocServerKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
                                    if (strAsmCodeBase != null)
                                    {
                                        inprocServerKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
                                    }
                                    if (createVersionKey)
                                    {
                                        using (OBDELIXRegistry versKey = OBDELIXRegistry.CreateSubKey(inprocServerKey, strAsmVersion))
                                        {
                                            if (versKey.CurrentKey != null)
                                            {
                                                versKey.CurrentKey.SetValue("Class", type.FullName);
                                                versKey.CurrentKey.SetValue("Assembly", strAsmName);
                                                versKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
                                                if (strAsmCodeBase != null)
                                                {
                                                    versKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
                                                }
                                            }
                                        }
                                    }

                                    if (strProgId != string.Empty)
                                    {
                                        using (OBDELIXRegistry progIdKey2 = OBDELIXRegistry.CreateSubKey(guidKey, "ProgId"))
                                        {
                                            if (progIdKey2.CurrentKey != null)
                                            {
                                                progIdKey2.CurrentKey.SetValue("", strProgId);
                                            }
                                        }
                                    }

                                    using (OBDELIXRegistry categoriesKey = OBDELIXRegistry.CreateSubKey(guidKey, "Implemented Categories"))
                                    {
                                        if (categoriesKey.CurrentKey != null)
                                        {
                                            using (OBDELIXRegistry clrCategoryKey = OBDELIXRegistry.CreateSubKey(categoriesKey, strManagedCategoryGuid))
                                            {
                                                if (clrCategoryKey.CurrentKey != null)
                                                {
                                                    // The Component Categories entry is created only
                                                    // after the Implemented Categories link under this
                                                    // class was created.
                                                    EnsureManagedCategoryExists();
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

        /// <summary>
        /// Writes Record\{GUID}\{version} with the Class, Assembly and, when given, CodeBase values
        /// for a value type. The Record and GUID keys are created in any case, but the version
        /// subkey and its values are written only when createVersionKey is set.
        /// </summary>
        private void RegisterValueType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase)
        {
            string strComMethod = strDocStringPrefix + type.FullName;
            Guid g = Marshal.GenerateGuidForType(type);
            string strGuidAsString = "{" + g.ToString().ToUpper() + "}";

            using (OBDELIXRegistry recordKey = OBDELIXRegistry.CreateSubKey(rootKey, strRecordRootName))
            {
                if (recordKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry guidKey = OBDELIXRegistry.CreateSubKey(recordKey, strGuidAsString))
                    {
                        if ((this.createVersionKey) && (guidKey.CurrentKey != null))
                        {
                            using (OBDELIXRegistry versKey = OBDELIXRegistry.CreateSubKey(guidKey, strAsmVersion))
                            {
                                if (versKey.CurrentKey != null)
                                {
                                    versKey.CurrentKey.SetValue("Class", type.FullName);
                                    versKey.CurrentKey.SetValue("Assembly", strAsmName);
                                    if (strAsmCodeBase != null)
                                    {
                                        versKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for a COM object type that is itself a COM import, or whose GUID equals that of its
        /// nearest COM-import base. Every other type returns false and is registered with the
        /// managed server keys.
        /// </summary>
        public bool TypeRepresentsComType(Type type)
        {
            if (type.IsCOMObject)
            {
                if (type.IsImport)
                {
                    return true;
                }
                Type baseComImportType = this.GetBaseComImportType(type);
                Guid a = Marshal.GenerateGuidForType(type);
                Guid b = Marshal.GenerateGuidForType(baseComImportType);
                if (a == b)
                {
                    return true;
                }
            }
            return false;
        }

        public bool TypeRequiresRegistration(Type type)
        {
            return OBDELIXLoaderSupport.TypeRequiresRegistrationHelper(type);
        }

        /// <summary>
        /// Accepts classes and value types that are not abstract, and requires a public
        /// parameterless instance constructor from classes only. Marshal.IsTypeVisibleFromCom makes
        /// the final decision. Interfaces fail the first check.
        /// </summary>
        public static bool TypeRequiresRegistrationHelper(Type type)
        {
            if (!type.IsClass && !type.IsValueType)
            {
                return false;
            }
            if (type.IsAbstract)
            {
                return false;
            }
            if (!type.IsValueType && (type.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, new Type[0], null) == null))
            {
                return false;
            }
            return Marshal.IsTypeVisibleFromCom(type);
        }

        /// <summary>
        /// Works like RegisterAssembly but in reverse order for each type: the user unregistration
        /// function runs first, while the type's keys still exist, and the keys are removed after
        /// it. Value types only get the function call. Returns false when there are no registrable
        /// types.
        /// </summary>
        public bool UnregisterAssembly(Assembly assembly)
        {
            // The version string names the per-version subkey to remove.
            string strAsmVersion = assembly.GetName().Version.ToString();
            Type[] registrableTypesInAssembly = this.GetRegistrableTypesInAssembly(assembly);
            int length = registrableTypesInAssembly.Length;
            for (int i = 0; i < length; i++)
            {
                this.WriteToLog("Searching for static methods that contain the 'ComRegisterFunction' attribute.");
                this.CallUserDefinedRegistrationMethod(registrableTypesInAssembly[i], false);
                if (!registrableTypesInAssembly[i].IsValueType)
                {
                    if (this.TypeRepresentsComType(registrableTypesInAssembly[i]))
                    {
                        this.WriteToLog("Unregistering the '" + registrableTypesInAssembly[i].FullName + "' type.");
                        if (!this.UnregisterComImportedType(registrableTypesInAssembly[i], strAsmVersion))
                        {
                        }
                    }
                    else
                    {
                        this.WriteToLog("Unregistering the '" + registrableTypesInAssembly[i].FullName + "' type.");
                        this.UnregisterManagedType(registrableTypesInAssembly[i], strAsmVersion);
                    }
                }
                this.WriteToLog("The '" + registrableTypesInAssembly[i].FullName + "' type has been registered successfully.");
            }
            if (registrableTypesInAssembly.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes only the values that RegisterComImportedType writes. The version subkey,
        /// InprocServer32 and the CLSID\{GUID} key are each deleted only when they are left with no
        /// values and no subkeys, so entries written by others stay. Returns false when
        /// InprocServer32 still has subkeys and true otherwise. Missing keys are skipped at every
        /// level, and DeleteValue with false ignores missing values.
        /// </summary>
        private bool UnregisterComImportedType(Type type, string strAsmVersion)
        {
            bool bVolatileOnly = true;
            Guid g = Marshal.GenerateGuidForType(type);
            string strKeyName = "{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

            using (OBDELIXRegistry clsidKey = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
            {
                if (clsidKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry strKeyNameKey = OBDELIXRegistry.OpenSubKey(clsidKey, strKeyName, true))
                    {
                        if (strKeyNameKey.CurrentKey != null)
                        {
                            using (OBDELIXRegistry inprocServerKey = OBDELIXRegistry.OpenSubKey(strKeyNameKey, "InprocServer32", true))
                            {
                                if (inprocServerKey.CurrentKey != null)
                                {
                                    inprocServerKey.CurrentKey.DeleteValue("Assembly", false);
                                    inprocServerKey.CurrentKey.DeleteValue("Class", false);
                                    inprocServerKey.CurrentKey.DeleteValue("RuntimeVersion", false);
                                    inprocServerKey.CurrentKey.DeleteValue("CodeBase", false);

                                    using (OBDELIXRegistry versKey = OBDELIXRegistry.OpenSubKey(inprocServerKey, strAsmVersion, true))
                                    {
                                        if (versKey.CurrentKey != null)
                                        {
                                            versKey.CurrentKey.DeleteValue("Assembly", false);
                                            versKey.CurrentKey.DeleteValue("Class", false);
                                            versKey.CurrentKey.DeleteValue("RuntimeVersion", false);
                                            versKey.CurrentKey.DeleteValue("CodeBase", false);
                                            if ((versKey.CurrentKey.SubKeyCount == 0) && (versKey.CurrentKey.ValueCount == 0))
                                            {
                                                // DeleteSubKey throws when the key still has
                                                // subkeys; the emptiness check just above avoids
                                                // that.
                                                inprocServerKey.CurrentKey.DeleteSubKey(strAsmVersion);
                                            }
                                        }
                                    }

                                    // Checked before InprocServer32 may be deleted: for example, a
                                    // subkey for another version left behind makes the result
                                    // false and also keeps InprocServer32.
                                    if (inprocServerKey.CurrentKey.SubKeyCount != 0)
                                    {
                                        bVolatileOnly = false;
                                    }
                                    if ((inprocServerKey.CurrentKey.SubKeyCount == 0) && (inprocServerKey.CurrentKey.ValueCount == 0))
                                    {
                                        strKeyNameKey.CurrentKey.DeleteSubKey("InprocServer32");
                                    }
                                }
                            }

                            // Runs after the InprocServer32 removal above, so a GUID key emptied
                            // by it counts as empty; CLSID is opened again through rootKey to
                            // delete it.
                            if ((strKeyNameKey.CurrentKey.SubKeyCount == 0) && (strKeyNameKey.CurrentKey.ValueCount == 0))
                            {
                                using (OBDELIXRegistry rootKeyClsidKey = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
                                {
                                    if (rootKeyClsidKey.CurrentKey != null)
                                    {
                                        rootKeyClsidKey.CurrentKey.DeleteSubKey(strKeyName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bVolatileOnly;
        }

        /// <summary>
        /// Removes CLSID\{GUID} with everything below it, then the ProgId key tree when the ProgId
        /// is not empty and the key exists. Errors from either tree deletion are swallowed, so
        /// unregistration goes on to the next step. The result is true on every path here.
        /// </summary>
        private bool UnregisterManagedType(Type type, string strAsmVersion)
        {
            bool bVolatileOnly = true;
            Guid g = Marshal.GenerateGuidForType(type);
            string strKeyName = "{" + g.ToString().ToUpper() + "}";
            string strProgId = GetProgIdForType(type);

            using (OBDELIXRegistry clsidKey = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
            {
                if (clsidKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry clsidStrKeyKey = OBDELIXRegistry.OpenSubKey(clsidKey, strKeyName, true))
                    {
                        if (clsidStrKeyKey.CurrentKey != null)
                        {
                            try
                            {
                                // DeleteSubKeyTree removes the GUID key together with its
                                // InprocServer32, version, ProgId and category subkeys in one
                                // call.
                                clsidKey.CurrentKey.DeleteSubKeyTree(strKeyName);
                            }
                            catch { }
                        }
                    }
                }
                
                // The ProgId step runs even when no CLSID key was found. The existence check opens
                // the key read-only and returns early when it is missing.
                if (strProgId != string.Empty)
                {
                    using (OBDELIXRegistry progIdKey = OBDELIXRegistry.OpenSubKey(rootKey, strProgId, false))
                    {
                        if (progIdKey.CurrentKey == null)
                        {
                            return bVolatileOnly;
                        }
                    }

                    try
                    {
                        if (rootKey.CurrentKey != null)
                        {
                            rootKey.CurrentKey.DeleteSubKeyTree(strProgId);
                        }
                    }
                    catch { }
                }
            }
            return bVolatileOnly;
        }

        /// <summary>
        /// Deletes Record\{GUID} with all its subkeys, then deletes the Record key itself when
        /// nothing else is left in it. Returns true.
        /// </summary>
        private bool UnregisterValueType(Type type, string strAsmVersion)
        {
            bool bVolatileOnly = true;
            Guid g = Marshal.GenerateGuidForType(type);
            string strKeyName = "{" + g.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

            using (OBDELIXRegistry nameSpaceKey = OBDELIXRegistry.OpenSubKey(rootKey, strRecordRootName, true))
            {
                if (nameSpaceKey.CurrentKey != null)
                {
                    using (OBDELIXRegistry guidKey = OBDELIXRegistry.OpenSubKey(nameSpaceKey, strKeyName, true))
                    {
                        if (guidKey.CurrentKey != null)
                        {
                            try
                            {
                                nameSpaceKey.CurrentKey.DeleteSubKeyTree(strKeyName);
                            }
                            catch { }
                        }
                        // Runs whether or not the GUID key existed, so a Record key that is
                        // already empty is also removed; DeleteSubKey with false does not throw
                        // when Record is already gone.
                        if ((nameSpaceKey.CurrentKey.SubKeyCount == 0) && (nameSpaceKey.CurrentKey.ValueCount == 0))
                        {
                            if (rootKey.CurrentKey != null)
                                rootKey.CurrentKey.DeleteSubKey(strRecordRootName, false);
                        }
                    }
                }
            }
            return bVolatileOnly;
        }
    }
}
