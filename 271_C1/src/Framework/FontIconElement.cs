using System.ComponentModel;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Represent the characters in a Font that are used to visually identify daily tasks, quick actions, toggle switches, commands, and so on.
    /// </summary>
    public class FontIconElement : IconElement
    {
        private string _text;

        /// <summary>
		/// Initializes a new default instance.
        /// </summary>
        public FontIconElement()
        {
        }

        /// <summary>
        /// Initializes a new instance based on C1FontIcon.
        /// </summary>
        /// <param name="icon">The C1FontIcon instance to initialize from.</param>
        public FontIconElement(C1FontIcon icon) : base (icon)
        {
        }

        /// <summary>
        /// Text is drawn directly in RenderIcon, so there is nothing to prepare.
        /// </summary>
        protected override void InitializeUI()
        {
            this.SetIconDirty(false);
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null after a set.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_text != value)
                {
                    _text = value;
                    // An auto-sized element needs layout again because the text extent may change.
                    // Otherwise a repaint is enough when visible.
                    if (AutoSize)
                    {
                        this.SetDirty();
                    }
                    else if (IsVisible)
                    {
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary/>
        [DefaultValue(null)]
        public Font Font
        {
            get
            {
                return this.Style.Font;
            }
            set
            {
                if (this.Style.Font != value)
                {
                    this.Style.Font = value;
                    this.SetIconDirty();
                }
            }
        }

        /// <summary>
        /// Glyphs are drawn as text each time, never cached as a bitmap.
        /// </summary>
        protected override bool ShouldRasterize
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Text is laid out within the current bounds at draw time, so a size change needs no
        /// rebuild.
        /// </summary>
        protected override bool ShouldResize
        {
            get
            {
                return false;
            }
        }

        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);

            // The base class has already applied the shared properties; only the text and font are
            // specific to this type.
            var fontIcon = icon as C1FontIcon;
            Text = fontIcon.Text;
            Font = fontIcon.Font;
        }
        /// <summary>
        /// Creates and returns a string representation of this UIIcon.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [{1}]", this.GetType(), GetDisplayValue());
        }

        protected override void RenderIcon(Style s, Graphics g, Rectangle r)
        {
            var text = GetDisplayValue();
            if (text != null && text.Length > 0)
            {
                var font = GetFont(this);
                // Colour is re-read at draw time, so colour changes show without a cache rebuild.
                System.Windows.Forms.TextRenderer.DrawText(g, text, font, r, GetForeColor(this, false), s.TFormatFlags);
            }
        }

        private string GetDisplayValue()
        {
            // The text is HTML-decoded, so entity forms can be stored as the icon text.
            return Html.HttpUtility.HtmlDecode(Text);
        }
    }
}
