// Written from its callers (109's RtfFilter, RtfLabelFilter and TextFilter, which named it `b` with the
// methods up/g/h): the output of a text export filter. It opens the target file (or writes to the caller's
// stream), hands the filter a writer, and when the report ends replaces the layout's overlay tags (the page
// count, known only then) in what was written. 016's C1.C1Rtf.RtfWriter is another class (the RTF document's
// binary writer).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace C1.Win.TalleRen
{
	internal class RtfWriter
	{
		readonly string _fileName;
		Stream _stream;
		readonly bool _ownsStream;
		StreamWriter _writer;
		long _start;

		internal RtfWriter(string fileName)
		{
			_fileName = fileName;
			_ownsStream = true;
		}

		internal RtfWriter(Stream stream)
		{
			_stream = stream;
		}

		/// <summary>
		/// Opens the output and gives the writer the filter writes to: the system's ANSI code page, or UTF-8 with
		/// no byte order mark where the system's default is UTF-8 (an RTF document starts with its "{\rtf").
		/// </summary>
		internal StreamWriter BeginRead()
		{
			return BeginRead(Encoding.Default.GetPreamble().Length > 0 ? new UTF8Encoding(false) : Encoding.Default);
		}

		internal StreamWriter BeginRead(Encoding encoding)
		{
			if (_ownsStream)
				_stream = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);
			_start = _stream.CanSeek ? _stream.Position : 0;
			_writer = new StreamWriter(_stream, encoding);
			return _writer;
		}

		/// <summary>
		/// Ends the output: each key of the replacements found in the text written is replaced by its value
		/// (when the output can be read back), then a file is closed; a caller's stream stays open.
		/// </summary>
		internal void PerformRTFStringReplacements(Hashtable replacements)
		{
			if (_writer == null)
				return;
			_writer.Flush();
			if (replacements != null && replacements.Count > 0 && _stream.CanSeek && _stream.CanRead)
			{
				Encoding encoding = _writer.Encoding;
				long end = _stream.Position;
				_stream.Position = _start;
				byte[] data = new byte[end - _start];
				int read = 0;
				while (read < data.Length)
				{
					int n = _stream.Read(data, read, data.Length - read);
					if (n <= 0)
						break;
					read += n;
				}
				int preamble = encoding.GetPreamble().Length;
				if (preamble > read || _start > 0)
					preamble = 0;
				string text = encoding.GetString(data, preamble, read - preamble);
				foreach (DictionaryEntry e in replacements)
					text = text.Replace((string)e.Key, e.Value == null ? string.Empty : e.Value.ToString());
				byte[] output = encoding.GetBytes(text);
				_stream.Position = _start + preamble;
				_stream.Write(output, 0, output.Length);
				_stream.SetLength(_stream.Position);
			}
			_stream.Flush();
			if (_ownsStream)
			{
				_stream.Close();
				_stream = null;
			}
			_writer = null;
		}
	}
}
