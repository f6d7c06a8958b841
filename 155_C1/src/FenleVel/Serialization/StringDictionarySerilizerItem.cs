// In no part under C1.FenleVel.Serialization (104's is C1.FenleVelClient's): one key and value of a text dictionary
// (the document information's user data, held for its serialization by 155's StringDictionarySerilizer), which
// 019's document registers under its alias 23.
namespace C1.FenleVel.Serialization
{
    /// <summary>One key and value of a text dictionary as the serializer writes it.</summary>
    internal class StringDictionarySerilizerItem
    {
        public string Key;
        public string Value;

        public StringDictionarySerilizerItem()
        {
        }

        public StringDictionarySerilizerItem(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
