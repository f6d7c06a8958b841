using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// C1-specific DescriptionAttribute implementation.
    /// Takes into account localized values for .Description property.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = true)]
    public class C1DescriptionAttribute : DescriptionAttribute
    {
        private readonly string _description;

        /// <summary>
        /// Builds C1DescriptionAttribute instance.
        /// </summary>
        /// <param name="resourceKey">Resource key string to load localizable content from.</param>
        public C1DescriptionAttribute(string resourceKey)
        {
            // The text is looked up once, when the attribute is built, in the current UI culture;
            // a missing key gives null.
            _description = Localization.Resources.ResourceManager.GetString(resourceKey);
        }

        /// <summary>
        /// Gets the description stored in this <see cref="T:System.ComponentModel.DescriptionAttribute"/>.
        /// </summary>
        /// <returns>
        /// The description stored in this attribute.
        /// </returns>
        public override string Description
        {
            get
            {
                return _description;
            }
        }
    }
}
