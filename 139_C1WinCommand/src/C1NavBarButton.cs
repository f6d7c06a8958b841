/*
 * Models one navigation-bar button as the visible face of a C1NavBarPanel. Most of its data lives
 * in its own fields, but ID, Visible and Owner are read through the panel it is attached to. The
 * property setters apply the transparent color to bitmap images. They then ask the owning C1NavBar
 * to repaint either just the button or the whole control. The nested ButtonCollection stores
 * nothing itself: it is a view over the owner's panel collection that wraps each added button in a
 * new panel and maps indexes and lookups onto the panels.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.Command.Localization;
using System.Drawing.Imaging;

namespace C1.Win.Command
{
    [
        DefaultProperty("Text"),
        TypeConverter(typeof(C1NavBarButton.NavBarButtonTypeConverter)),
    ]
    public class C1NavBarButton
    {
        /// <summary>
        /// The panel this button belongs to. ID and Visible dereference it directly, so they need
        /// it set, while Owner and the redraw helpers tolerate null.
        /// </summary>
        private C1NavBarPanel _panel;
        private Image _image;
        private Image _smallImage;
        private Color _imageTransparentColor;
        private string _text;
        private string _panelHeader;
        /// <summary>
        /// Written only by the constructor, IntSetVisible and Reset, and read only by IsEmpty; the
        /// public Visible property goes to the panel instead.
        /// </summary>
        private bool _visible;

        /// <summary>
        /// Empty text and header, no transparent color and visible: exactly the state IsEmpty
        /// reports as empty.
        /// </summary>
        internal C1NavBarButton()
        {
            _imageTransparentColor = Color.Empty;
            _text = String.Empty;
            _panelHeader = String.Empty;
            _visible = true;
        }

        internal C1NavBarButton(C1NavBarPanel panel) : this()
        {
            _panel = panel;
        }

        [Browsable(false)]
        public int ID { get { return _panel.ID; } }

        [
            C1Description("C1NavBarButton.Image", "Gets or sets the image that is displayed on the button."),
            C1Category("Appearance"),
            DefaultValue(null)
        ]
        public Image Image
        {
            get { return _image; }
            set
            {
                // Only a different reference is processed, so reassigning the same image neither
                // reapplies transparency nor redraws.
                if (_image != value)
                {
                    // MakeTransparent changes the caller's bitmap in place. Icon-format bitmaps
                    // and non-bitmap images are left untouched.
                    if (value is Bitmap && _imageTransparentColor != Color.Empty)
                    {
                        Bitmap bmp = value as Bitmap;
                        if (bmp != null && bmp.RawFormat.Guid != ImageFormat.Icon.Guid)
                        {
                            bmp.MakeTransparent(_imageTransparentColor);
                        }
                        value = bmp;
                    }
                    _image = value;
                    RedrawButton();
                }
            }
        }

        [
            C1Description("C1NavBarButton.SmallImage", "Gets or sets the small image that is displayed in the button strip."),
            C1Category("Appearance"),
            DefaultValue(null)
        ]
        public Image SmallImage
        {
            get { return _smallImage; }
            set
            {
                if (_smallImage != value)
                {
                    // Same transparency handling as Image, using the shared ImageTransparentColor.
                    if (value is Bitmap && _imageTransparentColor != Color.Empty)
                    {
                        Bitmap bmp = value as Bitmap;
                        if (bmp != null && bmp.RawFormat.Guid != ImageFormat.Icon.Guid)
                        {
                            bmp.MakeTransparent(_imageTransparentColor);
                        }
                        value = bmp;
                    }
                    _smallImage = value;
                    RedrawButton();
                }
            }
        }

        [
            C1Description("C1NavBarButton.ImageTransparentColor", "Gets or sets the color to treat as transparent in Image and SmallImage images."),
            C1Category("Appearance")
        ]
        public Color ImageTransparentColor
        {
            get { return _imageTransparentColor; }
            set
            {
                // A new non-empty color is applied at once to both existing bitmaps. Switching to
                // Color.Empty only redraws, and pixels already made transparent stay that way.
                if (_imageTransparentColor != value)
                {
                    _imageTransparentColor = value;
                    if (value != Color.Empty)
                    {
                        Bitmap bmp = _image as Bitmap;
                        if (bmp != null && bmp.RawFormat.Guid != ImageFormat.Icon.Guid)
                        {
                            bmp.MakeTransparent(_imageTransparentColor);
                        }
                        bmp = _smallImage as Bitmap;
                        if (bmp != null && bmp.RawFormat.Guid != ImageFormat.Icon.Guid)
                        {
                            bmp.MakeTransparent(_imageTransparentColor);
                        }
                    }

                    RedrawButton();
                }
            }
        }
        /// <summary>
        /// Persisted only when a color is set, matching the Color.Empty that the reset method
        /// assigns.
        /// </summary>
        protected bool ShouldSerializeImageTransparentColor() { return _imageTransparentColor != Color.Empty; }
        protected void ResetImageTransparentColor() { ImageTransparentColor = Color.Empty; }

        [
            C1Category("Appearance"),
            C1Description("C1NavBarButton.Text", "Gets or sets the text displayed on the stack button, or in a tooltip when the button is in the bottom strip."),
            Localizable(true)
        ]
        public string Text
        {
            get
            {
                // Empty stored text yields a generated name, the default panel name followed by
                // the panel ID; for example, ID 3 gives that name plus "3".
                if (MiscHelper.IsEmptyString(_text))
                {
                    return Strings.PanelDefaultName + ID.ToString();
                }

                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = Utils.EnsureNotNull(value);
                    // Without a PanelHeader the whole control is redrawn with unchanged bounds;
                    // otherwise only this button is repainted.
                    if (_panelHeader.Length == 0)
                    {
                        RedrawControl(false);
                    }
                    else
                    {
                        RedrawButton();
                    }
                }
            }
        }

        protected bool ShouldSerializeText() 
        {
            // Text is not serialized when it is empty or equals the generated name, so the
            // generated default is never written out as a literal string.
            return _text != Strings.PanelDefaultName + ID.ToString() && !MiscHelper.IsEmptyString(_text);
        }
        /// <summary>
        /// Assigning an empty string makes the Text getter fall back to the generated name again.
        /// </summary>
        protected void ResetImageText() { Text = ""; }

        [
            C1Description("C1NavBarButton.PanelHeader", "Gets or sets the text shown on the panel header."),
            DefaultValue("")
        ]
        public string PanelHeader
        {
            get { return _panelHeader; }
            set
            {
                if (_panelHeader != value)
                {
                    // A header change always requests a full control redraw with unchanged bounds,
                    // unlike Text, which may repaint just the button.
                    _panelHeader = Utils.EnsureNotNull(value);
                    this.RedrawControl(false);
                }
            }
        }

        [
            C1Category("Behavior"),
            C1Description("C1NavBarButton.Visible", "Gets or sets the visibility of the button."),
            DefaultValue(true),
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool Visible
        {
            // Visibility is stored on the panel, so this needs an attached panel, and changing it
            // changes the panel itself.
            get { return _panel.PanelVisible; }
            set { _panel.PanelVisible = value; }
        }

        public override string ToString()
        {
            // Reads the raw field with a length check rather than IsEmptyString, and falls back to
            // the same generated name as Text.
            if(_text.Length > 0)
            {
                return _text;
            }
            return Strings.PanelDefaultName + ID.ToString();
        }

        internal C1NavBar Owner
        {
            // Null while the button has no panel; the redraw helpers rely on this to skip
            // painting.
            get { if (_panel != null)
                    return _panel.Owner;
                return null; }
        }

        internal C1NavBarPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        /// <summary>
        /// Restores the constructor defaults directly through the fields, so no transparency is
        /// applied and no redraw is requested.
        /// </summary>
        internal void Reset()
        {
            _visible = true;
            _panelHeader = "";
            _text = "";
            _imageTransparentColor = Color.Empty;
            _smallImage = null;
            _image = null;
        }

        /// <summary>
        /// True only when every field still holds its constructor default. A hidden flag, a header,
        /// text, a transparent color or either image makes it non-empty.
        /// </summary>
        internal bool IsEmpty()
        {
            if(!_visible)
                return false;

            if (_panelHeader != "")
                return false;

            if (!MiscHelper.IsEmptyString(_text))
                return false;

            if (!_imageTransparentColor.IsEmpty)
                return false;

            if (_smallImage != null)
                return false;

            if (_image != null)
                return false;

            return true;
        }

        /// <summary>
        /// Sets the local flag only, without touching the panel or redrawing, unlike the Visible
        /// property.
        /// </summary>
        internal void IntSetVisible(bool value)
        {
            _visible = value;
        }

        /// <summary>
        /// Does nothing until the button has an owner, so setting properties on a detached button
        /// just stores the values.
        /// </summary>
        private void RedrawButton()
        {
            if (this.Owner != null)
            {
                this.Owner.RedrawButton(this);
            }
        }

        private void RedrawControl(bool boundsChanged)
        {
            if (this.Owner != null)
            {
                this.Owner.RedrawControl(boundsChanged);
            }
        }

        #region NavBarButtonTypeConverter
        /// <summary>
        /// Shows the fixed string "(C1NavBarButton)" as the value in a property grid while still
        /// letting the grid expand the button's properties.
        /// </summary>
        public class NavBarButtonTypeConverter : ExpandableObjectConverter
        {
            protected string Text
            {
                get { return "(C1NavBarButton)"; }
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            { return true; }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
            {
                if (type == typeof(string))
                {
                    return Text;
                }

                return base.ConvertTo(context, culture, value, type);
            }
        }
        #endregion

        #region ButtonCollection
        /// <summary>
        /// Index i refers to the button of panel i in the owner's Panels collection, so count,
        /// order and removal all follow the panels.
        /// </summary>
        public class ButtonCollection : IList
        {
            private C1NavBar _owner;
            private C1NavBarPanel.PanelCollection _innerList;

            internal ButtonCollection(C1NavBar owner)
            {
                _owner = owner;
                // Captures the Panels collection once at construction; Add also goes through
                // _owner.Panels.
                _innerList = _owner.Panels;
            }

            public C1NavBarButton AddNewButton()
            {
                // Uses the parameterless constructor, so the button has no panel until Add wraps
                // it in one.
                C1NavBarButton btn = new C1NavBarButton();
                Add(btn);
                return btn;
            }

            internal C1NavBarButton GetButton(int index)
            {
                // Out-of-range indexes yield null instead of throwing; the indexer, CopyTo and the
                // enumerator inherit this.
                if (index >= 0 && index < _innerList.Count)
                {
                    return _innerList[index].Button;
                }
                return null;
            }

            void SetButton(C1NavBarButton value, int index)
            {
                // Out-of-range writes are silently ignored.
                if (index >= 0 && index < _innerList.Count)
                {
                    _innerList[index].Button = value;
                }
            }

            C1NavBarButton CheckButton(object o)
            {
                C1NavBarButton btn = o as C1NavBarButton;
                // Any non-button value, including null, raises CalviNixException.
                if (!(o is C1NavBarButton))
                {
                    throw new CalviNixException(Strings.OnlyOutPagesInOutPages);
                }
                return btn;
            }

            /// <summary>
            /// Reads entries made of a numeric id, '|', one visibility character ('1' means
            /// visible), then one delimiter character. Each entry's panel gets that visibility and
            /// is moved to the entry's position. For example, "3|1,5|0," (length 8, limit 6): panel
            /// 3 becomes visible at index 0 and i becomes 4; then panel 5 is hidden and moved to
            /// index 1, i becomes 8, and the loop ends.
            /// </summary>
            internal void RearrangeButtons(string s)
            {
                //use this function to relocate the buttons

                //s is a serialized array of visibility and indexes
                int i = 0, j;
                int index = 0;
                // The limit leaves room for the visibility character and delimiter after a '|'; a
                // '|' found past it ends parsing.
                int length = s.Length - 2;

                do
                {
                    j = s.IndexOf('|', i);
                    if (j < 0 || j > length)
                    {
                        break;
                    }

                    //restore the panelid and visibility
                    int id = int.Parse(s.Substring(i, j - i));
                    bool visible = (s[j + 1] == '1');
                    //add 3 for the indicators and the delimeter
                    i = j + 3;

                    //find the button in the collection
                    j = _innerList.IndexOfID(id);
                    // Unknown IDs are skipped but still use up a position, because index advances
                    // regardless.
                    if (j >= 0)
                    {
                        C1NavBarPanel op = _innerList[j];
                        op.PanelVisible = visible;
                        if (j != index)
                        {
                            _innerList.MoveTo(op, index);
                        }
                    }
                    index++;
                }
                while (i < length);
            }

            #region IList Members
            public bool IsReadOnly
            {
                get { return false; }
            }

            public C1NavBarButton this[int index]
            {
                get { return GetButton(index); }
                set { SetButton(CheckButton(value), index); }
            }

            object IList.this[int index]
            {
                get { return GetButton(index); }
                set { SetButton(CheckButton(value), index); }
            }

            public bool Contains(object value)
            {
                // Returns false for non-buttons, whereas IndexOf and Remove throw for them.
                return value is C1NavBarButton && _innerList.ContainsButton((C1NavBarButton)value);
            }

            public int IndexOf(object value)
            {
                C1NavBarButton btn = CheckButton(value);
                return _innerList.IndexOfButton(btn);
            }

            public int IndexOfID(int id)
            {
                return _innerList.IndexOfID(id);
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public int Add(object value)
            {
                C1NavBarPanel panel = new C1NavBarPanel(CheckButton(value));
                // Each added button gets its own new panel; the returned value is the index the
                // panel collection reports.
                return _owner.Panels.Add(panel);
            }

            public void Clear()
            {
                _innerList.BeginUpdate();

                _innerList.Clear();

                _innerList.EndUpdate();
            }

            /// <summary>
            /// Works on the owner's Controls rather than the panel list. A button without a panel
            /// is wrapped and added as a control, then moved to the requested child index. An index
            /// outside the Controls count leaves the panel where Controls.Add put it.
            /// </summary>
            public void Insert(int index, object value)
            {
                C1NavBarButton btn = CheckButton(value);
                
                _innerList.BeginUpdate();
                //the panel must be in the collection
                //if it is not, add it to the collection
                C1NavBarPanel panel = _innerList.GetPanelForButton(btn);
                if (panel == null)
                {
                    panel = new C1NavBarPanel(btn);
                    _owner.Controls.Add(panel);
                }
                //make sure the panel is in the correct order
                if (index >= 0 && index < _owner.Controls.Count)
                    _owner.Controls.SetChildIndex(panel, index);
                _innerList.EndUpdate();
            }

            public void Remove(object value)
            {
                // A missing button throws here, whereas RemoveAt silently ignores a bad index.
                int count = IndexOf(value);
                if (count < 0)
                {
                    throw new CalviNixException(Strings.ObjectNotInCollection);
                }
                RemoveAt(count);
            }

            public void RemoveAt(int index)
            {
                if (index >= 0 && index < _innerList.Count)
                {
                    _innerList.RemoveAt(index);
                }
            }
            #endregion
            #region ICollection Members
            public bool IsSynchronized
            {
                get { return false; }
            }

            public int Count
            {
                get { return _innerList.Count; }
            }

            public void CopyTo(Array array, int index)
            {
                // Copies every button, starting at collection position 0, into the array beginning
                // at index.
                CopyTo(0, array, index, Count);
            }

            public object SyncRoot
            {
                get { return null; }
            }
            #endregion
            #region IEnumerable Members
            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }
            #endregion
            #region Inherited Methods
            public void CopyTo(Array array)
            {
                CopyTo(0, array, 0, Count);
            }

            public void CopyTo(int index, Array array, int arrayIndex, int count)
            {
                // The source range is not checked: positions past Count copy null through
                // GetButton, while SetValue enforces the array's own bounds.
                for (int i = index; i < index + count; i++)
                {
                    array.SetValue(GetButton(i), arrayIndex++);
                }
            }

            public void AddRange(ICollection c)
            {
                foreach (object o in c)
                {
                    this.Add(o);
                }
            }

            public void RemoveRange(int index, int count)
            {
                // Removes from the highest index down, so each removal does not shift the indexes
                // still to be removed.
                for (int i = index + count - 1; i >= index; i--)
                {
                    RemoveAt(i);
                }
            }
            #endregion
            #region Enumerator

            /// <summary>
            /// Walks the collection live by index, so changes made during enumeration show up
            /// rather than being detected.
            /// </summary>
            public class Enumerator : IEnumerator
            {
                private ButtonCollection _owner;
                private int _idx = -1;

                internal Enumerator(ButtonCollection owner)
                {
                    _owner = owner;
                }

                #region IEnumerator Members

                public void Reset()
                {
                    _idx = -1;
                }

                public object Current
                {
                    // Before the first MoveNext or past the end, GetButton returns null instead of
                    // throwing.
                    get { return _owner.GetButton(_idx); }
                }

                public bool MoveNext()
                {
                    return ++_idx < _owner.Count;
                }

                #endregion
            }
            #endregion
        }

        #endregion
    }
}
