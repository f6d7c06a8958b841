#pragma warning disable 1591


namespace C1.Win.C1Themes
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	// This class is used to identify compatibility of themes with the current control version.
	class ControlThemeVersion
    {
	    // The minimum theme version.
		public static readonly string Min = "1.1.1 4.5.20141.30";

        // The current theme version.
        public static readonly string Current = "1.1 4.5.20141.30";

    }
}

#pragma warning restore 1591
