// In no part: a style's binary form (019's NativeWriter.WriteStyleIfSerializable writes a style as an object with
// its type; NativeReader.ReadStyle reads it back into the owner's style), written from those callers and from
// what the C1d form keeps of a style (its own values, not the links to its parent and children, which the owner
// makes again): each value the style holds as one field, its property id, with the value and its type.
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public partial class Style : IC1NativeSerializable
    {
        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            int[] keys = _props.Keys;
            object[] values = _props.Values;
            for (int i = 0; keys != null && i < keys.Length; i++)
            {
                if (keys[i] <= c_propMaxPropIndex)
                    continue;
                writer.WriteInt32(keys[i]);
                writer.WriteObjectValue(values[i], true, true);
            }
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                int key = reader.PropId;
                object value = reader.ReadObjectWithContext(null, null, null);
                if (key > c_propMaxPropIndex && key < c_propMax)
                    SetPropValue(key, value);
            }
        }
    }
}
