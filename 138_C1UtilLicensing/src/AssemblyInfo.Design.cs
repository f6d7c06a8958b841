namespace C1.Util.Licensing {
    static class VersionConst {
        const string _build = ".20222.566";
        const string _majorMinor = "4.0";
        internal const string VerString = _majorMinor + _build;
#if !(NET || NETCOREAPP || NETSTANDARD2_1)
        // Expect that version of product dll EQUALS version of assembly: https://docs.microsoft.com/en-us/cpp/build/reference/version-version-information
        internal const string VersionStr = _majorMinor + _build;
        internal const string VerAsmName = "4";
#endif
    }
}
