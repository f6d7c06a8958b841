// HighSpeed nonCryptographic Hashing - 32 bit FNV hash in C#
internal sealed class FnvHash
{
	internal static uint ComputeHash(string value)
	{
		// A null string hashes to 0, while an empty string returns the offset basis unchanged.
		uint hash = default;
		if (value != null)
		{
			hash = 2166136261;
			for (int i = 0; i < value.Length; i++)
			{
				// multiply by the 32 bit FNV magic prime mod 2^32
				hash = (value[i] ^ hash) * (uint)16777619;
			}
		}
		return hash;
	}
}
