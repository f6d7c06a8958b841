using System;
using System.Collections.Generic;
using System.IO;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	/// <summary>
	/// Class representing text box shapes.
	/// </summary>
	public abstract class XLTextShape : XLShape
	{
        #region Fields

        // property values
        private string _text;

        // OBJ: FTTXO (text object) data
        private const int _CONTINUE_HDR_SIZE = 8;

        // text formula
        private int _txoFmlSize;
        /// <summary>
        /// Token stack of the text formula; Clone copies it only when it is non-empty and the
        /// target sheet belongs to a book, because each token is cloned against that book.
        /// </summary>
        private Stack<Token> _stack; 
        private byte? _unknown;

        //OBJ: for formatting and version control
        internal XLHorizTextAlign _horizAlign;
        internal XLVertTextAlign _vertAlign;
        internal XLTextOrientation _textRotation;
        internal bool _locked;
        internal bool _wrapped;
        internal float _textScale;
        internal int _textId;
        internal int _bidirectional;
        internal bool _isTextToFit;
        internal int _leftMargin;
        internal int _rightMargin;
        internal int _topMargin;
        internal int _bottomMargin;
        #endregion

        #region Ctor

		/// <summary>
		/// Both constructors run Initialize so a new shape starts with the same defaults as one
		/// that has not been read from a file.
		/// </summary>
		internal XLTextShape()
            : base()
		{
            Initialize();
        }

        internal XLTextShape(XLSheet sheet)
            : base(sheet)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Defaults: right-to-left flag 2, full-size text, locked, and text anchored at the top
            // left.
            _bidirectional = 2;
            _textScale = 1;
            _locked = true;
            _horizAlign = XLHorizTextAlign.Left;
            _vertAlign = XLVertTextAlign.Top;
        }
        #endregion

        /// <summary>
        /// Formula data is deep-copied token by token so the clone never shares a stack with the
        /// original. Without a target book, the clone keeps whatever the base clone gave it.
        /// </summary>
        internal override XLShape Clone(XLSheet sheet)
        {
            var clone = (XLTextShape)base.Clone(sheet);
            if (_stack != null && _stack.Count > 0 && sheet != null && sheet.Book != null)
            {
                clone._txoFmlSize = _txoFmlSize;
                clone._stack = new Stack<Token>();
                // ToArray returns the tokens from top to bottom, so they are pushed from the
                // last element back to the first to keep the clone's stack in the source order.
                var tokens = _stack.ToArray();
                for (int i = tokens.Length - 1; i >= 0; i--)
                {
                    clone._stack.Push(tokens[i].Clone(sheet.Book));
                }
                clone._unknown = _unknown;
            }

            return clone;
        }

        #region Public properties
        /// <summary>
        /// Gets or sets a string value containing the text for this text box.
        /// </summary>
        public string Text
        {
            // Never returns null, so callers can use the result without a null check.
            get { return _text == null ? string.Empty : _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines the text orientation within this shape.
        /// </summary>
        public XLTextOrientation Orientation
        {
            get { return _textRotation; }
            set { _textRotation = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines horizontal alignment of text within a text box.
        /// </summary>
        public XLHorizTextAlign HorizAlign
        {
            get { return _horizAlign; }
            set { _horizAlign = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines vertical alignment of text within a text box.
        /// </summary>
        public XLVertTextAlign VertAlign
        {
            get { return _vertAlign; }
            set { _vertAlign = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shape is locked or unlocked.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether new line characters ("\n") within text in this text box
        /// act as line breaks (i.e. wraps the text).
        /// </summary>
        public bool Wrapped
        {
            get { return _wrapped; }
            set { _wrapped = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines scale factor at which the text is drawn.
        /// TextScale ranges from 0..1, i.e. 1 means no scale, 0.5 - 50% of its full size.
        /// </summary>
        public float TextScale
        {
            get { return _textScale; }
            set { _textScale = value; }
        }

        /// <summary>
        /// Gets or sets the unique unmodifiable identifier of the text box.
        /// This value is used to find this shape's corresponding instance of drawn text object.
        /// </summary>
        public int TextId
        {
            get { return _textId; }
            set { _textId = value; }
        }
		
        /// <summary>
        /// Gets or sets a value that defines whether to include the text box
        /// in a right-to-left languages (for example, Hebrew).
        /// '1' - draw in left-to-right text box, '2' - draw in right-to-left text box.
        /// </summary>
        public int Bidirectional
        {
            get { return _bidirectional; }
            set { _bidirectional = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether run of text within a shape
        /// should shrink to fit within a current size of a shape.
        /// </summary>
        public bool TextToFit
        {
            get { return _isTextToFit; }
            set { _isTextToFit = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines how much, in units defined by <see cref="XLShape.Type"/>, of
        /// empty space is inside the text box at the left of the text. 0 - no space.
        /// </summary>
        public int LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines how much, in units defined by <see cref="XLShape.Type"/>, of
        /// empty space is inside the text box at the right of the text. 0 - no space.
        /// </summary>
        public int RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }
        
        /// <summary>
        /// Gets or sets a value that determines how much, in units defined by <see cref="XLShape.Type"/>, of
        /// empty space is inside the text box above the text. 0 - no space.
		/// </summary>
        public int TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines how much, in units defined by <see cref="XLShape.Type"/>, of
        /// empty space is inside the text box below the text. 0 - no space.
        /// </summary>
        public int BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }
        #endregion  //Public properties

        // SUPER has its own properties, reuse it.
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            // Properties this class recognises are applied to the shape. Only the leftover keys
            // are returned, so a subclass sees just the ones nobody handled.
            var unknownProps = new Dictionary<ushort, int>();
            // Collect object properties
            properties = base.ParseProperties(properties);

            foreach (ushort key in properties.Keys)
            {
                int propValue = (int)properties[key];
                // The top two bits of the key are flag bits, so they are masked off before the id
                // is matched.
                switch (key & 0x3FFF)
                {
                    case 0x80:
                        TextId = propValue;
                        break;
                    case 130:
                        TopMargin = propValue;
                        break;
                    case 132:
                        BottomMargin = propValue;
                        break;
                    case 129:
                        LeftMargin = propValue;
                        break;
                    case 131:
                        RightMargin = propValue;
                        break;
                    case 0x85:
                        Wrapped = propValue != 0;
                        break;
                    case 0x86:
                        // The stored value is 16.16 fixed point: 65536 means 1.0 and 32768 means
                        // 0.5.
                        TextScale = propValue / 65536f;
                        break;
                    case 0x8B:
                        Bidirectional = propValue;
                        break;
                    case 0xBF:
                        // flags for automatic size change when text is longer then TextBox
                        TextToFit = propValue == 524296;
                        break;
                    default:
                        unknownProps.Add(key, propValue);
                        break;
                }
            }

            return unknownProps;
        }

        // SUPER has its own properties and we have to add it to properties list here.
        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            // The fit flag is always written, whether it is on or off. The other properties are
            // written only when they differ from their zero or default value, which keeps the
            // record small.
            properties.Add((ushort)0xBF, TextToFit ? 524296 : 524288);
            if (TextId > 0)
            {
                properties.Add((ushort)0x80, TextId);
            }
            if (TopMargin > 0)
            {
                properties.Add((ushort)130, TopMargin);
            }
            if (BottomMargin > 0)
            {
                properties.Add((ushort)132, BottomMargin);
            }
            if (LeftMargin > 0)
            {
                properties.Add((ushort)129, LeftMargin);
            }
            if (RightMargin > 0)
            {
                properties.Add((ushort)131, RightMargin);
            }
            if (Wrapped)
            {
                properties.Add((ushort)0x85, 1);
            }
            if (TextScale != 1)
            {
                // Converts back to 16.16 fixed point, for example 0.5 becomes 32768. The cast
                // truncates any fraction below one unit.
                properties.Add((ushort)0x86, (int)(TextScale * 65536f));
            }
            if (Bidirectional > 0)
            {
                properties.Add((ushort)0x8B, Bidirectional);
            }
            base.CreateProperties(properties);
        }

        /// <summary>
        /// Reads a text object record. The field order must match the binary layout exactly, and
        /// the unread words are skipped only to keep the reader aligned.
        /// </summary>
        internal void TxoLoad(BiffReader br)
        {
            ushort us;

            var textFlags = br.ReadUInt16();
            // Bits 1 to 3 hold the horizontal alignment and bits 4 to 6 the vertical alignment.
            // For example, flags 0x0014 give a horizontal value of 2 and a vertical value of 1.
            HorizAlign = (XLHorizTextAlign)(short)((textFlags & 0x000E) >> 1);
            VertAlign = (XLVertTextAlign)(short)((textFlags & 0x0070) >> 4);
            Locked = (textFlags & 0x0200) != 0;
            Orientation = (XLTextOrientation)(short)br.ReadUInt16();

            br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();

            int cchText = br.ReadUInt16();
            int cbRuns = br.ReadUInt16();
            br.ReadInt32();

            // A length of zero reads nothing and leaves the text empty.
            string text = cchText > 0 ?  br.ReadString(cchText) : string.Empty;
            var rtf = new XLRichText(Workbook);
            if (cbRuns > 0)
            {
                // Each formatting run takes 8 bytes, so any other run length is rejected as
                // malformed. For example, 16 bytes means 2 runs.
                if ((cbRuns % _CONTINUE_HDR_SIZE) != 0)
                    throw new FormatException(string.Format(Strings.BadFormatRunDataLenFmt, cbRuns));

                // parse fonts collection
                var cnt = cbRuns / _CONTINUE_HDR_SIZE;
                for (int i = 0; i < cnt; i++)
                {
                    us = br.ReadUInt16();
                    ushort us2 = br.ReadUInt16();
                    br.ReadInt32();
                    // Each run is a character position paired with a font index. The 4 bytes after
                    // each pair are skipped.
                    rtf.Runs.Add(us, us2);
                }
            }
            rtf.Text = text;
            // The text is stored as rich text, so the Text property returns rich text after a
            // load.
            _text = rtf.Rtf;
        }

        /// <summary>
        ///  Converts the stack Token's list to the array of byte
        /// </summary>
        byte[] GetTokensArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(stream))
                {
                    BiffFormula.Write(bw, _stack);
                    stream.Flush();
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Writes one 8-byte entry per run and then a final entry holding the offset, a zero font
        /// and a zero reserved field.
        /// </summary>
        static void WriteRunsTable(BiffWriter bw, XLRichText rtf)
        {
            var offset = rtf.Text.Length;
            foreach (int index in rtf.Runs.Keys)
            {
                bw.Write((short)index);
                var font = rtf.Runs[index];
                bw.Write((short)rtf.Runs[index]);
                bw.Write(0);
            }
            bw.Write((short)offset);
            bw.Write((short)0);
            bw.Write(0);
        }
	}
}
