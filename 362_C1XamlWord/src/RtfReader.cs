using System;
using System.Collections.Generic;
using System.Text;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI;
using C1.Xaml;
using C1.Xaml.Word;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
using C1.ElbeLio;
#endif


#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// This element holds a bare markup name.
    /// </summary>
    class RtfNameElement : RtfAttributeElement
    {
        string _name;

        public RtfNameElement(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.NameAttribure; }
        }

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// This element holds a name with an integer parameter.
    /// </summary>
    class RtfNumberElement : RtfNameElement
    {
        int _value;

        public RtfNumberElement(string name, int value)
            : base(name)
        {
            _value = value;
        }

        public int Number
        {
            get { return _value; }
        }

        public override RtfElementType Type
        {
            get { return RtfElementType.NumberAttribure; }
        }

        public override string ToString()
        {
            // The name and digits are joined with no separator, for example name "fs" and 24 give
            // "fs24".
            return Name + _value.ToString();
        }
    }
    abstract class RtfElementFormater : IDisposable
    {
        protected Stack<Font> _fontStack;
        protected Stack<Color> _foreStack;
        protected Stack<RtfElement> _stack;
        protected ElbeLioDocument _document;
        protected int _charSet;

        public RtfElementFormater(ElbeLioDocument document)
        {
            _document = document;
            _stack = new Stack<RtfElement>();
            _foreStack = new Stack<Color>();
            _fontStack = new Stack<Font>();
        }

        public int CharSet
        {
            get
            {
                // A negative stored value reads as 0, so GetCharSet then treats it the same as
                // unset and falls back to the font's charset.
                if (_charSet <= 0) return 0;
                return _charSet;
            }
            set
            {
                _charSet = value;
            }
        }

        public int Depth
        {
            get
            {
                // An element reports -1 when it carries no depth of its own. In that case the
                // stack size is the depth, for example three open elements give depth 3.
                if (Element != null && Element.Depth != -1)
                {
                    return Element.Depth;
                }
                return _stack.Count;
            }
        }

        public RtfElement Element
        {
            get
            {
                // Peek throws on an empty stack, so the count check makes an empty formatter
                // report a null element.
                if (_stack.Count > 0)
                {
                    return _stack.Peek();
                }
                return null;
            }
        }

        public RtfElementType ElementType
        {
            get
            {
                if (Element != null)
                {
                    return Element.Type;
                }
                return RtfElementType.Unknown;
            }
        }

        public string Name
        {
            get
            {
                // Only name and number elements carry a name, because RtfNumberElement derives
                // from RtfNameElement. Everything else yields an empty string.
                if (Element is RtfNameElement)
                {
                    return ((RtfNameElement)Element).Name;
                }
                return "";
            }
        }

        public string Value
        {
            get
            {
                // Text is checked first. A number element yields its digits without its name.
                if (Element is RtfTextElement)
                {
                    return ((RtfTextElement)Element).Text;
                }
                else if (Element is RtfNumberElement)
                {
                    return ((RtfNumberElement)Element).Number.ToString();
                }
                return "";
            }
        }

        public ElbeLioDocument Document
        {
            get { return _document; }
        }

        public bool IsDepthCompleted(int depth)
        {
            // This always returns false whatever depth is passed.
            return false;
        }


        public int GetCharSet()
        {
            var charSet = this.CharSet;
            // Zero means no charset was set, so it is taken from a font. When this is an
            // RtfReader, the reader's font replaces the document's current font and is applied to
            // the document first, and the reader's attributes are saved, so this call changes
            // document state.
            if (charSet == 0)
            {
                var font = _document.CurrentFont;
                RtfReader reader = this as RtfReader;

                if (reader != null)
                {
                    font = reader.Font;
                    _document.SetFont(font, false);
                    reader.SaveAttributes();
                }

                charSet = font.GdiCharSet;
            }

            return charSet;
        }

        public Encoding GetEncoding()
        {
            return GetEncoding(GetCharSet(), _document.CurrentCulture);
        }

        public Encoding GetEncoding(int charSet)
        {
            return GetEncoding(charSet, _document.CurrentCulture);
        }

        public static Encoding GetEncoding(int charSet, System.Globalization.CultureInfo culture)
        {
            switch (charSet)
            {
                // Only these five charset values select UTF-16, and every other value, including 0
                // and unknown sets, falls to UTF-8. The culture argument is never read, so it does
                // not affect the result.
                case 128: // 일본
                case 129: // 한국
                case 130: // 존슨
                case 134: // 간체
                case 136: // 번체
                    return Encoding.GetEncoding("utf-16");
                default:
                    return Encoding.GetEncoding("utf-8");
            }

        }

        public abstract void Dispose();
    }
}
