/*
 * Declares an int-backed layout enum and three single-method contracts: one returns the calling
 * assembly, one a runtime info string, and one registers a key.
 */
namespace C1.Win {
    internal enum LayoutMode : int {
        Normal = 0,
        Compact = 1,
        Wide = 2,
        Narrow = 3,
        Tall = 4,
        Short = 5,
        Left = 6,
        Right = 7,
    }

    internal interface ICallerAssemblyProvider {
        System.Reflection.Assembly GetCallingAssembly();
    }

    internal interface IRuntimeInfoProvider {
        string GetRuntimeSupportInfo();
    }

    internal interface IRegistrar {
        void Register(string key);
    }
}
