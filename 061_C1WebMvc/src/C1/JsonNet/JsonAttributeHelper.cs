/*
 * Tells the serializer which attribute types carry JSON metadata: JsonConverterAttribute for
 * converters, CollectionItemTypeAttribute for collection items, and JsonAttribute for member
 * names.
 */
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    internal sealed class JsonAttributeHelper : AttributeHelper
    {
        public override C1ConverterAttribute GetConverterAttribute(
            object memberInfo, object value = null)
        {
            return Utility.GetAttribute<JsonConverterAttribute>(memberInfo, value);
        }

        public override C1CollectionItemConverterAttribute GetCollectionItemConverterAttribute(
            object memberInfo, object collection = null)
        {
            return Utility.GetAttribute<CollectionItemTypeAttribute>(memberInfo, collection);
        }

        public override C1NameAttribute GetNameAttribute(object memberInfo, 
            object value = null)
        {
            JsonAttribute attribute = Utility.GetAttribute<JsonAttribute>(memberInfo, value);
            // A JsonAttribute without a Name counts as no name attribute at all.
            if (attribute == null || string.IsNullOrEmpty(attribute.Name))
            {
                return null;
            }
            return attribute;
        }
    }
}
