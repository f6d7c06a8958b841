using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The base of every builder: it holds the object that its methods set (written from its callers).
    /// </summary>
    /// <typeparam name="TObject">The type of the object built.</typeparam>
    /// <typeparam name="TBuilder">The type each method returns (the builder's own type, or what it builds into).</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BaseBuilder<TObject, TBuilder> : HideObjectMembers
    {
        protected BaseBuilder(TObject obj)
        {
            Object = obj;
        }

        /// <summary>
        /// Gets the object that this builder sets.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal TObject Object { get; private set; }
    }

    /// <summary>
    /// A builder whose object can render as a client template.
    /// </summary>
    public interface ITemplateBuilder<TBuilder>
    {
        TBuilder ToTemplate();

        TBuilder TemplateBind(string propertyName, string boundName);
    }
}
