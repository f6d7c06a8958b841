using System;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// Specifies a <see cref="ViewConverter"/> class for converting each item of some collection.
    /// </summary>
    public sealed class C1HtmlHelperCollectionItemConverterAttribute : C1CollectionItemConverterAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperCollectionItemConverterAttribute"/> class.
        /// </summary>
        /// <param name="converterType">
        /// The type of <see cref="ViewConverter"/> for generating each item view of the collection.
        /// </param>
        public C1HtmlHelperCollectionItemConverterAttribute(Type converterType)
            : base(converterType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperCollectionItemConverterAttribute"/> class.
        /// </summary>
        /// <param name="converterType">
        /// The type of <see cref="ViewConverter"/> for generating each item view of the collection.
        /// </param>
        /// <param name="converterParameters">
        /// The parameters for initializing the converter.
        /// </param>
        public C1HtmlHelperCollectionItemConverterAttribute(Type converterType, params object[] converterParameters)
            : base(converterType, converterParameters)
        {
        }
    }
}
