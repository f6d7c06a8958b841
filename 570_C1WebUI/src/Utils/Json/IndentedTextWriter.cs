// IndentedTextWriter: stands in no part, written here from its caller (JsonWriter). Writes JSON text through
// to a TextWriter; with "minimize" set, line breaks and indentation are left out, as the browser needs none.
using System.IO;

namespace C1.Web.UI.Utils.Json
{
    internal sealed class IndentedTextWriter
    {
        private readonly TextWriter _writer;
        private readonly bool _minimize;
        private bool _lineStart;

        public IndentedTextWriter(TextWriter writer, bool minimize)
        {
            _writer = writer;
            _minimize = minimize;
        }

        public int Indent { get; set; }

        public void Write(string s)
        {
            WriteIndent();
            _writer.Write(s);
        }

        public void Write(char c)
        {
            WriteIndent();
            _writer.Write(c);
        }

        public void WriteLine()
        {
            if (_minimize)
                return;
            _writer.WriteLine();
            _lineStart = true;
        }

        private void WriteIndent()
        {
            if (!_lineStart)
                return;
            _lineStart = false;
            _writer.Write(new string('\t', Indent < 0 ? 0 : Indent));
        }
    }
}
