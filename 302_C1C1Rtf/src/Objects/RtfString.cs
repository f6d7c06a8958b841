/*
 * Holds one run of RTF text with its character formatting (font, underline, colors, border,
 * spacing, script flags and culture), and moves it between RTF and an XML run form. Read pulls
 * control words from an RtfReader into private fields through ReadAttribure, and SetFont folds
 * font number, size and style into a Font. Write and WriteFont emit them back inside one group.
 * BeforeWrite must run first, so that the run's font and colors are registered with the document
 * before Write asks for their indexes. The static helpers classify text by Unicode ranges, and
 * those results steer both writing and IsEqualAttributes.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;

namespace C1.C1Rtf.Objects {
	/// <summary>
	/// A formatted text run that can be placed in a paragraph; unset font and culture fall back to
	/// the owning paragraph or document.
	/// </summary>
	public class RtfString : RtfObject , IParagraphContent, IContent {
		public RtfString (string text) : this (null, text, null, RtfUnderlineEnum.None) {}
		public RtfString (string text, Font font) : this (null, text, font, RtfUnderlineEnum.None) {}
		public RtfString (string text, Font font, RtfUnderlineEnum underline) : this (null, text, font, underline) {}

		internal RtfString (RtfObject owner) : this (owner, "", null, 0) {}
		RtfString (RtfObject owner, string text, Font font, RtfUnderlineEnum underline) : base (owner)
		{
			Init ();
			_text = text;
			_font = font != null ? font : owner != null ? owner.Document.CurrentFont : null;
			_underline = underline;
			if (_font != null && _underline == RtfUnderlineEnum.None && _font.Underline) _underline = RtfUnderlineEnum.Single;
		}
		/// <summary>
		/// Defaults shared by construction and Reset: a transparent white background, opaque black
		/// text and border, no border width, 12-point regular style, and -1 meaning no \f font
		/// number has been read.
		/// </summary>
		void Init ()
		{
			_borderStyle = RtfBorderStyleEnum.Single;
			_underline = RtfUnderlineEnum.None;
			_fontStyle = FontStyle.Regular;
			_backColor = Color.FromArgb (0, 255, 255, 255);
			_borderColor = _foreColor = Color.FromArgb (255, 0, 0, 0);
			_borderWidth = 0;
			_fontNumber = -1;
			_fontSize = 12;
		}

		int _fontNumber;
		float _fontSize;
		FontStyle _fontStyle;

		string _text;
		/// <summary>
		/// 文字列テキストを取得または設定します
		/// </summary>
		public string Text {
			get { return (_text == null) ? "" : _text; }
			set { _text = value;}
		}
		Font _font;
		public Font Font {
			set { _font = value; }
			get {
				// A null font is inherited at read time: from the owning paragraph's Font if the
				// owner is an RtfParagraph, otherwise from the document's current font.
				if (_font == null) {
					return (Owner as RtfParagraph) != null ? ((RtfParagraph)Owner).Font :
						Document.CurrentFont;
				}
				return _font;
			}
		}
		CultureInfo _culture;
		public CultureInfo Culture {
			set { _culture = value;}
			// Falls back to the document's current culture whenever none was set on this run.
			get { return _culture != null ? _culture : Document.CurrentCulture; }
		}
		RtfUnderlineEnum _underline;
		/// <summary>
		/// 文字下線を取得または設定します
		/// </summary>
		public RtfUnderlineEnum Underline {
			set { _underline = value;}
			get { return _underline; }
		}
		bool _outline;
		/// <summary>
		/// 文字の縁取りを取得または設定します
		/// </summary>
		public bool IsOutline {
			set { _outline= value; }
			get { return _outline; }
		}
		/// <summary>
		/// 文字を非表示を取得または設定します
		/// </summary>
		public bool IsInvisible {
			// Hidden shares the underline field, so setting this to false clears any underline
			// style to None, not only the hidden state.
			get { return _underline == RtfUnderlineEnum.Hidden; }
			set { _underline = value ? RtfUnderlineEnum.Hidden : RtfUnderlineEnum.None; }
		}
		float _expand;
		/// <summary>
		/// 文字間隔の拡張を取得または設定します
		/// </summary>
		public float Expand {
			set { _expand = value;}
			get { return _expand; }
		}
		/// <summary>
		/// 上付き文字を取得または設定します
		/// </summary>
		bool _superscript;
		public bool Superscript {
			set { _superscript = value;}
			get { return _superscript; }
		}
		/// <summary>
		/// 下付き文字を取得または設定します
		/// </summary>
		bool _subscript;
		public bool Subscript {
			set { _subscript = value;}
			get { return _subscript; }
		}
		Color _foreColor;
		/// <summary>
		/// 文字の前景色を取得または設定します
		/// </summary>
		public Color ForeColor {
			set { _foreColor = value;}
			get { return _foreColor; }
		}
		Color _backColor;
		/// <summary>
		/// 文字の背景色を取得または設定します
		/// </summary>
		public Color BackColor {
			set { _backColor = value;}
			get { return _backColor; }
		}
		float _borderWidth;
		/// <summary>
		/// 文字の枠線の幅を取得または設定します
		/// </summary>
		public float BorderWidth {
			set { _borderWidth = value;}
			get { return _borderWidth; }
		}
		Color _borderColor;
		/// <summary>
		/// 文字の枠線の色を取得または設定します
		/// </summary>
		public Color BorderColor {
			set { _borderColor = value;}
			get { return _borderColor; }
		}
		RtfBorderStyleEnum _borderStyle;
		/// <summary>
		/// 文字の枠線のスタイルを取得または設定します
		/// </summary>
		public RtfBorderStyleEnum BorderStyle {
			set { _borderStyle = value;}
			get { return _borderStyle;}
		}

		/// <summary>
		/// 他の書式文字列属性と同じかどうかを判定します
		/// </summary>
		/// <param name="other">値を調べたいデータ構造体</param>
		/// <returns>属性が等しい場合にtrueを、それ以外の場合はfalse</returns>
		public bool IsEqualAttributes (RtfString other)
		{
			// Fonts are compared with !=, which for Font is a reference comparison, so two
			// separate but identical Font objects count as different.
			if (_font != other._font) return false;
			if (_underline != other._underline) return false;
			if (_foreColor != other._foreColor) return false;
			if (_backColor != other._backColor) return false;
			if (_superscript != other._superscript) return false;
			if (_subscript != other._subscript) return false;
			if (_outline != other._outline) return false;
			if (_expand != other._expand) return false;
			if (_borderWidth != other._borderWidth) return false;
			if (_borderColor != other._borderColor) return false;
			if (_borderStyle != other._borderStyle) return false;

			// Right-to-left runs match only another right-to-left run, and only when both contain
			// punctuation or white space. For example, two Hebrew words without spaces compare
			// unequal even with identical formatting.
			bool t1 = IsRightToLeft (_text);
			bool p1 = IsPunctuation (_text);
			bool t2 = IsRightToLeft (other._text);
			bool p2 = IsPunctuation (other._text);
			if (t1 && (! t2 || ! p2)) return false;
			if (t2 && (! t1 || ! p1)) return false;

			return true;
		}
		internal void SetHtmlText (string html)
		{
		}
		/// <summary>
		/// Builds the effective font from what ReadAttribure collected. A \f number replaces the
		/// base font from the document's font table, and a positive size with a different size or
		/// style creates a new Font. For example, \fs28\b over a 12-point regular font gives the
		/// same face at 14 points, bold. The result is stored, and also handed to the reader, only
		/// when it differs from the document's current font.
		/// </summary>
		void SetFont (RtfReader reader, Font font)
		{
			if (_fontNumber != -1) font = (Font)reader.Document.Inner.Fonts.GetFontByNumber (_fontNumber);
			if (_fontSize > 0) {
				if (font.Size != _fontSize || font.Style != _fontStyle) {
					font = new Font (font.Name, _fontSize, _fontStyle, font.Unit, font.GdiCharSet);
				}
			}
			if (font != reader.Document.CurrentFont) {
				reader.Font = font;
				_font = font;
			}
		}

		/// <summary>
		/// Applies one character-format control word to the fields and returns true if it was
		/// recognised, which tells Read to rebuild the font via SetFont. Numbered forms switch a
		/// flag on or off by the number, while bare names only switch it on.
		/// </summary>
		internal bool ReadAttribure (RtfReader reader)
		{
			RtfNumberElement val = reader.Element as RtfNumberElement;
			if (val != null) {
				switch (reader.Name) {
					case "f":
						_fontNumber = val.Number;
						break;
					case "fs":
						// RTF sizes are in half-points, so \fs24 gives 12.
						_fontSize = val.Number / 2.0f;
						break;
					case "b":
						if (val.Number == 0) {
							_fontStyle &= ~FontStyle.Bold;
						} else {
							_fontStyle |= FontStyle.Bold;
						}
						break;
					case "i":
						if (val.Number == 0) {
							_fontStyle &= ~FontStyle.Italic;
						} else {
							_fontStyle |= FontStyle.Italic;
						}
						break;
					case "strike":
						if (val.Number == 0) {
							_fontStyle &= ~FontStyle.Strikeout;
						} else {
							_fontStyle |= FontStyle.Strikeout;
						}
						break;
					case "up":
						_superscript = (val.Number != 0);
						break;
					case "dn":
						_subscript = (val.Number != 0);
						break;
					case "lang":
						CultureInfo culture = C1RtfDocument.GetCultureInfo (val.Number);
						// The language is also pushed to the document and saved with the reader's
						// attributes, so later runs inherit it.
						reader.Document.CurrentCulture = _culture = culture;
						reader.SaveAttributes ();
						break;
					case "langfe":
					case "langnp":
					case "langfenp":
						break;
					case "cf":
						// Color indexes in RTF are one higher than the document's color list, so
						// \cf3 reads entry 2, and 0 leaves the color unchanged.
						if (val.Number > 0) ForeColor = Document.GetColorByIndex (val.Number - 1);
						break;
					case "highlight":
						if (val.Number > 0) BackColor = Document.GetColorByIndex (val.Number - 1);
						break;
					case "expnd":
						break;
					case "expndtw":
						// Twentieths of a point are converted to points, so \expndtw40 gives 2.
						_expand = val.Number / 20f;
						break;
					case "insrsid":
						break;
					default:
						return false;
				}
				return true;
			}
			if (reader.Element as RtfNameElement != null) {
				switch (reader.Name) {
					case "b":
						_fontStyle |= FontStyle.Bold;
						break;
                    case "i":
						_fontStyle |= FontStyle.Italic;
						break;
					case "strike":
						_fontStyle |= FontStyle.Strikeout;
						break;
					case "ul":
						_underline = RtfUnderlineEnum.Single;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulw":
						_underline = RtfUnderlineEnum.ByWord;
						_fontStyle |= FontStyle.Underline;
						break;
					case "v":
						_underline = RtfUnderlineEnum.Hidden;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulth":
						_underline = RtfUnderlineEnum.Thick;
						_fontStyle |= FontStyle.Underline;
						break;
					case "uld":
						_underline = RtfUnderlineEnum.Dotted;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulthd":
						_underline = RtfUnderlineEnum.DottedHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "uldb":
						_underline = RtfUnderlineEnum.Double;
						_fontStyle |= FontStyle.Underline;
						break;
					case "uldash":
						_underline = RtfUnderlineEnum.Dash;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulthdash":
						_underline = RtfUnderlineEnum.DashedHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulldash":
						_underline = RtfUnderlineEnum.DashLong;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulthldash":
						_underline = RtfUnderlineEnum.DashLongHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "uldashd":
						_underline = RtfUnderlineEnum.DotDash;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulthdashd":
						_underline = RtfUnderlineEnum.DotDashHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "uldashdd":
						_underline = RtfUnderlineEnum.DotDotDash;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulthdashdd":
						_underline = RtfUnderlineEnum.DotDotDashHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulwave":
						_underline = RtfUnderlineEnum.Wave;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulhwave":
						_underline = RtfUnderlineEnum.WavyHeavy;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ululdbwave":
						_underline = RtfUnderlineEnum.WavyDouble;
						_fontStyle |= FontStyle.Underline;
						break;
					case "ulnone":
						_underline = RtfUnderlineEnum.None;
						_fontStyle &= ~FontStyle.Underline;
						break;
					case "outl":
						_outline = true;
						break;
					case "super":
						_superscript = true;
						break;
					case "sub":
						_subscript = true;
						break;
					case "cgrid":
					case "hich":
						break;
					default:
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads one run starting at the reader's current element. It stops after the first
		/// non-empty text, after a structural control word, or when a closing group takes the depth
		/// below where it began.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			int depth = reader.Depth;
			// Reset and then seeding from the inherited Font means control words not present in
			// this run keep the surrounding font's values.
			Reset ();
			_culture = Document.CurrentCulture;
			_font = Font;
			_fontStyle = _font.Style;
			_fontSize = _font.Size;
			_fontNumber = -1;

			do {
				switch (reader.ElementType) {
					case RtfElementType.TextAttribute:
						// A semicolon comes back from the reader as its own element, so one that
						// directly follows the text is glued back on. Any other element is pushed
						// back with Repeat for the caller to handle.
						if ((_text = reader.Value).Length > 0) {
							if (reader.Read ()) {
								if (reader.ElementType == RtfElementType.Semicolon) {
									_text += ";";
								} else {
									reader.Repeat ();
								}
							}
							return;
						}
						// Empty text does not end the run; reading continues with the next
						// element.
						break;

						case RtfElementType.NameAttribure:
						switch (reader.Name) {
							case "chbrdr":
								// \chbrdr is followed by a border style word, which is read
								// immediately as the next element.
								C1RtfDocument.RtfTest (reader.Read ());
								_borderStyle = C1RtfDocument.GetBorderStyle (reader.Name);
								break;
							case "bkmkstart": case "bkmkend":
							case "cell": case "page": case "field":
							case "pict": case "shppict":
							case "column": case "line": case "par":
								// Paragraph, cell, field, picture, bookmark and break words belong
								// to the container, so they are pushed back and the run ends
								// before them.
								reader.Repeat ();
								return;
							default:
								if (ReadAttribure (reader)) SetFont (reader, _font); else RtfInnerDocument.RtfFormat (reader);
								break;
						}
						break;

					case RtfElementType.NumberAttribure:
						RtfNumberElement val = (RtfNumberElement)reader.Element;
						switch (reader.Name) {
							case "brdrw":
								// Border width arrives in twips, so \brdrw20 gives 1 point.
								_borderWidth = val.Number / 20.0f;
								break;
							case "brdrcf":
								_borderColor = Document.GetColorByIndex (val.Number - 1);
								break;
							default:
								if (ReadAttribure (reader)) SetFont (reader, _font);
								break;
						}
						break;
					case RtfElementType.NewLine:
					case RtfElementType.Semicolon:
						RtfInnerDocument.RtfFormat (reader);
						break;

						case RtfElementType.OrdinaryGroup:
						case RtfElementType.SpecificGroup:
						RtfGroupElement group = (RtfGroupElement)reader.Element;
						// A closed group above the starting depth marks the end of the enclosing
						// scope and ends this run.
						if (depth > reader.Depth && group.Clossed) return;
						C1RtfDocument.RtfTest (depth <= reader.Depth);
						break;
					default:
						RtfInnerDocument.RtfFormat (reader);
						break;
				}
			} while (reader.Read ());
		}

		/// <summary>
		/// Emits the run as one braced group: font and style words, flags, colors, spacing,
		/// language, border, then the text. Colors rely on indexes registered by BeforeWrite.
		/// </summary>
		internal override void Write (RtfWriter writer)
		{
			RtfParagraph paragraph = ParagraphOwner;
			writer.WriteStartGroup ();
			WriteFont (writer);

			if (_outline) writer.WriteName ("outl");
			if (IsRightToLeft (_text)) writer.WriteName ("rtlch");
			if (_superscript) writer.WriteName ("super");
			if (_subscript) writer.WriteName ("sub");

			// The foreground is written only when it differs from the document default. A
			// transparent foreground is written as hidden text with \v.
			if (! RtfColor.IsTransparent (_foreColor) && _foreColor != Document.DefaultForeColor) {
				writer.WriteNumber ("cf", 1 + Document.GetColorIndex (_foreColor));
			}else if (RtfColor.IsTransparent (_foreColor)){
				writer.WriteName ("v");
			}
			// The highlight is left out when it equals the paragraph's background fill, so the
			// fill is not repeated on every run.
			if (paragraph == null || paragraph.BackFilling != _backColor) {
				if (! RtfColor.IsTransparent (_backColor) && _backColor != Document.DefaultBackColor) {
					writer.WriteNumber ("highlight", 1 + Document.GetColorIndex (_backColor));
				}
			}
			if (_expand != 0 && ! IsCJK (_text)) {
				// \expnd gets four times the spacing clamped to -7..56; for example 3 gives 12 and
				// 20 gives 80, clamped to 56. CJK text gets no spacing words at all.
				writer.WriteNumber ("expnd", Math.Max (Math.Min ((int)(4 * _expand), 56), -7));
				writer.WriteNumber ("expndtw", _expand);
			}
			WriteLanguage (writer);

			if (_borderWidth > 0) {
				writer.WriteName ("chbrdr");
				writer.WriteName (C1RtfDocument.GetBorderStyleText (_borderStyle));
				writer.WriteNumber ("brdrw", _borderWidth);
				// Black is left out, so only non-black border colors get a \brdrcf index.
				if (! RtfColor.IsBlack (_borderColor)) {
					writer.WriteNumber ("brdrcf", 1 + Document.GetColorIndex (_borderColor));
				}
			}
			// An empty run writes \par in place of text.
			if (Text.Length > 0) {
				writer.WriteText (_text);
			}else{
				writer.WriteName ("par");
			}
			writer.WriteEndGroup ();
		}
		/// <summary>
		/// Uses the resolved Font property, so an inherited font is written too. Bold, italic and
		/// strikeout come from the font, while underline comes from the underline field; None
		/// writes no underline word.
		/// </summary>
		internal void WriteFont (RtfWriter writer)
		{
			Font font = Font;
			if (font.Bold) writer.WriteName ("b");
			if (font.Italic) writer.WriteName ("i");
			if (font.Strikeout) writer.WriteName ("strike");
			switch (_underline) {
				case RtfUnderlineEnum.Single:	writer.WriteName ("ul"); break;
				case RtfUnderlineEnum.ByWord:	writer.WriteName ("ulw"); break;
				case RtfUnderlineEnum.Hidden:	writer.WriteName ("v"); break;
				case RtfUnderlineEnum.Thick:	writer.WriteName ("ulth"); break;
				case RtfUnderlineEnum.Dotted:	writer.WriteName ("uld"); break;
				case RtfUnderlineEnum.DottedHeavy:	writer.WriteName ("ulthd"); break;
				case RtfUnderlineEnum.Double:	writer.WriteName ("uldb"); break;
				case RtfUnderlineEnum.Dash:	writer.WriteName ("uldash"); break;
				case RtfUnderlineEnum.DashedHeavy:	writer.WriteName ("ulthdash"); break;
				case RtfUnderlineEnum.DashLong:	writer.WriteName ("ulldash"); break;
				case RtfUnderlineEnum.DashLongHeavy:writer.WriteName ("ulthldash"); break;
				case RtfUnderlineEnum.DotDash:		writer.WriteName ("uldashd"); break;
				case RtfUnderlineEnum.DotDashHeavy:	writer.WriteName ("ulthdashd"); break;
				case RtfUnderlineEnum.DotDotDash:	writer.WriteName ("uldashdd"); break;
				case RtfUnderlineEnum.DotDotDashHeavy:writer.WriteName ("ulthdashdd"); break;
				case RtfUnderlineEnum.Wave:			writer.WriteName ("ulwave"); break;
				case RtfUnderlineEnum.WavyHeavy:		writer.WriteName ("ulhwave"); break;
				case RtfUnderlineEnum.WavyDouble:	writer.WriteName ("ululdbwave"); break;
			}
			writer.WriteNumber ("f", Document.Inner.Fonts.GetNumberByFont (font));
			// Points are written as half-points truncated to an integer, so 10.5 gives 21.
			writer.WriteNumber ("fs", (int)(font.Size * 2));
		}
		internal void WriteLanguage (RtfWriter writer)
		{
			// The same culture identifier is written for both the \lang and \langfe words.
			writer.WriteNumber ("lang", Culture.TextInfo.LCID);
			writer.WriteNumber ("langfe", Culture.TextInfo.LCID);
		}

		internal override void Read (XmlReader reader)
		{
		}

		/// <summary>
		/// Writes the run as an r element holding the rPr properties and a t element with the text,
		/// all in the namespace held in wordUri.
		/// </summary>
		internal override void Write (XmlWriter writer)
		{
			string wordUri = "http://schemas.microsoft.com/office/word/2003/wordml";

			writer.WriteStartElement ("w", "r", wordUri);
			XmlProperty (writer, Document, new RtfString [] { this });

			writer.WriteStartElement ("w", "t", wordUri);
			writer.WriteString (Text);
			writer.WriteEndElement ();

			writer.WriteEndElement ();
		}
		/// <summary>
		/// Writes one rPr element with only the properties shared by every run in strs, so it can
		/// serve a single run or a merged group. strs must hold at least one element, because the
		/// first one is read directly.
		/// </summary>
		internal static void XmlProperty (XmlWriter writer, C1RtfDocument doc, RtfString [] strs)
		{
			string wordUri = "http://schemas.microsoft.com/office/word/2003/wordml";

			writer.WriteStartElement ("w", "rPr", wordUri);

			Font font = strs [0].Font;
			foreach (RtfString str in strs) {
				// Font name elements are written only when all runs use the same face name. A null
				// font here also suppresses the size elements further down.
				if (! str.Font.Name.Equals (font.Name)) {
					font = null;
					break;
				}
			}
			if (font != null) {
				writer.WriteStartElement ("w", "rFonts", wordUri);
				writer.WriteAttributeString ("w", "ascii", wordUri, font.Name);
				writer.WriteAttributeString ("w", "h-ansi", wordUri, font.Name);
				writer.WriteEndElement ();

				string auxHintUri = "http://schemas.microsoft.com/office/word/2003/auxHint";
				writer.WriteStartElement ("wx", "font", auxHintUri);
				writer.WriteAttributeString ("wx", "val", auxHintUri, font.Name);
				writer.WriteEndElement ();
			}
			bool bold = true;
			foreach (RtfString str in strs) {
				if (! str.Font.Bold) {
					bold = false;
					break;
				}
			}
			if (bold) {
				writer.WriteStartElement ("w", "b", wordUri);
				writer.WriteEndElement ();
			}
			bool italic = true;
			foreach (RtfString str in strs) {
				if (! str.Font.Italic) {
					italic = false;
					break;
				}
			}
			if (italic) {
				writer.WriteStartElement ("w", "i", wordUri);
				writer.WriteEndElement ();
			}
			bool strikeout = true;
			foreach (RtfString str in strs) {
				if (! str.Font.Strikeout) {
					strikeout = false;
					break;
				}
			}
			if (strikeout) {
				writer.WriteStartElement ("w", "strike", wordUri);
				writer.WriteEndElement ();
			}
			RtfUnderlineEnum underline = strs [0].Underline;
			foreach (RtfString str in strs) {
				// An underline is written only if every run's font is underlined with the same
				// style. Only Single, ByWord, Hidden, Dotted and Double have an element; other
				// styles write none.
				if (! str.Font.Underline || str.Underline != underline) {
					underline = RtfUnderlineEnum.None;
					break;
				}
			}
			switch (underline) {
				case RtfUnderlineEnum.Single:
					writer.WriteStartElement ("w", "single", wordUri);
					writer.WriteEndElement ();
					break;
				case RtfUnderlineEnum.ByWord:
					writer.WriteStartElement ("w", "byword", wordUri);
					writer.WriteEndElement ();
					break;
				case RtfUnderlineEnum.Hidden:
					writer.WriteStartElement ("w", "hidden", wordUri);
					writer.WriteEndElement ();
					break;
				case RtfUnderlineEnum.Dotted:
					writer.WriteStartElement ("w", "dotted", wordUri);
					writer.WriteEndElement ();
					break;
				case RtfUnderlineEnum.Double:
					writer.WriteStartElement ("w", "double", wordUri);
					writer.WriteEndElement ();
					break;
			}
			Color foreColor = strs [0].ForeColor;
			foreach (RtfString str in strs) {
				// Any mismatch, or a color equal to the document default, turns the color into
				// transparent black. The color element is written only when RtfColor.IsEmpty does
				// not reject that value.
				if (foreColor != str.ForeColor || foreColor == doc.DefaultForeColor) {
					foreColor = Color.FromArgb (0, 0, 0, 0);
					break;
				}
			}
			if (! RtfColor.IsEmpty (foreColor)) {
				string forCvalue;
				if (foreColor.IsNamedColor) {
					forCvalue = foreColor.Name.ToLower ();
				}else{
					int argb = foreColor.ToArgb ();
					// X8 formats the ARGB as eight hex digits AARRGGBB, and dropping the first two
					// removes alpha; for example FF336699 gives 336699.
					forCvalue = argb.ToString ("X8").Substring (2, 6);
				}
				writer.WriteStartElement ("w", "color", wordUri);
				writer.WriteAttributeString ("w", "val", wordUri, forCvalue);
				writer.WriteEndElement ();
			}
			Color backColor = strs [0].BackColor;
			foreach (RtfString str in strs) {
				if (backColor != str.BackColor || backColor == doc.DefaultBackColor) {
					backColor = Color.FromArgb (0, 0, 0, 0);
					break;
				}
			}
			if (! RtfColor.IsEmpty (backColor)) {
				string bkgCvalue;
				if (backColor.IsNamedColor) {
					bkgCvalue = backColor.Name.ToLower ();
				}else{
					int argb = backColor.ToArgb ();
					bkgCvalue = argb.ToString ("X8").Substring (2, 6);
				}
				writer.WriteStartElement ("w", "highlight", wordUri);
				writer.WriteAttributeString ("w", "val", wordUri, bkgCvalue);
				writer.WriteEndElement ();
			}
			if (font != null) {
				// Half-points again, and the same value goes to both sz and sz-cs.
				string szValue = ((int)(font.Size * 2)).ToString ();
				writer.WriteStartElement ("w", "sz", wordUri);
				writer.WriteAttributeString ("w", "val", wordUri, szValue);
				writer.WriteEndElement ();
				writer.WriteStartElement ("w", "sz-cs", wordUri);
				writer.WriteAttributeString ("w", "val", wordUri, szValue);
				writer.WriteEndElement ();
			}
			CultureInfo culture = strs [0].Culture;
			foreach (RtfString str in strs) {
				if (culture != str.Culture) {
					culture = null;
					break;
				}
			}
			if (culture != null) {
				writer.WriteStartElement ("w", "lang", wordUri);
				// The culture name is written upper-cased, so en-US becomes EN-US.
				writer.WriteAttributeString ("w", "val", wordUri, culture.Name.ToUpper());
				writer.WriteEndElement ();
			}

			writer.WriteEndElement ();
		}

		/// <summary>
		/// Restores the Init defaults after the base reset, as Read expects before it seeds values
		/// from the inherited font.
		/// </summary>
		internal override void Reset ()
		{
			base.Reset ();
			Init ();
		}
		/// <summary>
		/// Registers the run's own font and non-transparent colors with the document ahead of
		/// Write, so the font and color tables hold them before indexes are written. The border
		/// color is always registered, even when no border is drawn.
		/// </summary>
		internal override void BeforeWrite (C1RtfDocument document)
		{
			if (_font != null) document.SetFont (_font);
			if (! RtfColor.IsTransparent (_foreColor)) document.GetColorIndex (_foreColor);
			if (! RtfColor.IsTransparent (_backColor)) document.GetColorIndex (_backColor);
			document.GetColorIndex (_borderColor);
		}

		/// <summary>
		/// True if any character lies above 0xFF, the range of Latin-1.
		/// </summary>
		public static bool IsUnicode (string text)
		{
			for (int i = 0; i < text.Length; i++) {
				if (text [i] > 0x00ff) return true;
			}
			return false;
		}
		/// <summary>
		/// Checks the CJK blocks from radicals through unified ideographs (kana included), plus
		/// compatibility ideographs and compatibility forms.
		/// </summary>
		public static bool IsCJK (string text)
		{
			for (int i = 0; i < text.Length; i++) {
				char c = text [i];
				//		Chinese Japanese Korean
				if (c >= 0x2E80 && c <= 0x9fff) return true;
				if (c >= 0xF900 && c <= 0xFAFF) return true;
				if (c >= 0xfe30 && c <= 0xFE4F) return true;
			}
			return false;
		}
		/// <summary>
		/// Counts consecutive Hebrew-block and Arabic-block characters (Arabic presentation forms
		/// included), and any other character resets both counts. A second hit in either count
		/// returns true, so a lone Hebrew letter is false, two adjacent ones are true, and a
		/// letter, an a, then another letter is false.
		/// </summary>
		public static bool IsRightToLeft (string text)
		{
			if (text == null || text.Length == 0) return false;
			int n = 0, m = 0;
			foreach (char c in text) {
				if (c >= 0x0590 && c <= 0x05ff) {
					if (++m > 1) return true;
				}else if (c >= 0x0600 && c <= 0x06ff
					|| c >= 0xfb50 && c <= 0xfdff || c >= 0xfe70 && c <= 0xfefe) {
					if (++n > 1) return true;
				}else{
					n = m = 0;
				}
			}
			return false;
		}
		/// <summary>
		/// True as soon as one character is punctuation or white space, so an empty string gives
		/// false.
		/// </summary>
		public static bool IsPunctuation (string text)
		{
			for (int i = 0; i < text.Length; i++) {
				if (Char.IsPunctuation (text, i) || Char.IsWhiteSpace (text, i)) return true;
			}
			return false;
		}
		/// <summary>
		/// Returns the raw field, which can be null, unlike Text, which turns null into an empty
		/// string.
		/// </summary>
		public static implicit operator string(RtfString str)
		{
			return str._text;
		}
	}
}
