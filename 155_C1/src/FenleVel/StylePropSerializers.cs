// In no part: Style's property-value serializers, which 019's C1PrintDocument registers under their aliases (3 to
// 20) for the binary form: how a style's value of each kind is written and read (flags, numbers, texts, colours,
// lengths and enumerations as values; lines, pictures, hyperlink looks and brushes as objects with their type;
// a font as its invariant text, which the style makes a font again once it has its owner, as for the XML form).
// Each hands what it read to the reading context under the property's index, as 019's type serializers do.
using System;
using System.Drawing;

namespace C1.FenleVel
{
    public partial class Style
    {
        /// <summary>Writes and reads one kind of a style's values.</summary>
        internal abstract class PropSerializer : SerializeContext
        {
            protected abstract void WriteValue(NativeWriter writer, object value);

            protected abstract object ReadValue(NativeReader reader, Type t);

            public override void Write(NativeWriter writer, object value, bool forceNoReference)
            {
                WriteValue(writer, value);
            }

            public override void Read(NativeReader reader, Type t, int index, ref object value)
            {
                value = ReadValue(reader, t);
                reader.Context.SetPropValue(index, value);
            }
        }

        /// <summary>A value the writer and reader have a form for.</summary>
        internal abstract class ValuePropSerializer<T> : PropSerializer
        {
            private readonly Action<NativeWriter, T> _write;
            private readonly Func<NativeReader, T> _read;

            protected ValuePropSerializer(Action<NativeWriter, T> write, Func<NativeReader, T> read)
            {
                _write = write;
                _read = read;
            }

            protected override void WriteValue(NativeWriter writer, object value)
            {
                _write(writer, (T)value);
            }

            protected override object ReadValue(NativeReader reader, Type t)
            {
                return _read(reader);
            }
        }

        /// <summary>An enumeration's value, as a number.</summary>
        internal abstract class EnumPropSerializer<TEnum> : PropSerializer where TEnum : struct
        {
            protected override void WriteValue(NativeWriter writer, object value)
            {
                writer.WriteLongValue(Convert.ToInt64(value));
            }

            protected override object ReadValue(NativeReader reader, Type t)
            {
                return Enum.ToObject(typeof(TEnum), reader.ReadLongValue());
            }
        }

        /// <summary>An object written with its type (a null one as null).</summary>
        internal abstract class ObjectPropSerializer<T> : PropSerializer where T : class
        {
            protected override void WriteValue(NativeWriter writer, object value)
            {
                writer.WriteObjectValue(value, true, true);
            }

            protected override object ReadValue(NativeReader reader, Type t)
            {
                return (T)reader.ReadObjectWithContext(null, null, typeof(T));
            }
        }

        internal sealed class BoolPropSerializer : ValuePropSerializer<bool>
        {
            public BoolPropSerializer() : base((w, v) => w.WriteBoolean(v), r => r.ReadBoolean()) { }
        }

        internal sealed class IntPropSerializer : ValuePropSerializer<int>
        {
            public IntPropSerializer() : base((w, v) => w.WriteInt32(v), r => r.ReadInt32()) { }
        }

        internal sealed class FloatPropSerializer : ValuePropSerializer<float>
        {
            public FloatPropSerializer() : base((w, v) => w.WriteSingle(v), r => r.ReadSingle()) { }
        }

        internal sealed class StringPropSerializer : ValuePropSerializer<string>
        {
            public StringPropSerializer() : base((w, v) => w.WriteString(v), r => r.ReadString()) { }
        }

        internal sealed class ColorPropSerializer : ValuePropSerializer<Color>
        {
            public ColorPropSerializer() : base((w, v) => w.WriteColor(v), r => r.ReadColor()) { }
        }

        internal sealed class LengthBasePropSerializer : ValuePropSerializer<LengthBase>
        {
            public LengthBasePropSerializer() : base((w, v) => w.WriteLength(v), r => r.ReadLength()) { }
        }

        /// <summary>A font as its invariant text (019's FontSerializer).</summary>
        internal sealed class FontPropSerializer : ValuePropSerializer<object>
        {
            public FontPropSerializer() : base((w, v) => FontSerializer.Instance.Write(w, v, false), r => r.ReadString()) { }
        }

        internal sealed class ImageAlignHorzEnumPropSerializer : EnumPropSerializer<ImageAlignHorzEnum> { }

        internal sealed class ImageAlignVertEnumPropSerializer : EnumPropSerializer<ImageAlignVertEnum> { }

        internal sealed class AlignHorzEnumPropSerializer : EnumPropSerializer<AlignHorzEnum> { }

        internal sealed class AlignVertEnumPropSerializer : EnumPropSerializer<AlignVertEnum> { }

        internal sealed class TextPositionEnumPropSerializer : EnumPropSerializer<TextPositionEnum> { }

        internal sealed class FlowAlignEnumPropSerializer : EnumPropSerializer<FlowAlignEnum> { }

        internal sealed class WordWrapModePropSerializer : EnumPropSerializer<WordWrapMode> { }

        internal sealed class LineDefPropSerializer : ObjectPropSerializer<LineDef> { }

        internal sealed class DictionaryImageLinkPropSerializer : ObjectPropSerializer<DictionaryImageLink> { }

        internal sealed class C1HyperlinkTextAttrsPropSerializer : ObjectPropSerializer<C1HyperlinkTextAttrs> { }

        internal sealed class BrushPropSerializer : ObjectPropSerializer<Brush> { }
    }
}
