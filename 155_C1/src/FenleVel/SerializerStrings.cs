// In no part: an object written into and read back from a string by the document's serializer, which 519's
// input actions (IRenderInput.cs: InputActionCollection.ToSerializedString/FromSerializedString) and 019's push-button
// action handlers (ActionHandlerBase.SerializeToString2/DeserializeFromString2) keep their state in, in the C1d
// (XML) form. A text form is the text itself; another form is carried in base 64. Written from those callers.
using System;
using System.IO;
using System.Text;

namespace C1.FenleVel
{
    public abstract partial class SerializerBase
    {
        /// <summary>The object written in <paramref name="format"/>: the text of a text form (C1d, C1dx), the base
        /// 64 of another.</summary>
        public string SerializeToString(object o, BeldaTorFormatEnum format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(stream, o, format);
                byte[] data = stream.ToArray();
                return IsTextFormat(format) ? Encoding.UTF8.GetString(data) : Convert.ToBase64String(data);
            }
        }

        /// <summary>Reads the C1d text <paramref name="text"/> into a new object of <paramref name="type"/> (of the
        /// registered root type where null); null for an empty text.</summary>
        public object DeserializeFromString(string text, Type type)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            object o = type != null ? Activator.CreateInstance(type, true) : null;
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text), false))
                return Deserialize(stream, o, BeldaTorFormatEnum.C1d);
        }

        private static bool IsTextFormat(BeldaTorFormatEnum format)
        {
            return format == BeldaTorFormatEnum.C1d || format == BeldaTorFormatEnum.C1dx;
        }
    }
}
