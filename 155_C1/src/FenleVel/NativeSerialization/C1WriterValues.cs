// In no part: the values 155's report field (RenderFieldOw: its border colour, a WPF colour, and its line width)
// writes to and reads from the C1WriterBase/C1ReaderBase form, over their property writers: a colour as its ARGB
// number, a double as its 64 bits (as a date is written as its binary long).
using System;

namespace C1.FenleVel.NativeSerialization
{
    internal static class C1WriterValues
    {
        /// <summary>A WPF colour as its ARGB number; the default is not written.</summary>
        public static void WriteWpfColorProp(this C1WriterBase writer, int propId, System.Windows.Media.Color value, System.Windows.Media.Color defaultValue)
        {
            if (value != defaultValue)
                writer.WriteIntProp(propId, (value.A << 24) | (value.R << 16) | (value.G << 8) | value.B);
        }

        public static System.Windows.Media.Color ReadWpfColor(this C1ReaderBase reader)
        {
            int argb = reader.ReadInt();
            return System.Windows.Media.Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>A double as its 64 bits; the default is not written.</summary>
        public static void WriteDoubleProp(this C1WriterBase writer, int propId, double value, double defaultValue)
        {
            if (value != defaultValue)
                writer.WriteEnumProp(propId, BitConverter.DoubleToInt64Bits(value));
        }

        public static double ReadDouble(this C1ReaderBase reader)
        {
            return BitConverter.Int64BitsToDouble(reader.ReadEnum());
        }
    }
}
