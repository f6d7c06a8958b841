/*
 * Provides a single DBNull value whose string forms are empty.
 */
namespace System
{
    internal sealed class DBNull
    {
        private DBNull() { }

        public override string ToString()
        {
            return "";
        }        

        public string ToString(IFormatProvider provider)
        {
            return "";
        }        

        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly DBNull Value = new DBNull();
    }
}
