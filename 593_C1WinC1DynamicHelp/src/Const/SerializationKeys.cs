/*
 * Defines the fixed string names for a dictionary, its items with key and value entries, and event
 * settings including a default-events flag and an onload entry.
 */
using SmartAssembly.Attributes;
namespace C1.Win.C1DynamicHelp.Const
{
    [DoNotObfuscateType]
    static internal class SerializationKeys
    {
        internal const string DictionaryName = "Dictionary";
        internal const string ItemName = "item";
        internal const string KeyName = "key";
        internal const string ValueName = "value";
        internal const string EventsName = "events";
        internal const string UseDefaultEventsName = "useDefaultEvents";
        internal const string OnLoadName = "onload";
    }
}
