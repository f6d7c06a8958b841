using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CategoryAttribute = C1.Win.Localization.C1CategoryAttribute;
using DescriptionAttribute = C1.Win.Localization.C1DescriptionAttribute;

using C1.Util.Win;
using C1.Win.CalviNix.Design;
using C1.Win.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a command with a submenu (collection of command links).
	/// </summary>
	[Designer("C1.Win.CalviNix.Design.CalviNixMenuDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
	[DesignerCategory("Component")]
	[DesignTimeVisible(false), ToolboxItem(false)]
	[C1Description(typeof(CommandStrings), "CalviNixMenu", "Represents a command with a submenu (collection of command links).")]
	public class CalviNixMenu : CalviNix, IBarInternal, ICalviNixBar, IC1StyledControl, IC1ThemeControl, IC1ThemeControlEx
	{
		#region Fields

		private C1VisibleLinks _visibleLinks;
		private CalviNixLinks _commandLinks;
		private RightToLeft _rightToLeft;
		private VisualStyleDescriptor _styleDescriptor;
		private AmbientComponentPropertyMonitor _ambientVisualStyleMonitor;
		private bool _hideFirstDelimiter;
		protected Image m_backgroundImage;
		private CalviNixLink _parentLink;
		private MenuCommandAddIn _barAddIn;
		private bool _systemColorsChanged;
		protected Control m_masterForm;
		private int _width;
		private Font _font;
		private LargeMenuDisplayEnum _largeMenuDisplay;
		private bool? _showToolTips;
		private bool _separateCheckBar;
		private int _imageBarWidth;
		private C1SideCaption _sideCaption;
		private readonly CalviNixMenu _mergeMenu;
		private EventHandler _popupEvent;
		private EventHandler _closedEvent;
		private EventHandler _largeMenuDisplayChangedEvent;
		private EventHandler _fontChangedEvent;
		private EventHandler _widthChangedEvent;
		private EventHandler _sideCaptionChangedEvent;
		private EventHandler _showToolTipsChangedEvent;
		private EventHandler _backColorChangedEvent;
		private EventHandler _foreColorChangedEvent;
		private EventHandler _backHiColorChangedEvent;
		private EventHandler _foreHiColorChangedEvent;
		private EventHandler _backgroundImageChangedEvent;
		private EventHandler _hideNonRecentLinksChangedEvent;
		private MeasureLinkEventHandler _measureLinkEvent;
		private DrawLinkEventHandler _drawLinkEvent;
		private DrawBarEventHandler _drawBarEvent;
		private CommandLinkEventHandler _currentLinkChangedEvent;
		private LayoutLinkEventHandler _layoutLinkEvent;
		private EventHandler _visualStyleChangedEvent;
		private bool _useThemes;
		private CalviNixThemeProxy _themeProxy;
		private Font _themedFont;
		private VisualStyle _visualStyle = VisualStyle.System;
		private VisualStyle _visualStyleBase = VisualStyle.System;
		private bool _hideNonRecentLinks = true;
		protected Color m_foreColor = Color.Empty;
		protected Color m_backColor = Color.Empty;
		protected Color m_foreHiColor = Color.Empty;
		protected Color m_backHiColor = Color.Empty;
		protected ImageLayout m_imageLayout = ImageLayout.Tile;
		private bool _closeOnItemClick = true;

		internal static readonly string[] ShowTooltipValues = new string[] { "Parent's value", "False", "True" };

		#endregion

		#region Public initialization

		public CalviNixMenu()
			: base()
		{
			this.Initialize();
		}

		#endregion

		#region Private initialization

		internal CalviNixMenu(CalviNixMenu mergeMenu)
			: base(mergeMenu)
		{
			this.Initialize();
			this._mergeMenu = null;		// actually, it is not used yet
		}

		private void Initialize()
		{
			// The link collections must exist before RecreateStyleDescriptor below, which clears
			// their measure flags.
			_barAddIn = new MenuCommandAddIn(this);
			_visibleLinks = new C1VisibleLinks(this);
			_commandLinks = new CalviNixLinks(this);
			_sideCaption = new C1SideCaption(this);
			this._ambientVisualStyleMonitor = new AmbientComponentPropertyMonitor(this, "VisualStyle");
			((IC1StyledControl)this).RecreateStyleDescriptor();
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
				{
                    _ambientVisualStyleMonitor.Dispose();
					_ambientVisualStyleMonitor = null;
				}
                if (this._styleDescriptor != null)
                {
                    this._styleDescriptor.Dispose();
                }
				// If this menu is still on the current command stack, all open menus are closed
				// before the base dispose.
				if (CalviNixStack.CurrentStack.Contains(this))
					this.BarAddIn.PopDownAll(false);
			}
			
			base.Dispose(disposing);

		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets the value indicating whether the object is a parent -
		/// that is, whether it contains enabled visible command links.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsParent
		{
			get
			{
				// Only visibility is tested. An MDI list link counts only when its list is not
				// empty.
				foreach (CalviNixLink cl in this.CommandLinks)
				{
					if (cl.Visible)
					{
						if (cl.Command is CalviNixMdiList)
							if (((CalviNixMdiList)cl.Command).IsEmpty())
								continue;
						return true;

					}
				}
				return false;
			}
		}
		#endregion

		#region System.Component.IExtendedComponent fuctions

		/// <summary>
		/// Invokes the command's event handler(s).
		/// </summary>
		/// <param name="e">Instance of the <see cref="ClickEventArgs"/> that contains the event data. </param>
		public override void Invoke(ClickEventArgs e)
		{
			base.Invoke(e);
		}
		#endregion

		#region IC1Ambient members
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			// Only VisualStyle is ambient. It comes from the owner if there is one, else from the
			// topmost bar when that is another component. Null means there is no ambient source.
			if (propertyName == "VisualStyle")
			{
				if (this.Owner != null)
					return Owner;

				IBarInternal barRoot = ((IBarInternal)this).TopBar;
				if (barRoot != null && barRoot != this && barRoot is System.ComponentModel.Component)
					return (System.ComponentModel.Component)barRoot;
			}
			return null;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs before the command's submenu is displayed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.Popup", "Occurs before the command's submenu is displayed.")]
		public event EventHandler Popup
		{
			add { _popupEvent += value; }
			remove { _popupEvent -= value; }
		}

		/// <summary>
		/// Occurs after the command's submenu is closed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.Closed", "Occurs after the command's submenu is closed.")]
		public event EventHandler Closed
		{
			add { _closedEvent += value; }
			remove { _closedEvent -= value; }
		}

		/// <summary>
		/// Event fired when the LargeMenuDisplay property of menu is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.LargeMenuDisplayChanged", "Event fired when the LargeMenuDisplay property of menu is changed.")]
		public event EventHandler LargeMenuDisplayChanged
		{
			add { _largeMenuDisplayChangedEvent += value; }
			remove { _largeMenuDisplayChangedEvent -= value; }
		}

		/// <summary>
		/// Event fired when the Font property of menu is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.FontChanged", "Event fired when the Font property of menu is changed.")]
		public event EventHandler FontChanged
		{
			add { _fontChangedEvent += value; }
			remove { _fontChangedEvent -= value; }
		}

		/// <summary>
		/// Event fired when the Width property of menu is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.WidthChanged", "Event fired when the Width property of menu is changed.")]
		public event EventHandler WidthChanged
		{
			add { _widthChangedEvent += value; }
			remove { _widthChangedEvent -= value; }
		}

		/// <summary>
		/// Event fired when the SideCaption property of menu is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.SideCaptionChanged", "Event fired when the SideCaption property of menu is changed.")]
		public event EventHandler SideCaptionChanged
		{
			add { _sideCaptionChangedEvent += value; }
			remove { _sideCaptionChangedEvent -= value; }
		}

		/// <summary>
		/// Event fired when the ShowToolTips property of menu is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.ShowToolTipsChanged", "Event fired when the ShowToolTips property of menu is changed.")]
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChangedEvent += value; }
			remove { _showToolTipsChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the BackColor property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.BackColorChanged", "Occurs when the value of the BackColor property changes.")]
		public event EventHandler BackColorChanged
		{
			add { _backColorChangedEvent += value; }
			remove { _backColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ForeColor property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.ForeColorChanged", "Occurs when the value of the ForeColor property changes.")]
		public event EventHandler ForeColorChanged
		{
			add { _foreColorChangedEvent += value; }
			remove { _foreColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged
		{
			add { _backHiColorChangedEvent += value; }
			remove { _backHiColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged
		{
			add { _foreHiColorChangedEvent += value; }
			remove { _foreHiColorChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the BackgroundImage property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.BackgroundImageChanged", "Occurs when the value of the BackgroundImage property changes.")]
		public event EventHandler BackgroundImageChanged
		{
			add { _backgroundImageChangedEvent += value; }
			remove { _backgroundImageChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the HideNonRecentLinks property changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "CalviNixMenu.HideNonRecentLinksChanged", "Occurs when the value of the HideNonRecentLinks property changes.")]
		public event EventHandler HideNonRecentLinksChanged
		{
			add { _hideNonRecentLinksChangedEvent += value; }
			remove { _hideNonRecentLinksChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to be measured.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink
		{
			add { _measureLinkEvent += value; }
			remove { _measureLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink
		{
			add { _drawLinkEvent += value; }
			remove { _drawLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn menu or toolbar needs to be drawn.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar
		{
			add { _drawBarEvent += value; }
			remove { _drawBarEvent -= value; }
		}

		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { _currentLinkChangedEvent += value; }
			remove { _currentLinkChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1Bar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink
		{
			add { _layoutLinkEvent += value; }
			remove { _layoutLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add { _visualStyleChangedEvent += value; }
			remove { _visualStyleChangedEvent -= value; }
		} 
		#endregion

		#region Overrides

		/// <summary>
		/// Copies a command. Derived classes must implement this method.
		/// </summary>
		/// <param name="cmd"></param>
		protected internal override void AssignFrom(CalviNix cmd)
		{
			base.AssignFrom(cmd);

			// A command that is not a menu copies only the base state. Setters are used, so change
			// events fire, and copied colours or an image switch VisualStyle to Custom.
			CalviNixMenu menu = cmd as CalviNixMenu;
			if (menu != null)
			{
				this.BackColor = menu.BackColor;
				this.BackgroundImage = menu.BackgroundImage;
				this.BackgroundImageLayout = menu.BackgroundImageLayout;
				this.BackHiColor = menu.BackHiColor;
				this.CloseOnItemClick = menu.CloseOnItemClick;
				this.Font = menu.Font;
				this.ForeColor = menu.ForeColor;
				this.ForeHiColor = menu.ForeHiColor;
				this.HideNonRecentLinks = menu.HideNonRecentLinks;
				this.ImageBarWidth = menu.ImageBarWidth;
				this.LargeMenuDisplay = menu.LargeMenuDisplay;
				this.SeparateCheckBar = menu.SeparateCheckBar;
				this.SideCaption = menu.SideCaption;
				this.Width = menu.Width;
			}
		}

		internal void CopyStyleDescriptor(VisualStyleDescriptor descriptor)
		{
			// Creates the descriptor first if none exists, so CopyFrom always has a target.
			if (this._styleDescriptor == null)
				((IC1StyledControl)this).RecreateStyleDescriptor();
			this._styleDescriptor.CopyFrom(descriptor);
		}

		internal void OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (_layoutLinkEvent != null)
				_layoutLinkEvent(sender, e);
		}

		internal void SetParentLink(CalviNixLink parentLink)
		{
		    this._parentLink = parentLink;
			if (this._parentLink != null)
			{
                // Only a menu without its own style takes the parent bar's descriptor. This menu's
                // own colours and background image are reapplied over the copy.
                if (!this.ShouldSerializeVisualStyle())
                {
				    this._ambientVisualStyleMonitor.ResetValue();
				    if (this._parentLink.Bar != null)
					    this._styleDescriptor.CopyFrom(this._parentLink.Bar.StyleDescriptor, this.m_backColor, this.m_foreColor, this.m_backHiColor, this.m_foreHiColor, this.m_imageLayout, this.m_backgroundImage);
                }
				if (this._parentLink.Bar != null)
				{	
					if (this._font == null)
						this.Font = this._parentLink.Bar.Font;
					// These values go straight to the fields, so no refresh and no change event is
					// raised for them.
					this._hideNonRecentLinks = this._parentLink.Bar.HideNonRecentLinks;
					this._rightToLeft = this._parentLink.Bar.RightToLeft;
				}
			}
		}

		internal void FirePopupEvent()
		{
			this.OnPopup(EventArgs.Empty);
		}

		internal void FireClosedEvent()
		{
			this.OnClosed(EventArgs.Empty);
		}

		internal void UpdateStyleDescriptor()
		{
			// Copies the descriptor onto itself with the current colour and image overrides, which
			// reapplies them.
			if (this._styleDescriptor != null)
				this._styleDescriptor.CopyFrom(this._styleDescriptor, this.m_backColor, this.m_foreColor, this.m_backHiColor, this.m_foreHiColor, this.m_imageLayout, this.m_backgroundImage);
		}
		#endregion

		#region Protected eventsl

		/// <summary>
		/// Called when Popup event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPopup(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnPopup(e);

			if (this._popupEvent != null)
				this._popupEvent(this, e);
		}

		/// <summary>
		/// Called when Closed event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnClosed(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnClosed(e);

			if (this._closedEvent != null)
				this._closedEvent(this, e);
		}

		/// <summary>
		/// Called when LargeMenuDisplayChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnLargeMenuDisplayChanged(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnLargeMenuDisplayChanged(e);

			if (this._largeMenuDisplayChangedEvent != null)
				this._largeMenuDisplayChangedEvent(this, e);
		}

		/// <summary>
		/// Called when FontChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFontChanged(EventArgs e)
		{
			// Clearing the measure flags makes links re-measure with the new font when the bars
			// refresh.
			this.CommandLinks.SetMeasureFlag(false);
			this.RefreshBars(true);

			if (this._fontChangedEvent != null)
				this._fontChangedEvent(this, e);
		}

		/// <summary>
		/// Called when WidthChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnWidthChanged(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnWidthChanged(e);

			if (this._widthChangedEvent != null)
				this._widthChangedEvent(this, e);
		}

		/// <summary>
		/// Called when BackColorChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBackColorChanged(EventArgs e)
		{
			// Only an explicit override switches the style to Custom. A reset to Empty leaves the
			// style alone.
			if (this.ShouldSerializeBackColor())
				this.VisualStyle = VisualStyle.Custom;

			if (this._backColorChangedEvent != null)
				this._backColorChangedEvent(this, e);
		}

		/// <summary>
		/// Called when ForeColorChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnForeColorChanged(EventArgs e)
		{
			if (this.ShouldSerializeForeColor())
				this.VisualStyle = VisualStyle.Custom;

			if (this._foreColorChangedEvent != null)
				this._foreColorChangedEvent(this, e);
		}

		/// <summary>
		/// Called when BackHiColorChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			if (this.ShouldSerializeBackHiColor())
				this.VisualStyle = VisualStyle.Custom;

			if (this._backHiColorChangedEvent != null)
				this._backHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// Called when ForeHiColorChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (this.ShouldSerializeForeHiColor())
				this.VisualStyle = VisualStyle.Custom;

			if (this._foreHiColorChangedEvent != null)
				this._foreHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// Called when BackgroundImageChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBackgroundImageChanged(EventArgs e)
		{
			// Any non-null image switches the style to Custom. Clearing the image does not.
			if (this.BackgroundImage != null)
				this.VisualStyle = VisualStyle.Custom;

			if (this._backgroundImageChangedEvent != null)
				this._backgroundImageChangedEvent(this, e);
		}

		/// <summary>
		/// Called when ShowToolTipsChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnShowToolTipsChanged(e);

			if (this._showToolTipsChangedEvent != null)
				this._showToolTipsChangedEvent(this, e);
		}

		/// <summary>
		/// Called when HideNonRecentLinksChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnHideNonRecentLinksChanged(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnHideNonRecentLinksChanged(e);

			if (this._hideNonRecentLinksChangedEvent != null)
				this._hideNonRecentLinksChangedEvent(this, e);
		}

		/// <summary>
		/// Called when SideCaptionChanged event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSideCaptionChanged(EventArgs e)
		{
			
			this.RefreshBars(true);

			if (this._sideCaptionChangedEvent != null)
				this._sideCaptionChangedEvent(this, e);
		}

		/// <summary>
		/// Called when VisualStyle event is fired.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (this._mergeMenu != null)
				this._mergeMenu.OnVisualStyleChanged(e);

			if (this._visualStyleChangedEvent != null)
				this._visualStyleChangedEvent(this, e);
		}
		#endregion

		#region Internal methods

		internal void CallSideCaptionChanged()
		{
			this.OnSideCaptionChanged(EventArgs.Empty);
		}
		#endregion

		#region IBarInternal implementation
		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get { return this._visibleLinks; }
		}

		C1VisibleLinks IBarInternal.MoreLinks
		{
			get { return null; }
		}

		void IBarInternal.ClearExtension()
		{
		}

		Control IC1StyledControl.Control
		{
			get { return null; }
		}

		bool ICalviNixBar.BarLikeMenu
		{
			get { return true; }
		}

		CalviNixHolder IBarInternal.CommandHolder
		{
			get { return this.Owner; }
		}

		Font IC1StyledControl.Font
		{
			get { return this.Font; }
		}

		Color IC1StyledControl.ForeColor
		{
			get { return this.ForeColor; }
		}

		Color IC1StyledControl.BackColor
		{
			get { return this.BackColor; }
		}

		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}

		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}

		System.ComponentModel.ISite IBarInternal.Site
		{
			get { return this.Site; }
		}

		void IBarInternal.Refresh()
		{
			// The reopen logic below runs only at design time, while this menu is open on the
			// current command stack, and not while the bar designer asks to suppress refreshes.
			bool doRefresh = this.DesignMode && CalviNixStack.CurrentStack.Contains(this) && CalviNix.BarDesignerHelper != null;
			if (doRefresh)
			{
				IBarDesigner designer = CalviNix.BarDesignerHelper.GetBarDesigner(this);
				if (designer != null && designer.SuppressRefresh)
					doRefresh = false;
			}
			if (doRefresh)
			{
				this._barAddIn.PopDownAllChildren();
				if (((IBarInternal)this).MenuForm == null)
					this._barAddIn.OnPopDown(false);
				else
				{
					// Parent link, parent bar, highlighted link and bounds are captured before
					// OnPopDown so the menu can be reopened in the same place with the same link
					// highlighted.
					CalviNixLink parentCl = this._parentLink;
					IBarInternal parentBar = ((IBarInternal)this).ParentBar;
					CalviNixLink curCl = this._barAddIn.CurrentCL;
					Rectangle r = this._barAddIn.Bounds;
					this._barAddIn.OnPopDown(false);
					// With no links the menu stays closed after the pop-down.
					if (this.CommandLinks.Count > 0)
					{
						if (parentBar != null)
						{
							parentBar.BarAddIn.CurrentCL = parentCl;
							if (parentBar.BarAddIn.CurrentCL != null)
								this._barAddIn.OnPopUp(parentBar, parentBar.BarAddIn.CurrentCL);
						}
						else
						{
							// Without a parent bar, a zero-size link placed at the old top-left
							// corner, moved down by one pixel, serves as the anchor for reopening.
							CalviNixLink cl = new CalviNixLink();
							r.Y += 1;
							cl.SetBounds(new Rectangle(r.Location, Size.Empty));
							this._barAddIn.OnPopUp(null, cl);
						}

						this._barAddIn.CurrentCL = curCl;
					}
				}
			}
		}
		void IBarInternal.Invalidate()
		{
			this._barAddIn.Invalidate();
		}

		void IBarInternal.Invalidate(Rectangle r)
		{
			this._barAddIn.Invalidate(r);
		}

		void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
		{
			if (this._barAddIn != null)
			{
				// A popup request without a link is ignored.
				if (cl != null)
					this._barAddIn.OnPopUp(parent, cl);
			}
		}

		void IBarInternal.PopDown(bool restoreActive)
		{
			if (this._barAddIn != null)
				this._barAddIn.OnPopDown(restoreActive);
		}

		Form IBarInternal.MasterForm
		{
			get
			{
				// Only a Form is returned from the stored control. Otherwise the current stack's
				// root bar supplies it, unless that root is this menu, which would recurse.
				if (this.m_masterForm != null && this.m_masterForm is Form)
					return this.m_masterForm as Form;
				if (CalviNixStack.CurrentStack.RootBar != null && CalviNixStack.CurrentStack.RootBar != this)
					return CalviNixStack.CurrentStack.RootBar.MasterForm;
				return null;
			}
			set { this.m_masterForm = value; }
		}

		Control IBarInternal.MasterParent
		{
			get
			{
				Control ctrl = ((IBarInternal)this).MasterForm;
				// Same root-bar fallback, with the same guard against this menu being the root.
				if (ctrl == null && CalviNixStack.CurrentStack.RootBar != null && CalviNixStack.CurrentStack.RootBar != this)
					ctrl = CalviNixStack.CurrentStack.RootBar.MasterParent;
				return ctrl;
			}
		}

		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
		{
            ((IC1StyledControl)this).RecreateStyleDescriptor();
			((IBarInternal)this).MasterForm = f;
		}

		Form IBarInternal.MenuForm
		{
			get { return this._barAddIn.MenuPopup; }
		}

		System.Windows.Forms.IContainerControl IBarInternal.ActivationMaster
		{
			get { return this._barAddIn.MenuPopup; }
		}
		bool IBarInternal.FilterAccessKeys
		{
			get
			{
				return true; // activated by itself
			}
		}

		bool IBarInternal.ContainsScreenPoint(Point p)
		{
			Control ctrl;
			return ((IBarInternal)this).ContainsScreenPoint(p, out ctrl);
		}

		bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
		{
			ctrl = null;
			
			// A missing or closing popup, or one owned by another thread, is treated as not
			// containing the point. Its handle and child controls are not touched in those states.
			if (this._barAddIn.MenuPopup == null || this._barAddIn.MenuPopup.IsClosing || this._barAddIn.MenuPopup.InvokeRequired)
				return false;

			Win32.POINT ptUnsafe;
			ptUnsafe.x = p.X;
			ptUnsafe.y = p.Y;
			// WindowFromPoint matches only the popup window itself. Over a hosted child control it
			// returns the child's handle, so children are tested separately below.
			bool returnValue = Win32.WindowFromPoint(ptUnsafe) == this._barAddIn.MenuPopup.Handle;
			if (!returnValue)
			{
				// The first child whose client area holds the point wins and is returned through
				// ctrl.
				foreach (Control child in this._barAddIn.MenuPopup.Controls)
				{
					returnValue = child.ClientRectangle.Contains(child.PointToClient(p));
					if (returnValue)
					{
						ctrl = child;
						break;
					}
				}
			}

			return returnValue;
		}
		#endregion

		#region IC1Style implementation

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get { return this._visualStyleBase; }
			set { this._visualStyleBase = value; }
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get
			{
				if (this._systemColorsChanged)
				{
					this._systemColorsChanged = false;
					this._styleDescriptor.Reset();
				}
				return this._styleDescriptor;
			}
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			this._ambientVisualStyleMonitor.ResetValue();
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			this._barAddIn.Invalidate();
		}

		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return this.ShouldSerializeVisualStyle();
			}
		}
		#endregion

		#region ICalviNixBar implementation
		BarAddIn IBarInternal.BarAddIn
		{
			get { return this._barAddIn; }
		}

		IBarInternal IBarInternal.ParentBar
		{
			get
			{
				if (this._parentLink == null)
					return null;
				return this._parentLink.Bar;
			}
		}

		CalviNixLink IBarInternal.ParentLink
		{
			get { return this._parentLink; }
		}

		IBarInternal IBarInternal.TopBar
		{
			get
			{
				IBarInternal bar = this;
				// Walks up until it reaches a bar without a parent; that bar is the top.
				while (bar.ParentBar != null)
				{
					bar = bar.ParentBar;
				}
				return bar;
			}
		}

		void IBarInternal.QueryCommandsStatus()
		{
			// Null entries are skipped. Each remaining link is expected to have a command.
			foreach (CalviNixLink cl in this.CommandLinks)
			{
				if (cl == null)
					continue;
				cl.Command.StateQuery();
			}
		}

		bool IBarInternal.DesignMode
		{
			get { return this.DesignMode; }
		}

		bool IBarInternal.CustomizeMode
		{
			get
			{
				return this._barAddIn.CustMode;
			}
			set
			{
				// Changing customize mode refreshes the menu. Drag and drop is allowed exactly
				// while customize mode is on.
				this._barAddIn.CustMode = value;
				((IBarInternal)this).Refresh();
			}
		}

		bool IBarInternal.AllowDragDrop
		{
			get
			{
				return this._barAddIn.CustMode; 
			}
		}

		IBarDesigner IBarInternal.BarDesigner
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
				{
					return CalviNix.BarDesignerHelper.GetBarDesigner(this);
				}
				return null;
			}
		}

		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (this._measureLinkEvent != null)
				this._measureLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (this._drawLinkEvent != null)
				this._drawLinkEvent(sender, e);
		}

		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (this._drawBarEvent != null)
				this._drawBarEvent(sender, e);
		}

		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (this._layoutLinkEvent != null)
				this._layoutLinkEvent(sender, e);
		}

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetMeasureFlag(false);
            // The old descriptor is disposed before it is replaced. Measure flags are cleared
            // first because link sizes depend on the style.
            if (this._styleDescriptor != null)
                this._styleDescriptor.Dispose();
			this._styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			this._styleDescriptor.Reset();
		}

		bool ICalviNixBar.Horizontal
		{
			get { return this._barAddIn.Horizontal; }
		}

		bool ICalviNixBar.BarIsParked
		{
			get { return this._barAddIn.BarIsParked; }
		}

		int ICalviNixBar.DefaultItemSize
		{
			get { return this._barAddIn.ItemSize; }
		}

		StringFormat ICalviNixBar.TextFormat
		{
			get { return this._barAddIn.TextFormat; }
		}

		StringFormat ICalviNixBar.ShortcutFormat
		{
			get
			{
				// Right-to-left menus use the mirrored shortcut format.
				return this.RightToLeft == RightToLeft.No ? BarAddIn.s_menuShortcutFormat : BarAddIn.s_menuShortcutFormatR;
			}
		}

		int ICalviNixBar.PaddingH
		{
			get { return this._barAddIn.PaddingH; }
		}

		int ICalviNixBar.PaddingV
		{
			get { return this._barAddIn.PaddingV; }
		}

		CommandBarRenderer ICalviNixBar.Renderer
		{
			// The renderer follows VisualStyleBase, not VisualStyle, so a Custom menu is drawn
			// with the built-in style that was set last.
			get { return VisualStyleRenderer.GetCommandBarRenderer(this._visualStyleBase); }
		}

		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			// Subscribers here consume the event. Only without them is it passed to the parent
			// bar, so it bubbles up to the nearest menu that handles it.
			if (this._currentLinkChangedEvent != null)
				this._currentLinkChangedEvent(this, e);
			else
			{
				IBarInternal parentBar = ((IBarInternal)this).ParentBar;
				if (parentBar != null)
					parentBar.OnCurrentLinkChanged(e);
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			get { return this._hideFirstDelimiter; }
			set 
			{
				this._hideFirstDelimiter = value;
			}
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get { return this._visualStyle; }
			set
			{
				// A non-Custom style clears all colour overrides and the background image and
				// becomes the base style. Custom keeps the previous base.
				bool changed = this._visualStyle != value;
				this._visualStyle = value;
				if (value != VisualStyle.Custom)
				{
					ResetStyleProperties();
					this.VisualStyleBase = value;
				}
                ((IC1StyledControl)this).RecreateStyleDescriptor();
				// The descriptor is rebuilt on every assignment, but the event fires only on an
				// actual change.
				if (changed)
                    OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns true if VisualStyle should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeVisualStyle()
		{
            // An ambient style comes from the owner or top bar and is not serialized, so the menu
            // keeps following it.
            if (this._ambientVisualStyleMonitor.IsValueAmbient)
                return false;
			return this.VisualStyle != VisualStyle.System;
		}

		/// <summary>
		/// Returns true if VisualStyleBase should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeVisualStyleBase()
		{
			return this.VisualStyleBase != VisualStyle.System;
		}

		/// <summary>
		/// Resets the VisualStyle property to its default value by calling <see cref="ResetForeColor"/>, <see cref="ResetBackColor"/>, <see cref="ResetBackHiColor"/> and <see cref="ResetForeHiColor"/>.
		/// </summary>
		/// <remarks>Resetting makes VisualStyle = VisualStyle.System.</remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// While the style is ambient there is nothing of its own to reset.
			if (this._ambientVisualStyleMonitor.IsValueAmbient)
				return;
			ResetStyleProperties();
			this.VisualStyle = VisualStyle.System;
			this._ambientVisualStyleMonitor.ResetValue();
		}

		private void ResetStyleProperties()
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			this.BackgroundImage = null;
		}

		/// <summary>
		/// Gets or sets the base background color of the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.BackColor", "Gets or sets the base background color of the menu.")]
		[Browsable(true)]
		public Color BackColor
		{
			get
			{
				// Empty means no override. The colour then comes from the style descriptor's
				// default, or from the system control colour if no descriptor exists yet.
				if (!this.m_backColor.IsEmpty)
					return this.m_backColor;
				if (this._styleDescriptor != null)
					return this._styleDescriptor.DefaultBackColor;
				return SystemColors.Control;
			}
			set
			{
				if (this.m_backColor != value)
				{
					this.m_backColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		protected void ResetBackColor()
		{
			this.m_backColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns true if BackColor should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBackColor()
		{
			return !this.m_backColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color of the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.ForeColor", "Gets or sets the text color of the menu.")]
		[Browsable(true)]
		public Color ForeColor
		{
			get
			{
				if (!this.m_foreColor.IsEmpty)
					return this.m_foreColor;
				if (this._styleDescriptor != null)
					return this._styleDescriptor.DefaultForeColor;
				return SystemColors.ControlText;
			}
			set
			{
				if (this.m_foreColor != value)
				{
					this.m_foreColor = value;
					OnForeColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the ForeColor property to its default value.
		/// </summary>
		public void ResetForeColor()
		{
			this.m_foreColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns true if ForeColor should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeForeColor()
		{
			return !this.m_foreColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the base background color of the highlighted item.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "C1Bar.BackHiColor", "Gets or sets the base background color of the highlighted item.")]
		[Browsable(true)]
		public Color BackHiColor
		{
			get
			{
				if (!this.m_backHiColor.IsEmpty)
					return this.m_backHiColor;
				if (this._styleDescriptor != null)
					return this._styleDescriptor.DefaultBackHiColor;
				return SystemColors.Highlight;
			}
			set
			{
				if (this.m_backHiColor != value)
				{
					this.m_backHiColor = value;
					OnBackHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the BackHiColor property to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			this.m_backHiColor = Color.Empty;
		}

		/// <summary>
		/// Returns true if BackHiColor should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBackHiColor()
		{
			return !this.m_backHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "C1Bar.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				if (!this.m_foreHiColor.IsEmpty)
					return this.m_foreHiColor;
				if (this._styleDescriptor != null)
					return this._styleDescriptor.DefaultForeHiColor;
				return SystemColors.HighlightText;
			}
			set
			{
				if (this.m_foreHiColor != value)
				{
					this.m_foreHiColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the ForeHiColor property to its default value.
		/// </summary>
		public void ResetForeHiColor()
		{
			this.m_foreHiColor = Color.Empty;
		}

		/// <summary>
		/// Returns true if ForeHiColor should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeForeHiColor()
		{
			return !this.m_foreHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the background image displayed in the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.BackgroundImage", "Gets or sets the background image displayed in the menu.")]
		[Browsable(true)]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get { return this.m_backgroundImage; }
			set 
			{
				if (this.m_backgroundImage != value)
				{
					this.m_backgroundImage = value;
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image layout in the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.BackgroundImageLayout", "Gets or sets the background image layout in the menu.")]
		[Browsable(true)]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get { return this.m_imageLayout; }
			set 
			{ 
				// This always raises BackgroundImageChanged, even when the layout is unchanged.
				// With an image set, that also forces Custom.
				this.m_imageLayout = value;
				OnBackgroundImageChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.Width", "Gets or sets the minimum width of the menu.")]
		[DefaultValue(0)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public int Width
		{
			get { return this._width; }
			set
			{
				if (this._width != value)
				{
					this._width = value;
					RefreshBars(true);
					OnWidthChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.ImageBarWidth", "Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.")]
		[DefaultValue(0)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public int ImageBarWidth
		{
			get { return this._imageBarWidth; }
			set
			{
				if (this._imageBarWidth != value)
				{
					this._imageBarWidth = value;
					RefreshBars(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default text displayed by the link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DefaultText
		{
			get { return CommandStrings.Strings.NewMenuText; }
		}

		/// <summary>
		/// Determines the way large menus (when all items cannot fit in one column) are displayed.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.LargeMenuDisplay", "Determines the way large menus (when all items cannot fit in one column) are displayed.")]
		[DefaultValue(LargeMenuDisplayEnum.Wrap)]
		public LargeMenuDisplayEnum LargeMenuDisplay
		{
			get { return this._largeMenuDisplay; }
			set
			{
				if (this._largeMenuDisplay != value)
				{
					this._largeMenuDisplay = value;
					RefreshBars(false);
					OnLargeMenuDisplayChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to hide rarely used menu items
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.HideNonRecentLinks", "Gets or sets the value indicating whether to hide rarely used menu items")]
		[DefaultValue(true)]
		public bool HideNonRecentLinks
		{
			get { return this._hideNonRecentLinks; }
			set
			{
				if (this._hideNonRecentLinks == value)
					return;
				this._hideNonRecentLinks = value;
				RefreshBars(false);
				OnHideNonRecentLinksChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the font of menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.Font", "Gets or sets the font of menu.")]
		public virtual Font Font
		{
			get
			{
				// Lookup order is the own font, then the parent bar's font, then the system menu
				// font.
				if (this._font != null)
					return this._font;
				IBarInternal pBar = ((IBarInternal)this).ParentBar;
				if (pBar != null && pBar.Font != null)
					return pBar.Font;
				return SystemInformation.MenuFont;
			}
			set
			{
				// Null clears an own font. A font equal to DefaultFont also clears it, so the menu
				// keeps following its parent bar instead of storing a copy. Example: the parent
				// bar uses Tahoma 8. Setting Tahoma 8 stores nothing, setting Tahoma 10 stores it,
				// and setting Tahoma 8 again clears it.
				if (value == null && this._font != null)
				{
					this._font = null;
					OnFontChanged(EventArgs.Empty);
				}
				else if (this._font != null && value != null && value.Equals(DefaultFont))
				{
					this._font = null;
					OnFontChanged(EventArgs.Empty);
				}
				else if (value != null && !value.Equals(DefaultFont) && !value.Equals(this._font))
				{
					this._font = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public virtual void ResetFont()
		{
			this._font = null;
			OnFontChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns true if Font should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeFont()
		{
			// Only an own font that differs from the inherited default is serialized.
			return this._font != null && !this._font.Equals(DefaultFont);
		}

		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get { return this._commandLinks; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
		[Editor(typeof(BoolRefEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(CustomBoolConverter))]
		public bool ShowToolTips
		{
			get
			{
				// Null means the value is inherited from the parent link's bar. A menu without a
				// parent link or bar reports false.
				if (this._showToolTips != null)
					return this._showToolTips.Value;
				else
					return this._parentLink != null && this._parentLink.Bar != null && this._parentLink.Bar.ShowToolTips;
			}
			set
			{
				// A null stored value always compares unequal to a bool. So the first assignment
				// while inheriting always stores the value and fires the event, even if the
				// inherited value was the same.
				if (value != this._showToolTips || IsParentShowToolTipsUsed())
				{
					this._showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}

		internal void ResetShowToolTips()
		{
			// Returns the menu to inheriting ShowToolTips from the parent bar.
			this._showToolTips = null;
		}

		internal bool IsParentShowToolTipsUsed()
		{
			// True while ShowToolTips has not been set and so follows the parent bar.
			return this._showToolTips == null;
		}

		/// <summary>
		/// Returns true if ShowToolTips should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeShowToolTips()
		{
			return this._showToolTips != null;
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.SeparateCheckBar", "Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.")]
		[DefaultValue(false)]
		public bool SeparateCheckBar
		{
			get { return this._separateCheckBar; }
			set
			{ 
				if (this._separateCheckBar != value)
				{
					this._separateCheckBar = value;
					RefreshBars(true);
				}
			}
		}

		/// <summary>
		/// Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.SideCaption", "Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
		public C1SideCaption SideCaption
		{
			get { return this._sideCaption; }
			set
			{
				if (this._sideCaption != value)
				{
					this._sideCaption = value;
					OnSideCaptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the SideCaption property to its default value.
		/// </summary>
		public void ResetSideCaption()
		{
			// Resets the caption's contents in place; the same object is kept.
			this._sideCaption.Reset();
		}

		/// <summary>
		/// Returns true if SideCaption should be serialized
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeSideCaption()
		{
			return !this._sideCaption.IsEmpty();
		}

		/// <summary>
		/// Gets or sets the value indicating whether to close the menu when an item is clicked.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "CalviNixMenu.CloseOnItemClick", "Gets or sets the value indicating whether to close the menu when an item is clicked.")]
		[DefaultValue(true)]
		public bool CloseOnItemClick
		{
			get { return this._closeOnItemClick; }
			set { this._closeOnItemClick = value; }
		}
	
		/// <summary>
		/// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
		/// </summary>
		[DefaultValue(RightToLeft.No)]
		public virtual RightToLeft RightToLeft
		{
			get { return this._rightToLeft; }
			set 
			{ 
				this._rightToLeft = value;
				RefreshBars(true);
			}
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// This is the font an assigned value is compared against. Assigning this value drops the
		/// own font rather than storing it.
		/// </summary>
		internal Font DefaultFont
		{
			get
			{
				IBarInternal pBar = ((IBarInternal)this).ParentBar;
				if (pBar != null && pBar.Font != null)
					return pBar.Font;
				return SystemInformation.MenuFont;
			}
		}

		/// <summary>
		/// For use by CalviNixMergeLinksLink.
		/// </summary>
		internal C1VisibleLinks VisibleLinks
		{
			get { return this._visibleLinks; }
		}

		#endregion

		#region IC1ThemeControl Members

		bool IC1ThemeControlEx.UseTheme
		{
			get
			{
				return this._useThemes;
			}
		}

		CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
		{
			get
			{
				return this._themeProxy;
			}
		}

		/// <summary>
		/// Sets the <see cref="IC1ThemeControl.Theme"/> property.
		/// </summary>
		/// <param name="theme"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				this._themeProxy = null;
				if (this._useThemes)
				{
					// Removing a theme does work only if a custom theme was in use. The menu then
					// falls back to Office2010Blue.
					this._useThemes = false;
						
					// The font is reset only while it still equals the one the theme applied, so a
					// font changed since then is kept.
					if (this.Font.Equals(this._themedFont))
					{
						this.ResetFont();
						this.SideCaption.Font = this.Font;
						this._themedFont = null;
					}
					this.SideCaption.ThemeBackground = null;
					this.SideCaption.Font = null;
					this.SideCaption.ForeColor = Color.Empty;
					this.VisualStyle = VisualStyle.Office2010Blue;
				}
			}
			else
			{
				// apply theme
				// determine if VisualStyle is built-in theme or custom
				this._themeProxy = new CalviNixThemeProxy(theme);

				// A theme without this key, or with Custom, is applied as a custom theme. Any
				// other value is mapped to a built-in visual style.
				VisualStyle visualStyle = this._themeProxy.GetEnum<VisualStyle>(@"CalviNix\CalviNixMenu\VisualStyle", VisualStyle.Custom);
				if (visualStyle == VisualStyle.Custom)
				{
					// apply custom byzantine theme

					this._useThemes = true;

					// just set something to force RecreateStyleDescriptor (which is called in set proc)
					this.VisualStyle = VisualStyle.Office2007Blue;
					// The preceding assignment also cleared the colour overrides and left
					// Office2007Blue as VisualStyleBase, which stays in effect under Custom.
					this.VisualStyle = VisualStyle.Custom;

					// check values
					if (this._themeProxy.HasValue(@"CalviNix\CalviNixMenu\Font"))
						this.Font = this._themedFont = this._themeProxy.GetFont(@"CalviNix\CalviNixMenu\Font");
					else if (this.Font.Equals(this._themedFont))
					{
						// Same rule as on removal: only a font the previous theme applied is
						// reset.
						this.ResetFont();
						this._themedFont = null;
					}

					// Without a side caption font in the theme, the caption follows the menu font.
					if (this._themeProxy.HasValue(@"CalviNix\CalviNixMenu\Bar\SideCaption\Font"))
						this.SideCaption.Font = this._themeProxy.GetFont(@"CalviNix\CalviNixMenu\Bar\SideCaption\Font");
					else
						this.SideCaption.Font = this.Font;

					if (this._themeProxy.HasValue(@"CalviNix\CalviNixMenu\Bar\SideCaption\ForeColor"))
						this.SideCaption.ForeColor = this._themeProxy.GetColor(@"CalviNix\CalviNixMenu\Bar\SideCaption\ForeColor");

					ThemeBrushHelper helper = new ThemeBrushHelper();
					helper.ThemeBrush = this._themeProxy.CreateThemeBrush(@"CalviNix\CalviNixMenu\Bar\SideCaption\Background");
					this.SideCaption.ThemeBackground = helper.ThemeBrush;
				}
				else
				{
					// apply C1Themes style for CalviNix
					this._useThemes = false;
					// Built-in styles need no proxy, so the proxy is dropped and the side
					// caption's themed values are cleared.
					this._themeProxy = null;

					this.SideCaption.ThemeBackground = null;
					this.SideCaption.Font = null;
					this.SideCaption.ForeColor = Color.Empty;
					this.VisualStyle = visualStyle;
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			// update child links too
			for (int i = this.CommandLinks.Count - 1; i >= 0; i--)
			{
				// Nested menus receive the same theme, so a whole menu tree is themed from its
				// top.
				CalviNixLink link = this.CommandLinks[i];
				if (link.Command != null && link.Command is CalviNixMenu)
					((CalviNixMenu)link.Command).ThemeChanged(theme);
			}
		}

		#endregion
    }
}
