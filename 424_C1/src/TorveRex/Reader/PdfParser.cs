// The reader's parser (PdfParser) and its object (PdfObject): they stood in no part of this library, and are
// written from their callers in this folder (TextState, PdfFont, AnnotationHelper: GetValue, GetPdfObject, GetString,
// GetList, Content, Dictionary, GetStreamData, Dereference, Parser; PdfParserException). Values follow those callers: a name is a string
// with its '/', a number its text, a string or hex string its bytes, an array List<object>, a dictionary
// Dictionary<string, object>, an indirect reference the PdfObject of that number, loaded when first read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace C1.TorveRex.Reader
{
	/// <summary>
	/// Reads a PDF file: its cross-reference tables or streams and trailer, its objects (with their streams, inflated
	/// for /FlateDecode; those kept in object streams read from their stream) and its page tree.
	/// </summary>
	internal class PdfParser
	{
		byte[] _data;
		int _pos;
		Dictionary<int, PdfObject> _objects = new Dictionary<int, PdfObject>();
		Dictionary<int, long> _offsets = new Dictionary<int, long>();
		Dictionary<int, int[]> _compressed = new Dictionary<int, int[]>();
		Dictionary<int, Tuple<byte[], int>> _objectStreams = new Dictionary<int, Tuple<byte[], int>>();
		Dictionary<string, object> _trailer;
		List<PdfObject> _pages;

		/// <summary>
		/// Reads the file's cross-reference tables or streams (following /Prev) and trailer; objects load when read.
		/// </summary>
		public void Parse(Stream stream)
		{
			var ms = new MemoryStream();
			stream.CopyTo(ms);
			_data = ms.ToArray();
			string tail = System.Text.Encoding.ASCII.GetString(_data, Math.Max(0, _data.Length - 1024), Math.Min(1024, _data.Length));
			int sx = tail.LastIndexOf("startxref");
			if (sx < 0)
				Throw("startxref not found");
			_pos = _data.Length - tail.Length + sx + 9;
			long xref = long.Parse(GetToken());
			var seen = new HashSet<long>();
			while (xref >= 0 && seen.Add(xref))
			{
				_pos = (int)xref;
				var trailer = GetToken() == "xref" ? ReadXRefTable() : GetXRefStream(xref);
				if (_trailer == null)
					_trailer = trailer;
				object prev;
				xref = trailer.TryGetValue("/Prev", out prev) ? long.Parse(prev.ToString()) : -1;
			}
		}

		// a cross-reference table (after its 'xref'): the offsets of the objects in use of each of its sections, then
		// the trailer
		Dictionary<string, object> ReadXRefTable()
		{
			string tok;
			while ((tok = GetToken()) != "trailer")
			{
				int first = int.Parse(tok), count = int.Parse(GetToken());
				for (int i = 0; i < count; i++)
				{
					long offset = long.Parse(GetToken());
					GetToken();
					// entries of a later table (read first) win over the older ones
					if (GetToken() == "n" && !_offsets.ContainsKey(first + i) && !_compressed.ContainsKey(first + i))
						_offsets[first + i] = offset;
				}
			}
			return (Dictionary<string, object>)GetObject();
		}

		// a cross-reference stream (PDF 1.5) at xref, whose dictionary is the trailer: for the object numbers of /Index
		// (pairs of first number and count; 0 and /Size by default), entries of /W bytes for the type (1 when /W gives it
		// none), an object's offset or its object stream, and its generation or index in that stream
		Dictionary<string, object> GetXRefStream(long xref)
		{
			_pos = (int)xref;
			GetToken();
			GetToken();
			var dict = GetToken() == "obj" ? GetObject() as Dictionary<string, object> : null;
			object value;
			if (dict == null || !dict.TryGetValue("/Type", out value) || !"/XRef".Equals(value) || GetToken() != "stream")
				Throw("xref table or stream expected at " + xref);
			byte[] data = Decode(GetStream(dict), dict);
			int[] w = ((List<object>)dict["/W"]).ConvertAll(v => int.Parse(v.ToString())).ToArray();
			var index = dict.TryGetValue("/Index", out value) ? (List<object>)value : new List<object> { "0", dict["/Size"] };
			int at = 0;
			for (int s = 0; s + 1 < index.Count; s += 2)
			{
				int first = int.Parse(index[s].ToString()), count = int.Parse(index[s + 1].ToString());
				for (int i = 0; i < count && at + w[0] + w[1] + w[2] <= data.Length; i++)
				{
					var field = new long[] { w[0] == 0 ? 1 : 0, 0, 0 };
					for (int k = 0; k < 3; k++)
						for (int b = 0; b < w[k]; b++)
							field[k] = field[k] << 8 | data[at++];
					// entries of a later section (read first) win over the older ones
					if (_offsets.ContainsKey(first + i) || _compressed.ContainsKey(first + i))
						continue;
					if (field[0] == 1)
						_offsets[first + i] = field[1];
					else if (field[0] == 2)
						_compressed[first + i] = new[] { (int)field[1], (int)field[2] };
				}
			}
			return dict;
		}

		/// <summary>
		/// Makes the value of an indirect reference 'n g R' when set (014's obfuscated reader, PdfDocument, reads
		/// through this parser's tokens and cross-reference table with its own objects); else this parser's PdfObject.
		/// </summary>
		internal Func<int, int, object> ReferenceFactory;

		/// <summary>
		/// Reads tokens and values from data that is no file (014's Tokenizer: a CMap program), from its start.
		/// </summary>
		internal void Open(byte[] data)
		{
			_data = data;
			_pos = 0;
		}

		/// <summary>
		/// The file's bytes, as read by Parse.
		/// </summary>
		internal byte[] Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Where the next token is read.
		/// </summary>
		internal int Position
		{
			get { return _pos; }
			set { _pos = value; }
		}

		/// <summary>
		/// The file offset of each object number in use (from the cross-reference tables or streams).
		/// </summary>
		internal Dictionary<int, long> Offsets
		{
			get { return _offsets; }
		}

		/// <summary>
		/// The object stream and the index in it of each object kept in one (from the cross-reference streams).
		/// </summary>
		internal Dictionary<int, int[]> Compressed
		{
			get { return _compressed; }
		}

		/// <summary>
		/// The trailer's entries (/Root, /Info, /Size).
		/// </summary>
		internal Dictionary<string, object> Trailer
		{
			get { return _trailer; }
		}

		/// <summary>
		/// The page dictionaries of the page tree, in order.
		/// </summary>
		public List<PdfObject> Pages
		{
			get
			{
				if (_pages == null)
				{
					_pages = new List<PdfObject>();
					var root = (PdfObject)_trailer["/Root"];
					AddPages(root.GetPdfObject("/Pages"), new HashSet<PdfObject>());
				}
				return _pages;
			}
		}

		void AddPages(PdfObject node, HashSet<PdfObject> visited)
		{
			if (node == null || !visited.Add(node))
				return;
			if (node.GetString("/Type") == "/Page")
			{
				_pages.Add(node);
				return;
			}
			List<object> kids = node.GetList("/Kids");
			if (kids != null)
				foreach (object kid in kids)
					AddPages(kid as PdfObject, visited);
		}

		/// <summary>
		/// The object of that number: one PdfObject for each number, loaded from its offset when first read.
		/// </summary>
		internal PdfObject GetPdfObject(int id, int generation)
		{
			PdfObject obj;
			if (!_objects.TryGetValue(id, out obj))
			{
				obj = new PdfObject(this, id, generation);
				_objects[id] = obj;
			}
			return obj;
		}

		internal void Load(PdfObject obj)
		{
			long offset;
			if (!_offsets.TryGetValue(obj.ID, out offset))
			{
				obj.Content = GetCompressedObject(obj.ID,
					n => { int first; PdfObject s = GetPdfObject(n, 0); s.TryGetInt("/First", out first); return Tuple.Create(s.GetStreamData(), first); });
				return;
			}
			int saved = _pos;
			_pos = (int)offset;
			try
			{
				GetToken();
				GetToken();
				if (GetToken() != "obj")
					Throw("obj expected at " + offset);
				object content = GetObject();
				obj.Content = content;
				int before = _pos;
				if (GetToken() == "stream")
					obj.RawStream = GetStream((Dictionary<string, object>)content);
				else
					_pos = before;
			}
			finally
			{
				_pos = saved;
			}
		}

		/// <summary>
		/// The value of an object kept in an object stream (PDF 1.5), null when it is kept in none: read from the stream's
		/// decoded data, which begins with the number of each object and its offset from the stream's /First. open gives
		/// the data and /First of the object stream of that number, in the caller's objects; kept for the stream's other
		/// objects.
		/// </summary>
		internal object GetCompressedObject(int number, Func<int, Tuple<byte[], int>> open)
		{
			int[] at;
			if (!_compressed.TryGetValue(number, out at))
				return null;
			Tuple<byte[], int> objStm;
			if (!_objectStreams.TryGetValue(at[0], out objStm))
				_objectStreams[at[0]] = objStm = open(at[0]);
			byte[] saved = _data;
			int savedPos = _pos;
			_data = objStm.Item1;
			_pos = 0;
			try
			{
				for (int i = 0; i < 2 * at[1] + 1; i++)
					GetToken();
				_pos = objStm.Item2 + int.Parse(GetToken());
				return GetObject();
			}
			finally
			{
				_data = saved;
				_pos = savedPos;
			}
		}

		// the data after 'stream' (and its end of line), /Length bytes long, or up to 'endstream' if /Length is wrong
		byte[] GetStream(Dictionary<string, object> dict)
		{
			if (_data[_pos] == '\r')
				_pos++;
			if (_data[_pos] == '\n')
				_pos++;
			int length = -1;
			object value;
			if (dict.TryGetValue("/Length", out value))
			{
				value = PdfObject.Dereference(value);
				if (value != null)
					length = int.Parse(value.ToString());
			}
			if (length < 0 || _pos + length > _data.Length || !IsAt(_pos + length, "endstream"))
			{
				length = 0;
				while (_pos + length < _data.Length && !IsAt(_pos + length, "endstream"))
					length++;
				while (length > 0 && (_data[_pos + length - 1] == '\n' || _data[_pos + length - 1] == '\r'))
					length--;
			}
			var bytes = new byte[length];
			Array.Copy(_data, _pos, bytes, 0, length);
			_pos += length;
			return bytes;
		}

		bool IsAt(int at, string word)
		{
			while (at < _data.Length && IsWhite(_data[at]))
				at++;
			if (at + word.Length > _data.Length)
				return false;
			for (int i = 0; i < word.Length; i++)
				if (_data[at + i] != word[i])
					return false;
			return true;
		}

		/// <summary>
		/// Decodes a stream's data by its /Filter (FlateDecode: the deflate data after the 2-byte zlib header, with the
		/// predictor of its /DecodeParms undone).
		/// </summary>
		internal static byte[] Decode(byte[] data, Dictionary<string, object> dict)
		{
			object filter;
			if (!dict.TryGetValue("/Filter", out filter))
				return data;
			filter = PdfObject.Dereference(filter);
			var filters = filter as List<object> ?? new List<object> { filter };
			foreach (object f in filters)
			{
				string name = PdfObject.Dereference(f) as string;
				if (name == "/FlateDecode" || name == "/Fl")
				{
					var outp = new MemoryStream();
					using (var ds = new DeflateStream(new MemoryStream(data, 2, data.Length - 2), CompressionMode.Decompress))
						ds.CopyTo(outp);
					data = outp.ToArray();
					object parms;
					if (dict.TryGetValue("/DecodeParms", out parms) && PdfObject.Dereference(parms) is Dictionary<string, object> decodeParms)
						data = PredictorDecoder.ApplyPredictor(data, decodeParms);
				}
				else
					return data;
			}
			return data;
		}

		#region tokens and objects

		static bool IsWhite(byte b)
		{
			return b == ' ' || b == '\r' || b == '\n' || b == '\t' || b == '\f' || b == 0;
		}

		static bool IsDelimiter(byte b)
		{
			return b == '(' || b == ')' || b == '<' || b == '>' || b == '[' || b == ']' || b == '{' || b == '}' || b == '/' || b == '%';
		}

		void SkipWhite()
		{
			while (_pos < _data.Length)
			{
				if (IsWhite(_data[_pos]))
					_pos++;
				else if (_data[_pos] == '%')
					while (_pos < _data.Length && _data[_pos] != '\r' && _data[_pos] != '\n')
						_pos++;
				else
					break;
			}
		}

		/// <summary>
		/// The next token: a delimiter ("[", "]", "<<", ">>", "(", "<"), a name with its '/', or a word or number.
		/// </summary>
		internal string GetToken()
		{
			SkipWhite();
			if (_pos >= _data.Length)
				return null;
			byte b = _data[_pos];
			if ((b == '<' || b == '>') && _pos + 1 < _data.Length && _data[_pos + 1] == b)
			{
				_pos += 2;
				return b == '<' ? "<<" : ">>";
			}
			if (IsDelimiter(b) && b != '/')
			{
				_pos++;
				return ((char)b).ToString();
			}
			int start = _pos++;
			while (_pos < _data.Length && !IsWhite(_data[_pos]) && !IsDelimiter(_data[_pos]))
				_pos++;
			return System.Text.Encoding.ASCII.GetString(_data, start, _pos - start);
		}

		internal object GetObject()
		{
			string tok = GetToken();
			switch (tok)
			{
				case null:
					return null;
				case "<<":
					var dict = new Dictionary<string, object>();
					while ((tok = GetToken()) != ">>" && tok != null)
						dict[DecodeName(tok)] = GetObject();
					return dict;
				case "[":
					var list = new List<object>();
					while (true)
					{
						int before = _pos;
						if (GetToken() == "]")
							break;
						_pos = before;
						list.Add(GetObject());
					}
					return list;
				case "(":
					return GetString();
				case "<":
					return GetHexString();
				case "null":
					return null;
			}
			if (tok[0] != '/' && IsInteger(tok))
			{
				// 'n g R' is a reference
				int before = _pos;
				string gen = GetToken();
				if (gen != null && IsInteger(gen) && GetToken() == "R")
					return ReferenceFactory != null ? ReferenceFactory(int.Parse(tok), int.Parse(gen)) : GetPdfObject(int.Parse(tok), int.Parse(gen));
				_pos = before;
			}
			else if (tok[0] == '/')
				tok = DecodeName(tok);
			return tok;
		}

		static bool IsInteger(string tok)
		{
			int i;
			return int.TryParse(tok, NumberStyles.None, CultureInfo.InvariantCulture, out i);
		}

		// #xx in a name stands for that byte; the name keeps its '/'
		static string DecodeName(string name)
		{
			if (name.IndexOf('#') < 0)
				return name;
			var sb = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (name[i] == '#' && i + 2 < name.Length)
				{
					sb.Append((char)Convert.ToInt32(name.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					sb.Append(name[i]);
			}
			return sb.ToString();
		}

		// a literal string after its '(' : balanced parentheses and backslash escapes
		byte[] GetString()
		{
			var outp = new List<byte>();
			int depth = 0;
			while (_pos < _data.Length)
			{
				byte b = _data[_pos++];
				if (b == '\\')
				{
					byte c = _data[_pos++];
					switch ((char)c)
					{
						case 'n': outp.Add((byte)'\n'); break;
						case 'r': outp.Add((byte)'\r'); break;
						case 't': outp.Add((byte)'\t'); break;
						case 'b': outp.Add((byte)'\b'); break;
						case 'f': outp.Add((byte)'\f'); break;
						case '\r':
							if (_pos < _data.Length && _data[_pos] == '\n')
								_pos++;
							break;
						case '\n':
							break;
						default:
							if (c >= '0' && c <= '7')
							{
								int v = c - '0';
								for (int i = 0; i < 2 && _data[_pos] >= '0' && _data[_pos] <= '7'; i++)
									v = v * 8 + _data[_pos++] - '0';
								outp.Add((byte)v);
							}
							else
								outp.Add(c);
							break;
					}
				}
				else if (b == '(')
				{
					depth++;
					outp.Add(b);
				}
				else if (b == ')')
				{
					if (depth-- == 0)
						break;
					outp.Add(b);
				}
				else
					outp.Add(b);
			}
			return outp.ToArray();
		}

		// a hex string after its '<'; an odd last digit counts as followed by 0
		byte[] GetHexString()
		{
			var outp = new List<byte>();
			int hi = -1;
			while (_pos < _data.Length)
			{
				byte b = _data[_pos++];
				if (b == '>')
					break;
				int d = b >= '0' && b <= '9' ? b - '0' : b >= 'A' && b <= 'F' ? b - 'A' + 10 : b >= 'a' && b <= 'f' ? b - 'a' + 10 : -1;
				if (d < 0)
					continue;
				if (hi < 0)
					hi = d;
				else
				{
					outp.Add((byte)(hi * 16 + d));
					hi = -1;
				}
			}
			if (hi >= 0)
				outp.Add((byte)(hi * 16));
			return outp.ToArray();
		}

		#endregion

		// the reader's font records and fonts of this document, by font dictionary (TextState, PdfFont)
		readonly Dictionary<PdfObject, FontObject> _fontObjects = new Dictionary<PdfObject, FontObject>();
		readonly Dictionary<PdfObject, PdfFont> _pdfFonts = new Dictionary<PdfObject, PdfFont>();
		readonly Dictionary<PdfObject, PdfEncoding> _encodings = new Dictionary<PdfObject, PdfEncoding>();

		internal Dictionary<PdfObject, FontObject> FontObjects
		{
			get { return _fontObjects; }
		}

		internal Dictionary<PdfObject, PdfFont> PdfFonts
		{
			get { return _pdfFonts; }
		}

		/// <summary>
		/// Called with the errors the reader goes on from (a font program that cannot be read).
		/// </summary>
		internal Action<object, ParsingErrorEventArgs> ParsingErrorAction { get; set; }

		/// <summary>
		/// The encoding of a font dictionary (base encoding, differences, ToUnicode map), made once.
		/// </summary>
		internal PdfEncoding GetPdfEncoding(PdfObject fontObject)
		{
			PdfEncoding encoding;
			if (!_encodings.TryGetValue(fontObject, out encoding))
				_encodings[fontObject] = encoding = new PdfEncoding(fontObject);
			return encoding;
		}

		/// <summary>
		/// The characters that a string shown in a font stands for, by its ToUnicode map, else by its encoding.
		/// </summary>
		internal List<CharObjectT> ParseCharObjects(byte[] bytes, PdfObject fontObject)
		{
			PdfEncoding encoding = GetPdfEncoding(fontObject);
			if (encoding.IsIdentity)
				return encoding.HasToUnicode() ? encoding.ParseIdentityObject(bytes) : encoding.ParseUnicodefromCID(bytes);
			if (encoding.HasToUnicode())
				return encoding.ParseUnicodefromCIDSinglebyte(bytes);
			return encoding.ParseDifference(bytes) ?? new List<CharObjectT>();
		}

		/// <summary>
		/// The text of a string shown in a font.
		/// </summary>
		internal string DecodeString(byte[] bytes, PdfObject fontObject)
		{
			var sb = new StringBuilder();
			foreach (CharObjectT c in ParseCharObjects(bytes, fontObject))
				sb.Append(c.UnicodeString);
			return sb.ToString();
		}

		/// <summary>
		/// The font of a resource name (with or without its '/') in a page's or form's /Resources; null when it is
		/// no indirect object.
		/// </summary>
		internal static PdfObject GetFont(PdfObject page, string fontID)
		{
			return PdfObject.Dereference(FontResource(page, fontID)) == null ? null : FontResource(page, fontID) as PdfObject;
		}

		/// <summary>
		/// The font dictionary of a resource name, written in place or referenced.
		/// </summary>
		internal static Dictionary<string, object> GetDictionaryFont(PdfObject page, string fontID)
		{
			return PdfObject.Dereference(FontResource(page, fontID)) as Dictionary<string, object>;
		}

		static object FontResource(PdfObject page, string fontID)
		{
			string key = fontID.StartsWith("/") ? fontID : "/" + fontID;
			for (PdfObject node = page; node != null; node = node.GetPdfObject("/Parent"))
			{
				PdfObject resources = node.GetPdfObject("/Resources");
				PdfObject fonts = resources != null ? resources.GetPdfObject("/Font") : null;
				object font = fonts != null ? fonts.GetValue(key) : null;
				if (font != null)
					return font;
			}
			return null;
		}

		internal static void Throw(string msg)
		{
			throw new PdfParserException(msg);
		}
	}

	/// <summary>
	/// An indirect object of the file (or a dictionary wrapped as one): its content and its stream.
	/// </summary>
	internal class PdfObject
	{
		PdfParser _parser;
		int _id, _generation;
		object _content;
		bool _loaded;
		internal byte[] RawStream;

		public PdfObject()
		{
			_loaded = true;
		}

		public PdfObject(PdfParser parser, int id, int generation)
		{
			_parser = parser;
			_id = id;
			_generation = generation;
			_loaded = parser == null || id < 0;
		}

		public PdfParser Parser
		{
			get { return _parser; }
		}

		public int ID
		{
			get { return _id; }
		}

		/// <summary>
		/// The object's value: a dictionary, array, name, number or string.
		/// </summary>
		public object Content
		{
			get
			{
				if (!_loaded)
				{
					_loaded = true;
					_parser.Load(this);
				}
				return _content;
			}
			set
			{
				_content = value;
				_loaded = true;
			}
		}

		public Dictionary<string, object> Dictionary
		{
			get { return Content as Dictionary<string, object>; }
		}

		/// <summary>
		/// The entry's value as written: a reference stays a PdfObject.
		/// </summary>
		public object GetValue(string key)
		{
			var dict = Dictionary;
			object value;
			if (dict == null || !dict.TryGetValue(key, out value))
				return null;
			return value;
		}

		/// <summary>
		/// The entry as an object: a reference, or a dictionary written in place wrapped as one.
		/// </summary>
		public PdfObject GetPdfObject(string key)
		{
			object value = GetValue(key);
			if (value is PdfObject)
				return (PdfObject)value;
			if (value is Dictionary<string, object>)
				return new PdfObject(_parser, -1, -1) { Content = value };
			return null;
		}

		public string GetString(string key)
		{
			return Dereference(GetValue(key)) as string;
		}

		public List<object> GetList(string key)
		{
			return Dereference(GetValue(key)) as List<object>;
		}

		public Dictionary<string, object> GetDictionary(string key)
		{
			return Dereference(GetValue(key)) as Dictionary<string, object>;
		}

		/// <summary>
		/// The entry as an integer; false when it is absent or no number.
		/// </summary>
		public bool TryGetInt(string key, out int value)
		{
			double d;
			value = 0;
			if (!double.TryParse(Dereference(GetValue(key)) as string, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return false;
			value = (int)d;
			return true;
		}

		/// <summary>
		/// The object's stream, decoded by its filters.
		/// </summary>
		public byte[] GetStreamData()
		{
			var dict = Dictionary;
			if (RawStream == null || dict == null)
				return null;
			return PdfParser.Decode(RawStream, dict);
		}

		/// <summary>
		/// The value a reference stands for; any other value as it is.
		/// </summary>
		public static object Dereference(object value)
		{
			var obj = value as PdfObject;
			return obj != null ? obj.Content : value;
		}
	}
}
