/*
 * Hashes a string to 32 bits by XORing each character into a running value, then multiplying by a
 * fixed constant; null hashes to 0.
 */
namespace C1.ZenraFen.Tokens
{
	internal sealed class StringHelper
	{
        public static uint ComputeStringHash(string s)
        {
            uint num = 0;
            if (s != null)
            {
                num = 2166136261u;
                for (int i = 0; i < s.Length; i++)
                {
                    num = (uint)((s[i] ^ num) * 16777619L);
                }
            }
            return num;
        }
	}
}
