// PropFlags, in no part: the set of property ids a property table holds (519's PropsHashtable<T>, under the
// style's and the calculated values' tables; 015's Style rebuilds it when it copies another style's values): 128
// bits, one an id; an id outside them is taken as maybe held, so the table looks it up among its keys. Its binary
// form is its two halves. StylePropsHashtable: the style's table of values (015's Style). Written from those
// callers.
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    internal struct PropFlags : IC1NativeSerializable
    {
        private const int Bits = 128;

        private ulong _low;
        private ulong _high;

        /// <summary>Whether any id is marked (the table has flags to save).</summary>
        internal bool ShouldSerialize()
        {
            return _low != 0 || _high != 0;
        }

        public void Clear()
        {
            _low = 0;
            _high = 0;
        }

        /// <summary>Whether the table may hold <paramref name="propId"/>: its bit, or true for an id with no bit.</summary>
        public bool GetPropDefined(int propId)
        {
            if (propId < 0 || propId >= Bits)
                return true;
            return propId < 64 ? (_low & (1UL << propId)) != 0 : (_high & (1UL << (propId - 64))) != 0;
        }

        public void SetPropDefined(int propId, bool value)
        {
            if (propId < 0 || propId >= Bits)
                return;
            if (propId < 64)
                _low = value ? _low | (1UL << propId) : _low & ~(1UL << propId);
            else
                _high = value ? _high | (1UL << (propId - 64)) : _high & ~(1UL << (propId - 64));
        }

        /// <summary>015's name of SetPropDefined.</summary>
        public void SetBit(int bit, bool value)
        {
            SetPropDefined(bit, value);
        }

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteUInt64(_low);
            writer.WriteUInt64(_high);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            _low = reader.ReadUInt64();
            _high = reader.ReadUInt64();
            reader.ReadTerminator();
        }
    }

    internal static class PropFlagsSerialization
    {
        /// <summary>A property table's flags as a field.</summary>
        public static void Write(this NativeWriter writer, int fieldId, PropFlags value)
        {
            writer.WriteSerializableField(fieldId, value);
        }

        public static void Read(this NativeReader reader, ref PropFlags value)
        {
            reader.ReadSerializableInPlace(ref value);
        }
    }

    /// <summary>A style's property values by id.</summary>
    internal sealed class StylePropsHashtable : PropsHashtable<object>
    {
    }
}
