using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.CalviNix.Docking.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Docking.Style;

namespace C1.Win.CalviNix
{
	/// <summary>
	///     Represents a page in the control's pages collection.
	/// </summary>
	[Serializable]
	[DesignerCategory("Form")]
	[ToolboxItem(false)]
	[Designer(typeof(C1DockingTabPageDesigner))]
    public class C1DockingTabPage : Control, IDockingTabPage
	{
		#region ** fields
		internal enum PinButtonPosition
		{
			Pinned = 0,
			AutoHide = 1,
			None = 2,
		}
		const int _maxImage = 16;

		[NonSerialized]
		private C1DockingTabPages _owner;

		Image _image;
		int _imageIndex = -1;
		Rectangle _tabRect = Rectangle.Empty;
		Rectangle _imgRect = Rectangle.Empty;
		Rectangle _txtRect = Rectangle.Empty;

		Rectangle _closeRectTab = Rectangle.Empty;
		Rectangle _closeRectCaption = Rectangle.Empty;
		Rectangle _listRect = Rectangle.Empty;
		Rectangle _pinRect = Rectangle.Empty;
		int _captionHeight;
		Rectangle _captionRect = Rectangle.Empty;
		Rectangle _captionTextRect = Rectangle.Empty;
		Rectangle _captionTrailRect = Rectangle.Empty;
		bool _captionVisible;

		bool _pinOver;
		bool _pinPressed;
		bool _closeButtonCaption;
		bool _listButton;
		string _caption = string.Empty;
		string _toolTipText = string.Empty; 
		PinButtonPosition _pinButton = PinButtonPosition.None;

		bool _closeOver;
		bool _listOver;
		bool _closePressed;
		bool _listPressed;
		bool _disposing;
		bool _missIt;
		bool _mouseDownUnhandled;
		bool _tabVisible = true;
		bool _layoutPendingFlag;

		bool? _canDrag;
		int _row = 1;

		// cached drag start position
		Point _start = Point.Empty;
		Color _backColor = Color.Empty;
		Color _tabBackColor = Color.Empty;
		Color _tabBackColorSelected = Color.Empty;
		Color _tabForeColor = Color.Empty;
		Color _tabForeColorSelected = Color.Empty;
		bool _closeTabOver;
		Form _form;
		Rectangle _clientRectangle = Rectangle.Empty;

		/// <summary>
		///     Occurs when the page header is clicked.
		/// </summary>
		[C1Description("C1DockingTabPage.TabClick", "Occurs when the page header is clicked.")]
		public event EventHandler TabClick;

		private EventHandler _captionTextChangedEvent;
		private EventHandler _toolTipTextChangedEvent;
		private EventHandler _tabVisibleChangedEvent;
		#endregion
		#region ** constructor
		/// <summary>
		/// Initializes a new instance of the C1DockingTabPage class.
		/// </summary>
		public C1DockingTabPage()
		{
			// standard winforms control settings for containers:
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.ContainerControl, true);

			// The page always fills its host. The public Dock property ignores any value set on
			// it.
			base.Dock = DockStyle.Fill;
		}
		#endregion
		#region ** events
		/// <summary>
		///		Occurs when the caption text has changed.
		/// </summary>
		[C1Description("C1DockingTabPage.CaptionTextChanged", "Occurs when the caption text changes.")]
		[C1Category("Property Changed")]
		public event EventHandler CaptionTextChanged
		{
			add { _captionTextChangedEvent += value; }
			remove { _captionTextChangedEvent -= value; }
		}

		/// <summary>
		///		Occurs when the tool tip text has changed.
		/// </summary>
		[C1Description("C1DockingTabPage.ToolTipTextChanged", "Occurs when the tooltip text changes.")]
		[C1Category("Property Changed")]
		public event EventHandler ToolTipTextChanged
		{
			add { _toolTipTextChangedEvent += value; }
			remove { _toolTipTextChangedEvent -= value; }
		}

		#endregion
		#region ** collection overrides
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// void TabPage scaling: not needed and may lead to scaling of renderer info.
		}

		/// <summary>Occurs when the tab visible changed.</summary>
		[C1Description("C1DockingTabPage.TabVisibleChanged", "Occurs when the visibility of the tab changes.")]
		[C1Category("Property Changed")]
		public event EventHandler TabVisibleChanged
		{
			add { _tabVisibleChangedEvent += value; }
			remove { _tabVisibleChangedEvent -= value; }
		}

		#endregion

		#region ** properties
		/// <summary>
		///     Gets or sets the index of the page image in the control's
		///     image list. Use either ImageIndex or Image properties to set the image 
		/// </summary>
		[DefaultValue(-1), RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTabPage.ImageIndex", "Gets or sets the index of the tab image in the tab control's ImageList.")]
		[Editor(typeof(PageImageIndexEditor), typeof(UITypeEditor)), EditorBrowsable(EditorBrowsableState.Always)]
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
			set
			{
				if (value != _imageIndex)
				{
					_imageIndex = value;
					OnCaptionButtonVisibilityChanged();
				}
			}
		}

		/// <summary>
		///     Gets or sets the image associated with the page. Use either ImageIndex or Image properties to set the image 
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTabPage.Image", "Gets or sets the tab image.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Image Image
		{
			get
			{
				if (_image != null)
				{
					return _image;
				}

				// An explicit Image wins over the image list. An index outside the list bounds
				// yields null.
				if (_owner != null && _owner.OwnerDockingTab.ImageList != null && _imageIndex >= 0
					&& _imageIndex < _owner.OwnerDockingTab.ImageList.Images.Count)
				{
					return _owner.OwnerDockingTab.ImageList.Images[_imageIndex];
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
						// Setting an image clears the index, so only one image source is active at
						// a time.
						_imageIndex = -1;
					}
					OnCaptionButtonVisibilityChanged();
				}
			}
		}

		protected bool ShouldSerializeImage()
		{
			return (_image != null);
		}

		protected void ResetImage()
		{
			Image = null;
		}

		/// <summary>
		///     Gets or sets the text shown on the page and in its
		///     caption
		/// </summary>
		[Localizable(true), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Appearance")]
		[C1Description("C1DockingTabPage.Text", "Gets or sets the text shown on the tab.")]
		public override string Text
		{
			get
			{
				return base.Text;
			}

			set
			{
				base.Text = value;

				if (Visible && CaptionVisible)
				{
					Invalidate(_captionTextRect);
				}
				OnCaptionButtonVisibilityChanged();
			}
		}


		/// <summary>
		///     Resets the caption text back to an empty string
		/// </summary>
		public override void ResetText()
		{
			SetDefaultText();
		}


		/// <summary>
		///     Gets or sets the text shown in the caption. If null or empty
		///     string, the caption will show the Text property. Set this
		///     property to something else than Text to show different text
		///     in the caption
		/// </summary>
		[Localizable(true), Browsable(true)]
		[C1Category("Appearance"), EditorBrowsable(EditorBrowsableState.Always)]
		[C1Description("C1DockingTabPage.CaptionText", "Gets or sets the text in the caption area of the page. If not specified, defaults to the value of the Text property.")]
		public string CaptionText
		{
			get
			{
				// An empty stored caption means the caption follows Text.
				if (_caption == String.Empty)
				{
					return Text;
				}

				return _caption;
			}

			set
			{
				if (_caption != value)
				{
					_caption = (value == null) ? string.Empty : value;
					// A caption equal to Text is stored as empty, so it keeps following later Text
					// changes and is not serialized.
					if (_caption == Text)
					{
						_caption = string.Empty;
					}
					Invalidate(_captionRect);
					OnCaptionTextChanged(EventArgs.Empty);
				}
			}
		}

		protected bool ShouldSerializeCaptionText()
		{
			return _caption != string.Empty;
		}

		protected void ResetCaptionText()
		{
			_caption = string.Empty;
			Invalidate(_captionRect);
			OnCaptionTextChanged(EventArgs.Empty);
		}

		/// <summary>
		///     Gets or sets the dock behavior of the page 
		/// </summary>
		[DefaultValue(DockStyle.Fill), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public DockStyle Dock
		{
			get { return DockStyle.Fill; }
			set { ; }
		}

		/// <summary>
		///     Gets or sets the tool tip text for the tab
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DockingTabPage.ToolTipText", "Gets or sets the ToolTip text for the tab.")]
		[DefaultValue("")]
		[Localizable(true), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public string ToolTipText
		{
			get
			{
				return this._toolTipText;
			}
			set
			{
				if (this._toolTipText != value)
				{
					this._toolTipText = (value == null) ? String.Empty : value;
					OnToolTipTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///     Gets a value indicating whether the tab is selected.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSelected
		{
			get
			{
				if ((Parent is C1DockingTab))
				{
					return ((C1DockingTab)Parent).SelectedTab == this;
				}
				return (Parent is TabSlidePanel) && ((TabSlidePanel)Parent).IsShown && Parent.Visible
					&& ((TabSlidePanel)Parent).GetTabPage() == this;
			}
		}

		/// <summary>
		///     Gets/sets whether the tab is visible in the caption
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTabPage.TabVisible", "Gets or sets the value indicating whether the tab is visible.")]
		[DefaultValue(true)]
		public bool TabVisible
		{
			get
			{
				return _tabVisible;
			}
			set
			{
				if (_tabVisible != value)
				{
					// Hiding a tab shown in a slide panel first asks the panel to close.
					if (!value && Parent is TabSlidePanel)
					{
						(Parent as TabSlidePanel).RequestHide(true);
					}
					
                    _tabVisible = value;

					OnTabVisibleChanged(EventArgs.Empty);
					var tab = Parent as C1DockingTab;
					if (tab != null)
					{
						tab.ResetFirstVisible();

						// When the last visible tab is hidden, the whole docking tab is hidden and
						// the layout refresh is skipped.
						if (!tab.HasVisibleTabPages) 
						{
							tab.Visible = false;
							return;
						}
						if (!tab.VisibleState)
						{
							tab.Visible = true;
						}
						// The layout refresh runs after the visibility reset so the first-visible
						// tab index is recomputed from the new state.
						tab.RefreshLayout(!tab.AutoHiding, false);
					}
				}
			}
		}

		/// <summary>
		///     Gets or sets the behavior of the tab (hide or close) when CloseBox is pressed.
		///     <br/> Use <see cref="C1.Win.CalviNix.CloseTabBehavior.Close"/> to hide empty C1DockingTab when being floated.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DockingTabPage.CloseTabBehavior", "Defines behavior on C1DockingTabPage's CloseBox click.")]
		[DefaultValue(CloseTabBehavior.Close)]
		public CloseTabBehavior CloseTabBehavior { get; set; }

		/// <summary>
		///     Gets the rectangle on the tab strip area 
		///     reserved for showing the tab.
		/// </summary>
		[Browsable(false)]
		public Rectangle TabBounds { get { return _tabRect; } }

		/// <summary>
		///     Gets or sets the background color for the tab (if not for entire page) 
		/// </summary>
		public new Color BackColor
		{
			get
			{
				if (!_backColor.IsEmpty)
				{
					return _backColor;
				}
				else if (null != Owner)
				{
					return Owner.BackColor;
				}
				return SystemColors.Control;
			}
			set
			{
				base.BackColor = value;
				_backColor = value;
			}
		}

		/// <summary>
		///     Resets the BackColor property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		/// <summary>
		///     Gets or sets the background color for the tab (if not for entire page) 
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColor", "Gets or sets the background color for the tab.")]
		[C1Category("Appearance")]
		public Color TabBackColor
		{
			get
			{
				if (!_tabBackColor.IsEmpty)
				{
					return _tabBackColor;
				}

				return BackColor;
			}

			set
			{
				_tabBackColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		///     Resets the background color back to default.
		/// </summary>
		public void ResetTabBackColor()
		{
			_tabBackColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		internal protected bool ShouldSerializeTabBackColor()
		{
			return !_tabBackColor.IsEmpty;
		}

		/// <summary>
		///     Gets or sets the background color for the selected tab. 
		/// </summary>
		[C1Description("C1DockingTabPage.TabBackColorSelected", "Gets or sets the background color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabBackColorSelected
		{
			get
			{
				if (!_tabBackColorSelected.IsEmpty)
				{
					return _tabBackColorSelected;
				}
				return BackColor;
			}

			set
			{
				_tabBackColorSelected = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		///     Resets the background color back to default.
		/// </summary>
		public void ResetTabBackColorSelected()
		{
			_tabBackColorSelected = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		internal protected bool ShouldSerializeTabBackColorSelected()
		{
			return !_tabBackColorSelected.IsEmpty;
		}

		/// <summary>
		///     Gets or sets the foreground color for the label text when tab is not selected. 
		/// </summary>
		[C1Description("C1DockingTabPage.TabForeColor", "Gets or sets the text color for the nonselected tab.")]
		[C1Category("Appearance")]
		public Color TabForeColor
		{
			get
			{
				if (!_tabForeColor.IsEmpty)
				{
					return _tabForeColor;
				}

				return ForeColor;
			}

			set
			{
				_tabForeColor = value;
				OnForeColorChanged(EventArgs.Empty);
				OnCaptionButtonVisibilityChanged();
			}
		}

		/// <summary>
		///     Resets the foreground color back to default.
		/// </summary>
		public void ResetTabForeColor()
		{
			_tabForeColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		internal protected bool ShouldSerializeTabForeColor()
		{
			return !_tabForeColor.IsEmpty;
		}

		/// <summary>
		///		Gets or sets whether caption area is visible.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
        public bool CaptionVisible
		{
			get
			{
				// When the page has an owner, the owner's ShowCaption decides and the stored flag
				// is ignored.
				if (Owner != null)
				{
					return Owner.ShowCaption;
				}

				return _captionVisible;
			}
			set
			{
				_captionVisible = value;
				// A layout refresh runs in the designer or once the owner has finished
				// initializing. While initializing, only the flag is stored.
				if (this.DesignMode || (Owner != null && !Owner.IsInitializing))
				{
					LayoutInvalidHandler();
					LayoutCaptionArea();
					PerformLayout();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		///     Gets or sets the foreground color for the label text when tab is selected. 
		/// </summary>
		[C1Description("C1DockingTabPage.TabForeColorSelected", "Gets or sets the text color for the selected tab.")]
		[C1Category("Appearance")]
		public Color TabForeColorSelected
		{
			get
			{
				if (!_tabForeColorSelected.IsEmpty)
				{
					return _tabForeColorSelected;
				}

				return ForeColor;
			}

			set
			{
				_tabForeColorSelected = value;
				OnForeColorChanged(EventArgs.Empty);
				OnCaptionButtonVisibilityChanged();
			}
		}

		/// <summary>
		///     Resets the foreground color back to default.
		/// </summary>
		public void ResetTabForeColorSelected()
		{
			_tabForeColorSelected = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		internal protected bool ShouldSerializeTabForeColorSelected()
		{
			return !_tabForeColorSelected.IsEmpty;
		}

		/// <summary>
		///     Gets a value indicating whether the mouse cursor is on
		///     this tab
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot
		{
			get
			{
				return (null != Owner && Owner.IsPageHighlighted(this));
			}
		}

		/// <summary>
		///     Gets a value indicating whether the left mouse button is pressed
		///     on this tab
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPressed
		{
			get
			{
				return (null != Owner && Owner.IsPagePressed(this));
			}
		}
		#endregion
		#region ** methods
		/// <summary>
		///     Floats the tab where it is now. Does nothing if this tab is not
		///     on C1DockingTab object
		/// </summary>
		public void Float()
		{
			if (Parent is C1DockingTab)
			{
				((C1DockingTab)Parent).Float(this);
			}
		}

		/// <summary>
		///     Floats the tab to a new position
		/// </summary>
		/// <param name="position">Position for the floater</param>
		public void Float(Point position)
		{
			if (Parent is C1DockingTab)
			{
				((C1DockingTab)Parent).Float(this, position);
			}
		}

		/// <summary>
		/// Floats the tab or group of tabs to a new position
		/// </summary>
		/// <param name="x">X position</param>
		/// <param name="y">Y position</param>
		public void Float(int x, int y)
		{
			Float(new Point(x, y));
		}

		/// <summary>
		///     Makes the tab dock to another docking tab
		/// </summary>
		/// <param name="targetPage">Another tab already on the docking container</param>
		public void DockTo(C1DockingTabPage targetPage)
		{
			if (targetPage == null || !(targetPage.Parent is C1DockingTab) || !(Parent is C1DockingTab))
			{
				return;
			}
			C1DockingTab targetTab = (C1DockingTab)targetPage.Parent; // new or existing tab
			C1DockingTab sourceTab = (C1DockingTab)Parent;

			int i = targetTab.TabPages.IndexOf(targetPage);
			// The page is inserted directly after the target page, or appended when the target is
			// last.
			if (i == targetTab.TabCount - 1) targetTab.TabPages.Add(this);
			else targetTab.TabPages.Insert(i + 1, this);

			// close floating form if tab page is empty
			if (sourceTab.TabCount == 0 && sourceTab.Parent is FloatingDockForm)
			{
				((FloatingDockForm)(sourceTab.Parent)).Close();
			}
		}

		/// <summary>
		///     Makes the tab dock to another docking tab
		/// </summary>
		/// <param name="targetDockingTab">Another tab already on the docking container</param>
		public void DockTo(C1DockingTab targetDockingTab)
		{
			if (targetDockingTab == null || !(Parent is C1DockingTab))
				return;

			C1DockingTab sourceTab = (C1DockingTab)Parent;

			// Docking to a tab control puts the page first in its collection.
			targetDockingTab.TabPages.Insert(0, this);

			// close floating form if tab page is empty
			if (sourceTab.TabCount == 0 && sourceTab.Parent is FloatingDockForm)
			{
				((FloatingDockForm)(sourceTab.Parent)).Close();
			}
		}

		#endregion
		#region ** internals
		internal bool ForeColorIsDefault
		{
			get
			{
				return !DesignHelpers.ShouldSerializeForeColor(this) && !DesignHelpers.ShouldSerializeForeColor(Owner);
			}
		}

		internal bool TabForeColorIsDefault
		{
			get
			{
				return !ShouldSerializeTabForeColor() && ForeColorIsDefault;
			}
		}

        internal bool TabForeColorSelectedIsDefault
        {
            get
            {
                if (ShouldSerializeTabForeColorSelected())
                {
                    return false;
                }

                // A selected fore color that differs from ForeColor counts as customised even when
                // it is not serialized.
                if (TabForeColorSelected.Equals(ForeColor) == false)
                {
                    return false;
                }
                return ForeColorIsDefault;
            }
        }

        internal Rectangle TabRectangle
        {
            get { return _tabRect; }
            set { _tabRect = value; }
        }

        internal Rectangle ImageRectangle
        {
            get { return _imgRect; }
            set { _imgRect = value; }
        }

        internal Rectangle TextRectangle
        {
            get { return _txtRect; }
            set { _txtRect = value; }
        }

        internal Rectangle CaptionTrailRectangle
        {
            get { return _captionTrailRect; }
        }

        internal bool ShowsCloseBox
        {
            get
            {
                // An AllPages setting shows the tab close box on every page. An ActivePage setting
                // shows it only on the selected page.
                return Owner != null && Owner.CanCloseTabs
                    && (Owner.CloseBox == CloseBoxPositionEnum.AllPages
                        || (Owner.CloseBox == CloseBoxPositionEnum.ActivePage && IsSelected));
            }
        }

        internal bool ShowsCaptionCloseBox
        {
            get
            {
                if (Owner != null && Owner.CanCloseTabs)
                {
                    // The caption close box shows for an unlocked tab, or for a locked one when
                    // CloseBox is Default, and only when a close rectangle was laid out.
                    if (!Owner.IsLocked || Owner.CloseBox == CloseBoxPositionEnum.Default)
                    {
                        return !CloseCaptionRectangle.IsEmpty;
                    }
                }
                return false;
            }
        }

        internal Rectangle CaptionRectangle
        {
            get { return _captionRect; }
        }

        internal Rectangle CaptionTextRectangle
        {
            get { return _captionTextRect; }
        }

        internal Rectangle PinRectangle
        {
            get { return _pinRect; }
        }

        internal Rectangle CloseCaptionRectangle
        {
            get
            {
                return _closeRectCaption;
            }
        }

        internal Rectangle CloseTabRectangle
        {
            get { return _closeRectTab; }
            set { _closeRectTab = value; }
        }

        internal Rectangle ListRectangle
        {
            get { return _listRect; }
        }

        internal C1DockingTabPages OwnerPages
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        internal bool CloseButtonOnCaption
        {
            get
            {
                return _closeButtonCaption;
            }
            set
            {
                _closeButtonCaption = value;
                LayoutCaptionArea();
                PerformLayout();
                Invalidate();
            }
        }

        internal bool ListButtonOnCaption
        {
            get
            {
                return _listButton;
            }
            set
            {
                _listButton = value;
                LayoutCaptionArea();
                PerformLayout();
                Invalidate();
            }
        }

        internal PinButtonPosition PinButton
        {
            get
            {
                return _pinButton;
            }
            set
            {
                _pinButton = value;
                LayoutCaptionArea();
                PerformLayout();
                Invalidate();
            }
        }

        internal bool IsDragging
        {
            get
            {
                if (_owner == null)
                {
                    return false;
                }
                return _owner.OwnerDockingTab.DragAllTabs;
            }
            set
            {
                if (_owner != null)
                {
                    _owner.OwnerDockingTab.DragAllTabs = value;
                }
            }
        }

        internal bool CanDrag()
        {
            if (!_canDrag.HasValue)
            {
                // The answer from RaiseDragging is cached until the next mouse-down, so the
                // managers are asked only once per press.
                _canDrag = DockingManagerRegistry.GetManagersForControl(this).RaiseDragging(Owner, this);
            }
            return _canDrag.Value;
        }
        #endregion
        #region ** protected overrides

        /// <summary>
        ///     Gets the pages owner control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1DockingTab Owner
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.OwnerDockingTab;
                }
                else if (Parent is C1DockingTab)
                {
                    return (C1DockingTab)Parent;
                }
                return null;
            }
        }

        internal IDockingTabPageRenderer PageRenderer
        {
            get { return Owner.TabRenderer.PageRenderer; }
        }

        /// <summary>
        ///     Gets the height of the page caption while the page is floating
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CaptionHeight
        {
            get
            {
                return _captionHeight;
            }
        }

        internal bool IsMissed
        {
            get
            {
                return _missIt;
            }
            set
            {
                _missIt = value;
            }
        }

        internal bool IsLayoutPendingFlag
        {
            get
            {
                return _layoutPendingFlag;
            }
            set
            {
                _layoutPendingFlag = value;
            }
        }

        /// <summary>
        ///		The parent's Dispose( bool ) method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This flag makes LayoutCaptionArea fall back to screen-graphics measurement
                // during teardown.
                _disposing = true;
                ReleaseFocus();
				ReleaseActivationHandler(_form);
				// The page takes itself out of its pages collection before the control is
				// disposed, so the owner does not keep a reference to a disposed page.
				if (_owner != null && _owner.Contains(this))
				{
					_owner.Remove(this);
				}
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Overriden to disallow adding C1DockingTabPage (a Control) to C1DockingTabPage.
        /// </summary>
        /// <returns></returns>
        protected override ControlCollection CreateControlsInstance()
        {
            return new TabPageControlCollection(this);
        }

		#region ** collections
		/// <summary>
		/// Provides item type check for C1DockingTabPage.
		/// </summary>
		private class TabPageControlCollection : ControlCollection
		{
			public TabPageControlCollection(C1DockingTabPage owner) : base(owner) {;}

			public override void Add(Control value)
			{
				// Nesting one page inside another is rejected.
				if (value is C1DockingTabPage)
				{
					throw new ArgumentException(Strings.DockingTabTabPageOnTabPage);
				}
				base.Add(value);
			}
		}

		#endregion

		/// <summary>
		///     Overridden to check proper parent (another docking tab). Throws ArgumentException if the control
		///     cannot be added to specified parent.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnParentChanged(EventArgs e)
        {
			if (Parent != null)
			{
				// A page may be hosted only by a docking tab or a slide panel. Any other parent
				// throws.
				if (!(Parent is C1DockingTab) && !(Parent is TabSlidePanel))
				{
					throw new ArgumentException(Strings.TabPageNotOnDockingTab);
				}
				UseWaitCursor = Parent.UseWaitCursor;
				LayoutCaptionArea();
				Invalidate();
			}
            base.OnParentChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
			OnCaptionButtonVisibilityChanged();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// Font changes are ignored while there is no owner or while the owner is reparenting
			// for a slide, so no layout runs mid-transfer.
			if (Owner != null && !Owner.IsSlideParenting)
			{
				Invalidate();
				base.OnFontChanged(e);
				PerformLayout();
			}
		}

        /// <summary>
        ///		Provides client area for the page such that the page caption
        ///     and tab strip area is excluded from it for the purposes
        ///     of placing child controls.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle drect = base.DisplayRectangle;

				if (CaptionVisible && _captionHeight > 0)
                {
                    Padding margins = CaptionMargins;
					// The caption height and its bottom margin come off the top, and then positive
					// padding is removed on each side. Negative padding is ignored.
					drect.Height -= _captionHeight + margins.Bottom;
					drect.Y += _captionHeight + margins.Bottom;
                }
				if (Padding.Left > 0) 
				{
					drect.X += Padding.Left;
					drect.Width -= Padding.Left;
				}
				if (Padding.Top > 0) 
				{
					drect.Y += Padding.Top;
					drect.Height -= Padding.Top;
				}
				if (Padding.Bottom > 0) 
				{
					drect.Height -= Padding.Bottom;
				}
				if (Padding.Right > 0) 
				{
					drect.Width -= Padding.Right;
				}
                return drect;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // note:
            //  
            //  1. C1DockingTabPage won't receive OnCreateControl event unless C1DockingTab (its parent)
            //     is visible, so we are doing the caption layout here anyway!

            LayoutCaptionArea();         
        }

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (CaptionVisible && _captionHeight > 0 && !_captionRect.IsEmpty)
			{
				if (e.ClipRectangle.IntersectsWith(_captionRect))
				{
					this.PageRenderer.DrawTabCaption(this.Owner, e.Graphics, this, ContainsFocus);
				}
				if (_closeButtonCaption && !_closeRectCaption.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_closeRectCaption) && ShowsCaptionCloseBox)
					{
						PageRenderer.DrawCloseButtonOnCaption(this.Owner, e.Graphics, this, _closePressed, _closeOver, ContainsFocus);
					}
				}

				if (_pinButton != PinButtonPosition.None && !_pinRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_pinRect))
					{
						PageRenderer.DrawPinButton(this.Owner, e.Graphics, this, _pinPressed, _pinOver, _pinButton == PinButtonPosition.Pinned, ContainsFocus);
					}
				}
				
				if (_listButton && !_listRect.IsEmpty)
				{
					if (e.ClipRectangle.IntersectsWith(_listRect))
					{
						PageRenderer.DrawListButtonOnCaption(this.Owner, e.Graphics, this, _listPressed, _listOver, ContainsFocus);
					}
				}
			}
		}

		/// <summary>
		/// Suppresses standard control painting.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
        {
            _clientRectangle = ClientRectangle;
            if (e.ClipRectangle.IntersectsWith(_clientRectangle))
            {
				try
				{
					// When the renderer reports that it painted the background, default painting
					// is skipped. A null reference from a missing owner or renderer falls back to
					// default painting.
					if (this.PageRenderer.DrawPageBackground(this, e.Graphics, _clientRectangle))
					{
						return;
					}
				}
				catch (NullReferenceException) { }
            }
            base.OnPaintBackground(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if ((Owner != null) && Owner.IsLocked)
            {
                // note: this method is invoked BEFORE PreProcessMessage is invoked on all
                // parent controls
                if ((keyData & Keys.Alt) == Keys.Alt) // Alt combo? Let PreProcessMessage handle it
                {
                    return false;
                }
                Keys key = (keyData & Keys.KeyCode);
                switch (key)
                {
                    case Keys.Down: case Keys.Up: case Keys.Left: case Keys.Right:
                        return true;
                }
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

			IC1StyledControl styledControl = Parent as IC1StyledControl;
			if (styledControl != null)
				styledControl.RecreateStyleDescriptor();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			IC1StyledControl styledControl = Parent as IC1StyledControl;
			if (styledControl != null)
				styledControl.RecreateStyleDescriptor();
		}

		/// <summary>
		/// This returns the nearest later tab whose TabVisible is set. If there is none, or the
		/// index is out of range, it returns the index unchanged.
		/// </summary>
		private int GetNextVisibleTabIndex(int i)
		{
			if (i >= Owner.TabPages.Count)
			{
				return i;
			}
			for (int j = i + 1; j < Owner.TabPages.Count; j++)
			{
				if (Owner.TabPages[j].TabVisible)
				{
					return j;
				}
			}
			return i;
		}

		/// <summary>
		/// This returns the nearest earlier visible tab, or the index unchanged when it is 0 or no
		/// earlier tab is visible.
		/// </summary>
		private int GetPreviousVisibleTabIndex(int i)
		{
			if (i == 0)
			{
				return i;
			}
			for (int j = i - 1; j >= 0; j--)
			{
				if (Owner.TabPages[j].TabVisible)
				{
					return j;
				}
			}
			return i;
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys are handled only when the page itself has focus, not one of its child controls.
            if (Owner == null || !Focused) 
            { 
                return;
            }

            int newIndex = Owner.SelectedIndex;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (Owner.IsHorizontal)
                    {
						// In right-to-left layout, Left moves to the next tab and Right to the
						// previous one, mirroring the visual order.
						newIndex = Owner.IsRightToLeftLayout ? GetNextVisibleTabIndex(Owner.SelectedIndex) : GetPreviousVisibleTabIndex(Owner.SelectedIndex);
					}
                    break;

                case Keys.Up:
                    // Vertical navigation steps by one index without skipping tabs hidden by
                    // TabVisible, unlike the horizontal keys.
                    if (Owner.SelectedIndex > 0 && !Owner.IsHorizontal) { --newIndex; }
                    break;

                case Keys.Right:
                    if (Owner.IsHorizontal)
                    {
						newIndex = Owner.IsRightToLeftLayout ? GetPreviousVisibleTabIndex(Owner.SelectedIndex) : GetNextVisibleTabIndex(Owner.SelectedIndex);
					}
                    break;

                case Keys.Down:
                    if (Owner.SelectedIndex < Owner.TabCount - 1 && !Owner.IsHorizontal) { ++newIndex; }
                    break;

                case Keys.F2:
                    if (!e.Handled && Owner.SelectedIndex == newIndex && Owner.CanRenameSelectedTab)
                    {
                        Owner.BeginRenameTab();
                    }
                    break;

                default:
                    base.OnKeyDown(e);
                    return;
            }

            // Changing the selection scrolls the new tab into view and moves focus to it, so the
            // next key press lands on that page.
            if (Owner.SelectedIndex != newIndex)
            {
                Owner.SelectedIndex = newIndex;
                Owner.ScrollToSelectedTab();
                if (Owner.SelectedTab != null)
                {
                    Owner.SelectedTab.Focus();
                }
            }

            e.Handled = true;
            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The drag permission is reset so CanDrag asks the docking managers again on each new
            // press.
            _canDrag = null;
            _mouseDownUnhandled = true;
            try
            {
                _start = Point.Empty;
                // Only a press inside the caption, with no drag already running and outside design
                // mode, activates the page or starts button or drag handling. Presses elsewhere
                // just move focus.
                if (_captionRect.Contains(e.X, e.Y) && !IsDragging && !DesignMode)
                {
                    // activate current page
                    if (OwnerPages != null)
                    {
                        OwnerPages.OwnerDockingTab.ShowOnlyPage(this);
                    }
                    if (_closeOver)
                    {
                        _closePressed = true;
                    }
                    else if (_pinOver)
                    {
                        _pinPressed = true;
                    }
                    else if (_listOver)
                    {
                        _listPressed = true;
                    }
                    else
                    {
                        // start drag
                        C1DockingTab parent = (Parent as C1DockingTab);
                        // A drag can start only from a locked, docking tab whose parent allows
                        // floating. The press point is recorded so OnMouseMove can apply its
                        // distance threshold.
                        if (parent != null && parent.IsLocked && parent.IsDocking && parent.ParentAllowsFloat)
                        {
                            _start = new Point(e.X, e.Y);
                            // mark container as "one-page-is-about-to-move"
                            IsDragging = true;
                        }
                    }

                    // set focus and prevent mouse down
                    if (_pinPressed || _closePressed || _listPressed)
                    {
                        // When the page cannot take focus, a press on a button is cancelled, so no
                        // click fires on mouse-up.
                        if (!CanReceiveFocus())
                        {
                            _pinPressed = _closePressed = _listPressed = false;
                            return;
                        }
                    }

                    if (_pinPressed)
                    {
                        Invalidate(_pinRect);
                    }
                    if (_listPressed)
                    {
                        Invalidate(_listRect);
                    }
                    if (_closePressed)
                    {
                        Invalidate(_closeRectCaption);
                    }
                    FocusTab();
                    return;
                }
                FocusTab();
            }
            finally
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool enoughDrag = !_start.IsEmpty;
            if (enoughDrag)
            {
                // A drag begins only after the pointer moves more than 5 pixels on either axis
                // from the press point.
                enoughDrag = Math.Abs(e.X - _start.X) > 5 || Math.Abs(e.Y - _start.Y) > 5;
            }
            if (enoughDrag && IsDragging && CanDrag())
            {
                // The start point is cleared first so later moves do not start a second BeginDrag.
                _start = Point.Empty;
                ((C1DockingTab)Parent).BeginDrag(e);
                return;
            }
            // update tab highlighting
            OnMouseDragMoveClose(e);
            OnMouseDragMoveTop(e);
            OnMouseDragMoveList(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDownUnhandled = false;
            if (IsDragging)
            {
                ((C1DockingTab)Parent).ResetDragState();
            }
            // click buttons
            if (e.Button == MouseButtons.Left)
            {
                HandleButtonClick();
            }

            OnStopDragMouseMoveTab();
            base.OnMouseUp(e);
        }

        private void HandleButtonClick()
        {
            _mouseDownUnhandled = false;
            if (_pinPressed && _pinOver)
            {
                DoPinButtonClick();
            }
            if (_closePressed && _closeOver)
            {
                // A click counts only when the button was pressed and the pointer is still over it
                // at release.
                CloseTab();
            }
            if (_listPressed && _listOver)
            {
                DoListButtonClick();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            StopMouseBehavior();
            base.OnMouseLeave(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            LayoutCaptionArea();
            base.OnLayout(e);
        }

		protected override void OnLeave(EventArgs e)
		{
			Invalidate(_captionRect);
			RefreshLayout();
			base.OnLeave(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			Invalidate(_captionRect);
			RefreshLayout();
			base.OnEnter(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			if (Owner != null)
			{
				if (Owner.TabStyle == TabStyleEnum.Sloping)
				{
					Owner.InvalidateTabsArea();
				}
				else
				{
					Owner.Invalidate(_tabRect);
				}
			}
			base.OnGotFocus(e);

			// A mouse-down on a caption button that had not finished by the time focus arrived
			// completes the click here.
			if (_mouseDownUnhandled)
			{
				HandleButtonClick();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (Owner != null)
			{
				if (Owner.TabStyle == TabStyleEnum.Sloping)
				{
					Owner.InvalidateTabsArea();
				}
				else
				{
					Owner.Invalidate(_tabRect);
				}
			}
			base.OnLostFocus(e);
		}

		protected override void SetVisibleCore(bool value)
		{
			if (Owner != null)
			{
				if (Owner.IsLocked)
				{
					if (value)
					{
						// Showing a page in a locked tab also selects it.
						if (Owner.SelectedTab != this)
						{
							Owner.SelectedTab = this;
						}
					}
					else
					{
						if (Owner.SelectedTab == this)
						{
							// Hiding the selected page in a locked tab moves the selection to the
							// next page. If the page is the last one, the selection moves back to
							// the previous page instead.
							int d = (Owner.SelectedIndex == Owner.TabCount - 1) ? -1 : +1;
							Owner.SelectedIndex += d;
						}
					}
				}
			}
			base.SetVisibleCore(value);
		}

        protected override void OnParentRightToLeftChanged(EventArgs e)
        {
            LayoutCaptionArea();
            PerformLayout();
            Invalidate();
            base.OnParentRightToLeftChanged(e);
        }
        
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutInvalidHandler();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // CaptionTextChanged also fires on a Text change while the caption follows Text.
            if (_caption == String.Empty)
            {
                OnCaptionTextChanged(e);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
			{
                Form form = FindForm();
                // The activation handlers move to the new form only when the hosting form has
                // changed. The label locations are saved and restored around the re-layout, so it
                // does not move them.
                if (_form != form && _form != form)
                {
                    Dictionary<Control, Point> dict = new Dictionary<Control, Point>();
                    SaveControlLocations(dict);
					ReleaseActivationHandler(_form);
                    _form = form;
					SubscribeActivationHandler(_form);
                    LayoutCaption();
                    RestoreControlLocations(dict);
                }
            }
        }

        #endregion
        #region ** events

        /// <summary>
        ///      Fires the TabClick event.
        /// </summary>
        protected virtual void OnTabClick(EventArgs e)
        {
            if (TabClick != null)
            {
                TabClick(this, e);
            }
        }

		/// <summary>
		///		Occurs after the page is closed (but prior to its actual removal from the control).
		/// </summary>
		[C1Description("C1DockingTabPage.Closed", "Event fired after the page has been closed.")]
		public event EventHandler Closed;

        /// <summary>
        ///      Occurs when the page is about to be closed by the user.
        /// </summary>
		[C1Description("C1DockingTabPage.Closing", "Event fired when the page is about to be closed by the user. Allows to cancel closing the page.")]
        public event System.ComponentModel.CancelEventHandler Closing;

        /// <summary>
        ///      Fires the Closing event.
        /// </summary>
        protected internal virtual void OnClosing(System.ComponentModel.CancelEventArgs e) 
        {
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

		/// <summary>
		///      Fires the Closed event.
		/// </summary>
		protected internal virtual void OnClosed(System.EventArgs e) 
		{
			if (Closed != null)
			{
				Closed(this, e);
			}
		}

        /// <summary>
        ///      Fires the ToolTipTextChanged event.
        /// </summary>
        protected virtual void OnToolTipTextChanged(EventArgs e)
        {
            if (_toolTipTextChangedEvent != null)
            {
                _toolTipTextChangedEvent(this, e);
            }
        }

        /// <summary>
        ///      Fires the CaptionTextChanged event.
        /// </summary>
        protected virtual void OnCaptionTextChanged(EventArgs e)
        {
            if (_captionTextChangedEvent != null)
            {
                _captionTextChangedEvent(this, e);
            }
        }

		/// <summary>
		///      Fires the TabVisibleChanged event.
		/// </summary>
		protected virtual void OnTabVisibleChanged(EventArgs e)
		{
			if (_tabVisibleChangedEvent != null)
			{
				_tabVisibleChangedEvent(this, e);
			}
		}

		#endregion
		#region ** private
		internal void SaveControlLocations(Dictionary<Control, Point> labelLocations)
        {
            // record label locations in the dictionary (control => location)
            foreach (Control c in this.Controls)
            {
                if (c is Label)
                {
                    // Only labels are recorded. A label already present in the dictionary would
                    // make Add throw.
                    labelLocations.Add(c, c.Location);
                }
            }
        }

        internal void RestoreControlLocations(Dictionary<Control, Point> labelLocations)
        {
			foreach (KeyValuePair<Control, Point> kvp in labelLocations)
            {
                kvp.Key.Location = kvp.Value;
            }
        }

		/// <summary>
		/// Adds event handlers for the specified form.
		/// </summary>
		/// <param name="form"></param>
		private void SubscribeActivationHandler(Form form)
		{
			if (form != null)
			{
				form.Activated += new EventHandler(form_Activated);
				// Deactivate shares the Activated handler, so the caption is laid out again in
				// both cases, which lets the active or inactive caption style show.
				form.Deactivate += new EventHandler(form_Activated);
			}
		}

		/// <summary>
		/// Removes event handlers for the specified form.
		/// </summary>
		/// <param name="form"></param>
		private void ReleaseActivationHandler(Form form)
		{
			if (form != null)
			{
				form.Activated -= new EventHandler(form_Activated);
				form.Deactivate -= new EventHandler(form_Activated);
			}
		}

		private void form_Activated(object sender, EventArgs e)
		{
			LayoutCaption();
		}


        internal CaptionState GetCaptionState()
        {
            if (!Enabled)
            {
                return CaptionState.Disabled;
            }
            if (!ContainsFocus)
            {
                return CaptionState.Inactive;
            }
            return CaptionState.Active;
        }


        internal void RefreshLayout()
        {
            PerformLayout();
            this.Invalidate();
        }

		private void LayoutCaption()
		{
			RefreshLayout();
		}

        internal void RaiseTabClick()
        {
            OnTabClick(EventArgs.Empty);
        }

        internal void FocusTab()
        {
            // which control gets focus?
            if (Parent is C1DockingTab && ((C1DockingTab)Parent).TabsCanFocus)
            {
                this.Focus();
            }
            else
            {
                SelectNextControl(this, true, true, true, true);
            }
        }

        internal void ReleaseFocus()
        {
            if (this.DesignMode)
            {
                return;
            }
            try
            {
                if (Owner != null)
                {
                    // Any exception while releasing focus is swallowed, so disposal always
                    // continues.
                    Owner.RootTab.RemoveClosedPage(this);
                }
                Form form = this.FindForm();
                if (form != null && form.ActiveControl != null)
                {
                    if ((form.ActiveControl == this) ||
                        this.Contains(form.ActiveControl))
                    {
                        // This clears the active control only when this page or one of its
                        // children holds focus.
                        form.ActiveControl = null; // needed at least when floating to remove focus from the floating window
                    }
                }
			}
			catch { }
        }

        internal void SetTabWidth(int width)
        {
            _tabRect.Width = width;
        }

        internal void SetTabHeight(int height)
        {
            _tabRect.Height = height;
        }

        internal void SetTabLocation(Point location)
        {
            _tabRect.Location = location;
        }

		#region ** calculation
		private Size MeasureText(string text, Graphics gr)
		{
			GetCaptionState();

			Font font;
			// FYI: GDI+ version of text measurement (local Graphics object)
			if (Owner == null || !Owner.UseThemes)
			{
				font = Font;
			}
			else if (Owner.Style.Caption[CaptionState.Inactive].Font.Height >
				Owner.Style.Caption[CaptionState.Active].Font.Height)
			{
				font = Owner.Style.Caption[CaptionState.Inactive].Font;
			}
			else
			{
				font = Owner.Style.Caption[CaptionState.Active].Font;
			}
			// This falls back to a padding of 2 on every side when themes are off.
			StringFormat fmt = DockingTabRenderer.HorizontalTextFormat;
			SizeF size = gr.MeasureString(text, font, 1024, fmt);
			// Sizes are rounded to whole pixels, and text wraps at 1024 pixels.
			return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
		}

		private Padding CaptionPadding
		{
			get
			{
				Padding res = new Padding(2);
				if (Owner != null && Owner.UseThemes)
				{
					res = Owner.Style.Caption.Padding;
				}
				return res;
			}
		}

		private Padding CaptionMargins
		{
			get
			{
				Padding res = new Padding(2);
				if (Owner != null && Owner.UseThemes)
				{
					res = Owner.Style.Caption.Margin;
				}
				return res;
			}
		}

		/// <summary>
		/// Recomputes every caption rectangle from scratch. When the owner is missing, initializing
		/// or disposing, or the handle does not exist yet, text is measured on a screen graphics
		/// object and the page is treated as docked and left-to-right. Without a visible caption,
		/// or while floating, the caption height and all button rectangles stay empty.
		/// </summary>
		private void LayoutCaptionArea()
		{
			bool isFloating = false;
			bool isRtl = false;
			Graphics gr2;
			if (Owner != null && !Owner.IsInitializing && !Owner.IsDisposing && !_disposing && IsHandleCreated)
			{
				gr2 = CreateGraphics();
				isFloating = Parent is C1DockingTab && ((C1DockingTab)Parent).Floating;
				isRtl = Owner.IsRightToLeftLayout;
			}
			else
			{
				gr2 = Graphics.FromHwnd(IntPtr.Zero);
			}
			// The row height comes from a fixed sample string, so the caption height does not
			// change with the page text. The page text itself is measured only to size the
			// trailing fill area.
			int height = MeasureText(Strings.TextForVertMenuPadding, gr2).Height;
			Size tsz = MeasureText(Text, gr2);
			gr2.Dispose();
			Padding pad = CaptionPadding;
			Padding margins = CaptionMargins;
			// For example, a 13-pixel text height with the default padding of 2 on every side
			// gives 13 + 4 + 4 = 21.
			int defaultCaptionHeight = height + 4 + pad.Vertical;

			_captionHeight = 0;
			_captionRect = Rectangle.Empty;
			_closeRectCaption = Rectangle.Empty;
			_pinRect = Rectangle.Empty;
			_listRect = Rectangle.Empty;

			// determine caption and text rect in client area
			if (CaptionVisible && !isFloating)
			{
				_captionRect = new Rectangle(margins.Left, 0, this.Width - margins.Horizontal, defaultCaptionHeight);
				// The reserved caption height is taken before the rectangle is shrunk, so it keeps
				// the 2 pixels trimmed below. DisplayRectangle subtracts this value plus the
				// bottom margin from the client area.
				_captionHeight = _captionRect.Bottom;

				_captionRect.Height -= 2; // caption gets drawn 1-pixel from right an bottom sides
				_captionRect.Y += margins.Top; // default path only: margin between caption and tab top 

				// initial
				_captionTextRect = _captionRect;
				_captionTextRect = new Rectangle(
					_captionTextRect.Left + pad.Left,
					_captionTextRect.Top + pad.Top,
					_captionTextRect.Width - pad.Horizontal,
					_captionTextRect.Height - pad.Vertical);
				int height2 = _captionRect.Height;

				// layout on caption:
				int captionSpacing = isRtl ? pad.Left : pad.Right; // text rect reduction if caption button present

				// The button side is the caption height less the horizontal padding. For example,
				// a 19-pixel caption with padding 2 gives 19 - 4 = 15, and a step of 15 + 2 = 17
				// per button.
				int btnSize = height2 - pad.Horizontal; // header button = square
				int btnStep = btnSize + (isRtl ? pad.Left : pad.Right); // size incl. spacings

				// x button on caption?
				if (_closeButtonCaption)
				{
					if (isRtl)
					{
						_closeRectCaption = new Rectangle(
							_captionRect.Left + pad.Left,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					else
					{
						_closeRectCaption = new Rectangle(
							_captionRect.Right - btnSize - pad.Right,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					_closeRectCaption.Inflate(-1, -1); // +1: spacing to text and other elements
					captionSpacing += btnStep;
				}

				// pin button on caption?
				if (_pinButton != PinButtonPosition.None)
				{
					if (isRtl)
					{
						_pinRect = new Rectangle(
							_captionRect.Left + captionSpacing,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					else
					{
						_pinRect = new Rectangle(
							_captionRect.Right - btnSize - captionSpacing,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					_pinRect.Inflate(-1, -1); // +1: spacing to text and other elements
					captionSpacing += btnStep;
				}

				// List button on caption?
				if (_listButton && (_pinButton != PinButtonPosition.AutoHide)) //Unpinned panel
				{
					if (isRtl)
					{
						_listRect = new Rectangle(
							_captionRect.Left + captionSpacing,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					else
					{
						_listRect = new Rectangle(
							_captionRect.Right - btnSize - captionSpacing,
							_captionTextRect.Top,
							btnSize, btnSize);
					}
					_listRect.Inflate(-1, -1); // +1: spacing to text and other elements
					captionSpacing += btnStep;
				}

				// reduce text rect area left/right
				_captionTextRect.Width -= captionSpacing;
				if (isRtl)
				{
					_captionTextRect.X += captionSpacing;
				}

				// fix rectangle so that painting empty caption area doesn't overdraw text!
				if (!isRtl) // horz: frm left: captionTextRect.Left + text width + ...
				{
					// The trail area starts after the measured text, so painting the empty caption
					// remainder leaves the text alone. Its width can go negative when the text is
					// wider than the space left for it.
					_captionTrailRect = new Rectangle(
						_captionTextRect.Left + pad.Horizontal + tsz.Width,
						_captionTextRect.Top,
						_captionTextRect.Width - pad.Horizontal /*left*/ - tsz.Width,
						_captionTextRect.Height);
				}
				else
				{
					_captionTrailRect = new Rectangle(
						_captionTextRect.Left + pad.Left,
						_captionTextRect.Top,
						_captionTextRect.Width - pad.Horizontal - tsz.Width,
						_captionTextRect.Height);
				}
			}
		}

		private void LayoutInvalidHandler()
		{
			bool isFloating = Parent is C1DockingTab && ((C1DockingTab)Parent).Floating;
			if (DesignMode || (Owner != null && !Owner.IsInitializing && CaptionVisible && !isFloating))
			{
				LayoutCaptionArea();
				Invalidate(_captionRect);
			}
		}

		private void OnCaptionButtonVisibilityChanged()
		{
			if (Owner != null)
			{
				Owner.RefreshLayout(false, false);
			}
		}
		#endregion // calculation

		bool IDockingTabPage.Enabled
		{
			get { return Enabled; }
		}

		bool IDockingTabPage.Selected
		{
			get { return IsSelected; }
		}

		bool IDockingTabPage.HotTab
		{
			get { return IsHot; }
		}

		bool IDockingTabPage.PressedTab
		{
			get { return IsPressed; }
		}

		Rectangle IDockingTabPage.PinRect
		{
			get { return PinRectangle; }
		}

		Rectangle IDockingTabPage.CaptionRect
		{
			get { return CaptionRectangle; }
		}

		Rectangle IDockingTabPage.CaptionTextRect
		{
			get { return CaptionTextRectangle; }
		}

		Rectangle IDockingTabPage.TabRect
		{
			get { return TabRectangle; }
		}

		string IDockingTabPage.CaptionText
		{
			get { return CaptionText; }
		}
		#endregion
		#region ** activate mouse enter/exit handlers
		/// <summary>
		///     MouseMove handler for checking if mouse has moved on top of the close button on the caption
		/// </summary>
		/// <param name="e"></param>
		private void OnMouseDragMoveClose(MouseEventArgs e)
		{
			bool wasOver = _closeOver;
			_closeOver = _closeRectCaption.Contains(e.X, e.Y);

			if (wasOver != _closeOver)
			{
				// Moving on or off a button cancels its pressed state, so releasing elsewhere does
				// not click it.
				_closePressed = false;
				Invalidate(_closeRectCaption);
				if (_closeOver)
				{
					string ttStr = Strings.DockingTabCloseTooltip;
					if (Owner != null)
					{
						ttStr = Owner.GetLocalizedString(UIStringsEnum.DockingTabCloseTooltip);
					}
					TooltipForm.ShowTooltip(Owner, this._closeRectCaption, ttStr);
				}
				else
				{
					TooltipForm.HideTooltip(Owner);
				}
			}
		}

		/// <summary>
		///     MouseMove handler for checking if mouse has moved on top of the caption buttons
		/// </summary>
		/// <param name="e"></param>
		private void OnMouseDragMoveList(MouseEventArgs e)
		{
			bool wasOver = _listOver;
			_listOver = _listRect.Contains(e.X, e.Y);
			if (wasOver != _listOver)
			{
				_listPressed = false;
				Invalidate(_listRect);
				if (_listOver)
				{
					string ttStr = Strings.DockingTabListTooltip; 
					if (Owner != null)
					{
						ttStr = Owner.GetLocalizedString(UIStringsEnum.DockingTabListTooltip);
					}
					TooltipForm.ShowTooltip(Owner, _listRect, ttStr);
				}
				else
				{
					TooltipForm.HideTooltip(Owner);
				}
			}
		}

		/// <summary>
		///     MouseMove handler for checking if mouse has moved on top of the caption buttons
		/// </summary>
		/// <param name="e"></param>
		private void OnMouseDragMoveTop(MouseEventArgs e)
		{
			bool wasOver = _pinOver;
			_pinOver = _pinRect.Contains(e.X, e.Y);
			if (wasOver != _pinOver)
			{
				_pinPressed = false;
				Invalidate(_pinRect);
				if (_pinOver)
				{
					string ttStr = Strings.DockingTabPinTooltip;
					if (Owner != null)
					{
						ttStr = Owner.GetLocalizedString(UIStringsEnum.DockingTabPinTooltip);
					}
					TooltipForm.ShowTooltip(Owner, _pinRect, ttStr);
				}
				else
				{
					TooltipForm.HideTooltip(Owner);
				}
			}
		}

		/// <summary>
		///     Completes dragging of a dockingtab out of/inside DockingTab control.
		/// </summary>
		private void OnStopDragMouseMoveTab()
		{
			_pinPressed = false;
			_closePressed = false;
			_listPressed = false;

			// unhighlight
			if (_closeOver)
			{
				_closeOver = false;
				Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				_pinOver = false;
				Invalidate(_pinRect);
			}
			if (_listOver)
			{
				_listOver = false;
				Invalidate(_listRect);
			}
			TooltipForm.HideTooltip(Owner);
			_start = Point.Empty;
		}

		/// <summary>
		///     Completes dragging when the control is not allowed to cancel the drag or such.
		/// </summary>
		private void StopMouseBehavior()
		{
			if (_closeOver)
			{
				Invalidate(_closeRectCaption);
			}
			if (_pinOver)
			{
				Invalidate(_pinRect);
			}
			if (_listOver)
			{
				Invalidate(_listRect);
			}

			_pinPressed = _pinOver = false;
			_closePressed = _closeOver = false;
			_listPressed = _listOver = false;
			TooltipForm.HideTooltip(Owner);

			_start = Point.Empty;
		}

        internal void CloseTab()
        {
            // fire close tab event!
            if (CloseTabBehavior == CloseTabBehavior.Close)
            {
                if (Parent is C1DockingTab)
                {
					((C1DockingTab)Parent).Close(this);
                }
                else if (OwnerPages.OwnerDockingTab != null)
                {
                    OwnerPages.OwnerDockingTab.Close(this);
                }
            }
            else
                TabVisible = false;
        }

		private void DoListButtonClick()
		{
			C1DockingTab parent = null;
			if (Parent is C1DockingTab)
			{
				parent = (C1DockingTab)Parent;
			}
			else if (OwnerPages.OwnerDockingTab != null)
			{
				parent = OwnerPages.OwnerDockingTab;
			}
			Rectangle buttonRect = _listRect;
			// The button rectangle is moved into the parent's coordinates before it is passed on.
			buttonRect.X += Left;
			buttonRect.Y += Top;
			if (parent != null)
			{
				parent.TabPageList.ShowMenu(buttonRect);
			}
		}

		private void DoPinButtonClick()
		{
			if (Parent is C1DockingTab)
			{
				((C1DockingTab)Parent).ToggleAutoHide();
			}
			else if (OwnerPages.OwnerDockingTab != null)
			{
				OwnerPages.OwnerDockingTab.ToggleAutoHide();
			}
		}
		#endregion

		#region ** serialization methods
		/// <summary>
		/// This method is required for Add New Item feature (without it generated code
		/// sets Text = "C1DockingTabPage1" and then C1DockingTabPage1.Text = "". Then after redrawing Text = "" and CaptionText = ""
		/// so nothing is drawn and Text property in Properties Window is empty
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDefaultText()
		{
			// name-dependent text:
			PropertyDescriptor p = TypeDescriptor.GetProperties(this)["Name"];
			if (p != null && p.PropertyType == typeof(String))
			{
				String nm = (String)p.GetValue(this);
				// The name prefix is removed without regard to case, and the text is built from
				// the part starting at the first digit. If there is no digit, the fallback below
				// applies.
				if (nm.ToLower().StartsWith("c1")) { nm = nm.Substring(2); }

				int index = nm.IndexOfAny(s_digits);
				if (index >= 0)
				{
					Text = String.Format(Strings.DsgnPageNameFmt, nm.Substring(index));
				}
			}

			// unconditional default text:
			if ((Text == null || Text.Length == 0))
			{
				Text = String.Format(Strings.DsgnPageNameFmt, 'X');
			}
		}
		#endregion

		// check if control can get focus
		internal bool CanReceiveFocus()
		{
			// A disabled page reports true, so a pressed caption button is kept rather than
			// cleared.
			if (!Enabled) return true;
			// This clears the pending flag up front. Otherwise the focus change caused by the
			// probe would trigger HandleButtonClick from OnGotFocus.
			_mouseDownUnhandled = false;
			// This probes focusability by adding a zero-size label, focusing it and removing it
			// again. The result is true when the label took focus or could never take it.
			Control c1 = new Label();
			c1.Size = new Size();
			Controls.Add(c1);
			c1.Focus();
			bool res = c1.Focused || !c1.CanFocus;
			Controls.Remove(c1);
			return res;
		}

        #region ** serialization and localization

		internal bool CloseTabOver
		{
			get { return _closeTabOver; }
			set
			{
				if(value != _closeTabOver)
				{
					_closeTabOver = value;
					// This requires an owner, because it invalidates the tab close area on it.
					Owner.Invalidate(_closeRectTab);
				}
			}
		}

        #endregion

        private static readonly char[] s_digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
	}
}
