using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Forms.Design;
using C1.Win.CalviNix.Localization;
using SD = System.Diagnostics;

#pragma warning disable 1591
#pragma warning disable 612
#pragma warning disable 649

namespace C1.Win.CalviNix
{	
	#region Radial Menu

	#region RadialMenuItemBase
	/// <summary>
	/// Represents an abstract base class for all the items in a radial menu.
	/// </summary>
	[C1Description("RadialMenuItemBase", "Represents an abstract base class for all the items in a radial menu."), DefaultEvent("Click"), DesignerCategory("Component"), DesignTimeVisible(false), ToolboxItem(false)]
	public abstract class RadialMenuItemBase : System.ComponentModel.Component, IRadialMenuItem
	{
		#region fields
		private string _groupName = null;
		private IRadialMenuItem _parent;
		#endregion

		#region ** public
		/// <summary>
		/// Gets or sets the name used to identify the item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.Name", "The name used to identify the item.")]
		public virtual string Name { get => default; set { } }
		/// <summary>
		/// Determines whether the Name property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeName() => false;
		/// <summary>
		/// Resets the value of the Name property to its default value.
		/// </summary>
		protected virtual void ResetName()
		{ }
		/// <summary>
		/// Gets or sets the text associated with the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItemBase.Text", "The text associated with the menu item.")]
		public virtual string Text { get => default; set { } }
		/// <summary>
		/// Determines whether the Text property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeText() => false;
		/// <summary>
		/// Resets the Text property to its default value.
		/// </summary>
		protected virtual void ResetText()
		{ }
		/// <summary>
		/// Gets or sets the tooltip associated with the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItemBase.ToolTip", "The tooltip associated with the menu item.")]
		public virtual string ToolTip { get => default; set { } }
		/// <summary>
		/// Determines whether the ToolTip property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeToolTip() => false;
		/// <summary>
		/// Resets the ToolTip property to its default value.
		/// </summary>
		protected virtual void ResetToolTip()
		{ }
		/// <summary>
		/// Gets or sets the image associated with the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItemBase.Image", "The image associated with the menu item.")]
		public virtual Image Image { get => default; set { } }
		/// <summary>
		/// Determines whether the Image property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeImage() => false;
		/// <summary>
		/// Resets the Image property to its default value.
		/// </summary>
		protected virtual void ResetImage()
		{ }
		/// <summary>
		/// Specifies a group name which is used for mutually exclusive checkable items.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.GroupName", "Specifies a group name which is used for mutually exclusive checkable items."), DefaultValue(null)]
		public virtual string GroupName
		{
			get => _groupName;

			set => _groupName = value;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is checkable.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.Checkable", "Indicates whether the menu item is checkable."), DefaultValue(true)]
		public virtual bool IsCheckable { get; set; } = true;
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is checked.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.Checked", "Indicates whether the menu item is checked."), DefaultValue(false)]
		public virtual bool Checked { get => default; set { } }
		/// <summary>
		/// Determines whether the Checked property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeChecked() => Checked;
		/// <summary>
		/// Resets the Checked property to its default value.
		/// </summary>
		protected virtual void ResetChecked()
		{
			// In the base class the Checked setter does nothing, so this reset has an effect only
			// in subclasses that override Checked.
			this.Checked = false;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is enabled.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.Enabled", "Indicates whether the menu item is enabled.")]
		public virtual bool Enabled { get => true; set { } }
		/// <summary>
		/// Determines whether the Enabled property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected virtual bool ShouldSerializeEnabled() => false;
		/// <summary>
		/// Resets the Enabled property to its default value.
		/// </summary>
		protected virtual void ResetEnabled()
		{ }
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is pressed.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.Pressed", "Indicates whether the menu item is pressed."), DefaultValue(false)]
		public virtual bool Pressed { get; set; }
		/// <summary>
		/// Gets a value indicating a state of a menu item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItemBase.State", "Specifies the state of a radial menu item."), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ItemState State => ItemState.Normal;
		/// <summary>
		/// Gets or sets the number of sectors in the item.
		/// </summary>
		public virtual int SectorCount { get; set; } = -1;
		/// <summary>
		/// Gets or sets the number of sectors the item occupies.
		/// </summary>
		public virtual int SectorSpan { get; set; } = 1;
		/// <summary>
		/// Gets or sets the sector index for the item.
		/// </summary>
		public virtual int Sector { get; set; } = -1;
		#endregion

		#region ** internal
		/// <summary>
		/// This property and the interface's Parent2 read and write the same field, so setting
		/// either one changes the parent seen by both.
		/// </summary>
		internal IRadialMenuItem ParentMenu
		{
			get => this._parent;
			set => this._parent = value;
		}
		/// <summary>
		/// These defaults describe an item with no children: zero sectors, no child at any index,
		/// never selected, and no-op notifications.
		/// </summary>
		internal virtual int SectorIndex => 0;
		internal virtual IRadialMenuItem GetItemAt(int index) => null;
		/// <summary>
		/// startIndex defaults to 0, so a search covers all items unless an offset is given.
		/// </summary>
		internal virtual IRadialMenuItem GetSectorItem(int id, int startIndex = 0) => null;
		internal virtual bool IsSelected => false;
		internal virtual void Expand()
		{ }
		internal virtual void AddItem(RadialMenuItemBase from)
		{ }
		internal virtual void RemoveItem(RadialMenuItemBase from)
		{ }
		internal virtual void Clear()
		{ }
		internal virtual void Collapse()
		{ }
		internal virtual void OnOpening2(CancelEventArgs e)
		{ }
		internal virtual void OnClosing2(CancelEventArgs e)
		{ }
		#endregion

		#region IRadialMenu interface compliance
		// IRadialMenu interface compliance
		string IRadialMenuItem.Name => this.Name;
		string IRadialMenuItem.Text => this.Text;
		string IRadialMenuItem.ToolTip => this.ToolTip;
		Image IRadialMenuItem.Image => this.Image;
		bool IRadialMenuItem.Checked => this.Checked;
		bool IRadialMenuItem.Enabled => this.Enabled;
		bool IRadialMenuItem.Pressed { get => this.Pressed; set => this.Pressed = value; }
		/// <summary>
		/// The menu sets the parent through this member. Every On* method that forwards upward
		/// relies on it, and a null parent ends the chain.
		/// </summary>
		IRadialMenuItem IRadialMenuItem.Parent2 { get => this._parent; set => this._parent = value; }
		int IRadialMenuItem.SectorIndex => this.SectorIndex;
		int IRadialMenuItem.SectorCount => this.SectorCount;
		int IRadialMenuItem.SectorSpan => this.SectorSpan;
		IRadialMenuItem IRadialMenuItem.GetItemAt(int index) => this.GetItemAt(index);
		IRadialMenuItem IRadialMenuItem.GetSectorItem(int id, int startIndex) => this.GetSectorItem(id, startIndex);
		bool IRadialMenuItem.IsSelected => this.IsSelected;
		void IRadialMenuItem.Expand() => this.Expand();
		void IRadialMenuItem.AddItem(RadialMenuItemBase from) => this.AddItem(from);
		void IRadialMenuItem.RemoveItem(RadialMenuItemBase from) => this.RemoveItem(from);
		void IRadialMenuItem.Clear() => this.Clear();
		void IRadialMenuItem.Collapse() => this.Collapse();
		void IRadialMenuItem.OnOpening2(CancelEventArgs e) => this.OnOpening2(e);
		void IRadialMenuItem.OnClosing2(CancelEventArgs e) => this.OnClosing2(e);
		/// <summary>
		/// Tag is always the item itself, so a caller holding only the interface can reach the
		/// component.
		/// </summary>
		object IRadialMenuItem.Tag => this;
		#endregion
	}
	#endregion

	#region RadialMenuItem
	/// <summary>
	/// Creates a radial menu item, possibly with a submenu.
	/// </summary>
	[C1Description("RadialMenuItem", "Creates a radial menu item, possibly with a submenu."), DefaultEvent("Click")]
	public class RadialMenuItem : RadialMenuItemBase
	{
		#region fields
		private string _name = string.Empty;
		private bool _checked;
		private RadialMenuItemCollection _items = new RadialMenuItemCollection();
		private Color _backColor = Color.Empty;
		private Color _highlightColor = Color.Empty;
		private Color _checkColor = Color.Empty;
		private Color _borderColor = Color.Empty;
		private Color _hotBorderColor = Color.Empty;
		private object _userData;
		/// <summary>
		/// Matches the DefaultValue(1) on SectorSpan so the designer does not persist the default.
		/// </summary>
		private int _sectorSpan = 1; // default is one sector per item
		/// <summary>
		/// -1 means no explicit sector count. This matches DefaultValue(-1) on SectorCount.
		/// </summary>
		private int _sectorCount = -1;
		#endregion

		#region public
		/// <summary>
		/// Creates a new instance of RadialMenuItem class.
		/// </summary>
		public RadialMenuItem()
		{
			// The Enabled auto-property would otherwise start as false. ShouldSerializeEnabled
			// persists only false, so an item must start enabled.
			this.Enabled = true;
		}
		/// <summary>
		/// Gets or sets the collection of items contained in the menu item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category("Behavior"), C1Description("RadialMenuItem.Items", "The collection of items contained in this menu item.")]
		public RadialMenuItemCollection Items
		{
			get => _items;

			set
			{
				if (value == null)
				{
					// Null is rejected, so Items never returns null on a plain item.
					throw new ArgumentNullException("Items cannot be null.");
				}
		
				// The collection is replaced, not copied, so the caller's instance becomes this
				// item's child list.
				_items = value;
			}
		}
		private EventHandler _onClick;
		/// <summary>Occurs when this item is clicked.</summary>
		[C1Description("RadialMenuItem.Click", "Occurs when this menu item is clicked.")]
		public event EventHandler Click
		{
			add
			{
				this._onClick += value;
			}
			remove
			{
				this._onClick -= value;
			}
		}
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Click"/> event. 
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected void OnClick(EventArgs e)
		{
			if (this._onClick != null)
			{
				this._onClick(this, e);
			}
		}
		/// <summary>Occurs when this menu item is checked.</summary>
		[C1Description("RadialMenuItem.Check", "Occurs when this menu item is checked.")]
		public event EventHandler Check;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Check"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnCheck(EventArgs e)
		{
			// Raises Check, then calls the parent's AddItem. On a RadialMenuItem parent that
			// raises the parent's own OnCheck, which in turn calls its parent, so one check fires
			// Check on every ancestor, each with itself as sender.
			Check?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.AddItem(this);
		}
		/// <summary>Occurs when this menu item is unchecked.</summary>
		[C1Description("RadialMenuItem.Uncheck", "Occurs when this menu item is unchecked.")]
		public event EventHandler Uncheck;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Uncheck"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnUncheck(EventArgs e)
		{
			// Same upward chain as OnCheck. The parent's RemoveItem raises the parent's OnUncheck,
			// so Uncheck fires on every ancestor in turn.
			Uncheck?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.RemoveItem(this);
		}
		/// <summary>Occurs when this menu item is opened.</summary>
		[C1Description("RadialMenuItem.Opened", "Occurs when this menu item is opened.")]
		public event EventHandler Opened;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Opened"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnOpened(EventArgs e)
		{
			// The parent's Clear raises the parent's OnOpened, so Opened fires on this item first
			// and then on each ancestor up the chain.
			Opened?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.Clear();
		}
		/// <summary>Occurs when this menu item is opening.</summary>
		[C1Description("RadialMenuItem.Opening", "Occurs when this menu item is opening.")]
		public event CancelEventHandler Opening;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Opening"/> event.
		/// </summary>
		/// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnOpening(CancelEventArgs e)
		{
			// The same CancelEventArgs goes up the parent chain. Any handler, here or on an
			// ancestor, can set or clear Cancel, and the caller sees the value left by the last
			// handler to run, which is the topmost ancestor's.
			Opening?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.OnOpening2(e);
		}
		/// <summary>Occurs when this menu item is closed.</summary>
		[C1Description("RadialMenuItem.Closed", "Occurs when this menu item is closed.")]
		public event EventHandler Closed;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Closed"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnClosed(EventArgs e)
		{
			// The parent's Collapse raises the parent's OnClosed, so Closed fires on this item and
			// then on every ancestor.
			Closed?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.Collapse();
		}
		/// <summary>Occurs when this menu item is closing.</summary>
		[C1Description("RadialMenuItem.Closing", "Occurs when this menu item is closing.")]
		public event CancelEventHandler Closing;
		/// <summary>
		/// Raises the <see cref="RadialMenuItem.Closing"/> event.
		/// </summary>
		/// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnClosing(CancelEventArgs e)
		{
			// As with Opening, ancestors receive this same CancelEventArgs after local handlers,
			// so they see Cancel as set here and may change it.
			Closing?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.OnClosing2(e);
		}

		/// <summary>
		/// Gets the parent of this menu item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItem.Parent", "The parent of this menu item.")]
		public object Parent
		{
			// Typed as object and read-only. The parent is assigned only through ParentMenu or
			// Parent2.
			get => ((IRadialMenuItem)this).Parent2;
		}
		/// <summary>
		/// Gets or sets the name used to identify the item.
		/// </summary>
		public override string Name
		{
			get
			{
				// When sited, the site's name always wins and overwrites the local field on every
				// read. This keeps the designer's name and Name in step.
				if (this.Site != null)
				{
					_name = this.Site.Name;
				}

				if (_name == null)
				{
					_name = string.Empty;
				}

				return _name; 

			}

			set
			{
				// Compares the raw incoming value before spaces are replaced. A value like "a b"
				// against a stored "a_b" therefore goes through and stores the same text again.
				if (_name == value)
				{
					return;
				}

				// Null is stored as an empty string, then each space becomes an underscore. For
				// example, "Open file" is stored as "Open_file".
				_name = value ?? string.Empty;
				_name = _name.Replace(" ", "_");

				// Pushes the normalised name to the site so that a later read through the site
				// returns the same text.
				if (this.Site != null)
				{
					this.Site.Name = _name;
				}

			}
		}
		/// <summary>
		/// Determines whether the Name property should be persisted.
		/// </summary>
		protected override bool ShouldSerializeName() => !string.IsNullOrEmpty(this.Name);
		/// <summary>
		/// Resets the value of the Name property to its default value.
		/// </summary>
		protected override void ResetName()
		{
			this.Name = string.Empty;
		}
		/// <summary>
		/// Gets or sets the text associated with the menu item.
		/// </summary>
		public override string Text { get; set; }
		/// <summary>
		/// Determines whether the Text property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeText() => !string.IsNullOrEmpty(this.Text);
		/// <summary>
		/// Resets the Text property to its default value.
		/// </summary>
		protected override void ResetText()
		{
			this.Text = null;
		}
		/// <summary>
		/// Gets or sets the tooltip associated with the menu item.
		/// </summary>
		public override string ToolTip { get; set; }
		/// <summary>
		/// Determines whether the ToolTip property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeToolTip() => !string.IsNullOrEmpty(this.ToolTip);
		/// <summary>
		/// Resets the ToolTip property to its default value.
		/// </summary>
		protected override void ResetToolTip()
		{
			this.ToolTip = null;
		}
		/// <summary>
		/// Gets or sets the image associated with the menu item.
		/// </summary>
		public override Image Image { get; set; }
		/// <summary>
		/// Determines whether the Image property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeImage() => this.Image != null;
		/// <summary>
		/// Resets the Image property to its default value.
		/// </summary>
		protected override void ResetImage()
		{
			this.Image = null;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is checked.
		/// </summary>
		public override bool Checked
		{
			get => _checked;

			set
			{
				// A non-checkable item ignores every assignment, including setting it back to
				// false, so Checked stays at whatever it was when IsCheckable was turned off.
				// Assigning the current value raises no event.
				if (_checked == value || !this.IsCheckable)
				{
					return;
				}

				// The field is updated before the events run, so Check and Uncheck handlers
				// already read the new value.
				_checked = value;

				if (_checked)
				{
					this.OnCheck(EventArgs.Empty);
				}
				else
				{
					this.OnUncheck(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Determines whether the Checked property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeChecked() => this.Checked;
		/// <summary>
		/// Resets the Checked property to its default value.
		/// </summary>
		protected override void ResetChecked()
		{
			this.Checked = false;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the menu item is enabled.
		/// </summary>
		public override bool Enabled { get; set; }
		/// <summary>
		/// Determines whether the Enabled property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeEnabled() => !this.Enabled;
		/// <summary>
		/// Resets the Enabled property to its default value.
		/// </summary>
		protected override void ResetEnabled()
		{
			this.Enabled = true;
		}
		/// <summary>
		/// Gets a value indicating a state of a menu item.
		/// </summary>
		public override ItemState State
		{
			get
			{
				// Precedence is Disabled, then Pressed, then Checked, then Normal. A checked item
				// is reported as Hot, and a disabled item shows as Disabled even when it is
				// pressed or checked.
				if (!this.Enabled)
				{
					return ItemState.Disabled;
				}

				if (this.Pressed)
				{
					return ItemState.Pressed;
				}

				if (this.Checked)
				{
					return ItemState.Hot;
				}

				return ItemState.Normal;
			}
		}

		/// <summary>
		/// Specifies a value indicating the sector index for the item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItem.Sector", "Specifies a value indicating the sector index for the item."), DefaultValue(-1)]
		public override int Sector { get; set; } = -1;

		/// <summary>
		/// Gets or sets the background color of the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItem.BackColor", "The background color of this menu item."), DefaultValue(typeof(Color), "")]
		public Color BackColor
		{
			get => _backColor;

			set => _backColor = value;
		}
		/// <summary>
		/// Gets or sets the highlight color of the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItem.HighlightColor", "The highlight color of this menu item."), DefaultValue(typeof(Color), "")]
		public Color HighlightColor
		{
			get => _highlightColor;

			set => _highlightColor = value;
		}
		/// <summary>
		/// Gets or sets the check mark color of the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItem.CheckColor", "The check mark color of this menu item."), DefaultValue(typeof(Color), "")]
		public Color CheckColor
		{
			get => _checkColor;

			set => _checkColor = value;
		}
		/// <summary>
		/// Gets or sets the non-expandable border color of the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItem.BorderColor", "The non-expandable border color of this menu item."), DefaultValue(typeof(Color), "")]
		public Color BorderColor
		{
			get => _borderColor;

			set => _borderColor = value;
		}
		/// <summary>
		/// Gets or sets the hot expandable border color of the menu item.
		/// </summary>
		[C1Category("Appearance"), C1Description("RadialMenuItem.HotExpandableBorderColor", "The hot expandable border color of this menu item."), DefaultValue(typeof(Color), "")]
		public Color HotExpandableBorderColor
		{
			get => _hotBorderColor;

			set => _hotBorderColor = value;
		}
	
		/// <summary>
		/// Specifies a value indicating the number of sectors in the item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItem.SectorCount", "Specifies a value indicating the number of sectors in the item."), DefaultValue(-1)]
		public override int SectorCount
		{
			get => _sectorCount;

			set
			{
				// -1 is the only value below 1 that is accepted, and it means no explicit sector
				// count. Zero and any other negative value throw.
				if (value<1 && value!=-1)
					throw new ArgumentOutOfRangeException(Strings.Errors.SectorCountIsOutOfRange);
				_sectorCount = value;
			}
		}

		/// <summary>
		/// Specifies a value indicating the number of sectors the item occupies.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItem.SectorSpan", "Specifies a value indicating the number of sectors the item occupies."), DefaultValue(1)]
		public override int SectorSpan
		{
			get => _sectorSpan;

			set
			{
				// An item must occupy at least one sector, so zero or a negative span throws.
				if (value<1)
					throw new ArgumentOutOfRangeException(Strings.Errors.SectorSpanIsOutOfRange);
				_sectorSpan = value;
			}
		}

		/// <summary>
		/// Arbitrary object that can be associated with this menu item.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuItem.UserData", "Arbitrary object that can be associated with this menu item."), DefaultValue(null), TypeConverter(typeof(StringConverter))]
		public object UserData
		{
			get => _userData;

			set => _userData = value;
		}
		#endregion

		#region internal
		/// <summary>
		/// For a plain item, SectorIndex is the number of child items.
		/// </summary>
		internal override int SectorIndex => _items.Count;
		internal override IRadialMenuItem GetItemAt(int index) => _items?.GetItem(index);
		internal override IRadialMenuItem GetSectorItem(int id, int startIndex = 0) => _items?.FindItem(id, startIndex);
		/// <summary>
		/// An item counts as selected only while at least one Click handler is attached. Removing
		/// the last handler makes it unselected.
		/// </summary>
		internal override bool IsSelected => this._onClick != null;
		/// <summary>
		/// Expanding a plain item raises its Click event.
		/// </summary>
		internal override void Expand() => OnClick(EventArgs.Empty);
		/// <summary>
		/// These forwarders are what let a child's On* methods reach this item's On* methods, and
		/// through them this item's own parent.
		/// </summary>
		internal override void AddItem(RadialMenuItemBase from) => OnCheck(EventArgs.Empty);
		internal override void RemoveItem(RadialMenuItemBase from) => OnUncheck(EventArgs.Empty);
		internal override void Clear() => OnOpened(EventArgs.Empty);
		internal override void Collapse() => OnClosed(EventArgs.Empty);
		internal override void OnOpening2(CancelEventArgs e) => OnOpening(e);
		internal override void OnClosing2(CancelEventArgs e) => OnClosing(e);
		#endregion
	}
	#endregion

	#region RadialMenuCommandItem
	/// <summary>
	/// Represents a specialized menu item linked to the <see cref="CalviNix"/>.
	/// </summary>
	public class RadialMenuCommandItem : RadialMenuItemBase
	{
		#region fields
		private CalviNix _command = CalviNix.Empty;
		private string _text;
		private string _toolTipText;
		private Image _image;
		#endregion

		#region public
		/// <summary>
		/// Gets or sets a linked <see cref="CalviNix"/> object.
		/// </summary>
		[C1Category("Behavior"), C1Description("RadialMenuCommandItem.Command", "The CalviNix associated with this menu item.")]
		public CalviNix Command
		{
			get => _command;

			set
			{
				// Null is rejected. CalviNix.Empty is the value that means no linked command, and
				// ResetCommand returns to it.
				if (value == null)
				{
					throw new ArgumentNullException("Command");
				}

				_command = value;
			}
		}
		/// <summary>
		/// Determines whether the Command property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected bool ShouldSerializeCommand() => _command != CalviNix.Empty;
		/// <summary>
		/// Resets the Command property to its default value.
		/// </summary>
		protected void ResetCommand()
		{
			_command = CalviNix.Empty;
		}
		/// <summary>
		/// Gets the text associated with the linked <see cref="CalviNix"/>.
		/// </summary>
		public override string Text
		{
			get
			{
				// A null override falls back to the command's text. An empty string is not null,
				// so it is kept and hides the command text.
				if (!this.ShouldSerializeText())
				{
					return _command.Text;
				}

				return _text;
			}

			set => _text = value;
		}
		/// <summary>
		/// Determines whether the Text property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeText() => _text != null;
		/// <summary>
		/// Resets the Text property to its default value.
		/// </summary>
		protected override void ResetText()
		{
			_text = null;
		}
		/// <summary>
		/// Gets the tooltip associated with the linked <see cref="CalviNix"/>.
		/// </summary>
		public override string ToolTip
		{
			get
			{
				// Null falls back to the command's ToolTipText, while an empty string is kept as
				// an override.
				if (!this.ShouldSerializeToolTip())
				{
					return _command.ToolTipText;
				}

				return _toolTipText;
			}

			set => _toolTipText = value;
		}
		/// <summary>
		/// Determines whether the ToolTip property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeToolTip() => _toolTipText != null;
		/// <summary>
		/// Resets the ToolTip property to its default value.
		/// </summary>
		protected override void ResetToolTip()
		{
			_toolTipText = null;
		}
		/// <summary>
		/// Gets the image associated with the linked <see cref="CalviNix"/>.
		/// </summary>
		public override System.Drawing.Image Image
		{
			get
			{
				// A null image falls back to the command's image. Assigning null again restores
				// that fallback.
				if (!this.ShouldSerializeImage())
				{
					return _command.Image;
				}

				return _image;
			}

			set => _image = value;
		}
		/// <summary>
		/// Determines whether the Image property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeImage() => _image != null;
		/// <summary>
		/// Resets the Image property to its default value.
		/// </summary>
		protected override void ResetImage()
		{
			_image = null;
		}
		/// <summary>Occurs when this item is checked.</summary>
		[C1Description("RadialMenuCommandItem.Check", "Occurs when this menu item is checked.")]
		public event EventHandler Check;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Check"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnCheck(EventArgs e)
		{
			Check?.Invoke(this, e);
		}
		/// <summary>Occurs when this menu item is unchecked.</summary>
		[C1Description("RadialMenuCommandItem.Uncheck", "Occurs when this menu item is unchecked.")]
		public event EventHandler Uncheck;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Uncheck"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnUncheck(EventArgs e)
		{
			Uncheck?.Invoke(this, e);
		}
		/// <summary>Occurs when this menu item is opened.</summary>
		[C1Description("RadialMenuItem.Opened", "Occurs when this menu item is opened.")]
		public event EventHandler Opened;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Opened"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnOpened(EventArgs e)
		{
			Opened?.Invoke(this, e);
		}
		/// <summary>Occurs when this menu item is closed.</summary>
		[C1Description("RadialMenuItem.Closed", "Occurs when this menu item is closed.")]
		public event EventHandler Closed;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Closed"/> event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected virtual void OnClosed(EventArgs e)
		{
			Closed?.Invoke(this, e);
		}
		/// <summary>Occurs when this menu item is opening.</summary>
		[C1Description("RadialMenuItem.Opening", "Occurs when this menu item is opening.")]
		public event CancelEventHandler Opening;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Opening"/> event.
		/// </summary>
		/// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnOpening(CancelEventArgs e)
		{
			Opening?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.OnOpening2(e);
		}
		/// <summary>Occurs when this menu item is closing.</summary>
		[C1Description("RadialMenuItem.Closing", "Occurs when this menu item is closing.")]
		public event CancelEventHandler Closing;
		/// <summary>
		/// Raises the <see cref="RadialMenuCommandItem.Closing"/> event.
		/// </summary>
		/// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnClosing(CancelEventArgs e)
		{
			Closing?.Invoke(this, e);
			((IRadialMenuItem)this).Parent2?.OnClosing2(e);
		}
		/// <summary>
		/// Gets or sets a value indicating whether the linked <see cref="CalviNix"/> is checked.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Checked
		{
			get => _command.Checked;

			set
			{
				// Compares against the linked command, so the command is the only store of check
				// state. An unchanged value raises no events.
				if (_command.Checked == value)
					return;

				this._command.Checked = value;
				// Reads the state back from the command after assigning it, so the event raised
				// follows the state the command actually holds. Unlike RadialMenuItem, AddItem and
				// RemoveItem here raise only this item's own Check or Uncheck and nothing on the
				// parent.
				if (_command.Checked)
					AddItem(this);
				else
					RemoveItem(this);
			}
		}
		/// <summary>
		/// Determines whether the Checked property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeChecked() => _command != CalviNix.Empty;
		/// <summary>
		/// Resets the Checked property to its default value.
		/// </summary>
		protected override void ResetChecked()
		{
			// Only a real linked command is changed. The shared CalviNix.Empty instance is never
			// written to through reset.
			if (this.ShouldSerializeChecked())
				_command.Checked = false;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the linked <see cref="CalviNix"/> is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Enabled
		{
			// Enabled reads and writes through to the command, so every item linked to the same
			// command shares this state.
			get => _command.Enabled;

			set => _command.Enabled = value;
		}
		/// <summary>
		/// Determines whether the Enabled property should be persisted.
		/// </summary>
		/// <returns>true if the property value has been changed from its default; otherwise false.</returns>
		protected override bool ShouldSerializeEnabled() => _command != CalviNix.Empty;
		/// <summary>
		/// Resets the Enabled property to its default value.
		/// </summary>
		protected override void ResetEnabled()
		{
			// As with ResetChecked, CalviNix.Empty is left untouched.
			if (this.ShouldSerializeEnabled())
				_command.Enabled = true;
		}
		#endregion

		#region internal
		/// <summary>
		/// Only a CalviNixMenu has child links. Any other command reports no child sectors.
		/// </summary>
		internal override int SectorIndex => _command is CalviNixMenu ? ((CalviNixMenu)_command).CommandLinks.Count : 0;
		/// <summary>
		/// A new CommandLinkItem wrapper is built on every call, so two calls for the same index
		/// return different objects. The index is passed straight to CommandLinks.
		/// </summary>
		internal override IRadialMenuItem GetItemAt(int index) => _command is CalviNixMenu ? new CommandLinkItem(((CalviNixMenu)_command).CommandLinks[index]) :  null;
		/// <summary>
		/// A command item is selectable only when its command is not a menu. A menu command is
		/// expanded rather than selected.
		/// </summary>
		internal override bool IsSelected => !(_command is CalviNixMenu);
		/// <summary>
		/// Expanding a command item performs the command's click, so it runs the command's handlers
		/// rather than a Click event on the item.
		/// </summary>
		internal override void Expand() => _command.PerformClick();
		internal override void AddItem(RadialMenuItemBase from) => OnCheck(EventArgs.Empty);
		internal override void RemoveItem(RadialMenuItemBase from) => OnUncheck(EventArgs.Empty);
		internal override void Clear() => OnOpened(EventArgs.Empty);
		internal override void Collapse() => OnClosed(EventArgs.Empty);
		internal override void OnOpening2(CancelEventArgs e) => OnOpening(e);
		internal override void OnClosing2(CancelEventArgs e) => OnClosing(e);
		#endregion
	}
	#endregion

	#endregion Radial Menu
}
