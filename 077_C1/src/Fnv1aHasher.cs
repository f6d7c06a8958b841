/// <summary>
/// Computes a 32-bit FNV-1a hash over a string's UTF-16 characters; null returns zero.
/// </summary>
internal sealed class Fnv1aHasher
{
	internal static uint ComputeHash(string text)
	{
		uint hash = 0;
		if (text != null)
		{
			hash = 2166136261u;
			for (int i = 0; i < text.Length; i++)
			{
				hash = (text[i] ^ hash) * 16777619u;
			}
		}
		return hash;
	}
}
