using System;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// Specifies the generated view name of <see cref="System.Collections.Generic.IDictionary<String, Object>"/>'s entries. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class C1HtmlHelperDictionaryEntryNameAttribute : C1NameAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperDictionaryEntryNameAttribute"/> class.
        /// </summary>
        /// <param name="name">
        /// The collection item view name.
        /// </param>
        public C1HtmlHelperDictionaryEntryNameAttribute(string name)
            : base(name)
        {
        }
    }
}
