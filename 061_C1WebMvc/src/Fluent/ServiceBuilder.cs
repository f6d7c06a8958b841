using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a configuration-building API based on the fluent interface-design pattern.
    /// </summary>
    /// <typeparam name="TControl">The type of <see cref="Service"/>.</typeparam>
    /// <typeparam name="TBuilder">The type of this <see cref="ServiceBuilder{TControl, TBuilder}"/>.</typeparam>
    public abstract class ServiceBuilder<TControl, TBuilder> : ComponentBuilder<TControl, TBuilder>, ITemplateBuilder<TBuilder>
        where TControl : Service
        where TBuilder : ServiceBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Base for service builders that use a self-referencing generic TBuilder. Subclasses must
        /// pass themselves as TBuilder; otherwise the "as" casts below return null and chained
        /// calls fail on the next member access.
        /// </summary>
        protected ServiceBuilder(TControl service) : base(service)
        {
        }
        /// <summary>
        /// Sets the <see cref="Service.Id" /> property of the <see cref="Service" /> for building.
        /// </summary>
        /// <param name="id">The ID of the <see cref="Service" />.</param>
        /// <returns>The current object.</returns>
        public virtual TBuilder Id(string id)
        {
            Object.Id = id;
            // The cast through object allows converting this to the generic TBuilder. The
            // constraint makes it succeed for a correctly declared subclass.
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets <see cref="Service"/> to be used as a template.
        /// </summary>
        public virtual TBuilder ToTemplate()
        {
            // This only sets the template flag. Bindings are added separately with TemplateBind.
            Object.IsTemplate = true;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Binds a property on the template to the data object that is passed to the template.
        /// </summary>
        /// <param name="propertyName">The property on <see cref="Service"/> to bind.</param>
        /// <param name="boundName">The name of property on the data object that will be bound to.</param>
        public virtual TBuilder TemplateBind(String propertyName, String boundName)
        {
            // This uses Add on TemplateBindings. If that collection is a dictionary, binding the
            // same property name twice will throw rather than replace the earlier binding.
            Object.TemplateBindings.Add(propertyName, boundName);
            return (object)this as TBuilder;
        }
    }
}
