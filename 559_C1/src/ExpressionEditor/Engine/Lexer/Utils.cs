/*
 * Computes a 32-bit FNV-1a style hash over the string's UTF-16 characters; null returns zero, and
 * an empty string returns the offset basis.
 */
namespace C1.ExpressionEditor.Engine.Lexer
{
    internal sealed class Utils
    {
        #region utils
        internal static uint ComputeStringHash(string s)
        {
            uint hashcode = 0;

            if (s != null)
            {
                hashcode = 2166136261;

                for (int i = 0; i < s.Length; i++)
                {
                    // Relies on unchecked uint multiplication wrapping modulo 2^32.
                    hashcode = ((s[i]) ^ hashcode) * 16777619;
                }
            }

            return hashcode;
        }


        #endregion
    }
}
