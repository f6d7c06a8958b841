using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents an abstract builder to configure a service.
    /// </summary>
    /// <typeparam name="TControl">The type of the service.</typeparam>
    /// <typeparam name="TBuilder">The type of the builder.</typeparam>
    public abstract class ServiceBuilder<TControl, TBuilder> : ComponentBuilder<TControl, TBuilder>, ITemplateBuilder<TBuilder>
        where TControl : Service
        where TBuilder : ServiceBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="service">The service instance.</param>
        protected ServiceBuilder(TControl service) : base(service)
        {
        }

        /// <summary>
        /// Sets the id of the service.
        /// </summary>
        /// <param name="id">The id.</param>
        public virtual TBuilder Id(string id)
        {
            // The same builder returns after each setter, so chained calls keep the concrete
            // builder type instead of the base type.
            Object.Id = id;
            return this as TBuilder;
        }

        /// <summary>
        /// Transfers the service to a template.
        /// </summary>
        public virtual TBuilder ToTemplate()
        {
            // Only the flag is set here; the rest of the template handling happens in the
            // component, not in this builder.
            Object.IsTemplate = true;
            return this as TBuilder;
        }

        /// <summary>
        /// Binds a property to a name used in the template.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="boundName">The bound name.</param>
        public virtual TBuilder TemplateBind(string propertyName, string boundName)
        {
            // Dictionary-style Add is used, so binding the same property name twice is expected to
            // throw rather than overwrite.
            Object.TemplateBindings.Add(propertyName, boundName);
            return this as TBuilder;
        }
    }
}
