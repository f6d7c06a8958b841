#nullable enable

using System;
using C1.Win.Localization;


namespace C1.Win
{
    /// <summary>
    /// Represents the internal C1 category that a property or event belongs to when displayed in the Properties window.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class using
        /// the specified English category name.
        /// </summary>
        /// <remarks>
        /// If the enumeration is assigned to a property or event, the value is used as the
        /// category name for that property or event.
        /// </remarks>
        /// <param name="categoryName">The category name.</param>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <param name="categoryName">The english category name.</param>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
