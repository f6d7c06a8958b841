// In no part: the binary form (019's NativeWriter/NativeReader: the core's IC1NativeSerializable) of the document's
// body, which 019's C1PrintDocument.NS_Serialize writes as an object value (WriteObjectValueIfPresent) and
// NS_DeserializeProp reads back into the document's own body (ReadObjectWithContext(_body, ...)): its top-level
// render objects, each with its type (they are of many kinds), read back into the body's collection so that the
// body stays their owner. Written from those callers.
using System.IO;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public partial class DocumentBody : IC1NativeSerializable
    {
        private const int FieldChildren = 1;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            if (HasChildren)
                writer.WriteObjectListField(FieldChildren, _children, ListSerializer.Instance, false);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldChildren:
                        reader.ReadObjectWithContext(Children, ListSerializer.Instance, null);
                        break;
                    default:
                        throw new InvalidDataException("Unknown field " + reader.PropId + " of the document's body.");
                }
            }
        }
    }
}
