/*
 * Maps a zero-based character index in a text, read from a file or given directly, to a zero-based
 * line and column by scanning from the start of the text on every call.
 */
namespace C1.MellaTro
{
    using System;
    using System.IO;

    internal class AbsPosConverter
    {
        private string text;

        public AbsPosConverter(string content, bool isFilePath)
        {
            this.text = isFilePath ? File.ReadAllText(content) : content;
        }

        public TextPosition Convert(int charIndex)
        {
            // Out-of-range indexes, including any index into empty text, give (-1, -1, -1).
            if ((charIndex < 0) || (charIndex >= this.text.Length))
            {
                return new TextPosition(-1, -1, -1);
            }
            int absPos = 0;
            int posInLine = 0;
            for (int i = 0; (i < this.text.Length) && (i < charIndex); i++)
            {
                if (this.text[i] == '\n')
                {
                    posInLine = 0;
                    absPos++;
                    continue;
                }
                posInLine++;
            }
            return new TextPosition(charIndex, absPos, posInLine);
        }
    }
}
