#nullable enable

using System;
using C1.Win.Localization;


namespace C1.Win
{
    /// <summary>
    /// Represents an internal C1 description for a component.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <param name="description">The description text.</param>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }
}
