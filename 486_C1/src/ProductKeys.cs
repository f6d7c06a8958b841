/*
 * Prepares user-entered product keys. ExtractSuffix strips separators and a license-specific
 * prefix, and MaskKeyCode mixes the remaining 16 characters with an integer code bit by bit. Both
 * return an empty string rather than throwing when lengths do not match.
 */
using System;
using System.Collections;

internal static class ProductKeys
{
	public const int KeyLength = 16;

	/// <summary>
	/// With a two-character prefix the key must be 18 characters once dashes are removed; the
	/// prefix match ignores case, and the 16 characters after it come back upper-cased.
	/// </summary>
	public static string ExtractSuffix(string prefix, string key)
	{
		string separator = ProductKeys.Separator.ToString();
		key = key.Replace(separator, string.Empty);
		if (key.Length != ProductKeys.KeyLength + prefix.Length)
		{
			return string.Empty;
		}
		if (!key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
		{
			return string.Empty;
		}
		return key.Substring(prefix.Length).ToUpperInvariant();
	}

	/// <summary>
	/// The 16-character key must decode to 10 bytes, or 80 bits. Bit i is combined with bit i % 20
	/// of code, so only the low 20 bits of code matter: even positions become 1 where the two bits
	/// are equal, odd positions where they differ.
	/// </summary>
	public static string MaskKeyCode(string key, int code)
	{
		if (key.Length != ProductKeys.KeyLength)
		{
			return string.Empty;
		}
		byte[] keyBytes = ByteCodec.Decode(key);
		if (keyBytes.Length != 10)
		{
			return string.Empty;
		}
		BitArray keyBits = new BitArray(keyBytes);
		BitArray codeBits = new BitArray(new int[] { code });
		for (int index = 0; index < 80; index++)
		{
			keyBits[index] = ((index % 2 == 0) ? (keyBits[index] ? codeBits[index % 20] : (!codeBits[index % 20])) : (keyBits[index] ? (!codeBits[index % 20]) : codeBits[index % 20]));
		}
		byte[] masked = new byte[10];
		keyBits.CopyTo(masked, 0);
		return ByteCodec.Encode(masked);
	}

	public static readonly char Separator = '-';
}
