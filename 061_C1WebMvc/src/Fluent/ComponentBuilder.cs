namespace C1.Web.Mvc.Fluent
{
    using System.Web;

    /// <summary>
    /// Represents the base class for all component's builders.
    /// </summary>
    /// <typeparam name="TControl">Type of the component to configure.</typeparam>
    /// <typeparam name="TBuilder">Type of the buider.</typeparam>
    public abstract class ComponentBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>, IHtmlString
        where TControl : Component
        where TBuilder : ComponentBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentBuilder{TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected ComponentBuilder(TControl component)
            : base(component)
        {
        }

        /// <summary>
        /// Returns markup of embedded control without script and style tags.
        /// </summary>
        /// <returns>markup of control.</returns>
        public virtual string ToHtmlString()
        {
            // A builder without a component renders an empty string instead of throwing.
            if (Object == null)
            {
                return string.Empty;
            }

            // Rendering is delegated to the component; through IHtmlString, Razor writes this
            // output without encoding it.
            return Object.ToHtmlString();
        }
    }
}
