using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A page in <see cref="C1OutBar" />.
	/// </summary>
	[Serializable]
	[System.ComponentModel.Designer("C1.Win.CalviNix.Design.C1OutPageDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
	[System.ComponentModel.DesignerCategory("Form")]
	[System.ComponentModel.ToolboxItem(false)]
	public class C1OutPage : Panel
	{
		/// <summary>
		/// Only ASCII digits are matched, so SetDefaultText keeps the numeric suffix of a name such
		/// as "c1OutPage3" and never stops at other Unicode digits.
		/// </summary>
		private static readonly char[] s_digits = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};

		/// <summary>
		/// The collection of controls hosted in a <see cref="C1OutPage"/>.
		/// </summary>
		public class C1OutPageControlCollection : ControlCollection
		{
			/// <summary>
			/// The class constructor.
			/// </summary>
			/// <param name="owner">Associated <see cref="C1OutPage"/>.</param>
			public C1OutPageControlCollection(C1OutPage owner)
				: base(owner)
			{
			}
			/// <summary>
			/// Adds a specific control to the collection.
			/// </summary>
			/// <param name="value">The <see cref="Control" /> to add to the collection.</param>
			///	<exception cref="ArgumentException">The control specified to add is a <see cref="C1OutPage"/>.</exception>
			public override void Add(Control value)
			{
				// A page inside a page is rejected here, so pages can only be nested one level
				// deep under the bar.
				if (value is C1OutPage)
				{
					throw new ArgumentException(CommandStrings.Strings.OutBarOutPageOnOutPage);
				}

				base.Add (value);
			}
		}

		/// <summary>
		/// The geometry fields below hold layout results. Only this class's setters write them, and
		/// nothing in this class computes them.
		/// </summary>
		private int _textWidth;
		private System.Drawing.Image _image;
		private Rectangle _titleRect = Rectangle.Empty;
		private Rectangle _pageRect = Rectangle.Empty;
		private Rectangle _txtRect = Rectangle.Empty;
		private Rectangle _imgRect = Rectangle.Empty;
		private bool _ownerDraw;
		private Color _backColor = Color.Empty;
		private int _imageIndex = -1;
		private int _titleHeight;
		private int _absTop;
		private int _absBottom;
		private bool _pageVisible = true;

		private string _toolTipText = String.Empty;

		/// <summary>
		/// The class constructor.
		/// </summary>
		public C1OutPage()
		{
			// Set through the sealed override, which hides AutoScroll from the designer. The page
			// starts without scrollbars.
			AutoScroll = false;
		}
		/// <summary>
		/// Occurs when the PageVisible property changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1OutPage.PageVisibleChanged", "Occurs when the PageVisible property changes."),
		C1Category(typeof(CommandStrings), "Property Changed")
		]
		public event System.EventHandler PageVisibleChanged;
		/// <summary>
		/// Occurs when the tooltip text changes.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1OutPage.ToolTipTextChanged", "Occurs when the tooltip text changes."),
		C1Category(typeof(CommandStrings), "Property Changed")
		]
		public event System.EventHandler ToolTipTextChanged;
		
		internal Rectangle TitleRect
		{
			get
			{
				return _titleRect;
			}
			set
			{
				_titleRect = value;
			}
		}
		internal Rectangle PageRect
		{
			get
			{
				return _pageRect;
			}
			set
			{
				_pageRect = value;
			}
		}
		internal Rectangle TextRect
		{
			get
			{
				return _txtRect;
			}
			set
			{
				_txtRect = value;
			}
		}
		internal Rectangle ImgRect
		{
			get
			{
				return _imgRect;
			}
			set
			{
				_imgRect = value;
			}
		}
		internal int TitleHeight
		{
			get
			{
				return _titleHeight;
			}
			set
			{
				_titleHeight = value;
			}
		}
		internal int TextWidth
		{
			get
			{
				return _textWidth;
			}
			set
			{
				_textWidth = value;
			}
		}
		internal int AbsTop
		{
			get
			{
				return _absTop;
			}
			set
			{
				_absTop = value;
			}
		}
		internal int AbsBottom
		{
			get
			{
				return _absBottom;
			}
			set
			{
				_absBottom = value;
			}
		}
		/// <summary>
		/// Without a single hosted toolbar this reads as 0 and writes are dropped.
		/// </summary>
		internal int FirstVisibleButtonIdx
		{
			get
			{				
				return AddIn != null ? AddIn.FirstVisibleButtonIdx : 0;
			}
			set
			{				
				if (AddIn != null)	
					AddIn.FirstVisibleButtonIdx = value;
			}
		}
		/// <summary>
		/// With no toolbar this reports true, as if every button were already in view.
		/// </summary>
		internal bool IsLastButtonVisible
		{
			get
			{
				return AddIn == null || AddIn.IsLastButtonVisible;
			}
		}

		internal C1ToolBar Bar
		{
			get 
			{ 
				// A toolbar counts only when it is the page's sole child. With a second control of
				// any kind, Bar, AddIn and the members built on them fall back to their no-toolbar
				// values.
				return Controls.Count == 1 && Controls[0] is C1ToolBar ? (C1ToolBar)Controls[0] : null;
			}
		}

		internal ToolBarAddIn AddIn
		{
			get 
			{ 
				return Bar != null ? (ToolBarAddIn)((IBarInternal)Bar).BarAddIn : null;
			}
		}

		/// <summary>
		/// Derives a caption from the Name property. Example: "c1OutPage3" loses "c1" (matched
		/// case-insensitively), the text from the first digit on is "3", and that is formatted into
		/// DsgnPageNameFmt. A name with no digit leaves Text unchanged.
		/// </summary>
		internal void SetDefaultText()
		{
			PropertyDescriptor prop =
				TypeDescriptor.GetProperties(this)["Name"];
			if (prop != null && prop.PropertyType == typeof(string))
			{
				string name = (string)prop.GetValue(this);
				if (name != null)
				{
					if (name.ToLower().StartsWith("c1"))
						name = name.Substring(2);
					if (name != null)
					{
						int idx = name.IndexOfAny(s_digits);
						if (idx >= 0)
						{
							Text = string.Format(CommandStrings.Strings.DsgnPageNameFmt, name.Substring(idx));
						}
					}
				}
			}
			// This fallback applies whenever Text is still empty, including when the name gave no
			// digits.
			if (string.IsNullOrEmpty(Text))
			{
				Text = string.Format(CommandStrings.Strings.DsgnPageNameFmt, 'X');
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the page is visible.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1OutPage.PageVisible", "Gets or sets the value indicating whether the page is visible."),
		C1Category(typeof(CommandStrings), "Behavior"),
		DefaultValue(true)
		]
		public bool PageVisible
		{
			get { return _pageVisible; }
			set
			{
				// A repeated value returns early, so no event and no relayout happen.
				if (_pageVisible == value)
					return;
				_pageVisible = value;
				// Listeners are notified before the bar's selection is adjusted. Inside the
				// handler, SelectedPage may still be this hidden page.
				OnPageVisibleChanged(EventArgs.Empty);
				C1OutBar bar = Parent as C1OutBar;
				if (bar != null)
				{
					// A bar with no selection selects the first page that becomes visible. Hiding
					// the selected page moves selection to index 0.
					if (bar.SelectedIndex == -1 && _pageVisible)
					{
						bar.SelectedPage = this;
					}
					else if (bar.SelectedPage == this && !_pageVisible)
					{
						bar.SelectedIndex = 0;
					}
					UpdateParent();
				}
			}
		}

		internal bool IsPageVisible
		{
			get
			{
				C1OutBar bar = Parent as C1OutBar;
				// In design mode with ShowInvisibleItems, a hidden page still reports visible so
				// it can be edited. Everywhere else the PageVisible value is used.
				return bar != null && bar.IsDesignMode && bar.ShowInvisibleItems
					? true : _pageVisible;
			}
		}

		/// <summary>
		/// Gets the rectangle representing the caption button area of the page.
		/// </summary>
		[
			Browsable (false)
		]
		public Rectangle CaptionBounds
		{
			get
			{
				return _titleRect;
			}
		}
		/// <summary>
		/// Gets or sets the caption of the page.
		/// </summary>
		[
		Browsable (true),
		Localizable (true),
		C1Description(typeof(CommandStrings), "C1TopicPage.Text", "Gets or sets the caption of the page."),
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue ("")
		]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// Only the caption area of the bar is repainted, because the text is drawn in the
				// header, not in the page body.
				if (Parent != null)
					Parent.Invalidate(_titleRect);
			}
		}
		/// <summary>
		/// Gets the value indicating whether the page's caption button is pressed (the left mouse button is being pressed while the mouse cursor is over the caption button).
		/// </summary>
		[
			Browsable (false)
		]
		public bool Pressed
		{
			get
			{
				return Parent is C1OutBar && ((C1OutBar)Parent).IsPressed(this);
			}
		}
		/// <summary>
        /// Gets or sets the value indicating whether the title of this page is ownerdraw.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1OutPage.OwnerDraw", "Gets or sets the value indicating whether the title of this page is owner-drawn."),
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
				if (_ownerDraw != value)
				{
					_ownerDraw = value;
					// Refresh repaints the whole bar synchronously, since owner drawing can change
					// every header.
					if (Parent != null)
						Parent.Refresh();
				}
			}
		}
		/// <summary>
		/// Unsupported property.
		/// </summary>
		[
			Browsable (false),
			EditorBrowsable (EditorBrowsableState.Never),
			DefaultValue (DockStyle.None)
		]
		public new DockStyle Dock
		{
			get
			{
				// Docking is fixed to None and assignments are ignored, because the bar positions
				// its pages itself.
				return DockStyle.None;
            }
            set
            {
            }
        }
		/// <summary>
		/// Gets the value indicting whether the page is selected.
		/// </summary>
		[
		Browsable (false), 
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
		]
		public bool IsSelected
		{
			get
			{
				return Parent is C1OutBar && ((C1OutBar)Parent).SelectedPage == this;
			}
		}

		/// <summary>
		/// Gets the value indicting whether the page is hot.
		/// </summary>
		[
		Browsable (false), 
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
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
		Browsable (true),
		Localizable (true),
		EditorBrowsable (EditorBrowsableState.Always),
		C1Description(typeof(CommandStrings), "C1OutPage.ToolTipText", "Gets or sets the tooltip text for the page."),
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue ("")
		]
		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
			set
			{
				if (_toolTipText != value)
				{
					// A null value is stored as an empty string, so the getter never returns null.
					_toolTipText = value == null ? string.Empty : value;
					OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the index of the page image in the outbar's ImageList.
		/// </summary>
		[
		EditorBrowsable (EditorBrowsableState.Always),
		Editor("C1.Win.CalviNix.Design.OutPageImageIndexEditor, C1.Win.CalviNix.4.Design", typeof(System.Drawing.Design.UITypeEditor)),
		RefreshProperties(RefreshProperties.All),
		C1Description(typeof(CommandStrings), "C1OutPage.ImageIndex", "Gets or sets the index of the page image in the outbar's ImageList."),
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue (-1)
		]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set 
			{
				// A negative value is normalized to -1 without a relayout. A non-negative value
				// triggers a relayout even when it lies beyond the ImageList.
				if (value >= 0)
				{
					_imageIndex = value;
					UpdateParent();
				}
				else
				{
					_imageIndex = -1;
				}
			}
		}
		/// <summary>
		/// Gets or sets the page image.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1OutPage.Image", "Gets or sets the page image."),
		C1Category(typeof(CommandStrings), "Appearance"),
		EditorBrowsable (EditorBrowsableState.Always)
		]
		public Image Image
		{
			get
			{
				// An explicitly assigned image always takes precedence over ImageIndex.
				if (_image != null)
					return _image;

				C1OutBar bar = Parent as C1OutBar;
        
				// An index outside the bar's ImageList yields null rather than an exception.
				if (bar != null && bar.ImageList != null && _imageIndex >= 0 && _imageIndex < bar.ImageList.Images.Count)
				{
					return bar.ImageList.Images[_imageIndex];
				}
				return null;
			}
			set 
			{
				if (_image != value) 
				{
					_image = value;
					if (_image != null)
					{
						// Assigning an image clears the index, so the two sources are never both
						// set. Assigning null leaves the index at -1.
						_imageIndex = -1;
					}
					UpdateParent(); 
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="Image" /> property should be persisted.
		/// </summary>
		/// <returns><b>True</b> if the <see cref="Image" /> needs to be persisted; otherwise, <b>false</b>.</returns>
		protected bool ShouldSerializeImage()
		{
			// Only an explicitly assigned image is persisted. An image resolved from the ImageList
			// is rebuilt from ImageIndex.
			return _image != null;
		}
		/// <summary>
		/// Resets the <see cref="C1OutPage.Image" /> property.
		/// </summary>
		protected void ResetImage()
		{
			Image = null;
		}
		/// <summary>
		/// Returns or sets the background color for the page.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				// An empty color means "inherit": the page uses the bar's color, or
				// SystemColors.Control when it has no bar. Setting Color.Empty returns it to
				// inheriting.
				if (!_backColor.IsEmpty)
					return _backColor;
				if (Parent is C1OutBar)
				   return ((C1OutBar)Parent).BackColor;
				return SystemColors.Control;
			}
			set
			{
				base.BackColor = value;
				_backColor = value;
			}
		}
		/// <summary>
		/// Resets the <see cref="BackColor" /> to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			_backColor = Color.Empty;
			base.ResetBackColor();
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="BackColor" /> property needs to be serialized.
		/// </summary>
		/// <returns>True if the back color of the page has been modified; otherwise, false.</returns>
		protected bool ShouldSerializeBackColor()
		{
			// Only a color assigned directly to the page is serialized. An inherited one is not.
			return !_backColor.IsEmpty;
		}

		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false),
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public override AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public sealed override bool AutoScroll
		{
			get { return base.AutoScroll; }
			set { base.AutoScroll = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new Size AutoScrollMargin
		{
			get { return base.AutoScrollMargin; }
			set { base.AutoScrollMargin = value; }
        }
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new Size AutoScrollMinSize
		{
			get { return base.AutoScrollMinSize; }
			set { base.AutoScrollMinSize = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
			EditorBrowsable (EditorBrowsableState.Never),
			Localizable (false)
		]
		public override AutoSizeMode AutoSizeMode
		{
			// Always reports GrowOnly and ignores assignments.
			get { return AutoSizeMode.GrowOnly; }
			set { }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public override Size MaximumSize
		{
			get { return base.MaximumSize; }
			set { base.MaximumSize = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public override Size MinimumSize
		{
			get { return base.MinimumSize; }
			set { base.MinimumSize = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new Size PreferredSize
		{
			get { return base.PreferredSize; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[
			Browsable (false), 
			DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
			EditorBrowsable (EditorBrowsableState.Never)
		]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler AutoSizeChanged
		{
			add { base.AutoSizeChanged += value; }
			remove { base.AutoSizeChanged -= value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler DockChanged
		{
			add { base.DockChanged += value; }
			remove { base.DockChanged -= value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler LocationChanged
		{
			add { base.LocationChanged +=value ;  }
			remove { base.LocationChanged -= value; }
		}
        /// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler TabIndexChanged
		{
			add { base.TabIndexChanged +=value ;  }
			remove { base.TabIndexChanged -= value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler TabStopChanged
		{
			add { base.TabStopChanged +=value ;  }
			remove { base.TabStopChanged -= value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.EventHandler VisibleChanged
		{
			add { base.VisibleChanged +=value ;  }
			remove { base.VisibleChanged -= value; }
		}
		/// <summary>
		/// Not supported property.
		/// </summary>
		[Browsable (false), EditorBrowsable (EditorBrowsableState.Never)]
		public new event System.Windows.Forms.ScrollEventHandler Scroll
		{
			add { base.Scroll +=value ;  }
			remove { base.Scroll -= value; }
		}
		/// <summary>
		/// Fires the <see cref="ToolTipTextChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnToolTipTextChanged(EventArgs e)
		{
			if (ToolTipTextChanged != null)
			{
				ToolTipTextChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the EnabledChanged event.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// invalidate the title as it may be greyed when the bar is disabled:
			if (Parent != null)
				Parent.Invalidate(_titleRect);
			// The title is invalidated before the base call, so the repaint is queued before
			// EnabledChanged handlers run.
			base.OnEnabledChanged(e);
		}
		
		/// <summary>
		/// Creates a new instance of the control collection for the page.
		/// </summary>
		/// <returns>Returns the <see cref="C1OutPageControlCollection" /> object.</returns>
		protected override ControlCollection CreateControlsInstance()
		{
			return new C1OutPageControlCollection(this);
		}

		/// <summary>
		/// Helper method to throw if the parent is not OutBar.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			// OutPageMover is accepted as a temporary parent besides the bar. Any other parent
			// throws before base.OnParentChanged, so ParentChanged subscribers are not notified.
			if (Parent != null && 
				!(Parent is C1OutBar) && 
				!(Parent is OutPageMover))
			{
				throw new ArgumentException(CommandStrings.Strings.OutPageNotOnOutBar);
			}

			base.OnParentChanged (e);
		}
		
		/// <summary>
		/// This member overrides Control.SetVisibleCore.
		/// </summary>
		/// <param name="value">The desired visibility value.</param>
		protected override void SetVisibleCore(bool value)
		{
			C1OutBar bar = Parent as C1OutBar;
            // Selection is left alone while the bar is moving pages or in design mode, so those
            // operations can toggle visibility without changing the selected page.
            if (bar != null && !bar.Moving && !DesignMode)
            {
				if (value)
				{
					if (bar.SelectedPage != this)
						bar.SelectedPage = this;
				}
				else
				{
					if (bar.SelectedPage == this)
					{
						// Hiding the selected page selects its neighbour: the next one, or the
						// previous one when it is last. Example: with 3 pages, index 2 moves to 1
						// and index 0 moves to 1.
						int delta = bar.SelectedIndex == bar.Pages.Count - 1 ? -1 : 1;
						bar.SelectedIndex += delta;
					}
				}
			}

			// The selection is updated before the base call changes visibility.
			base.SetVisibleCore (value);
		}

		/// <summary>
		/// Fires the <see cref="PageVisibleChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnPageVisibleChanged(EventArgs e)
		{
			if (PageVisibleChanged != null)
				PageVisibleChanged(this, e);
		}

		/// <summary>
		/// Paints the background of the page.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (e.ClipRectangle.IntersectsWith(ClientRectangle))
			{
				C1OutBar outBar = Parent as C1OutBar;
				if (outBar != null)
				{
					// When the renderer reports that it drew the background, base painting is
					// skipped. Otherwise, or when the clip misses the client area, the standard
					// Panel background is drawn.
					if (outBar.Renderer.DrawPageBackground(this, e.Graphics, ClientRectangle))
					{
						return;
					}
				}
			}
			
			base.OnPaintBackground(e);
		}

		private void UpdateParent()
		{
			C1OutBar outBar = Parent as C1OutBar;
			// Geometry and image changes require the bar to recompute all headers. A page that is
			// not on a bar has nothing to relayout.
			if (outBar != null)
				outBar.ForceLayout();
		}
	}
}
