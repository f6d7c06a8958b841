using System.Runtime.InteropServices;

namespace C1.Xaml.ExpressionEditor
{
    /// <summary>
    /// Helper class for operations with text.
    /// </summary>
    internal class TextHelper
    {
        /// <summary>
        /// Determines whether it's divider symbol.
        /// </summary>
        /// <param name="chr">The character.</param>
        /// <returns></returns>
        internal static bool IsSplitter(char chr)
        {
            // Underscore is excluded so that identifiers such as my_field stay a single word.
            bool isSymbol = char.IsSymbol(chr) && !char.IsDigit(chr) && !char.IsLetter(chr);
            bool isChar = char.IsSeparator(chr) || char.IsPunctuation(chr) || chr == '\r' || chr == '\n';
            return (isSymbol || isChar) && chr != '_';
        }

        /// <summary>
        /// Gets the left word's index in a string from a text specified index.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        internal static int GetLeftWordPosition(string text, int index)
        {
            // The scan starts at the character just before the cursor, so a cursor sitting right
            // after a word still finds that word.
            index--;
            while (text.Length > index && (index > 0 && !IsSplitter(text[index])))
            {
                index--;
            }
            // When the scan reaches the start of the text on a word character, the word begins at
            // 0. A splitter there means the word starts after it.
            if (index == 0 && text.Length > index && !IsSplitter(text[index])) return 0;
            // For "ab+cd" with index 5 the scan stops on '+' at 2, so the word starts at 3.
            return index + 1;
        }

        /// <summary>
        /// Gets the right word's index in a string from a text specified index.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        internal static int GetRightWordPosition(string text, int index)
        {
            // The character at index itself is included, and the result is the exclusive end of
            // the word.
            while (text.Length > index && !IsSplitter(text[index]))
            {
                index++;
            }
            return index;
        }

        /// <summary>
        /// Gets the substring from the text specified index to the left.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        internal static string GetLeftSubstringByIndex(string text, int index)
        {
            int startPosition = GetLeftWordPosition(text, index);
            // An index past the end is pulled back to the last character, because the character at
            // index is part of the result.
            index = text.Length <= index ? text.Length - 1 : index;
            // For "ab+cd" with index 4 the start is 3, so two characters are taken: "cd".
            int count = index - startPosition + 1;
            return text.Substring(startPosition, count);
        }

        /// <summary>
        /// Gets the word from the text specified index.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        internal static string GetWordByIndex(string text, int index)
        {
            int startPosition = GetLeftWordPosition(text, index);
            int endPosition = GetRightWordPosition(text, index);

            // For "ab+cd" with index 4 the word spans 3 to 5, giving "cd".
            int count = endPosition - startPosition;

            return text.Substring(startPosition, count);
        }

        /// <summary>
        /// Gets the count of the function's arguments.
        /// </summary>
        /// <param name="expr">The expression.</param>
        /// <returns></returns>
        internal static int GetArgsCount(string expr)
        {
            // Only text that starts with '(' counts. An empty call "()" has zero arguments.
            if (string.IsNullOrWhiteSpace(expr) || expr.Length < 2 || expr.Length > 1 && expr[1] == ')' || expr.Length > 0 && expr[0] != '(')
                return 0;

            int nestingDivs = 1;
            int c = 1;

            // The loop stops as soon as the opening parenthesis is closed, so text after the call
            // is ignored. Unclosed input is counted up to its end.
            for (int index = 1; index < expr.Length && nestingDivs != 0; index++)
            {
                if (expr[index] == '(') nestingDivs++;

                if (expr[index] == ')') nestingDivs--;

                // Only commas at the outer level split arguments. "(a,f(b,c),d)" gives 3.
                if (expr[index] == ',' && nestingDivs == 1) c++;
            }

            return c;
        }
    }
}
