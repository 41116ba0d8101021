using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.WaitDialog
{
    /// <summary>
    /// The registry view (32-bit or 64-bit) a COM registration is written to.
    /// </summary>
    internal enum OBDELIXTargetRegistryHive
    {
        trh32Bits,
        trh64Bits
    }

    internal class OBDELIXRegistry
    {
        /// <summary>
        /// HKEY_CLASSES_ROOT as 32-bit programs see it.
        /// </summary>
        public static OBDELIXRegistryKey ClassesRoot32
        {
            get { return new OBDELIXRegistryKey(RegistryHive.ClassesRoot, RegistryView.Registry32, string.Empty, false); }
        }
    }

    /// <summary>
    /// A key of one registry view; SwapPlatform reopens the same path in the other view.
    /// </summary>
    internal class OBDELIXRegistryKey : IDisposable
    {
        RegistryHive hive;
        RegistryView view;
        string path;
        bool writable;
        RegistryKey key;

        internal OBDELIXRegistryKey(RegistryHive hive, RegistryView view, string path, bool writable)
        {
            this.hive = hive;
            this.view = view;
            this.path = path;
            this.writable = writable;
            Open();
        }

        private void Open()
        {
            RegistryKey root = RegistryKey.OpenBaseKey(hive, view);
            key = path.Length == 0 ? root : root.OpenSubKey(path, writable);
        }

        /// <summary>
        /// Null when the key does not exist.
        /// </summary>
        public OBDELIXRegistryKey OpenSubKey(string name, bool writable)
        {
            OBDELIXRegistryKey result = new OBDELIXRegistryKey(hive, view, path.Length == 0 ? name : path + "\\" + name, writable);
            return result.key == null ? null : result;
        }

        /// <summary>
        /// Leaves value as it is when the key has no such value.
        /// </summary>
        public void GetValue(string name, ref object value)
        {
            value = key.GetValue(name, value);
        }

        public void SetValue(string name, object value)
        {
            key.SetValue(name, value);
        }

        public void SwapPlatform()
        {
            Dispose();
            view = view == RegistryView.Registry32 ? RegistryView.Registry64 : RegistryView.Registry32;
            Open();
        }

        public void Dispose()
        {
            if (key != null) key.Close();
        }
    }

    internal class Utilities
    {
        static bool wow64Supported;

        private static RegistryKey ClassesRoot(OBDELIXTargetRegistryHive target)
        {
            return RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, target == OBDELIXTargetRegistryHive.trh64Bits ? RegistryView.Registry64 : RegistryView.Registry32);
        }

        /// <summary>
        /// Writes the COM registration of the assembly's registrable types (CLSID with its
        /// InprocServer32 entry, and the ProgID) into the given registry view.
        /// </summary>
        public static void RegisterAssembly(Assembly assembly, bool codeBase, bool progIDs, OBDELIXTargetRegistryHive target, bool throwOnError)
        {
            RegistrationServices regService = new RegistrationServices();
            using (RegistryKey root = ClassesRoot(target))
            {
                foreach (Type type in regService.GetRegistrableTypesInAssembly(assembly))
                {
                    try
                    {
                        string clsid = "CLSID\\{" + type.GUID.ToString().ToUpper() + "}";
                        string progID = regService.GetProgIdForType(type);
                        using (RegistryKey key = root.CreateSubKey(clsid))
                        {
                            key.SetValue("", type.FullName);
                            using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                            {
                                server.SetValue("", "mscoree.dll");
                                server.SetValue("ThreadingModel", "Both");
                                server.SetValue("Class", type.FullName);
                                server.SetValue("Assembly", assembly.FullName);
                                server.SetValue("RuntimeVersion", assembly.ImageRuntimeVersion);
                                if (codeBase) server.SetValue("CodeBase", assembly.CodeBase);
                            }
                            if (progIDs && !string.IsNullOrEmpty(progID))
                                key.CreateSubKey("ProgId").SetValue("", progID);
                        }
                        if (progIDs && !string.IsNullOrEmpty(progID))
                        {
                            using (RegistryKey key = root.CreateSubKey(progID))
                            {
                                key.SetValue("", type.FullName);
                                key.CreateSubKey("CLSID").SetValue("", "{" + type.GUID.ToString().ToUpper() + "}");
                            }
                        }
                    }
                    catch
                    {
                        if (throwOnError) throw;
                    }
                }
            }
        }

        /// <summary>
        /// Removes what RegisterAssembly wrote for the assembly's types from the given view.
        /// </summary>
        public static void UnregisterAssembly(Assembly assembly, bool progIDs, OBDELIXTargetRegistryHive target, bool ignoreMissing, bool throwOnError)
        {
            RegistrationServices regService = new RegistrationServices();
            using (RegistryKey root = ClassesRoot(target))
            {
                foreach (Type type in regService.GetRegistrableTypesInAssembly(assembly))
                {
                    try
                    {
                        string progID = regService.GetProgIdForType(type);
                        if (progIDs && !string.IsNullOrEmpty(progID))
                            root.DeleteSubKeyTree(progID, !ignoreMissing);
                        root.DeleteSubKeyTree("CLSID\\{" + type.GUID.ToString().ToUpper() + "}", !ignoreMissing);
                    }
                    catch
                    {
                        if (throwOnError) throw;
                    }
                }
            }
        }

        /// <summary>
        /// True on a 64-bit Windows, where 32-bit programs run under WOW64 with their own
        /// registry view. The answer is found once; isCheck is cleared after the first look.
        /// </summary>
        public static bool CheckSystemWow64Support(ref bool isCheck)
        {
            if (isCheck)
            {
                wow64Supported = Environment.Is64BitOperatingSystem;
                isCheck = false;
            }
            return wow64Supported;
        }

        public static bool CompareOBDELIXStrings(string str1, string str2)
        {
            return PelteLor.Globals.CompareOBDELIXStrings(str1, str2);
        }
    }
}
