using System;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Resources;

namespace C1.Framework
{
    /// <summary>
    /// Text element.
    /// </summary>
    [Serializable]
    public class TextElement : ContentElement
    {
        private string _text = string.Empty;

        #region Constructors

        /// <summary>
        /// Constructor with style and text.
        /// </summary>
        public TextElement(Style style, string text)
        {
            Style = style;
            Text = text;
        }

        /// <summary>
        /// Constructor with style.
        /// </summary>
        public TextElement(Style style) : this(style, null)
        {
        }

        /// <summary>
        /// Constructor with text.
        /// </summary>
        public TextElement(string text) : this(null, text)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextElement() : this(null, null)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Text of the element.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as an empty string, so _text is never null and EndsWith in
                // ForceLineBreak cannot throw.
                if (value == null) value = string.Empty;
                // Setting the same text again does nothing, so no redraw or re-layout is
                // triggered.
                if (_text != value)
                {
                    _text = value;
                    // An auto-sized element must be re-measured, which is a heavier step than a
                    // repaint; a fixed-size element is only repainted, and only while visible.
                    if (AutoSize)
                        SetDirty();
                    else if (IsVisible)
                        Invalidate();
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Value of the element wraps the <see cref="Text"/> property.
        /// </summary>
        /// <returns>
        /// Value of the element (<see cref="Text"/>)
        /// </returns>
        public override object GetValue()
        {
            return _text;
        }

        /// <summary>
        /// Line break is forced after the element if it ends with new line character
        /// ('\n' in C# and "vbLf" in Visual Basic).
        /// </summary>
        public override LineBreak ForceLineBreak
        {
            get
            {
                // Only a trailing "\n" counts; text ending in "\r" alone does not force a break.
                return _text.EndsWith("\n") ? LineBreak.After : LineBreak.None;
            }
        }

        #endregion
    }
}
