/*
 * Implements a top-docked main menu control that holds command links and hands most of its layout,
 * painting, mouse handling and overflow ("More") behaviour to an OverflowBarLayout adapter. It
 * exposes itself to the rest of the bar framework through the IBarHost and IBarStyle interfaces,
 * and most members of those interfaces simply forward to the adapter, the color table or the
 * control itself. When its parent changes or layout starts, it finds its top-level control and
 * hooks that control's Resize and Layout events, so outer changes mark the menu's layout as
 * pending. Appearance changes refresh a shared ColorTable, which the constructor creates through
 * Rebuild before any handler can use it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;
using App.Util;
using App.Util.Localization;

namespace C1.Win.CalviNix
{
	[ToolboxItem(true)]
	[Designer(typeof(C1.Win.CalviNix.Design.C1MainMenuDesigner))]
	[ToolboxBitmap(typeof(C1.Win.CalviNix.C1MainMenu), "C1MainMenu.bmp")]
	public class C1MainMenu : Control, IBarHost, IBarStyle
	{
		/// <summary>
		/// List of links currently laid out on the menu. It is returned both as
		/// IBarHost.VisibleLinks and as InternalVisibleLinks.
		/// </summary>
		CommandLinkList bar;
		/// <summary>
		/// Public link collection behind CommandLinks. CloseMenus walks it to run StateQuery on
		/// each link's command.
		/// </summary>
		CalviNixLinks items;
		/// <summary>
		/// Set through the CommandHolder property, or taken from the parent in OnParentChanged when
		/// still null. Any change rebuilds the color table.
		/// </summary>
		CalviNixHolder commandHolder = null;
		/// <summary>
		/// Created by Rebuild. Many handlers and setters call colors.Refresh() without a null
		/// check, so it has to exist before they run.
		/// </summary>
		ColorTable colors = null;
		/// <summary>
		/// Color.Empty here and in backHiColor means "not set", so the getter falls back to the
		/// color table default or a system color.
		/// </summary>
		Color foreHiColor = Color.Empty;
		Color backHiColor = Color.Empty;
		/// <summary>
		/// Receives nearly all layout, paint and mouse work. Several IBarStyle metrics, such as
		/// link height and text offsets, are read straight from it.
		/// </summary>
		OverflowBarLayout adapter = null;
		/// <summary>
		/// Top-level control whose Resize and Layout events are hooked by InitMasterForm. It is
		/// exposed as MasterParent, and as MasterForm only when it is a Form.
		/// </summary>
		Control masterParent = null;
		/// <summary>
		/// True only while a non-null font was assigned. Otherwise the Font getter returns the
		/// system menu font.
		/// </summary>
		bool customFont = false;
		bool canMerge = true;
		bool closeMoreOnItemClick = true;
		/// <summary>
		/// Created lazily by EnsureMoreMenu and null until then. Every user checks for null first.
		/// </summary>
		MdiSysMenuController mdiSysMenu = null;
		bool showTooltips = false;
		bool imageBackByImageBar = false;
		/// <summary>
		/// Explicit back color, or Color.Empty to use the color table default.
		/// </summary>
		Color backColor = Color.Empty;
		
		// Default Constructor
		public C1MainMenu()
		{
			// The adapter and link lists are created first, then Rebuild creates the color table.
			// The color table must exist before anything triggers a colors.Refresh() call.
			this.adapter = new OverflowBarLayout( this );
            this.bar = new CommandLinkList( this );
			this.items = new CalviNixLinks( this );
            
            ((IBarHost)this).Rebuild();
            
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// The base properties are set directly because this class hides Dock and TabStop
			// behind setters that ignore assignments.
			base.Dock = DockStyle.Top;
			base.TabStop = false;			
		}


        protected override void Dispose(bool disposing)
        {
            // Unhooks the top-level control's events so it no longer calls into a disposed menu.
            ShutdownMasterForm();

            // If this menu is still on the popup stack, every open bar is closed before the
            // control goes away.
            if ( PopupStack.Instance.Contains2( this ) )
            {
                CommandBarController.CloseAllBars( false );
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Detaches the resize and layout handlers from the current master. When there is no
        /// master, it only clears the field.
        /// </summary>
        void ShutdownMasterForm()
        {
            if ( masterParent != null )
            {
                masterParent.Resize -= new EventHandler( OnMasterResize );
                masterParent.Layout -= new LayoutEventHandler( OnParentLayout );
            }
            this.masterParent = null;
        }

		CommandLinkList IBarHost.VisibleLinks
		{
			get { return bar; }
		}

		CommandLinkList IBarHost.MoreLinks
		{
			get { return this.adapter.MoreMenu; }
		}

		/// <summary>
		/// Opening the host does nothing here except clear the overflow menu, because the menu
		/// itself is a docked control.
		/// </summary>
		void IBarHost.Show()
		{
			this.adapter.ClearMoreMenu();
		}

		Control IBarStyle.Control
		{
			get{ return this; }
		}

		bool IBarStyle.BarLikeMenu
		{
			get{ return false; }
		}

		CalviNixHolder IBarHost.CommandHolder
		{
			get{ return this.CommandHolder; }
		}

		Font IBarStyle.Font
		{
			get {return this.Font;}
		}

		Color IBarStyle.ForeColor
		{
			get{ return this.ForeColor; }
		}

		Color IBarStyle.BackColor
		{
			get{ return this.BackColor; }
		}

		Color IBarStyle.BackHiColor
		{
			get{ return this.BackHiColor; }
		}

		Color IBarStyle.ForeHiColor
		{
			get{ return this.ForeHiColor; }
		}

		System.ComponentModel.ISite IBarHost.Site
		{
			get{ return this.Site; }
		}

		void IBarHost.Refresh()
		{
			// Outside design mode a menu with no command holder does not deactivate or repaint.
			if ((CommandHolder == null) && !DesignMode) 
				return;
			
			try
			{
				this.adapter.Deactivate();
				base.Refresh();
			}
			catch{}
		}

		void IBarHost.Collapse()
		{
			base.Invalidate();
		}
		
		/// <summary>
		/// Only the given rectangle is repainted, not the whole menu.
		/// </summary>
		void IBarHost.Layout( Rectangle b )
		{
			base.Invalidate( b );
		}

		void IBarHost.SelectLink(IBarHost b, CalviNixLink c)
		{
			if (this.adapter != null)
				this.adapter.SaveFocusedControl(b, c);
		}

		void IBarHost.SetActive(bool b)
		{
			if (this.adapter != null)
				this.adapter.RestoreFocus(b);
		}

		Form IBarHost.MasterForm
		{
			// Returns null when the top-level control found by FindTopLevelControl is not a Form.
			get{ return masterParent as Form; }
			set
			{
				// Only on a real change: the old master is unhooked before the new one is hooked,
				// so handlers are never attached twice. Setting null just detaches.
				if (masterParent != value)
				{
					ShutdownMasterForm();
					masterParent = value;
					if (masterParent != null)
					{
						InitMasterForm();
					}
				}
			}
		}

		Control IBarHost.MasterParent
		{
			get{ return masterParent; }
		}
		
		void IBarHost.Attach(CalviNixHolder ch, Form f)
		{
			// The holder is assigned first, so the holder is already in place when the master form
			// is hooked.
			CommandHolder = ch;
			((IBarHost)this).MasterForm = f;
		}

		Form IBarHost.MenuForm
		{
			get{ return null; }
		}

		IContainerControl IBarHost.ActivationMaster
		{
			get
			{
				// Walks up from the direct parent and returns the nearest IContainerControl, or
				// null if no ancestor is one.
				for (Control c = Parent; c != null; c = c.Parent)
				{
					if (c is IContainerControl)
						return c as IContainerControl;
				}
				return null;
			}
		}

		bool IBarHost.HitTest(Point p)
		{
			// p is in screen coordinates; PointToClient converts it before testing against the
			// client area.
			return ClientRectangle.Contains( PointToClient( p ) );
		}

		/// <summary>
		/// The return value says whether the point is on the menu. c is the first child control
		/// under the point, or null when the point is off the menu or over no child.
		/// </summary>
		bool IBarHost.HitTestControl(Point p, out Control c)
		{
			bool ret = ClientRectangle.Contains( PointToClient( p ) );
			c = null;
			if (ret)
			{
				foreach(Control a in this.Controls)
				{
					if (a.ClientRectangle.Contains( a.PointToClient( p ) ) )
					{
						c = a;
						break;
					}
				}
			}
			return ret;
		}

		ColorTable IBarStyle.Colors
		{
			get{ return colors; }
		}

		void IBarStyle.Reset()
		{
			Invalidate();
		}

		CommandBarController IBarHost.BarAddIn
		{
			get{ return adapter; }
		}

		/// <summary>
		/// This menu is always a top-level bar: it has no parent bar or parent link, and it is its
		/// own top bar.
		/// </summary>
		IBarHost IBarHost.ParentBar
		{
			get{ return null; }
		}

		IBarHost IBarHost.TopBar
		{
			get{ return this; }
		}

		CalviNixLink IBarHost.ParentLink
		{
			get{ return null; }
		}

		/// <summary>
		/// Despite its name, this closes no popup. It calls StateQuery on the command of each
		/// non-null link in CommandLinks.
		/// </summary>
		void IBarHost.CloseMenus()
		{
			foreach(CalviNixLink link in this.CommandLinks)
			{
				if (link != null)
					link.Command.StateQuery();
			}
		}

		bool IBarHost.DesignMode
		{
			get{ return this.DesignMode; }
		}

		bool IBarHost.CustomizeMode
		{
			get{ return this.adapter.CustMode; }
			// Switching customize mode also enables drag-and-drop through AllowDragDrop. The call
			// below is Control.Refresh, not the explicit IBarHost.Refresh.
			set
			{
				this.adapter.CustMode = value;
				this.Refresh();
			}
		}

		bool IBarHost.AllowDragDrop
		{
			get{ return this.adapter.CustMode; }
		}

		IBarDesigner IBarHost.BarDesigner
		{
			get{ return BarDesignerUtil.GetBarDesigner( this ); }
		}

		/// <summary>
		/// Private backing delegates. The public events below add and remove handlers on them, and
		/// the IBarHost On* methods raise them when handlers exist.
		/// </summary>
		event MeasureLinkEventHandler measureLink;
		event DrawLinkEventHandler drawLink;
		event DrawBarEventHandler drawBar;
		event LayoutLinkEventHandler layoutLink;
		
		void IBarHost.OnMeasureLink( object sender, MeasureLinkEventArgs e )
		{
			if (measureLink != null)
				measureLink(sender, e);
		}
		
		void IBarHost.OnDrawLink( object sender, DrawLinkEventArgs e )
		{
			if (drawLink != null)
				drawLink(sender, e);
		}

		void IBarHost.OnDrawBar( object sender, DrawBarEventArgs e )
		{
			if (drawBar != null)
				drawBar(sender, e);
		}

		void IBarHost.OnLayoutLink( object sender, LayoutLinkEventArgs e )
		{
			if (layoutLink != null)
				layoutLink(sender, e);
		}

		// don't allow visibility filtering
		bool IBarHost.HideNonRecentLinks
		{
			get{ return false; }
			set{}
		}

		/// <summary>
		/// Replaces the color table with a new one built for this control, then refreshes it. It
		/// runs from the constructor and on every change of CommandHolder.
		/// </summary>
		void IBarHost.Rebuild()
		{
			this.colors = ColorTable.Create(this);
			colors.Refresh();
		}

		bool IBarStyle.Horizontal
		{
			get{ return this.adapter.Horizontal; }
		}

		bool IBarStyle.BarIsParked
		{
			get{ return this.adapter.IsSelectionLocked; }
		}

		int IBarStyle.DefaultItemSize
		{
			get{ return this.adapter.LinkHeight; }
		}

		StringFormat IBarStyle.TextFormat
		{
			get{ return this.adapter.TextFormat; }
		}

		StringFormat IBarStyle.ShortcutFormat
		{
			get{ return CommandBarController.RightToLeftFormat; }
		}

		int IBarStyle.PaddingH
		{
			get{ return this.adapter.TextOffsetX;}
		}

		int IBarStyle.PaddingV
		{
			get{ return this.adapter.TextOffsetY;}
		}

		/// <summary>
		/// Link notifications from the framework are raised to users as CurrentLinkChanged.
		/// </summary>
		void IBarHost.OnCommandLink(CommandLinkEventArgs e)
		{
			if (CurrentLinkChanged != null)
				CurrentLinkChanged(this, e);
		}

		[C1Description("C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged;
		[C1Description("C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;
		[C1Description("C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
		public event EventHandler CanMergeChanged;
		[C1Description("C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;
		[C1Description("C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;
		[C1Description("C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged;

		public event MeasureLinkEventHandler MeasureLink
		{
			add { measureLink += value; }
			remove { measureLink -= value; }
		}
		public event DrawLinkEventHandler DrawLink
		{
			add { drawLink += value; }
			remove { drawLink -= value; }
		}

		public event DrawBarEventHandler DrawBar
		{
			add { drawBar += value; }
			remove { drawBar -= value; }
		}

		public event LayoutLinkEventHandler LayoutLink
		{
			add { layoutLink += value; }
			remove { layoutLink -= value; }
		}
	
		/// <summary>
		/// o is the hooked top-level control. Moving the menu to the last child index makes
		/// WinForms dock it first, so it takes the top edge above other top-docked siblings. If the
		/// menu is not a direct child, nothing is moved.
		/// </summary>
		void OnParentLayout( object o, LayoutEventArgs e )
		{
			Control parent = o as Control;

			if ( parent.Controls.Contains( this ) )
			{
				parent.Controls.SetChildIndex( this, parent.Controls.Count - 1 );
			}
			this.adapter.LayoutPending = true;
			this.adapter.Deactivate();	
		}
		
		/// <summary>
		/// The MDI system-menu toolbar, if it was ever created, is laid out again before the menu
		/// marks its own layout as pending.
		/// </summary>
		void OnMasterResize( object sender, EventArgs e)
		{
            if ( mdiSysMenu != null )
            {
			    this.mdiSysMenu.LayoutToolBar();
            }
			
			this.adapter.LayoutPending = true;
			this.adapter.Deactivate();
		}

		protected virtual void OnWrapChanged(EventArgs e)
		{
			if ( WrapChanged != null )
			{
				WrapChanged(this, e);
			}
		}
		
		protected virtual void OnCanMergeChanged(EventArgs e)
		{
			if ( CanMergeChanged != null )
			{
				CanMergeChanged(this, e);
			}
		}

		protected virtual void OnBackHiColorChanged( EventArgs e )
		{
			// Colors are refreshed before subscribers are notified, so handlers already see the
			// new highlight color.
			this.colors.Refresh();
			if ( this.BackHiColorChanged != null )
				this.BackHiColorChanged( this, e );
		}

		protected virtual void OnForeHiColorChanged( EventArgs e )
		{
			this.colors.Refresh();
			if ( this.ForeHiColorChanged != null )
				this.ForeHiColorChanged( this, e );
		}

		protected override void OnParentChanged( System.EventArgs e )
		{
			// The holder is taken from the new parent only when none was set, and is never
			// replaced on later reparenting.
			if ( Parent != null && CommandHolder == null )
				CommandHolder = CommandBarController.GetHolderForControl( Parent );
			ShutdownMasterForm();
			// The master is found again on each parent change. The holder is told this is its main
			// menu only when a top-level control was found.
			masterParent = ControlUtils.FindTopLevelControl( this );
			if ( masterParent != null )
			{
				InitMasterForm();
				this.colors.Refresh();
				if (this.commandHolder != null)
					this.commandHolder.SetMainMenu( this );
			}
			base.OnParentChanged (e);
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			this.adapter.OnPaint( e );
			base.OnPaint (e);
		}

		protected override void OnResize(EventArgs e)
		{
			this.adapter.LayoutPending = true;
			this.adapter.Deactivate();
			base.Invalidate();
			base.OnResize (e);
		}
	
		protected override void OnLocationChanged(EventArgs e)
		{
			this.adapter.Deactivate();
			base.OnLocationChanged(e);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			this.colors.Refresh();
			this.adapter.RefreshCommand();
			base.OnSystemColorsChanged(e);
		}

		/// <summary>
		/// Like OnParentChanged, this rebinds to the current top-level control. It also resets the
		/// adapter's state before base layout starts.
		/// </summary>
		protected override void InitLayout()
		{
			ShutdownMasterForm();
			masterParent = ControlUtils.FindTopLevelControl( this );
			if ( masterParent != null )
			{
				InitMasterForm();
			}
			this.adapter.ResetState();	
			base.InitLayout ();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			this.adapter.LayoutPending = true;
			this.adapter.Deactivate();
			base.OnLayout (e);
		}

		/// <summary>
		/// In design mode mouse input is neither passed to the adapter nor raised through the base
		/// events.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
            if ( !base.DesignMode )
            {
			    this.adapter.ClearSelectionIfNotHovered(e);
			    base.OnMouseEnter (e);
            }
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
            if ( !base.DesignMode )
            {
			    this.adapter.OnMouseMove(e);
			    base.OnMouseMove (e);
            }
		}

		protected override void OnMouseHover(EventArgs e)
		{
             if ( !base.DesignMode )
            {
			    this.adapter.OnIdle(e);
			    base.OnMouseHover (e);
             }       
        }

		protected override void OnMouseDown(MouseEventArgs e)
		{
            if ( !base.DesignMode )
            {
                this.adapter.OnMouseDown( e );
                base.OnMouseDown( e );
                return;
            }

            // In design mode a press goes to the root bar designer instead, so items can be
            // selected on the design surface.
            BarDesignerUtil.GetRootBarDesigner( ( this ) ).OnBarMouseDown( e );
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
            if ( !base.DesignMode )
            {
                this.adapter.OnMouseUp( e );
                base.OnMouseUp( e );
            }
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
            if ( !base.DesignMode )
            {
			    // Wheel input is passed to the adapter's hover handling.
			    this.adapter.OnMouseHover(e);
			    base.OnMouseWheel (e);
            }
		}

		protected override void OnMouseLeave(EventArgs e)
		{
            if ( !base.DesignMode )
            {
			    this.adapter.OnMouseLeave(e);
			    base.OnMouseLeave (e);
            }
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			this.colors.Refresh();
			base.OnBackgroundImageChanged (e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			this.colors.Refresh();
            // Every CalviNixDock on the form is invalidated so it repaints with the new back
            // color.
            C1Stack al = CalviNixDock.GetControlsOfType(this.FindForm(), typeof(C1.Win.CalviNix.CalviNixDock));
            if (al.Count > 0)
            {
                foreach (CalviNixDock h in al)
                {
                    h.Invalidate();
                }
            }
            base.OnBackColorChanged (e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			this.colors.Refresh();
			base.OnForeColorChanged (e);
		}
		
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		/// <summary>
		/// Always reports Top and ignores assignments. The real docking is set once in the
		/// constructor through base.Dock.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		new public DockStyle Dock
		{
			get{ return DockStyle.Top; }
			set{}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(false)]
		new public bool TabStop
		{
			get{ return false; }
			set{}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(0)]
		new public int TabIndex
		{
			get{ return 0; }
			set{}
		}

		[C1Category("Appearance")]
		[Browsable( true )]
		[C1Description("C1Bar.BackHiColor", "Gets or sets the background color of the highlighted item.")]
		public Color BackHiColor
		{
			get
			{
				// Falls back from the explicit value to the color table default, then to
				// SystemColors.Highlight. Assigning Color.Empty returns the property to its
				// default.
				if (this.backHiColor != Color.Empty)
					return this.backHiColor;
                if ( this.colors != null )
                {
				    return this.colors.DefaultBackHiColor;
                }
                return SystemColors.Highlight;
			}
			set
			{
				this.backHiColor = value;
				OnBackHiColorChanged(EventArgs.Empty);
			}
		}

		protected void ResetBackHiColor()
		{
			this.backHiColor = Color.Empty;
			OnBackHiColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The value is serialized only when set explicitly. ResetBackHiColor clears it back to
		/// Empty.
		/// </summary>
		protected bool ShouldSerializeBackHiColor()
		{
			return (this.backHiColor != Color.Empty);
		}

		[Browsable( true )]
		[C1Category("Appearance")]
		[C1Description("C1Bar.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		public Color ForeHiColor
		{
			get
			{
				// Uses the same fallback order as BackHiColor, ending at
				// SystemColors.HighlightText.
				if (this.foreHiColor != Color.Empty)
					return this.foreHiColor;
                if ( this.colors != null )
                {
				    return this.colors.DefaultForeHiColor;
                }
                return SystemColors.HighlightText;
			}
			set
			{
				this.foreHiColor = value;
				OnForeHiColorChanged(EventArgs.Empty);
			}
		}

		protected void ResetForeHiColor()
		{
			this.foreHiColor = Color.Empty;
			OnForeHiColorChanged(EventArgs.Empty);
		}

		protected bool ShouldSerializeForeHiColor()
		{
			return (this.foreHiColor != Color.Empty);
		}

		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get{ return commandHolder; }
			set
			{
                // Reassigning the same holder does nothing. A new non-null holder is also ignored
                // when the current holder is a child of it, so a nested holder is kept.
                if ( value != commandHolder )
                {
                    if ( commandHolder != null && value != null && commandHolder.IsChildOf( value ) )
                        return;
			        commandHolder = value;
                    ((IBarHost)this).Rebuild();
                }
			}
		}

		internal CommandLinkList InternalVisibleLinks
		{
			get{ return bar; }
		}

		[C1Description("C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[C1Category("Behavior")]
		public CalviNixLinks CommandLinks
		{
			get{ return items; }
		}

		[C1Category("Appearance")]
		[C1Description("C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		[DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get{ return imageBackByImageBar; }
			set
			{
				imageBackByImageBar = value;
				// The flag affects drawing only through the color table, so the table is refreshed
				// at once.
				colors.Refresh();
			}
		}
		
		[DefaultValue( true )]
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
		public bool Wrap
		{
			get{ return adapter.WrapEnabled; }
			set
			{
				// After changing wrap mode, the adapter is deactivated and the menu repainted, so
				// links are laid out again on the next paint.
				adapter.WrapEnabled = value;
				this.adapter.Deactivate();
				Invalidate();
				OnWrapChanged(EventArgs.Empty);
			}
		}

		[C1Description("C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool CanMerge
		{
			get{ return canMerge; }
			set
			{
				canMerge = value;
				OnCanMergeChanged(EventArgs.Empty);
			}
		}
	
		public override Font Font
		{
			get
			{
				// Example: with no font ever assigned, the getter returns
				// SystemInformation.MenuFont even though base.Font holds the ambient font.
				if ( customFont )
				{
					return base.Font;
				}
				else
				{
					return SystemInformation.MenuFont;
				}
			}
			set
			{
				base.Font = value;
				// Assigning null clears customFont, so the getter returns to the system menu font.
				this.customFont = (value != null);

				// After a font change, SetAllVisibility(false) is called on the links and the
				// adapter is deactivated.
				this.CommandLinks.SetAllVisibility(false);
	
				this.adapter.Deactivate();
			}
		}
		

		public override void ResetFont()
		{	
			base.ResetFont();
			
			// Clears the flag so the getter reports the system menu font again, and
			// ShouldSerializeFont returns false.
			customFont = false;
		}
		protected bool ShouldSerializeFont()
		{
			return customFont;
		}
		/// <summary>
		/// Hides the base property so the getter can fall back to the color table default, then to
		/// SystemColors.Menu. The setter also writes base.BackColor, which raises
		/// OnBackColorChanged.
		/// </summary>
		public new Color BackColor 
		{ 
			get
			{ 
				if ( backColor != Color.Empty )
				{
					return backColor; 
				}
                if ( this.colors != null )
                {
                    return this.colors.DefaultBackColor;
                }
                return SystemColors.Menu;
			}
			set
			{ 
				backColor = value; 
				base.BackColor = value;
			}
		}
		
		public override void ResetBackColor()
		{		
			// The field is cleared before the base reset, so the getter already returns the
			// default when change handlers run.
			backColor = Color.Empty;
			base.ResetBackColor();
		}
		protected bool ShouldSerializeBackColor()
		{
			return (backColor != Color.Empty);
		}
		[C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ShowToolTips
		{
			get{ return showTooltips; }
			set{ showTooltips = value; OnShowToolTipsChanged(EventArgs.Empty);}
		}
		
		[C1Description("C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool CloseMoreOnItemClick
		{
			// The value is only stored here; nothing in this class reads it.
			get{ return closeMoreOnItemClick; }
			set{ closeMoreOnItemClick = value; }
		}

		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Bindable(BindableSupport.No)]
		public override string Text
		{
			get{ return base.Text; }
			set{ base.Text = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler TextChanged
		{
			add{ base.TextChanged += value; }
			remove{ base.TextChanged -= value; }
		}

		/// <summary>
		/// Creates the MDI system-menu controller only once. Later calls keep the existing
		/// instance.
		/// </summary>
		internal void EnsureMoreMenu()
		{
			if ( mdiSysMenu == null )
			{
				mdiSysMenu = new MdiSysMenuController( this );
			}
		}

		internal MdiSysMenuController MoreMenuInstance
		{
			get{ return mdiSysMenu; }
		}

		internal void RefreshMoreMenu()
		{
			// The toolbar is laid out only when the controller exists, has a toolbar and is
			// attached.
			if ( mdiSysMenu == null || !mdiSysMenu.HasToolBar || !mdiSysMenu.IsAttached )
				return;
			mdiSysMenu.LayoutToolBar();
		}

		/// <summary>
		/// Despite its name, this returns the controller's ToolBarWidth, or 0 when no controller
		/// has been created.
		/// </summary>
		internal int MoreMenuCount
		{
			get
			{
				if ( mdiSysMenu == null )
					return 0;
				return mdiSysMenu.ToolBarWidth;
			}
		}

		/// <summary>
		/// masterParent must be non-null here, and every caller checks this. Callers run
		/// ShutdownMasterForm first, so handlers are not subscribed twice.
		/// </summary>
		void InitMasterForm()
		{
			masterParent.Resize += new EventHandler(OnMasterResize);
			masterParent.Layout += new LayoutEventHandler( OnParentLayout );
		}
	}
}
