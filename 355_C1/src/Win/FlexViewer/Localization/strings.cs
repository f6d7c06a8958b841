namespace C1.Win.FlexViewer.Localization
{
    /// <summary>
    /// A custom attribute for localizable description of a type or member.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key">The key of a string in resources.</param>
        /// <param name="description">The default value of a string.</param>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    /// <summary>
    /// A custom attribute for localizable category name of a member.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
        /// </summary>
        /// <param name="categoryName">The default category name.</param>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
        /// </summary>
        /// <param name="key">The key of a string in resources.</param>
        /// <param name="categoryName">The default category name.</param>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
        {
        }
    }
}
