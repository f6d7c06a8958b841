using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace C1.TorveRex
{
    internal abstract class PdfNoteBase
    {
        internal string _contents;
        internal int _thickness;
        internal Color _foreColor;
        internal float _opacity;
        internal bool _popupOpen;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected PdfNoteBase()
        {
            // The default color is opaque red. Opacity stays 0 until it is set.
            _foreColor = Color.FromArgb(255, 255, 0, 0);
            _thickness = 1;
        }

        internal abstract string TextType { get; }
        internal abstract void Prepare(TorveRexDocumentBase doc);
        internal abstract void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote);

        /// <summary>
        /// Gets or sets the line thickness of the note, from 1 to 12. Default value is 1.
        /// </summary>
        public int Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Out-of-range values are clamped, not rejected: 0 becomes 1 and 20 becomes 12.
                _thickness = Math.Max(1, Math.Min(value, 12));
            }
        }

        /// <summary>
        /// Gets or sets the color of the note.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the opacity of the note.
        /// </summary>
        public virtual float Opacity
        {
            get
            {
                // Clamped again on read because the internal field can be written without going
                // through the setter, so callers always get 0 to 100.
                return Math.Max(0f, Math.Min(_opacity, 100f));
            }
            set
            {
                _opacity = Math.Max(0f, Math.Min(value, 100f));
            }
        }

        /// <summary>
        /// Gets or sets the contents of the note.
        /// </summary>
        public virtual string Contents
        {
            get
            {
                // A null value may be stored, but readers always get an empty string instead.
                if (_contents == null)
                {
                    return string.Empty;
                }
                return _contents;
            }
            set
            {
                _contents = value;
            }
        }

        /// <summary>
        /// Gets or sets a bool value indicating whether the popup note is opened or not.
        /// </summary>
        public virtual bool PopupOpen
        {
            get { return _popupOpen; }
            set { _popupOpen = value; }
        }

        internal virtual string Subject
        {
            get
            {
                // The subject defaults to the note type's text unless a derived class overrides
                // it.
                return TextType;
            }
        }
    }
}
