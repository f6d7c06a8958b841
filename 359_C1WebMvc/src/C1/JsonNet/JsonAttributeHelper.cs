/*
 * Supplies the serializer with the converter, collection-item and name attributes found on a
 * member, reading them through Utility.GetAttribute.
 */
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    internal sealed class JsonAttributeHelper : AttributeHelper
    {
        public override C1ConverterAttribute GetConverterAttribute(object memberInfo, object value)
        {
            return Utility.GetAttribute<JsonConverterAttribute>(memberInfo, value);
        }

        public override C1CollectionItemConverterAttribute GetCollectionItemConverterAttribute(object memberInfo, object collection)
        {
            return Utility.GetAttribute<CollectionItemTypeAttribute>(memberInfo, collection);
        }

        public override C1NameAttribute GetNameAttribute(object memberInfo, object value)
        {
            JsonAttribute attr = Utility.GetAttribute<JsonAttribute>(memberInfo, value);
            // A JsonAttribute with a null or empty Name yields null, so only attributes that
            // actually rename the member are reported.
            return attr == null || string.IsNullOrEmpty(attr.Name) ? null : attr;
        }
    }
}
