// In no part: the names the engine's other recoveries of the native serialization give 019's NativeWriter and
// NativeReader (519's input controls, print and export actions, page layouts, index, areas and resolved pages:
// Serialize/Deserialize..., SerializeV/SerializeVerEx/DeserializeWithVer, NS_WriteBool/NS_ReadObject,
// Write/Read/ReadObject), as extension methods over 019's field
// writers and readers: the same ids, the same skipping of default and empty values. The names that are
// properties (currentPID, Context) and the obfuscated ones stay unjoined.
using System;
using System.Collections;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;

/// <summary>The other recoveries' names of 019's writer's fields.</summary>
internal static class NativeWriterNames
{
    /// <summary>A string field, skipped when null or empty.</summary>
    public static void Serialize(this NativeWriter writer, int fieldId, string value)
    {
        writer.WriteStringIfNotEmpty(fieldId, value);
    }

    /// <summary>An integer field, skipped at its default.</summary>
    public static void Serialize(this NativeWriter writer, int fieldId, int value, int ignoreValue)
    {
        writer.WriteInt32IfChanged(fieldId, value, ignoreValue);
    }

    public static void Serialize(this NativeWriter writer, int fieldId, bool value, bool ignoreValue)
    {
        writer.WriteBooleanIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>A list field through its serializer, skipped when empty.</summary>
    public static void Serialize(this NativeWriter writer, int fieldId, IList value, SerializeContext context, bool writeType)
    {
        writer.WriteObjectListField(fieldId, value, context, writeType);
    }

    public static void Write(this NativeWriter writer, int fieldId, string value)
    {
        writer.WriteStringIfNotEmpty(fieldId, value);
    }

    public static void Write(this NativeWriter writer, int fieldId, int value, int ignoreValue)
    {
        writer.WriteInt32IfChanged(fieldId, value, ignoreValue);
    }

    public static void Write(this NativeWriter writer, int fieldId, double value, double ignoreValue)
    {
        writer.WriteDoubleIfChanged(fieldId, value, ignoreValue);
    }

    public static void Write(this NativeWriter writer, int fieldId, char value, char ignoreValue)
    {
        writer.WriteCharIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>A style field, written with its type when it holds anything.</summary>
    public static void Write(this NativeWriter writer, int fieldId, Style value)
    {
        writer.WriteStyleIfSerializable(fieldId, value);
    }

    public static void Write(this NativeWriter writer, int fieldId, int[] value)
    {
        writer.WriteInt32ArrayField(fieldId, value);
    }

    /// <summary>A render object the writer's owner refers to (a table area's header rows and columns are among
    /// its children): written as a reference, skipped when null.</summary>
    public static void Write(this NativeWriter writer, int fieldId, RenderObject value)
    {
        writer.WriteReferenceIfPresent(fieldId, value);
    }

    public static void Write(this NativeWriter writer, int fieldId, IList value, SerializeContext context, bool writeType)
    {
        writer.WriteObjectListField(fieldId, value, context, writeType);
    }

    /// <summary>019's binding's shorter forms: a serializable object's field without its type, a list field
    /// without the items' types.</summary>
    public static void WriteObjectValueField(this NativeWriter writer, int fieldId, C1.FenleVel.NativeSerialization.IC1NativeSerializable value)
    {
        writer.WriteObjectValueField(fieldId, value, false, false);
    }

    public static void WriteObjectListField(this NativeWriter writer, int fieldId, IList value, SerializeContext context)
    {
        writer.WriteObjectListField(fieldId, value, context, false);
    }

    /// <summary>An object field of any type (written with it), skipped when null.</summary>
    public static void WriteObjectFlagsIfPresent(this NativeWriter writer, int fieldId, object value)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, true, false);
    }

    /// <summary>An object field (with its type where asked), skipped when null.</summary>
    public static void SerializeVerEx(this NativeWriter writer, int fieldId, object value, bool writeType, bool writeNull)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, writeType, writeNull);
    }

    public static void SerializeV(this NativeWriter writer, int fieldId, double value)
    {
        writer.WriteDoubleField(fieldId, value);
    }

    public static void SerializeV(this NativeWriter writer, int fieldId, DateTime value)
    {
        writer.WriteDateTimeField(fieldId, value);
    }

    public static void SerializeV(this NativeWriter writer, int fieldId, string value)
    {
        writer.WriteStringField(fieldId, value);
    }

    public static void NS_WriteBool(this NativeWriter writer, int fieldId, bool value, bool ignoreValue)
    {
        writer.WriteBooleanIfChanged(fieldId, value, ignoreValue);
    }

    /// <summary>An object field (with its type where asked), skipped when null.</summary>
    public static void NS_WriteObject(this NativeWriter writer, int fieldId, object value, bool writeType, bool writeNull)
    {
        writer.WriteObjectFlagsIfPresent(fieldId, value, writeType, writeNull);
    }
}

/// <summary>The other recoveries' names of 019's reader's values (the reader stands on the field they read).</summary>
internal static class NativeReaderNames
{
    public static string DeserializeString(this NativeReader reader)
    {
        return reader.ReadString();
    }

    public static int DeserializeInt32(this NativeReader reader)
    {
        return reader.ReadInt32();
    }

    public static bool DeserializeBool(this NativeReader reader)
    {
        return reader.ReadBoolean();
    }

    public static double DeserializeDouble(this NativeReader reader)
    {
        return reader.ReadDouble();
    }

    public static DateTime DeserializeDateTime(this NativeReader reader)
    {
        return reader.ReadDateTime();
    }

    /// <summary>An object (read into <paramref name="value"/> where the kind fills one in place).</summary>
    public static object DeserializeObject(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    /// <summary>019's binding's shorter forms: an object read (in place where it is there) of any type.</summary>
    public static object ReadObjectWithContext(this NativeReader reader, object value)
    {
        return reader.ReadObjectWithContext(value, null, null);
    }

    public static object ReadObjectWithContext(this NativeReader reader, object value, SerializeContext context)
    {
        return reader.ReadObjectWithContext(value, context, null);
    }

    public static object DeserializeWithVer(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    public static bool NS_ReadBool(this NativeReader reader)
    {
        return reader.ReadBoolean();
    }

    public static object NS_ReadObject(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    public static object ReadObject(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    /// <summary>An object of any type, written with it.</summary>
    public static object ReadObject(this NativeReader reader)
    {
        return reader.ReadObjectWithContext(null, null, null);
    }

    public static object Read(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    public static void Read(this NativeReader reader, ref int value)
    {
        value = reader.ReadInt32();
    }

    public static void Read(this NativeReader reader, ref double value)
    {
        value = reader.ReadDouble();
    }

    public static int ReadInt(this NativeReader reader)
    {
        return reader.ReadInt32();
    }
}
