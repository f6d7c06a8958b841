// In no part: a byte array in the C1WriterBase/C1ReaderBase form, written from its caller (155's RDL chart,
// RenderRdlChart, keeps its chart's data so): the bytes as one base-64 text property, none written for a null
// array.
using System;

namespace C1.FenleVel.NativeSerialization
{
    internal static class ReportNativeValues
    {
        public static void WriteByteArrayProp(this C1WriterBase writer, int propId, byte[] value)
        {
            if (value != null)
                writer.WriteStringProp(propId, Convert.ToBase64String(value));
        }

        public static byte[] ReadByteArray(this C1ReaderBase reader)
        {
            return Convert.FromBase64String(reader.ReadString());
        }
    }
}
