// Written from its caller (C1TableViewSource's generated column titles): no Mac part declares it; the same rule as the
// iOS core's SplitCamel.
namespace C1.Mac.Core
{
    internal static class StringEx
    {
        /// <summary>
        /// A space goes before an uppercase letter that follows a lowercase one ("unitPrice" gives "Unit Price"); the
        /// first letter is capitalized.
        /// </summary>
        public static string SplitCamel(this string s)
        {
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                bool isPrevCharLower = false;
                foreach (var ch in s)
                {
                    var c = ch;
                    if (char.IsUpper(c) && isPrevCharLower)
                        sb.Append(' ');
                    isPrevCharLower = char.IsLower(c);
                    if (sb.Length == 0)
                        c = char.ToUpper(c);
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
