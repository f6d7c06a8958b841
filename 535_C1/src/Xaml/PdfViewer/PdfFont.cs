/*
 * Maps a PDF font dictionary to a font object that turns string bytes into character objects and
 * sets each character's metrics, colours, transform, width and bounding box before it is drawn.
 * CreatePdfFont picks the subclass from /Subtype, and the constructor reads the descriptor flags
 * and any embedded font streams. RenderTextWithTextBlock decides per font whether glyphs are drawn
 * as XAML text or as outlines from an embedded font program, and GetCharObjects, RenderCharObject
 * and SetCharObjectWidth all branch on it. Outlines are cached per font by character ID, and Close
 * releases the encoding.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using System.Collections.Generic;
using C1.Font;
using C1.Font.Shape;

namespace C1.Xaml.PdfViewer
{
	/// <summary>
	/// Subclasses supply FontSourceParser; when it is null, outlines are skipped and advance widths
	/// fall back to 1.
	/// </summary>
	internal abstract class PdfFont
	{
#region  /Subtype

		private const string TrueType = "/TrueType";
		private const string Type0 = "/Type0";
		private const string Type1 = "/Type1";
		private const string Type3 = "/Type3";
		private const string MMType1 = "/MMType1";
#endregion

#region  FontDescriptor

		private const string FontFile = "/FontFile";
		private const string FontFile2 = "/FontFile2";
		private const string FontFile3 = "/FontFile3";
#endregion

		 /// <summary>
		 /// Cache of glyph outlines keyed by CharID, filled lazily by GetOutlines and kept for the
		 /// font's lifetime.
		 /// </summary>
		 private Dictionary<int, C1PathGeometry> Outlines = new Dictionary<int, C1PathGeometry>();
		
		 public PdfFont(PdfObject fontObject, PdfParser parser)
		{
			FontDescriptor = TextState.GetFontDescriptor(fontObject);

			if (FontDescriptor != null)
			{
				object obj = FontDescriptor.GetValue("/Flags");
				// A descriptor with no /Flags entry leaves both flags false.
				int flags = obj != null ? int.Parse(obj.ToString()) : 0;
				// Standard PDF font flags: bit 3 (value 4) marks symbolic and bit 6 (value 32)
				// marks nonsymbolic; for example, flags 32 gives (32 >> 5) & 1 = 1 and (32 >> 2) &
				// 1 = 0.
				IsSymbolic = (((flags >> 2) & 1) == 1);
				IsNonsymbolic = (((flags >> 5) & 1) == 1);

				fontFile = FontDescriptor.GetPdfObject(FontFile);
				fontFile2 = FontDescriptor.GetPdfObject(FontFile2);
				fontFile3 = FontDescriptor.GetPdfObject(FontFile3);
			}

			DescendantFonts = TextState.GetDescendantFonts(fontObject);
			FontObject = fontObject;
			Subtype = fontObject.GetString(Constants.PdfNamesSubtype);
			BaseFont = fontObject.GetString(Constants.PdfNamesBaseFont);
			Encoding = parser.GetPdfEncoding(fontObject);
			PdfParser = parser;
			
		}
		
		protected PdfObject FontDescriptor{get; set;}
		protected PdfObject DescendantFonts{ get; set;}
		protected PdfEncoding Encoding{ get; set; }
		protected bool IsSymbolic{ get; set; }
		protected bool IsNonsymbolic { get; set; }
		internal PdfObject FontObject { get; set; }
		abstract protected FontSourceParser FontSourceParser { get;}
		protected PdfParser PdfParser { get; set; }
		
		protected string BaseFont { get; set; }

		protected string Subtype { get; set; }

		internal PdfObject fontFile { get; set; }

		internal PdfObject fontFile2 { get; set; }

		internal PdfObject fontFile3 { get; set; }

		internal bool RenderTextWithTextBlock
		{
			get
			{
				// True for the default font, fonts with no embedded FontFile, FontFile2 or
				// FontFile3, Type1 parsers, Type0 fonts whose CIDFontType0 uses CFF CID operators,
				// Type3 and MMType1 fonts, or any font when the parser is in Extended render mode;
				// otherwise glyph outlines are used.
				return (this as DefaultFont != null) //default font
					|| ((fontFile == null && fontFile2 == null && fontFile3 == null) //non embedded font
					|| (FontSourceParser as Type1FontSourceParser != null) //Type1 Font
					|| (this as Type0 != null && (this as Type0).CIDFont as CIDFontType0 != null && FontSourceParser as CFFTypeSourceParser != null && (FontSourceParser as CFFTypeSourceParser).UsesCIDFontOperators) //CIDFontType0C
					|| (this as Type3) != null || (this as MMType1) != null //Type3, MMType1
					|| PdfParser.RenderMode == RenderMode.Extended); //RenderMode Extended
			}
		}

		public virtual IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			return PdfParser.ParseCharObjects(value, FontObject);
		}

		/// <summary>
		/// Text-block fonts get CharObjectT items straight from the parser; other fonts go through
		/// the virtual GetCharObject, which subclasses override to resolve glyph indexes.
		/// </summary>
		public IEnumerable<CharObject> GetCharObjects(byte[] value, TextState textState, PdfParser parser)
		{
			if (RenderTextWithTextBlock)
			{
				return AddtoCharIndex(value, textState, parser);
			}
			return GetCharObject(value);
		}

		/// <summary>
		/// Sets metrics, paint, transform, outline and width on one character, then advances the
		/// text matrix through UpdateTm, so characters must be rendered in string order.
		/// </summary>
		public virtual void RenderCharObject(CharObject charObject, TextState textState, GraphicsState graphicsSate, Windows.UI.Xaml.Media.TransformGroup containerTransform, bool? preparePageText = null)
		{
			if (FontDescriptor != null)
			{
				var ascent = FontDescriptor.GetValue(Constants.FontDescriptorAscent);
				var descent = FontDescriptor.GetValue(Constants.FontDescriptorDescent);

				if (ascent != null)
				{
					charObject.Ascent = Util.ParseDouble(ascent.ToString());
				}

				if (descent != null)
				{
					charObject.Descent = Util.ParseDouble(descent.ToString());
				}
			}

			// Only the outline path needs a Unicode string filled here; in text-block mode the
			// parser has already produced the character objects.
			if (!RenderTextWithTextBlock)
			{
				CharObjectF cf = charObject as CharObjectF;

				if (cf != null)
				{
					SetCharObejectToUnicode(cf as CharObjectF, Encoding);
				}
			}

			charObject.FontSize = textState.Tfs;
			charObject.Tc = textState.Tc;
			// Word spacing applies only to space characters.
			charObject.Tw = charObject.IsSpaceChar ? textState.Tw : 0;
			charObject.Trise = textState.Trise;
			charObject.Th = textState.Th;

			// Type3 glyphs and page-text preparation get no fill or stroke; render modes 3 and any
			// value not listed set neither.
			if (!(this is PdfViewer.Type3 || preparePageText.HasValue))
			{
				switch ((int)textState.Tr)
				{
					case 0:
						{
							SetFill(charObject, graphicsSate);
							break;
						}

					case 1:
						{
							SetStroke(charObject, graphicsSate);
							break;
						}

					case 2:
						{
							SetFill(charObject, graphicsSate);
							SetStroke(charObject, graphicsSate);
							break;
						}

					case 4:
						{
							SetFill(charObject, graphicsSate);
							break;
						}

					case 5:
						{
							SetStroke(charObject, graphicsSate);
							SetTextToPathForClipping(charObject, graphicsSate);
							break;
						}

					case 6:
						{
							SetFill(charObject, graphicsSate);
							SetStroke(charObject, graphicsSate);
							SetTextToPathForClipping(charObject, graphicsSate);
							break;
						}

					case 7:
						{

							SetTextToPathForClipping(charObject, graphicsSate);
							break;
						}
				}
			}

			charObject.TransformMatrix = GetTextRenderMatrix(textState, graphicsSate, this);
			// This cast needs text-block mode to hold CharObjectT items, which GetCharObjects
			// produces on that path.
			if (RenderTextWithTextBlock)
			{
				(charObject as CharObjectT).TransformMatrixForTextBlock = GetTextRenderMatrix(textState, graphicsSate, this, true);
			}

			if (!RenderTextWithTextBlock && !preparePageText.HasValue)
			{
				GetOutlines(charObject);
			}
			SetCharObjectWidth(charObject, textState);
			textState.UpdateTm(charObject);
			var matrix = charObject.TransformMatrix;

			if (containerTransform != null)
			{
				matrix = Util.AppendMatrix(matrix, containerTransform.Value);
			}
			// The box height is (Ascent - 2 * Descent) / 1000, with a floor of 1; for example,
			// ascent 800 and descent -200 give (800 + 400) / 1000 = 1.2.
			charObject.BoundingRect = Util.GetBoundingRect(new Rect(new Point(0, 0), new Size(charObject.Width, Math.Max(1d, (charObject.Ascent - (charObject.Descent * 2)) / 1000))), matrix);
		}

		private void SetFill(CharObject charObject, GraphicsState graphicsSate)
		{
			charObject.IsFilled = true;

			if (graphicsSate.Fill != null) {

				// A fully transparent fill in an unsupported colour space is redrawn as the same
				// RGB at full opacity, so the text stays visible.
				if (graphicsSate.Fill.Color.A == 0 && graphicsSate.FillColorSpace == ColorSpace.Unsupported) {
					var color = graphicsSate.Fill.Color;
					charObject.Fill = new Windows.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
				} else {
					charObject.Fill = graphicsSate.Fill;
				}
			}
		}

		private void SetStroke(CharObject charObject, GraphicsState graphicsSate)
		{
			charObject.IsStroked = true;

			if (graphicsSate.Stroke != null)
			{
				if (graphicsSate.Stroke.Color.A == 0 && graphicsSate.FillColorSpace == ColorSpace.Unsupported) {
					var color = graphicsSate.Stroke.Color;
					charObject.Stroke = new Windows.UI.Xaml.Media.SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B));
				} else {
					charObject.Stroke = graphicsSate.Stroke;
				}
			}

			charObject.StrokeThickness = graphicsSate.StrokeThickness;
		}

		private void SetTextToPathForClipping(CharObject charObject, GraphicsState graphicsSate)
		{
		}

		/// <summary>
		/// Builds the font-size matrix and combines it with Tm and then the graphics-state matrix.
		/// For Tfs 12 and Th 100, M11 = 12, M22 = -12 (Type3 keeps +12) and OffsetY = 12 + Trise;
		/// text-block matrices divide both scales by 1000.
		/// </summary>
		internal static Windows.UI.Xaml.Media.Matrix GetTextRenderMatrix(TextState textState, GraphicsState graphicsSate, PdfFont pdfFont, bool isTextBlock = false)
		{
			bool isType3 = pdfFont as Type3 != null && !isTextBlock;
			var matrix = new Windows.UI.Xaml.Media.Matrix() { M11 = (textState.Tfs) * (textState.Th / 100), M22 = isType3 ? (textState.Tfs) : -(textState.Tfs), OffsetY = isType3 ? textState.Trise : textState.Tfs + textState.Trise };

			if (isTextBlock)
			{
				matrix.M11 /= 1000;
				matrix.M22 /= 1000;
			}
			return Util.AppendMatrix(Util.AppendMatrix(matrix, textState.Tm), graphicsSate.Matrix);
		}


		
		internal virtual void SetCharObejectToUnicode(CharObjectF charObject, PdfEncoding pdfEncoding)
		{
			if (pdfEncoding == null)
			{
				charObject.UnicodeString = null;
				return;
			}

			pdfEncoding.ToUnicode(charObject);
		}

		/// <summary>
		/// Width order: the text state's current widths, or widths built from the font object; the
		/// font program's advance width when there is no Widths array; and a measured TextBlock
		/// width when none of these gives a width.
		/// </summary>
		internal virtual void SetCharObjectWidth(CharObject charObject, TextState textState)
		{
			var charWidth = textState.CurrentWidth;
			if (charWidth == null)
			{
				charWidth = textState.CreateFontWidths(textState.FontObject);
			}
			
			if(charWidth != null)
			{
				charWidth.SetWidth(charObject);

				if (charWidth.Widths == null)
				{
					charObject.Width = GetAdvancedWidth(charObject);
				}

				if (charObject.Width == 0 && RenderTextWithTextBlock)
				{
					GetCharObjectActualWidth(charObject, textState);
				}
			}
			else
			{
				GetCharObjectActualWidth(charObject, textState);
			}
		}
		
		/// <summary>
		/// A measured ActualWidth of 600 gives a width of 0.6, in the same thousandths scale as the
		/// glyph widths.
		/// </summary>
		private static void GetCharObjectActualWidth(CharObject charObject, TextState textState) 
		{
			Windows.UI.Xaml.Controls.TextBlock textBlock = textState.GetTextBlock();
			textBlock.Text = charObject.UnicodeString;

			double width = 0;
			textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			width = textBlock.ActualWidth;
			charObject.Width = width / 1000;
		}

		private void GetOutlines(CharObject charObject)
		{
			if (FontSourceParser == null)
			{
				return;
			}
			// Cached by CharID although built from GlyphIndex, so each character code's outline is
			// extracted only once per font.
			if (Outlines.ContainsKey(charObject.CharID))
			{
				charObject.Outlines = Outlines[charObject.CharID];
				return;
			}
			
			// Outlines are requested at 1000 units, matching the 1/1000 glyph space used for
			// widths and ascent.
			charObject.Outlines = FontSourceParser.GetGlyphOutlines(charObject.GlyphIndex, 1000);
			Outlines[charObject.CharID] = charObject.Outlines;
		}

		/// <summary>
		/// Any missing or unrecognised /Subtype falls back to DefaultFont, which always renders as
		/// text.
		/// </summary>
		public static PdfFont CreatePdfFont(PdfObject fontObject, PdfParser parser)
		{
			string s = fontObject.GetString(Constants.PdfNamesSubtype);
			switch (s)
			{
				case TrueType:
					return new TrueType(fontObject, parser);

				case Type0:
					return new Type0(fontObject, parser);

				case Type1:
					return new Type1(fontObject, parser);

				case Type3:
					return new Type3(fontObject, parser);

				case MMType1:
					return new MMType1(fontObject, parser);

				default:
					return new DefaultFont(fontObject, parser);
			}
		}

		/// <summary>
		/// Only a FontFile3 stream yields a CFF parser: CIDFontType0C and Type1C streams directly,
		/// and OpenType streams when they contain CFF data; any exception while reading gives null.
		/// </summary>
		public CFFTypeSourceParser CreateCCFFontSourceParser()
		{
			try
			{
				if (fontFile3 != null)
				{
					string s = fontFile3.GetString(Constants.PdfNamesSubtype);
					if (s == "/CIDFontType0C" || s == "/Type1C")
					{
						var data = fontFile3.GetStreamData();
						return new CFFTypeSourceParser(data);
					}
					if (s == "/OpenType")
					{
						var bytes = fontFile3.GetStreamData();
						var openTypeSourceParser = new OpenTypeSourceParser(bytes);
						if (openTypeSourceParser.HasCFFData)
						{
							return openTypeSourceParser.CFFTypeSourceParser;
						}
					}
				}

				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// FontFile2 takes precedence over an OpenType FontFile3; failures while reading or parsing
		/// return null instead of throwing.
		/// </summary>
		public OpenTypeSourceParser CreateOpenTypeFontSourceParser()
		{
			try
			{
				byte[] bytes;

				if (fontFile2 != null)
				{
					bytes = fontFile2.GetStreamData();
					return new OpenTypeSourceParser(bytes);
				}

				
				if (fontFile3 != null && fontFile3.GetString(Constants.PdfNamesSubtype) == "/OpenType")
				{
					bytes = fontFile3.GetStreamData();
					return new OpenTypeSourceParser(bytes);
				}

				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Stores the result on the character as well as returning it; with no font program the
		/// advance width is 1.
		/// </summary>
		public virtual double GetAdvancedWidth(CharObject charObject)
		{
			if (FontSourceParser != null)
			{
				charObject.AdvancedWidth = FontSourceParser.GetAdvancedWidth(charObject.GlyphIndex);
			}
			else
			{
				charObject.AdvancedWidth = 1;
			}

			return charObject.AdvancedWidth;
		}

		private List<CharObjectT> AddtoCharIndex(byte[] textArray, TextState textState, PdfParser parser)
		{
			List<CharObjectT> charObjects = parser.ParseCharObjects(textArray, textState.FontObject);
			return charObjects;
		}

		/// <summary>
		/// After Close the encoding is null, so later calls follow the no-encoding branches.
		/// </summary>
		public void Close()
		{
			if (Encoding != null)
			{
				Encoding.Clear();
			}
			Encoding = null;
		}
	}
}
