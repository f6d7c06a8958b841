/*
 * C1OutPage is a Panel that holds one page's content inside a C1OutBar, or briefly inside a
 * PageGroupOverlay during a slide. It stores the title, text, image and body rectangles, which are
 * assigned from outside and read by the bar, the renderer and the overlay. Several properties fall
 * back to the parent bar: BackColor uses the bar's color, and Image uses the bar's ImageList.
 * Changes to visibility, image, text or enabled state make the bar relayout or repaint, and
 * PageVisible and SetVisibleCore also move the bar's selection. C1OutPages is the bar's page
 * collection: it accepts only pages, adjusts the selection on add and remove, and forwards batch
 * updates to the bar once initialization is over.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	using C1.Win.CalviNix.Localization;

	#region C1OutPage
	/// <summary>
	/// C1OutPage class.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(C1.Win.CalviNix.Design.C1OutPageDesigner))]
	[System.ComponentModel.DesignerCategory("Form")]
	[Serializable]
	public class C1OutPage : Panel
	{
		#region ** C1OutPageControlCollection
		/// <summary>
		/// Collection of the child controls of a page.
		/// </summary>
		public class C1OutPageControlCollection : System.Windows.Forms.Control.ControlCollection
		{
			/// <summary>
			/// Creates a new instance of C1OutPageControlCollection.
			/// </summary>
			/// <param name="owner">The page that owns the collection.</param>
			public C1OutPageControlCollection(C1OutPage owner)
				: base(owner)
			{
			}

			/// <summary>
			/// Adds the specified control to the control collection.
			/// </summary>
			/// <param name="value">The control to add.</param>
			public override void Add(System.Windows.Forms.Control value)
			{
				// Refuses to nest a page inside another page. Every other control goes on to the
				// base collection, including a C1ToolBar, which ToolBar looks for.
				if (value is C1OutPage)
					throw new ArgumentException(Strings.OutBarOutPageOnOutPage);

				base.Add (value);
			}
		}
		#endregion

		#region ** fields

		/// <summary>
		/// Width of the title text, stored and read back through TextWidth. Nothing in this class
		/// computes it.
		/// </summary>
		private int _textWidth;
		/// <summary>
		/// Explicitly assigned image. When it is non-null, the Image getter returns it in
		/// preference to the ImageList entry at _imageIndex.
		/// </summary>
		private Image _image;

		/// <summary>
		/// Changing this flag refreshes the whole parent, not just this page's title.
		/// </summary>
		private bool _ownerDraw;
		
		// painting zones
		private Rectangle _titleRect = Rectangle.Empty;
		/// <summary>
		/// PageGroupOverlay reads this rectangle's height to size the overlay, and its bottom minus
		/// top as the starting y of the titles on a downward slide.
		/// </summary>
		private Rectangle _pageRect = Rectangle.Empty;
		
		// title's parts
		private Rectangle _txtRect = Rectangle.Empty;
		/// <summary>
		/// An empty text or image rectangle makes DrawTitleText or DrawTitleImage return without
		/// drawing anything.
		/// </summary>
		private Rectangle _imgRect = Rectangle.Empty;

		// visual attributes
		private int _titleHeight;
		/// <summary>
		/// Color.Empty means the page has no color of its own. The BackColor getter then falls back
		/// to the bar's color, or to the system Control color when the page has no bar.
		/// </summary>
		private Color _backColor = Color.Empty;
		/// <summary>
		/// -1 means no ImageList image. The ImageIndex setter maps any negative value to -1, and
		/// assigning a non-null Image resets it to -1.
		/// </summary>
		private int _imageIndex = -1;
		/// <summary>
		/// Declared visibility. EffectiveVisible can still report true in design mode.
		/// </summary>
		private bool _pageVisible = true;

		// fully expanded page position
		private int _absTop;
		/// <summary>
		/// These two values are only read and written through AbsoluteTop and AbsoluteBottom; this
		/// class never uses them itself.
		/// </summary>
		private int _absBottom;
		#endregion

		#region ** ctor

		/// <summary>
		/// Creates a new instance of C1OutPage.
		/// </summary>
		public C1OutPage()
		{
			// Scrolling is turned off at construction. AutoScroll is sealed and hidden from the
			// designer further down.
			this.AutoScroll = false;
		}
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when the PageVisible property changes.
		/// </summary>
		[
		C1Description("C1OutPage.PageVisibleChanged", "Occurs when the PageVisible property changes."),
		C1Category("Property Changed"),
		]
		public event EventHandler PageVisibleChanged;

		/// <summary>
		/// Occurs when the tooltip text changes.
		/// </summary>
		[
		C1Description("C1OutPage.ToolTipTextChanged", "Occurs when the tooltip text changes."),
		C1Category("Property Changed"),
		]
		public event EventHandler ToolTipTextChanged;

		#endregion

		#region ** Internals

		/// <summary>
		/// The layout accessors below store plain values with no checks, and setting them triggers
		/// no repaint, so whoever changes them must also invalidate.
		/// </summary>
		internal Rectangle CaptionRect
		{
			get { return _titleRect; }
			set { _titleRect = value; }
		}

		internal Rectangle PageRect
		{
			get { return _pageRect; }
			set { _pageRect = value; }
		}

		internal Rectangle TextRect
		{
			get { return _txtRect; }
			set { _txtRect = value; }
		}

		internal Rectangle ImageRect
		{
			get { return _imgRect; }
			set { _imgRect = value; }
		}

		/// <summary>
		/// PageGroupOverlay uses this height to step from one title row to the next.
		/// </summary>
		internal int TitleHeight
		{
			get { return _titleHeight; }
			set { _titleHeight = value; }
		}

		internal int TextWidth 
		{
			get { return _textWidth; }
			set { _textWidth = value; }
		}

		internal int AbsoluteTop 
		{
			get { return _absTop; }
			set { _absTop = value; }
		}

		internal int AbsoluteBottom
		{
			get { return _absBottom; }
			set { _absBottom = value; }
		}


		/// <summary>
		/// Forwards to ToolBarAddIn.FirstVisibleIndex. With no add-in the getter yields 0 and the
		/// setter does nothing.
		/// </summary>
		internal int AddInHeight
		{
			get { return ToolBarAddIn != null ? ToolBarAddIn.FirstVisibleIndex : 0; }
			set
			{
				if (ToolBarAddIn != null)
					ToolBarAddIn.FirstVisibleIndex = value;
			}
		}

		/// <summary>
		/// True when there is no add-in at all, or when the add-in reports that all its items fit.
		/// </summary>
		internal bool AddInVisible
		{
			get
			{
				return ToolBarAddIn == null || ToolBarAddIn.AllFit;
			}
		}

		internal C1ToolBar ToolBar
		{
			get
			{
				// A toolbar counts only when it is the page's sole child. With any second control,
				// this returns null, so AddInHeight reads 0 and AddInVisible reads true.
				if (Controls.Count == 1 && Controls[0] is C1ToolBar)
					return Controls[0] as C1ToolBar;

				return null;
			}
		}

		internal ToolBarAddIn ToolBarAddIn
		{
			get
			{
				// This is an explicit cast: a null BarAddIn gives null, while an add-in of another
				// type throws InvalidCastException.
				if (ToolBar != null)
					return (ToolBarAddIn)((IBarInternal)ToolBar).BarAddIn;

				return null;
			}
		}

		#endregion

		#region ** design-time text

		/// <summary>
		/// Digits used to locate the numeric suffix of the component name.
		/// </summary>
		static char[]	s_digits = new char[]{'0','1','2','3','4','5','6','7','8','9'};
		/// <summary>
		/// Derives a default caption from the Name property. It strips a leading "c1" in any case,
		/// then formats the text from the first digit onward with DsgnPageNameFmt. For example,
		/// "c1OutPage3" becomes "OutPage3", whose first digit is at index 7, giving "3". Without
		/// the strip, the '1' of "c1" would be found first, giving "1OutPage3".
		/// </summary>
		internal void SetDesignText()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this)["Name"];
			if(prop != null && prop.PropertyType == typeof(string))
			{
				string name = (string)prop.GetValue(this);
				if (name != null && name.ToLower().StartsWith("c1"))
					name = name.Substring(2);

				if(name != null)
				{
					int ndx = name.IndexOfAny(s_digits);
					if(ndx >= 0)
						this.Text = string.Format(Strings.DsgnPageNameFmt, name.Substring(ndx));
				}
			}
			// When the name has no digit, Text is left as it was. If it is still null or empty,
			// the 'X' placeholder is formatted in.
			if (string.IsNullOrEmpty(this.Text))
				this.Text = string.Format(Strings.DsgnPageNameFmt, 'X');
		}


		#endregion

		#region ** public properties

		/// <summary>
		/// Gets or sets the value indicating whether the page is visible.
		/// </summary>
		[
		C1Description("C1OutPage.PageVisible", "Gets or sets the value indicating whether the page is visible."),
		DefaultValue(true),
		C1Category("Behavior")
		]
		public bool PageVisible
		{
			get
			{
				return _pageVisible;
			}
			set
			{
				// Only a real change raises the event and touches the bar's selection and layout.
				if (_pageVisible != value)
				{
					_pageVisible = value;
					this.OnPageVisibleChanged(EventArgs.Empty);
					C1OutBar bar = Parent as C1OutBar;
					if (bar != null)
					{
						// When nothing is selected and this page becomes visible, it becomes the
						// selection. When the selected page is hidden, the selection moves to
						// index 0.
						if (bar.SelectedIndex == -1 && _pageVisible)
							bar.SelectedPage = this;
						else if (bar.SelectedPage == this && !_pageVisible)
							bar.SelectedIndex = 0;
						// Relayout is requested only when the page sits on a C1OutBar.
						this.InvalidatePreferredSize();
					}
				}
			}
		}

		internal bool EffectiveVisible
		{
			get
			{
				C1OutBar outbar = this.Parent as C1OutBar;
				// In design mode with ShowInvisibleItems on, hidden pages still count as visible.
				// PageGroupOverlay uses this flag to decide which titles to paint.
				if (outbar != null && outbar.IsDesignMode && outbar.ShowInvisibleItems)
					return true;
				return _pageVisible;
			}
		}

		///<exclude/>
		[Browsable(false)]
		public Rectangle CaptionBounds
		{
			get {return CaptionRect;}
		}

		/// <summary>
		/// Gets or sets the caption of the page.
		/// </summary>
		[
		Browsable(true),
		C1Description("C1OutPage.Text", "Gets or sets the caption of the page."),
		C1Category("Appearance"),
		Localizable(true),
		DefaultValue("")
		]
		public override string Text
		{
			get {return base.Text;}
			set 
			{
				base.Text = value;
				// Only the title area of the parent is invalidated; the page body is not repainted
				// here.
				if (this.Parent != null)
					this.Parent.Invalidate(_titleRect);
			}
		}
		
		///<exclude/>
		[Browsable(false)]
		public bool Pressed
		{
			get
			{
				// Pressed and hot states are tracked by the bar, so outside a C1OutBar both read
				// false.
				return Parent is C1OutBar && ((C1OutBar)Parent).IsPressed(this);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the title of this page is owner-drawn.
		/// </summary>
		[
		C1Description("C1OutPage.OwnerDraw", "Gets or sets the value indicating whether the title of this page is owner-drawn."),
		DefaultValue(false)
		]
		public bool OwnerDraw
		{
			get
			{
				return _ownerDraw;
			}
			set
			{
				// Refresh repaints the parent at once, rather than only invalidating it.
				if (_ownerDraw != value)
				{
					_ownerDraw = value;
					if (this.Parent != null)
						this.Parent.Refresh();
				}
			}
		}

		///<exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(DockStyle.None)
		]
		public new DockStyle Dock
		{
			// Docking is pinned to None: the getter returns a constant and the setter discards the
			// value.
			get
			{
				return DockStyle.None;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets if the page IsSelected.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsSelected
		{
			get
			{
				return Parent is C1OutBar && ((C1OutBar)Parent).SelectedPage == this;
			}
		}

		/// <summary>
		/// Gets if the page is Hot.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool IsHot
		{
			get
			{
				return Parent is C1OutBar && ((C1OutBar)Parent).IsHot(this);
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text for the page.
		/// </summary>
		[
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Description("C1OutPage.ToolTipText", "Gets or sets the tooltip text for the page."),
		C1Category("Appearance"),
		Localizable(true),
		DefaultValue("")
		]
		public string ToolTipText
		{
			get { return _toolTipText; }
			set 
			{
				// Null is stored as an empty string, so the getter never returns null.
				if (_toolTipText != value)
				{
					_toolTipText = (value == null) ? String.Empty : value;
					this.OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}
		private string _toolTipText = string.Empty;

		/// <summary>
		/// Gets or sets the index of the page image in the outbar's ImageList.
		/// </summary>
		[
		C1Description("C1OutPage.ImageIndex", "Gets or sets the index of the page image in the outbar's ImageList."),
		C1Category("Appearance"),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(-1),
		Editor(typeof(C1.Win.CalviNix.Design.OutPageImageIndexEditor), 
		typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(System.ComponentModel.RefreshProperties.All)
		]
		public int ImageIndex
		{
			get {return _imageIndex;}
			set 
			{
				// A negative value collapses to -1 without a relayout. A non-negative value is
				// stored and triggers a relayout even when it is unchanged. An explicit Image is
				// not cleared here, so it still wins in the getter.
				if (value >= 0)
				{
					_imageIndex = value;
					this.InvalidatePreferredSize();
				}
				else
					_imageIndex = -1;
			}
		}

		/// <summary>
		/// Gets or sets the page image.
		/// </summary>
		[
		C1Description("C1OutPage.Image", "Gets or sets the page image."),
		C1Category("Appearance"),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public Image Image
		{
			get
			{
				// Resolution order is the explicit image, then the bar's ImageList entry when the
				// index is in range, else null. For example, index 5 with 3 images in the list
				// returns null.
				if (_image != null)
					return _image;

				C1OutBar bar = this.Parent as C1OutBar;
				if (bar != null && bar.ImageList != null
					&& _imageIndex >= 0 && _imageIndex < bar.ImageList.Images.Count)
					return bar.ImageList.Images[_imageIndex];
				return null;
			}
			set
			{
				if (_image != value)
				{
					_image = value;
					// Assigning a non-null image drops the index. Assigning null leaves the index
					// as it is, so an ImageList image can show again.
					if (_image != null)
						_imageIndex = -1;

					this.InvalidatePreferredSize();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeImage()
		{
			// Only an explicit image is serialized; an ImageList image is kept through ImageIndex.
			return _image != null;
		}

		/// <exclude/>
		protected void ResetImage()
		{
			// Going through the setter also triggers the bar's relayout.
			this.Image = null;
		}

		/// <exclude/>
		public override Color BackColor
		{
			get
			{
				if (!_backColor.IsEmpty)
					return _backColor;

				C1OutBar bar = this.Parent as C1OutBar;
				if (bar != null)
					return bar.BackColor;

				return Color.FromKnownColor(KnownColor.Control);
			}
			set
			{
				// Both the base and _backColor keep the value. A non-empty _backColor marks the
				// color as explicitly set for ShouldSerializeBackColor and for the getter.
				base.BackColor = value;
				_backColor = value;
			}
		}

		/// <exclude/>
		public new void ResetBackColor()
		{
			// Emptying _backColor restores the fallback chain in the getter.
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		/// <exclude/>
		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public sealed override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			set
			{
				base.AutoScrollMargin = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				base.AutoScrollMinSize = value;
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Localizable(false)]
		public override AutoSizeMode AutoSizeMode
		{
			// The mode is pinned to GrowOnly, and the setter discards assignments.
			get { return AutoSizeMode.GrowOnly; }
			set {}
		}


		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				base.MaximumSize = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				base.MinimumSize = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Size PreferredSize
		{
			get
			{
				return base.PreferredSize;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <exclude/>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler AutoSizeChanged
		{
			add
			{
				base.AutoSizeChanged += value;
			}
			remove
			{
				base.AutoSizeChanged -= value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DockChanged
		{
			add
			{
				base.DockChanged += value;
			}
			remove
			{
				base.DockChanged -= value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler LocationChanged
		{
			add
			{
				base.LocationChanged += value;
			}
			remove
			{
				base.LocationChanged -= value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}


		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler VisibleChanged
		{
			add
			{
				base.VisibleChanged += value;
			}
			remove
			{
				base.VisibleChanged -= value;
			}
		}

		/// <exclude/>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event ScrollEventHandler Scroll
		{
			add { base.Scroll += value; }
			remove { base.Scroll -= value; }
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Raises the ToolTipTextChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnToolTipTextChanged(EventArgs e)
		{
			if (ToolTipTextChanged != null)
				ToolTipTextChanged(this, e);
		}

		/// <summary>
		/// Overrides Control.OnEnabledChanged.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// The title is repainted so that DrawTitleText can switch between normal and disabled
			// text.
			if (this.Parent != null)
				this.Parent.Invalidate(_titleRect);
			base.OnEnabledChanged(e);
		}

		///<exclude/>
		protected override ControlCollection CreateControlsInstance()
		{
			// Installs the collection that rejects nested pages.
			return new C1OutPageControlCollection(this);
		}

		///<exclude/>
		protected override void OnParentChanged(EventArgs e)
		{
			// A page may only be parented by a C1OutBar or a PageGroupOverlay. A null parent,
			// which happens on removal, is allowed.
			if (this.Parent != null && !(this.Parent is C1OutBar) && ! (this.Parent is PageGroupOverlay))
			{
				throw new ArgumentException(Strings.OutPageNotOnOutBar);
			}
			base.OnParentChanged(e);
		}

		///<exclude/>
		protected override void SetVisibleCore(bool value)
		{
			C1OutBar bar = Parent as C1OutBar;
			// Showing or hiding the control is turned into a selection change, except while the
			// bar animates a selection or in design mode. In those cases only the base visibility
			// changes.
			if (bar != null && !bar.IsAnimatingSelection && !DesignMode)
			{
				if (value)
				{
					if (bar.SelectedPage != this)
						bar.SelectedPage = this;
				}
				else if (bar.SelectedPage == this)
				{
					// if current is visible/expanded, select the next/prev page
					int delta = (bar.SelectedIndex == bar.Pages.Count - 1) ? -1 : 1;
					// Hiding the last page selects the previous one; otherwise the next one is
					// selected. For example, with 4 pages, selected index 3 goes to 2 and selected
					// index 1 goes to 2.
					bar.SelectedIndex += delta;
				}
			}
			// The base visibility changes only after the selection has been adjusted.
			base.SetVisibleCore(value);
		}
		#endregion

		#region ** overrideables
		/// <exclude/>
		protected virtual void OnPageVisibleChanged(EventArgs e)
		{
			if (PageVisibleChanged != null)
				PageVisibleChanged(this, e);
		}

		///<exclude/>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The renderer gets a chance only when the clip touches the client area. When it
			// reports that it drew, the base painting is skipped; otherwise, for example when a
			// background image is set, the base paints.
			if (e.ClipRectangle.IntersectsWith(this.ClientRectangle))
			{
				C1OutBar outbar = this.Parent as C1OutBar;
				if (outbar != null && outbar.Renderer.DrawPageBackground(this, e.Graphics, this.ClientRectangle))
					return;
			}
			base.OnPaintBackground(e);
		}


		#endregion

		#region ** privates
		private void InvalidatePreferredSize()
		{
			C1OutBar bar = this.Parent as C1OutBar;
			// Does nothing when the page is not on a C1OutBar.
			if (bar != null)
				bar.RefreshLayout();
		}
		#endregion
	}
	#endregion

	#region C1OutPages
	/// <summary>
	/// C1OutPages class.
	/// </summary>
	[ListBindable(false)]
	[Editor(typeof(C1.Win.CalviNix.Design.C1OutPagesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class C1OutPages : PagedControlsCollectionBase
	{
		internal C1OutPages(C1OutBar owner) : base(owner)
		{
		}

		internal C1OutBar OutBar
		{
			// Null when the owner is not a C1OutBar. BeginUpdate and EndUpdate use it directly.
			get {return Owner as C1OutBar;}
		}

		///<exclude/>
		protected internal override Control check_page(Object o)
		{
			// Any object that is not a page throws CalviNixException. A page has its control
			// created before it is returned for insertion.
			C1OutPage page = o as C1OutPage;
			if (!(o is C1OutPage))
				throw new CalviNixException(Strings.OnlyOutPagesInOutPages);
			page.CreateControl();
			return page;
		}

		///<exclude/>
		protected internal override void OnPageAdded(Control page)
		{
			// While the bar is initializing, both selection and refresh are skipped. Otherwise,
			// the first page added to a bar with no selection becomes selected.
			C1OutBar bar = Owner as C1OutBar;
			if (bar != null && !bar.IsInitializing)
			{
				if (bar.SelectedPage == null)
					bar.SelectedPage = page as C1OutPage;
				bar.Refresh();
			}
		}

		///<exclude/>
		protected internal override void OnPageRemoved(Control page, int pageIdx)
		{
			C1OutBar bar = Owner as C1OutBar;
			if (bar != null && !bar.IsDisposing)
			{
				// Keeps the same page selected when an earlier page is removed, then clamps to the
				// last index. For example, with selected index 3, removing index 1 gives 2. With 3
				// pages and index 2 selected, removing index 2 leaves Count 2, so the selection
				// becomes 1. Removing the only page gives -1.
				if (bar.SelectedIndex > pageIdx)
					bar.SelectedIndex = bar.SelectedIndex - 1;
				if (bar.SelectedIndex >= this.Count)
					bar.SelectedIndex = this.Count - 1;
				bar.Refresh();
			}
		}

		///<exclude/>
		protected internal override void BeginUpdate()
		{
			// Batch updates reach the bar only after initialization has finished.
			if (!this.OutBar.IsInitializing)
				this.OutBar.BeginUpdate();
		}

		///<exclude/>
		protected internal override void EndUpdate()
		{
			if (!this.OutBar.IsInitializing)
				this.OutBar.EndUpdate();
		}

		/// <summary>
		/// Gets or sets a page in the collection by its index.
		/// </summary>
		public new C1OutPage this [int index]
		{
			get {return get_page(index) as C1OutPage;}
			set {set_page(value, index);}
		}

		/// <summary>
		/// Gets a page in the collection by its key (TabName property).
		/// </summary>
		public C1OutPage this [string key]
		{
			get
			{
				// A null or empty key, or a key with no match, yields null.
				if(!string.IsNullOrEmpty(key))
				{
					int ndx = IndexOfKey(key);
					if(ndx >= 0)
						return this[ndx];
				}
				return null;
			}
		}


		/// <summary>
		/// Get the page index for the specified key (TabName property).
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <returns>The index of the item found (-1 if not found.)</returns>
		public int IndexOfKey(string key)
		{
			// Compares the key with each page's Name, ordinal and ignoring case; the first match
			// wins. For example, "OUTPAGE1" finds a page named "outPage1".
			if(!string.IsNullOrEmpty(key))
				for(int i = 0; i < this.Count; ++i)
					if(string.Compare(this[i].Name, key, (StringComparison.OrdinalIgnoreCase)) == 0)
						return i;
			return -1;
		}
	}
	#endregion
}
