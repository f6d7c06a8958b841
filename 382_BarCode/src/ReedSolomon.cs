// Written for 382_BarCode from its caller, DataMatrixEncoder.AddErrorCorrection: the Reed-Solomon
// error correction codewords of Data Matrix ECC 200, over GF(256) with the field polynomial
// x^8 + x^5 + x^3 + x^2 + 1 (301) and the generator polynomial (x - 2^1)...(x - 2^n). No part holds it.
internal static class ReedSolomon
{
    private static readonly byte[] Exp = new byte[255];
    private static readonly int[] Log = new int[256];

    static ReedSolomon()
    {
        int value = 1;
        for (int i = 0; i < 255; i++)
        {
            Exp[i] = (byte)value;
            Log[value] = i;
            value <<= 1;
            if (value > 255)
                value ^= 301;
        }
    }

    private static byte Multiply(int a, int b)
    {
        if (a == 0 || b == 0)
            return 0;
        return Exp[(Log[a] + Log[b]) % 255];
    }

    /// <summary>
    /// Gives the eccLength error correction codewords for count data codewords of data from offset,
    /// the first codeword the highest term of the remainder.
    /// </summary>
    public static byte[] Encode(byte[] data, int offset, int count, int eccLength)
    {
        // The generator's coefficients, the highest term first; it is monic.
        byte[] generator = new byte[eccLength + 1];
        generator[0] = 1;
        for (int i = 1; i <= eccLength; i++)
        {
            byte root = Exp[i];
            for (int j = i; j > 0; j--)
                generator[j] = (byte)(generator[j] ^ Multiply(generator[j - 1], root));
        }

        byte[] remainder = new byte[eccLength];
        for (int i = offset; i < offset + count; i++)
        {
            byte factor = (byte)(data[i] ^ remainder[0]);
            for (int j = 0; j < eccLength - 1; j++)
                remainder[j] = (byte)(remainder[j + 1] ^ Multiply(factor, generator[j + 1]));
            remainder[eccLength - 1] = Multiply(factor, generator[eccLength]);
        }
        return remainder;
    }
}
