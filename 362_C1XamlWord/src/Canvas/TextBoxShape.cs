/*
 * Builds a text box shape whose bounds come from the caller or, for any negative width or height,
 * from measuring the text. The public constructors all chain to the container overload, which sets
 * Rectangle, the four text margins and a left-to-right flow. The internal overloads only hand the
 * container, and optionally paragraph content, to FilledShape.
 */
using C1.Xaml.Word.Objects;
using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Specifies the TextBox shape.
    /// </summary>
    public class TextBoxShape : FilledShape
    {
        #region ctor

        public TextBoxShape() : this(null, null, 0, 0, -1, -1)
        {
        }

        public TextBoxShape(string text) : this(null, text, 0, 0, -1, -1)
        {     
        }

        public TextBoxShape(string text, int x, int y) : this(null, text, x, y, -1, -1)
        {
        }

        public TextBoxShape(string text, int x, int y, int width, int height)
            : this(null, text, x, y, width, height)
        {       
        }

        public TextBoxShape(IShapeContainer container, string text, int x, int y, int width, int height)
            : base(container)
        {
            var txt = text != null ? text : string.Empty;          
            // Only a negative dimension is replaced: width 100 with height -1 keeps 100 and takes
            // the height from the measurement.
            if (width < 0 || height < 0)
            {
                Font font = new Font("Times New Roman", 10); 
                Size sz = ElbeLioDocument.MeasureText(txt, font);
                
                if (width < 0)
                {
                    // Math.Round rounds halves to even by default, so a measured 52.5 gives 52 and
                    // 53.5 gives 54.
                    width = (int)Math.Round(sz.Width);
                }

                if (height < 0)
                {
                    height = (int)Math.Round(sz.Height);
                }
            }

            Rectangle = new Rect(x, y, width, height);
            // These values match the DefaultValue attributes on the margin and TextFlow
            // properties; the attributes assign nothing themselves, so changing a value here needs
            // the same change there.
            _textLeft = 4500;
            _textTop = 2340;
            _textRight = 4500;
            _textBottom = 2340;
            _textFlow = RtfTextFlow.LeftToRight;              
        }

        /// <summary>
        /// Does not touch Rectangle, the margins or the text flow; the derived text shapes use this
        /// overload and set StartPoint and EndPoint themselves.
        /// </summary>
        internal TextBoxShape(IShapeContainer container)
            : base(container)
        {            
        }

        internal TextBoxShape(IShapeContainer container, RtfParagraphContent content)
            : base(container)
        {
            this.Content = content;
        }

        #endregion ctor
        
        #region Properties

        [DefaultValue(RtfTextFlow.LeftToRight)]
        public RtfTextFlow TextFlow
        {
            get { return _textFlow; }
            set { _textFlow = value; }
        }

        [DefaultValue(4500)]
        public int TextMarginLeft
        {
            get { return _textLeft; }
            set { _textLeft = value; }
        }

        [DefaultValue(2340)]
        public int TextMarginTop
        {
            get { return _textTop; }
            set { _textTop = value; }
        }

        [DefaultValue(4500)]
        public int TextMarginRight
        {
            get { return _textRight; }
            set { _textRight = value; }
        }

        [DefaultValue(2340)]
        public int TextMarginBottom
        {
            get { return _textBottom; }
            set { _textBottom = value; }
        }

        /// <summary>
        /// Holds a link to another text box; the setter accepts any value, including null, without
        /// checks.
        /// </summary>
        public TextBoxShape NextTextBox
        {
            get { return _nextTextBox; }
            set { _nextTextBox = value; }
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextBox; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }

        #endregion Properties
    }
}
