using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to set <see cref="Styles"/> properties.
    /// </summary>
    public sealed class StylesBuilder : ComponentBuilder<Component, StylesBuilder>
    {
        /// <summary>
        /// This keeps a typed reference to the Styles component also passed to the base
        /// constructor, so Theme can be set without a cast.
        /// </summary>
        private Styles Styles { get; set; }
        internal StylesBuilder(Styles styles) : base(styles)
        {
            Styles = styles;
        }

        /// <summary>
        /// Gets or sets the theme name.
        /// </summary>
        /// <param name="theme">Available values:’arctic’, 'aristo', 'contrast', 'default', ’metropolis’, 'midnight', 'modern', 'rainier'.</param>
        /// <returns>The current <see cref="StylesBuilder"/> object.</returns>
        public StylesBuilder Theme(string theme)
        {
            // The theme name is stored as given. It is not checked against the values listed in
            // the XML doc.
            Styles.Theme = theme;
            return this;
        }
    }
}
