/*
 * Converts bytes to and from a 32-symbol text form whose alphabet leaves out I, L, O and U; on
 * decode those four letters are read as 1, 1, 0 and V. Bits run least significant first: bit i of
 * the stream is bit i%8 of byte i/8 and bit i%5 of digit i/5. EncodeText and DecodeText wrap this
 * with UTF-8, and both map null or empty input to an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal static class Base32Codec
{
    private static readonly char[] Alphabet = new char[32]
    {
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
        'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K',
        'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'X',
        'Y', 'Z'
    };

    private static readonly byte[] BitMasks = new byte[8] { 1, 2, 4, 8, 16, 32, 64, 128 };

    private static readonly Dictionary<char, char> Substitutions = new Dictionary<char, char>
    {
        { 'I', '1' },
        { 'L', '1' },
        { 'O', '0' },
        { 'U', 'V' }
    };

    /// <summary>
    /// Maps each alphabet character to its index, so '0' gives 0 and 'Z' gives 31.
    /// </summary>
    private static readonly Dictionary<char, byte> CharValues = (from item in Alphabet.Select((char value, int i) => new
            {
                value = value,
                i = i
            })
        select new { item = item }).ToDictionary(keySelector: s => s.item.value, elementSelector: s => (byte)s.item.i);

    private static Dictionary<char, char> SubstitutionMap => Substitutions;

    private static Dictionary<char, byte> ValueMap => CharValues;

    /// <summary>
    /// One byte holds 8 bits, which need two digits, and the second digit carries only 3 bits; e.g.
    /// 0xFF gives digits 31 and 7, which encode as "Z7".
    /// </summary>
    public static string Encode(byte[] data)
    {
        int bitCount = data.Length * 8;
        int leftoverBits = bitCount % 5;
        int charCount = bitCount / 5 + ((leftoverBits > 0) ? 1 : 0);
        byte[] digits = new byte[charCount];
        for (int i = 0; i < bitCount; i++)
        {
            bool bit = Base32Codec.IsBitSet(data[i / 8], i % 8);
            digits[i / 5] = Base32Codec.SetBit(digits[i / 5], i % 5, bit);
        }

        StringBuilder stringBuilder = new StringBuilder();
        for (int j = 0; j < digits.Length; j++)
        {
            stringBuilder.Append(Alphabet[digits[j]]);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// The byte count rounds down: two characters give 2*5/8 = 1 byte, so the last character's
    /// spare bits are dropped and "Z7" decodes back to 0xFF. Only upper-case symbols are in the
    /// maps, so lower-case or other characters throw KeyNotFoundException.
    /// </summary>
    public static byte[] Decode(string text)
    {
        int byteCount = text.Length * 5 / 8;
        byte[] bytes = new byte[byteCount];
        for (int i = 0, bitCount = byteCount * 8; i < bitCount; i++)
        {
            char key = text[i / 5];
            if (Base32Codec.SubstitutionMap.ContainsKey(key))
            {
                key = Base32Codec.SubstitutionMap[key];
            }

            bool bit = Base32Codec.IsBitSet(Base32Codec.ValueMap[key], i % 5);
            bytes[i / 8] = Base32Codec.SetBit(bytes[i / 8], i % 8, bit);
        }

        return bytes;
    }

    public static string EncodeText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        return Base32Codec.Encode(Encoding.UTF8.GetBytes(text));
    }

    public static string DecodeText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        byte[] bytes = Base32Codec.Decode(text);
        return Encoding.UTF8.GetString(bytes);
    }

    private static bool IsBitSet(byte value, int bit)
    {
        return (value & Base32Codec.BitMasks[bit]) != 0;
    }

    /// <summary>
    /// Only sets bits and never clears them, which is enough because every target byte starts at
    /// zero.
    /// </summary>
    private static byte SetBit(byte value, int bit, bool set)
    {
        if (set)
        {
            return (byte)(value | Base32Codec.BitMasks[bit]);
        }

        return value;
    }
}
