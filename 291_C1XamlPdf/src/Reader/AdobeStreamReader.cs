/*
 * Tokenizes PDF object syntax from a byte stream into plain .NET values. Names and bare keywords
 * become strings, literal and hex strings become byte arrays, numbers become int or double, arrays
 * become List<object> and dictionaries become Dictionary<string, object>. Read is the single entry
 * point: it dispatches on the current byte to one of the private readers, and ReadArray and
 * ReadDictionary call Read back for each element, so nesting is handled by recursion. All readers
 * share _lastChar as a one-byte lookahead, and malformed or truncated input raises
 * AdobeReaderException.
 */
using C1.Xaml.Pdf.Reader;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using StreamReader = System.IO.StreamReader;

namespace C1.Xaml.Pdf.Reader
{
    /// <summary>
    /// Thrown for syntax errors and for an unexpected end of stream while parsing.
    /// </summary>
    internal class AdobeReaderException : Exception
    {
        public AdobeReaderException(string message)
            : base(message)
        {
        }
    }

    internal class AdobeStreamReader
    {
        /// <summary>
        /// Primes the lookahead with the first byte, so the first Read call starts on it.
        /// </summary>
        public AdobeStreamReader(Stream stream)
        {
            _stream = stream;
            _lastChar = _stream.ReadByte();
        }

        private Stream _stream;
        /// <summary>
        /// Current unconsumed byte, or -1 once the stream is exhausted. Each reader expects it to
        /// hold the first byte of its token and leaves it on the first byte after the token.
        /// </summary>
        private int _lastChar;

        private bool IsHex(int c)
        {
            return ( /* 0-9 */ (c >= '0' && c <= '9') || /* a-f */ (c >= 'a' && c <= 'f')) || /* A-F */ (c >= 'A' && c <= 'F');
        }

        /// <summary>
        /// Expects both arguments to pass IsHex, apart from the '0' padding ReadHexString supplies.
        /// For example, '4' and 'f' give (4 &lt;&lt; 4) | 15 = 0x4F.
        /// </summary>
        private int GetHex(int hex1, int hex2)
        {
            int h1 = hex1 <= '9' ? hex1 - '0' :
                     hex1 <= 'F' ? hex1 - 'A' + 10 :
                                   hex1 - 'a' + 10;
            int h2 = hex2 <= '9' ? hex2 - '0' :
                     hex2 <= 'F' ? hex2 - 'A' + 10 :
                                   hex2 - 'a' + 10;
            return (h1 << 4) | h2;
        }

        /// <summary>
        /// Always consumes the current byte first, then keeps reading while bytes are 0x20 or
        /// below, so control characters count as white space. Stops on the first byte above 0x20 or
        /// on -1.
        /// </summary>
        private void SkipWhiteSpaceChars()
        {
            do
            {
                _lastChar = _stream.ReadByte();
            }
            while ((_lastChar >= 0) && (_lastChar <= 0x20));
        }

        private void SkipToEol()
        {
            do
            {
                _lastChar = _stream.ReadByte();
            }
            while (_lastChar > 0 && (_lastChar != 10 && _lastChar != 13));
        }

        /// <summary>
        /// Called with _lastChar on '%'. The line break that ends the comment is dropped
        /// afterwards, together with any white space that follows it.
        /// </summary>
        private void SkipComment()
        {
            SkipToEol();
            if (_lastChar >= 0)
                SkipWhiteSpaceChars();
        }

        /// <summary>
        /// Starts on the '/' and keeps it in the result, stopping at the first byte of 0x20 or
        /// below. A '#' followed by two hex digits decodes to one character, so "/A#20B" gives "/A
        /// B". An incomplete escape keeps the '#' and appends the bytes read as they are.
        /// </summary>
        private string ReadName()
        {
            var builder = new StringBuilder("/");

            while (_lastChar > 32)
            {
                _lastChar = _stream.ReadByte();
                if (_lastChar <= 32)
                {
                    break;
                }
                if (_lastChar == 35)
                {
                    int hex1 = _lastChar = _stream.ReadByte();
                    if (!IsHex(hex1))
                    {
                        builder.Append('#');
                        if (hex1 < 0)
                            break;
                        else
                            builder.Append((char)hex1);
                    }
                    else
                    {
                        int hex2 = _lastChar = _stream.ReadByte();
                        if (!IsHex(hex2))
                        {
                            builder.Append('#');
                            builder.Append((char)hex1);
                            if (hex2 < 0)
                                break;
                            else
                                builder.Append((char)hex2);
                        }
                        else
                        {
                            builder.Append((char)GetHex(hex1, hex2));
                        }
                    }
                }
                else
                {
                    builder.Append((char)_lastChar);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Called on '(' and reads up to the matching ')', keeping balanced inner parentheses, so
        /// "(a(b)c)" yields the bytes of "a(b)c". The closing ')' is consumed, leaving _lastChar on
        /// the byte after it.
        /// </summary>
        private byte[] ReadString()
        {
            int nesting = 1;

            List<byte> bytes = new List<byte>();
            _lastChar = _stream.ReadByte();
            while (true)
            {
                // when false, the current character is processed again without reading a new one
                bool readNext = true;
                if (_lastChar < 0)
                {
                    throw new AdobeReaderException("Expected end of literal string.");
                }
                else if (_lastChar == '(')
                {
                    bytes.Add((byte)'(');
                    nesting++;
                }
                else if (_lastChar == ')')
                {
                    nesting--;
                    if (nesting <= 0)
                        break;
                    else
                        bytes.Add((byte)')');
                }
                else if (_lastChar == '\\')
                {
                    _lastChar = _stream.ReadByte();
                    if (_lastChar == 'n')
                        bytes.Add((byte)'\n');
                    else if (_lastChar == 'r')
                        bytes.Add((byte)'\r');
                    else if (_lastChar == 't')
                        bytes.Add((byte)'\t');
                    else if (_lastChar == 'b')
                        bytes.Add((byte)'\b');
                    else if (_lastChar == 'f')
                        bytes.Add((byte)'\f');
                    else if (_lastChar == '\\')
                        bytes.Add((byte)'\\');
                    else if (_lastChar == '(')
                        bytes.Add((byte)'(');
                    else if (_lastChar == ')')
                        bytes.Add((byte)')');
                    else if (_lastChar == '\n')
                    {
                        // ignore a line feed
                    }
                    else if (_lastChar == '\r')
                    {
                        // After a backslash followed by a carriage return, a line feed that
                        // follows is swallowed too. Any other byte is kept as the next character
                        // to process.
                        _lastChar = _stream.ReadByte();
                        if (_lastChar != '\n')   // a carriage return followed by a line feed is ignored as a whole
                            readNext = false;
                    }
                    else if (_lastChar >= '0' && _lastChar <= '7')
                    {
                        // Reads up to three octal digits, so \101 gives 1*64 + 0*8 + 1 = 65. The
                        // sum is cut to a byte, and a non-octal byte that ends the run early is
                        // processed next as an ordinary character.
                        int total = _lastChar - '0';
                        for (int i = 0; i < 2; i++)
                        {
                            _lastChar = _stream.ReadByte();
                            if (_lastChar >= '0' && _lastChar <= '7')
                            {
                                total = ((total << 3) + (_lastChar - '0'));
                            }
                            else
                            {
                                readNext = false;
                                break;
                            }
                        }
                        bytes.Add((byte)total);
                    }
                    else
                    {
                        // For an unrecognised escape the backslash is dropped, and the byte after
                        // it is handled as an ordinary character.
                        readNext = false;
                    }
                }
                else
                {
                    bytes.Add((byte)_lastChar);
                }
                if (readNext)
                    _lastChar = _stream.ReadByte();
            }
            _lastChar = _stream.ReadByte();
            return bytes.ToArray();
        }

        /// <summary>
        /// Entered with _lastChar on the first byte after '&lt;'. White space between digits is
        /// skipped, and an odd final digit is padded with 0, so &lt;ABC&gt; gives 0xAB and 0xC0.
        /// </summary>
        private byte[] ReadHexString()
        {
            List<byte> nums = new List<byte>();

            int firstDigit = -1;

            while (true)
            {
                if (_lastChar < 0)
                {
                    throw new AdobeReaderException("Expected end of HEX string.");
                }
                else if (_lastChar > 32)
                {
                    if (_lastChar == '>')
                    {
                        if (firstDigit >= 0)
                            nums.Add((byte)GetHex(firstDigit, '0'));
                        break;
                    }
                    if (!IsHex(_lastChar))
                        throw new AdobeReaderException("HEX string contains invalid characters.");
                    else
                    {
                        if (firstDigit == -1)
                            firstDigit = _lastChar;
                        else
                        {
                            nums.Add((byte)GetHex(firstDigit, _lastChar));
                            firstDigit = -1;
                        }
                    }
                }
                _lastChar = _stream.ReadByte();
            }
            _lastChar = _stream.ReadByte();
            return nums.ToArray();
        }

        /// <summary>
        /// Reads elements through Read until a ']' follows one of them, skipping white space after
        /// each element. The closing bracket is consumed.
        /// </summary>
        private List<object> ReadArray()
        {
            _lastChar = _stream.ReadByte();
            if (_lastChar < 0)
                throw new AdobeReaderException("Expected end of array.");
            List<object> arr = new List<object>();
            do
            {
                object obj = Read();
                if (_lastChar < 0)
                    throw new AdobeReaderException("Expected end of array.");
                arr.Add(obj);
                if (_lastChar <= 32)
                    SkipWhiteSpaceChars();
            }
            while (_lastChar != ']');

            _lastChar = _stream.ReadByte();
            return arr;
        }

        /// <summary>
        /// Entered on the second '&lt;' of "&lt;&lt;". Each entry is a key read with Read, which
        /// must come back as a string, followed by a value; a repeated key makes Dictionary.Add
        /// throw. The loop ends on '&gt;', and the byte after it must be a second '&gt;'.
        /// </summary>
        private Dictionary<string, object> ReadDictionary()
        {
            _lastChar = _stream.ReadByte();
            if (_lastChar < 0)
                throw new AdobeReaderException("Expected end of dictionary.");
            Dictionary<string, object> dict = new Dictionary<string, object>();
            do
            {
                string key = Read() as string;
                if (_lastChar < 0)
                    throw new AdobeReaderException("Expected end of dictionary.");
                if (key == null)
                    throw new AdobeReaderException("Key of dictionary should be specified as 'name' PDF object.");
                object val = Read();
                if (_lastChar < 0)
                    throw new AdobeReaderException("Expected end of dictionary.");
                dict.Add(key, val);
                if (_lastChar <= 32)
                    SkipWhiteSpaceChars();
            }
            while (_lastChar != '>');
            _lastChar = _stream.ReadByte();
            if (_lastChar != '>')
                throw new AdobeReaderException("Expected second '>' as end of dictionary.");
            _lastChar = _stream.ReadByte();
            return dict;
        }

        /// <summary>
        /// Starts from a sign, a digit or a '.', then collects further digits and dots. Any '.'
        /// makes the result a double, otherwise it is an int; both are parsed with the invariant
        /// culture, so "-12" gives int -12 and "3.5" gives double 3.5.
        /// </summary>
        private object ReadNumber()
        {
            var builder = new StringBuilder(new string((char)_lastChar, 1));
            bool isInt = _lastChar != '.';

            while (true)
            {
                _lastChar = _stream.ReadByte();
                if (_lastChar == '.')
                {
                    isInt = false;
                    builder.Append('.');
                    continue;
                }
                if (_lastChar < '0' || _lastChar > '9')
                    break;
                builder.Append((char)_lastChar);
            }

            var numstr = builder.ToString();

            return isInt
                ? (object)int.Parse(numstr, NumberStyles.Any, CultureInfo.InvariantCulture)
                : (object)double.Parse(numstr, NumberStyles.Any, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fallback for other tokens, such as true, false, null or R. Reads up to the next byte of
        /// 0x20 or below and returns the text as a string.
        /// </summary>
        private string ReadIdent()
        {
            var builder = new StringBuilder(new string((char)_lastChar, 1));

            while (true)
            {
                _lastChar = _stream.ReadByte();
                if (_lastChar <= 32)
                {
                    break;
                }
                builder.Append((char)_lastChar);
            }
            var value = builder.ToString();
            return value;
        }

        /// <summary>
        /// Returns null only when the stream ends before a token starts. Comments are skipped and
        /// the loop continues with the next byte.
        /// </summary>
        public object Read()
        {
            while (_lastChar >= 0)
            {
                if (_lastChar <= 32)
                {
                    SkipWhiteSpaceChars();
                    continue;
                }
                if (_lastChar == '%')
                {
                    SkipComment();
                }
                else if (_lastChar == '/')
                {
                    return ReadName();
                }
                else if (_lastChar == '(')
                {
                    return ReadString();
                }
                else if (_lastChar == '[')
                {
                    return ReadArray();
                }
                else if (_lastChar == '<')
                {
                    // One byte of lookahead decides between a dictionary, which starts with "<<",
                    // and a hex string, which starts with a single "<".
                    _lastChar = _stream.ReadByte();
                    if (_lastChar < 0)
                        throw new AdobeReaderException("Expected HEX string or dictionary.");
                    if (_lastChar == '<')
                        return ReadDictionary();
                    else
                        return ReadHexString();
                }
                else if ((_lastChar == '.') || (_lastChar == '-') || (_lastChar == '+') || (_lastChar >= '0' && _lastChar <= '9'))
                {
                    return ReadNumber();
                }
                else
                {
                    return ReadIdent();
                }
            }

            return null;
        }
    }
}
