/*
 * Defines the fixed names for a dictionary, its items, their key and value, and event,
 * default-event and onload settings, as constants shared by every user of these spellings.
 */
namespace C1.Win.C1DynamicHelp.Const
{
    internal static class PersistenceKeys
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
