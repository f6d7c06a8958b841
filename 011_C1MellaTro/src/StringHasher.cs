/// <summary>
/// Provides a hash function for the FNV-1a algorithm.
/// </summary>
internal sealed class StringHasher
{
    /// <summary>
    /// Returns 0 for null; any other string, even an empty one, starts from the offset basis
    /// 2166136261.
    /// </summary>
    internal static uint ComputeHash(string x)
    {
        uint hash = default(uint);
        if (x != null)
        {
            // init
            hash = 2166136261;

            // process each character
            for (int i = 0; i < x.Length; i++)
            {
                // xor next character into the bottom of the hash,
                // then multiply by the 32 bit FNV magic prime mod 2^32
                hash = (x[i] ^ hash) * 16777619;
            }
        }

        return hash;
    }
}
