// In no part: a length (017's Unit) in the binary form, as 519's RenderIndex writes and reads its entry indents
// (a.Write(id, unit, default) and a.Read(ref unit)): the length's text ("0.25in"), which Unit's string
// constructor reads back; nothing is written where it equals the default, and the reader then keeps the value it
// has. Without this overload the writer took Unit's conversion to a number, which throws for a length with units.
// Written from those callers.
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;

internal static class UnitNativeForm
{
    public static void Write(this NativeWriter writer, int fieldId, Unit value, Unit ignoreValue)
    {
        if (value != ignoreValue)
            writer.WriteStringField(fieldId, value.ToString());
    }

    public static void Read(this NativeReader reader, ref Unit value)
    {
        value = new Unit(reader.ReadString());
    }
}
