// Written from their callers (268's C1FlexViewer.Designer.cs and its action elements, the ButtonActionElement /
// TextBoxActionElement of the FlexViewer): members of the older ribbon's model that the written model (486's files
// under C1RIBBON and src/Model/C1Ribbon.cs) lacked. The ribbon's holders of its application menu, tool bars and quick
// access toolbar (the older designer fills a holder object and gives it to the ribbon), its context menu items, the
// RibbonEvent that the ribbon and the status bar raise for a click on any of their items, the items' key tips and
// images. The written model paints its items' texts only: key tips and images are kept for the program and the
// designers (the ribbon shows neither).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public partial class RibbonItem
    {
        private Image _smallImage, _largeImage;
        private bool _flipImageRtl;
        private TextImageRelation _textImageRelation = TextImageRelation.Automatic;

        /// <summary>Gets or sets the small (16x16) image of the item.</summary>
        [DefaultValue(null)]
        public Image SmallImage
        {
            get { return _original != null ? _original.SmallImage : _smallImage; }
            set { SetLook(ref _smallImage, value, true); }
        }

        /// <summary>Gets or sets the large (32x32) image of the item.</summary>
        [DefaultValue(null)]
        public Image LargeImage
        {
            get { return _original != null ? _original.LargeImage : _largeImage; }
            set { SetLook(ref _largeImage, value, true); }
        }

        /// <summary>Gets or sets whether the image is flipped horizontally when the control is right-to-left.</summary>
        [DefaultValue(false)]
        public bool FlipImageRtl
        {
            get { return _original != null ? _original.FlipImageRtl : _flipImageRtl; }
            set { SetLook(ref _flipImageRtl, value, false); }
        }

        /// <summary>Gets or sets where the text stands beside the image.</summary>
        [DefaultValue(TextImageRelation.Automatic)]
        public TextImageRelation TextImageRelation
        {
            get { return _original != null ? _original.TextImageRelation : _textImageRelation; }
            set { SetLook(ref _textImageRelation, value, true); }
        }

        /// <summary>Sets a look field; the item is shown again (laid out again when its size may change).</summary>
        private void SetLook<T>(ref T field, T value, bool layout)
        {
            if (!Equals(field, value))
            {
                field = value;
                Refresh(layout);
            }
        }

        /// <summary>Raises the RibbonEvent of the ribbon or status bar that shows the item (a copy's item's).</summary>
        internal void RaiseRibbonEvent(RibbonEventType eventType)
        {
            RibbonItem item = _original ?? this;
            IRibbonControl rc = item.RibbonControl;
            C1Ribbon ribbon = rc as C1Ribbon;
            if (ribbon != null)
            {
                ribbon.OnRibbonEvent(new RibbonEventArgs(item, eventType));
                return;
            }
            C1StatusBar statusBar = rc as C1StatusBar;
            if (statusBar != null)
                statusBar.OnRibbonEvent(new RibbonEventArgs(item, eventType));
        }
    }

    public partial class RibbonButton
    {
        /// <summary>Gets or sets the key tip, the keys that reach the button from the keyboard.</summary>
        [DefaultValue("")]
        public string KeyTip { get; set; } = "";

        /// <summary>Gets or sets whether the program draws the button itself.</summary>
        [DefaultValue(false)]
        public bool OwnerDraw { get; set; }

        /// <summary>Raises Click, then the RibbonEvent of the control that shows the button.</summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            RaiseRibbonEvent(RibbonEventType.Click);
        }
    }

    public partial class RibbonSplitButton
    {
        /// <summary>Gets or sets the key tip, the keys that reach the button from the keyboard.</summary>
        [DefaultValue("")]
        public string KeyTip { get; set; } = "";

        /// <summary>Raises Click, then the RibbonEvent of the control that shows the button.</summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            RaiseRibbonEvent(RibbonEventType.Click);
        }
    }

    public partial class RibbonTextBox
    {
        /// <summary>Gets or sets the key tip, the keys that reach the text box from the keyboard.</summary>
        [DefaultValue("")]
        public string KeyTip { get; set; } = "";
    }

    public partial class RibbonGroup
    {
        /// <summary>Gets or sets the key tip that opens the collapsed group.</summary>
        [DefaultValue("")]
        public string GroupKeyTip { get; set; } = "";

        /// <summary>Gets or sets the tooltip of the collapsed group's button.</summary>
        [DefaultValue("")]
        public string GroupToolTip { get; set; } = "";

        /// <summary>Gets or sets the image the group shows when it is collapsed.</summary>
        [DefaultValue(null)]
        public Image Image { get; set; }
    }

    /// <summary>
    /// A quick access toolbar made by the designer as the ribbon's holder (<see cref="C1Ribbon.QatHolder"/>): once
    /// given to the ribbon, its lists are the ribbon's toolbar's.
    /// </summary>
    public partial class RibbonQat
    {
        private RibbonQat _target;

        /// <summary>Creates a holder for the ribbon's quick access toolbar.</summary>
        public RibbonQat() : this(null)
        {
        }

        /// <summary>Gets the items the toolbar shows (its <see cref="Items"/>).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonQatItemCollection ItemLinks
        {
            get { return (_target ?? this).Items; }
        }

        /// <summary>Gets the items the toolbar's menu offers (its <see cref="MenuItems"/>).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonQatItemCollection HotItemLinks
        {
            get { return (_target ?? this).MenuItems; }
        }

        /// <summary>Makes this holder stand for a ribbon's toolbar: the items it holds move there.</summary>
        internal void AttachTo(RibbonQat target)
        {
            _target = null;
            MoveEntries(Items, target.Items);
            MoveEntries(MenuItems, target.MenuItems);
            _target = target;
        }

        private static void MoveEntries(RibbonQatItemCollection from, RibbonQatItemCollection to)
        {
            RibbonItem[] entries = new RibbonItem[from.Count];
            from.InnerListCopyTo(entries);
            from.Clear();
            foreach (RibbonItem entry in entries)
                to.Add(entry);
        }
    }

    public partial class C1Ribbon
    {
        private RibbonQat _qatHolder;
        private RibbonTopToolBar _topToolBar;
        private RibbonBottomToolBar _bottomToolBar;
        private RibbonConfigToolBar _configToolBar;
        private RibbonItemCollection _contextMenuItems;
        private bool _hideTabHeaderRow;
        private int _minimumWidth;
        private HorizontalAlignment _captionAlignment = HorizontalAlignment.Center;
        private VisualStyle _visualStyle;

        /// <summary>Occurs when an item of the ribbon is clicked (or changes).</summary>
        public event RibbonEventHandler RibbonEvent;

        /// <summary>Raises <see cref="RibbonEvent"/>.</summary>
        internal protected virtual void OnRibbonEvent(RibbonEventArgs e)
        {
            RibbonEvent?.Invoke(this, e);
        }

        /// <summary>Gets or sets the application menu (the designer's holder of it).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonApplicationMenu ApplicationMenuHolder
        {
            get { return _applicationMenu; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _applicationMenu._owner = null;
                _applicationMenu = value;
                value._owner = this;
                UpdateState(true, true);
            }
        }

        /// <summary>Gets or sets the quick access toolbar's holder; the items it holds are the toolbar's.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonQat QatHolder
        {
            get { return _qatHolder ?? _qat; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _qatHolder = value == _qat ? null : value;
                if (_qatHolder != null)
                    _qatHolder.AttachTo(_qat);
                UpdateState(true, true);
            }
        }

        /// <summary>Gets or sets the tool bar right of the tab headers.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonTopToolBar TopToolBarHolder
        {
            get { return _topToolBar ?? (TopToolBarHolder = new RibbonTopToolBar()); }
            set { _topToolBar = Adopt(_topToolBar, value); }
        }

        /// <summary>Gets or sets the tool bar at the bottom of the application menu.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonBottomToolBar BottomToolBarHolder
        {
            get { return _bottomToolBar ?? (BottomToolBarHolder = new RibbonBottomToolBar()); }
            set { _bottomToolBar = Adopt(_bottomToolBar, value); }
        }

        /// <summary>Gets or sets the configuration tool bar.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonConfigToolBar ConfigToolBarHolder
        {
            get { return _configToolBar ?? (ConfigToolBarHolder = new RibbonConfigToolBar()); }
            set { _configToolBar = Adopt(_configToolBar, value); }
        }

        private T Adopt<T>(T old, T value) where T : RibbonItem
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (old != null && old != value)
                old._owner = null;
            value._owner = this;
            UpdateState(true, true);
            return value;
        }

        /// <summary>Gets the items of the context menu that the ribbon's owner shows.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonItemCollection ContextMenuItems
        {
            get
            {
                if (_contextMenuItems == null)
                    _contextMenuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
                return _contextMenuItems;
            }
        }

        /// <summary>Gets or sets whether the row of tab headers is hidden (a ribbon of one tab).</summary>
        [DefaultValue(false)]
        public bool HideTabHeaderRow
        {
            get { return _hideTabHeaderRow; }
            set
            {
                if (_hideTabHeaderRow != value)
                {
                    _hideTabHeaderRow = value;
                    UpdateState(true, true);
                }
            }
        }

        /// <summary>Gets or sets the width under which the ribbon hides its groups (0: none).</summary>
        [DefaultValue(0)]
        public int MinimumWidth
        {
            get { return _minimumWidth; }
            set { _minimumWidth = Math.Max(0, value); }
        }

        /// <summary>Gets or sets how the caption is aligned.</summary>
        [DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment CaptionAlignment
        {
            get { return _captionAlignment; }
            set { _captionAlignment = value; }
        }

        /// <summary>Gets or sets the visual style.</summary>
        [DefaultValue(VisualStyle.Custom)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set { _visualStyle = value; Invalidate(); }
        }
    }

    public partial class C1StatusBar
    {
        private VisualStyle _visualStyle;

        /// <summary>Occurs when an item of the status bar is clicked (or changes).</summary>
        public event RibbonEventHandler RibbonEvent;

        /// <summary>Raises <see cref="RibbonEvent"/>.</summary>
        internal protected virtual void OnRibbonEvent(RibbonEventArgs e)
        {
            RibbonEvent?.Invoke(this, e);
        }

        /// <summary>Gets or sets the visual style.</summary>
        [DefaultValue(VisualStyle.Custom)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set { _visualStyle = value; Invalidate(); }
        }
    }
}
