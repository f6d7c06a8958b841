/*
 * A RichTextBox subclass whose static StaticStripRtfCommands reduces RTF text to its content with
 * paragraph marks. It hides escaped braces, rewrites a few symbol escapes, removes line breaks,
 * the outer group and inner brace groups, adjusts spacing after control words, then restores the
 * braces. The regexes are static, so all calls share them.
 */
using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    public class MyRTB : RichTextBox
    {

        public MyRTB()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers the control with the container so it is disposed along with it.
        /// </summary>
        public MyRTB(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        private static Regex sreg1 = new Regex(@"\\par\r\n(?!\\)");

   private static Regex sreg2 = new Regex(@"[\r\n]", RegexOptions.Singleline);

   private static Regex sreg3 = new Regex(@"^\{(.*)\}$", RegexOptions.Singleline);

   /// <summary>
   /// Matches a brace group containing no opening brace; applying it twice clears two nesting
   /// levels, e.g. {a{b}} becomes {a} and then nothing.
   /// </summary>
   private static Regex sreg4 = new Regex(@"\{[^{]*?\}", RegexOptions.Singleline);

   private static Regex sreg5 = new Regex(@"\{[^{]*?\}", RegexOptions.Singleline);

   /// <summary>
   /// Inserts a space after a control word directly followed by a backslash, e.g. \b\i becomes \b
   /// \i.
   /// </summary>
   private static Regex sreg6 = new Regex(@"(\\[^' \\?\r\n\t]+)(?=\\)");

   private static Regex sreg7 = new Regex(@"(\\[^ \\?\r\n\t]+ )");

   private static Regex sreg8 = new Regex(@"(\\[^ \\?\r\n\t]+) (?=\\)");

   private static Regex sreg9 = new Regex(@"(\\[^ \\?\r\n\t]+) (?=\r\n)");

        private void InitializeComponent()
        {
        }

        public static string StaticStripRtfCommands(string retval)
        {
            // Escaped literal braces are hidden behind placeholders so the brace-group patterns do
            // not treat them as groups.
            retval = retval.Replace(@"\{", @" (![");
            retval = retval.Replace(@"\}", @" (!]");
            retval = RTFConvertedSymbolsToUnicode(retval);

            retval = sreg1.Replace(retval, @"\par ");

            retval = retval.Replace("\\v0\r\n", "\\v0 ");

            retval = sreg2.Replace(retval, "");

            // Removes the outermost braces only when the whole text starts with { and ends with }.
            retval = sreg3.Replace(retval, "$1");

            retval = sreg4.Replace(retval, "");
            retval = sreg5.Replace(retval, "");

            //Initial removal of all classic RTF commands for what remains.
            retval = sreg6.Replace(retval, "$1 ");

            retval = sreg8.Replace(retval, "$1");

            retval = sreg9.Replace(retval, "$1");

            //Strip the last \r\n
            if (retval.Length > 1 && retval.Substring(retval.Length - 2, 2) == "\r\n")
                retval = retval.Remove(retval.Length - 2, 2);

            if (retval.Length == 0)
                return "";

            if (retval.Length > 1 && retval.Substring(retval.Length - 2, 2) == @"\v")
                retval = retval.Remove(retval.Length - 2, 2);

            //Changes all escaped braces back.
            retval = retval.Replace(" (![", @"\{");
            retval = retval.Replace(" (!]", @"\}");
            retval = retval.TrimEnd(' ');

            // Turns the hex escape \'05 into the actual 0x05 character.
            if (retval.IndexOf(@"\'05") > -1)
                retval = retval.Replace(@"\'05", "\x05");

            return retval;
        }

        private static string RTFConvertedSymbolsToUnicode(string str)
        {
            string tmp = str;

            tmp = tmp.Replace(@"\~", @"\u160?");
            tmp = tmp.Replace(@"\'a0", @"\u160?");
            tmp = tmp.Replace(@"\'99", @"\u8482?");
            tmp = tmp.Replace(@"\'ae", @"\u174?");
            tmp = tmp.Replace(@"\'a9", @"\u169?");

            return tmp;
        }
    }
}
