using System;
using System.Linq;
using System.Text;
#if WINDOWS_UWP
using C1.Util;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Streams RTF tokens as ASCII bytes and tracks open groups on the inherited element stack, so
    /// a closing brace matches the group it ends and text gets a separating space only when it
    /// follows a control word.
    /// </summary>
    internal class RtfWriter : RtfElementFormater
    {
        private System.IO.BinaryWriter _bw;
        private bool _closable;

        public RtfWriter(ElbeLioDocument document, System.IO.Stream stream)
            : this(document, stream, true)
        {
        }

        public RtfWriter(ElbeLioDocument document, System.IO.Stream stream, bool closable)
            : base(document)
        {
            // ASCII encoding makes every char written through the BinaryWriter one byte, so any
            // non-ASCII text must already be escaped before it reaches this writer.
            _bw = new System.IO.BinaryWriter(stream, System.Text.Encoding.ASCII);
            _closable = closable;
        }

        /// <summary>
        /// Only drops the writer reference, so the underlying stream is never closed here, whatever
        /// _closable holds.
        /// </summary>
        public override void Dispose()
        {
            if (_bw != null)
            {
                _bw = null;
            }
        }

        public void WriteStartGroup()
        {
            // The stream position is recorded so that WriteEndGroup can later match this exact
            // group through Equals.
            this.WriteElement(new RtfGroupElement(_bw.BaseStream.Position));
        }

        public void WriteStartSpecificGroup()
        {
            this.WriteElement(new RtfSpecificGroupElement(_bw.BaseStream.Position));
        }

        /// <summary>
        /// Closes the innermost group that is still open. Passing that same group instance to
        /// WriteElement emits only a '}'. With no open group, nothing is written.
        /// </summary>
        public void WriteEndGroup()
        {
            foreach (RtfElement element in _stack.ToArray())
                if (element is RtfGroupElement && !(element as RtfGroupElement).Closed)
                {
                    this.WriteElement(element);
                    break;
                }
        }

        public void WriteNewLine()
        {
            this.WriteElement(new RtfNewLineElement());
        }

        public void WriteSemicolon()
        {
            this.WriteElement(new RtfSemicolonElement());
        }

        public void WriteName(string name)
        {
            this.WriteElement(new RtfNameElement(name));
        }

        public void WriteNumber(string name, byte value)
        {
            this.WriteElement(new RtfNumberElement(name, value));
        }

        public void WriteNumber(string name, short value)
        {
            this.WriteElement(new RtfNumberElement(name, value));
        }

        public void WriteNumber(string name, int value)
        {
            this.WriteElement(new RtfNumberElement(name, value));
        }

        /// <summary>
        /// A float size is treated as points and written in half-points times ten, so 12.5f becomes
        /// 250.
        /// </summary>
        public void WriteNumber(string name, float value)
        {
            this.WriteElement(new RtfNumberElement(name, (int)System.Math.Round(10 * (2 * value))));
        }

        /// <summary>
        /// A double is treated as points and written in twips, which are twentieths of a point, so
        /// 12.5 becomes 250.
        /// </summary>
        public void WriteNumber(string name, double value)
        {
            this.WriteElement(new RtfNumberElement(name, (int)System.Math.Round(20 * value)));
        }

        public void WriteSpace()
        {
            // An empty text element writes nothing except the separating space that follows a
            // control word, which ends that word.
            this.WriteText("", true);
        }

        public void WriteText(string value, bool replace = true, bool symbols = false)
        {
            this.WriteElement(new RtfTextElement(value), replace, symbols);
        }

        /// <summary>
        /// The empty text first ends any pending control word with a space, so the raw bytes are
        /// not read as part of it.
        /// </summary>
        public void WriteRtfCode(byte[] buffer)
        {
            this.WriteText("", true);
            _bw.Write(buffer, 0, buffer.Length);
        }

        public void WriteElement(RtfElement element, bool replace = true, bool symbols = false)
        {
            RtfElement prev = null;
            if (_stack.Count > 0)
            {
                prev = _stack.Peek();
                // Only open groups stay on the stack. A leaf element or a closed group is replaced
                // by the next element, so the stack holds the open groups plus at most one
                // trailing element.
                if (!(prev is RtfGroupElement) || (prev as RtfGroupElement).Closed)
                    _stack.Pop();
                // The same group instance coming back means the group is ending, so it is marked
                // closed and only the brace is written.
                if (_stack.Count > 0 && element is RtfGroupElement && element.Equals(_stack.Peek()))
                {
                    (element as RtfGroupElement).Closed = true;
                    _bw.Write((byte)'}');
                    return;
                }
            }
            // A fresh element takes the current nesting depth. A preset depth equal to that
            // nesting is rejected.
            if (element.Depth == -1)
                element.Depth = _stack.Count;
            else if (element.Depth == _stack.Count)
                throw new ArgumentException("Incorrect depth of the RTF Element.");
            _stack.Push(element);
            StringBuilder sb = new StringBuilder();
            switch (element.Type)
            {
                case RtfElementType.NewLine:
                    sb.Append(System.Environment.NewLine);
                    break;
                case RtfElementType.Semicolon:
                    sb.Append(';');
                    break;
                case RtfElementType.OrdinaryGroup:
                    sb.Append('{');
                    break;
                case RtfElementType.SpecificGroup:
                    sb.Append("{\\*");
                    break;
                case RtfElementType.NameAttribure:
                    sb.Append('\\');
                    sb.Append((element as RtfNameElement).Name);
                    break;
                case RtfElementType.NumberAttribure:
                    sb.Append('\\');
                    sb.Append((element as RtfNameElement).Name);
                    sb.Append((element as RtfNumberElement).Number.ToString());
                    break;
                case RtfElementType.TextAttribute:
                    // RTF ends a control word at the first space. A space is added after a control
                    // word or a semicolon, but not after a group brace or earlier text, so words
                    // never run together.
                    if (!(prev is RtfGroupElement) && !(prev is RtfTextElement))
                        _bw.Write((byte)' ');
                    this.WriteRtfText((element as RtfTextElement).Text, replace, symbols);
                    return;
                default:
                    throw new ArgumentException("Unknown RTF element.");
            }
            for (int i = 0; i < sb.Length; ++i)
            {
                char value = sb[i];
                // Markup other than text must be pure ASCII, because the writer encodes it as
                // ASCII.
                if (value > 127)
                    throw new ArgumentException(string.Format("Bad RTF element: {0}.", sb.ToString()));
                _bw.Write(value);
            }
        }

        private void WriteRtfText(string value, bool replace, bool symbols = false)
        {
            foreach (char value2 in value.ToCharArray())
            {
                switch (value2)
                {
                    case '\\':
                    case '{':
                    case '}':
                        // A backslash or a brace gets a leading backslash, and the character
                        // itself is written later by the final branch.
                        _bw.Write('\\');
                        break;
                }
                if (replace && value2 == '\t')
                {
                    _bw.Write('\\');
                    _bw.Write("tab".ToCharArray());
                    _bw.Write(' ');
                }
                else if (replace && value2 == '\n')
                {
                    _bw.Write('\\');
                    _bw.Write("'b6".ToCharArray());
                }
                else if (value2 < 32)
                {
                    _bw.Write('\\');
                    _bw.Write('\'');
                    // Other control characters come out as two hex digits after \', so a char
                    // of value 9 gives \'09 when replace is off.
                    _bw.Write(((int)value2).ToString("x2").ToCharArray());
                }
                else if (value2 == 151) // emdash
                {
                    _bw.Write('\\');
                    _bw.Write("emdash".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 150) // endash
                {
                    _bw.Write('\\');
                    _bw.Write("endash".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 149) // bullet
                {
                    _bw.Write('\\');
                    _bw.Write("bullet".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 145) // lquote
                {
                    _bw.Write('\\');
                    _bw.Write("lquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 146) // rquote
                {
                    _bw.Write('\\');
                    _bw.Write("rquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 147) // ldblquote
                {
                    _bw.Write('\\');
                    _bw.Write("ldblquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (value2 == 148) // rdblquote
                {
                    _bw.Write('\\');
                    _bw.Write("rdblquote".ToCharArray());
                    _bw.Write(' ');
                }
                else if (symbols || value2 > 127)
                {
                    if (value2 <= 255)
                    {
                        // Characters up to 255 are written as \'hh. With the ANSI or default
                        // charset the char value itself is the byte. Otherwise it is re-encoded,
                        // which may produce several bytes.
                        int charset = this.GetCharSet();
                        if (charset <= 1) // ANSI_CHARSET or DEFAULT_CHARSET
                        {
                            _bw.Write('\\');
                            _bw.Write('\'');
                            _bw.Write(((int)value2).ToString("x2").ToCharArray());
                        }
                        else
                        {
                            foreach (byte ch in this.GetEncoding(charset).GetBytes(new char[] { value2 }))
                            {
                                _bw.Write('\\');
                                _bw.Write('\'');
                                _bw.Write(ch.ToString("x2").ToCharArray());
                            }
                        }
                    }
                    else if (symbols && value2 > 0xF000 && value2 - 0xF000 < 0xF0) // Symbol fonts
                    {
                        _bw.Write('\\');
                        _bw.Write('\'');
                        _bw.Write(((int)(value2 - 0xF000)).ToString("x2").ToCharArray());
                    }
                    else
                    {
                        _bw.Write('\\');
                        _bw.Write('u');
                        _bw.Write(((short)value2).ToString().ToCharArray());
                        _bw.Write(' ');
                        _bw.Write('?');
                    }
                }
                else
                    _bw.Write(value2);
            }
        }
    }
}
