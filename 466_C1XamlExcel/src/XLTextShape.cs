
using System;
using System.Collections.Generic;
using Windows.UI;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents a text box object on Excel worksheet.
    /// </summary>
    public abstract class XLTextShape : XLShape
    {
        #region Fields

        /// <summary>
        /// Each formatting run takes 8 bytes when encoded.
        /// </summary>
        const int FORMAT_RUN_ENCODED_SIZE = 8;
        string _text;
        int _unknownPreFormulaInt;
        Stack<C1.Xaml.Excel.Tokens.Token> _tokens;
        byte? _unknownPostFormulaByte;
        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors go through Init, so a text shape starts left/top aligned, locked, at
        /// scale 1 and direction 2.
        /// </summary>
        internal XLTextShape()
        {
            Init();
        }
        internal XLTextShape(XLSheet sheet)
            : base(sheet)
        {
            Init();
        }

        void Init()
        {
            Bidirectional = 2;
            TextScale = 1;
            Locked = true;
            HorizAlign = XLHorizTextAlign.Left;
            VertAlign = XLVertTextAlign.Top;
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Formula tokens are copied only when the target sheet has a book to bind them to;
        /// otherwise the clone shares the source's token stack.
        /// </summary>
        internal override XLShape Clone(XLSheet sheet)
        {
            XLTextShape res = (XLTextShape)base.Clone(sheet);
            if (_tokens != null && _tokens.Count > 0 && sheet != null && sheet.Book != null)
            {
                res._unknownPreFormulaInt = _unknownPreFormulaInt;
                res._tokens = new Stack<Tokens.Token>();
                // ToArray lists the stack from top to bottom, so pushing from the last item keeps
                // the copy in the same order as the source.
                var items = _tokens.ToArray();
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    res._tokens.Push(items[i].Clone(sheet.Book));
                }
                res._unknownPostFormulaByte = _unknownPostFormulaByte;
            }
            return res;
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets the text of this text box.
        /// </summary>
        public string Text
        {
            get { return _text == null ? string.Empty : _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets or sets the orientation of the text box.
        /// </summary>
        public XLTextOrientation Orientation
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text box.
        /// </summary>
        public XLHorizTextAlign HorizAlign
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the text box.
        /// </summary>
        public XLVertTextAlign VertAlign
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets whether the text box is locked. This is default. True means locked.
        /// </summary>
        public bool Locked
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets whether the text should be wrapped within the text box.
        /// </summary>
        public bool Wrapped
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the text scaling percentage.
        /// </summary>
        public float TextScale
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets the text identifier.
        /// </summary>
        public int TextId { get; set; }

        /// <summary>
        /// Gets or sets the left margin.
        /// </summary>
        public int LeftMargin
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the right margin.
        /// </summary>
        public int RightMargin
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the top margin.
        /// </summary>
        public int TopMargin
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the bottom margin.
        /// </summary>
        public int BottomMargin
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the text direction value.
        /// </summary>
        public int Bidirectional { get; set; }

        /// <summary>
        /// Gets or sets whether the text is fit to the shape.
        /// </summary>
        public bool TextToFit { get; set; }

        #endregion

        #region Implementation

        /// <summary>
        /// Runs the XLShape parse first; ids this class does not handle go on to the subclass.
        /// </summary>
        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> output = new Dictionary<UInt16, Int32>();
            properties = base.ParseProperties(properties);

            foreach (UInt16 idOpaque in properties.Keys)
            {
                Int32 value = (Int32)properties[idOpaque];
                switch (idOpaque & BiffEscher.BIT_MASK_IDOPAQUE)
                {
                    case BiffEscher.TEXT_ID:
                        TextId = value;
                        break;
                    case BiffEscher.TEXT_TOP_MARGIN:
                        TopMargin = value;
                        break;
                    case BiffEscher.TEXT_BOTTOM_MARGIN:
                        BottomMargin = value;
                        break;
                    case BiffEscher.TEXT_LEFT_MARGIN:
                        LeftMargin = value;
                        break;
                    case BiffEscher.TEXT_RIGHT_MARGIN:
                        RightMargin = value;
                        break;
                    case BiffEscher.TEXT_WRAPPED:
                        Wrapped = (value != 0) ? true : false;
                        break;
                    case BiffEscher.TEXT_SCALE_X:
                        // 16.16 fixed point: 0x8000 reads as a scale of 0.5.
                        TextScale = ((float)value / (float)(1 << 16));
                        break;

                    case BiffEscher.TEXT_BIDI:
                        Bidirectional = value;
                        break;

                    case BiffEscher.FIT_TEXT_TO_SHAPE:
                        // Only 0x80008 turns fit-to-shape on; the write side uses 0x80000 for off.
                        TextToFit = (value == 0x80008) ? true : false;
                        break;

                    default:
                        output.Add(idOpaque, value);
                        break;
                }
            }

            return output;
        }

        protected internal override void CreateProperties(System.Collections.IDictionary properties)
        {
            // Always written, unlike the other text properties, so fit-to-shape is stated
            // explicitly in every file.
            properties.Add(BiffEscher.FIT_TEXT_TO_SHAPE, TextToFit ? 0x0080008 : 0x0080000);

            // Zero and negative values are skipped, so a margin or id of 0 is never written and
            // reads back as the default 0.
            if (TextId > 0)
            {
                properties.Add(BiffEscher.TEXT_ID, TextId);
            }

            if (TopMargin > 0)
            {
                properties.Add(BiffEscher.TEXT_TOP_MARGIN, TopMargin);
            }

            if (BottomMargin > 0)
            {
                properties.Add(BiffEscher.TEXT_BOTTOM_MARGIN, BottomMargin);
            }

            if (LeftMargin > 0)
            {
                properties.Add(BiffEscher.TEXT_LEFT_MARGIN, LeftMargin);
            }

            if (RightMargin > 0)
            {
                properties.Add(BiffEscher.TEXT_RIGHT_MARGIN, RightMargin);
            }

            if (Wrapped)
            {
                properties.Add(BiffEscher.TEXT_WRAPPED, 0x00000001);
            }

            if (TextScale != 1)
            {
                // Truncated, not rounded, when scaled to 16.16, so 0.3333 becomes 21843.
                properties.Add(BiffEscher.TEXT_SCALE_X, (Int32)(TextScale * (1 << 16)));
            }

            if (Bidirectional > 0)
            {
                properties.Add(BiffEscher.TEXT_BIDI, Bidirectional);
            }

            base.CreateProperties(properties);
        }
        #endregion
    }
}
