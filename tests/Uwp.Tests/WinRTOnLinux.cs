using System;
using System.Reflection;
using System.Runtime.CompilerServices;

// WinRT activation has no runtime on Linux: each attempt (a licence manager reading Package.Current, a mask asking
// AnalyticsInfo for the device family) built a half-made WinRT module whose finalizer then failed to load the COM
// library and ended the test process whenever a GC ran. The module is made once here, with no finalizer; activation
// still fails as before (DllNotFoundException from the activation call), and the code under test handles that.
static class WinRTOnLinux
{
    [ModuleInitializer]
    internal static void MakeTheModuleOnce()
    {
        var type = typeof(WinRT.IObjectReference).Assembly.GetType("WinRT.WinRTModule");
        var instance = type?.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        if (instance == null || instance.GetValue(null) != null) return;
        var module = RuntimeHelpers.GetUninitializedObject(type);
        GC.SuppressFinalize(module);
        instance.SetValue(null, module);
    }
}
