/*
 * Holds one text item placed on a page by a BookRenderer: its rectangle, its raw value and text,
 * its styling, alignment, link and name, and its sheet row and column. FieldCollection creates it
 * with the book's font and sets Value. FieldPainter then sets LinkTarget, Name, AutoSize,
 * Alignment and Kind on the field that book.AddText returns. Value and Text share state: each
 * Value assignment keeps the previous value, and clearing Text brings that value back. ZOrder is
 * worked out against the sibling fields in the parent book's Cells.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;


namespace C1.ZenraFen
{
    /// <summary>
    /// this module defines and stores a newly extracted printer object
    /// </summary>
    internal class Field
    {
        #region private data

        /// <summary>
        /// Backing store for Text; it stays null until set, and the Text getter turns null into an
        /// empty string.
        /// </summary>
        private string _text;               // text

        /// <summary>
        /// Left and Top read and write these directly, and Right and Bottom add _w and _h to them,
        /// so moving a field keeps its size.
        /// </summary>
        private float _x;                   // location of upper left of rectangle (x,y) 
        private float _y;

        /// <summary>
        /// The Width and Height setters keep these at zero or more.
        /// </summary>
        private float _w;                   // rectangle dimensions 
        private float _h;

        /// <summary>
        /// Stacking order among the parent book's fields. BringToFront moves it past the lowest or
        /// highest sibling value, and FieldComparer compares it for fields that overlap vertically.
        /// </summary>
        private int _zOrder;
        /// <summary>
        /// Starts as CellAlignment.error, which FieldPainter also uses as its value before any
        /// alignment is chosen.
        /// </summary>
        private CellAlignment _lyaln;       // layout alignment of text

        /// <summary>
        /// Exposed as BorderStyle; bgTransparent is the value ResetStyle restores and
        /// IsDefaultStyle expects.
        /// </summary>
        private FillPattern _transparencyMode;
        /// <summary>
        /// Exposed as FillStyle; txTransparent is both its reset value and its default-style value.
        /// </summary>
        private FillStyleMode _transparencyRate;

        /// <summary>
        /// Exposed as BorderWidth.
        /// </summary>
        private float _rotation;
        private Color _backColor;
        /// <summary>
        /// Exposed as ForeColor; ResetStyle sets it to Black.
        /// </summary>
        private Color _transparentBackColor;
        /// <summary>
        /// Exposed as BorderColor; ResetStyle sets it to Black.
        /// </summary>
        private Color _textColor;
        private ShadowMode _graphicsMode;

        /// <summary>
        /// Exposed as MarginLeft and MarginTop.
        /// </summary>
        private float _translateX;
        private float _translateY;

        /// <summary>
        /// Exposed as MarginRight and MarginBottom.
        /// </summary>
        private float _scaleX;
        private float _scaleY;


        /// <summary>
        /// Exposed as WordWrap and AutoSize; the constructor sets both to true.
        /// </summary>
        private bool _border;
        private bool _nobreak;

        /// <summary>
        /// Exposed as LinkTarget and Name; FieldPainter fills them from the Link| and Name| marker
        /// strings.
        /// </summary>
        private string _book;
        private string _backPage;
        private TextOrientation _flipping;
        private Font _font;

        /// <summary>
        /// Sheet row and column, both -1 until assigned; FieldCollection.FindField matches on them.
        /// </summary>
        private int _row;
        private int _col;
        private VerticalAlignment _knowntoexcel;
        private HorizontalAlignment2 _screenDpi;

        /// <summary>
        /// _obj1 is the current Value; DisplayText formats it and MatchesStyle compares its runtime
        /// type.
        /// </summary>
        private object _obj1;
        private object _obj2;           // previous value, restored when the text is cleared
        /// <summary>
        /// Owner whose Cells list BringToFront scans; when it is null, BringToFront does nothing.
        /// </summary>
        private BookRenderer _parentbook;
        /// <summary>
        /// Exposed as Tag; this class only stores it.
        /// </summary>
        private object _oldobject;
        #endregion

        /// <summary>
        /// Constructor for field descriptor
        /// </summary>
        /// <param name="book">parent book</param>
        internal Field(BookRenderer book)
        {
            // Colors start as Transparent rather than the Black and White that ResetStyle writes,
            // so a new field is not IsDefaultStyle until ResetStyle runs.
            _parentbook = book;
            
            _transparentBackColor = Color.Transparent;      // define default text styling
            _backColor = Color.Transparent;
            _textColor = Color.Transparent;
            _transparencyMode = FillPattern.bgTransparent;
            _transparencyRate = FillStyleMode.txTransparent;
            _lyaln = CellAlignment.error;
            _flipping = TextOrientation.noflip;
            _knowntoexcel = VerticalAlignment.outofmargin;
            _screenDpi = HorizontalAlignment2.screenUnknownRes;

            _border = true;
            _nobreak = true;
            // -1 marks the row and column as not yet assigned.
            _row = _col = -1;
        }

        #region public property accessors

        public string DisplayText
        {
            get
            {
                // Starts empty, so a null value, or a value that is neither a string nor a double,
                // yields an empty string rather than null.
                string fulltext = "";
                if (_obj1 == null)
                    return fulltext;

                if (_obj1 is string)   // get rid of linefeed/linefeeds
                {
                    fulltext = _obj1.ToString();
                    // Collapses each CRLF pair to a single LF; for example "a\r\nb" becomes
                    // "a\nb".
                    while (fulltext.IndexOf("\r\n") > -1)
                        fulltext = fulltext.Replace("\r\n", "\n");
                }
                else if ( _obj1 is double)   // add back the formatting you took out
                {
                    // Currency format is chosen when the stored Text contains a dollar sign,
                    // otherwise fixed-point. For 1234.5, the "f" format gives 1234.50 in a culture
                    // that uses a period, and both formats follow the current culture.
                    if( Text.IndexOf("$") > -1 )
                        fulltext = ((double)_obj1).ToString("c");
                    else 
                        fulltext = ((double)_obj1).ToString("f");
                }
                return fulltext;
            }
        }

        public string Text
        {
            get
            {
                if( _text != null )
                    return _text;
                return "";
            }
            set
            {
                // Only a real change does anything, so setting the same string twice leaves Value
                // untouched.
                if (_text != value)
                {
                    // Clearing the text rolls Value back to what it was before the last Value
                    // assignment. _obj2 is not changed, so clearing again restores the same value.
                    if (value == null || value.Length == 0)
                    {
                        if (_obj2 != null)
                            _obj1 = _obj2;
                    }
                    _text = value;
                }
            }
        }

        public float Left
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        public float Top
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        public float Right
        {
            get
            {
                return _x + _w;
            }
        }

        public float Bottom
        {
            get
            {
                return _y + _h;
            }
        }

        public float Width     // width of this position rect
        {
            get
            {
                return _w;
            }
            set
            {
                // Negative widths clamp to zero (for example -3 becomes 0), so Right never lies
                // left of Left.
                _w = Math.Max(0, value);
            }
        }

        public float Height
        {
            get
            {
                return _h;
            }
            set
            {
                // Negative heights clamp to zero, so Bottom is never above Top.
                _h = Math.Max(0, value);
            }
        }


        public CellAlignment Alignment
        {
            get
            {
                return _lyaln;
            }
            set
            {
                _lyaln = value;
            }
        }

        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
                _zOrder = value;
            }
        }

        public void BringToFront(bool forward)
        {
            if (_parentbook == null)
                return;
            // Both bounds start at this field's own order, so with no siblings moving forward
            // gives _zOrder + 1 and moving back gives _zOrder - 1.
            int Zmin, Zmax;
            Zmin = Zmax = _zOrder;

            foreach (Field _oneItem in _parentbook.Cells)
            {
                // Field does not override Equals, so this compares references and skips only this
                // exact instance.
                if (!_oneItem.Equals(this))
                {
                    if (_oneItem._zOrder < Zmin)
                        Zmin = _oneItem._zOrder;
                    if (_oneItem._zOrder > Zmax)
                        Zmax = _oneItem._zOrder;
                }
            }
            // Example: with siblings at 0, 3 and 5 and this field at 2, moving forward gives 6 and
            // moving back gives -1.
            if( forward )
                _zOrder = Zmax + 1;
            else
                _zOrder = Zmin - 1;
        }
        
        public FillPattern BorderStyle
        {
            get
            {
                return _transparencyMode;
            }
            set
            {
                _transparencyMode = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return _backColor;
            }

            set
            {
                _backColor = value;
            }
        }


        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        public Color ForeColor
        {
            get
            {
                return _transparentBackColor;
            }
            set
            {
                if (_transparentBackColor == value)
                    return;
                _transparentBackColor = value;
            }
        }

        public FillStyleMode FillStyle
        {
            get
            {
                return _transparencyRate;
            }
            set
            {
                _transparencyRate = value;
            }
        }

        public float BorderWidth
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }

        public ShadowMode Shadow
        {
            get
            {
                return _graphicsMode;
            }
            set
            {
                _graphicsMode = value;
            }
        }


        public float MarginLeft
        {
            get
            {
                return _translateX;
            }
            set
            {
                _translateX = value;
            }
       }

        public float MarginTop
        {
            get
            {
                return _translateY;
            }
            set
            {
                _translateY = value;
            }
        }


        public float MarginRight
        {
            get
            {
                return _scaleX;
            }
            set
            {
                _scaleX = value;
            }
        }

        public float MarginBottom
        {
            get
            {
                return _scaleY;
            }
            set
            {
                _scaleY = value;
            }
        }

        public bool WordWrap
        {
            get
            {
                return _border;
            }
            set
            {
                _border = value;
            }
        }

        public bool AutoSize
        {
            get
            {
                return _nobreak;
            }
            set
            {
                _nobreak = value;
            }
        }

        public TextOrientation Kind
        {
            get
            {
                return _flipping;
            }
            set
            {
                _flipping = value;
            }
        }

        public string LinkTarget
        {
            get
            {
                return _book;
            }
            set
            {
                _book = value;
            }
        }

        public string Name
        {
            get
            {
                return _backPage;
            }
            set
            {
                _backPage = value;
            }
        }

        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }


        public object Value
        {
            get
            {
                return _obj1;
            }
            set
            {
                // The old value is saved before it is replaced, so the Text setter can restore it
                // when the text is cleared.
                _obj2 = _obj1;
                _obj1 = value;
            }
        }


        public object Tag
        {
            get
            {
                return _oldobject;
            }
            set
            {
                _oldobject = value;
            }
        }

        /// <summary>
        /// row in XL of print member
        /// </summary>
        public int Row
        {
            get
            {
                return _row;
            }
            set
            {
                _row = value;
            }
        }
        /// <summary>
        /// column in XL of print member
        /// </summary>
        public int Column
        {
            get
            {
                return _col;
            }
            set
            {
                _col = value;
            }
        }

        public VerticalAlignment Pattern
        {
            get
            {
                return _knowntoexcel;
            }
            set
            {
                _knowntoexcel = value;
            }
        }
        public HorizontalAlignment2 Format
        {
            get
            {
                return _screenDpi;
            }
            set
            {
                _screenDpi = value;
            }
        }
        public bool IsDefaultStyle
        {
            get
            {
                // True only for the exact values that ResetStyle writes, with no Value. Position,
                // text, font and alignment are not considered.
                if (_obj1 == null && _transparentBackColor == Color.Black &&
                    _backColor == Color.White && _textColor == Color.Black &&
                    _transparencyMode == FillPattern.bgTransparent && _transparencyRate == FillStyleMode.txTransparent)
                    return true;
                return false;
            }
        }
        #endregion

        #region public methods
        public void ResetStyle()
        {
            // Clears Value as well as the colors and patterns; _obj2 and Text are left as they
            // are.
            _obj1 = null;

            _transparentBackColor = Color.Black;
            _backColor = Color.White;
            _textColor = Color.Black;

            _transparencyMode = FillPattern.bgTransparent;
            _transparencyRate = FillStyleMode.txTransparent;
        }

        /// <summary>
        /// True when b would render with the same style: the same Value type (the value itself is
        /// not compared), equal text, font, colors, patterns, link target and alignment. Position,
        /// size and z-order are ignored. Fonts are checked one way only: if this field has no font,
        /// b's font is not checked.
        /// </summary>
        public bool MatchesStyle(Field b)
        {
            // is there another data item to deal with?
            if (_obj1 == null && b.Value != null)
                return false;

            if (_obj1 != null)
            {
                if (b.Value == null)
                    return false;

                // if there are two values, are they different data types?
                if (_obj1.GetType() != b.Value.GetType())
                    return false;
            }

            // A null text here matches only an empty b.Text, because the Text getter returns an
            // empty string for null.
            if (_text == null && b.Text.Length != 0)
                return false;
            if (_text != null)
            {
                if (b.Text == null)
                    return false;

                if (!_text.Equals(b.Text))
                    return false;
            }
            
            if( _font != null )
            {
                if (b.Font == null)
                    return false;
                if (!_font.Equals(b.Font))
                    return false;
            }

            // Each color is compared with the property that reads the same field on b; for
            // example, _textColor is compared with BorderColor.
            if (!_transparentBackColor.Equals(b.ForeColor))
                return false;
            if (!_backColor.Equals(b.BackColor))
                return false;
            if (!_textColor.Equals(b.BorderColor))
                return false;
            if (_transparencyMode != b.BorderStyle)
                return false;
            if (_transparencyRate != b.FillStyle)
                return false;
            // Link targets compare as strings by value, and two nulls match.
            if (_book != b.LinkTarget)
                return false;
            if (_lyaln != b.Alignment )
                return false;
            return true;
        }

        public override string ToString()
        {
            // Example: a field with text Total at 10,20, sized 30 by 5, gives the type name
            // followed by ['Total' at 10,20,30,5], with the numbers in the current culture.
            return base.ToString()
             + string.Format(System.Globalization.CultureInfo.CurrentCulture, " ['{0}' at {1},{2},{3},{4}]", Text, Left, Top, Width, Height);
        }
        #endregion
    }
}
