// In no part: PropFlags, which of the property ids 0 to 127 a property table (519's PropsHashtable<T>: a style's
// or an object's own property values) defines, the quick test before its keys are searched; written and read in
// the native form as a field of two 64-bit words. Written from its callers. Compiled only with -p:TryCore=1.
using System;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    /// <summary>A set of property ids (0 to 127).</summary>
    internal struct PropFlags
    {
        internal const int Capacity = 128;

        private ulong _low;
        private ulong _high;

        public bool GetPropDefined(int propKey)
        {
            if (propKey < 0 || propKey >= Capacity)
                return false;
            return propKey < 64 ? (_low & (1UL << propKey)) != 0 : (_high & (1UL << (propKey - 64))) != 0;
        }

        public void SetPropDefined(int propKey, bool value)
        {
            if (propKey < 0 || propKey >= Capacity)
                throw new ArgumentOutOfRangeException(nameof(propKey));
            if (propKey < 64)
                _low = value ? _low | (1UL << propKey) : _low & ~(1UL << propKey);
            else
                _high = value ? _high | (1UL << (propKey - 64)) : _high & ~(1UL << (propKey - 64));
        }

        public void Clear()
        {
            _low = 0;
            _high = 0;
        }

        /// <summary>Whether any id is in the set (an empty set is not written).</summary>
        public bool ShouldSerialize()
        {
            return _low != 0 || _high != 0;
        }

        internal void Write(NativeWriter writer)
        {
            writer.WriteUInt64(_low);
            writer.WriteUInt64(_high);
        }

        internal void Read(NativeReader reader)
        {
            _low = reader.ReadUInt64();
            _high = reader.ReadUInt64();
        }
    }

    internal static class PropFlagsNames
    {
        /// <summary>The set as a field.</summary>
        public static void Write(this NativeWriter writer, int fieldId, PropFlags value)
        {
            writer.WriteInt32(fieldId);
            value.Write(writer);
        }

        public static void Read(this NativeReader reader, ref PropFlags value)
        {
            value.Read(reader);
        }
    }
}
