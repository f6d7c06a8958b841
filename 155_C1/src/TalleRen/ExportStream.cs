// C1.TalleRen.ExportStream, in no part: the output of the report's text filters (155's RtfFilter, TextFilter,
// TextFilterClassic), written from their calls. The filters write through StreamWriter while the report runs; the
// text is held until Close, where the layout's overlay replacements (the page counts and the style sheet known only
// at the end of the report: Layout.OverlayReplacements) are put in for their keys, and the result goes to the file
// or the stream in Encoding.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace C1.TalleRen
{
    /// <summary>A filter's output, held until the report ends and written then with its overlay replacements.</summary>
    internal class ExportStream : IDisposable
    {
        // the held text is UTF-8 (any character survives); Encoding is the output's
        private static readonly Encoding s_bufferEncoding = new UTF8Encoding(false);

        private readonly string _fileName;
        private readonly Stream _stream;
        private MemoryStream _buffer;
        private StreamWriter _writer;
        private Encoding _encoding = Encoding.Default;
        private bool _closed;

        /// <summary>Writes to the file <paramref name="fileName"/> (made anew) when closed.</summary>
        internal ExportStream(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            _fileName = fileName;
        }

        /// <summary>Writes to <paramref name="stream"/> when closed; the stream stays open.</summary>
        internal ExportStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            _stream = stream;
        }

        /// <summary>The encoding of the output (the system's by default).</summary>
        internal Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value ?? Encoding.Default; }
        }

        /// <summary>Where the filter writes; the text is held until <see cref="Close"/>.</summary>
        internal StreamWriter StreamWriter
        {
            get
            {
                if (_closed)
                    throw new ObjectDisposedException(GetType().Name);
                if (_writer == null)
                {
                    _buffer = new MemoryStream();
                    _writer = new StreamWriter(_buffer, s_bufferEncoding);
                }
                return _writer;
            }
        }

        /// <summary>The text written so far with each key of <paramref name="replacements"/> replaced by its
        /// value (keys in the dictionary's order; null values put in as empty).</summary>
        internal string GetText(IDictionary replacements)
        {
            string text = string.Empty;
            if (_writer != null)
            {
                _writer.Flush();
                text = s_bufferEncoding.GetString(_buffer.GetBuffer(), 0, (int)_buffer.Length);
            }
            if (replacements != null)
                foreach (DictionaryEntry entry in replacements)
                {
                    string key = entry.Key as string;
                    if (!string.IsNullOrEmpty(key))
                        text = text.Replace(key, entry.Value == null ? string.Empty : entry.Value.ToString());
                }
            return text;
        }

        /// <summary>Writes the held text, with <paramref name="replacements"/> put in, to the file or the stream.
        /// Only the first call writes.</summary>
        internal void Close(IDictionary replacements)
        {
            if (_closed)
                return;
            string text = GetText(replacements);
            _closed = true;
            if (_stream != null)
            {
                using (StreamWriter sw = new StreamWriter(_stream, _encoding, 4096, true))
                    sw.Write(text);
                _stream.Flush();
            }
            else
            {
                using (StreamWriter sw = new StreamWriter(_fileName, false, _encoding))
                    sw.Write(text);
            }
            ReleaseBuffer();
        }

        /// <summary>Writes what is held (with no replacements) if it was not closed, and lets the buffer go.</summary>
        public void Dispose()
        {
            if (!_closed)
                Close(null);
            ReleaseBuffer();
        }

        private void ReleaseBuffer()
        {
            if (_writer != null)
                _writer.Dispose();
            _writer = null;
            _buffer = null;
        }
    }
}
