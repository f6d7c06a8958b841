// In no part: the names 519's recoveries give 019's NativeWriter's field writers (the barcode options' obfuscated
// m_* pairs of NativeReader's jxol, oox, lwdr, vvby, pvlo, gunl, m_a, qggh; the inputs' SerializeObject, the index's
// WriteList, the page layouts' NS_WriteCollection, the pictures' WriteObjectAsOle/WriteObjectSimple, the units'
// WriteValue), as extension methods over 019's: the same ids, the same skipping of default and empty values.
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using C1.FenleVel.NativeSerialization;

internal static class NativeWriterObfuscatedNames
{
    /// <summary>An enumeration's value, always written (read by jxol).</summary>
    public static void m_m(this NativeWriter writer, int fieldId, long value)
    {
        writer.WriteLongField(fieldId, value);
    }

    /// <summary>An enumeration's value, skipped at its default (read by jxol).</summary>
    public static void m_n(this NativeWriter writer, int fieldId, long value, long ignoreValue)
    {
        writer.WriteLongIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>An integer (read by oox).</summary>
    public static void m_f(this NativeWriter writer, int fieldId, int value)
    {
        writer.WriteInt32Field(fieldId, value);
    }

    /// <summary>A flag (read by lwdr).</summary>
    public static void m_k(this NativeWriter writer, int fieldId, bool value)
    {
        writer.WriteBooleanField(fieldId, value);
    }

    /// <summary>A flag, skipped at its default (read by lwdr).</summary>
    public static void m_l(this NativeWriter writer, int fieldId, bool value, bool ignoreValue)
    {
        writer.WriteBooleanIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>A number, skipped at its default (read by vvby).</summary>
    public static void m_p(this NativeWriter writer, int fieldId, double value, double ignoreValue)
    {
        writer.WriteDoubleIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>A text, always written (read by pvlo).</summary>
    public static void m_j(this NativeWriter writer, int fieldId, string value)
    {
        writer.WriteStringField(fieldId, value);
    }

    /// <summary>A text, skipped when empty (read by pvlo).</summary>
    public static void m_i(this NativeWriter writer, int fieldId, string value)
    {
        writer.WriteStringIfNotEmpty(fieldId, value);
    }

    /// <summary>A byte (read by gunl).</summary>
    public static void m_q(this NativeWriter writer, int fieldId, byte value)
    {
        writer.WriteByteField(fieldId, value);
    }

    /// <summary>An encoding by its code page (read by m_a).</summary>
    public static void m_e(this NativeWriter writer, int fieldId, Encoding value)
    {
        writer.WriteEncodingField(fieldId, value);
    }

    /// <summary>A nested object's fields, skipped when null (read in place by qggh).</summary>
    public static void m_am(this NativeWriter writer, int fieldId, IC1NativeSerializable value, bool writeType, bool writeNull)
    {
        writer.WriteObjectValueIfPresent(fieldId, value, writeType, writeNull);
    }

    /// <summary>An object of any type (with its type where asked), skipped when null.</summary>
    public static void SerializeObject(this NativeWriter writer, int fieldId, object value, bool writeType, bool writeNull)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, writeType, writeNull);
    }

    public static void WriteObjectSimple(this NativeWriter writer, int fieldId, object value, bool writeType, bool writeNull)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, writeType, writeNull);
    }

    /// <summary>An object written with its type, skipped when null.</summary>
    public static void WriteObject(this NativeWriter writer, int fieldId, object value)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, true, false);
    }

    /// <summary>A list through its serializer; an empty one is written only where <paramref name="allowEmpty"/>.</summary>
    public static void WriteList(this NativeWriter writer, int fieldId, IList value, SerializeContext context, bool allowEmpty)
    {
        if (allowEmpty && value != null && value.Count == 0)
            writer.WriteObjectWithContextField(fieldId, value, context, false, false, false);
        else
            writer.WriteObjectListField(fieldId, value, context, false);
    }

    public static void NS_WriteCollection(this NativeWriter writer, int fieldId, IList value, SerializeContext context, bool writeType)
    {
        writer.WriteObjectListField(fieldId, value, context, writeType);
    }

    /// <summary>A picture stored whole (a metafile's content), skipped when null.</summary>
    public static void WriteObjectAsOle(this NativeWriter writer, int fieldId, Image value)
    {
        writer.WriteImageIfPresent(fieldId, value);
    }

    /// <summary>An object in sequence (no id), with its type where asked (519's index entry occurrence).</summary>
    public static void WriteObject(this NativeWriter writer, object value, bool writeType, bool writeNull)
    {
        writer.WriteObjectValue(value, writeType, writeNull);
    }

    /// <summary>A byte in sequence (no id).</summary>
    public static void Write(this NativeWriter writer, byte value)
    {
        writer.WriteByte(value);
    }

    /// <summary>A value of a serializable structure, in place (no id: read back in order by ReadValue).</summary>
    public static void WriteValue<T>(this NativeWriter writer, T value) where T : IC1NativeSerializable
    {
        writer.WriteSerializable(value);
    }
}
