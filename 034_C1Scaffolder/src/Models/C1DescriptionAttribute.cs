/*
 * Supplies a property-grid description looked up from the localized resources by key.
 */
namespace C1.Scaffolder.Models
{
    internal class C1DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private readonly string _description;

        public C1DescriptionAttribute(string resourceKey)
            : base(string.Empty)
        {
            // The lookup runs once, at construction, and an unknown key leaves the description
            // null.
            _description = Localization.Resources.ResourceManager.GetString(resourceKey);
        }    

        /// <see cref="System.ComponentModel.DescriptionAttribute.Description"/>
        public override string Description
        {
            get { return _description; }
        }
    }
}
