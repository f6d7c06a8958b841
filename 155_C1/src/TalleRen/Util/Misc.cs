using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using C1.FenleVel;

namespace C1.TalleRen.Util
{
    /// <summary>
    /// Miscellaneous utilities.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	static public class Misc
	{
		#region Misc
	    private static char[] _needBrackets = { ' ', '.', '-', '$', '#' };
        private static char[] _noBrackets = { '[', ']', '(', ')', '+', '*', '/', ',' };

        static readonly Regex s_RxFileChars = new Regex(@"[/:\\\.""]", RegexOptions.Compiled);

        private const uint TAG_RECT = 0x88880001;
        private const uint TAG_TEXT = 0x88880004;

        internal static void WriteGDITag(Graphics g, string tagText, Rectangle rc)
            {
                MemoryStream     mem = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(mem);
                bw.Write((uint)TAG_RECT);			// tiId
                bw.Write(rc.X);			// left
                bw.Write(rc.Y);				// top
                bw.Write(rc.Right);			// right
                bw.Write(rc.Bottom);		// bottom
                bw.Write((uint)tagText.Length);
                bw.Write(Encoding.Unicode.GetBytes(tagText));
                bw.Close();
                g.AddMetafileComment(mem.ToArray());
            }

            // add text to the metafile
            internal static void WriteGDITag(Graphics g, string tagText)
            {
                MemoryStream     mem = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(mem);
                bw.Write((uint)TAG_TEXT); // tag
                bw.Write((uint)tagText.Length);
                bw.Write(Encoding.Unicode.GetBytes(tagText));
                bw.Close();
                g.AddMetafileComment(mem.ToArray());
            }

        /// <summary>
        /// Compares two values of SQL identifier.
        /// </summary>
        /// <param name="s1">First value.</param>
        /// <param name="s2">Second value.</param>
        /// <returns>True if values are the same.</returns>
        internal static bool BracketEqual(string s1, string s2)
        {
	        bool bracket1 = s1 != null && s1.Length > 0 && s1[0] == '[';
	        bool bracket2 = s2 != null && s2.Length > 0 && s2[0] == '[';
	        if (bracket1 != bracket2)
	        {
		        if (!bracket1 && s1 != null) s1 = Bracket(s1);
		        if (!bracket2 && s2 != null) s2 = Bracket(s2);
	        }
	        return string.Compare(s1, s2, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
        /// <summary>
        /// Removes quotes from the SQL object name.
        /// </summary>
        /// <param name="s">String that contains quoted name.</param>
        /// <returns>Unquoted string.</returns>
        internal static string Unquote(string s)
        { 
	        return s != null && s.Length >= 2 && 
		        (s.StartsWith("\"") && s.EndsWith("\"")
		        || s.StartsWith("'") && s.EndsWith("'")
		        || s.StartsWith("#") && s.EndsWith("#")) ? s.Substring(1, s.Length - 2) : s;
        }
        /// <summary>
        /// Checks the file name so there are no invalid chars in it.
        /// </summary>
        /// <param name="fileName">Initial FileName</param>
        /// <param name="invalidCharsReplacement">Replacement if there are invalid chars</param>
        /// <returns>Valid FileName</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public string CheckFileName(string fileName, string invalidCharsReplacement)
        {
            return s_RxFileChars.Replace(fileName, invalidCharsReplacement);
        }
        /// <summary>
        /// Checks whether a SQL identifier is enclosed in brackets.
        /// </summary>
        public static bool IsBracket(string s)
        {
            return s != null && s.StartsWith("[") && s.EndsWith("]");
        }
        /// <summary>
        /// Remove brackets around a SQL identifier.
        /// </summary>
        public static string Unbracket(string s)
        {
            return IsBracket(s) ? s.Substring(1, s.Length - 2) : s;
        }

        /// <summary>
        /// Surround SQL identifier with brakets if necessary.
        /// </summary>
        public static string Bracket(string s)
        {
            if (s.IndexOfAny(_needBrackets) < 0) return s;
            if (s.IndexOfAny(_noBrackets) > -1) return s;
            return "[" + s + "]";
        }

        /// <summary>
        /// Add brackets around all parts of a SQL dotted name
        /// </summary>
        public static string BracketSqlObject(string s)
        {
	        string[] parts = s.Split('.');
	        StringBuilder sb = new StringBuilder();
	        foreach (string part in parts)
	        {
		        sb.Append(Bracket(part.Trim()));
		        sb.Append(".");
	        }
	        sb.Remove(sb.Length - 1, 1);
	        return sb.ToString();
        }
		#endregion
    }
}
