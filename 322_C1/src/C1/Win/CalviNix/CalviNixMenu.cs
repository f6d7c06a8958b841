/*
 * Turns a command into a popup menu that owns a list of command links and acts as a bar. It does
 * this by implementing the bar and styled-control interfaces and passing popup, popdown,
 * invalidation and bar metrics to the MenuCommandAddIn created in Initialize. Colors and images
 * come from a VisualStyleDescriptor held in m_container, which is rebuilt whenever the visual
 * style or theme changes; explicit color or image overrides switch the style to Custom. Font,
 * tooltips, super tooltip and similar settings fall back to the parent bar reached through the
 * link stored by SetParentLink, then to the owner holder, then to system values. ThemeChanged
 * reads a theme, applies it here and repeats it for every submenu.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.CalviNix.Design;
using C1.Util.Win;
using C1.Win.C1SuperTooltip;
using C1.Win.CalviNix.Localization;
using C1.Win.C1Themes.Shared;
using C1.Win.C1Themes;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a command with a submenu (collection of command links).
	/// </summary>
	[C1Description("CalviNixMenu", "Represents a command with a submenu (collection of command links).")]
	[DesignerCategory("Component")]
	[Designer(typeof(CalviNixMenuDesigner))]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class CalviNixMenu : CalviNix, IBarInternal, ICalviNixBar, IC1StyledControl, ISupportSuperTooltip, IC1ThemeControl, ILicenseInfo
	{
		/// <summary>
		/// Corners property.
		/// </summary>
		internal int Corners
		{
			// ThemeChanged sets this from the theme's corner value; the setter only stores the
			// number, with no redraw and no event.
			get { return corners; }
			set
			{
				corners = value;
			}
		}

		/// <summary>
		/// ButtonPadding property.
		/// </summary>
		internal Padding ButtonPadding
		{
			// UpdateLinksPadding compares each link's padding with the value held here, so the old
			// value must be read before a new one is stored.
			get { return padding; }
			set { padding = value; }
		}

		#region privates
		/// <summary>
		/// The style that was asked for, which may be Custom; its setter rebuilds the descriptor.
		/// </summary>
		private VisualStyle m_visualStyle = VisualStyle.System;
		/// <summary>
		/// The last non-Custom style; the Renderer property uses it, so a Custom menu still draws
		/// with the renderer of the style it started from.
		/// </summary>
		private VisualStyle m_visualStyleBase = VisualStyle.System;
		/// <summary>
		/// Created in Initialize with this menu as owner; IBarInternal.VisibleLinks and
		/// VisibleLinkList return it.
		/// </summary>
		private C1VisibleLinks m_visibleLinks;
		private CalviNixLinks m_links;
		/// <summary>
		/// SetParentLink overwrites this from the parent bar without raising
		/// HideNonRecentLinksChanged.
		/// </summary>
		private bool m_hideNonRecentLinks = true;
		/// <summary>
		/// SetParentLink copies this from the parent bar directly, bypassing the RightToLeft setter
		/// and its refresh.
		/// </summary>
		private RightToLeft m_rightToLeft = RightToLeft.No;
		/// <summary>
		/// Rebuilt by RecreateStyleDescriptor, which disposes the previous instance; the color
		/// getters read their defaults from it when no override is set.
		/// </summary>
		private VisualStyleDescriptor m_container;
		/// <summary>
		/// Ambient binding on "VisualStyle"; while it is enabled the style is not serialized and
		/// ResetVisualStyle does nothing.
		/// </summary>
		private AmbientValueBinding m_visualStyleMonitor;
		private bool m_showVerticalSeparator = true;
		private bool m_hideFirstDelimiter;
		/// <summary>
		/// The color and image fields below are per-menu overrides; Color.Empty or null means the
		/// descriptor's default is used.
		/// </summary>
		protected Image m_backgroundImage;
		protected Color m_foreColor = Color.Empty;
		protected Color m_backColor = Color.Empty;
		protected Color m_foreHiColor = Color.Empty;
		protected Color m_backHiColor = Color.Empty;
		protected ImageLayout m_imageLayout = ImageLayout.Tile;
		/// <summary>
		/// The link in a parent bar that opens this menu; null for a menu with no parent link,
		/// which makes ParentBar null.
		/// </summary>
		private CalviNixLink m_myCL;
		private MenuCommandAddIn m_barAddIn;
		/// <summary>
		/// When true, the next read of IC1StyledControl.StyleDescriptor resets the descriptor once
		/// and clears this flag.
		/// </summary>
		private bool m_newStyle;
		/// <summary>
		/// Set through IBarInternal.MasterForm; the getter returns it only when it is a Form.
		/// </summary>
		protected System.Windows.Forms.Control m_masterForm;
		private int corners;
		private Padding padding;
		/// <summary>
		/// Only its Width is used, as the menu's Width property.
		/// </summary>
		private Size m_originalSize;
		/// <summary>
		/// Null means the font is inherited from the parent bar or from the system menu font.
		/// </summary>
		private Font m_font;
		private LargeMenuDisplayEnum m_largeMenuDisplay;
		/// <summary>
		/// Null means the value is inherited; see the ShowToolTips getter for the fallback order.
		/// </summary>
		private bool? m_showTooltips;
		private bool m_separateCheckBar;
		/// <summary>
		/// Zero means the width is worked out automatically, as the property's description states.
		/// </summary>
		private int m_imageBarWidth;
		private C1SideCaption m_sideCaption;
		private bool m_closeOnItemClick = true;

		/// <summary>
		/// Each public event adds and removes handlers on one of these private delegates; a null
		/// field means no subscriber, and every raise path checks for null first.
		/// </summary>
		private EventHandler m_popupEvent;
		private EventHandler m_closedEvent;
		private EventHandler m_largeMenuDisplayEvent;
		private EventHandler m_fontEvent;
		private EventHandler m_widthEvent;
		private EventHandler m_sidecaptionEvent;
		private EventHandler m_showTooltipsEvent;
		private EventHandler m_backColorEvent;
		private EventHandler m_foreColorEvent;
		private EventHandler m_backHiColorEvent;
		private EventHandler m_foreHiColorEvent;
		private EventHandler m_backgroundImageEvent;
		private EventHandler m_hideNonRecentLinksEvent;

		private MeasureLinkEventHandler m_measureLinkEvent;
		private DrawLinkEventHandler m_drawLinkEvent;
		private DrawBarEventHandler m_drawBarEvent;
		private CommandLinkEventHandler m_CurrentLinkChangedEvent;
		private LayoutLinkEventHandler m_layoutLinkEvent;
		private EventHandler m_visualStyleChangedEvent;

		/// <summary>
		/// Only the tooltip set directly on this menu; the SuperTooltip getter falls back to the
		/// parent bar and owner when it is null.
		/// </summary>
		private C1SuperTooltipBase _superTooltip;

		/// <summary>
		/// True only while a theme is applied whose style resolves to Custom; ThemeChanged
		/// maintains this.
		/// </summary>
		bool ILicenseInfo.IsValid
		{
			get { return _initialized; }
		}

		/// <summary>
		/// The reader built by ThemeChanged from the last theme; null when no theme, or a theme
		/// with a concrete style, is applied.
		/// </summary>
		ThemeReader ILicenseInfo.Reader
		{
			get { return _theme; }
		}

		private bool _initialized;
		private ThemeReader _theme;
		/// <summary>
		/// The font last taken from a theme; ThemeChanged compares the current font with it to tell
		/// whether it may be reset.
		/// </summary>
		private Font _defaultFont;
		#endregion

		/// <exclude/>
		public CalviNixMenu()
			: base()
		{
			// All per-instance parts are created here, after the base constructor has run.
			Initialize();
		}

		#region Internal ctor
		internal CalviNixMenu(CalviNixMenu c)
			: base(c)
		{
			// The base copies from c, but Initialize still gives this instance its own add-in,
			// link collections, side caption and style descriptor.
			Initialize();
		}
		#endregion

		#region Initialize
		/// <summary>
		/// The order matters: m_links must exist before the last step, because
		/// RecreateStyleDescriptor walks CommandLinks.
		/// </summary>
		private void Initialize()
		{
			// The add-in holds the popup window and does the bar's layout and painting; most
			// IBarInternal members pass through to it.
			this.m_barAddIn = new MenuCommandAddIn(this);
			this.m_visibleLinks = new C1VisibleLinks(this);
			this.m_links = new CalviNixLinks(this);
			m_sideCaption = new C1SideCaption(this);
			// Binds this menu's VisualStyle to an ambient source; IC1GetAmbientRootSource supplies
			// that source.
			m_visualStyleMonitor = new AmbientValueBinding(this, "VisualStyle");
			((IC1StyledControl)this).RecreateStyleDescriptor();
		}
		#endregion

		#region Dispose
		/// <exclude/>
		protected override void Dispose(bool disposing)
		{
			// Managed parts are released only on explicit disposal, not from a finalizer.
			if (disposing)
			{
				// Nulling the monitor makes a second Dispose skip it.
				if (m_visualStyleMonitor != null)
				{
					m_visualStyleMonitor.Dispose();
					m_visualStyleMonitor = null;
				}

				if (m_container != null)
					m_container.Dispose();

				// If this menu is on the current popup stack, every popup is closed first so none
				// stays open for a disposed menu.
				if (CalviNixStack.CurrentStack.Contains(this))
					BarAddIn.PopDownAll(false);
			}

			base.Dispose(disposing);
		}
		#endregion

		#region IsParent
		/// <summary>
		/// Returns true if the command is a parent command, i.e. has command links with user command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsParent
		{
			// Returns true at the first visible link that can show something; hidden links and
			// empty MDI lists are skipped.
			get
			{
				// Example: links [hidden item, empty MDI list, visible item] return true at the
				// third link; links [empty MDI list] alone return false.
				foreach (CalviNixLink cl in CommandLinks)
				{
					if (cl.Visible)
					{
						if (cl.Command is CalviNixMdiList)
						{
							CalviNixMdiList mdil = (CalviNixMdiList)cl.Command;
							if (mdil.IsEmpty()) continue;
							return true;
						}
						else
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		#endregion

		#region Invoke
		/// <summary>
		/// Invokes the command.
		/// </summary>
		/// <param name="e">A ClickEventArgs that contains the event data.</param>
		public override void Invoke(ClickEventArgs e)
		{
			// Adds nothing to the base command's invocation.
			base.Invoke(e);
		}
		#endregion

		#region IC1GetAmbientRootSource implementation
		/// <summary>
		/// Gives the ambient binding its source for "VisualStyle": the owner holder if there is
		/// one, otherwise the top bar of the parent chain when that is a Component other than this
		/// menu.
		/// </summary>
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				if (this.Owner != null)
				{
					return this.Owner;
				}
				else
				{
					// Example: for a submenu of a submenu of a toolbar with no owner, TopBar
					// climbs two parent links and returns the toolbar.
					IBarInternal top = ((IBarInternal)this).TopBar;
					if (top != null && top != (IBarInternal)this && top is Component)
						return (Component)top;
				}
			}
			// Any other property name, and a root menu without an owner, give null.
			return null;
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs before the command's submenu is displayed.
		/// </summary>
		[C1Description("CalviNixMenu.Popup", "Occurs before the command's submenu is displayed.")]
		public event System.EventHandler Popup
		{
			// Raised through RaisePopup and OnPopup.
			add { m_popupEvent += value; }
			remove { m_popupEvent -= value; }
		}

		/// <summary>
		/// Occurs after the command's submenu is closed.
		/// </summary>
		[C1Description("CalviNixMenu.Closed", "Occurs after the command's submenu is closed.")]
		public event System.EventHandler Closed
		{
			// Raised through RaiseClosed and OnClosed.
			add { m_closedEvent += value; }
			remove { m_closedEvent -= value; }
		}


		/// <summary>
		/// Event fired when the LargeMenuDisplay property of menu is changed.
		/// </summary>
		[C1Description("CalviNixMenu.LargeMenuDisplayChanged", "Event fired when the LargeMenuDisplay property of menu is changed.")]
		public event System.EventHandler LargeMenuDisplayChanged
		{
			add { m_largeMenuDisplayEvent += value; }
			remove { m_largeMenuDisplayEvent -= value; }
		}

		/// <summary>
		/// Event fired when the Font property of menu is changed.
		/// </summary>
		[C1Description("CalviNixMenu.FontChanged", "Event fired when the Font property of menu is changed.")]
		public event System.EventHandler FontChanged
		{
			add { m_fontEvent += value; }
			remove { m_fontEvent -= value; }
		}

		/// <summary>
		/// Event fired when the Width property of menu is changed.
		/// </summary>
		[C1Description("CalviNixMenu.WidthChanged", "Event fired when the Width property of menu is changed.")]
		public event System.EventHandler WidthChanged
		{
			add { m_widthEvent += value; }
			remove { m_widthEvent -= value; }
		}

		/// <summary>
		/// Event fired when the SideCaption property of menu is changed.
		/// </summary>
		[C1Description("CalviNixMenu.SideCaptionChanged", "Event fired when the SideCaption property of menu is changed.")]
		public event System.EventHandler SideCaptionChanged
		{
			add { m_sidecaptionEvent += value; }
			remove { m_sidecaptionEvent -= value; }
		}

		/// <summary>
		/// Event fired when the ShowToolTips property of menu is changed.
		/// </summary>
		[C1Description("CalviNixMenu.ShowToolTipsChanged", "Event fired when the ShowToolTips property of menu is changed.")]
		public event System.EventHandler ShowToolTipsChanged
		{
			add { m_showTooltipsEvent += value; }
			remove { m_showTooltipsEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="CalviNixMenu.BackColor"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.BackColorChanged", "Occurs when the value of the BackColor property changes.")]
		public event System.EventHandler BackColorChanged
		{
			add { m_backColorEvent += value; }
			remove { m_backColorEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="ForeColor"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.ForeColorChanged", "Occurs when the value of the ForeColor property changes.")]
		public event System.EventHandler ForeColorChanged
		{
			add { m_foreColorEvent += value; }
			remove { m_foreColorEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="BackHiColor"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event System.EventHandler BackHiColorChanged
		{
			add { m_backHiColorEvent += value; }
			remove { m_backHiColorEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="ForeHiColor"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event System.EventHandler ForeHiColorChanged
		{
			add { m_foreHiColorEvent += value; }
			remove { m_foreHiColorEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="BackgroundImage"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.BackgroundImageChanged", "Occurs when the value of the BackgroundImage property changes.")]
		public event System.EventHandler BackgroundImageChanged
		{
			add { m_backgroundImageEvent += value; }
			remove { m_backgroundImageEvent -= value; }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="HideNonRecentLinks"/> property changes.
		/// </summary>
		[C1Description("CalviNixMenu.HideNonRecentLinksChanged", "Occurs when the value of the HideNonRecentLinks property changes.")]
		public event System.EventHandler HideNonRecentLinksChanged
		{
			add { m_hideNonRecentLinksEvent += value; }
			remove { m_hideNonRecentLinksEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to be measured.
		/// </summary>
		[C1Description("CalviNixMenu.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink
		{
			add { m_measureLinkEvent += value; }
			remove { m_measureLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[C1Description("CalviNixMenu.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink
		{
			add { m_drawLinkEvent += value; }
			remove { m_drawLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn menu or toolbar needs to be drawn.
		/// </summary>
		[C1Description("CalviNixMenu.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar
		{
			add { m_drawBarEvent += value; }
			remove { m_drawBarEvent -= value; }
		}

		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("CalviNixMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { m_CurrentLinkChangedEvent += value; }
			remove { m_CurrentLinkChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs when an owner drawn link needs to layout its text, image and control
		/// within the link bounds.
		/// </summary>
		[C1Description("CalviNixMenu.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink
		{
			add { m_layoutLinkEvent += value; }
			remove { m_layoutLinkEvent -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[C1Description("CalviNixMenu.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event System.EventHandler VisualStyleChanged
		{
			add { m_visualStyleChangedEvent += value; }
			remove { m_visualStyleChangedEvent -= value; }
		}
		#endregion

		#region Methods

		/// <exclude/>
		/// <param name="cmd"></param>
		protected internal override void AssignFrom(CalviNix cmd)
		{
			// The base part is copied first; the menu-specific values then go through the public
			// setters, so each one raises the same change events as a user assignment would.
			base.AssignFrom(cmd);
			// A source that is not a menu contributes only its base command state.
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
				this.ShowVerticalSeparator = menu.ShowVerticalSeparator;
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Creates the descriptor on first use, then copies every setting from the given container
		/// into this menu's own descriptor.
		/// </summary>
		internal void ApplyStyleDescriptor(VisualStyleDescriptor container)
		{
			if (m_container == null)
				((IC1StyledControl)this).RecreateStyleDescriptor();

			m_container.CopyFrom(container);
		}

		/// <exclude/>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void RaiseLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			// Lets code outside the bar interface raise LayoutLink the same way
			// IBarInternal.OnLayoutLink does.
			if (m_layoutLinkEvent != null)
				m_layoutLinkEvent(sender, e);
		}

		/// <exclude/>
		/// <param name="lnk"></param>
		internal void SetParentLink(CalviNixLink lnk)
		{
			// Records the link that opens this menu and pulls inherited settings from its bar;
			// passing null only clears the link.
			m_myCL = lnk;
			if (m_myCL != null)
			{
				// Parent styling is copied only when this menu has no style of its own; its own
				// color and image overrides are still laid on top of the parent's descriptor.
				if (!this.ShouldSerializeVisualStyle())
				{
					m_visualStyleMonitor.Refresh();
					if (m_myCL.Bar != null)
					{
						m_container.CopyWithOverrides(((IC1StyledControl)m_myCL.Bar).StyleDescriptor, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, m_imageLayout, m_backgroundImage);
					}
				}

				if (m_myCL.Bar != null)
				{
					if (this.m_font == null)
						this.Font = ((IC1StyledControl)m_myCL.Bar).Font;
					// Copied straight into fields, so neither RefreshBars nor the changed events
					// run for these two values.
					m_hideNonRecentLinks = m_myCL.Bar.HideNonRecentLinks;
					m_rightToLeft = m_myCL.Bar.RightToLeft;
				}
			}
		}

		/// <exclude/>
		internal void RaisePopup()
		{
			// Internal entry so the popup code can raise Popup without access to the protected
			// method.
			OnPopup(EventArgs.Empty);
		}

		/// <exclude/>
		internal void RaiseClosed()
		{
			OnClosed(EventArgs.Empty);
		}

		/// <exclude/>
		internal void ReapplyStyle()
		{
			// Lays the current overrides on top of the descriptor's own values again; nothing
			// happens before a descriptor exists.
			if (m_container != null)
				m_container.CopyWithOverrides(m_container, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, this.BackgroundImageLayout, m_backgroundImage);
		}
		#endregion

		#region Protected (fire events/reaction on)

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnPopup(EventArgs e)
		{
			// Override to react before the submenu is shown; call the base to keep raising Popup.
			if (m_popupEvent != null)
				m_popupEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnClosed(EventArgs e)
		{
			if (m_closedEvent != null)
				m_closedEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnLargeMenuDisplayChanged(EventArgs e)
		{
			if (m_largeMenuDisplayEvent != null)
				m_largeMenuDisplayEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnFontChanged(EventArgs e)
		{
			// The links and bars are refreshed before subscribers hear of the new font.
			CommandLinks.SetAllUsed(false);
			RefreshBars(true);
			if (m_fontEvent != null)
				m_fontEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnWidthChanged(EventArgs e)
		{
			if (m_widthEvent != null)
				m_widthEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnBackColorChanged(EventArgs e)
		{
			// Only a non-empty override switches to Custom. Because a reset leaves m_backColor
			// empty, this check is also what stops the VisualStyle setter's reset of overrides
			// from turning the style into Custom again.
			if (ShouldSerializeBackColor())
				this.VisualStyle = VisualStyle.Custom;

			if (m_backColorEvent != null)
				m_backColorEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnForeColorChanged(EventArgs e)
		{
			// Only the menu's own ForeColor switches the style to Custom; a reset, which gives the
			// color from the descriptor, does not.
			if (ShouldSerializeForeColor())
				this.VisualStyle = VisualStyle.Custom;

			if (m_foreColorEvent != null)
				m_foreColorEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// Same rule as for BackColor: only a non-empty override switches to Custom.
			if (ShouldSerializeBackHiColor())
				this.VisualStyle = VisualStyle.Custom;

			if (m_backHiColorEvent != null)
				m_backHiColorEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (ShouldSerializeForeHiColor())
				this.VisualStyle = VisualStyle.Custom;

			if (m_foreHiColorEvent != null)
				m_foreHiColorEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnBackgroundImageChanged(EventArgs e)
		{
			// Any non-null image switches to Custom; BackgroundImageLayout also raises through
			// here, so changing the layout while an image is set does the same.
			if (BackgroundImage != null)
				this.VisualStyle = VisualStyle.Custom;

			if (m_backgroundImageEvent != null)
				m_backgroundImageEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (m_showTooltipsEvent != null)
				m_showTooltipsEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnHideNonRecentLinksChanged(EventArgs e)
		{
			if (m_hideNonRecentLinksEvent != null)
				m_hideNonRecentLinksEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnSideCaptionChanged(EventArgs e)
		{
			// Bars are refreshed before the event is raised, as with font changes.
			RefreshBars(true);
			if (m_sidecaptionEvent != null)
				m_sidecaptionEvent(this, e);
		}

		/// <exclude/>
		/// <param name="e"></param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (m_visualStyleChangedEvent != null)
				m_visualStyleChangedEvent(this, e);
		}
		#endregion

		#region Internal events
		/// <exclude/>
		internal void RaiseSideCaptionChanged()
		{
			// Refreshes and raises SideCaptionChanged without replacing the caption object.
			OnSideCaptionChanged(EventArgs.Empty);
		}
		#endregion

		#region Implementation of IBarLibrary

		/// <exclude/>
		C1VisibleLinks IBarInternal.VisibleLinks
		{
			// The same list as VisibleLinkList, exposed to the bar code.
			get { return m_visibleLinks; }
		}

		/// <exclude/>
		C1VisibleLinks IBarInternal.MoreLinks
		{
			// A menu keeps no second list of overflow links, so this is always null.
			get { return null; }
		}

		/// <exclude/>
		void IBarInternal.ClearExtension()
		{
		}
		#endregion

		#region Implementation of IC1ThemeControl
		/// <summary>
		/// The menu is not a Control itself, so no control is reported.
		/// </summary>
		Control IC1StyledControl.Control
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Tells the shared bar code to treat this object as a menu.
		/// </summary>
		bool ICalviNixBar.BarLikeMenu
		{
			get
			{
				return true;
			}
		}

		/// <exclude/>
		CalviNixHolder IBarInternal.CommandHolder
		{
			get { return this.Owner; }
		}

		/// <exclude/>
		Font IC1StyledControl.Font
		{
			// The styled-control members below expose the resolved values, so inherited and
			// default values are included.
			get { return this.Font; }
		}

		/// <exclude/>
		Color IC1StyledControl.ForeColor
		{
			get { return this.ForeColor; }
		}

		/// <exclude/>
		Color IC1StyledControl.BackColor
		{
			get { return this.BackColor; }
		}

		/// <exclude/>
		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}

		/// <exclude/>
		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}

		/// <exclude/>
		ISite IBarInternal.Site
		{
			get { return this.Site; }
		}

		/// <exclude/>
		void IBarInternal.Refresh()
		{
			// Reopening happens only in design mode, while this menu is on the popup stack, with a
			// designer helper present and not suppressing refresh; in every other case the method
			// does nothing.
			bool refreshPopup = this.DesignMode && CalviNixStack.CurrentStack.Contains(this) && CalviNix.BarDesignerHelper != null;
			if (refreshPopup)
			{
				IBarDesigner designer = CalviNix.BarDesignerHelper.GetBarDesignerInterface(this);
				if (designer != null && designer.SuppressRefresh)
					refreshPopup = false;
			}
			if (refreshPopup)
			{
				// Child popups are closed first; with no popup form the menu is simply popped
				// down.
				m_barAddIn.PopDownAllChildren();
				if (((IBarInternal)this).MenuForm == null)
				{
					m_barAddIn.OnPopDown(false);
					return;
				}

				// Parent link, parent bar, highlighted link and bounds are captured before
				// OnPopDown so the popup can be reopened in the same place with the same
				// highlighted link.
				CalviNixLink myparCL = this.m_myCL;
				IBarInternal myparBar = ((IBarInternal)this).ParentBar;
				CalviNixLink currentCL = m_barAddIn.CurrentCL;
				Rectangle myrect = m_barAddIn.Bounds;
				m_barAddIn.OnPopDown(false);
				// A menu that now has no links stays closed after the popdown.
				if (CommandLinks.Count > 0)
				{
					if (myparBar != null)
					{
						// The parent bar's current link is pointed at this menu's link so OnPopUp
						// is anchored to it; if the parent bar ends up with no current link,
						// nothing reopens.
						myparBar.BarAddIn.CurrentCL = myparCL;
						if (myparBar.BarAddIn.CurrentCL != null)
							m_barAddIn.OnPopUp(myparBar, myparBar.BarAddIn.CurrentCL);
					}
					else
					{
						// A root menu reopens at a link with zero size placed one pixel below the
						// old top-left corner; bounds at (100, 50) give an anchor at (100, 51).
						CalviNixLink cl = new CalviNixLink();
						myrect.Y += 1;
						cl.SetBounds(new Rectangle(myrect.Location, Size.Empty));
						m_barAddIn.OnPopUp(null, cl);
					}

					// Restores the item that was highlighted before the refresh.
					m_barAddIn.CurrentCL = currentCL;
				}
			}
		}

		/// <exclude/>
		void IBarInternal.Invalidate()
		{
			m_barAddIn.Invalidate();
		}

		/// <exclude/>
		void IBarInternal.Invalidate(Rectangle rect)
		{
			m_barAddIn.Invalidate(rect);
		}

		/// <exclude/>
		void IBarInternal.PopUp(IBarInternal parBar, CalviNixLink parCL)
		{
			// A popup needs a parent link to anchor to; with a null link nothing opens.
			if (m_barAddIn != null && parCL != null)
				m_barAddIn.OnPopUp(parBar, parCL);
		}

		/// <exclude/>
		void IBarInternal.PopDown(bool opening)
		{
			if (m_barAddIn != null)
				m_barAddIn.OnPopDown(opening);
		}

		/// <exclude/>
		Form IBarInternal.MasterForm
		{
			get
			{
				// The menu's own master form wins; otherwise the root bar of the current popup
				// stack is asked, unless that root is this menu, which avoids asking itself.
				if (m_masterForm != null && m_masterForm is Form)
					return m_masterForm as Form;

				if (CalviNixStack.CurrentStack.RootBar != null && CalviNixStack.CurrentStack.RootBar != this)
					return CalviNixStack.CurrentStack.RootBar.MasterForm;

				// Null when no form is set and there is no other root bar.
				return null;
			}
			set { m_masterForm = value; }
		}

		/// <exclude/>
		Control IBarInternal.MasterParent
		{
			get
			{
				// Prefers the master form; otherwise asks the root bar for its master parent,
				// again skipping this menu itself.
				Control control = ((IBarInternal)this).MasterForm;
				if (control == null && CalviNixStack.CurrentStack.RootBar != null && CalviNixStack.CurrentStack.RootBar != this)
					control = CalviNixStack.CurrentStack.RootBar.MasterParent;
				return control;
			}
		}

		/// <exclude/>
		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder holder, Form masterForm)
		{
			((IC1StyledControl)this).RecreateStyleDescriptor();
			((IBarInternal)this).MasterForm = masterForm;
		}

		/// <exclude/>
		Form IBarInternal.MenuForm
		{
			// The popup window of the add-in; null while the menu is closed, which
			// IBarInternal.Refresh treats as nothing to reopen.
			get { return m_barAddIn.MenuPopup; }
		}

		/// <exclude/>
		IContainerControl IBarInternal.ActivationMaster
		{
			get { return m_barAddIn.MenuPopup; }
		}

		/// <exclude/>
		bool IBarInternal.FilterAccessKeys
		{
			// Always true for a menu.
			get { return true; }
		}

		/// <exclude/>
		bool IBarInternal.ContainsScreenPoint(Point p)
		{
			// Overload for callers that need no control; the found control is dropped.
			Control c;
			return ((IBarInternal)this).ContainsScreenPoint(p, out c);
		}

		/// <exclude/>
		bool IBarInternal.ContainsScreenPoint(Point p, out Control control)
		{
			// Answers false while there is no popup, while it is closing, or when the call comes
			// from a thread other than the popup's.
			control = null;
			if (m_barAddIn.MenuPopup == null || m_barAddIn.MenuPopup.IsClosing || m_barAddIn.MenuPopup.InvokeRequired)
				return false;

			// The screen point is copied into the Win32 structure that WindowFromPoint takes.
			Win32.POINT pt;
			pt.x = p.X;
			pt.y = p.Y;

			// A hit on the popup's own window counts first; child controls of the popup are then
			// tested one by one.
			bool result = Win32.WindowFromPoint(pt) == m_barAddIn.MenuPopup.Handle;

			if (!result)
				foreach (Control c in m_barAddIn.MenuPopup.Controls)
				{
					// Each child is tested in its own client coordinates, and the first child that
					// contains the point is reported through control.
					result = c.ClientRectangle.Contains(c.PointToClient(p));
					if (result)
					{
						control = c;
						break;
					}
				}
			return result;
		}
		#endregion

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			// Set by the VisualStyle setter whenever a non-Custom style is chosen; the Renderer
			// reads it.
			get { return m_visualStyleBase; }
			set { m_visualStyleBase = value; }
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get
			{
				// The pending reset is done once, on the first read after m_newStyle was set.
				if (m_newStyle)
				{
					m_newStyle = false;
					m_container.Reset();
				}
				return m_container;
			}
		}

		/// <summary>
		/// Only repaints the popup through the add-in; nothing is recomputed here.
		/// </summary>
		void IC1StyledControl.StyleDescriptorChanged()
		{
			m_barAddIn.Invalidate();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			// Asks the ambient binding to look up its source again.
			m_visualStyleMonitor.Refresh();
		}


		/// <summary>
		/// True when the menu has its own style, that is, when the style would be serialized.
		/// </summary>
		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return this.ShouldSerializeVisualStyle();
			}
		}

		/// <exclude/>
		BarAddIn IBarInternal.BarAddIn
		{
			get { return m_barAddIn; }
		}

		/// <summary>
		/// Null for a menu with no parent link; otherwise the bar that holds that link.
		/// </summary>
		IBarInternal IBarInternal.ParentBar
		{
			get
			{
				if (m_myCL == null)
					return null;

				return m_myCL.Bar;
			}
		}

		CalviNixLink IBarInternal.ParentLink
		{
			get { return m_myCL; }
		}

		IBarInternal IBarInternal.TopBar
		{
			get
			{
				// Climbs parent links until a bar has no parent; a menu without a parent link
				// returns itself.
				IBarInternal bar = this;
				while (bar.ParentBar != null)
					bar = bar.ParentBar;

				return bar;
			}
		}

		void IBarInternal.QueryCommandsStatus()
		{
			// Each non-null link's command is asked to refresh its state.
			foreach (CalviNixLink cl in this.CommandLinks)
				if (cl != null)
					cl.Command.StateQuery();
		}

		bool IBarInternal.DesignMode
		{
			get { return this.DesignMode; }
		}

		/// <summary>
		/// Customize mode is held by the add-in; AllowDragDrop reports the same flag.
		/// </summary>
		bool IBarInternal.CustomizeMode
		{
			get { return m_barAddIn.CustMode; }
			set
			{
				// Refresh follows so that in design mode an open popup is rebuilt in the new mode.
				m_barAddIn.CustMode = value;
				((IBarInternal)this).Refresh();
			}
		}

		bool IBarInternal.AllowDragDrop
		{
			get { return m_barAddIn.CustMode; }
		}

		/// <summary>
		/// Null when no designer helper is registered.
		/// </summary>
		IBarDesigner IBarInternal.BarDesigner
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
					return CalviNix.BarDesignerHelper.GetBarDesignerInterface(this);
				return null;
			}
		}
		/// <summary>
		/// The four handlers below raise the owner-draw events with the sender given by the bar
		/// code, not with this menu.
		/// </summary>
		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (m_measureLinkEvent != null)
				m_measureLinkEvent(sender, e);
		}
		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (m_drawLinkEvent != null)
				m_drawLinkEvent(sender, e);
		}
		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (m_drawBarEvent != null)
				m_drawBarEvent(sender, e);
		}
		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (m_layoutLinkEvent != null)
				m_layoutLinkEvent(sender, e);
		}
		/// <summary>
		/// Called from Initialize, the VisualStyle setter, ApplyStyleDescriptor and ThemeChanged;
		/// each call calls SetAllUsed(false) on the links and replaces the descriptor with a new
		/// one.
		/// </summary>
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetAllUsed(false);
			// The old descriptor is disposed before it is replaced.
			if (m_container != null)
				m_container.Dispose();
			// The new descriptor is built from this menu and reset to its defaults.
			m_container = VisualStyleDescriptor.CreateStyleDescriptor(this);
			m_container.Reset();
		}
		/// <summary>
		/// The bar metrics below all come from the add-in.
		/// </summary>
		bool ICalviNixBar.Horizontal
		{
			get { return m_barAddIn.Horizontal; }
		}
		bool ICalviNixBar.BarIsParked
		{
			get { return m_barAddIn.BarIsParked; }
		}
		int ICalviNixBar.DefaultItemSize
		{
			get { return m_barAddIn.ItemSize; }
		}
		StringFormat ICalviNixBar.TextFormat
		{
			get { return m_barAddIn.TextFormat; }
		}
		StringFormat ICalviNixBar.ShortcutFormat
		{
			// Any RightToLeft value other than No, including Inherit, selects the right-to-left
			// shortcut format.
			get { return this.RightToLeft == RightToLeft.No ? BarAddIn.s_menuShortcutFormat : BarAddIn.s_menuShortcutFormatR; }
		}
		int ICalviNixBar.PaddingH
		{
			get { return m_barAddIn.PaddingH; }
		}
		int ICalviNixBar.PaddingV
		{
			get { return m_barAddIn.PaddingV; }
		}

		CommandBarRenderer ICalviNixBar.Renderer
		{
			get
			{
				// Uses the base style, so a Custom menu draws with the renderer of the style it
				// was switched from.
				return VisualStyleRenderer.GetCommandBarRenderer(m_visualStyleBase);
			}
		}
		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			// A handler on this menu takes the event and stops it there; with none, the event is
			// passed to the parent bar, so it bubbles up until some bar handles it.
			if (m_CurrentLinkChangedEvent != null)
				m_CurrentLinkChangedEvent(this, e);
			else
			{
				IBarInternal bar = ((IBarInternal)this).ParentBar;
				if (bar != null)
					bar.OnCurrentLinkChanged(e);
			}
		}

		#region Miscellaneous properties
		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
		[Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(CustomBoolConverter))]
		public bool ShowToolTips
		{
			get
			{
				// Fallback order: own value, then the parent bar's setting, then the owner's
				// ShowMenuTooltips, then false.
				if (m_showTooltips.HasValue)
					return m_showTooltips.Value;
				else if (m_myCL != null && m_myCL.Bar != null)
					return m_myCL.Bar.ShowToolTips;
				else if (this.Owner != null)
					return this.Owner.ShowMenuTooltips;
				return false;
			}
			set
			{
				// While no own value exists any assignment stores one, even if it equals the
				// inherited value; after that an equal assignment is ignored.
				if (value != m_showTooltips || IsShowToolTipsDefault())
				{
					m_showTooltips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
					// Reads the resolved value; when tooltips end up off, an active super tooltip
					// is hidden at once.
					if (!this.ShowToolTips)
						DestroySuperTooltipHelp();
				}
			}
		}

		/// <summary>
		/// Clears the own value without raising ShowToolTipsChanged.
		/// </summary>
		internal void ResetShowToolTips()
		{
			m_showTooltips = null;
		}
		internal bool IsShowToolTipsDefault()
		{
			return !m_showTooltips.HasValue;
		}

		/// <exclude/>
		protected bool ShouldSerializeShowToolTips()
		{
			// Only a value set on this menu is serialized; an inherited one is not.
			return this.m_showTooltips.HasValue;
		}

		/// <summary>
		/// The external instance of C1SuperTooltip class used to display tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		public C1SuperTooltipBase SuperTooltip
		{
			// Fallback order: the tooltip set here, then the parent bar's, then the owner's,
			// otherwise null.
			get
			{
				C1SuperTooltipBase result = _superTooltip;
				if (result == null)
				{
					result = m_myCL != null && m_myCL.Bar != null ? m_myCL.Bar.SuperTooltip : null;
					if (result == null)
					{
						CalviNixHolder owner = this.Owner;
						result = owner == null ? null : owner.SuperTooltip;
					}
				}
				return result;
			}
			set
			{
				// DestroySuperTooltipHelp runs before the assignment, so the tooltip being
				// replaced, whether own or inherited, is hidden first.
				if (_superTooltip != value)
				{
					DestroySuperTooltipHelp();
					_superTooltip = value;
				}
			}
		}

		/// <summary>
		/// Drops the own tooltip without hiding it; the getter then falls back to the parent bar or
		/// owner.
		/// </summary>
		internal void ClearSuperTooltip()
		{
			_superTooltip = null;
		}

		/// <exclude/>
		protected bool ShouldSerializeSuperTooltip()
		{
			return _superTooltip != null;
		}

		/// <summary>
		/// Hides the resolved tooltip only if it is currently active.
		/// </summary>
		private void DestroySuperTooltipHelp()
		{
			C1SuperTooltipBase superTooltip = SuperTooltip;
			if (superTooltip != null && superTooltip.Active)
				superTooltip.Hide();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			// Stored only; no refresh or event follows a change.
			get { return m_hideFirstDelimiter; }
			set { m_hideFirstDelimiter = value; }
		}
		/// <summary>
		/// A value indicating whether the control should show vertical separator line between CalviNixLink's image or check icon and text.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.ShowVerticalSeparator", "A value indicating whether the control should show vertical separator line between CalviNixLink's image or check icon and text.")]
		[DefaultValue(true)]
		public bool ShowVerticalSeparator
		{
			get { return m_showVerticalSeparator; }
			set
			{
				// The equality check also ends the recursion: a submenu already holding the value
				// returns at once and its links are not revisited.
				if (m_showVerticalSeparator == value)
					return;

				m_showVerticalSeparator = value;

				// Each link gets the new flag, and each submenu reached through a link is set the
				// same way, so the change spreads down the whole tree.
				foreach (CalviNixLink link in m_links)
				{
					link.VerticalSeparator = m_showVerticalSeparator;
					CalviNixMenu menu = link.Command as CalviNixMenu;
					if (menu != null)
						menu.ShowVerticalSeparator = m_showVerticalSeparator;
				}
			}
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get { return m_visualStyle; }
			set
			{
				// The event is raised only on a real change, but the descriptor is rebuilt even
				// when the same value is assigned again.
				bool raiseEvent = (m_visualStyle != value);
				m_visualStyle = value;
				// A concrete style clears all color and image overrides and becomes the base
				// style; Custom keeps the overrides. Setting Custom after BackColor was set to red
				// keeps the red.
				if (value != VisualStyle.Custom)
				{
					ResetVisualStyleProperties();
					VisualStyleBase = value;
				}
				((IC1StyledControl)this).RecreateStyleDescriptor();
				if (raiseEvent)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeVisualStyle()
		{
			// An enabled ambient binding means the style comes from the ambient source and is not
			// stored with this menu.
			if (m_visualStyleMonitor.IsEnabled)
				return false;
			if (VisualStyle == C1.Win.CalviNix.VisualStyle.System)
				return false;
			return true;
		}

		/// <exclude/>
		protected bool ShouldSerializeVisualStyleBase()
		{
			// System is the default base style and is not serialized.
			if (VisualStyleBase == C1.Win.CalviNix.VisualStyle.System)
				return false;
			return true;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// Does nothing while the ambient binding supplies the style.
			if (m_visualStyleMonitor.IsEnabled)
				return;
			// Clears the overrides, sets System, and lets the ambient binding look up its source
			// again.
			ResetVisualStyleProperties();
			VisualStyle = C1.Win.CalviNix.VisualStyle.System;
			m_visualStyleMonitor.Refresh();
		}

		/// <summary>
		/// Used by the VisualStyle setter and ResetVisualStyle; clearing the image goes through the
		/// setter, so BackgroundImageChanged is raised when an image was set.
		/// </summary>
		void ResetVisualStyleProperties()
		{
			this.ResetBackColor();
			this.ResetForeColor();
			this.ResetBackHiColor();
			this.ResetForeHiColor();
			this.BackgroundImage = null;
		}

		/// <summary>
		/// Gets or sets the base background color of the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.BackColor", "Gets or sets the base background color of the menu.")]
		[Browsable(true)]
		public Color BackColor
		{
			get
			{
				// Fallback order: own override, then the descriptor's default, then
				// SystemColors.Control before any descriptor exists.
				if (!m_backColor.IsEmpty)
					return m_backColor;

				if (this.m_container != null)
					return m_container.DefaultBackColor;

				return SystemColors.Control;
			}
			set
			{
				// Assigning the current override does nothing; a new value goes through
				// OnBackColorChanged, which may switch the style to Custom.
				if (m_backColor != value)
				{
					m_backColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <exclude/>
		protected void ResetBackColor()
		{
			// Raises BackColorChanged even if no override was set.
			m_backColor = Color.Empty;
			OnBackColorChanged(EventArgs.Empty);
		}

		/// <exclude/>
		protected bool ShouldSerializeBackColor()
		{
			return !m_backColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color of the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.ForeColor", "Gets or sets the text color of the menu.")]
		[Browsable(true)]
		public Color ForeColor
		{
			get
			{
				// Same fallback order as BackColor, ending at SystemColors.ControlText.
				if (!m_foreColor.IsEmpty)
					return m_foreColor;

				if (this.m_container != null)
					return m_container.DefaultForeColor;

				return SystemColors.ControlText;
			}
			set
			{
				if (m_foreColor != value)
				{
					m_foreColor = value;
					OnForeColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <exclude/>
		public void ResetForeColor()
		{
			m_foreColor = Color.Empty;
			OnForeColorChanged(EventArgs.Empty);
		}

		/// <exclude/>
		protected bool ShouldSerializeForeColor()
		{
			return !m_foreColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the base background color of the highlighted item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.BackHiColor", "Gets or sets the base background color of the highlighted item.")]
		[Browsable(true)]
		public Color BackHiColor
		{
			get
			{
				// Same fallback order as BackColor, ending at SystemColors.Highlight.
				if (!m_backHiColor.IsEmpty)
					return m_backHiColor;

				if (this.m_container != null)
					return m_container.DefaultBackHiColor;

				return SystemColors.Highlight;
			}
			set
			{
				if (m_backHiColor != value)
				{
					m_backHiColor = value;
					OnBackHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <exclude/>
		protected void ResetBackHiColor()
		{
			// Only clears the override; no event is raised here.
			m_backHiColor = Color.Empty;
		}

		/// <exclude/>
		protected bool ShouldSerializeBackHiColor()
		{
			return !m_backHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				// Same fallback order as BackColor, ending at SystemColors.HighlightText.
				if (!m_foreHiColor.IsEmpty)
					return m_foreHiColor;

				if (this.m_container != null)
					return m_container.DefaultForeHiColor;

				return SystemColors.HighlightText;
			}
			set
			{
				if (m_foreHiColor != value)
				{
					m_foreHiColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <exclude/>
		public void ResetForeHiColor()
		{
			// Only clears the override; no event is raised here.
			m_foreHiColor = Color.Empty;
		}

		/// <exclude/>
		protected bool ShouldSerializeForeHiColor()
		{
			return !m_foreHiColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the background image displayed in the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.BackgroundImage", "Gets or sets the background image displayed in the menu.")]
		[Browsable(true)]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get { return m_backgroundImage; }
			set
			{
				// Compares references, so assigning the same image object again raises nothing.
				if (m_backgroundImage != value)
				{
					m_backgroundImage = value;
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image layout in the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.BackgroundImageLayout", "Gets or sets the background image layout in the menu.")]
		[Browsable(true)]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get { return m_imageLayout; }
			set
			{
				// No equality check: every assignment raises BackgroundImageChanged.
				m_imageLayout = value;
				OnBackgroundImageChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.Width", "Gets or sets the minimum width of the menu.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(0)]
		public int Width
		{
			get { return m_originalSize.Width; }
			set
			{
				// Bars are refreshed before WidthChanged is raised.
				if (m_originalSize.Width != value)
				{
					m_originalSize.Width = value;
					RefreshBars(true);
					OnWidthChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.ImageBarWidth", "Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(0)]
		public int ImageBarWidth
		{
			get { return m_imageBarWidth; }
			set
			{
				// Refreshes bars on change; no event is raised for this property.
				if (m_imageBarWidth != value)
				{
					m_imageBarWidth = value;
					RefreshBars(true);
				}
			}
		}

		/// <exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DefaultText
		{
			// The localized text used for a new menu.
			get { return Strings.NewMenuText; }
		}

		/// <summary>
		/// Determines the way large menus (when all items cannot fit in one column) are displayed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.LargeMenuDisplay", "Determines the way large menus (when all items cannot fit in one column) are displayed.")]
		[DefaultValue(LargeMenuDisplayEnum.Wrap)]
		public LargeMenuDisplayEnum LargeMenuDisplay
		{
			get { return m_largeMenuDisplay; }
			set
			{
				// Refreshes with false, unlike the appearance setters that pass true, then raises
				// the event.
				if (m_largeMenuDisplay != value)
				{
					m_largeMenuDisplay = value;
					RefreshBars(false);
					OnLargeMenuDisplayChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to hide rarely used menu items
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.HideNonRecentLinks", "Gets or sets the value indicating whether to hide rarely used menu items")]
		[DefaultValue(true)]
		public bool HideNonRecentLinks
		{
			get { return m_hideNonRecentLinks; }
			set
			{
				if (m_hideNonRecentLinks != value)
				{
					m_hideNonRecentLinks = value;
					RefreshBars(false);
					OnHideNonRecentLinksChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the font of menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.Font", "Gets or sets the font of menu.")]
		public virtual Font Font
		{
			get
			{
				// Fallback order: own font, then the parent bar's font, then the system menu font.
				if (m_font != null)
					return m_font;

				IBarInternal bar = ((IBarInternal)this).ParentBar;
				if (bar != null && ((IC1StyledControl)bar).Font != null)
					return ((IC1StyledControl)bar).Font;

				return SystemInformation.MenuFont;
			}
			set
			{
				// Assigning null drops an own font and returns to inheriting; null when nothing
				// was set does nothing.
				if (value == null && m_font != null)
				{
					m_font = null;
					OnFontChanged(EventArgs.Empty);
					return;
				}

				// Assigning a font equal to the inherited default also drops the own font, so the
				// menu follows the parent again.
				if (m_font != null && value != null && value.Equals(DefaultFont))
				{
					m_font = null;
					OnFontChanged(EventArgs.Empty);
					return;
				}

				// Only a font that differs from both the default and the current own font is
				// stored. Example: with the parent at 9 pt, setting 10 pt stores it, setting 9 pt
				// afterwards clears it, and setting 9 pt when nothing was set does nothing.
				if (value != null && !value.Equals(DefaultFont) && !value.Equals(m_font))
				{
					m_font = value;
					OnFontChanged(EventArgs.Empty);
					return;
				}
			}
		}

		/// <exclude/>
		public virtual void ResetFont()
		{
			// Unlike the setter, this always raises FontChanged, even when no own font was set.
			m_font = null;
			OnFontChanged(EventArgs.Empty);
		}

		/// <exclude/>
		protected bool ShouldSerializeFont()
		{
			// A font equal to the inherited default is not serialized.
			return m_font != null && !m_font.Equals(DefaultFont);
		}

		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			// Created once in Initialize; the collection itself is never replaced.
			get { return m_links; }
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.SeparateCheckBar", "Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.")]
		[DefaultValue(false)]
		public bool SeparateCheckBar
		{
			get { return m_separateCheckBar; }
			set
			{
				// Refreshes bars on change; no event is raised for this property.
				if (m_separateCheckBar != value)
				{
					m_separateCheckBar = value;
					RefreshBars(true);
				}
			}
		}

		/// <summary>
		/// Allows to specify a caption (text and/or image) to be shown alongside the
		/// left edge of the menu.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixMenu.SideCaption", "Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public C1SideCaption SideCaption
		{
			get { return m_sideCaption; }
			set
			{
				// Replacing the caption object raises SideCaptionChanged; changes inside the same
				// object go through RaiseSideCaptionChanged instead.
				if (m_sideCaption != value)
				{
					m_sideCaption = value;
					OnSideCaptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <exclude/>
		public void ResetSideCaption()
		{
			// Clears the existing caption in place rather than replacing it, so no event is raised
			// here.
			m_sideCaption.ClearState();
		}

		/// <exclude/>
		protected bool ShouldSerializeSideCaption()
		{
			return !m_sideCaption.IsEmpty();
		}
		#endregion

		#region Special properties

		/// <summary>
		/// Gets or sets the value indicating whether to close the menu when an item is
		/// clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixMenu.CloseOnItemClick", "Gets or sets the value indicating whether to close the menu when an item is clicked.")]
		[DefaultValue(true)]
		public bool CloseOnItemClick
		{
			get
			{
				// Stored only; the popup code reads it when an item is clicked.
				return m_closeOnItemClick;
			}
			set
			{
				m_closeOnItemClick = value;
			}
		}

		/// <exclude />
		[DefaultValue(RightToLeft.No)]
		public virtual RightToLeft RightToLeft
		{
			get { return m_rightToLeft; }
			set
			{
				// No equality check: every assignment refreshes the bars.
				m_rightToLeft = value;
				RefreshBars(true);
			}
		}
		#endregion

		#region Internal properties

		/// <exclude/>
		internal Font DefaultFont
		{
			// The inherited font alone, ignoring any own font; the Font setter and
			// ShouldSerializeFont compare against it.
			get
			{
				IBarInternal bar = ((IBarInternal)this).ParentBar;
				if (bar != null && ((IC1StyledControl)bar).Font != null)
					return ((IC1StyledControl)bar).Font;

				return SystemInformation.MenuFont;
			}
		}

		/// <exclude/>
		internal C1VisibleLinks VisibleLinkList
		{
			// The same list that IBarInternal.VisibleLinks returns.
			get { return m_visibleLinks; }
		}
		#endregion

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme removes theming; theme-derived settings are undone only if a theme had
			// been applied with Custom style.
			if (theme == null)
			{
				_theme = null;
				if (_initialized)
				{
					_initialized = false;
					// The font is reset only if it still equals the one the theme set; a font the
					// user chose since then is kept.
					if (Font.Equals(_defaultFont))
					{
						ResetFont();
						SideCaption.Font = Font;
						_defaultFont = null;
					}
					SideCaption.Painter = null;
					SideCaption.Font = null;
					SideCaption.ForeColor = System.Drawing.Color.Empty;
					// Links still carrying the theme padding go back to empty padding before
					// ButtonPadding itself is cleared.
					UpdateLinksPadding(this.ButtonPadding, Padding.Empty);
					ButtonPadding = Padding.Empty;
					ShowVerticalSeparator = true;
					// Removing a theme ends in the Office2010Blue style, which also clears any
					// color and image overrides.
					this.VisualStyle = VisualStyle.Office2010Blue;
				}
			}
			else
			{
				_theme = new ThemeReader(theme);
				// A theme that names a concrete style is applied as that style; only a theme
				// without one, or one naming Custom, is read value by value.
				VisualStyle vs = _theme.GetEnum("CalviNix\\CalviNixMenu\\VisualStyle", VisualStyle.Custom);
				if (vs == VisualStyle.Custom)
				{
					// Marks the theme as applied, which ILicenseInfo.IsValid reports.
					_initialized = true;
					// Setting a concrete style first clears the overrides and makes Office2007Blue
					// the base style; switching to Custom next keeps that base for the renderer.
					this.VisualStyle = VisualStyle.Office2007Blue;
					// In the steps below the theme font is kept both as Font and in _defaultFont;
					// when a later theme has no font and the current font still equals
					// _defaultFont, the font is reset. Corners changes only when the theme has a
					// value, otherwise the earlier value stays.
					this.VisualStyle = VisualStyle.Custom;

					// [1] theme Font:
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Font"))
						this.Font = _defaultFont = _theme.GetFont("CalviNix\\CalviNixMenu\\Font");
					else if (this.Font.Equals(_defaultFont))
					{
						this.ResetFont();
						_defaultFont = null;
					}

					// [2] theme SideCaption Font:
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Font"))
						this.SideCaption.Font = _theme.GetFont("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Font");
					else
						this.SideCaption.Font = this.Font;

					// [3] theme rounded corners:
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Internal\\Menu\\Corners"))
						this.Corners = _theme.GetInt("CalviNix\\CalviNixMenu\\Internal\\Menu\\Corners");



					// [4] theme buttons paddings:
					Padding oldPadding = ButtonPadding;
					// Padding from the theme, with the current padding as fallback; a theme
					// without it clears the padding.
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Padding"))
						ButtonPadding = _theme.GetPadding("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Padding", ButtonPadding);
					else
						ButtonPadding = Padding.Empty;
					// Only links still carrying the old padding get the new one. Example: old
					// Empty, new (2,2,2,2): a link with Empty padding becomes (2,2,2,2), while a
					// link with (5,0,5,0) keeps its own value.
					UpdateLinksPadding(oldPadding, ButtonPadding);


					// [5] theme ShowVerticalSeparator
					bool showSeparator = true;
					// A theme without this value leaves the separator shown; the setter spreads
					// the flag to all links and submenus.
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Internal\\Menu\\ShowVerticalSeparator"))
						showSeparator = _theme.GetBool("CalviNix\\CalviNixMenu\\Internal\\Menu\\ShowVerticalSeparator", true);
					ShowVerticalSeparator = showSeparator;

					// [6] theme SideCaption ForeColor:
					if (_theme.HasValue("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\ForeColor"))
						this.SideCaption.ForeColor = _theme.GetColor("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\ForeColor");

					// [7] theme SideCaption Background:
					NavBarElementStyle background = new NavBarElementStyle();
					// The side caption background comes from the theme through a
					// NavBarElementStyle and is used as the caption's painter.
					background.Background = _theme.GetBackground("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Background");
					this.SideCaption.Painter = background.Background;
				}
				else
				{
					// The theme names a concrete style: theme state is dropped, the side caption,
					// padding and separator go back to their defaults, and that style is applied.
					_initialized = false;
					_theme = null;
					SideCaption.Painter = null;
					SideCaption.Font = null;
					SideCaption.ForeColor = System.Drawing.Color.Empty;
					UpdateLinksPadding(this.ButtonPadding, Padding.Empty);
					ButtonPadding = Padding.Empty;
					ShowVerticalSeparator = true;
					this.VisualStyle = vs;
				}
			}

			((IC1StyledControl)this).RecreateStyleDescriptor();

			// After the descriptor is rebuilt, each submenu reached through a link receives the
			// same theme, so the whole menu tree follows it.
			for (int i = CommandLinks.Count - 1; i >= 0; i--)
			{
				CalviNixLink link = CommandLinks[i];
				if (link.Command != null && link.Command is CalviNixMenu)
					((CalviNixMenu)link.Command).ThemeChanged(theme);
			}
		}

		/// <summary>
		/// Replaces oldPadding with newPadding on each link that still has oldPadding; links with
		/// any other padding are left alone.
		/// </summary>
		private void UpdateLinksPadding(Padding oldPadding, Padding newPadding)
		{
			foreach (CalviNixLink link in m_links)
			{
				if (link.Padding == oldPadding)
					link.Padding = newPadding;
			}
		}

		/// <summary>
		/// Display texts for a three-state value, in the order parent's value, false, true.
		/// </summary>
		internal static readonly string[] TriStateNames = new string[] { "Parent's value", "False", "True" };
	}
}
