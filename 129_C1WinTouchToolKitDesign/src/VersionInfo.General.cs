namespace C1.Win.TouchToolKit.Design
{
    /// <summary>
    /// Version information for VelteNor TouchToolKit.
    /// </summary>
    internal static class AssemblyInfo
    {
        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        public const string Version = "4.0.20222.566";

        /// <summary>
        /// Gets the assembly file version.
        /// </summary>
        public const string FileVersion = "4.0.20222.566";

        /// <summary>
        /// The company name.
        /// </summary>
        public const string Company = "GrapeCity";

        /// <summary>
        /// The product name.
        /// </summary>
        public const string Product = "VelteNor TouchToolKit";

        /// <summary>
        /// The copyright information.
        /// </summary>
        public const string Copyright = "Copyright (c) GrapeCity inc.";

        /// <summary>
        /// C1 public key token.
        /// </summary>
        public const string PublicKeyToken = "5e531fc0479701e7";

        /// <summary>
        /// The assembly title
        /// </summary>
        public const string AssemblyTitle = Runtime.AssemblyName;

        internal static class Designer
        {
            /// <summary>
            /// Kept equal to the shared version so design-time and runtime assemblies always carry
            /// the same number.
            /// </summary>
            public const string Version = AssemblyInfo.Version;
            public const string FileVersion = AssemblyInfo.FileVersion;
            public const string AssemblyName = "C1.Win.C1TouchToolKit.4.Design";
            /// <summary>
            /// With 4.0.20222.566 this gives "C1.Win.C1TouchToolKit.4.Design,
            /// Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7", a full
            /// name usable for loading by name or in type references.
            /// </summary>
            public const string AssemblyFullName = AssemblyName + ", Version=" + AssemblyInfo.Version + ", " + "Culture=neutral, PublicKeyToken=" + AssemblyInfo.PublicKeyToken;
        }
        internal static class Runtime
        {
            public const string Version = AssemblyInfo.Version;
            public const string FileVersion = AssemblyInfo.FileVersion;
            /// <summary>
            /// AssemblyTitle above takes this name, so renaming the runtime assembly changes the
            /// title as well.
            /// </summary>
            public const string AssemblyName = "C1.Win.C1TouchToolKit.4";
            /// <summary>
            /// Built like the designer's full name; any change to Version or PublicKeyToken must
            /// match the signed assembly, or name-based loading will fail.
            /// </summary>
            public const string AssemblyFullName = AssemblyName + ", Version=" + AssemblyInfo.Version + ", " + "Culture=neutral, PublicKeyToken=" + AssemblyInfo.PublicKeyToken;

        }
    }
}    
