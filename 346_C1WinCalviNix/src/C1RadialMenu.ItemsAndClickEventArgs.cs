using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;

using C1.Win.CalviNix.RadialMenu;
using C1.Win.C1Themes.Shared;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents the arguments expected when a radial menu's click event is fired.
    /// <seealso cref="RadialMenu.Click"/>
    /// </summary>
    public class RadialMenuItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item that was clicked.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the clicked <see cref="RadialMenuItem"/>.
        /// </summary>
        public RadialMenuItem RadialMenuItem
        {
            // This is null when the clicked item is a command link or any other type.
            get { return Item as RadialMenuItem; }
        }

        /// <summary>
        /// Gets the clicked <see cref="CalviNixLink"/>.
        /// </summary>
        public CalviNixLink CommandLink
        {
            // This is null when the clicked item is a RadialMenuItem or any other type.
            get { return Item as CalviNixLink; }
        }

        /// <summary>
        /// Initializes an instance of a <see cref="RadialMenuItemClickEventArgs"/>.
        /// </summary>
        /// <param name="item">Clicked item.</param>
        public RadialMenuItemClickEventArgs(object item)
        {
            Item = item;
        }
    }

    /// <summary>
    /// Defines the base functionality for all items in a radial menu.
    /// </summary>
    [C1Description(typeof(CommandStrings), "RadialMenuItemBase", "Represents an abstract base class for all the items in a radial menu.")]
    [DefaultEvent("Click")]
    [DesignerCategory("Component")]
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public abstract class RadialMenuItemBase
        : Component
        , IMenuProvider
    {
        /// <summary>
        /// Gets or sets the unique name for this item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.Name", "The name used to identify the item.")]
        public virtual string Name
        {
            // The base item stores nothing. The getter returns null and the setter discards the
            // value unless a derived class overrides both.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="Name"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Name"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeName()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Name"/> property to its default value.
        /// </summary>
        protected virtual void ResetName()
        {
        }

        /// <summary>
        /// Gets or sets the text associated with this item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.Text", "The text associated with the menu item.")]
        public virtual string Text
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="Text"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Text"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeText()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected virtual void ResetText()
        {
        }

        /// <summary>
        /// Gets or sets the tooltip text associated with this item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.ToolTip", "The tooltip associated with the menu item.")]
        public virtual string ToolTip
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="ToolTip"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="ToolTip"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeToolTip()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected virtual void ResetToolTip()
        {
        }

        /// <summary>
        /// Gets or sets the image associated with this item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.Image", "The image associated with the menu item.")]
        public virtual Image Image
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="Image"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Image"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeImage()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> to its default value.
        /// </summary>
        protected virtual void ResetImage()
        {
        }

        /// <summary>
        /// Indicates whether the item is checked.  
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.Checked", "Indicates whether the menu item is checked.")]
        [DefaultValue(false)]
        public virtual bool Checked
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="Checked"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Checked"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeChecked()
        {
            // This reads the virtual Checked, so it follows the derived class's value, not the
            // base default of false.
            return Checked;
        }

        /// <summary>
        /// Resets the <see cref="Checked"/> property to its default value.
        /// </summary>
        protected virtual void ResetChecked()
        {
            // This goes through the virtual setter, which the base class ignores and derived
            // classes store.
            Checked = false;
        }

        /// <summary>
        /// Indicates whether the item is enabled.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItemBase.Enabled", "Indicates whether the menu item is enabled.")]
        public virtual bool Enabled
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Determines whether the <see cref="Enabled"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Enabled"/> property should be serialized.</returns>
        protected virtual bool ShouldSerializeEnabled()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> to its default value.
        /// </summary>
        protected virtual void ResetEnabled()
        {
        }

        #region implementation IMenuProvider (hidden)

        /// <summary>
        /// The IMenuProvider members are explicit, so they stay off the public surface. Each one
        /// forwards to a virtual member, so the menu always sees the derived class's overrides.
        /// </summary>
        string IMenuProvider.Name
        {
            get { return Name; }
        }

        internal IMenuProvider ParentMenu { get; set; }

        string IMenuProvider.Text
        {
            get { return Text; }
        }

        string IMenuProvider.ToolTip
        {
            get { return ToolTip; }
        }

        Image IMenuProvider.Image
        {
            get { return Image; }
        }

        bool IMenuProvider.Checked
        {
            get { return Checked; }
        }

        bool IMenuProvider.Enabled
        {
            get { return Enabled; }
        }

        /// <summary>
        /// This setter is the only shown place where ParentMenu is assigned. RadialMenuItem.Parent
        /// reads it back.
        /// </summary>
        IMenuProvider IMenuProvider.Parent
        {
            get { return ParentMenu; }
            set { ParentMenu = value; }
        }

        /// <summary>
        /// By default an item has no sub-items, handles no click and leaves the style unchanged.
        /// Derived items override these.
        /// </summary>
        internal virtual int ItemsCount
        { get { return 0; } }

        int IMenuProvider.ItemsCount
        {
            get { return ItemsCount; }
        }

        internal virtual IMenuProvider GetItem(int index)
        {
            return null;
        }

        IMenuProvider IMenuProvider.GetItem(int index)
        {
            return GetItem(index);
        }

        internal virtual bool CanHandleClick
        {
            get { return false; }
        }

        bool IMenuProvider.CanHandleClick
        {
            get { return CanHandleClick; }
        }

        internal virtual void HandleClick()
        { }

        void IMenuProvider.HandleClick()
        {
            HandleClick();
        }

        internal virtual XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            return menuItemStyle;
        }

        XItemStyle IMenuProvider.MergeStyle(XItemStyle menuItemStyle)
        {
            return MergeStyle(menuItemStyle);
        }

        /// <summary>
        /// The menu receives the item component itself as its user item.
        /// </summary>
        object IMenuProvider.UserItem
        {
            get { return this; }
        }

        #endregion
    }

    #region RadialMenuItem

    /// <summary>
    /// Represents an item with a submenu in a radial menu.
    /// </summary>
    [C1Description(typeof(CommandStrings), "RadialMenuItem", "Creates a radial menu item, possibly with a submenu.")]
    [DefaultEvent("Click")]
    public class RadialMenuItem : RadialMenuItemBase
    {
        object _userData;
        EventHandler _clickEvent;
        string _name = string.Empty;
        /// <summary>
        /// Each item owns its own sub-item list. It is never null, because the Items setter rejects
        /// null.
        /// </summary>
        RadialMenuItemCollection _items = new RadialMenuItemCollection();

        Color _backColor = Color.Empty;
        Color _highlightColor = Color.Empty;
        Color _checkColor = Color.Empty;
        Color _borderColor = Color.Empty;
        Color _hotExpandableBorderColor = Color.Empty;

        /// <summary>
        /// Initializes a new instance of a <see cref="RadialMenuItem"/>.
        /// </summary>
        public RadialMenuItem()
        {
            // The auto-property override has its own backing field, which starts at false. Without
            // this line every new item would be disabled, even though the base getter reports
            // true. ShouldSerializeEnabled relies on true being the default.
            Enabled = true;
        }

        /// <summary>
        /// Gets or sets the collection of items contained in this menu item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.Items", "The collection of items contained in this menu item.")]
        public RadialMenuItemCollection Items
        {
            get { return _items; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Items cannot be null.");
                }

                _items = value;
            }
        }

        /// <summary>
        /// Occurs when the menu item is clicked.
        /// </summary>
        [C1Description(typeof(CommandStrings), "RadialMenuItem.Click", "Occurs when this menu item is clicked.")]
        public event EventHandler Click
        {
            add { _clickEvent += value; }
            remove { _clickEvent -= value; }
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">Click event arguments</param>
        protected void OnClick(EventArgs e)
        {
            if (_clickEvent != null)
            {
                _clickEvent(this, e);
            }
        }

        /// <summary>
        /// Gets the parent of this menu item.
        /// Note that you rarely need to access or set this property 
        /// in Visual Studio because it is set automatically when you 
        /// add items using code or the integrated items editor.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.Parent", "The parent of this menu item.")]
        public object Parent
        {
            get { return ParentMenu; }
        }

        /// <summary>
        /// Gets or sets the unique name for this menu item.
        /// </summary>
        public override string Name
        {
            get
            {
                // When the item is sited, the site's name always wins and replaces the cached
                // field. A rename made through the site therefore shows up here.
                if (Site != null)
                {
                    _name = Site.Name;
                }

                // A site may report a null name. It becomes empty, so this getter never returns
                // null.
                if (_name == null)
                {
                    _name = string.Empty;
                }

                return _name;
            }
            set
            {
                // The incoming value is compared with the raw field before it is normalized.
                // Setting "A B" twice still writes "A_B" twice.
                if (_name != value)
                {
                    _name = value ?? string.Empty;
                    // Spaces become underscores, for example "Save As" becomes "Save_As". Null has
                    // already become empty. The result is pushed to the site, so the getter reads
                    // it back unchanged.
                    _name = _name.Replace(" ", "_");
                    if (Site != null)
                    {
                        Site.Name = _name;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Name"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Name"/> property should be serialized.</returns>
        protected override bool ShouldSerializeName()
        {
            // The name is written only when it is non-empty. An empty or reset name leaves no
            // designer code.
            return !string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Resets the <see cref="Name"/> property to its default value.
        /// </summary>
        protected override void ResetName()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Gets or sets the text associated with this item.
        /// </summary>
        public override string Text { get; set; }

        /// <summary>
        /// Determines whether the <see cref="Text"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Text"/> property should be serialized.</returns>
        protected override bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected override void ResetText()
        {
            Text = null;
        }

        /// <summary>
        /// Gets or sets the tooltip text associated with this item.
        /// </summary>
        public override string ToolTip { get; set; }

        /// <summary>
        /// Determines whether the <see cref="ToolTip"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="ToolTip"/> property should be serialized.</returns>
        protected override bool ShouldSerializeToolTip()
        {
            return !string.IsNullOrEmpty(ToolTip);
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            ToolTip = null;
        }

        /// <summary>
        /// Gets or sets the image associated with this item.
        /// </summary>
        public override Image Image { get; set; }

        /// <summary>
        /// Determines whether the <see cref="Image"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Image"/> property should be serialized.</returns>
        protected override bool ShouldSerializeImage()
        {
            return Image != null;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> to its default value.
        /// </summary>
        protected override void ResetImage()
        {
            Image = null;
        }

        /// <summary>
        /// Indicates whether the item is checked.  
        /// </summary>
        public override bool Checked { get; set; }

        /// <summary>
        /// Determines whether the <see cref="Checked"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Checked"/> property should be serialized.</returns>
        protected override bool ShouldSerializeChecked()
        {
            return Checked;
        }

        /// <summary>
        /// Resets the <see cref="Checked"/> property to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            Checked = false;
        }

        /// <summary>
        /// Indicates whether the item is enabled.
        /// </summary>
        public override bool Enabled { get; set; }

        /// <summary>
        /// Determines whether the <see cref="Enabled"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Enabled"/> property should be serialized.</returns>
        protected override bool ShouldSerializeEnabled()
        {
            // Enabled is written only when false, because the constructor makes true the default.
            return Enabled == false;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            Enabled = true;
        }

        /// <summary>
        /// Gets or sets the background color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.BackColor", "The background color of this menu item.")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the highlight color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.HighlightColor", "The highlight color of this menu item.")]
        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }

        /// <summary>
        /// Gets or sets the check mark color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.CheckColor", "The check mark color of this menu item.")]
        public Color CheckColor
        {
            get { return _checkColor; }
            set { _checkColor = value; }
        }

        /// <summary>
        /// Gets or sets the non-expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.BorderColor", "The non-expandable border color of this menu item.")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the hot expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.HotExpandableBorderColor", "The hot expandable border color of this menu item.")]
        public Color HotExpandableBorderColor
        {
            get { return _hotExpandableBorderColor; }
            set { _hotExpandableBorderColor = value; }
        }

        /// <summary>
        /// Gets or sets allows you to associate arbitrary user data with this menu item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuItem.UserData", "Arbitrary object that can be associated with this menu item.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        internal override int ItemsCount
        {
            get
            {
                return _items.Count;
            }
        }

        internal override IMenuProvider GetItem(int index)
        {
            return _items[index];
        }

        internal override bool CanHandleClick
        {
            get
            {
                // Only an item with at least one Click handler reports that it can handle a click.
                // Items with sub-items and no handler report false.
                return _clickEvent != null;
            }
        }

        internal override void HandleClick()
        {
            OnClick(EventArgs.Empty);
        }

        internal override XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            // With no colour of its own, the item returns the menu's style object as given. No new
            // style or brushes are made.
            if (BackColor.IsEmpty &&
                BorderColor.IsEmpty &&
                HotExpandableBorderColor.IsEmpty &&
                HighlightColor.IsEmpty &&
                CheckColor.IsEmpty)
            {
                return base.MergeStyle(menuItemStyle);
            }

            // A new SolidBrush is created on each call for each non-empty colour. An empty colour
            // yields null for its slot.
            Func<Color, Brush> func = c =>
            {
                if (!c.IsEmpty)
                {
                    return new SolidBrush(c);
                }
                return null;
            };

            // Theme colours are wrapped as a solid theme brush. An empty colour again yields null.
            Func<Color, ThemeBrushHelper> func2 = c =>
            {
                if (!c.IsEmpty)
                {
                    return new ThemeBrushHelper { ThemeBrush = new C1.Win.C1Themes.Shared.ThemeSolidBrush { Color = c } };
                }
                return null;
            };

            // The returned style comes from MakeItemStyle. Each item-level slot below is then
            // assigned, whether its colour is set or not.
            var itemStyle = XItemStyle.MakeItemStyle(menuItemStyle);

            itemStyle.TbhBackground = func2(BackColor);
            itemStyle.TbhBorder = func2(BorderColor);
            itemStyle.TbhExpandableBorder = func2(BorderColor);
            itemStyle.TbhHotExpandableBorder = func2(HotExpandableBorderColor);
            itemStyle.Highlight = func(HighlightColor);
            itemStyle.CheckMarkBrush = func(CheckColor);

            return itemStyle;
        }
    }
    #endregion

    #region RadialMenuCommandItem
    /// <summary>
    /// Represents an item that delegates to a CalviNix in a radial menu. 
    /// </summary>
    public class RadialMenuCommandItem : RadialMenuItemBase
    {
        /// <summary>
        /// Empty stands in for "no command", so the getters below can read from _command without a
        /// null check. The setter rejects null to keep that true.
        /// </summary>
        CalviNix _command = CalviNix.Empty;
        string _text;
        string _toolTip;
        Image _image;

        /// <summary>
        /// Initializes a new instance of a <see cref="RadialMenuCommandItem"/>.
        /// </summary>
        public RadialMenuCommandItem()
        {
        }

        /// <summary>
        /// Gets or sets the CalviNix associated with this item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "RadialMenuCommandItem.Command", "The CalviNix associated with this menu item.")]
        public CalviNix Command
        {
            get { return _command; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Command");
                }
                _command = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Command"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Command"/> property should be serialized.</returns>
        protected bool ShouldSerializeCommand()
        {
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="Command"/> property to its default value.
        /// </summary>
        protected void ResetCommand()
        {
            _command = CalviNix.Empty;
        }

        /// <summary>
        /// Gets or sets the text associated with this item.
        /// </summary>
        public override string Text
        {
            get
            {
                // A local text, even "", overrides the command's text. Setting null falls back to
                // the command's text again. ToolTip and Image follow the same rule.
                return ShouldSerializeText() ? _text : _command.Text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Text"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Text"/> property should be serialized.</returns>
        protected override bool ShouldSerializeText()
        {
            return _text != null;
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected override void ResetText()
        {
            _text = null;
        }

        /// <summary>
        /// Gets or sets the ToolTip text associated with this object.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                // A non-null local tooltip wins. Otherwise the command's ToolTipText is shown.
                return ShouldSerializeToolTip() ? _toolTip : _command.ToolTipText;
            }
            set
            {
                _toolTip = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="ToolTip"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="ToolTip"/> property should be serialized.</returns>
        protected override bool ShouldSerializeToolTip()
        {
            return _toolTip != null;
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            _toolTip = null;
        }

        /// <summary>
        /// Gets or sets the image associated with this item.
        /// </summary>
        public override Image Image
        {
            get
            {
                // A non-null local image wins. Otherwise the command's image is shown.
                return ShouldSerializeImage() ? _image : _command.Image;
            }
            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Image"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Image"/> property should be serialized.</returns>
        protected override bool ShouldSerializeImage()
        {
            return _image != null;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> to its default value.
        /// </summary>
        protected override void ResetImage()
        {
            _image = null;
        }

        /// <summary>
        /// Indicates whether the item is checked.  
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Checked
        {
            // Checked state is kept on the command, not on this item, so it is hidden from
            // designer serialization here.
            get { return _command.Checked; }
            set { _command.Checked = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="Checked"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Checked"/> property should be serialized.</returns>
        protected override bool ShouldSerializeChecked()
        {
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="Checked"/> property to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            // The reset is skipped while no command is assigned, so the Empty command's state is
            // left alone.
            if (ShouldSerializeChecked())
            {
                _command.Checked = false;
            }
        }

        /// <summary>
        /// Indicates whether the item is enabled.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Enabled
        {
            // Enabled state is kept on the command, like Checked.
            get { return _command.Enabled; }
            set { _command.Enabled = value; }
        }

        /// <summary>
        /// Determines whether the <see cref="Enabled"/> property should be serialized.
        /// </summary>
        /// <returns>True if the <see cref="Enabled"/> property should be serialized.</returns>
        protected override bool ShouldSerializeEnabled()
        {
            return _command != CalviNix.Empty;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            // The reset is skipped while no command is assigned, as for Checked.
            if (ShouldSerializeEnabled())
            {
                _command.Enabled = true;
            }
        }

        internal override int ItemsCount
        {
            get
            {
                // Only a command menu has sub-items: its CommandLinks. Any other command,
                // including Empty, gives zero.
                return _command is CalviNixMenu ? ((CalviNixMenu)_command).CommandLinks.Count : 0;
            }
        }

        internal override IMenuProvider GetItem(int index)
        {
            // A new CommandLinkProxy is made on each call, so two calls for the same index return
            // different objects.
            return _command is CalviNixMenu ? new CommandLinkProxy(((CalviNixMenu)_command).CommandLinks[index]) : null;
        }

        internal override bool CanHandleClick
        {
            get
            {
                // A command menu opens its links instead of being clicked. Every other command,
                // Empty included, reports that it can handle the click.
                return !(_command is CalviNixMenu);
            }
        }

        internal override void HandleClick()
        {
            _command.PerformClick();
        }
    }

    #endregion

}
