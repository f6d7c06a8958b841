using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using ResourcesC1 = C1.Win.CalviNix.Localization.Strings;
using LocalizationAttribute = C1.Win.CalviNix.Localization.C1DescriptionAttribute;
using LocalizableCategoryAttribute = C1.Win.CalviNix.Localization.C1CategoryAttribute;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// C1OutBar is an outlook-style container/tab control.
	/// </summary>
	[System.ComponentModel.DesignerCategory("Form")]
	[System.Drawing.ToolboxBitmap(typeof(C1.Win.CalviNix.C1OutBar), "C1OutBar.png")]
	[LicenseProvider]
	[LocalizationAttribute("C1OutBar", "Outlook-style container/tab control.")]
	[Designer( typeof( C1OutBarDesigner ) )]
	public class C1OutBar : System.Windows.Forms.Control,
		System.ComponentModel.ISupportInitialize, IC1StyledControl, IRefreshable, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo
	{
		/// <summary></summary>
		public C1OutBar()
		{
			m_RectUp = Rectangle.Empty;
			m_RectDown = Rectangle.Empty;
			m_TitleHeight = 20;
			m_HotIndex = -1;
			m_SelectedIndex = m_UpdateSelectedIndex = -1;
			m_ShowScrollButtons = true;
			m_ShowInvisibleItems = true;
			m_Size = Size.Empty;
			m_visualStyle = VisualStyle.System;
			m_visualStyleBase = VisualStyle.System;

			m_backColorCustom = Color.Empty;
			m_foreHiColor = Color.Empty;
			m_backHiColor = Color.Empty;
		
			LicenseGuard.ValidateLicense( typeof( C1OutBar ), this );
			SetMethods();	
		}

		/// <summary></summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public C1OutBar( string info )
		{
			m_RectUp = Rectangle.Empty;
			m_RectDown = Rectangle.Empty;
			m_TitleHeight = 20;
			m_HotIndex = -1;
			m_SelectedIndex = m_UpdateSelectedIndex = -1;
			m_ShowScrollButtons = true;
			m_ShowInvisibleItems = true;
			m_Size = Size.Empty;
			m_visualStyle = VisualStyle.System;
			m_visualStyleBase = VisualStyle.System;

			m_backColorCustom = Color.Empty;
			m_foreHiColor = Color.Empty;
			m_backHiColor = Color.Empty;

			LicenseGuard.ValidateLicense( typeof( C1OutBar ), this, Assembly.GetCallingAssembly(), info );
			SetMethods();
		}

		/// <summary>
		/// Creates the accessibility object for the control.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new OutBarAccessible( this );
		}

		private void SetMethods()
		{
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.SupportsTransparentBackColor, true );
			base.TabStop = false;
			m_Pages = new C1OutPages( this );
			m_Format = StringFormat.GenericDefault.Clone() as StringFormat;
			if ( m_Format != null )
			{
				m_Format.Trimming = StringTrimming.EllipsisCharacter;
				m_Format.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
				m_Format.Alignment = StringAlignment.Near;
				m_Format.LineAlignment = StringAlignment.Center;
			}
			m_TitleBrush = new SolidBrush( ForeColor );
			m_TitleHiBrush = new SolidBrush( ForeHiColor );
			m_AmbientVisualStyleMonitor = new ControlAmbientBinding( this, "VisualStyle" );
			( (IC1StyledControl)this ).RecreateStyleDescriptor();
			CalcTitleHeight();
			Animate = true;
		}

		void ISupportInitialize.BeginInit()
		{
			m_isInitializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			m_isInitializing = false;
			CalcTitleHeight();
			// A SelectedIndex assigned during initialization is applied now. Otherwise the first
			// visible page is selected. No events are raised in either case.
			if ( m_UpdateSelectedIndex >= 0 )
			{
				UpdateSelectedIndex( m_UpdateSelectedIndex, false );
				return;
			}
			UpdateSelectedIndex( 0, false );
		}

		#region ** members


		#region ** private members

		/// <summary>The bounds of the ScrollUp button.</summary>
		private Rectangle m_RectUp;
		/// <summary>The bounds of the ScrollDown button.</summary>
		private Rectangle m_RectDown;
		private bool m_ShowScrollUpButton;
		private bool m_ShowScrollDownButton;
		private bool m_HotScrollUpButton;
		private bool m_HotScrollDownButton;
		/// <summary>Effective height of the page titles.</summary>
		private int m_TitleHeight;
		/// <summary>Index of the hot page.</summary>
		private int m_HotIndex;
		/// <summary>Height of each page title.</summary>
		private int m_pageTitleHeight;
		/// <summary>Pages collection.</summary>
		private C1OutPages m_Pages;
		/// <summary>Page whose title is pressed.</summary>
		private C1OutPage m_LastFlickPage;
		/// <summary>Page that holds the scroll down button.</summary>
		private C1OutPage m_ScrollableFlickPage;
		/// <summary>Selected page index.</summary>
		private int m_SelectedIndex;
		/// <summary>ImageList for the page title images.</summary>
		private ImageList m_imageList;
		/// <summary>Defines the outbar's page layout.</summary>
		private ButtonLayoutEnum m_pageLayout;
		/// <summary>Selected index requested during initialization.</summary>
		private int m_UpdateSelectedIndex;
		/// <summary>SuspendLayout count </summary>
		private int m_SuspendLayoutCount;
		private bool m_isInitializing;
		/// <summary>Controls if container is disposed</summary>
		private bool m_isDisposing;
		/// <summary>Format of the page captions.</summary>
		private StringFormat m_Format;
		private Brush m_TitleBrush, m_TitleHiBrush;
		private bool m_ShowScrollButtons;
		private bool m_ShowInvisibleItems;
		private bool m_animate= true;
		private bool m_isFromManager = false;
		private VisualStyleDescriptor m_styleDesc;
		private VisualStyle m_visualStyle;
		private VisualStyle m_visualStyleBase;
		private ControlAmbientBinding m_AmbientVisualStyleMonitor;
		private Color m_backColorCustom;
		private Color m_foreHiColor;
		private Color m_backHiColor;
		private bool m_ShowToolTips;
		private C1.Win.SuperTooltip.C1SuperTooltipBase m_SuperTooltip;
		private ThemeReader m_renHelper;
		private Font m_themeFont;

		private Size m_Size;
		private int m_RequestedHeight;
		private int pageCount;

		private bool suppressResizeFix = false;
		private HorizontalAlignment align = HorizontalAlignment.Left;

		private C1OutPage _lastSelected;
		private bool m_suppressPageLayout;

		private const string ThemeKeyPrefix = "CalviNix\\C1OutBar\\";

		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_SHOWWINDOW = 0x0040;
		private const uint AW_VER_POSITIVE = 0x00000004;
		private const uint AW_VER_NEGATIVE = 0x00000008;
		private const uint AW_HIDE = 0x00010000;
		private const uint AW_SLIDE = 0x00040000;

		#endregion


		#region ** events

		/// <summary>
		/// Occurrs when visual style has changed
		/// </summary>
		[LocalizationAttribute( "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed." )]
		public event EventHandler VisualStyleChanged;

		/// <summary>
		/// Event fired when the PageTitleHeight property of the outbar is changed.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.PageTitleHeightChanged", "Event fired when the PageTitleHeight property of the outbar is changed." )]
		public event EventHandler PageTitleHeightChanged;

		/// <summary>
		/// Allows owner draw of C1OutBar's page scrolling arrows.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.DrawArrow", "Allows owner draw of C1OutBar's page scrolling arrows." )]
		public event DrawArrowEventHandler DrawArrow;

		/// <summary>
		/// Occurs when the owner-drawn C1OutPage should be redrawn.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.DrawPage", "Occurs when the owner-drawn C1OutPage should be redrawn." )]
		public event DrawPageEventHandler DrawPage;

		/// <summary>
		/// Occurs when the page title is clicked.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.PageClick", "Occurs when the page title is clicked." )]
		public event PageClickEventHandler PageClick;

		/// <summary>
		/// Fires when a C1OutBar's page caption must be measured.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.MeasurePage", "Fires when a C1OutBar's page caption must be measured." )]
		public event MeasurePageEventHandler MeasurePage;

		/// <summary>
		/// Event fired when the SelectedIndex property of the outbar is changing.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.SelectedIndexChanging", "Event fired when the SelectedIndex property of the outbar is changing." )]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging;

		/// <summary>
		/// Event fired when the SelectedIndex property of the outbar is changed.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.SelectedIndexChanged", "Event fired when the SelectedIndex property of the outbar is changed." )]
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Event fired when the SelectedPage property of the outbar is changed.
		/// </summary>
		[LocalizationAttribute( "C1OutBar.SelectedPageChanged", "Event fired when the SelectedPage property of the outbar is changed." )]
		public event EventHandler SelectedPageChanged;

		/// <summary>
		/// Occurs when the value of the <see cref="ShowToolTips"/> property changes.
		/// </summary>
		[LocalizationAttribute("C1OutBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;

		/// <summary>
		/// Occurs when the value of the <see cref="PageLayout"/> property changes.
		/// </summary>
		[LocalizationAttribute("C1OutBar.PageLayoutChanged", "Occurs when the value of the PageLayout property changes.")]
		public event EventHandler PageLayoutChanged;

		/// <summary>
		/// Occurs when the value of the <see cref="BackHiColor"/> property changes.
		/// </summary>
		[LocalizationAttribute("C1OutBar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;

		/// <summary>
		/// Occurs when the value of the <see cref="ForeHiColor"/> property changes.
		/// </summary>
		[LocalizationAttribute("C1OutBar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;

		/// <summary>
		/// Occurs when the outbar is invalidated or refreshed.
		/// </summary>
		internal event EventHandler Initialize;
		#endregion

		#endregion ** members


		#region ** object model

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				if ( !m_backColorCustom.IsEmpty )
				{
					return m_backColorCustom;
				}

				if ( m_styleDesc != null )
					return m_styleDesc.DefaultBackColor;
				else
					return SystemColors.Control;
			}
			set
			{
				m_backColorCustom = value;
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			m_backColorCustom = Color.Empty;
			base.ResetBackColor();
		}

		/// <summary>
		/// Indicates whether to persist the BackColor property.
		/// </summary>
		/// <returns>A value indicating whether the color of the control should be persisted in the designer-generated code for the control.</returns>
		protected bool ShouldSerializeBackColor()
		{
			return !m_backColorCustom.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the background color of the highlighted item.
		/// </summary>
		[LocalizableCategory("Appearance"), Browsable(true), LocalizationAttribute("C1OutBar.BackHiColor", "Gets or sets the background color of the highlighted item.")]
		public Color BackHiColor
		{
			get
			{
				if ( !m_backHiColor.IsEmpty )
				{
					return m_backHiColor;
				}

				if ( m_styleDesc != null )
					return m_styleDesc.DefaultBackHiColor;
				else
					return SystemColors.Highlight;
			}
			set
			{
				if ( m_backHiColor != value )
				{
					m_backHiColor = value;
					OnBackHiColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Resets the BackHiColor property to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			m_backHiColor = Color.Empty;
		}

		/// <summary>
		/// Indicates whether to persist the BackHiColor property.
		/// </summary>
		/// <returns>A value indicating whether the BackHiColor property should be persisted in designer-generated code.</returns>
		protected bool ShouldSerializeBackHiColor()
		{
			return !m_backHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
		[LocalizableCategory( "Appearance" ), Browsable( true ), LocalizationAttribute( "C1OutBar.ForeHiColor", "Gets or sets the text color of the highlighted item." )]
		public Color ForeHiColor
		{
			get
			{
				if ( !m_foreHiColor.IsEmpty )
				{
					return m_foreHiColor;
				}
				return this.ForeColor;
			}
			set
			{
				if ( m_foreHiColor != value )
				{
					m_foreHiColor = value;
					OnForeHiColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Resets the ForeHiColor property to its default value.
		/// </summary>
		protected void ResetForeHiColor()
		{
			m_foreHiColor = Color.Empty;
		}

		/// <summary>
		/// Indicates whether to persist the ForeHiColor property.
		/// </summary>
		/// <returns>A value indicating whether the ForeHiColor property should be persisted in designer-generated code.</returns>
		protected bool ShouldSerializeForeHiColor()
		{
			return !m_foreHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets the collection of outbar pages.
		/// </summary>
		/// <exclude/>
		[LocalizableCategory("Behavior"), LocalizationAttribute("C1OutBar.Pages", "Gets the collection of outbar pages."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1OutPages Pages
		{
			get{ return m_Pages; }
		}

		/// <summary>
		/// Gets or sets the selected page.
		/// </summary>
		/// <exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		LocalizationAttribute("C1OutBar.SelectedPage", "Gets or sets the selected page."), Browsable(false)]
		public C1OutPage SelectedPage
		{
			get
			{
				if(( m_SelectedIndex >= 0 && m_SelectedIndex < m_Pages.Count ))
					return m_Pages[m_SelectedIndex];

				return null;
			}
			set{ SelectedIndex = m_Pages.IndexOf( value ); }
		}

		/// <summary>
		/// Gets or sets the index of the selected page.
		/// </summary>
		[LocalizableCategory("Behavior"), LocalizationAttribute("C1OutBar.SelectedIndex", "Gets or sets the index of the selected page.")]
		public int SelectedIndex
		{
			get
			{
				return m_SelectedIndex;
			}
			set
			{
				UpdateSelectedIndex( value );
			}
		}

		private void UpdateSelectedIndex( int value )
		{
			UpdateSelectedIndex( value, true );
		}

		/// <summary>
		/// While initializing, the request is only stored; EndInit applies it once all pages exist.
		/// </summary>
		private void UpdateSelectedIndex( int value, bool raiseEvents )
		{
			if ( m_isInitializing )
			{
				m_UpdateSelectedIndex = value;
				return;
			}

			this.AdjustPageCount();

			// A hidden or out-of-range index is moved to the nearest visible page. If that fails
			// but visible pages exist, the first visible page is used.
			value = this.ClampToVisiblePage( value );
			if ( value < 0 && pageCount > 0 )
			{
				value = this.ClampToVisiblePage( 0 );
			}

			if ( value == m_SelectedIndex )
			{
				return;
			}

			// A handler can cancel the change by setting Cancel, and then nothing is changed. When
			// raiseEvents is false, the Changing and Changed events are both skipped.
			if ( raiseEvents && OnSelectedIndexChanging( new SelectedIndexChangingEventArgs( value, true ) ) )
			{
				return;
			}

			if ( m_Pages.Count > 0 && value >= 0 )
			{
				PageGroupOverlay anim = null;
				int index = value;
				int oldIndex = m_SelectedIndex;

				// Animation needs a valid previous page. It is skipped in the designer and on
				// semi-transparent forms, because DoAnimate is false there.
				bool doAnimate = this.DoAnimate && !this.DesignMode && ( index != oldIndex ) &&
					( oldIndex >= 0 && oldIndex < m_Pages.Count ) && this.Parent != null;

				C1OutPage oldPage = null;

				if ( doAnimate )
				{
					// begin animation
					this.m_suppressPageLayout = true;
					m_SuspendLayoutCount++;
					this.SuspendLayout();
					this.Parent.SuspendLayout();

					C1OutPage newPage = m_Pages[index];
					int idx = this.Controls.GetChildIndex( newPage );
					this.Controls.SetChildIndex( newPage, idx );

					// display selected page on top of old selected
					oldPage = m_Pages[oldIndex];
					// The overlay is created before m_SelectedIndex changes, so it can capture the
					// old page and slide away to reveal the new one.
					anim = new PageGroupOverlay( this, oldIndex, index );
					newPage.Visible = true;
					m_SuspendLayoutCount--;
				}

				m_SelectedIndex = value;

				this.UpdatePageLayout();

				if ( doAnimate )
				{
					// end animation
					m_SuspendLayoutCount++;

					// The overlay is brought to the top of the z-order without being moved or
					// resized before AnimateWindow hides it.
					C1.Util.Win.Win32.SetWindowPos( anim.Handle, IntPtr.Zero, 0, 0, 0, 0, SWP_SHOWWINDOW | SWP_NOSIZE | SWP_NOMOVE );

					uint flags = AW_HIDE | AW_SLIDE;

					// Selecting a later page slides the overlay upward (negative vertical);
					// selecting an earlier one slides it downward.
					if ( oldIndex < index )
					{
						flags |= AW_VER_NEGATIVE;
					}
					else
					{
						flags |= AW_VER_POSITIVE;
					}

					if ( ThemeHelper.IsThemed && ThemeHelper.IsAeroTheme() )
					{
						C1.Util.Win.Win32.AnimateWindow( anim.Handle, 100, flags );
						this.Parent.Refresh();
					}
					else
						C1.Util.Win.Win32.AnimateWindow( anim.Handle, 200, flags );

					// make sure that the selected page always appear on the top
					this.SelectedPage.Visible = false;
					oldPage.Visible = false;

					oldPage.Parent = null;

					anim.Dispose();

					this.SelectedPage.Visible = true;
					this.Controls.Add( oldPage );

					this.Controls.SetChildIndex( oldPage, oldIndex );

					this.m_suppressPageLayout = false;
					this.ResumeLayout( false );
					this.Parent.ResumeLayout( false );
					m_SuspendLayoutCount--;
				}

				this.ShowSelectedPage();

				this.SetPageBounds( this.SelectedPage );
			}
			else
			{
				m_SelectedIndex = -1;
			}

			Invalidate();

			if ( raiseEvents )
			{
				OnSelectedIndexChanged( EventArgs.Empty );
			}
		}

		private void VerifyNewSelectedPage()
		{
			if ( this.SelectedPage != _lastSelected )
			{
				_lastSelected = this.SelectedPage;
				OnSelectedPageChanged( new EventArgs() );
			}
		}

		/// <summary>
		/// Resets the SelectedIndex property to its default value.
		/// </summary>
		protected internal void ResetSelectedIndex()
		{
			this.SelectedIndex = 0;
		}

		/// <summary>
		/// Indicates whether to persist the SelectedIndex property.
		/// </summary>
		protected internal bool ShouldSerializeSelectedIndex()
		{
			// Index 0 is the default, so it is not persisted. Negative values are not persisted
			// either.
			return this.SelectedIndex > 0;
		}

		/// <summary>
		/// Gets or sets the height of each page title.
		/// </summary>
		[LocalizableCategory("Appearance"), DefaultValue(0), LocalizationAttribute("C1OutBar.PageTitleHeight", "Gets or sets the height of each page title.")]
		public int PageTitleHeight
		{
			get
			{
				return m_pageTitleHeight;
			}
			set
			{
				if ( value != m_pageTitleHeight )
				{
					m_pageTitleHeight = value;
					CalcTitleHeight();
					if ( UpdatePageLayout() )
					{
						this.ShowSelectedPage();
					}
					Invalidate();
					OnPageTitleHeightChanged( EventArgs.Empty );

				}
			}
		}
		/// <summary>
		/// Gets brush for the pages title.
		/// </summary>
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush TitleBrush
		{
			get{ return m_TitleBrush; }
		}

		/// <summary>
		/// Gets brush for the highlighted pages title.
		/// </summary>
		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush TitleHiBrush
		{
			get{ return m_TitleHiBrush; }
		}

		/// <summary>
		/// Gets StringFormat object.
		/// </summary>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringFormat CaptionFormat
		{
			get{ return m_Format; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether scroll buttons for scrolling toolbar links are visible.
		/// </summary>
		[LocalizableCategory("Behavior"), DefaultValue(true), LocalizationAttribute("C1OutBar.ShowScrollButtons", "Gets or sets a value indicating whether scroll buttons for scrolling toolbar links are visible.")]
		public bool ShowScrollButtons
		{
			get
			{
				return m_ShowScrollButtons;
			}
			set
			{
				if ( m_ShowScrollButtons != value )
				{
					m_ShowScrollButtons = value;
					if ( UpdatePageLayout() )
					{
						this.ShowSelectedPage();
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use animation when changing the selected page.
		/// </summary>
		[LocalizableCategory("Behavior"), DefaultValue(true), LocalizationAttribute("C1OutBar.Animate", "Gets or sets a value indicating whether to use animation when changing the selected page.")]
		public bool Animate
		{
			get{ return m_animate; }
			set
			{
				m_animate = value;
			}
		}

		private bool DoAnimate
		{
			get
			{
				Form form = this.FindForm();

				if ( form != null && form.Opacity < 1 )
					return false;

				return this.Animate;
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the images shown on page title bars.
		/// </summary>
		[LocalizableCategory("Appearance"), DefaultValue(null), LocalizationAttribute("C1OutBar.ImageList", "Gets or sets the ImageList that contains the images shown on page title bars.")]
		public ImageList ImageList
		{
			get
			{
				return m_imageList;
			}
			set
			{
				if ( m_imageList == value )
				{
					return;
				}

				EventHandler handler = new EventHandler( this.OnImageListDisposed );

				if ( m_imageList != null )
				{
					m_imageList.Disposed -= handler;
				}

				m_imageList = value;

				if ( m_imageList != null )
				{
					m_imageList.Disposed += handler;
				}

				Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the layout of text and image on pages' title bars.
		/// </summary>
		[LocalizableCategory("Behavior"), DefaultValue(ButtonLayoutEnum.TextOnRight), LocalizationAttribute("C1OutBar.PageLayout", "Gets or sets the layout of text and image on pages' title bars.")]
		public ButtonLayoutEnum PageLayout
		{
			get
			{
				return m_pageLayout;
			}
			set
			{
				if ( m_pageLayout != value )
				{
					m_pageLayout = value;
					OnPageLayoutChanged( EventArgs.Empty );
					this.RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of text and image on pages' title bars.
		/// </summary>
		[LocalizableCategory( "Behavior" ), DefaultValue(System.Windows.Forms.HorizontalAlignment.Left), LocalizationAttribute( "C1OutBar.Align", "Gets or sets the alignment of text and image on pages' title bars." )]
		public HorizontalAlignment Align
		{
			get
			{
				return this.align;
			}
			set
			{
				if ( this.align != value )
				{
					this.align = value;

					if ( this.EffectiveAlignment == HorizontalAlignment.Left )
					{
						this.m_Format.Alignment = StringAlignment.Near;
					}
					else if ( this.EffectiveAlignment == HorizontalAlignment.Center )
					{
						this.m_Format.Alignment = StringAlignment.Center;
					}
					else
					{
						this.m_Format.Alignment = StringAlignment.Far;
					}

					this.RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether invisible pages are shown at design time.
		/// </summary>
		[LocalizableCategory( "Layout" ), DefaultValue(true), LocalizationAttribute( "C1OutBar.ShowInvisibleItems", "Gets or sets the value indicating whether invisible pages are shown at design time." )]
		public bool ShowInvisibleItems
		{
			get
			{
				return this.m_ShowInvisibleItems;
			}
			set
			{
				this.m_ShowInvisibleItems = value;

				if( this.DesignMode )
				{
					if ( this.SelectedPage != null && !this.SelectedPage.PageVisible )
					{
						this.SelectedIndex = 0;
					}
					this.RefreshLayout();
				}
			}
		}

		#region Overrides

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable( false )]
		public override string Text
		{
			get{ return base.Text; }
			set{ base.Text = value; }
		}

		/// <summary>
		/// Gets or sets The space between controls.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Margin
		{
			get{ return base.Margin; }
			set{ base.Margin = value; }
		}

		/// <summary>
		/// Gets or sets the space between controls.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Padding
		{
			get{ return base.Padding; }
			set{ base.Padding = value; }
		}

		/// <summary>Occurs when the <see cref="P:Margin"/> property value changes.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MarginChanged
		{
			add{ base.MarginChanged += value; }
			remove{ base.MarginChanged -= value; }
		}

		/// <summary>Occurs when the <see cref="P:Padding"/> property value changes.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{
			add{ base.PaddingChanged += value; }
			remove{ base.PaddingChanged -= value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false)]
		public new bool TabStop
		{
			get{ return false; }
			set{}
		}

		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(0)]
		public new int TabIndex
		{
			get{ return 0; }
			set{}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control can accept data that the user drags onto it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get{ return base.AllowDrop; }
			set{ base.AllowDrop = value; }
		}

		/// <summary>
		/// Occurs when the <see cref="Text" /> property has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add{ base.TextChanged += value;	}
			remove{ base.TextChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="TabStop" /> property has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add{ base.TabStopChanged += value; }
			remove{ base.TabStopChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="TabIndex" /> property has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add{ base.TabIndexChanged += value; }
			remove{ base.TabIndexChanged -= value; }
		}

		/// <summary>
		/// Invalidates the entire surface of the control and causes the control to be redrawn.
		/// </summary>
		public new void Invalidate()
		{
			base.Invalidate();
			if ( Initialize != null )
			{
				Initialize( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Forces the control to invalidate its client area and immediately redraw itself.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			if ( Initialize != null )
			{
				Initialize( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size( 200, 300 );
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Returns the index of the first page with the specified text; -1 otherwise.
		/// </summary>
		/// <param name="text">The page text to look for.</param>
		public int FindPage( string text )
		{
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				if ( m_Pages[i].Text == text )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns true if the title of the specified page is pressed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPressed( C1OutPage page )
		{
			return page == m_LastFlickPage;
		}

		/// <summary>
		/// Returns true if the title of the specified page is hot.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot( C1OutPage page )
		{
			return m_Pages.IndexOf( page ) == m_HotIndex;
		}

		/// <summary>
		/// Returns the component that provides the ambient value of the specified property.
		/// </summary>
		public Component IC1GetAmbientRootSource( string propertyName )
		{
			if ( propertyName == "VisualStyle" )
			{
				// The ambient VisualStyle comes only from a command holder that does not itself
				// use Custom.
				CalviNixHolder holder = MiscHelper.GetActiveCommandHolder( this );
				if ( holder != null && holder.VisualStyle != VisualStyle.Custom )
				{
					return holder;
				}
			}
			return null;
		}

		internal OutBarRenderer Renderer
		{
			get
			{
				return VisualStyleRenderer.GetOutBarRenderer( m_visualStyleBase );
			}
		}

		internal ButtonLayoutEnum EffectiveButtonLayout
		{
			get
			{
				// In right-to-left mode, text left and text right are swapped. Above and below
				// stay the same.
				if ( RightToLeft == RightToLeft.Yes )
				{
					switch ( PageLayout )
					{
						case ButtonLayoutEnum.TextOnRight:
							return ButtonLayoutEnum.TextOnLeft;
						case ButtonLayoutEnum.TextOnLeft:
							return ButtonLayoutEnum.TextOnRight;
					}
				}

				return this.PageLayout;
			}
		}

		internal HorizontalAlignment EffectiveAlignment
		{
			get
			{
				// In right-to-left mode, Left and Right alignment are mirrored. Center stays the
				// same.
				if ( RightToLeft == RightToLeft.Yes )
				{
					if ( align == HorizontalAlignment.Left )
					{
						return HorizontalAlignment.Right;
					}

					if ( align == HorizontalAlignment.Right )
					{
						return HorizontalAlignment.Left;
					}
				}

				return align;
			}
		}

		internal bool IsDesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		internal bool IsInitializing
		{
			get
			{
				return m_isInitializing;
			}
		}

		internal bool IsDisposing
		{
			get
			{
				return m_isDisposing;
			}
		}

		internal Rectangle ScrollUpRect
		{
			get
			{
				return m_RectUp;
			}
		}

		internal Rectangle ScrollDownRect
		{
			get
			{
				return m_RectDown;
			}
		}

		internal bool IsAnimatingSelection
		{
			get
			{
				return m_suppressPageLayout;
			}
		}

		internal int HotPageIndex
		{
			get
			{
				return this.m_HotIndex;
			}
			set
			{
				if ( m_HotIndex != value )
				{
					m_HotIndex = value;
					UpdateHotIndex();
				}
			}
		}

		private void OnImageListDisposed( Object sender, EventArgs e )
		{
			m_imageList = null;
		}

		private void UpdateHotIndex()
		{
		}

		/// <summary>
		/// Recalculates the title height and the page layout, and redraws the control.
		/// </summary>
		internal void RefreshLayout()
		{
			this.CalcTitleHeight();
			if ( this.UpdatePageLayout() )
			{
				this.ShowSelectedPage();
			}
			Invalidate();
		}

		/// <summary>
		/// Helper method to calculate the preferred height of page title bars.
		/// </summary>
		private void CalcTitleHeight()
		{
			using ( Graphics g = CreateGraphics() )
			{
				SizeF size2 = g.MeasureString( ResourcesC1.TextForVertMenuPadding,
					Font, 1024, m_Format );

				// The minimum title height is the measured text line height plus 4 px of padding.
				int min = (int)Math.Round( size2.Height ) + 4;
				m_TitleHeight = m_pageTitleHeight;

				// A PageTitleHeight of 0 means automatic: the height is taken from the font and
				// the tallest image among visible pages.
				if ( m_TitleHeight == 0 )
				{
					m_TitleHeight = min;
					int maxHeight = 0;
					for ( int i = 0; i < m_Pages.Count; i++ )
					{
						C1OutPage page = m_Pages[i];
						if ( page != null && page.EffectiveVisible )
						{
							if ( page.Image != null )
							{
								if ( maxHeight < page.Image.Height )
								{
									maxHeight = page.Image.Height;
								}
							}
						}
					}

					if ( maxHeight > 0 )
					{
						// With the image beside the text, the height is the larger of the two.
						// With text above or below, they add up: for a 16 px font line and a 32 px
						// image, 20 + 32 + 4 = 56.
						m_TitleHeight = Math.Max( min, maxHeight + 4 );

						if ( PageLayout == ButtonLayoutEnum.TextAbove ||
							PageLayout == ButtonLayoutEnum.TextBelow )
						{
							m_TitleHeight = min + maxHeight + 4;
						}
					}
				}
			}
		}

		/// <summary>
		/// Helper method for OutBar's Paint event, which paints title bars.
		/// </summary>
		/// <param name="page">Page for which to draw the title bar.</param>
		/// <param name="g">The graphics object to be used for painting.</param>
		/// <param name="bounds">The bounds in which to paint the title bar.</param>
		internal void DrawPageTitle( C1OutPage page, Graphics g, Rectangle bounds )
		{
			if ( bounds.IsEmpty )
			{
				return;
			}
			if ( page.OwnerDraw && DrawPage != null )
			{
				DrawPageEventArgs e = new DrawPageEventArgs( g, page, bounds, false );
				DrawPage( this, e );
				if ( e.Done )
				{
					return;
				}
			}
			this.Renderer.DrawTitleBackground( this, page, g, bounds );
			this.Renderer.DrawTitleImage( this, page, g, bounds );
			this.Renderer.DrawTitleText( this, page, g, bounds );
			
		}

		/// <summary>
		/// Helper method for OutBar's Paint event, which paints arrows.
		/// </summary>
		/// <param name="e">PaintEventArgs passed to the Paint event.</param>
		/// <param name="rectangle">Bounds of the arrow.</param>
		/// <param name="shouldShow">Whether the arrow is enabled.</param>
		/// <param name="pressed">Whether the arrow is pressed.</param>
		internal void DrawUpArrow( PaintEventArgs e, Rectangle rectangle, bool shouldShow, bool pressed )
		{
			bool done = false;

			if ( rectangle != Rectangle.Empty )
			{
				if ( e.ClipRectangle.IntersectsWith( rectangle ) )
				{
					if ( DrawArrow != null )
					{
						DrawArrowEventArgs args = new DrawArrowEventArgs( e.Graphics, rectangle, shouldShow, pressed, true, false );
						DrawArrow( this, args );
						done = args.Done;
					}

					if ( !done )
						this.Renderer.DrawToolbarScrollArrow( this, e.Graphics, rectangle, shouldShow, pressed, true, m_ShowScrollUpButton );
				}
			}
		}

		/// <summary>
		/// Helper method for OutBar's Paint event, which paints arrows.
		/// </summary>
		/// <param name="e">PaintEventArgs passed to the Paint event.</param>
		/// <param name="rectangle">Bounds of the arrow.</param>
		/// <param name="shouldShow">Whether the arrow is enabled.</param>
		/// <param name="pressed">Whether the arrow is pressed.</param>
		internal void DrawDownArrow( PaintEventArgs e, Rectangle rectangle, bool shouldShow, bool pressed )
		{
			if ( rectangle != Rectangle.Empty )
			{
				if ( e.ClipRectangle.IntersectsWith( rectangle ) )
				{
					bool done = false;

					if ( DrawArrow != null )
					{
						DrawArrowEventArgs args = new DrawArrowEventArgs( e.Graphics, rectangle, shouldShow, pressed, false, false );
						DrawArrow( this, args );
						done = args.Done;
					}

					if ( !done )
						this.Renderer.DrawToolbarScrollArrow( this, e.Graphics, rectangle, shouldShow, pressed, false, m_ShowScrollDownButton );
				}
			}
		}

		private void CalcPages()
		{
			using ( Graphics g = CreateGraphics() )
			{
				int total = 0;
				for ( int i = 0; i < m_Pages.Count; i++ )
				{
					C1OutPage page = m_Pages[i];
					if ( page != null )
					{
						int height = m_TitleHeight;

						if ( !page.EffectiveVisible )
						{
							page.TitleHeight = 0;
						}
						else
						{
							page.TitleHeight = height;
						}
						
						//Only set the width, not the height, so we compute the
						//text height lazily when we know the available width.
						SizeF size = g.MeasureString( page.Text, Font, Width, m_Format );
						page.TextWidth = (int)size.Width + 3;
						
						// The owner-draw MeasurePage handler may replace the title height, but
						// only for visible pages.
						if ( page.OwnerDraw && MeasurePage != null && page.EffectiveVisible )
						{
							MeasurePageEventArgs e = new MeasurePageEventArgs( g, page, height );

							MeasurePage( this, e );

							page.TitleHeight = e.Height;
						}
						
						total += page.TitleHeight;
						page.AbsoluteTop = total;
					}
				}


				// When anchored top and bottom, or docked left, right or fill, the parent owns the
				// height, so the computed total must not change it.
				if ( Anchor == ( AnchorStyles.Top | AnchorStyles.Bottom ) ||
					Anchor == ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left ) ||
					Anchor == ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right ) ||
					Anchor == ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right ) ||
					this.Dock == DockStyle.Left ||
					this.Dock == DockStyle.Right ||
					this.Dock == DockStyle.Fill )
				{
					return;
				}

				// Adjust Height appropriately
				if ( total > Height )
				{
					suppressResizeFix = true;
					Height = total;
					suppressResizeFix = false;
				}
				else if ( total < Height && total <= m_RequestedHeight && m_RequestedHeight > 0 )
				{
					suppressResizeFix = true;
					Height = m_RequestedHeight;
					suppressResizeFix = false;
				}
			}
		}

		private void AdjustPageCount()
		{
			pageCount = 0;
			foreach ( C1OutPage page in m_Pages )
			{
				if ( page != null && page.EffectiveVisible )
					pageCount++;
			}
		}
		/// <summary>
		/// Method that calculates the page bounds.
		/// </summary>
		/// <returns>True if the bounds of the titles or of the selected page changed. False otherwise.</returns>
		private bool UpdatePageLayout()
		{
			// Re-entrant or early calls return false and do nothing. m_SuspendLayoutCount is
			// raised for the whole pass, so nested layout calls and OnPaint are skipped while
			// bounds are half computed.
			if ( m_SuspendLayoutCount > 0 || m_isInitializing || m_isDisposing )
			{
				return false;
			}
			AdjustPageCount();
			m_SuspendLayoutCount++;
			bool changed = false;

			bool rtl = this.RightToLeft == RightToLeft.Yes;

			this.CalcPages();

			Point pt = new Point( 0, 0 );
			m_RectUp = Rectangle.Empty;
			m_RectDown = Rectangle.Empty;

			Rectangle rectPage;
			int pageIndex = -1;

			// Get the SelectedIndex
			if ( ( m_SelectedIndex >= 0 && m_SelectedIndex < m_Pages.Count ) )
				pageIndex = m_SelectedIndex;

			// Iterate the [0, SelectedIndex] pages
			for ( int i = 0; i <= pageIndex; i++ )
			{
				C1OutPage page = m_Pages[i];

				if ( page != null && page.EffectiveVisible )
				{
					// The SelectedPage row bound will be adjusted, since the page contains the ScrollUp button
					if ( m_ShowScrollButtons && i == pageIndex )
						rectPage = new Rectangle( pt.X + ( rtl ? page.TitleHeight : 0 ), pt.Y, Width - page.TitleHeight, page.TitleHeight );
					else
						rectPage = new Rectangle( pt.X, pt.Y, Width, page.TitleHeight );

					if ( rectPage != page.CaptionRect )
					{
						changed = true;
						page.CaptionRect = rectPage;
					}

					// Used to adjust the Title bounds
					pt.Y += page.TitleHeight;
				}
				else if ( page != null )
				{
					page.CaptionRect = Rectangle.Empty;
				}
			}

			C1OutPage selectedPage = this.SelectedPage;

			// Prepare the ScrollUp button bounds
			if ( m_ShowScrollButtons && m_Pages.Count > 0 && selectedPage != null )
			{
				if ( rtl )
				{
					m_RectUp = new Rectangle(
						0, selectedPage.CaptionRect.Y, selectedPage.TitleHeight, selectedPage.TitleHeight );
				}
				else
				{
					m_RectUp = new Rectangle(
						this.Width - selectedPage.TitleHeight, selectedPage.CaptionRect.Y, selectedPage.TitleHeight, selectedPage.TitleHeight );
				}
			}

			// Adjust the point to form the other pages' bounds
			pt = new Point( 0, Height );

			// Iterate and calculate the other pages' bounds
			for ( int i = m_Pages.Count - 1; i > pageIndex; i-- )
			{
				C1OutPage page = m_Pages[i];

				// Add bounds if visible
				if ( page != null && page.EffectiveVisible )
				{
					pt.Y -= page.TitleHeight;

					// SelectedPage + 1's row must be adjusted if ScrollDown is to be shown
					if ( m_ShowScrollButtons &&
						( pageIndex < ClampToVisiblePage( m_Pages.Count - 1 ) ) &&
						i == ClampToVisiblePage( pageIndex + 1 ) )
					{
						rectPage = new Rectangle( pt.X + ( rtl ? page.TitleHeight : 0 ), pt.Y,
							Width - page.TitleHeight, page.TitleHeight );
					}
					else
					{
						rectPage = new Rectangle( pt.X, pt.Y, Width, page.TitleHeight );
					}

					if ( rectPage != page.CaptionRect )
					{
						changed = true;
						page.CaptionRect = rectPage;
					}
				}
			}

			// Nullify the page with the ScrollDown button
			m_ScrollableFlickPage = null;

			// Begin computation setting the ScrollDown button
			if ( m_ShowScrollButtons && this.pageCount > 0 )
			{
				int nextPageIndex = -1;
				// Check that there are pages, that could be scrolled down
				if ( pageIndex < ClampToVisiblePage( m_Pages.Count - 1 ) )
				{
					nextPageIndex = ClampToVisiblePage( pageIndex + 1 );
					if ( nextPageIndex > pageIndex )
					{
						C1OutPage lastPage = m_Pages[nextPageIndex];
						m_ScrollableFlickPage = lastPage;

						// The ScrollDown button is placed on the title of the page following the selected one
						if ( rtl )
						{
							m_RectDown = new Rectangle(
								0, lastPage.CaptionRect.Y, lastPage.TitleHeight, lastPage.TitleHeight );
						}
						else
						{
							m_RectDown = new Rectangle(
								this.Width - lastPage.TitleHeight, lastPage.CaptionRect.Y, lastPage.TitleHeight, lastPage.TitleHeight );
						}
					}
				}

				// Place the ScrollDown button at the bottom if no page title follows the selected page
				if ( nextPageIndex <= pageIndex )
				{
					if ( rtl )
					{
						m_RectDown = new Rectangle(
							0, Height - m_TitleHeight, m_TitleHeight, m_TitleHeight );
					}
					else
					{
						m_RectDown = new Rectangle(

							this.Width - m_TitleHeight, Height - m_TitleHeight, m_TitleHeight, m_TitleHeight );
					}
				}
			}

			// Make sure the uppermost coords are correct, that is: the page lower bounds
			// are able to contain the pages
			int lower = Height - m_TitleHeight;
			for ( int i = m_Pages.Count - 1; i >= 0; i-- )
			{
				C1OutPage page = m_Pages[i];
				if ( page.EffectiveVisible )
				{
					page.AbsoluteBottom = lower;

					// Only the last visible page resets lower to Height minus its own title;
					// earlier pages step up by their title height. With Height 300 and three 20 px
					// titles, the bottoms are 260, 240 and 220 (with the last one, AbsoluteBottom
					// 280).
					if ( i < LastPageIndex )
						lower -= page.TitleHeight;
					else
						lower = Height - page.TitleHeight;

					rectPage = new Rectangle( 0, page.AbsoluteTop, Width, page.AbsoluteBottom - page.AbsoluteTop );
					// Only a change to the selected page's content rectangle counts as a layout
					// change, because only that page is shown.
					if ( page == selectedPage && rectPage != page.PageRect )
						changed = true;
					page.PageRect = rectPage;
				}
				else
				{
					page.PageRect = Rectangle.Empty;
				}
			}

			m_SuspendLayoutCount--;
			this.CalcPageInfo();
			return changed;
		}

		internal void ShowSelectedPage()
		{
			if ( Parent == null )
			{
				return;
			}
			SuspendLayout();
			C1OutPage selectedPage = this.SelectedPage;
			if ( selectedPage != null )
			{
				selectedPage.Visible = true;
				selectedPage.Bounds = selectedPage.PageRect;
			}

			foreach ( Control ctrl in Controls )
			{
				if ( ctrl != selectedPage )
				{
					ctrl.Visible = false;
					ctrl.Bounds = ((C1OutPage)ctrl).PageRect;
				}
			}
			ResumeLayout();
		}

		/// <summary>
		/// Calculates the bounds of the title bar elements.
		/// </summary>
		private void CalcPageInfo()
		{
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				C1OutPage page = m_Pages[i];

				if ( page != null && page.EffectiveVisible )
				{
					Rectangle rect = page.CaptionRect;
					Rectangle r = Rectangle.Empty;

					Rectangle textRect = rect;
					if ( page.Image != null )
					{
						r = rect;

						switch ( this.EffectiveButtonLayout )
						{
							case ButtonLayoutEnum.TextOnRight:
								{
									// The image cell is at least square (caption height) and at
									// least the image width plus 4. The text gets the remaining
									// width, capped at the measured text width.
									r.Width = Math.Max( r.Height, page.Image.Width + 4 );
									textRect.X = r.Right;
									textRect.Width = Math.Min( rect.Width - r.Width, page.TextWidth );
									if ( this.EffectiveAlignment == HorizontalAlignment.Center )
									{
										// When centered, the image-and-text pair is centered as a
										// unit: any slack width is split evenly on both sides.
										r.X = rect.X + ( rect.Width - r.Width - textRect.Width ) / 2;
										textRect.X = r.Right;
									}
									else if ( this.EffectiveAlignment == HorizontalAlignment.Right )
									{
										textRect.X = rect.Right - textRect.Width;
										r.X = textRect.X - r.Width;
									}
								}
								break;
							case ButtonLayoutEnum.TextOnLeft:
								{
									r.Width = Math.Max( r.Height, page.Image.Width + 4 );
									r.X = rect.Right - r.Width;
									textRect.Width = Math.Min( rect.Width - r.Width, page.TextWidth );
									textRect.X = r.Left - textRect.Width;
									if ( this.EffectiveAlignment == HorizontalAlignment.Center )
									{
										textRect.X = rect.X + ( rect.Width - r.Width - textRect.Width ) / 2;
										r.X = textRect.Right;
									}
									else if ( this.EffectiveAlignment == HorizontalAlignment.Left )
									{
										textRect.X = rect.X;
										r.X = textRect.Right;
									}
								}
								break;
							case ButtonLayoutEnum.TextBelow:
								{
									r.Height = page.Image.Height + 4;
									r.Width = page.Image.Width + 4;
									r.X = rect.X + ( rect.Width - r.Width ) / 2;
									textRect.Y = r.Bottom;
									textRect.Height = rect.Height - r.Height;
									textRect.Width = Math.Min( rect.Width, page.TextWidth );
									textRect.X = rect.X + ( rect.Width - textRect.Width ) / 2;

									if ( this.EffectiveAlignment == HorizontalAlignment.Right )
									{
										r.X = rect.Right - r.Width;
										textRect.X = rect.Right - textRect.Width;
									}
									else if ( this.EffectiveAlignment == HorizontalAlignment.Left )
									{
										textRect.X = rect.X;
										r.X = rect.X;
									}
								}
								break;
							case ButtonLayoutEnum.TextAbove:
								{
									r.Height = page.Image.Height + 4;
									r.Width = page.Image.Width + 4;
									r.X = rect.X + ( rect.Width - r.Width ) / 2;

									textRect.Height = rect.Height - r.Height;
									r.Y = textRect.Bottom;

									textRect.Width = Math.Min( rect.Width, page.TextWidth );
									textRect.X = rect.X + ( rect.Width - textRect.Width ) / 2;

									if ( this.EffectiveAlignment == HorizontalAlignment.Right )
									{
										r.X = rect.Right - r.Width;
										textRect.X = rect.Right - textRect.Width;
									}
									else if ( this.EffectiveAlignment == HorizontalAlignment.Left )
									{
										textRect.X = rect.X;
										r.X = rect.X;
									}
								}
								break;
						}
						// Shrinks the image cell by 2 px on each side so the image does not touch
						// the caption edges.
						r.Inflate( -2, -2 );
					}

					// Text that starts at the caption's left edge is indented by 2 px.
					if ( textRect.Left == page.CaptionRect.Left )
					{
						textRect.X += 2;
						textRect.Width -= 2;
					}

					page.ImageRect = r;
					page.TextRect = textRect;
				}
			}
		}

		/// <summary>
		/// Ensures that the tool bar of the specified page fills the page.
		/// </summary>
		/// <param name="page">Page to position.</param>
		private void SetPageBounds( C1OutPage page )
		{
			if ( page != null )
			{
				Rectangle rect = new Rectangle( 0, 0,
					page.Width, page.Height );

				if ( page.ToolBar != null &&
					page.ToolBar.Bounds != rect )
				{
					page.ToolBar.Bounds = rect;
					page.AddInHeight = 0;
				}
			}
		}

		/// <summary>
		/// Gets the index of the page whose title contains the point; -1 otherwise.
		/// </summary>
		/// <param name="x"> The x-coordinate of a point. </param>
		/// <param name="y"> The y-coordinate of a point. </param>
		/// <returns> Index of hot page. </returns>
		private int GetHotArrowIndex( int x, int y )
		{
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				C1OutPage page = m_Pages[i];
				Rectangle bounds = page.CaptionRect;

				if ( page.EffectiveVisible && bounds.Contains( x, y ) )
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Gets the page whose title contains the point; null otherwise.
		/// </summary>
		/// <param name="x"> The x-coordinate of a point. </param>
		/// <param name="y"> The y-coordinate of a point. </param>
		/// <returns> The hot page. </returns>
		private C1OutPage GetHotPage( int x, int y )
		{
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				C1OutPage page = m_Pages[i];
				Rectangle bounds = page.CaptionRect;

				if ( page.EffectiveVisible && bounds.Contains( x, y ) )
				{
					return m_Pages[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the index of the last visible page.
		/// </summary>
		/// <returns>Last page index.</returns>
		private int LastPageIndex
		{
			get
			{
				for ( int i = m_Pages.Count - 1; i >= 0; i-- )
				{
					if ( ( m_Pages[i].EffectiveVisible ) )
					{
						return i;
					}
				}
				return -1;
			}
		}

		// the returned index is visible page, 
		// if the requested index is not visible page, n+1 will be tried
		// if even n+1 was not visible page, n-1 is tried
		// and so on . . .
		internal int ClampToVisiblePage( int afterIndex )
		{
			// The loop runs at most Count times, so the search always ends. It scans forward from
			// afterIndex; after the last index it steps backward. It returns -1 for an empty
			// collection or when no page is visible. For pages [hidden, visible, hidden], 2 steps
			// back to 1.
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				// Indexes below -1 become -1, which means no visible page.
				if ( afterIndex < -1 )
					afterIndex = -1;
				else if ( afterIndex >= m_Pages.Count )
					afterIndex = this.m_Pages.Count - 1;

				// if a decision was reached that no visible pages were found -1 was returned
				if ( afterIndex == -1 )
					return afterIndex;

				// check the visibility of current index
				if ( m_Pages[afterIndex].EffectiveVisible )
					return afterIndex;

				// increase after index by one until visible page found (or even beyond Max count so to force trying other direction)
				if ( ( afterIndex + 1 ) < m_Pages.Count )
					afterIndex++;
				// if even using this index no page was visible, decrease index
				// trying another way to find visible page
				else
					afterIndex--;
			}

			// return -1 when no visible pages were found
			return -1;
		}

		/// <summary>
		/// Method used to refresh the hot pages.
		/// </summary>
		private void RefreshHotIndex()
		{
			if ( m_HotIndex >= 0 )
			{
				int hotIndex = m_HotIndex;

				// In the designer, the hot title stays lit while the mouse is inside the control.
				if ( hotIndex >= 0 &&
					(
					!DesignMode ||
					!ClientRectangle.Contains(
					PointToClient( MousePosition ) ) ) )
				{
					HotPageIndex = -1;

					if ( hotIndex < m_Pages.Count )
						if ( !m_Pages[hotIndex].CaptionRect.IsEmpty )
							Invalidate( m_Pages[hotIndex].CaptionRect );
				}
			}

			if ( m_ShowScrollUpButton )
			{
				m_ShowScrollUpButton = false;
				Invalidate( m_RectUp );
			}

			if ( m_ShowScrollDownButton )
			{
				m_ShowScrollDownButton = false;
				Invalidate( m_RectDown );
			}
		}


		#region ** overrides

		/// <summary>
		/// Overridden. Set the bounds for the control.
		/// </summary>
		/// <param name="x">The x-coordinate of the control's new location.</param>
		/// <param name="y">The y-coordinate of the control's new location.</param>
		/// <param name="width">The width of the control's new bounds.</param>
		/// <param name="height">The height of the control's new bounds.</param>
		/// <param name="specified">The bounds to use.</param>
		protected override void SetBoundsCore( int x, int y, int width, int height,
			BoundsSpecified specified )
		{
			// Only heights set from outside count as requests. Internal resizes set
			// suppressResizeFix, so CalcPages can later restore the user's height.
			if ( !suppressResizeFix )
			{
				m_RequestedHeight = height;
			}
			base.SetBoundsCore( x, y, width, height, specified );
		}

		/// <summary>
		/// Overridden. Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				m_isDisposing = true;
				if ( m_styleDesc != null )
					m_styleDesc.Dispose();
				m_styleDesc = null;
				if ( m_AmbientVisualStyleMonitor != null )
				{
					m_AmbientVisualStyleMonitor.Dispose();
					m_AmbientVisualStyleMonitor = null;
				}
				if ( m_imageList != null )
				{
					m_imageList.Disposed -= new EventHandler( this.OnImageListDisposed );
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Overridden. Gets a new System.Windows.Forms.Control.ControlCollection object to hold control.
		/// </summary>
		/// <returns>A new instance of System.Windows.Forms.Control.ControlCollection assigned to the control.</returns>
		protected override System.Windows.Forms.Control.ControlCollection CreateControlsInstance()
		{
			return new OutBarControlCollection( this );
		}

		/// <summary>
		/// Overridden.
		/// Called after the Paint event.
		/// </summary>
		/// <param name="e">PaintEventArgs.</param>
		protected override void OnPaint( PaintEventArgs e )
		{
			if ( m_SuspendLayoutCount > 0 )
			{
				return;
			}
			base.OnPaint( e );
			if ( e.ClipRectangle.IsEmpty )
			{
				return;
			}
			int y = 0;
			C1OutPage selectedPage = this.SelectedPage;
			for ( int i = 0; i < m_Pages.Count; i++ )
			{
				C1OutPage page = m_Pages[i];
				if ( page != null && page.EffectiveVisible )
				{
					// Titles above y were already covered by an earlier title, so they are
					// skipped. This way overlapping captions are not drawn twice.
					if ( y <= page.CaptionRect.Top )
					{
						if ( e.ClipRectangle.IntersectsWith( page.CaptionRect ) )
						{
							DrawPageTitle( page, e.Graphics, page.CaptionRect );
						}
						y = page.CaptionRect.Bottom;

						if ( selectedPage == page && m_ShowScrollButtons )
						{
							// The up arrow is enabled only when the page content has been scrolled
							// (AddInHeight > 0). The down arrow is enabled while content is still
							// hidden (!AddInVisible).
							DrawUpArrow( e, m_RectUp, ( selectedPage.AddInHeight > 0 ), m_HotScrollUpButton );
						}

						if ( selectedPage != null && m_ShowScrollButtons && m_ScrollableFlickPage == page )
						{
							DrawDownArrow( e, m_RectDown, !selectedPage.AddInVisible, m_HotScrollDownButton );
						}
					}
				}
			}

			// With no title following the selection, the down arrow sits at the bottom. It is
			// drawn only if the last title ends above it.
			if ( selectedPage != null && m_ShowScrollButtons &&
				m_ScrollableFlickPage == null &&
				y < m_RectDown.Top )
			{
				DrawDownArrow( e, m_RectDown, !selectedPage.AddInVisible, m_HotScrollDownButton );
			}
		}

		/// <summary>
		/// Overridden.
		/// Called after the Layout event.
		/// Sets the control's position and size.
		/// </summary>
		/// <param name="e">LayoutEventArgs.</param>
		protected override void OnLayout( System.Windows.Forms.LayoutEventArgs e )
		{
			if ( this.UpdatePageLayout() )
			{
				this.ShowSelectedPage();
			}

			base.OnLayout( e );
		}

		/// <summary>
		/// Called after the MouseDown event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				m_LastFlickPage = null;
				m_HotScrollUpButton = m_HotScrollDownButton = false;
				C1OutPage page = GetHotPage( e.X, e.Y );
				C1OutPage selectedPage = SelectedPage;
				// Pressing a title only marks it as pressed. Selection happens on mouse up, and
				// only if the mouse is still over the same page.
				if ( page != null && page.Enabled )
				{
					m_LastFlickPage = page;
					Invalidate( page.CaptionRect );
				}
				else if ( m_RectUp.Contains( e.X, e.Y ) && selectedPage != null && selectedPage.AddInHeight > 0 )
				{
					m_HotScrollUpButton = true;
					Invalidate( m_RectUp );
				}
				else if ( m_RectDown.Contains( e.X, e.Y ) && selectedPage != null && !selectedPage.AddInVisible )
				{
					m_HotScrollDownButton = true;
					Invalidate( m_RectDown );
				}
			}

			base.OnMouseDown( e );
		}

		/// <summary>
		/// Called after the MouseUp event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			if ( e.Button == MouseButtons.Left )
			{
				if ( m_LastFlickPage != null )
				{
					C1OutPage fp = m_LastFlickPage;
					m_LastFlickPage = null;
					Invalidate( fp.CaptionRect );

					C1OutPage page = GetHotPage( e.X, e.Y );
					if ( page != null && page == fp )
					{
						// In the designer the click goes to the designer helper instead of
						// changing the selection.
						if ( DesignMode && CalviNix.BarDesignerHelper != null )
						{
							CalviNix.BarDesignerHelper.GetOutBarDesigner( this ).OnBarMouseUpLeft( page );
						}
						else
						{
							SelectedPage = page;
							OnPageClick( new PageClickEventArgs( page ) );
						}
					}
				}
				else
				{
					if ( m_HotScrollUpButton )
					{
						m_HotScrollUpButton = false;
						Invalidate( m_RectUp );
						if ( m_RectUp.Contains( e.X, e.Y ) )
						{
							ScrollUp( 1 );
						}
					}
					else if ( m_HotScrollDownButton )
					{
						m_HotScrollDownButton = false;
						Invalidate( m_RectDown );
						if ( m_RectDown.Contains( e.X, e.Y ) )
						{
							ScrollDown( 1 );
						}
					}

					if ( DesignMode && CalviNix.BarDesignerHelper != null )
						CalviNix.BarDesignerHelper.GetOutBarDesigner( this ).OnBarMouseUpLeft( null );
				}
			}
			this.RefreshHotIndex();
			base.OnMouseUp( e );
		}

		/// <summary>
		/// Called after the MouseMove event.
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			int hot = GetHotArrowIndex( e.X, e.Y );
			if ( hot >= 0 )
			{
				if ( hot != HotPageIndex )
				{
					int indexToUpdate = this.HotPageIndex;
					this.HotPageIndex = hot;

					// avoid updating a page which no longer exists
					if ( indexToUpdate >= 0 && indexToUpdate < m_Pages.Count )
						Invalidate( m_Pages[indexToUpdate].CaptionRect );

					Invalidate( m_Pages[HotPageIndex].CaptionRect );
				}

				if ( m_ShowToolTips )
				{
					C1OutPage page = m_Pages[hot];
					TooltipForm.ShowTooltip( this, page, page.ToolTipText );
				}

				return;
			}

			if ( m_RectUp.Contains( e.X, e.Y ) )
			{
				m_ShowScrollUpButton = true;
				Invalidate( m_RectUp );
			}
			else if ( m_RectDown.Contains( e.X, e.Y ) )
			{
				m_ShowScrollDownButton = true;
				Invalidate( m_RectDown );
			}
			else
			{
				RefreshHotIndex();
			}
		}

		/// <summary>
		/// Overridden.
		/// Called when the mouse cursor has left the control's client area.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );

			this.RefreshHotIndex();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
			TooltipForm.HideTooltip( this );
		}

		/// <summary>
		/// Overridden.
		/// Called after the ForeColorChanged event.
		/// </summary>
		/// <param name="e">ForeColorChanged.</param>
		protected override void OnForeColorChanged( EventArgs e )
		{
			base.OnForeColorChanged( e );

			// Any non-default fore color switches the control to the Custom visual style. Going
			// back to the default fore color resets the style descriptor instead.
			if ( ForeColor != Control.DefaultForeColor )
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				m_styleDesc.Reset();
			}
            
			if ( m_TitleBrush != null )
			{
				m_TitleBrush.Dispose();
			}
			m_TitleBrush = new SolidBrush( ForeColor );

			// The highlight brush follows ForeColor only while the two colors are equal, which is
			// the case when ForeHiColor is unset.
			if ( ForeColor.Equals( ForeHiColor ) )
			{
				if ( m_TitleHiBrush != null )
				{
					m_TitleHiBrush.Dispose();
				}
				m_TitleHiBrush = new SolidBrush( ForeHiColor );
			}
		}

		/// <summary>
		/// Overridden.
		/// Called after the BackColorChanged event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnBackColorChanged( EventArgs e )
		{
			base.OnBackColorChanged( e );

			if ( ShouldSerializeBackColor() )
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				if ( m_styleDesc != null )
					m_styleDesc.Reset();
			}
		}

		/// <summary>
		/// Overridden.
		/// Called after the BackgroundImageChanged event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnBackgroundImageChanged( EventArgs e )
		{
			base.OnBackgroundImageChanged( e );

			if ( BackgroundImage != null )
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				m_styleDesc.Reset();
			}
		}

		/// <summary>
		/// Overridden.
		/// Called after the Resize event.
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnResize( EventArgs e )
		{
			// Toolbars are told about a size change only when the width changes.
			if ( m_Size.Width != this.Width )
			{
				foreach ( C1OutPage page in m_Pages )
				{
					if ( page.ToolBar != null )
					{
						page.ToolBar.CommandLinks.SetAllUsed( false );
					}
				}
			}

			m_Size = this.Size;

			if ( this.UpdatePageLayout() )
			{
				this.ShowSelectedPage();
			}
			base.Invalidate( true );
			base.OnResize( e );
		}

		/// <summary>
		/// Overridden.
		/// Called after the FontChanged event.
		/// </summary>
		/// <param name="e">FontChanged.</param>
		protected override void OnFontChanged( EventArgs e )
		{
			this.CalcTitleHeight();
			if ( UpdatePageLayout() )
			{
				this.ShowSelectedPage();
			}
			base.OnFontChanged( e );
		}

		/// <summary>
		/// Overridden.
		/// Called after the DockChanged event.
		/// </summary>
		/// <param name="e">DockChanged.</param>
		protected override void OnDockChanged( EventArgs e )
		{
			if ( UpdatePageLayout() )
			{
				this.ShowSelectedPage();
			}
			base.OnDockChanged( e );
		}

		/// <summary>
		/// Overridden.
		/// Called after the ParentChanged event.
		/// </summary>
		/// <param name="e">ParentChanged.</param>
		protected override void OnParentChanged( EventArgs e )
		{
			this.UpdatePageLayout();
			this.ShowSelectedPage();
			base.OnParentChanged( e );
		}
		/// <summary>
		/// Raises the RightToLeftChanged event
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnRightToLeftChanged( EventArgs e )
		{
			if ( this.EffectiveAlignment == HorizontalAlignment.Left )
			{
				this.m_Format.Alignment = StringAlignment.Near;
			}
			else if ( this.EffectiveAlignment == HorizontalAlignment.Center )
			{
				this.m_Format.Alignment = StringAlignment.Center;
			}
			else
			{
				this.m_Format.Alignment = StringAlignment.Far;
			}
			// The base handler may trigger layout. The raised count makes UpdatePageLayout and
			// OnPaint skip that work until the Invalidate below.
			m_SuspendLayoutCount++;
			base.OnRightToLeftChanged( e );
			m_SuspendLayoutCount--;
			this.Invalidate();
		}

		/// <summary>
		/// Overridden.
		/// Called to process messages.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void WndProc( ref Message m )
		{
			int msg = m.Msg;
			// Handle theme changes by recreating the renderers and the style descriptor
			if ( msg == 0x31A || msg == 0x31B )
			{
				VisualStyleRenderer.ResetOutBarRenderers();
				( (IC1StyledControl)this ).RecreateStyleDescriptor();
			}
			base.WndProc( ref m );
		}

		#endregion

		#region ** events

		/// <summary>
		/// Raises the <see cref="SelectedPageChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnSelectedPageChanged( EventArgs e )
		{
			if ( SelectedPageChanged != null )
			{
				SelectedPageChanged( this, e );
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanging"/> event.
		/// </summary>
		/// <param name="e">A SelectedIndexChangingEventArgs that contains the event data.</param>
		protected virtual bool OnSelectedIndexChanging( SelectedIndexChangingEventArgs e )
		{
			if ( SelectedIndexChanging != null )
			{
				SelectedIndexChanging( this, e );
			}
			return e.Cancel;
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged( EventArgs e )
		{
			if ( SelectedIndexChanged != null )
			{
				SelectedIndexChanged( this, e );
			}
		}

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		protected virtual void OnVisualStyleChanged( EventArgs e )
		{
			if ( VisualStyleChanged != null )
				VisualStyleChanged( this, e );
		}

		/// <summary>
		/// Raises the PageTitleHeightChanged event.
		/// </summary>
		protected virtual void OnPageTitleHeightChanged( EventArgs e )
		{
			if ( PageTitleHeightChanged != null )
				PageTitleHeightChanged( this, e );
		}

		/// <summary>
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		/// <summary>
		/// Raises the PageClick event.
		/// </summary>
		protected virtual void OnPageClick( PageClickEventArgs e )
		{
			if ( PageClick != null )
				PageClick( this, e );
		}


		/// <summary>
		/// Raises the PageLayoutChanged event.
		/// </summary>
		protected virtual void OnPageLayoutChanged( EventArgs e )
		{
			if ( PageLayoutChanged != null )
			{
				PageLayoutChanged( this, e );
			}
		}
		/// <summary>
		/// Raises the BackHiColorChanged event.
		/// </summary>
		protected virtual void OnBackHiColorChanged( EventArgs e )
		{
			if ( ShouldSerializeBackHiColor() )
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				m_styleDesc.Reset();
			}

			if ( BackHiColorChanged != null )
			{
				BackHiColorChanged( this, e );
			}
		}

		/// <summary>
		/// Raises the ForeHiColorChanged event.
		/// </summary>
		protected virtual void OnForeHiColorChanged( EventArgs e )
		{
			if ( ShouldSerializeForeHiColor() )
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				m_styleDesc.Reset();
			}

			if ( ForeHiColorChanged != null )
			{
				ForeHiColorChanged( this, e );
			}

			if ( m_TitleHiBrush != null )
			{
				m_TitleHiBrush.Dispose();
			}
			m_TitleHiBrush = new SolidBrush( ForeHiColor );
		}

		#endregion

		#region ** methods

		/// <summary>
		/// Begins an update. useful to avoid flickering while the outbar itself changes.
		/// </summary>
		public void BeginUpdate()
		{
			// Must be paired with EndUpdate. Layout and painting stay suspended until the count
			// returns to 0, and then the layout is refreshed once.
			m_SuspendLayoutCount++;
			SuspendLayout();
		}

		/// <summary>
		/// Ends an update. useful to avoid flickering while the outbar itself changes.
		/// </summary>
		public void EndUpdate()
		{
			m_SuspendLayoutCount--;
			this.ResumeLayout( false );
			if ( m_SuspendLayoutCount == 0 )
			{
				this.RefreshLayout();
			}
		}

		/// <summary>
		/// Scrolls up the contents of the selected page.
		/// </summary>
		public void ScrollUp( int delta )
		{
			C1OutPage page = this.SelectedPage;
			if ( page == null )
				return;

			// The scroll offset is lowered only while it is positive. Note that a delta larger
			// than the offset can make it negative.
			if ( page.AddInHeight > 0 )
			{
				page.AddInHeight -= delta;
			}
			Invalidate( m_RectUp );
			Invalidate( m_RectDown );
		}

		/// <summary>
		/// Scrolls down the contents of the selected page.
		/// </summary>
		public void ScrollDown( int delta )
		{
			C1OutPage page = this.SelectedPage;
			if ( page == null )
				return;
			if ( !page.AddInVisible )
			{
				page.AddInHeight += delta;
			}
			Invalidate( m_RectUp );
			Invalidate( m_RectDown );
		}

		#endregion

		#region ** properties

		#region ** public properties

		/// <summary>
		/// Gets or sets a value indicating whether tool tip is shown when the mouse
		/// is over the page title bar.
		/// </summary>
		[LocalizableCategory("Behavior"), DefaultValue(false), LocalizationAttribute("C1OutBar.ShowToolTips", "Gets or sets a value indicating whether tool tip is shown when the mouse is over the page title bar.")]
		public bool ShowToolTips
		{
			get
			{
				return m_ShowToolTips;
			}
			set
			{
				if(value != m_ShowToolTips)
				{
					m_ShowToolTips= value;
					OnShowToolTipsChanged(EventArgs.Empty);
					if(!m_ShowToolTips && m_SuperTooltip != null && m_SuperTooltip.Active)
						m_SuperTooltip.Hide();
				}
			}
		}
		#endregion

		#endregion

		#region IC1StyledControl Members

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			if ( m_styleDesc != null )
				m_styleDesc.Dispose();
			m_styleDesc = VisualStyleDescriptor.CreateStyleDescriptor( this );
			m_styleDesc.Reset();
			Invalidate( true );
		}

		/// <exclude/>
		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never) ]
		public VisualStyle VisualStyleBase
		{
			get
			{
				return m_visualStyleBase;
			}
			set
			{
				m_visualStyleBase = value;
			}
		}

		Font IC1StyledControl.Font
		{
			get
			{
				return this.Font;
			}
		}
		Color IC1StyledControl.ForeColor
		{
			get
			{
				return this.ForeColor;
			}
		}
		Color IC1StyledControl.BackColor
		{
			get
			{
				return this.BackColor;
			}
		}
		Color IC1StyledControl.ForeHiColor
		{
			get
			{
				return this.ForeHiColor;
			}
		}
		Color IC1StyledControl.BackHiColor
		{
			get
			{
				return this.BackHiColor;
			}
		}
		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get
			{
				return this.m_styleDesc;
			}
		}

		#endregion

		#region IAmbientVisualStyleMonitor
		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			m_AmbientVisualStyleMonitor.UpdateAmbientRoot();
		}
		void IC1StyledControl.StyleDescriptorChanged()
		{
			this.Invalidate();
		}

		System.Windows.Forms.Control IC1StyledControl.Control
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[ LocalizableCategory("Appearance"), LocalizationAttribute("Common.VisualStyle", "Gets or sets the visual style of the control."), EditorBrowsable(EditorBrowsableState.Always), RefreshProperties(RefreshProperties.All) ]
		public VisualStyle VisualStyle
		{
			get
			{
				// While an external theme with a custom style is applied, Custom is always
				// reported and the value is not serialized.
				if ( this.m_isFromManager == true )
					return VisualStyle.Custom;

				return m_visualStyle;

			}
			set
			{
				bool changed = !( m_visualStyle == value );
				m_visualStyle = value;
				// Choosing a built-in style clears the theme and all custom colors and images, and
				// also becomes the base style used by Renderer. Custom keeps the previous base
				// style.
				if ( value != VisualStyle.Custom )
				{
					ClearTheme();
					ResetGradient();

					this.VisualStyleBase = value;
				}

				( (IC1StyledControl)this ).RecreateStyleDescriptor();
				if ( changed )
				{
					OnVisualStyleChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Indicates whether to persist the VisualStyle property.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			if ( this.m_isFromManager == true )
				return false;

			if ( m_AmbientVisualStyleMonitor.IsEnabled )
				return false;

			return ( VisualStyle != VisualStyle.System );
		}

		/// <summary>
		/// Indicates whether to persist the VisualStyleBase property.
		/// </summary>
		protected bool ShouldSerializeVisualStyleBase()
		{
			if ( this.m_isFromManager == true )
				return false;

			return ( VisualStyleBase != VisualStyle.System);
		}

		/// <summary>
		/// Resets the <see cref="VisualStyle"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			ClearTheme();
			// When an ambient style source is active, the color reset is skipped after the theme
			// is cleared.
			if ( this.m_AmbientVisualStyleMonitor.IsEnabled )
				return;
			ResetGradient();

			this.VisualStyle = VisualStyle.System;
			m_AmbientVisualStyleMonitor.Refresh();
		}

		/// <summary>
		/// Resets back color, fore color, fore hi color, back hi color and backimage.
		/// </summary>
		void ResetGradient()
		{
			base.ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			BackgroundImage = null;
		}

		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return ShouldSerializeVisualStyle();
			}
		}

		void IRefreshable.Refresh()
		{
			this.VerifyNewSelectedPage();
		}

		bool ILicenseInfo.IsValid
		{
			get
			{
				return m_isFromManager;
			}
		}

		ThemeReader ILicenseInfo.Reader
		{
			get
			{
				return m_renHelper;
			}
		}
		#endregion

		#region ** themes

		/// <summary>
		/// Applies the specified theme to the control.
		/// </summary>
		/// <param name="theme">The theme to apply, or null to remove the current theme.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged( object theme )
		{
			if ( theme == null )
			{
				ClearTheme();
				ResetBackColor();
				ResetGradient();
				this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// A style is set first so that RecreateStyleDescriptor has a base style. If the
				// theme names its own style, that style wins. If not, the theme colors, title
				// height (28 by default) and font are applied under Custom.
				this.VisualStyle = VisualStyle.Office2007Blue;
				m_renHelper = new ThemeReader( theme );
				VisualStyle style = m_renHelper.GetEnum<VisualStyle>( ThemeKeyPrefix + "VisualStyle", VisualStyle.Custom );
				if ( style == VisualStyle.Custom )
				{
					m_isFromManager = true;
					this.VisualStyle = VisualStyle.Custom;
					Color backColor = m_renHelper.GetColor( ThemeKeyPrefix + "BackColor", BackColor );
					// An empty or transparent theme back color leaves the current back color
					// unchanged.
					if ( backColor != Color.Empty && backColor != Color.Transparent )
					{
						BackColor = backColor;
					}
					ForeColor = m_renHelper.GetColor( ThemeKeyPrefix + "ForeColor", ForeColor );
					PageTitleHeight = m_renHelper.GetInt( ThemeKeyPrefix + "Page\\Title\\Height", 28 );
					if ( ThemeHelpers.HasThemeKey( m_renHelper, ThemeKeyPrefix + "Page\\Title\\Font" ) )
					{
						Font = m_themeFont = m_renHelper.GetFont( ThemeKeyPrefix + "Page\\Title\\Font" );
					}
					else if ( Font.Equals( m_themeFont ) )
					{
						ResetFont();
						m_themeFont = null;
					}
				}
				else
				{
					ClearTheme();
					this.VisualStyle = style;
					ThemeColorizer.ApplyVisualStyleBackColor( this, style );
				}
			}
			( (IC1StyledControl)this ).RecreateStyleDescriptor();
			Invalidate();
		}

		private void ClearTheme()
		{
			// Only a font that came from a theme is reset. A font the user set stays.
			if ( Font.Equals( m_themeFont ) )
			{
				ResetFont();
				m_themeFont = null;
			}
			m_renHelper = null;
			m_isFromManager = false;
		}

		#endregion

		#region ** ISupportSuperTooltip interface implementation

		/// <summary>
		/// Gets or sets a value the C1SuperTooltip component
		/// associated with this control.
		/// </summary>
		[LocalizableCategory("Behavior"), LocalizationAttribute("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips."), DefaultValue(null)]
		public C1.Win.SuperTooltip.C1SuperTooltipBase SuperTooltip
		{
			get
			{
				return m_SuperTooltip;
			}
			set
			{
				if (m_SuperTooltip != value)
				{
					if (m_SuperTooltip != null && m_SuperTooltip.Active)
					{
						m_SuperTooltip.Hide();
					}
					m_SuperTooltip = value;
				}
			}
		}

		#endregion

		private class OutBarControlCollection : System.Windows.Forms.Control.ControlCollection
		{
			private readonly C1OutBar m_outBar;

			public OutBarControlCollection( C1OutBar outBar ) : base( outBar )
			{
				m_outBar = outBar;
			}

			public override void SetChildIndex( Control child, int newIndex )
			{
				base.SetChildIndex( child, newIndex );
			}

			public override void Add( Control value )
			{
				try
				{
					// Adding and removing children is bracketed by the page collection's
					// suspend/resume and hide/show hooks. During an animation these are told that
					// the move is temporary.
					m_outBar.Pages.SuspendPage( value, m_outBar.IsAnimatingSelection );
					base.Add( value );
					m_outBar.Pages.ResumePage( value, m_outBar.IsAnimatingSelection );
				}
				catch
				{
					if ( m_outBar.IsDesignMode )
					{
						MessageBox.Show( ResourcesC1.OnlyOutPagesInOutPages );
					}
					else
					{
						throw;
					}
				}
			}

			public override void Remove( Control value )
			{
				// The index is read before removal so the page collection's hooks get the old
				// position.
				int index = IndexOf( value );
				m_outBar.Pages.HidePage( value, index, m_outBar.IsAnimatingSelection );
				base.Remove( value );
				m_outBar.Pages.ShowPage( value, index, m_outBar.IsAnimatingSelection );
			}
		}
	}
}
