/// <summary>
/// FNV-1a over UTF-16 characters. Each whole char is XORed in, then multiplied by the FNV prime
/// with wrapping. Null gives 0, and an empty string gives the offset basis.
/// </summary>
internal sealed class Fnv1aHasher
{
    internal static uint ComputeFnv1aHash(string aString)
    {
        uint dwHash = 0;
        if (aString != null)
        {
            dwHash = (uint)0x811C9DC5; //  2166136261
            for (int i = 0; (i < aString.Length); i++)
            {
                dwHash = unchecked(((uint)aString[i] ^ dwHash) * 0x01000193); //  16777619
            }
        }
        return dwHash;
    }
}
