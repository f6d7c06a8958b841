/*
 * Base for action handlers that save and load through the native serializer and round-trip through
 * strings in the C1d format. The explicit interface methods forward to virtual NS_ hooks that
 * subclasses override.
 */
namespace C1.FenleVel
{
    using System;
    using C1.FenleVel.Serialization;
    using C1.FenleVel.NativeSerialization;

    [C1ClassSerialization(true)]
    public abstract class ActionHandlerBase : IC1NativeSerializable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int SerializationVersion = 1;
        internal virtual void NS_Serialize(NativeWriter writer) { }

        /// <summary>
        /// Reads properties until NextProp reports none left, handing each to NS_DeserializeProp;
        /// the base version of that hook skips every property.
        /// </summary>
        internal virtual void NS_Deserialize(NativeReader reader) { while (reader.NextProp()) { NS_DeserializeProp(reader); } }
        internal virtual void NS_DeserializeProp(NativeReader reader) { }

        void IC1NativeSerializable.Serialize(NativeWriter writer) { NS_Serialize(writer); }

        void IC1NativeSerializable.Deserialize(NativeReader reader) { NS_Deserialize(reader); }
        internal string SerializeToString2() { return C1PrintDocument.CreateSerializerStatic(BeldaTorFormatEnum.C1d).SerializeToString(this, BeldaTorFormatEnum.C1d); }

        /// <summary>
        /// Returns null unless a subclass builds an action.
        /// </summary>
        internal virtual TorveRex.PdfPushButton.Action CreateAction(int first, int second) { return null; }

        /// <summary>
        /// The `as` cast yields null when the deserialized object is not an ActionHandlerBase.
        /// </summary>
        internal static ActionHandlerBase DeserializeFromString2(string text) { return C1PrintDocument.CreateSerializerStatic(BeldaTorFormatEnum.C1d).DeserializeFromString(text, null) as ActionHandlerBase; }
    }
}
