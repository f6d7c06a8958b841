/*
 * Answers each attribute lookup with the HtmlHelper-specific attribute type. Serializing to
 * HtmlHelper code thus reads converters, collection item converters and builder names only from
 * those attributes, found through Utility.GetAttribute on the member or value.
 */
namespace C1.Web.Mvc.Serialization
{
    internal sealed class HtmlHelperAttributeHelper : AttributeHelper
    {
        public override C1CollectionItemConverterAttribute GetCollectionItemConverterAttribute(object memberInfo, object collection)
        {
            return Utility.GetAttribute<C1HtmlHelperCollectionItemConverterAttribute>(memberInfo, collection);
        }

        public override C1ConverterAttribute GetConverterAttribute(object memberInfo, object value)
        {
            return Utility.GetAttribute<C1HtmlHelperConverterAttribute>(memberInfo, value);
        }

        public override C1NameAttribute GetNameAttribute(object memberInfo, object value)
        {
            return Utility.GetAttribute<C1HtmlHelperBuilderNameAttribute>(memberInfo, value);
        }
    }
}
