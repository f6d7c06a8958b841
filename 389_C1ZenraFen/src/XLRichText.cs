using System;
using System.Collections.Generic;
#if WINDOWS_UWP
using Font = C1.Xaml.Excel.XLFont; // the UWP workbook's font
using Color = Windows.UI.Color;
#else
using System.Drawing;
#endif
using System.Globalization;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
	internal class XLRichText
	{
		Dictionary<int, int> _rts;
		CultureInfo _culture;
		StringBuilder _rtf;
		C1XLBook _book;
		string _text;
		byte _charSet;
		int _position;

		public XLRichText(C1XLBook book)
		{
			_rts = new Dictionary<int, int>();
			_culture = CultureInfo.CurrentCulture;
			_book = book;
		}

		public Dictionary<int, int> Runs
		{
			get
			{
				return _rts;
			}
		}

		public string Rtf
		{
			get
			{
				if (_rtf != null && _rtf.Length != 0)
				{
					return _rtf.ToString();
				}

				return Text;
			}
			set
			{
				_rtf = new StringBuilder(value);
				LoadRtf(value.Contains("pard\\plain\\cf0\\f0\\fs"));
			}
		}

		public string Text
		{
			get
			{
				if (_text == null)
				{
					return string.Empty;
				}

				return _text;
			}
			set
			{
				_text = value;
				LoadText();
			}
		}

		public XLAlignHorzEnum Aligment
		{
			get;
			set;
		}

		public Font DefaultFont
		{
			get;
			set;
		}

		public Color FontColor
		{
			get;
			set;
		}

		internal string GetRtf(XLFont font)
		{
			XLFont tmp = _book._defaultFont;
			_book._defaultFont = font;
			LoadText();
			_book._defaultFont = tmp;
			return _rtf != null ? _rtf.ToString() : Text;
		}

		/// <summary>
		/// Maps an RTF \fcharset value to a code page; unlisted values fall back to ASCII, which
		/// callers treat as a raw byte-to-char copy.
		/// </summary>
		public Encoding GetEncoding(int charSet, CultureInfo culture)
		{
			// The switch reads the field _charSet; the charSet and culture parameters are ignored.
			switch (_charSet)
			{
				case 128:
					return Encoding.GetEncoding(932);
				case 129:
					return Encoding.GetEncoding(949);
				case 130:
					return Encoding.GetEncoding(1361);
				case 134:
					return Encoding.GetEncoding(936);
				case 136:
					return Encoding.GetEncoding(950);
				case 161:
					return Encoding.GetEncoding(1253);
				case 162:
					return Encoding.GetEncoding(1254);
				case 163:
					return Encoding.GetEncoding(1258);
				case 177:
					return Encoding.GetEncoding(1255);
				case 178:
					return Encoding.GetEncoding(1256);
				case 186:
					return Encoding.GetEncoding(1257);
				case 204:
					return Encoding.GetEncoding(1251);
				case 222:
					return Encoding.GetEncoding(874);
				case 238:
					return Encoding.GetEncoding(1250);
				case 255:
					return Encoding.Unicode;
				default:
					return Encoding.ASCII;
			}
		}

		/// <summary>
		/// Parses _rtf into _text and _rts (text offset -&gt; index into _book._fonts). Fonts not
		/// already in the book are appended to it, so parsing changes the workbook.
		/// </summary>
		private void LoadRtf(bool ignore)
		{
			if (_rtf == null || _rtf.Length == 0)
			{
				_text = string.Empty;
				return;
			}

			var sb = new StringBuilder();
			string row = string.Empty;
			bool pard = false;
			bool text = false;
			bool fEsc = false;
			_position = 0;
			_rts.Clear();
			List<Color> cols = new List<Color>();
			var fonts = new Dictionary<int, string>();
			int fontCount = 0;
			// dfont is the starting formatting. lfont is the font of the last emitted run and
			// cfont the font the RTF currently selects; a new run is written only when the two
			// differ when text is flushed.
			ExFont dfont = new ExFont(DefaultFont != null ? DefaultFont : _book.DefaultFont);
			if (FontColor.A > 0)
			{
				dfont.Color = FontColor;
			}
			ExFont lfont = dfont.Clone();
			ExFont cfont = dfont.Clone();
			string rst = string.Empty;
			var sts = new Dictionary<string, ExFont>();
			// Each level is a brace depth. -1 means not active. Text is collected only while
			// defLevel >= 0, after a \pard.
			int curlevel = 0;		//[cur. level]
			int ignoreLevel = -1;	//[ignore level]
			int defLevel = 0;		//[pard level]
			int stsLevel = -1;		//[stylesheet level]
			var stack = new Stack<int>();
			var fStack = new Stack<ExFont>();
			while (_position < _rtf.Length)
			{
				char ch;
				// Text is appended one chunk later, at the top of the next pass, so the run for
				// the current cfont is keyed at the offset where that chunk begins.
				if (!string.IsNullOrEmpty(row))
				{
					// new paragraph
					if (text)
					{
						sb.Append(Environment.NewLine);
						text = false;
					}
					// While ignore is set, the first chunk takes on the current formatting without
					// creating a run. Any formatting change clears the flag.
					if (ignore)
					{
						ignore = false;
						cfont = lfont.Clone();
					}
					else
					{
						if (!lfont.Equals(cfont))
						{
							int i = -1;
							for (short si = 0; si < _book._fonts.Count; si++)
							{
								if (cfont.Equals(_book._fonts[si]))
								{
									i = si;
									break;
								}
							}
							if (i < 0)
							{
								// add font
								XLFont f = new XLFont(cfont.Name, cfont.Size, cfont.Bold, cfont.Italic, cfont.Strikeout, (XLFontScript) cfont.Script, (XLUnderlineStyle) cfont.Underline, cfont.Color);
								i = _book._fonts.Count;
								_book._fonts.Add(f);
							}
							// run
							if (sb.Length == 0)
							{
								_rts.Clear();
							}
							_rts.Add(sb.Length, i);
							lfont = cfont.Clone();
						}
					}
					if (!fEsc || !row.Equals("*"))
					{
						sb.Append(row);
					}
					row = string.Empty;
				}
				ch = ReadChar();
				if (ch == '\0')
				{
					break;
				}
				if (ch == '{')
				{
					// nested text
					stack.Push(defLevel);
					fStack.Push(cfont.Clone());
					curlevel++;
				}
				else if (ch == '}')
				{
					if (defLevel >= curlevel)
					{
						defLevel = -1;
					}
					// A style defined in its own group is saved when that group closes, before
					// its formatting is restored.
					if (stsLevel >= 0 && stsLevel + 1 == curlevel && rst != string.Empty)
					{
						sts.Add(rst, cfont.Clone());
						rst = string.Empty;
					}
					if (stsLevel >= curlevel)
					{
						if (rst != string.Empty)
						{
							// A style definition closes with its brace, and the font state reached
							// inside the group is saved under the style key.
							sts.Add(rst, cfont);
							rst = string.Empty;
						}
						stsLevel = -1;
					}
					if (ignoreLevel >= curlevel)
					{
						ignoreLevel = -1;
					}
					// Closing a group restores the formatting saved at '{' but keeps the font name
					// chosen inside the group.
					if (fStack.Count > 0)
					{
						string name = cfont.Name;
						pard = false;
						defLevel = stack.Pop();
						cfont = fStack.Pop();
						cfont.Name = name;
						curlevel--;
					}
				}
				else  if (ignoreLevel <= 0 || ignoreLevel > curlevel)
				{
					if (ch == '\\')
					{
						fEsc = true;
						if (ReadTest("fonttbl"))
						{
							int level = curlevel;
							ignoreLevel = -1;
							int fIndex = -1;
							string fName = string.Empty;
							string sName = string.Empty;
							// build font table
							while (curlevel >= level)
							{
								if (!string.IsNullOrEmpty(fName))
								{
									// save
									if (fIndex >= 0)
									{
										// An entry is stored as "name|charset" and later split on
										// '|' by the \f handler. Entries without \fN take the next
										// free index.
										fonts[fIndex] = string.Format("{0}|{1}", fName, _charSet);
										if (fIndex >= fontCount)
										{
											fontCount = fIndex + 1;
										}
									}
									else
									{
										fonts[fontCount] = string.Format("{0}|{1}", fName, _charSet);
										fontCount++;
									}
									fName = sName = string.Empty;
									fIndex = -1;
								}
								ch = ReadChar();
								if (ch == '\0')
								{
									break;
								}
								if (ch == '{')
								{
									curlevel++;
								}
								else if (ch == '}')
								{
									if (ignoreLevel == curlevel)
									{
										ignoreLevel = -1;
									}
									curlevel--;
								}
								else if (ignoreLevel <= 0 || ignoreLevel > curlevel)
								{
									if (ch == ';')
									{
										if (string.IsNullOrEmpty(fName) && !string.IsNullOrEmpty(sName))
										{
											fName = sName;
										}
									}
									else if (ReadTest("*\\fname"))
									{
										fName = ReadText().Trim(new [] {' ', ';'}).Replace(Environment.NewLine, string.Empty);
										ignoreLevel = curlevel;
									}
									else if (ReadTest("*\\falt") || ReadTest("*\\panose"))
									{
										ignoreLevel = curlevel;
									}
									else
									{
										if (ch != '\\')
										{
											_position--;
											fName = ReadText().Trim(new [] {' ', ';'}).Replace(Environment.NewLine, string.Empty);
										}
										else if (ReadTest("froman"))
										{
											sName = "Times New Roman";
										}
										else if (ReadTest("fswiss"))
										{
											sName = "Arial";
										}
										else if (ReadTest("fmodern"))
										{
											sName = "Courier New";
										}
										else if (ReadTest("fdecor"))
										{
											sName = "Tempus Sans ITC";
										}
										else if (ReadTest("fscript"))
										{
											sName = "Viner Hand ITC";
										}
										else if (ReadTest("fnil") || ReadTest("fbidi") ||
												ReadTest("flomajor") || ReadTest("fdbmajor") || ReadTest("fhimajor") || ReadTest("fbimajor") ||
												ReadTest("flominor") || ReadTest("fdbminor") || ReadTest("fhiminor") || ReadTest("fbiminor"))
										{
										}
										else if (ReadTest("fprq"))
										{
											ReadInt();
										}
										else if (ReadTest("fcharset"))
										{
											_charSet = (byte) ReadInt();
										}
										else if (ReadTest("f"))
										{
											fIndex = ReadInt();
										}
									}
								}
							}
							// The table's own '{' pushed a font in the main loop, but its '}' was
							// read inside this inner loop, so the extra fStack entry is popped
							// here.
							_charSet = 0;
							if (fStack.Count > 0)
							{
								fStack.Pop();
							}
							continue;
						}
						if (ReadTest("colortbl"))
						{
							// build color table
							int R = 0;
							int G = 0;
							int B = 0;
							while ((ch = ReadChar()) != '}' && ch != '\0')
							{
								if (ch == ';')
								{
									// Every ';' adds the current component values. An empty first
									// entry (";" with no values) becomes black at index 0.
									cols.Add(Color.FromArgb(0xff, (byte) R, (byte) G, (byte) B));
								}
								if (ch == '\\')
								{
									if (ReadTest("red"))
									{
										R = ReadInt();
									}
									else if (ReadTest("green"))
									{
										G = ReadInt();
									}
									else if (ReadTest("blue"))
									{
										B = ReadInt();
									}
								}
							}
							continue;
						}
						if (ReadTest("stylesheet"))
						{
							// A stylesheet turns off text collection, resets every saved pard
							// level to -1 and drops any text read so far.
							defLevel = -1;
							int count = stack.Count;
							stack.Clear();
							for (int i = 0; i < count; i++)
							{
								stack.Push(defLevel);
							}
							sb.Remove(0, sb.Length);
							stsLevel = curlevel;
							continue;
						}
						if (ReadTest("fldrslt") || ReadTest("listtext"))
						{
							continue;
						}
						if (ReadTest("*\\generator") || ReadTest("info") || ReadTest("pict") ||
							ReadTest("object") || ReadTest("header") || ReadTest("footer") ||
							ReadTest("headerl") || ReadTest("headerc") || ReadTest("headerr") ||
							ReadTest("footerl") || ReadTest("footerc") || ReadTest("footerr") ||
							ReadTest("*\\hyphen2") || ReadTest("*\\fldinst") ||
							ReadTest("*\\ftnsep") || ReadTest("*\\ftnsepc") || ReadTest("*\\aftnsep") ||
							ReadTest("*\\aftnsepc") || ReadTest("*\\pnseclvl") || ReadTest("*\\bkmkstart") || ReadTest("*\\bkmkend"))
						{
							ignoreLevel = curlevel;
							continue;
						}
						if (ReadTest("*\\themedata") || ReadTest("*\\latentstyles") ||
							ReadTest("*\\datastore") || ReadTest("*\\colorschememapping"))
						{
							ignoreLevel = curlevel;
							defLevel = -1;
							continue;
						}
						if (defLevel >= 0)
						{
							if (ReadTest("ulc"))
							{
								ReadInt();
								continue;
							}
						}
						if (ReadTest("langfe") || ReadTest("deflang") || ReadTest("lang"))
						{
							int lcid = ReadInt();
							if (lcid <= 0)
							{
								continue;
							}
							try
							{
								_culture = new CultureInfo(lcid, true);
								continue;
							}
							catch
							{
								_culture = CultureInfo.CurrentUICulture;
								continue;
							}
						}

						if (ReadTest("pard"))
						{
							if (text)
							{
								sb.Append(Environment.NewLine);
								text = false;
							}
							// A second \pard before any \par while still inside the earlier
							// \pard's level stops parsing; one at a lower level starts a new line.
							if (defLevel >= 0 & pard)
							{
								if (defLevel < curlevel)
								{
									break;
								}
								text = true;
							}
							defLevel = curlevel;
							pard = true;
							continue;
						}
						if (ReadTest("plain"))
						{
							continue;
						}
						if (defLevel >= 0 && ReadTest("tab"))
						{
							sb.Append('\t');
							continue;
						}
						if (defLevel >= 0 && ReadTest("line"))
						{
							if (text)
							{
								sb.Append(Environment.NewLine);
							}
							text = true;
							continue;
						}
						if (defLevel >= 0 && ReadTest("ql"))
						{
							Aligment = XLAlignHorzEnum.Left;
							continue;
						}
						if (defLevel >= 0 && ReadTest("qc"))
						{
							Aligment = XLAlignHorzEnum.Center;
							continue;
						}
						if (defLevel >= 0 && ReadTest("qr"))
						{
							Aligment = XLAlignHorzEnum.Right;
							continue;
						}
						if (defLevel >= 0 && ReadTest("qj"))
						{
							Aligment = XLAlignHorzEnum.Justify;
							continue;
						}
						if (defLevel >= 0 && ReadTest("par"))
						{
							if (text)
							{
								sb.Append(Environment.NewLine);
							}
							pard = false;
							// If formatting has not changed, the line break is written directly.
							// Otherwise it goes through row so that a run is recorded before it.
							if (lfont.Equals(cfont))
							{
								text = true;
								continue;
							}
							row = Environment.NewLine;
							continue;
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("cf"))
							{
								int c = ReadInt();
								if (c < 0 || c >= cols.Count)
								{
									continue;
								}
								Color ncolor = cols[c];
								if (cfont.Color.ToArgb() != ncolor.ToArgb())
								{
									cfont.Color = ncolor;
									ignore = false;
								}
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("highlight"))
							{
								int c = ReadInt();
								if (c < 0 || c >= cols.Count)
								{
									continue;
								}
								Color ocolor = cfont.Color;
								Color ncolor = cols[c];
								// A highlight is approximated by blending the text colour with it
								// 3:1. For example, black (0,0,0) with white (255,255,255) gives
								// (63,63,63).
								Color ccolor = Color.FromArgb(0xff,
									(3 * ocolor.R + ncolor.R) / 4,
									(3 * ocolor.G + ncolor.G) / 4,
									(3 * ocolor.B + ncolor.B) / 4);
								if (cfont.Color.ToArgb() != ccolor.ToArgb())
								{
									cfont.Color = ccolor;
									ignore = false;
								}
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("fs"))
							{
								int size = ReadInt();
								// \fs values are half-points, so \fs24 is a 12 pt font.
								if (size < 0 || cfont.Size == size / 2.0f)
								{
									continue;
								}
								cfont.Size = size / 2.0f;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("f"))
							{
								int index = ReadInt();
								if (index < 0 || index >= fontCount)
								{
									continue;
								}
								string entry;
								if (!fonts.TryGetValue(index, out entry))
								{
									// An index that lies in range but was never defined falls back
									// to Arial with charset 0.
									entry = "Arial|0";
								}
								string[] fName = entry.Split('|');
								_charSet = Convert.ToByte(fName[1]);
								if (cfont.Name.Equals(fName[0]) || cfont.CharSet != _charSet)
								{
									ignore = false;
								}
								cfont.Name = fName[0];
								cfont.CharSet = _charSet;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("b"))
							{
								bool bold = ReadInt() != 0;
								if (cfont.Bold == bold)
								{
									continue;
								}
								cfont.Bold = bold;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("i"))
							{
								bool italic = ReadInt() != 0;
								if (cfont.Italic == italic)
								{
									continue;
								}
								cfont.Italic = italic;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("sub"))
							{
								if (cfont.Script == (byte) XLFontScript.Subscript)
								{
									continue;
								}
								cfont.Script = (byte) XLFontScript.Subscript;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("super"))
							{
								if (cfont.Script == (byte) XLFontScript.Superscript)
								{
									continue;
								}
								cfont.Script = (byte) XLFontScript.Superscript;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("nosupersub"))
							{
								if (cfont.Script == (byte) XLFontScript.None)
								{
									continue;
								}
								cfont.Script = (byte) XLFontScript.None;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("strike"))
							{
								bool strike = ReadInt() != 0;
								if (cfont.Strikeout == strike)
								{
									continue;
								}
								cfont.Strikeout = strike;
								ignore = false;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("s"))
							{
								int s = ReadInt();
								// Inside the stylesheet, \sN starts a new style definition and
								// saves the previous one. In the body it applies a saved style,
								// and unknown styles are ignored.
								string key = string.Format("s{0}", s);
								if (stsLevel >= 0)
								{
									if (rst != string.Empty)
									{
										sts.Add(rst, cfont.Clone());
									}
									rst = key;
									continue;
								}
								if (!sts.ContainsKey(key))
								{
									continue;
								}
								cfont = sts[key].Clone();
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("*\\cs"))
							{
								ignoreLevel = curlevel;
								ReadInt();
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("*\\ts"))
							{
								ignoreLevel = curlevel;
								ReadInt();
								continue;
							}
						}
						if (defLevel >= 0 && ReadTest("uc"))
						{
							if (ReadInt() != 2)
							{
								continue;
							}
							// The charset is set to Unicode only when the value is 2.
							_charSet = 0xff; // unicode
							continue;
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("ulnone"))
							{
								cfont.Underline = (byte) XLUnderlineStyle.None;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("ulw"))
							{
								cfont.Underline = 2;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("uldb"))
							{
								cfont.Underline = 3;
								continue;
							}
						}
						if (defLevel >= 0 || stsLevel >= 0)
						{
							if (ReadTest("ul"))
							{
								cfont.Underline = (byte) XLUnderlineStyle.Single;
								continue;
							}
						}
						if (ReadTest("u") || ReadTest("'"))
						{
							if (defLevel < 0)
							{
								continue;
							}
							_position--;
							// add text...
						}
						else
						{
							// Unknown control words are skipped together with their letters,
							// digits and '-' parameter.
							for (;;)
							{
								char nxt = PeekChar();
								if (nxt == '-' || char.IsLetterOrDigit(nxt))
								{
									ReadChar();
									continue;
								}
								break;
							}
							continue;
						}
					}
					if (defLevel >= 0)
					{
						// A space that ends a control word is a delimiter, not text, so it is
						// dropped.
						if (ch == ' ' & fEsc)
						{
							ReadChar();
						}
						_position--;
						row = ReadText();
						// Raw line breaks in RTF source are not text; a 0x10 character in the text
						// stands for a line break instead.
						row = row.Replace(Environment.NewLine, "\n").Replace ("\n", string.Empty);
						row = row.Replace("\x10", Environment.NewLine);
						if (row.Equals("*") && PeekChar() == '\\')
						{
							continue;
						}
						if (string.IsNullOrEmpty(row))
						{
							switch (PeekChar())
							{
								case '\\':
								case '{':
								case '}':
									continue;
							}
							_position++;
							continue;
						}
					}
					fEsc = false;
				}
			}
			// If the text does not start with a run, the default font is inserted at offset 0 when
			// it is in the book at a nonzero index, so the first characters keep their formatting.
			if (!dfont.Equals(lfont) && !_rts.ContainsKey(0))
			{
				// remove unused default font
				Dictionary<int, int> tmp = new Dictionary<int, int>();
				for (short si = 0; si < _book._fonts.Count; si++)
				{
					if (dfont.Equals(_book._fonts[si]))
					{
						if (si <= 0)
						{
							break;
						}
						tmp.Add(0, si);
						break;
					}
				}
				foreach (int key in _rts.Keys)
				{
					if (!tmp.ContainsKey(key))
					{
						tmp.Add(key, _rts[key]);
					}
				}
				_rts = tmp;
			}
			_text = sb.ToString();
		}

		private string ReadText()
		{
			// get text
			bool space = false;
			var sb = new StringBuilder();
			for (;;)
			{
				char nxt = ReadChar();
				if (nxt == '\0')
				{
					return string.Empty;
				}
				if (nxt == ' ' && !space && sb.Length == 0)
				{
					space = true;
					continue;
				}
				if (nxt == '\\')
				{
					if (ReadEscape(sb))
					{
						continue;
					}
					char esc = PeekChar();
					if (esc != '{' && esc != '}' && esc != '\\')
					{
						_position--;
						break;
					}
					nxt = ReadChar();
				}
				else if (nxt == '{' || nxt == '}')
				{
					_position--;
					break;
				}
				else if (nxt == ';')
				{
					char next = PeekChar();
					if (next == '{' || next == '}' || next == '\\')
					{
						_position--;
						break;
					}
				}
				sb.Append(nxt);
			}
			if (space)
			{
				sb.Insert(0, " ");
			}
			return sb.ToString();
		}

		private char PeekChar()
		{
			if (_position >= 0 && _position < _rtf.Length)
			{
				return _rtf[_position];
			}
			return '\0';
		}

		private char ReadChar()
		{
			if (_position >= 0 && _position < _rtf.Length)
			{
				char ch = _rtf[_position];
				_position++;
				return ch;
			}
			return '\0';
		}

		private int ReadInt()
		{
			int v;
			if (ReadInt(0, out v))
			{
				return v;
			}
			return -1;
		}

		private bool ReadInt(int count, out int value)
		{
			value = -1;
			int pos = _position;
			var sb = new StringBuilder();
			while (_position < _rtf.Length)
			{
				char ch = ReadChar();
				if (ch != '-' && !char.IsDigit(ch))
				{
					// In hex mode (count > 0), non-digit characters such as 'a'..'f' are also
					// taken until count characters are collected, so "\'e9" yields 0xE9.
					if (count > 0 && sb.Length < count)
					{
						sb.Append(ch);
						if (count != sb.Length)
						{
							continue;
						}
						break;
					}
					if (sb.Length > 0)
					{
						_position--;
						break;
					}
					// When no digits are found the position is rewound, so callers can try another
					// reading of the same text.
					_position = pos;
					return false;
				}
				if (ch == '-' && sb.Length > 0)
				{
					_position--;
					break;
				}
				sb.Append(ch);
				if (count > 0 && count == sb.Length)
				{
					break;
				}
			}
			// With count > 0 the digits are parsed as hex; with count 0 they are decimal. A lone
			// "-" reaches Convert.ToInt32 and throws.
			value = Convert.ToInt32(sb.ToString(), count > 0 ? 16 : 10);
			return true;
		}

		/// <summary>
		/// Reads the given text at the current position and consumes it only on a full match; on
		/// any mismatch the position is restored.
		/// </summary>
		private bool ReadTest(string text)
		{
			int pos = _position;
			bool letter = false;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = ReadChar();
				if (ch != text[i])
				{
					_position = pos;
					return false;
				}
				if (char.IsLetter(ch))
				{
					letter = true;
				}
			}
			if (letter)
			{
				char c = PeekChar();
				// A keyword only matches when the next character is not a lowercase letter, so
				// testing "f" does not consume "\fs" and "b" does not consume "\bullet".
				if (char.IsLetter(c) && char.IsLower(c))
				{
					_position = pos;
					return false;
				}
			}
			return true;
		}

		private bool ReadEscape(StringBuilder sb)
		{
			// escape...
			char ch = ReadChar();
			if (ch == '\\')
			{
				// backslash
				sb.Append(ch);
				return true;
			}
			_position--;
			if (ReadTest("tab"))
			{
				sb.Append('\t');
				return true;
			}
			if (ReadTest("emdash"))
			{
				// Special characters are stored as their Windows-1252 code points ('\x97' and the
				// like); ToRtf maps the same code points back to the control words, so both tables
				// must stay in step.
				sb.Append('\x97');
				return true;
			}
			if (ReadTest("endash"))
			{
				sb.Append('\x96');
				return true;
			}
			if (ReadTest("bullet"))
			{
				sb.Append('\x95');
				return true;
			}
			if (ReadTest("lquote"))
			{
				sb.Append('\x91');
				return true;
			}
			if (ReadTest("rquote"))
			{
				sb.Append('\x92');
				return true;
			}
			_position++;
			if (ch == '\'')
			{
				// hex
				int h;
				var bytes = new List<byte>();
				// Consecutive \'hh escapes are gathered into one byte list so multi-byte code
				// pages can decode lead and trail bytes together instead of one byte at a time.
				do // concatenate "\'hh\'hh..."
				{
					if (!ReadInt(2, out h))
					{
						// invalid ...
						return false;
					}
					bytes.Add((byte) h);
				}
				while (ReadTest("\\'"));
				Encoding enc = GetEncoding(_charSet, _culture);
				if (enc == Encoding.ASCII)
				{
					foreach (byte t in bytes)
					{
						sb.Append((char) t);
					}
				}
				else
				{
					char[] chars = enc.GetChars(bytes.ToArray());
					sb.Append(chars);
				}
				return true;
			}
			if (ch == 'u')
			{
				// unicode
				int u;
				if (!ReadInt(0, out u))
				{
					_position--;
					return false;
				}
				sb.Append((char) u);
				ch = PeekChar();
				if (ch == ' ')
				{
					ReadChar();
				}
				if (ReadTest("\\'"))
				{
					ReadInt(2, out u);
				}
				else if (ch == ' ')
				{
					ReadChar();
				}
				return true;
			}
			_position--;
			return false;
		}

		/// <summary>
		/// Rebuilds _rtf from _text and _rts. Control words are inserted at each run offset, then
		/// the text is escaped, then the header is prepended piece by piece in reverse order.
		/// </summary>
		private void LoadText()
		{
			if (_rts.Count == 0 || string.IsNullOrEmpty(_text))
			{
				_rtf = null;
				return;
			}
			_rtf = new StringBuilder(_text);
			var cols = new List<Color>();
			var fonts = new List<string>();
			// Colour 0 and font 0 are always the book default, which matches the \cf0\f0 written
			// in the header.
			XLFont df = _book._defaultFont;
			cols.Add(df.Color);
			fonts.Add(df.FontName);

			int fIndex = 0;
			int cIndex = 0;
			byte encoding = 0;
			bool bold = df.Bold;
			bool italic = df.Italic;
			bool strike = df.Strikeout;
			byte script = (byte) df.Script;
			float size = df.FontSize;
			int offset = 0;
			int startPos = 0;
			var nblocks = new Dictionary<int, int>();
			foreach (int pos in _rts.Keys)
			{
				var sb = new StringBuilder();
				int xfi = _rts[pos];
				if (xfi >= 0x7fff)
				{
					xfi = 0;
				}
				if (xfi < 0 || xfi >= _book._fonts.Count)
				{
					xfi = 0;
				}
				XLFont xlf = _book._fonts[xfi];
				if (bold != xlf.Bold)
				{
					sb.AppendFormat("\\b{0}", xlf.Bold ? string.Empty : "0");
					bold = xlf.Bold;
				}
				if (italic != xlf.Italic)
				{
					sb.AppendFormat("\\i{0}", xlf.Italic ? string.Empty : "0");
					italic = xlf.Italic;
				}
				if (strike != xlf.Strikeout)
				{
					sb.AppendFormat("\\strike{0}", xlf.Strikeout ? string.Empty : "0");
					strike = xlf.Strikeout;
				}
				if (script != (byte) xlf.Script)
				{
					switch (xlf.Script)
					{
						case XLFontScript.Subscript:
							sb.Append("\\sub");
							break;
						case XLFontScript.Superscript:
							sb.Append("\\super");
							break;
						default:
							sb.Append("\\nosupersub");
							break;
					}
					script = (byte) xlf.Script;
				}
				// The variable named encoding holds the previous underline state.
				if (encoding != (byte) xlf.Underline)
				{
					switch (xlf.Underline)
					{
						case XLUnderlineStyle.None:
							sb.Append("\\ulnone");
							break;
						case XLUnderlineStyle.Double:
							sb.Append("\\uldb");
							break;
						default:
							sb.Append("\\ul");
							break;
					}
					encoding = (byte) xlf.Underline;
				}
				Color c = xlf.Color;
				xfi = cols.IndexOf(c);
				if (xfi == -1)
				{
					xfi = cols.Count;
					cols.Add(c);
				}
				if (xfi != cIndex)
				{
					sb.AppendFormat("\\cf{0}", xfi.ToString());
					cIndex = xfi;
				}
				if (size != xlf.FontSize)
				{
					//\fs...
					sb.AppendFormat("\\fs{0}", (int) Math.Round(xlf.FontSize * 2));
					size = xlf.FontSize;
				}
				xfi = fonts.IndexOf(xlf.FontName);
				if (xfi == -1)
				{
					xfi = fonts.Count;
					fonts.Add(xlf.FontName);
				}
				if (xfi != fIndex)
				{
					//\f...
					sb.AppendFormat("\\f{0}", xfi.ToString());
					fIndex = xfi;
				}
				if (sb.Length > 0)
				{
					sb.Append(' ');
				}
				_rtf.Insert(pos + offset, sb.ToString());
				// nblocks records only plain text spans (start, length) between inserted control
				// words, so TextToRtf escapes text without touching the inserted markup.
				if (sb.Length > 0 && !nblocks.ContainsKey(startPos))
				{
					nblocks.Add(startPos, pos + offset - startPos);
				}
				offset += sb.Length;
				if (sb.Length > 0)
				{
					startPos = pos + offset;
				}
			}
			nblocks.Add(startPos, _rtf.Length - startPos);
			TextToRtf(nblocks);
			// A space is needed when the header's last control word would otherwise run into the
			// text.
			if (_rtf[0] != '\\')
			{
				_rtf.Insert(0, " ");
			}
			if (df.Italic)
			{
				_rtf.Insert(0, "\\i");
			}
			if (df.Bold)
			{
				_rtf.Insert(0, "\\b");
			}
			_rtf.Insert(0, string.Format("\\cf0\\f0\\fs{0}", (int) Math.Round(df.FontSize * 2)));
			_rtf.Insert(0, "\\pard\\plain")
				.Append("\\par"); // closing "paragragh"
			_rtf.Insert(0, "}");

			// colors
			for (int i = cols.Count; i > 0; i--)
			{
				Color c = cols[i - 1];
				_rtf.Insert(0, string.Format("\\red{0}\\green{1}\\blue{2};", c.R, c.G, c.B));
			}
			_rtf.Insert(0, "{\\colortbl ");
			_rtf.Insert(0, "}");

			// fonts
			for (int i = fonts.Count; i > 0; i--)
			{
				_rtf.Insert(0, "}");
				_rtf.Insert(0, string.Format("\\f{0}\\fnil {1};", i - 1, ToRtf(fonts[i - 1])));
				_rtf.Insert(0, "{");
			}
			_rtf.Insert(0, "{\\fonttbl");

			// init rtf
			_rtf.Insert(0, "\\rtf1");
			_rtf.Insert(0, "{")
				.Append("}");
		}

		private string ToRtf(char ch, out bool space)
		{
			space = false;
			switch (ch)
			{
				case '\\': // "\\"
				case '{': // "\{"
				case '}': // "\}"
					return new string(ch, 1);
				case '\t': // "\tab"
					space = true;
					return "tab";
				case '\n': // "\par"
					space = true;
					return "par";
				case '\x91': // "\lquote"
					space = true;
					return "lquote";
				case '\x92': // "\rquote"
					space = true;
					return "rquote";
				case '\x95': // "\bullet"
					space = true;
					return "bullet";
				case '\x96': // "\endash"
					space = true;
					return "endash";
				case '\x97': // "\emdash"
					space = true;
					return "emdash";
				default:
					if (ch > '\x7f')
					{
						if (ch <= '\xff')
						{
							// "\'hh"
							Encoding enc = GetEncoding(_charSet, _culture);
							if (enc == Encoding.ASCII)
							{
								return string.Format("'{0}", ((byte) ch).ToString("x2"));
							}
							byte[] bytesSingle = enc.GetBytes(new [] { ch });
							if (bytesSingle.Length != 0)
							{
								return string.Format("'{0}", bytesSingle[0].ToString("x2"));
							}
						}
						else
						{
							return string.Format("u{0} ?", (ushort) ch);
						}
					}
					break;
			}
			return string.Empty;
		}

		private string ToRtf(string text)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				bool space;
				char ch = text[i];
				string s = ToRtf(ch, out space);
				if (s.Length > 0)
				{
					sb.Append('\\').Append(s);
					if (space)
					{
						sb.Append(' ');
					}
				}
				else
				{
					sb.Append(ch);
				}
			}
			return sb.ToString().TrimEnd();
		}

		private void TextToRtf(Dictionary<int, int> blocks)
		{
			int offset = 0;
			foreach (int pos in blocks.Keys)
			{
				for (int i = 0; i < blocks[pos]; i++)
				{
					int index = pos + offset + i;
					bool space;
					// The character itself is overwritten by '\\' and the control word is inserted
					// after it, so offset grows only by the word's length.
					string s = ToRtf(_rtf[index], out space);
					if (s.Length > 0)
					{
						// A delimiting space is added unless another control word follows right
						// away.
						if (space && index < _rtf.Length - 1 && _rtf[index + 1] != '\\')
						{
							s += " ";
						}
						_rtf[index] = '\\';
						_rtf.Insert(index + 1, s);
						offset += s.Length;
					}
				}
			}
		}

		class ExFont
		{
			public string Name { get; set; }

			public float Size { get; set; }

			public Color Color { get; set; }

			public bool Bold { get; set; }

			public bool Italic { get; set; }

			public byte Script { get; set; }

			public bool Strikeout { get; set; }

			public byte Underline { get; set; }

			public byte CharSet { get; set; }

			public ExFont()
			{
				Name = "Arial";
				Size = 10;
#if WINDOWS_UWP
				Color = Windows.UI.Colors.Black; // the window text colour
#else
				Color = SystemColors.WindowText;
#endif
				Bold = false;
				Italic = false;
				Script = 0;
				Strikeout = false;
				Underline = 0;
				CharSet = 0;
			}

#if !WINDOWS_UWP // in UWP the default font is an XLFont: the constructor below
			public ExFont(Font defaultFont) : this()
			{
				Name = defaultFont.Name;
				Size = defaultFont.Size;
				Bold = defaultFont.Bold;
				Italic = defaultFont.Italic;
				Strikeout = defaultFont.Strikeout;
				Underline = defaultFont.Underline ? (byte)01 : (byte)00;
				CharSet = defaultFont.GdiCharSet;
			}
#endif

			public ExFont(XLFont xlf) : this()
			{
				Name = xlf.FontName;
				Size = xlf.FontSize;
				Bold = xlf.Bold;
				Italic = xlf.Italic;
				Script = (byte) xlf.Script;
				Strikeout = xlf.Strikeout;
				Underline = (byte) xlf.Underline;
				if (xlf.Underline == XLUnderlineStyle.Single && Underline == 0)
				{
					Underline = 1;
				}
				Color = xlf.Color;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
			
			public override bool Equals(object obj)
			{
				ExFont ef = obj as ExFont;
				// XLFont instances are compared by converting them to ExFont first; CharSet is not
				// part of equality.
				if (ef == null && obj is XLFont)
				{
					ef = new ExFont((XLFont) obj);
				}
				if (ef == null)
				{
					return false;
				}
				// Colours also count as equal when they map to the same palette index, so close
				// colours reuse an existing book font.
				if (ef.Name.Equals(Name) && ef.Size == Size &&
					ef.Bold == Bold && ef.Italic == Italic &&
					ef.Strikeout == Strikeout &&
					ef.Script == Script && ef.Underline == Underline &&
					(ef.Color.R == Color.R && ef.Color.G == Color.G && ef.Color.B == Color.B ||
					XLStyle.IndexFromColor(ef.Color) == XLStyle.IndexFromColor(Color)))
				{
					return true;
				}
				return false;
			}

			public ExFont Clone()
			{
				return (ExFont) MemberwiseClone();
			}
		}
	}
}
