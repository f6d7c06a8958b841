/*
 * Forwards a small set of Win32 operations to static methods of a Win32Helper type found at run
 * time in a separately located designer assembly. These cover focus-window lookup, client/screen
 * point conversion, installing, removing and chaining hooks, and pointer-to-structure marshaling.
 * _GetInvoker locates that assembly once through C1FindAssemblyInRegistry and wraps the type in a
 * NativeInvoker, which calls methods by name via reflection and caches each MethodInfo. When the
 * assembly or type cannot be found, every wrapper returns a neutral value (IntPtr.Zero, false, 0
 * or null), and IsNativeAvailable reports false.
 */
using System.Collections.Generic; 
using System.ComponentModel; 
using System.Diagnostics.CodeAnalysis;
using System.Drawing; 
using System.Reflection;
using System.Runtime.InteropServices;
using System; 

namespace C1.Web.MiviToBase
{
#pragma warning disable 1591

    #region ** Win32Bridge
    internal class Win32Bridge
    {
        #region Win32 methodes

        #region Constants
        public const uint CursorMessage = 32u;
        public const int SetTextMessage = 12;
        public const int SetFocusMessage = 7;
        #endregion

        #region Structures
        /// <summary>
        /// Sequential layout keeps the fields in declaration order when these structs are marshaled
        /// to or from native memory, such as through PtrToStructure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NativePoint
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NativeHookInfo
        {
            public IntPtr X;
            public IntPtr Y;
            public IntPtr Reserved;
            public uint Flags;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NativeHookDetails
        {
            public NativePoint Location;
            public IntPtr Width;
            public int Height;
            public IntPtr Padding;
        }
        #endregion

        #region Delegates
        public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);
        #endregion 

        public static IntPtr GetFocusWindow()
        {
            // _GetInvoker is called twice, but after the first lookup it returns the cached
            // instance.
            return _GetInvoker() != null ? (IntPtr)_GetInvoker().Invoke2("GetFocus", null) : IntPtr.Zero;
        }

        public static bool ClientToScreenPoint(IntPtr hWnd, ref Point pt)
        {
            if (_GetInvoker() != null)
            {
                // pt is boxed into args. Reflection writes by-ref results back into the argument
                // array, so the converted point is read from args[1] and copied into pt.
                object[] args = new object[] { hWnd, pt };
                bool bRet = (bool)_GetInvoker().Invoke2("ClientToScreenPublic", args);

                pt = (Point)args[1];
                return bRet;
            }

            return false;
        }

        public static bool ScreenToClientPoint(IntPtr hWnd, ref Point pt)
        {
            if (_GetInvoker() != null)
            {
                // Same by-ref round trip through args as ClientToScreenPoint, calling the helper's
                // ScreenToClientPublic.
                object[] args = new object[] { hWnd, pt };
                bool bRet = (bool)_GetInvoker().Invoke2("ScreenToClientPublic", args);

                pt = (Point)args[1];
                return bRet;
            }
            return false;
        }

        public static int SetWindowsHook(int idHook, HookProc lpfn)
        {
            // Returns the helper's result as an int, or 0 when no helper is available.
            if (_GetInvoker() != null)
                return (int)_GetInvoker().Invoke2("SetWindowsHookCurrentThreadEx", new object[] { idHook, lpfn });

            return 0;
        }

        public static bool UnhookWindowsHook(int idHook)
        {
            // Short-circuits to false without a helper; otherwise it returns the helper's boolean
            // result.
            return _GetInvoker() != null && (bool)_GetInvoker().Invoke2("UnhookWindowsHookEx", new object[] { idHook });
        }

        public static int CallNextHook(int hHook, int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (_GetInvoker() != null)
                return (int)_GetInvoker().Invoke2("CallNextHookEx", new object[] { hHook, nCode, wParam, lParam });

            return 0;
        }

        /// <summary>
        /// Hands the native block at lParam to the helper, which marshals it into an instance of t
        /// such as one of the structs above; returns null when no helper is loaded.
        /// </summary>
        public static object PtrToStructure(IntPtr lParam, Type t)
        {
            if (_GetInvoker() != null)
                return _GetInvoker().Invoke2("PtrToStructure", new object[] { lParam, t });

            return null;
        }

        /// <summary>
        /// Finds the named assembly with the same version, culture and key token as this assembly.
        /// It tries, in order, the assemblies already loaded in the AppDomain, a normal
        /// Assembly.Load, and finally the folders listed under the .NET Framework AssemblyFoldersEx
        /// registry keys. It returns null when none of these succeed.
        /// </summary>
        private static Assembly C1FindAssemblyInRegistry(string assembly1)
        {
            Assembly asm = null;
            Assembly exe = Assembly.GetExecutingAssembly();
            // visual studio may have trouble locating this assembly, 
            // so we bypass standard assembly search, make it ourselves, 
            // then bind the assembly manually
            string name = assembly1 + exe.FullName.Substring(exe.FullName.IndexOf(','));
            foreach (Assembly x in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                if (x.FullName == name)
                {
                    asm = x;
                    return asm;
                }
            }

            try
            {
                // A failed load is swallowed so the registry search can still run.
                asm = Assembly.Load(name);
            }
            catch
            {
                asm = null;
            }
            if (asm == null)
            {
                // In a 64-bit process (8-byte IntPtr), the keys under Wow6432Node are read instead
                // of the native ones.
                string folderKey = @"SOFTWARE" + (IntPtr.Size == 8 ? @"\Wow6432Node" : "") + @"\Microsoft\.NETFramework";
                using (Microsoft.Win32.RegistryKey topKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(folderKey))
                {
                    if (topKey != null)
                    {
                        string[] versionKeys = topKey.GetSubKeyNames();
                        // Version keys are chosen by comparing characters. The first character
                        // after the last dot of assembly1 sets the bar, and a key qualifies when
                        // it starts with 'v' and its first digit is not lower. For a name ending
                        // ".2", keys starting "v2", "v3" and "v4" qualify while "v1.1" does not.
                        string myVersion = assembly1.Substring(assembly1.LastIndexOf('.') + 1);
                        foreach (string versionKeyName in versionKeys)
                        {
                            if (versionKeyName.Length >= 2 && versionKeyName[0] == 'v' && char.IsDigit(versionKeyName[1]) && versionKeyName[1] >= myVersion[0])
                            {
                                using (Microsoft.Win32.RegistryKey versionKey = topKey.OpenSubKey(versionKeyName + @"\AssemblyFoldersEx"))
                                {
                                    if (versionKey != null)
                                    {
                                        foreach (string componentName in versionKey.GetSubKeyNames())
                                        {
                                            using (Microsoft.Win32.RegistryKey componentKey = versionKey.OpenSubKey(componentName))
                                            {
                                                if (componentKey != null)
                                                {
                                                    // Each component key's default value names a folder.
                                                    // The dll in it is loaded only when its file version
                                                    // appears in name, and it is kept only when the
                                                    // loaded full name equals name exactly.
                                                    string path = componentKey.GetValue(string.Empty) as string;
                                                    if (path != null && path.Length >= 1)
                                                    {
                                                        try
                                                        {
                                                            string assemblyFilePath = System.IO.Path.Combine(path, assembly1 + ".dll");
                                                            if (System.IO.File.Exists(assemblyFilePath))
                                                            {
                                                                System.Diagnostics.FileVersionInfo vi = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyFilePath);
                                                                string vs = "Version=" + vi.FileMajorPart.ToString()
                                                                    + "." + vi.FileMinorPart.ToString()
                                                                    + "." + vi.FileBuildPart.ToString()
                                                                    + "." + vi.FilePrivatePart.ToString()
                                                                    + ",";
                                                                if (name.Contains(vs))
                                                                {
                                                                    asm = Assembly.LoadFrom(assemblyFilePath);
                                                                    if (asm.FullName != name)
                                                                    {
                                                                        asm = null;
                                                                    }
                                                                    else
                                                                    {
                                                                        // Stops scanning components once a match is loaded;
                                                                        // the check after the component loop then stops
                                                                        // scanning version keys too.
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                            }
                                        }
                                        if (asm != null)
                                            break;

                                    }
                                }
                            }
                        }
                    }
                }
            }

            return asm;
        }

        /// <summary>
        /// Cached helper wrapper; it stays null for good if the lookup fails.
        /// </summary>
        private static NativeInvoker _inv = null;
        /// <summary>
        /// True until the first lookup starts. It is cleared before searching, so a failed search
        /// is not repeated on later calls.
        /// </summary>
        private static bool _invResolved = true;
        private static NativeInvoker _GetInvoker()
        {
            if (_inv == null && _invResolved)
            {
                _invResolved = false;

                string compPrefix = null;
                // Simple name of the designer assembly; its part after the last dot drives the
                // version-key filter in C1FindAssemblyInRegistry.
                compPrefix = "C1.Web.MiviTo.Designer.2";

                try
                {
                    // Any exception during the search or the type lookup is swallowed and leaves
                    // _inv null, which makes IsNativeAvailable false.
                    Assembly asm = C1FindAssemblyInRegistry(compPrefix);

                    if (asm != null)
                    {
                        Type t = asm.GetType("C1.Web.MiviToBase.Designer.Win32Helper");
                        if (t != null)
                        {
                            _inv = new NativeInvoker(t);
                        }
                    }
                }
                catch { }
            }

            return _inv;
        }

        public static bool IsNativeAvailable
        {
            get { return _GetInvoker() != null; }
        }

        /// <summary>
        /// Calls static methods of one type by name, caching each MethodInfo on first use so later
        /// calls skip the lookup.
        /// </summary>
        private class NativeInvoker
        {
            private Type _type = null;
            private Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

            public NativeInvoker(Type t)
            {
                _type = t;
            }

            /// <summary>
            /// Returns the invoked method's result, or null when the type is null or no static
            /// method of that name exists. A missing method is not cached, so it is looked up again
            /// on each call. Exceptions thrown by the target arrive wrapped by reflection in a
            /// TargetInvocationException.
            /// </summary>
            public object Invoke2(string methodName, object[] args)
            {
                object oRes = null;

                if (_type != null)
                {
                    if (_methods.ContainsKey(methodName))
                    {
                        oRes = _methods[methodName].Invoke(null, args);
                    }
                    else
                    {
                        // Public and non-public static methods are both searched.
                        MethodInfo mi = _type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                        if (mi != null)
                        {
                            _methods.Add(methodName, mi);
                            oRes = mi.Invoke(null, args);
                        }
                    }
                }

                return oRes;
            }
        }
        #endregion
    }
    #endregion ** Win32Bridge
#pragma warning restore 1591
}
