/*
 * Holds the border settings of an RTF element: a width, color and style for the top, left, right
 * and bottom edges and for the inside horizontal and vertical grid lines, plus four spacing
 * values. ReadBorder gets a border control word that the caller has already read. It lets Read
 * consume the border attributes that follow and stores them in the edge picked by the word's last
 * two letters. WriteBorders goes the other way through WriteBorder and Write. BeforeWrite looks up
 * all six colors in the document before output, and Reset restores Init's defaults.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace C1.WPF.Word.Objects
{
	/// <exclude/>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	abstract class RtfBorderObject : RtfObject
	{
		/// <summary>
		/// Widths hold the value Read derives from brdrw (twips divided by 20). Zero means no
		/// border, and -1 marks a side that was read as brdrnone.
		/// </summary>
		private float _topBorderWidth;
		private float _leftBorderWidth;
		private float _rightBorderWidth;
		private float _bottomBorderWidth;
		private float _insideHBorderWidth;
		private float _insideVBorderWidth;
		/// <summary>
		/// Init does not touch the four spacing fields, so a new object starts them at zero and
		/// Reset leaves them as they are. No read or write method in this class uses them.
		/// </summary>
		private float _topSpace;
		private float _leftSpace;
		private float _rightSpace;
		private float _bottomSpace;
		/// <summary>
		/// Colors default to opaque black, and Write leaves black out of the output.
		/// </summary>
		private Color _topBorderColor;
		private Color _leftBorderColor;
		private Color _rightBorderColor;
		private Color _bottomBorderColor;
		private Color _insideHBorderColor;
		private Color _insideVBorderColor;
		/// <summary>
		/// Undefined style together with zero width is what DefaultBorder treats as no border on an
		/// edge.
		/// </summary>
		private RtfBorderStyle _topBorderStyle;
		private RtfBorderStyle _leftBorderStyle;
		private RtfBorderStyle _rightBorderStyle;
		private RtfBorderStyle _bottomBorderStyle;
		private RtfBorderStyle _insideHBorderStyle;
		private RtfBorderStyle _insideVBorderStyle;

		internal RtfBorderObject(RtfObject owner)
			: base(owner)
		{
			Init();
		}

		internal RtfBorderObject()
		{
			Init();
		}

		/// <summary>
		/// Sets every width to 0, every color to opaque black and every style to Undefined. Both
		/// constructors and Reset call it.
		/// </summary>
		private void Init()
		{
			_topBorderWidth = 0;
			_leftBorderWidth = 0;
			_rightBorderWidth = 0;
			_bottomBorderWidth = 0;
			_insideHBorderWidth = 0;
			_insideVBorderWidth = 0;
			_topBorderColor = Color.FromArgb(255, 0, 0, 0);
			_leftBorderColor = Color.FromArgb(255, 0, 0, 0);
			_rightBorderColor = Color.FromArgb(255, 0, 0, 0);
			_bottomBorderColor = Color.FromArgb(255, 0, 0, 0);
			_insideHBorderColor = Color.FromArgb(255, 0, 0, 0);
			_insideVBorderColor = Color.FromArgb(255, 0, 0, 0);
			_topBorderStyle = RtfBorderStyle.Undefined;
			_leftBorderStyle = RtfBorderStyle.Undefined;
			_rightBorderStyle = RtfBorderStyle.Undefined;
			_bottomBorderStyle = RtfBorderStyle.Undefined;
			_insideHBorderStyle = RtfBorderStyle.Undefined;
			_insideVBorderStyle = RtfBorderStyle.Undefined;
		}

		/// <summary>
		/// Ширина верхней границы
		/// </summary>
		public float TopBorderWidth
		{
			get { return _topBorderWidth; }
			set { _topBorderWidth = value; }
		}

		/// <summary>
		/// Ширина левой границы
		/// </summary>
		public float LeftBorderWidth
		{
			get { return _leftBorderWidth; }
			set { _leftBorderWidth = value; }
		}

		/// <summary>
		/// Ширина правой границы
		/// </summary>
		public float RightBorderWidth
		{
			get { return _rightBorderWidth; }
			set { _rightBorderWidth = value; }
		}

		/// <summary>
		/// Ширина нижней границы
		/// </summary>
		public float BottomBorderWidth
		{
			get { return _bottomBorderWidth; }
			set { _bottomBorderWidth = value; }
		}

		/// <summary>
		/// Ширина горизонтальной сетки
		/// </summary>
		public float HorizontalGridWidth
		{
			get { return _insideHBorderWidth; }
			set { _insideHBorderWidth = value; }
		}

		/// <summary>
		/// Ширина вертикальной сетки
		/// </summary>
		public float VerticalGridWidth
		{
			get { return _insideVBorderWidth; }
			set { _insideVBorderWidth = value; }
		}

		/// <summary>
		/// Интервал сверху
		/// </summary>
		public float TopSpace
		{
			get { return _topSpace; }
			set { _topSpace = value; }
		}

		/// <summary>
		/// Интервал слева
		/// </summary>
		public float LeftSpace
		{
			get { return _leftSpace; }
			set { _leftSpace = value; }
		}

		/// <summary>
		/// Интервал справа
		/// </summary>
		public float RightSpace
		{
			get { return _rightSpace; }
			set { _rightSpace = value; }
		}

		/// <summary>
		/// Интервал снизу
		/// </summary>
		public float BottomSpace
		{
			get { return _bottomSpace; }
			set { _bottomSpace = value; }
		}

		/// <summary>
		/// Цвет верхней границы
		/// </summary>
		public Color TopBorderColor
		{
			get { return _topBorderColor; }
			set { _topBorderColor = value; }
		}

		/// <summary>
		/// Цвет левой границы
		/// </summary>
		public Color LeftBorderColor
		{
			get { return _leftBorderColor; }
			set { _leftBorderColor = value; }
		}

		/// <summary>
		/// Цвет правой границы
		/// </summary>
		public Color RightBorderColor
		{
			get { return _rightBorderColor; }
			set { _rightBorderColor = value; }
		}

		/// <summary>
		/// Цвет нижней границы
		/// </summary>
		public Color BottomBorderColor
		{
			get { return _bottomBorderColor; }
			set { _bottomBorderColor = value; }
		}

		/// <summary>
		/// Цвет горизонтальной сетки
		/// </summary>
		public Color HorizontalGridColor
		{
			get { return _insideHBorderColor; }
			set { _insideHBorderColor = value; }
		}

		/// <summary>
		/// Цвет вертикальной сетки
		/// </summary>
		public Color VerticalGridColor
		{
			get { return _insideVBorderColor; }
			set { _insideVBorderColor = value; }
		}

		/// <summary>
		/// Стиль верхней границы
		/// </summary>
		public RtfBorderStyle TopBorderStyle
		{
			get { return _topBorderStyle; }
			set { _topBorderStyle = value; }
		}

		/// <summary>
		/// Стиль левой границы
		/// </summary>
		public RtfBorderStyle LeftBorderStyle
		{
			get { return _leftBorderStyle; }
			set { _leftBorderStyle = value; }
		}

		/// <summary>
		/// Стиль правой границы
		/// </summary>
		public RtfBorderStyle RightBorderStyle
		{
			get { return _rightBorderStyle; }
			set { _rightBorderStyle = value; }
		}

		/// <summary>
		/// Стиль нижней границы
		/// </summary>
		public RtfBorderStyle BottomBorderStyle
		{
			get { return _bottomBorderStyle; }
			set { _bottomBorderStyle = value; }
		}

		/// <summary>
		/// Стиль горизонтальной сетки
		/// </summary>
		public RtfBorderStyle HorizontalGridStyle
		{
			get { return _insideHBorderStyle; }
			set { _insideHBorderStyle = value; }
		}

		/// <summary>
		/// Стиль вертикальной сетки
		/// </summary>
		public RtfBorderStyle VerticalGridStyle
		{
			get { return _insideVBorderStyle; }
			set { _insideVBorderStyle = value; }
		}

		/// <summary>
		/// Устанавливает формат границ
		/// </summary>
		public void SetRectBorder(RtfBorderStyle style, Color clr, float width)
		{
			// Applies one color, style and width to the four outer edges only; the inside grid
			// lines keep their current values.
			LeftBorderColor =
				 TopBorderColor =
				  RightBorderColor =
				   BottomBorderColor = clr;

			LeftBorderStyle =
				 TopBorderStyle =
				  RightBorderStyle =
				   BottomBorderStyle = style;

			LeftBorderWidth =
				 TopBorderWidth =
				  RightBorderWidth =
				   BottomBorderWidth = width;
		}

		internal bool ExistBorder
		{
			get
			{
				// True when any of the six widths is positive. A side read as brdrnone has width
				// -1, so an object holding only brdrnone sides returns false.
				if (TopBorderWidth > 0 || LeftBorderWidth > 0 || RightBorderWidth > 0 || BottomBorderWidth > 0
					|| HorizontalGridWidth > 0 || VerticalGridWidth > 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Истина, если ячейка не содержит границ
		/// </summary>
		internal bool DefaultBorder
		{
			get
			{
				// Checks only the four outer edges and ignores the inside grid; each edge must
				// have width exactly 0 and style Undefined. A brdrnone side has width -1, so this
				// returns false for it, while ExistBorder also returns false.
				if (TopBorderWidth == 0 && TopBorderStyle == RtfBorderStyle.Undefined
					&& LeftBorderWidth == 0
					&& LeftBorderStyle == RtfBorderStyle.Undefined && RightBorderWidth == 0 && RightBorderStyle == RtfBorderStyle.Undefined && BottomBorderWidth == 0
					&& BottomBorderStyle == RtfBorderStyle.Undefined)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Consumes the attribute words after a border control word and returns the resulting
		/// width, color and style. If the words are absent, the results are width 0, opaque black
		/// and Single.
		/// </summary>
		internal void Read(RtfReader reader, out float width, out Color clr, out RtfBorderStyle style)
		{
			width = 0;
			clr = Color.FromArgb(255, 0, 0, 0);
			style = RtfBorderStyle.Single;
			// Loops until it meets a word that is not a border attribute, or until the reader has
			// nothing more to read.
			while (reader.Read(false))
			{
				if (reader.Name == "brdrnone")
				{
					// brdrnone ends the scan at once and is consumed without Repeat: width -1,
					// fully transparent color, Undefined style.
					width = -1;
					clr = Color.FromArgb(0, 0, 0, 0);
					style = RtfBorderStyle.Undefined;
					return;
				}
				if (reader.Name == "brdrw")
				{
					ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
					// brdrw is given in twentieths of a point, so brdrw30 becomes width 1.5.
					width = ((RtfNumberElement)reader.Element).Number / 20f;
				}
				else if (reader.Name == "brdrcf")
				{
					ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
					// The RTF color number is shifted down by one, so brdrcf3 looks up document
					// color index 2; Write adds the one back.
					clr = Document.GetColorByIndex(((RtfNumberElement)reader.Element).Number - 1);
				}
				else
				{
					if (reader.ElementType == RtfElementType.NameAttribure)
					{
						ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NameAttribure);

						// A name word counts as a style only when GetBorderStyle maps it to
						// something other than Undefined; the scan then goes on to the next word.
						var border = ElbeLioDocument.GetBorderStyle(reader.Name);
						if (border != RtfBorderStyle.Undefined)
						{
							style = border;
							continue;
						}
					}
					// Any other word belongs to the caller, so Repeat pushes it back before
					// returning; without this, the next property after the border would be
					// skipped.
					reader.Repeat();
					return;
				}
			}
		}

		/// <summary>
		/// The last two letters of name choose the edge: brdrt gives rt for top and brdrh gives rh
		/// for inside horizontal. With any other ending the attributes are still consumed but
		/// stored nowhere. name must have at least two characters for Substring.
		/// </summary>
		internal virtual void ReadBorder(RtfReader reader, string name)
		{
			Color clr;
			float width;
			RtfBorderStyle style;

			Read(reader, out width, out clr, out style);
			switch (name.Substring(name.Length - 2))
			{
				case "rt":
					_topBorderColor = clr;
					_topBorderWidth = width;
					_topBorderStyle = style;
					break;
				case "rl":
					_leftBorderColor = clr;
					_leftBorderWidth = width;
					_leftBorderStyle = style;
					break;
				case "rr":
					_rightBorderColor = clr;
					_rightBorderWidth = width;
					_rightBorderStyle = style;
					break;
				case "rb":
					_bottomBorderColor = clr;
					_bottomBorderWidth = width;
					_bottomBorderStyle = style;
					break;
				case "rh":
					_insideHBorderColor = clr;
					_insideHBorderWidth = width;
					_insideHBorderStyle = style;
					break;
				case "rv":
					_insideVBorderColor = clr;
					_insideVBorderWidth = width;
					_insideVBorderStyle = style;
					break;
			}
		}

		/// <summary>
		/// Emits the style word, then brdrw with the width as given, then brdrcf only for a color
		/// that is not black. A missing brdrcf makes Read fall back to black.
		/// </summary>
		internal void Write(RtfWriter writer, float width, Color clr, RtfBorderStyle style)
		{
			writer.WriteName(ElbeLioDocument.GetBorderStyleText(style));
			writer.WriteNumber("brdrw", width);
			if (!RtfColor.IsBlack(clr))
			{
				// Adds 1 to the zero-based index from the document color table, matching the
				// subtraction in Read.
				writer.WriteNumber("brdrcf", 1 + Document.GetColorIndex(clr));
			}
		}

		/// <summary>
		/// Uses the same two-letter mapping as ReadBorder to pick the stored edge; an unknown
		/// ending leaves width at 0.
		/// </summary>
		internal virtual void WriteBorder(RtfWriter writer, string name)
		{
			float width = 0;
			Color clr = Color.FromArgb(255, 0, 0, 0);
			RtfBorderStyle style = RtfBorderStyle.Single;
			switch (name.Substring(name.Length - 2))
			{
				case "rt":
					clr = _topBorderColor;
					width = _topBorderWidth;
					style = _topBorderStyle;
					break;
				case "rl":
					clr = _leftBorderColor;
					width = _leftBorderWidth;
					style = _leftBorderStyle;
					break;
				case "rr":
					clr = _rightBorderColor;
					width = _rightBorderWidth;
					style = _rightBorderStyle;
					break;
				case "rb":
					clr = _bottomBorderColor;
					width = _bottomBorderWidth;
					style = _bottomBorderStyle;
					break;
				case "rh":
					clr = _insideHBorderColor;
					width = _insideHBorderWidth;
					style = _insideHBorderStyle;
					break;
				case "rv":
					clr = _insideVBorderColor;
					width = _insideVBorderWidth;
					style = _insideVBorderStyle;
					break;
			}
			// Only a positive width writes the control word and its attributes, so zero-width
			// edges and brdrnone (-1) edges are left out.
			if (width > 0)
			{
				writer.WriteName(name);
				Write(writer, width, clr, style);
				return;
			}
			// A name beginning with ts is still written, bare, when its width is not positive.
			if (name.StartsWith("ts"))
			{
				writer.WriteName(name);
			}
		}

		/// <summary>
		/// Writes the edges in this order: top, left, bottom, right, inside horizontal, inside
		/// vertical.
		/// </summary>
		internal virtual void WriteBorders(RtfWriter writer)
		{
			WriteBorder(writer, "brdrt");
			WriteBorder(writer, "brdrl");
			WriteBorder(writer, "brdrb");
			WriteBorder(writer, "brdrr");
			WriteBorder(writer, "brdrh");
			WriteBorder(writer, "brdrv");
		}

		/// <summary>
		/// Reads nothing here; edges are filled one control word at a time through ReadBorder.
		/// </summary>
		internal override void Read(RtfReader reader)
		{

		}

		internal override void Write(RtfWriter writer)
		{
			WriteBorders(writer);
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		/// <summary>
		/// The base reset runs first, then Init restores the border defaults.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			Init();
		}

		/// <summary>
		/// Looks up all six colors in document and discards the results, before base.BeforeWrite
		/// runs. Write later asks Document.GetColorIndex for these same colors.
		/// </summary>
		internal override void BeforeWrite(ElbeLioDocument document)
		{
			document.GetColorIndex(_topBorderColor);
			document.GetColorIndex(_leftBorderColor);
			document.GetColorIndex(_bottomBorderColor);
			document.GetColorIndex(_rightBorderColor);
			document.GetColorIndex(_insideHBorderColor);
			document.GetColorIndex(_insideVBorderColor);
			base.BeforeWrite(document);
		}
	}
}
