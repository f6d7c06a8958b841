using System;

namespace C1.Web.Mvc.Serialization
{
    /// <summary>
    /// Specifies a <see cref="ViewConverter"/> class for converter some object.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Struct
    | AttributeTargets.Enum
    | AttributeTargets.Property
    | AttributeTargets.Field
    | AttributeTargets.Interface
    | AttributeTargets.Parameter)]
    public sealed class C1HtmlHelperConverterAttribute : C1ConverterAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperConverterAttribute"/> class.
        /// </summary>
        /// <param name="converterType">
        /// The type of <see cref="ViewConverter"/> for generating view.
        /// </param>
        public C1HtmlHelperConverterAttribute(Type converterType)
            : base(converterType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HtmlHelperConverterAttribute"/> class.
        /// </summary>
        /// <param name="converterType">
        /// The type of <see cref="ViewConverter"/> for generating view.
        /// </param>
        /// <param name="converterParameters">
        /// The parameters for initializing the converter.
        /// </param>
        public C1HtmlHelperConverterAttribute(Type converterType, params object[] converterParameters)
            : base(converterType, converterParameters)
        {
        }
    }
}
