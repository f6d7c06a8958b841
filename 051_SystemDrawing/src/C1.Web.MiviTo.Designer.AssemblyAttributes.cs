/*
 * Declares member-less marker attributes, a Win32 interop helper, and constant assembly name and
 * version strings. The helper's point conversions copy a managed Point into a private
 * native-layout POINT, call the native function, and write the resulting coordinates back through
 * the ref parameter. Thread hooks are installed for the calling thread only, and the returned
 * handle is what UnhookWindowsHookEx and CallNextHookEx expect later.
 */
namespace System.Drawing {
    /// <summary>
    /// Can only be applied to an assembly, and has no members, so its presence alone is the
    /// information it carries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BitmapSuffixInSameAssemblyAttribute : Attribute {
        public BitmapSuffixInSameAssemblyAttribute() {
        }
    }
    /// <summary>
    /// Like the attribute above, it is assembly-only and carries nothing beyond its presence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute {
        public BitmapSuffixInSatelliteAssemblyAttribute() {
        }
    }
}
namespace C1.Web.MiviToBase.Designer {
    /// <summary>
    /// Both permission attributes are Demand actions, so every caller up the stack must hold
    /// unmanaged-code permission and match the given strong-name key.
    /// </summary>
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
    [System.Security.Permissions.StrongNameIdentityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, PublicKey = "0024000004800000940000000602000000240000525341310004000001000100BBCBD8294E58DF8687856C5A85A12C8B27C569336744AED677891960C0280833BF732FA6E5897C9D6A2CE3E04D79E9F4331186A25CDD0B39BB1ED65BE2B7166DFE9955C5E9BE55B29E52BB24EE45E4E521BF9294B54E8E2E6CFF803706E82FFE2E4A7B762F6F79B2E047F080BA75F6AD3661C83D355A3B5BBA9D4E8500C34EC7")]
    internal class Win32Helper {
        /// <summary>
        /// 32 is 0x20, the Windows message number for WM_SETCURSOR.
        /// </summary>
        public const uint WM_SETCURSOR = 32u;
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetFocus")]
        public static extern nint GetFocus();
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ClientToScreen")]
        private static extern bool ClientToScreen(nint hwnd, ref POINT lpPoint);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ScreenToClient")]
        private static extern bool ScreenToClient(nint hwnd, ref POINT lpPoint);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int GetCurrentThreadId();
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, System.Delegate lpfn, nint hInstance, int threadId);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CallNextHookEx", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, nint wParam, nint lParam);
        /// <summary>
        /// Example: a client point (10,20) in a window whose client origin sits at screen (100,200)
        /// becomes (110,220). p is overwritten from the struct even when the native call returns
        /// false, so check the result before trusting p.
        /// </summary>
        public static bool ClientToScreenPublic(nint hwnd, ref System.Drawing.Point p) {
            POINT pOINT;
            pOINT = default(POINT);
            pOINT.x = p.X;
            pOINT.y = p.Y;
            bool result = ClientToScreen(hwnd, ref pOINT);
            p.X = pOINT.x;
            p.Y = pOINT.y;
            return result;
        }
        /// <summary>
        /// Inverse of ClientToScreenPublic: screen (110,220) over the same window gives back client
        /// (10,20). As there, p is reassigned whatever the result.
        /// </summary>
        public static bool ScreenToClientPublic(nint hwnd, ref System.Drawing.Point p) {
            POINT pOINT;
            pOINT = default(POINT);
            pOINT.x = p.X;
            pOINT.y = p.Y;
            bool result = ScreenToClient(hwnd, ref pOINT);
            p.X = pOINT.x;
            p.Y = pOINT.y;
            return result;
        }
        /// <summary>
        /// Passing a zero module handle with the current thread id makes the hook local to this
        /// thread. The delegate must stay referenced while the hook is installed, since the native
        /// side keeps only a function pointer. A zero return means installation failed.
        /// </summary>
        public static int SetWindowsHookCurrentThreadEx(int idHook, System.Delegate lpfn) {
            int currentThreadId = GetCurrentThreadId();
            return SetWindowsHookEx(idHook, lpfn, System.IntPtr.Zero, currentThreadId);
        }
        /// <summary>
        /// Builds a new object of the given type from the unmanaged memory at ptr. ptr must point
        /// to data laid out like that type.
        /// </summary>
        public static object PtrToStructure(nint ptr, System.Type type) {
            return System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, type);
        }

        /// <summary>
        /// Signature for hook callbacks given to SetWindowsHookCurrentThreadEx. A callback normally
        /// forwards to CallNextHookEx with the hook handle so that other hooks in the chain still
        /// run.
        /// </summary>
        public delegate int HookProc(int nCode, nint wParam, nint lParam);
        /// <summary>
        /// Two consecutive 32-bit ints in declaration order, the layout the native point functions
        /// read and write.
        /// </summary>
        private struct POINT {
            public int x;

            public int y;
        }
    }
}
namespace SmartAssembly.Attributes {
    /// <summary>
    /// Method-only marker with no members.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : System.Attribute {
        public ReportExceptionAttribute() {
        }
    }
    /// <summary>
    /// Marker with no members, allowed on classes, structs, constructors and methods.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : System.Attribute {
        public ObfuscateControlFlowAttribute() {
        }
    }
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute {
        public DoNotObfuscateControlFlowAttribute() {
        }
    }
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : System.Attribute {
        public EncodeStringsAttribute() {
        }
    }
}
namespace C1.Util.Licensing {
    /// <summary>
    /// Plain name and fully qualified name of the design assembly, kept as compile-time constants.
    /// </summary>
    internal static class AsmNames {
        internal const string DesignAssemblyName = "C1.Win.DorviRo.4.Design";
        internal const string DesignAssemblyFQName = "C1.Win.DorviRo.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=a22e16972c085838";
    }
    internal static class VersionConst {
        private const string _build = ".20222.566";
        private const string _majorMinor = "4.0";
        /// <summary>
        /// Equals _majorMinor followed by _build, "4.0" + ".20222.566". VersionStr repeats the same
        /// value, and VerAsmName holds only the major part "4".
        /// </summary>
        internal const string VerString = "4.0.20222.566";
        internal const string VersionStr = "4.0.20222.566";
        internal const string VerAsmName = "4";
    }
}
