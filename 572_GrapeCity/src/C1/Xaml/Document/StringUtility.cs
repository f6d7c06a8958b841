namespace C1.Xaml.Document
{
    internal sealed class StringUtility
    {
        // FNV-1a string hash.
        internal static uint ComputeStringHash(string s)
        {
            // Null yields 0 and skips the loop, while any non-null string starts from the FNV
            // offset basis.
            uint hash = 0;

            if (s != null)
            {  // The string hashed can't be null.

                // 2166136261 is a reportedly magic number (still FNV).
                hash = 2166136261;

                // The multiply wraps modulo 2^32 because arithmetic is unchecked by default, so
                // long strings never throw.
                for (int i = 0; i < s.Length; i++)
                    hash = ((uint)s[i] ^ hash) * 16777619;
            }

            return hash;
        }
    }
}
