using System;

internal partial class BinaryArrayOperation : OperationBase {
    /// <summary>
    /// Runs exactly one typed routine for the type triple (f[0].Type, f[1].Type, g.Type), or none
    /// when the triple is not listed. The branches are ordered like three nested loops: f[0]
    /// outermost, then f[1], then g. Each level walks the same sequence: long, int, short, sbyte,
    /// byte, char, double, float, decimal. That gives 9 × 9 × 9 = 729 branches, and the first match
    /// wins. Any new branch must go before the point where its triple would otherwise match, or it
    /// will never be reached.
    /// </summary>
    internal override void process() {
        // An empty f returns before any indexing, so no buffer is allocated and no routine runs.
        // Once f is non-empty, every condition reads both f[0] and f[1], so a non-empty f must
        // hold at least two entries. g is read on every branch and must not be null.
        if (this.f.Length == 0) {
            return;
        }
        // Every branch tests all three types. Two branches can share the first two types and still
        // differ on the third, so dropping the g.Type test would send every result type to the
        // first routine for that input pair.
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            // Each call allocates three new zero-filled arrays of 100,000 elements, so the
            // routines start from all-zero inputs on every run. For long, 100,000 × 8 bytes =
            // 800,000 bytes per buffer, about 2.4 MB for the three. Every array here, even
            // byte[100000], is over the 85,000-byte threshold, so the runtime places it on the
            // large object heap.
            this.CombineLongLongToLong(new long[100000], new long[100000], new long[100000]);
            // Each branch returns right after its call, so at most one routine runs per process()
            // call even though the later tests are independent ifs.
            return;
        }
        // Only the result type differs from the branch above. The nine branches from here through
        // the decimal result cover every g for the (long, long) pair.
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            this.CombineLongLongToInt(new long[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            this.CombineLongLongToShort(new long[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            this.CombineLongLongToSByte(new long[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            this.CombineLongLongToByte(new long[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            this.CombineLongLongToChar(new long[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            this.CombineLongLongToDouble(new long[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            this.CombineLongLongToFloat(new long[100000], new long[100000], new float[100000]);
            return;
        }
        // decimal buffers are the largest here: 100,000 × 16 bytes = 1.6 MB each.
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            this.CombineLongLongToDecimal(new long[100000], new long[100000], new decimal[100000]);
            return;
        }
        // Start of the (long, int) block. The second input changes, and the result type again
        // cycles through all nine types.
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            this.CombineLongIntToLong(new long[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            this.CombineLongIntToInt(new long[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            this.CombineLongIntToShort(new long[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            this.CombineLongIntToSByte(new long[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            this.CombineLongIntToByte(new long[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            this.CombineLongIntToChar(new long[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            this.CombineLongIntToDouble(new long[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            this.CombineLongIntToFloat(new long[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            this.CombineLongIntToDecimal(new long[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            this.CombineLongShortToLong(new long[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            this.CombineLongShortToInt(new long[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            this.CombineLongShortToShort(new long[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            this.CombineLongShortToSByte(new long[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            this.CombineLongShortToByte(new long[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            this.CombineLongShortToChar(new long[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            this.CombineLongShortToDouble(new long[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            this.CombineLongShortToFloat(new long[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            this.CombineLongShortToDecimal(new long[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            this.CombineLongSByteToLong(new long[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            this.CombineLongSByteToInt(new long[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            this.CombineLongSByteToShort(new long[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            // From here the called names change style, but the argument order stays the same:
            // f[0]'s buffer first, f[1]'s buffer second, g's buffer last.
            this.ProcessLongSbyteSbyte(new long[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            this.ProcessLongSbyteByte(new long[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            this.ProcessLongSbyteChar(new long[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            this.ProcessLongSbyteDouble(new long[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            this.ProcessLongSbyteFloat(new long[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            this.ProcessLongSbyteDecimal(new long[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            this.ProcessLongByteLong(new long[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            this.ProcessLongByteInt(new long[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            this.ProcessLongByteShort(new long[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            this.ProcessLongByteSbyte(new long[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            this.ProcessLongByteByte(new long[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            this.ProcessLongByteChar(new long[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            this.ProcessLongByteDouble(new long[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            this.ProcessLongByteFloat(new long[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            this.ProcessLongByteDecimal(new long[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            this.ProcessLongCharLong(new long[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            this.ProcessLongCharInt(new long[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            this.ProcessLongCharShort(new long[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            this.ProcessLongCharSbyte(new long[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            this.ProcessLongCharByte(new long[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            this.ProcessLongCharChar(new long[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            this.ProcessLongCharDouble(new long[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            this.ProcessLongCharFloat(new long[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            this.ProcessLongCharDecimal(new long[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            this.ProcessLongDoubleLong(new long[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            this.ProcessLongDoubleInt(new long[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            this.ProcessLongDoubleShort(new long[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            this.ProcessLongDoubleSbyte(new long[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            this.ProcessLongDoubleByte(new long[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            this.ProcessLongDoubleChar(new long[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            this.ApplyLongDoubleToDouble(new long[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            this.ApplyLongDoubleToFloat(new long[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            this.ApplyLongDoubleToDecimal(new long[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            // Some routines are called through the class name and others through this. The call
            // form has no effect on which branch is selected.
            BinaryArrayOperation.ApplyLongFloatToLong(new long[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            this.ApplyLongFloatToInt(new long[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            this.ApplyLongFloatToShort(new long[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            this.ApplyLongFloatToSByte(new long[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            this.ApplyLongFloatToByte(new long[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            this.ApplyLongFloatToChar(new long[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            this.ApplyLongFloatToDouble(new long[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            this.ApplyLongFloatToFloat(new long[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            this.ApplyLongFloatToDecimal(new long[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            this.ApplyLongDecimalToLong(new long[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            this.ApplyLongDecimalToInt(new long[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            this.ApplyLongDecimalToShort(new long[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            this.ApplyLongDecimalToSByte(new long[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            this.ApplyLongDecimalToByte(new long[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyLongDecimalToChar(new long[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyLongDecimalToDouble(new long[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyLongDecimalToFloat(new long[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(long) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyLongDecimalToDecimal(new long[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the int-first group. Every triple whose f[0] is long has been tested above, so
        // an (int, …, …) triple reaches this point only after 81 failed tests.
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyIntLongToLong(new int[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyIntLongToInt(new int[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyIntLongToShort(new int[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyIntLongToSByte(new int[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyIntLongToByte(new int[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyIntLongToChar(new int[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyIntLongToDouble(new int[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyIntLongToFloat(new int[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyIntLongToDecimal(new int[100000], new long[100000], new decimal[100000]);
            return;
        }
        // (int, int) block. Both inputs are int buffers, and the result buffer type alone chooses
        // among the nine routines below.
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntIntToLong(new int[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntIntToInt(new int[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntIntToShort(new int[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntIntToSByte(new int[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntIntToByte(new int[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntIntToChar(new int[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntIntToDouble(new int[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntIntToFloat(new int[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntIntToDecimal(new int[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntShortToLong(new int[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntShortToInt(new int[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntShortToShort(new int[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntShortToSByte(new int[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntShortToByte(new int[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntShortToChar(new int[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntShortToDouble(new int[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntShortToFloat(new int[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntShortToDecimal(new int[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntSByteToLong(new int[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntSByteToInt(new int[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntSByteToShort(new int[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntSByteToSByte(new int[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntSByteToByte(new int[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntSByteToChar(new int[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntSByteToDouble(new int[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntSByteToFloat(new int[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntSByteToDecimal(new int[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntByteToLong(new int[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntByteToInt(new int[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntByteShort(new int[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntByteSByte(new int[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntByteByte(new int[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntByteChar(new int[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntByteDouble(new int[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntByteFloat(new int[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntByteDecimal(new int[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntCharLong(new int[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntCharInt(new int[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntCharShort(new int[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntCharSByte(new int[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntCharByte(new int[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntCharChar(new int[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntCharDouble(new int[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntCharFloat(new int[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntCharDecimal(new int[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntDoubleLong(new int[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntDoubleInt(new int[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntDoubleShort(new int[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntDoubleSByte(new int[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntDoubleByte(new int[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessIntDoubleChar(new int[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessIntDoubleDouble(new int[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessIntDoubleFloat(new int[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessIntDoubleDecimal(new int[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessIntFloatLong(new int[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessIntFloatInt(new int[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessIntFloatShort(new int[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessIntFloatSByte(new int[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessIntFloatByte(new int[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyIntFloatChar(new int[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyIntFloatDouble(new int[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyIntFloatFloat(new int[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyIntFloatDecimal(new int[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyIntDecimalLong(new int[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyIntDecimalInt(new int[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyIntDecimalShort(new int[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyIntDecimalSByte(new int[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyIntDecimalByte(new int[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyIntDecimalChar(new int[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyIntDecimalDouble(new int[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyIntDecimalFloat(new int[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(int) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyIntDecimalDecimal(new int[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the short-first group, the third of the nine f[0] groups.
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyShortLongLong(new short[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyShortLongInt(new short[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyShortLongShort(new short[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyShortLongSByte(new short[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyShortLongByte(new short[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyShortLongChar(new short[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyShortLongDouble(new short[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyShortLongFloat(new short[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyShortLongDecimal(new short[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyShortIntLong(new short[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyShortIntInt(new short[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyShortIntShort(new short[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyShortIntSByte(new short[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyShortIntByte(new short[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyShortIntChar(new short[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyShortIntDouble(new short[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyShortIntFloat(new short[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessShortIntDecimal(new short[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessShortShortLong(new short[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessShortShortInt(new short[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessShortShortShort(new short[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessShortShortSByte(new short[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessShortShortByte(new short[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessShortShortChar(new short[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessShortShortDouble(new short[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessShortShortFloat(new short[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessShortShortDecimal(new short[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessShortSByteLong(new short[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessShortSByteInt(new short[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessShortSByteShort(new short[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessShortSByteSByte(new short[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessShortSByteByte(new short[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessShortSByteChar(new short[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessShortSByteDouble(new short[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessShortSByteFloat(new short[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessShortSByteDecimal(new short[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessShortByteLong(new short[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessShortByteInt(new short[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessShortByteShort(new short[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessShortByteSByte(new short[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessShortByteByte(new short[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessShortByteChar(new short[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessShortByteDouble(new short[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessShortByteFloat(new short[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessShortByteDecimal(new short[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessShortCharLong(new short[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessShortCharInt(new short[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.CombineInt16CharIntoInt16(new short[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.CombineInt16CharIntoSByte(new short[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.CombineInt16CharIntoByte(new short[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.CombineInt16CharIntoChar(new short[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.CombineInt16CharIntoDouble(new short[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.CombineInt16CharIntoSingle(new short[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.CombineInt16CharIntoDecimal(new short[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.CombineInt16DoubleIntoInt64(new short[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.CombineInt16DoubleIntoInt32(new short[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.CombineInt16DoubleIntoInt16(new short[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.CombineInt16DoubleIntoSByte(new short[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.CombineInt16DoubleIntoByte(new short[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.CombineInt16DoubleIntoChar(new short[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.CombineInt16DoubleIntoDouble(new short[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.CombineInt16DoubleIntoSingle(new short[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.CombineInt16DoubleIntoDecimal(new short[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.CombineInt16SingleIntoInt64(new short[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.CombineInt16SingleIntoInt32(new short[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.CombineInt16SingleIntoInt16(new short[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.CombineInt16SingleIntoSByte(new short[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.CombineInt16SingleIntoByte(new short[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.CombineInt16SingleIntoChar(new short[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.CombineInt16SingleIntoDouble(new short[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.CombineInt16SingleIntoSingle(new short[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.CombineInt16SingleIntoDecimal(new short[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.CombineInt16DecimalIntoInt64(new short[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.CombineInt16DecimalIntoInt32(new short[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.CombineInt16DecimalIntoInt16(new short[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.CombineInt16DecimalIntoSByte(new short[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.CombineInt16DecimalIntoByte(new short[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunShortDecimalToChar(new short[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunShortDecimalToDouble(new short[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunShortDecimalToFloat(new short[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(short) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunShortDecimalToDecimal(new short[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the sbyte-first group.
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSByteLongToLong(new sbyte[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSByteLongToInt(new sbyte[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSByteLongToShort(new sbyte[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSByteLongToSByte(new sbyte[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSByteLongToByte(new sbyte[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSByteLongToChar(new sbyte[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSByteLongToDouble(new sbyte[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunSByteLongToFloat(new sbyte[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunSByteLongToDecimal(new sbyte[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSByteIntToLong(new sbyte[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSByteIntToInt(new sbyte[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSByteIntToShort(new sbyte[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSByteIntToSByte(new sbyte[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSByteIntToByte(new sbyte[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSByteIntToChar(new sbyte[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSByteIntToDouble(new sbyte[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunSByteIntToFloat(new sbyte[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunSByteIntToDecimal(new sbyte[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSByteShortToLong(new sbyte[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSByteShortToInt(new sbyte[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSByteShortToShort(new sbyte[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSByteShortToSByte(new sbyte[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSByteShortToByte(new sbyte[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSByteShortToChar(new sbyte[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSByteShortToDouble(new sbyte[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSByteInt16ToSingle(new sbyte[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSByteInt16ToDecimal(new sbyte[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSByteSByteToInt64(new sbyte[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSByteSByteToInt32(new sbyte[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSByteSByteToInt16(new sbyte[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSByteSByteToSByte(new sbyte[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSByteSByteToByte(new sbyte[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSByteSByteToChar(new sbyte[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSByteSByteToDouble(new sbyte[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSByteSByteToSingle(new sbyte[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSByteSByteToDecimal(new sbyte[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSByteByteToInt64(new sbyte[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSByteByteToInt32(new sbyte[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSByteByteToInt16(new sbyte[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSByteByteToSByte(new sbyte[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSByteByteToByte(new sbyte[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSByteByteToChar(new sbyte[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSByteByteToDouble(new sbyte[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSByteByteToSingle(new sbyte[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSByteByteToDecimal(new sbyte[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSByteCharToInt64(new sbyte[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSByteCharToInt32(new sbyte[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSByteCharToInt16(new sbyte[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSByteCharToSByte(new sbyte[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSByteCharToByte(new sbyte[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSByteCharToChar(new sbyte[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSByteCharToDouble(new sbyte[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSByteCharToSingle(new sbyte[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSByteCharToDecimal(new sbyte[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSbyteDoubleToLong(new sbyte[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSbyteDoubleToInt(new sbyte[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSbyteDoubleToShort(new sbyte[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSbyteDoubleToSbyte(new sbyte[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSbyteDoubleToByte(new sbyte[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSbyteDoubleToChar(new sbyte[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSbyteDoubleToDouble(new sbyte[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSbyteDoubleToFloat(new sbyte[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSbyteDoubleToDecimal(new sbyte[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSbyteFloatToLong(new sbyte[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSbyteFloatToInt(new sbyte[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSbyteFloatToShort(new sbyte[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSbyteFloatToSbyte(new sbyte[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSbyteFloatToByte(new sbyte[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSbyteFloatToChar(new sbyte[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSbyteFloatToDouble(new sbyte[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSbyteFloatToFloat(new sbyte[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSbyteFloatToDecimal(new sbyte[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessSbyteDecimalToLong(new sbyte[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessSbyteDecimalToInt(new sbyte[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessSbyteDecimalToShort(new sbyte[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessSbyteDecimalToSbyte(new sbyte[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessSbyteDecimalToByte(new sbyte[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessSbyteDecimalToChar(new sbyte[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessSbyteDecimalToDouble(new sbyte[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessSbyteDecimalToFloat(new sbyte[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(sbyte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessSbyteDecimalToDecimal(new sbyte[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the byte-first group. byte[100000] is 100,000 bytes, still above the
        // large-object threshold.
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessByteLongToLong(new byte[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessByteLongToInt(new byte[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            // The called name here does not mention the byte first input. Only the argument types
            // show that f[0] is byte in this block.
            BinaryArrayOperation.PumpLongToShort(new byte[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.PumpLongToSByte(new byte[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.PumpLongToByte(new byte[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.PumpLongToChar(new byte[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.PumpLongToDouble(new byte[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.PumpLongToSingle(new byte[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.PumpLongToDecimal(new byte[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.PumpIntToLong(new byte[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.PumpIntToInt(new byte[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.PumpIntToShort(new byte[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.PumpIntToSByte(new byte[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.PumpIntToByte(new byte[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.PumpIntToChar(new byte[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.PumpIntToDouble(new byte[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.PumpIntToSingle(new byte[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.PumpIntToDecimal(new byte[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.PumpShortToLong(new byte[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.PumpShortToInt(new byte[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.PumpShortToShort(new byte[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.PumpShortToSByte(new byte[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.PumpShortToByte(new byte[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.PumpShortToChar(new byte[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.PumpShortToDouble(new byte[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.PumpShortToSingle(new byte[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.PumpShortToDecimal(new byte[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.PumpSByteToLong(new byte[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.PumpSByteToInt(new byte[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.PumpSByteToShort(new byte[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.PumpSByteToSByte(new byte[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyBytesSbytesToBytes(new byte[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyBytesSbytesToChars(new byte[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyBytesSbytesToDoubles(new byte[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyBytesSbytesToFloats(new byte[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyBytesSbytesToDecimals(new byte[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyBytesBytesToLongs(new byte[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyBytesBytesToInts(new byte[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyBytesBytesToShorts(new byte[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyBytesBytesToSbytes(new byte[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyBytesBytesToBytes(new byte[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyBytesBytesToChars(new byte[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyBytesBytesToDoubles(new byte[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyBytesBytesToFloats(new byte[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyBytesBytesToDecimals(new byte[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyBytesCharsToLongs(new byte[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyBytesCharsToInts(new byte[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyBytesCharsToShorts(new byte[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyBytesCharsToSbytes(new byte[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyBytesCharsToBytes(new byte[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyBytesCharsToChars(new byte[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyBytesCharsToDoubles(new byte[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyBytesCharsToFloats(new byte[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyBytesCharsToDecimals(new byte[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyBytesDoublesToLongs(new byte[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyBytesDoublesToInts(new byte[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyBytesDoublesToShorts(new byte[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyBytesDoublesToSbytes(new byte[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyBytesDoublesToBytes(new byte[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyBytesDoublesToChars(new byte[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunBytesDoublesToDoubles(new byte[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunBytesDoublesToFloats(new byte[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunBytesDoublesToDecimals(new byte[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunBytesFloatsToLongs(new byte[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunBytesFloatsToInts(new byte[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunBytesFloatsToShorts(new byte[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunBytesFloatsToSBytes(new byte[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunBytesFloatsToBytes(new byte[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunBytesFloatsToChars(new byte[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunBytesFloatsToDoubles(new byte[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunBytesFloatsToFloats(new byte[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunBytesFloatsToDecimals(new byte[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunBytesDecimalsToLongs(new byte[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunBytesDecimalsToInts(new byte[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunBytesDecimalsToShorts(new byte[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunBytesDecimalsToSBytes(new byte[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunBytesDecimalsToBytes(new byte[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunBytesDecimalsToChars(new byte[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunBytesDecimalsToDoubles(new byte[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunBytesDecimalsToFloats(new byte[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(byte) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunBytesDecimalsToDecimals(new byte[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the char-first group. char is treated like the numeric types: its buffers are
        // 100,000 × 2 bytes = 200,000 bytes.
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunCharsLongsToLongs(new char[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunCharsLongsToInts(new char[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunCharsLongsToShorts(new char[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunCharsLongsToSBytes(new char[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunCharsLongsToBytes(new char[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunCharsLongsToChars(new char[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunCharsLongsToDoubles(new char[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunCharsLongsToFloats(new char[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunCharsLongsToDecimals(new char[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunCharIntLong(new char[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunCharIntInt(new char[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunCharIntShort(new char[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunCharIntSbyte(new char[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunCharIntByte(new char[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunCharIntChar(new char[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunCharIntDouble(new char[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunCharIntFloat(new char[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunCharIntDecimal(new char[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunCharShortLong(new char[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunCharShortInt(new char[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunCharShortShort(new char[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunCharShortSbyte(new char[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunCharShortByte(new char[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunCharShortChar(new char[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunCharShortDouble(new char[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunCharShortFloat(new char[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunCharShortDecimal(new char[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunCharSbyteLong(new char[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunCharSbyteInt(new char[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunCharSbyteShort(new char[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunCharSbyteSbyte(new char[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunCharSbyteByte(new char[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunCharSbyteChar(new char[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunCharSbyteDouble(new char[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunCharSbyteFloat(new char[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunCharSbyteDecimal(new char[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunCharByteLong(new char[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunCharByteInt(new char[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyCharByteToShort(new char[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyCharByteToSByte(new char[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyCharByteToByte(new char[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyCharByteToChar(new char[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyCharByteToDouble(new char[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyCharByteToFloat(new char[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyCharByteToDecimal(new char[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyCharCharToLong(new char[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyCharCharToInt(new char[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyCharCharToShort(new char[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyCharCharToSByte(new char[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyCharCharToByte(new char[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyCharCharToChar(new char[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyCharCharToDouble(new char[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyCharCharToFloat(new char[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyCharCharToDecimal(new char[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyCharDoubleToLong(new char[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyCharDoubleToInt(new char[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyCharDoubleToShort(new char[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyCharDoubleToSByte(new char[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyCharDoubleToByte(new char[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyCharDoubleToChar(new char[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyCharDoubleToDouble(new char[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyCharDoubleToFloat(new char[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyCharDoubleToDecimal(new char[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyCharFloatToLong(new char[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyCharFloatToInt(new char[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyCharFloatToShort(new char[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyCharFloatToSByte(new char[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyCharFloatToByte(new char[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessCharFloatToChar(new char[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessCharFloatToDouble(new char[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessCharFloatToFloat(new char[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessCharFloatToDecimal(new char[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessCharDecimalToLong(new char[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessCharDecimalToInt(new char[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessCharDecimalToShort(new char[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessCharDecimalToSByte(new char[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessCharDecimalToByte(new char[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessCharDecimalToChar(new char[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessCharDecimalToDouble(new char[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessCharDecimalToFloat(new char[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(char) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessCharDecimalToDecimal(new char[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the double-first group.
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDoubleLongToLong(new double[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDoubleLongToInt(new double[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDoubleLongToShort(new double[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDoubleLongToSByte(new double[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessDoubleLongToByte(new double[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessDoubleLongToChar(new double[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDoubleLongToDouble(new double[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDoubleLongToFloat(new double[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessDoubleLongToDecimal(new double[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDoubleIntToLong(new double[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDoubleIntToInt(new double[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDoubleIntToShort(new double[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDoubleIntToSByte(new double[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessDoubleIntToByte(new double[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessDoubleIntToChar(new double[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDoubleIntToDouble(new double[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDoubleIntToFloat(new double[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDoubleIntDecimal(new double[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDoubleShortLong(new double[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDoubleShortInt(new double[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyDoubleShortShort(new double[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyDoubleShortSByte(new double[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyDoubleShortByte(new double[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyDoubleShortChar(new double[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyDoubleShortDouble(new double[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyDoubleShortFloat(new double[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDoubleShortDecimal(new double[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDoubleSByteLong(new double[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDoubleSByteInt(new double[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyDoubleSByteShort(new double[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyDoubleSByteSByte(new double[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyDoubleSByteByte(new double[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyDoubleSByteChar(new double[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyDoubleSByteDouble(new double[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyDoubleSByteFloat(new double[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDoubleSByteDecimal(new double[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDoubleByteLong(new double[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDoubleByteInt(new double[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyDoubleByteShort(new double[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyDoubleByteSByte(new double[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyDoubleByteByte(new double[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyDoubleByteChar(new double[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyDoubleByteDouble(new double[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyDoubleByteFloat(new double[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDoubleByteDecimal(new double[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDoubleCharLong(new double[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDoubleCharInt(new double[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDoubleCharToShort(new double[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDoubleCharToSByte(new double[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDoubleCharToByte(new double[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDoubleCharToChar(new double[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDoubleCharToDouble(new double[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDoubleCharToSingle(new double[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDoubleCharToDecimal(new double[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDoubleDoubleToLong(new double[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDoubleDoubleToInt(new double[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDoubleDoubleToShort(new double[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDoubleDoubleToSByte(new double[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDoubleDoubleToByte(new double[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDoubleDoubleToChar(new double[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDoubleDoubleToDouble(new double[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDoubleDoubleToSingle(new double[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDoubleDoubleToDecimal(new double[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDoubleSingleToLong(new double[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDoubleSingleToInt(new double[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDoubleSingleToShort(new double[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDoubleSingleToSByte(new double[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDoubleSingleToByte(new double[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDoubleSingleToChar(new double[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDoubleSingleToDouble(new double[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDoubleSingleToSingle(new double[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDoubleSingleToDecimal(new double[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDoubleDecimalToLong(new double[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDoubleDecimalToInt(new double[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDoubleDecimalToShort(new double[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDoubleDecimalToSByte(new double[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDoubleDecimalToByte(new double[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDoubleDecimalChar(new double[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDoubleDecimalDouble(new double[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDoubleDecimalSingle(new double[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(double) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDoubleDecimalDecimal(new double[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the float-first group.
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSingleLongLong(new float[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSingleLongInt(new float[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSingleLongShort(new float[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSingleLongSByte(new float[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSingleLongByte(new float[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSingleLongChar(new float[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSingleLongDouble(new float[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunSingleLongSingle(new float[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunSingleLongDecimal(new float[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSingleIntLong(new float[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSingleIntInt(new float[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSingleIntShort(new float[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSingleIntSByte(new float[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSingleIntByte(new float[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSingleIntChar(new float[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSingleIntDouble(new float[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunSingleIntSingle(new float[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunSingleIntDecimal(new float[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunSingleShortLong(new float[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunSingleShortInt(new float[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunSingleShortShort(new float[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunSingleShortSByte(new float[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunSingleShortByte(new float[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunSingleShortChar(new float[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunSingleShortDouble(new float[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunSingleShortSingle(new float[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatShortDecimal(new float[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatSByteLong(new float[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatSByteInt(new float[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatSByteShort(new float[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatSByteSByte(new float[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatSByteByte(new float[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatSByteChar(new float[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatSByteDouble(new float[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatSByteFloat(new float[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatSByteDecimal(new float[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatByteLong(new float[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatByteInt(new float[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatByteShort(new float[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatByteSByte(new float[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatByteByte(new float[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatByteChar(new float[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatByteDouble(new float[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatByteFloat(new float[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatByteDecimal(new float[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatCharLong(new float[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatCharInt(new float[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatCharShort(new float[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatCharSByte(new float[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatCharByte(new float[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatCharChar(new float[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatCharDouble(new float[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatCharFloat(new float[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatCharDecimal(new float[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatDoubleLong(new float[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatDoubleInt(new float[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatDoubleToShort(new float[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatDoubleToSByte(new float[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatDoubleToByte(new float[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatDoubleToChar(new float[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatDoubleToDouble(new float[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatDoubleToFloat(new float[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatDoubleToDecimal(new float[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatFloatToLong(new float[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatFloatToInt(new float[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatFloatToShort(new float[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatFloatToSByte(new float[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatFloatToByte(new float[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatFloatToChar(new float[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatFloatToDouble(new float[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatFloatToFloat(new float[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatFloatToDecimal(new float[100000], new float[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessFloatDecimalToLong(new float[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessFloatDecimalToInt(new float[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessFloatDecimalToShort(new float[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessFloatDecimalToSByte(new float[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessFloatDecimalToByte(new float[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessFloatDecimalToChar(new float[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessFloatDecimalToDouble(new float[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessFloatDecimalToFloat(new float[100000], new decimal[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(float) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessFloatDecimalToDecimal(new float[100000], new decimal[100000], new decimal[100000]);
            return;
        }
        // Start of the decimal-first group, the last of the nine. A triple handled here has
        // already failed 648 tests above.
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDecimalLongToLong(new decimal[100000], new long[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDecimalLongToInt(new decimal[100000], new long[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDecimalLongToShort(new decimal[100000], new long[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDecimalLongToSByte(new decimal[100000], new long[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDecimalLongByte(new decimal[100000], new long[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDecimalLongChar(new decimal[100000], new long[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDecimalLongDouble(new decimal[100000], new long[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDecimalLongFloat(new decimal[100000], new long[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(long) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDecimalLongDecimal(new decimal[100000], new long[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDecimalIntLong(new decimal[100000], new int[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDecimalIntInt(new decimal[100000], new int[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDecimalIntShort(new decimal[100000], new int[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDecimalIntSByte(new decimal[100000], new int[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDecimalIntByte(new decimal[100000], new int[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDecimalIntChar(new decimal[100000], new int[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDecimalIntDouble(new decimal[100000], new int[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDecimalIntFloat(new decimal[100000], new int[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(int) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDecimalIntDecimal(new decimal[100000], new int[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDecimalShortLong(new decimal[100000], new short[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDecimalShortInt(new decimal[100000], new short[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDecimalShortShort(new decimal[100000], new short[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDecimalShortSByte(new decimal[100000], new short[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDecimalShortByte(new decimal[100000], new short[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDecimalShortChar(new decimal[100000], new short[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.RunDecimalShortDouble(new decimal[100000], new short[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.RunDecimalShortFloat(new decimal[100000], new short[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(short) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.RunDecimalShortDecimal(new decimal[100000], new short[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.RunDecimalSByteLong(new decimal[100000], new sbyte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.RunDecimalSByteInt(new decimal[100000], new sbyte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.RunDecimalSByteShort(new decimal[100000], new sbyte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.RunDecimalSByteSByte(new decimal[100000], new sbyte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.RunDecimalSByteByte(new decimal[100000], new sbyte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.RunDecimalSByteChar(new decimal[100000], new sbyte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDecimalSByteToDouble(new decimal[100000], new sbyte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDecimalSByteToSingle(new decimal[100000], new sbyte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(sbyte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessDecimalSByteToDecimal(new decimal[100000], new sbyte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDecimalByteToInt64(new decimal[100000], new byte[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDecimalByteToInt32(new decimal[100000], new byte[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDecimalByteToInt16(new decimal[100000], new byte[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDecimalByteToSByte(new decimal[100000], new byte[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessDecimalByteToByte(new decimal[100000], new byte[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessDecimalByteToChar(new decimal[100000], new byte[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDecimalByteToDouble(new decimal[100000], new byte[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDecimalByteToSingle(new decimal[100000], new byte[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(byte) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessDecimalByteToDecimal(new decimal[100000], new byte[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDecimalCharToInt64(new decimal[100000], new char[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDecimalCharToInt32(new decimal[100000], new char[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDecimalCharToInt16(new decimal[100000], new char[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDecimalCharToSByte(new decimal[100000], new char[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessDecimalCharToByte(new decimal[100000], new char[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessDecimalCharToChar(new decimal[100000], new char[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDecimalCharToDouble(new decimal[100000], new char[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDecimalCharToSingle(new decimal[100000], new char[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(char) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ProcessDecimalCharToDecimal(new decimal[100000], new char[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ProcessDecimalDoubleToInt64(new decimal[100000], new double[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ProcessDecimalDoubleToInt32(new decimal[100000], new double[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ProcessDecimalDoubleToInt16(new decimal[100000], new double[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ProcessDecimalDoubleToSByte(new decimal[100000], new double[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ProcessDecimalDoubleToByte(new decimal[100000], new double[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ProcessDecimalDoubleToChar(new decimal[100000], new double[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ProcessDecimalDoubleToDouble(new decimal[100000], new double[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ProcessDecimalDoubleToSingle(new decimal[100000], new double[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(double) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDecimalDoubleToDecimal(new decimal[100000], new double[100000], new decimal[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDecimalFloatToLong(new decimal[100000], new float[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDecimalFloatToInt(new decimal[100000], new float[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyDecimalFloatToShort(new decimal[100000], new float[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyDecimalFloatToSByte(new decimal[100000], new float[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyDecimalFloatToByte(new decimal[100000], new float[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyDecimalFloatToChar(new decimal[100000], new float[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyDecimalFloatToDouble(new decimal[100000], new float[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyDecimalFloatToFloat(new decimal[100000], new float[100000], new float[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(float) && this.g.Type == typeof(decimal)) {
            BinaryArrayOperation.ApplyDecimalFloatToDecimal(new decimal[100000], new float[100000], new decimal[100000]);
            return;
        }
        // (decimal, decimal) block, the final nine branches. An (decimal, decimal, decimal) triple
        // is tested only after all 728 other triples.
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(long)) {
            BinaryArrayOperation.ApplyDecimalDecimalToLong(new decimal[100000], new decimal[100000], new long[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(int)) {
            BinaryArrayOperation.ApplyDecimalDecimalToInt(new decimal[100000], new decimal[100000], new int[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(short)) {
            BinaryArrayOperation.ApplyDecimalDecimalToShort(new decimal[100000], new decimal[100000], new short[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(sbyte)) {
            BinaryArrayOperation.ApplyDecimalDecimalToSByte(new decimal[100000], new decimal[100000], new sbyte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(byte)) {
            BinaryArrayOperation.ApplyDecimalDecimalToByte(new decimal[100000], new decimal[100000], new byte[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(char)) {
            BinaryArrayOperation.ApplyDecimalDecimalToChar(new decimal[100000], new decimal[100000], new char[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(double)) {
            BinaryArrayOperation.ApplyDecimalDecimalToDouble(new decimal[100000], new decimal[100000], new double[100000]);
            return;
        }
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(float)) {
            BinaryArrayOperation.ApplyDecimalDecimalToFloat(new decimal[100000], new decimal[100000], new float[100000]);
            return;
        }
        // Last branch in the chain. If this test also fails, the method ends without calling any
        // routine, as it does for any type not among the nine.
        if (this.f[0].Type == typeof(decimal) && this.f[1].Type == typeof(decimal) && this.g.Type == typeof(decimal)) {
            // Nothing follows this call, so the method ends after it whether or not a return is
            // written here.
            BinaryArrayOperation.ApplyDecimalDecimalToDecimal(new decimal[100000], new decimal[100000], new decimal[100000]);
        }
    }
}
