using System;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// Specifies the generated name of a builder. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class C1HtmlHelperBuilderNameAttribute : C1NameAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperBuilderNameAttribute"/> class.
        /// </summary>
        /// <param name="name">
        /// The builder name.
        /// </param>
        public C1HtmlHelperBuilderNameAttribute(string name)
            : base(name)
        {
        }
    }
}
