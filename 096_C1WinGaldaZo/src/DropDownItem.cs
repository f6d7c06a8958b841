using System;
                using System.Drawing;
                using System.Windows.Forms;
                using System.ComponentModel;
                using System.ComponentModel.Design;
                using System.Drawing.Design;
                using C1.Framework;
                using C1.Win.GaldaZo.Design;
                using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents an item that can be added to a <see cref="C1SplitButton"/> drop-down.
    /// </summary>
    [
    DefaultProperty("Text"),
    ToolboxItem(false),
    DesignTimeVisible(false)
    ]
    public class DropDownItem : System.ComponentModel.Component, IDropDownItem
    {
        private bool _checkOnClick;
        private bool _isChecked;
        private bool _enabled;
        private bool _visible;
        private XInputElement _element;
        private XInputMenuPane _elements;
        private DropDownItemCollection _items;
        private bool _isDisposed;
        private INode _owner;
        private CustomStyle _customStyle;
        private string _text;
        private C1SplitButton _splitButton;
        private DialogResult _dialogResult;
        private Image _image;
        private object _tag;
        /// <summary>
        /// The size starts as the library's not-set marker, which matches the designer default of
        /// "-1, -1".
        /// </summary>
        private Size _imageSize = InputUtil.NotSetSize;
        private C1.Win.GaldaZo.Enums.InputImageAlignment _imageAlign = C1.Win.GaldaZo.Enums.InputImageAlignment.MiddleCenter;
        private C1.Win.GaldaZo.Enums.InputImageScaling _imageScaling = C1.Win.GaldaZo.Enums.InputImageScaling.Scale;
        /// <summary>
        /// -1 means no index is selected, which matches the designer default.
        /// </summary>
        private int _imageIndex = -1;
        private string _imageKey = string.Empty;

        /// <summary>
        /// Initializes a new instance of the DropDownItem class.
        /// </summary>
        public DropDownItem() : base()
        {
            Constructor();
        }

        /// <summary>
        /// Initialization order matters. The style object and the enabled and visible flags are set
        /// before CreateStyle, so the first element is built with those values, and _text is
        /// non-null before CreateStyle compares it with "-". The pane is created last with a null
        /// argument.
        /// </summary>
        private void Constructor()
        {
            _text = "";
            _customStyle = new CustomStyle(this);

            _enabled = true;
            _visible = true;

            CreateStyle();
            _elements = new XInputMenuPane(null);
        }

        /// <summary>
        /// Releases the unmanaged resources used by a component and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The _isDisposed guard makes repeated Dispose calls skip the cleanup. The base
            // Dispose is still called every time.
            if (disposing && !_isDisposed)
            {
                // Derived items release their own collections first, through the virtual hook,
                // before the elements are torn down.
                ClearCollection();

                if (_owner != null)
                {
                    DropDownItemCollection items = _owner.Items;
                    if (items != null && items.Count > 0)
                        items.Remove(this);
                    _owner = null;
                }

                // The pane and the current element are both disposed and set to null. Any later
                // member that touches them, such as OnClick, expects the item not to be disposed;
                // the Raise methods check IsDisposed for this reason.
                _elements.Dispose();
                _elements = null;

                _element.Dispose();
                _element = null;

                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the split button to which this item is connected.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1SplitButton SplitButton
        {
            get
            {
                return _splitButton;
            }
            // A null value is ignored, so the connected split button can be changed but never
            // cleared through this setter.
            internal set
            {
                if (value != null)
                    SetSplitButton(value);
            }
        }

        #region ** properties

        /// <summary>
        /// Gets the collection of child items in that is associated with this DropDownItem.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("DropDownItem.Items", "Gets the collection of child items in that is associated with this DropDownItem.")]
        [Editor(typeof(DropDownItemsEditor), typeof(UITypeEditor))]
        public DropDownItemCollection Items
        {
            // The collection is created lazily, with this item as its owner, so this property
            // never returns null.
            get
            {
                if (_items == null)
                    _items = new DropDownItemCollection(this);
                return _items;
            }
        }

        /// <summary>
        /// Indicates whether the item should toggle its pressed state when it is clicked.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("DropDownItem.CheckOnClick", "Indicates whether the item should toggle its pressed state when it is clicked.")]
        public bool CheckOnClick
        {
            get
            {
                return _checkOnClick;
            }
            set
            {
                // Each appearance setter rebuilds the whole element only when the value actually
                // changes. Assigning the same value does not cause needless element churn.
                if (_checkOnClick != value)
                {
                    _checkOnClick = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// The text associated with this component.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.Text", "The text associated with this component.")]
        [Localizable(true)]
        [Bindable(true)]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (value != _text)
                {
                    _text = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the item is checked
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.Checked", "Gets or sets a value that indicates whether the item is checked")]
        public bool Checked
        {
            get 
            { 
                return _isChecked; 
            }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    CreateStyle();
                }
            }
        }

        /// <exclude/>
        protected bool ShouldSerializeChecked()
        {
            return (this.CheckOnClick && this.Checked);
        }

        /// <exclude/>
        protected void ResetPressed()
        {
            if (this.CheckOnClick)
            {
                this.Checked = false;
            }
        }

        /// <summary>
        /// The dialog-box result produced in a modal form by clicking the button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownItem.DialogResult", "The dialog-box result produced in a modal form by clicking the button.")]
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult
        {
            get
            {
                return _dialogResult;
            }
            // Storing the result does not rebuild the element, because it does not affect drawing.
            // The same applies to Tag.
            set
            {
                _dialogResult = value;
            }
        }

        /// <summary>
        /// The image associated with the button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.Image", "The image associated with the button.")]
        [Localizable(true)]
        [Bindable(true)]
        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// The index of the image in the ImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.ImageIndex", "The index of the image in the ImageList.")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [TypeConverter(typeof(ImageIndexConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        [RelatedImageList("ImageList")]
        [DefaultValue(-1)]
        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    CreateStyle();
                }
            }
        }


        /// <summary>
        /// Gets the ImageList associated with this DropDownItem.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageList ImageList
        {
            // The image list is borrowed from the split button's drop-down list. It is null until
            // the item is connected, so ImageIndex and ImageKey cannot resolve until then.
            get
            {
                if (SplitButton == null)
                    return null;
                return SplitButton.DropDownImageList;
            }
        }

        /// <summary>
        /// The image key in the ImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.ImageKey", "The image key in the ImageList.")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [TypeConverter(typeof(ImageKeyConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        [RelatedImageList("ImageList")]
        [DefaultValue("")]
        public string ImageKey
        {
            get
            {
                return _imageKey;
            }
            set
            {
                // The key comparison is ordinal-culture and case-sensitive (ignoreCase false), so
                // changing only the case counts as a change and rebuilds the element.
                if (String.Compare(_imageKey, value, false) != 0)
                {
                    _imageKey = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// The size of the image that will be displayed on the button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.ImageSize", "The size of the image that will be displayed on the button.")]
        [DefaultValue(typeof(Size), "-1, -1")]
        [Localizable(true)]
        public Size ImageSize
        {
            get
            {
                return _imageSize;
            }
            set
            {
                // Size equality compares both width and height, so changing either dimension
                // triggers a rebuild.
                if (!_imageSize.Equals(value))
                {
                    _imageSize = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// The alignment of the image within the bounds specified by the 
        /// ImageSize property.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
        [DefaultValue(C1.Win.GaldaZo.Enums.InputImageAlignment.MiddleCenter)]
        [Localizable(true)]
        public C1.Win.GaldaZo.Enums.InputImageAlignment ImageAlign
        {
            get
            {
                return _imageAlign;
            }
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// Specifies how the image will be scaled to fit within 'ImageSize'.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
        [DefaultValue(C1.Win.GaldaZo.Enums.InputImageScaling.Scale)]
        [Localizable(true)]
        public C1.Win.GaldaZo.Enums.InputImageScaling ImageScaling
        {
            get
            {
                return _imageScaling;
            }
            set
            {
                if (_imageScaling != value)
                {
                    _imageScaling = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// Indicates whether the item can respond to user interaction.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownItem.Enabled", "Indicates whether the item can respond to user interaction.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is visible.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("DropDownItem.Visible", "Indicates whether the item is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    CreateStyle();
                }
            }
        }

        /// <summary>
        /// Gets or sets the object that contains data about the item.
        /// </summary>
        [Bindable(true)]
        [C1Category("Behavior")]
        [C1Description("DropDownItem.Tag", "Gets or sets the object that contains data about the item.")]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Returns TRUE if this item was disposed; otherwise FALSE.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        #endregion

        #region ** events

        /// <summary>
        /// Fires when the drop-down portion of this element is shown.
        /// </summary>
        [C1Category("DropDown")]
        [C1Description("DropDownItem.DropDown", "Fires when the drop-down portion of this element is shown.")]
        public event EventHandler DropDown;

        /// <summary>
        /// Raises the <see cref="DropDown"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDropDown(EventArgs e)
        {
            if (this.DropDown != null)
                this.DropDown(this, e);
        }

        /// <summary>
        /// Indicates that the drop-down portion of this element has closed.
        /// </summary>
        [C1Category("DropDown")]
        [C1Description("DropDownItem.DropDownClosed", "Indicates that the drop-down portion of this element has closed.")]
        public event EventHandler DropDownClosed;

        /// <summary>
        /// Raises the <see cref="DropDownClosed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDropDownClosed(EventArgs e)
        {
            if (this.DropDownClosed != null)
                this.DropDownClosed(this, e);
        }

        /// <summary>
        /// Capture is always released here, unlike the click path, because a closed drop-down must
        /// not keep holding the mouse.
        /// </summary>
        internal void RaiseDropDownClosed()
        {
            if (!IsDisposed)
            {
                Win32.ReleaseCapture();
                OnDropDownClosed(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when the component is clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("DropDownItem.Click", "Fires when the component is clicked.")]
        public event EventHandler Click;

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnClick(EventArgs e)
        {
            // Handlers run before the element's pressed handling, and the split button is notified
            // last. This lets a handler's changes, such as to Checked, be in place before the
            // split button reacts. It requires a connected split button.
            if (this.Click != null)
                this.Click(this, e);

            _element.OnBeforePressed();

            this.SplitButton.RaiseDropDownItemClicked(new DropDownItemClickedEventArgs(this));
        }

        /// <summary>
        /// Mouse capture is released before the event is raised, so handlers that open dialogs or
        /// move focus are not blocked by a held capture. Disposed items raise nothing.
        /// </summary>
        void IDropDownItem.RaiseClick(bool releaseCapture)
        {
            if (!IsDisposed)
            {
                if (releaseCapture)
                    Win32.ReleaseCapture();

                OnClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when a key is pressed while the component has focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownItem.KeyDown", "Fires when a key is pressed while the component has focus.")]
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Raises the <see cref="KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
            if (this.KeyDown != null)
                this.KeyDown(this, e);
        }

        void IDropDownItem.RaiseKeyDown(KeyEventArgs e)
        {
            if (!IsDisposed)
                OnKeyDown(e);
        }

        /// <summary>
        /// Fires when a key is pressed while the component has focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownItem.KeyPress", "Fires when a key is pressed while the component has focus.")]
        public event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Raises the <see cref="KeyPress"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
        protected virtual void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.KeyPress != null)
                this.KeyPress(this, e);
        }

        void IDropDownItem.RaiseKeyPress(KeyPressEventArgs e)
        {
            if (!IsDisposed)
                OnKeyPress(e);
        }

        /// <summary>
        /// Fires when a key is released while the component has focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DropDownItem.KeyUp", "Fires when a key is released while the component has focus.")]
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Raises the <see cref="KeyUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected virtual void OnKeyUp(KeyEventArgs e)
        {
            if (this.KeyUp != null)
                this.KeyUp(this, e);
        }

        void IDropDownItem.RaiseKeyUp(KeyEventArgs e)
        {
            if (!IsDisposed)
                OnKeyUp(e);
        }

        /// <summary>
        /// Fires when the component receives the focus.
        /// </summary>
        [C1Category("Focus")]
        [C1Description("DropDownItem.GotFocus", "Fires when the component receives the focus.")]
        public event EventHandler GotFocus;

        /// <summary>
        /// Raises the <see cref="GotFocus"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnGotFocus(EventArgs e)
        {
            if (this.GotFocus != null)
                this.GotFocus(this, e);
        }

        void IDropDownItem.RaiseGotFocus()
        {
            if (!IsDisposed)
                OnGotFocus(EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the component loses the focus.
        /// </summary>
        [C1Category("Focus")]
        [C1Description("DropDownItem.LostFocus", "Fires when the component loses the focus.")]
        public event System.EventHandler LostFocus;

        /// <summary>
        /// Raises the <see cref="LostFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnLostFocus(EventArgs e)
        {
            if (this.LostFocus != null)
                this.LostFocus(this, e);
        }

        void IDropDownItem.RaiseLostFocus()
        {
            if (!IsDisposed)
                OnLostFocus(EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the component is double-clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("DropDownItem.DoubleClick", "Fires when the component is double-clicked.")]
        public event System.EventHandler DoubleClick;

        /// <summary>
        /// Raises the <see cref="DoubleClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(this, e);
        }

        /// <summary>
        /// Same release-then-raise pattern as the click path. This method is private, so only this
        /// class can raise DoubleClick.
        /// </summary>
        private void RaiseDoubleClick(bool releaseCapture)
        {
            if (!IsDisposed)
            {
                if (releaseCapture)
                    Win32.ReleaseCapture();

                OnDoubleClick(EventArgs.Empty);
            }
        }
	
        #endregion

        #region ** object model

        internal INode Owner
        {
            get
            {
                return _owner;
            }
            // The owner may be either the split button itself or a parent item. In the second case
            // the split button is taken from the parent, so a child added under an item that is
            // not yet connected stays unconnected until that parent is connected. A null owner
            // only clears the reference and keeps the current split button.
            set
            {
                _owner = value;
                if (value != null)
                {
                    C1SplitButton splitButton = value as C1SplitButton;
                    if (splitButton == null && 
                        value is DropDownItem)
                        splitButton = ((DropDownItem)value).SplitButton;
                    if (splitButton != null)
                        SetSplitButton(splitButton);
                }
            }
        }

        /// <summary>
        /// Connecting to the same split button again does nothing. Otherwise the new button is
        /// passed down through the child collection, so a whole subtree follows its root.
        /// </summary>
        internal void SetSplitButton(C1SplitButton splitButton)
        {
            if (_splitButton == splitButton)
                return;
            _splitButton = splitButton;
            Items.SetSplitButton(splitButton);
        }

        internal XInputElement XInputElement
        {
            get
            {
                return _element;
            }
        }

        internal void RaiseDropDown()
        {
            if (!IsDisposed)
                OnDropDown(EventArgs.Empty);
        }

        internal virtual void ClearCollection()
        {
        }

        /// <summary>
        /// Rebuilds the drawn element from the current settings and swaps it in place of the old
        /// one, so every property setter that calls this must already have stored its new value.
        /// The kind of element depends on the item: one with child items becomes a menu, one whose
        /// text is exactly "-" becomes a separator, and any other becomes a button. Because the
        /// kind is chosen here, adding the first child item or changing the text to or from "-"
        /// only takes effect once this runs again.
        /// </summary>
        private void CreateStyle()
        {
            XInputElement oldElement = _element, newElement;

            // Reading Items here creates the child collection on first use. Calling this from the
            // constructor therefore always creates an empty collection.
            if (this.Items.Count > 0)
            {
                newElement = new XInputMenu(this);
                XInputMenu menu = (XInputMenu)newElement;

                menu.Text = _text;
                menu.Image = _image;
                menu.ImageAlign = _imageAlign;
                menu.ImageIndex = _imageIndex;
                menu.ImageScaling = _imageScaling;
                menu.ImageSize = _imageSize;
                menu.ImageKey = _imageKey;
            }
            else if (String.Compare("-", _text) == 0)
                newElement = new XInputSeparator(this);
            else
            {
                newElement = new XInputButton(this);
                XInputButton button = (XInputButton)newElement;

                button.Text = _text;
                button.Image = _image;
                button.ImageAlign = _imageAlign;
                button.ImageIndex = _imageIndex;
                button.ImageScaling = _imageScaling;
                button.ImageSize = _imageSize;
                button.ImageKey = _imageKey;
                // Only the button kind carries the check settings. A menu element ignores
                // CheckOnClick and Checked.
                button.CheckOnClick = _checkOnClick;
                button.Checked = _isChecked;
            }

            // Enabled and Visible are applied to every kind of element, including separators.
            newElement.Enabled = _enabled;
            newElement.Visible = _visible;
            _element = newElement;

            // replace to list also
            if (_owner != null)
            {
                ElementList list = _owner.GetElements();
                // The old element is found by reference in the owner's element list and replaced
                // at the same index, so the item keeps its position in the drop-down. If the old
                // element is not in the list (index -1), the list is left unchanged and the new
                // element is not added.
                int index = list.IndexOf(oldElement);
                if (index > -1)
                    list[index] = _element;
            }

            // The old element is disposed only after the list points to the new one, so the list
            // never holds a disposed element. On the first call from the constructor there is no
            // old element, and nothing is disposed.
            if (oldElement != null)
                oldElement.Dispose();
        }

        XInputElement IThemedItem.XInputElement
        {
            get
            {
                return _element;
            }
        }

        ISplitButton IThemedItem.SplitButton
        {
            get
            {
                return SplitButton;
            }
        }

        CustomStyle IDropDownItem.Style
        {
            get
            {
                return _customStyle;
            }
        }

        #region INode Members

        XInputDropDownPane INode.DropDownPane
        {
            get
            {
                return _elements;
            }
        }

        /// <summary>
        /// The child elements live in this item's own pane. Children swap their elements into this
        /// list when they rebuild.
        /// </summary>
        ElementList INode.GetElements()
        {
            return _elements.GetElements();
        }

        /// <summary>
        /// A refresh requested by the owner tree rebuilds this item's element with its current
        /// settings, for example after its child items change.
        /// </summary>
        void INode.Refresh()
        {
            CreateStyle();
        }

        #endregion

        #endregion

    }

	}
