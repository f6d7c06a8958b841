/*
 * Serializer settings that keep null and default-valued members in output, held in one mutable
 * static instance shared by its users.
 */
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine.Serialization
{
    internal static class JsonSerializationHelper
    {
        internal static JsonSerializerSettings DataJsonSettings = new JsonSerializerSettings()
        {
            DefaultValueHandling = DefaultValueHandling.Include,
            NullValueHandling = NullValueHandling.Include
        };
    }
}
