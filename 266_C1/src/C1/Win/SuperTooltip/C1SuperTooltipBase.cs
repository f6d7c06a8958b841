using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using C1.Framework;
namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// Base class of C1SuperTooltip tool.
	/// </summary>
	[ToolboxItem(false)]
	public class C1SuperTooltipBase : System.ComponentModel.Component
	{
        #region Fielda

        private Hashtable _tooltips = new Hashtable(); // childControl = toolTip(string)
        private const string PARAM_DELAY_IS_NEGATIVE = "Delays cannot have negative values.";
        private TooltipWindow _tooltipWindow = null;
		private bool _showAlways = false;
        private System.Windows.Forms.Form _parentForm = null;
        private System.Windows.Forms.Timer _autoTimer = null;
        private System.Windows.Forms.Timer _hideTimer = null;
        private DateTime _tMove = new DateTime(); // last mouse move time
        private DateTime _tHide = new DateTime(); // last hide time
        private DateTime _tShow = new DateTime(); // time the popup was armed
        private Control _ctrlPopup = null; // current popup control
        private ToolStripItemHost _showHost = null; // host used by Show for an unregistered item
        private Point _ptLastHide = new Point(); // point where last hide occurred
		private bool _isRtl;
		private ImageCollection _images;
		private int _automaticDelay = 500;
		private int _autoPopDelay = 5000;
		private int _initialDelay = 500;
		private int _reshowDelay = 100;

		// location passed when the tooltip is not placed at the cursor
		internal static Point offscreenPoint = new Point(-1000, -1000);
		
		/*
         * Tooltip Positioning
		 * --------------------
		 * _automaticDelay = 500 (duration that your pointer must remain on the control before the ToolTip window appears)
		 * _autoPopDelay = 5000 (length of time the ToolTip window remains visible if the pointer is stationary)
		 * _initialDelay = 500 (length of time that must pass before (another) ToolTip window appears)
		 * _reshowDelay = 100 (length of time it takes for subsequent ToolTip windows to appear as the pointer moves from one control to another)
		 * 
		 * If _active changes to false, then we need to call Hide().
		 */

        #endregion

        #region Ctor

        /// <summary>
        /// Creates a new instance of the <see cref="C1SuperTooltip"/> control.
        /// </summary>
        public C1SuperTooltipBase()
        {
            _images = new ImageCollection(this);

            // new window for the actual pops
            _tooltipWindow = new TooltipWindow(this);
            _tooltipWindow.MouseMove += new MouseEventHandler(tt_MouseMove);
			BackgroundImageLayout = BackgroundImageLayout.TileStretch;
			BackgroundGradient = BackgroundGradient.Automatic;
        }


		#endregion

		#region Object Model

		/// <summary>
		/// Specifies under what conditions the tooltip will remain visible if the mouse pointer leaves the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ST.StaysOpenMode", "Specifies under what conditions the tooltip will remain visible if the mouse pointer leaves the control.")]
		[DefaultValue(StaysOpenMode.HoldControl)]
        public StaysOpenMode StaysOpenMode { get; set; } = StaysOpenMode.HoldControl;

		#endregion

		//---

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The tooltips are cleared first, which unhooks the control events while the window
			// and timers still exist.
			if (disposing)
			{
                // Remove the existing tooltips
                RemoveAll();

                // delete tooltip-window
                if (_tooltipWindow != null)
                {
                    _tooltipWindow.Dispose(); 
                    _tooltipWindow = null;
                }

				// Get rid of the timers.

                if (_autoTimer != null)
                {
                    _autoTimer.Dispose();
                    _autoTimer = null;
                }

                if (_hideTimer != null)
                {
                    _hideTimer.Dispose();

                    _hideTimer = null;
                }

                if (_showHost != null)
                {
                    _showHost.Dispose();
                    _showHost = null;
                }
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Active
		/// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1SuperTooltip"/> control
        /// is currently active.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ST.Active", "Gets or sets a value indicating whether the C1SuperTooltip is currently active.")]
        [DefaultValue(true)]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    // Turning the component off hides any visible tooltip at once; turning it on
                    // waits for the next mouse entry.
                    if (!_active)
                    {
                        OndHide();
                    }
                }
            }
        } bool _active = true;

		#endregion

		#region FollowCursor
		/// <summary>
		/// Gets or sets a value indicating whether the tooltip follows the cursor.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("ST.FollowCursor", "Gets or sets a value indicating whether the tooltip follows the cursor.")]
		public bool FollowCursor{ get; set; } = false;

		#endregion

		#region AutomaticDelay

		/// <summary>
		/// Gets or sets the automatic delay for the C1SuperTooltip.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ST.AutomaticDelay", "Gets or sets the automatic delay for the C1SuperTooltip.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(500)]
		public int AutomaticDelay
		{
			get
			{
				return _automaticDelay;
			}

			set
			{
				// An unchanged value returns early, so the derived delays are not reset when the
				// same AutomaticDelay is assigned again.
				if (_automaticDelay != value)
				{
					if (value < 0)
					{
						throw new ArgumentException(PARAM_DELAY_IS_NEGATIVE);
					}
					_automaticDelay = value;
					// Setting AutomaticDelay overwrites the other three delays in a fixed ratio:
					// 500 gives AutoPopDelay 5000, InitialDelay 500 and ReshowDelay 100 (integer
					// division, so 7 gives a ReshowDelay of 1). Those setters run their own
					// negative check, but value is already checked here.
					AutoPopDelay = 10 * value;
					InitialDelay = value;
					ReshowDelay = value / 5;
				}
			}
		}

        /// <summary>
        /// A value indicating whether the tooltip should display ToolTipText of Microsoft's 
        /// <see cref="ListView"/> items or Microsoft's <see cref="DataGridView"/> cells.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ST.UseCellTips", "A value indicating whether the tooltip should display ToolTipText of Microsoft's ListView items or Microsoft's DataGridView cells.")]
        [DefaultValue(false)]
        public bool UseCellTips { get; set; } = false;

        /// <summary>
        /// Determines whether the <see cref="AutoPopDelay"/> property 
        /// should be persisted to the InitializeComponent method.
        /// </summary>
        /// <returns>A boolean value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAutoPopDelay()
        {
            // The ShouldSerialize methods persist a delay only when it differs from the value
            // AutomaticDelay would derive; they must keep using the same ratios as the
            // AutomaticDelay setter, or designer code will drop or duplicate values.
            return (AutoPopDelay != 10 * AutomaticDelay);
        }

        /// <summary>
        /// Determines whether the InitialDelay property 
        /// should be persisted to the InitializeComponent method.
        /// </summary>
        /// <returns>A boolean value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInitialDelay()
        {
            return (InitialDelay != AutomaticDelay);
        }

        /// <summary>
        /// Determines whether the ReshowDelay property 
        /// should be persisted to the InitializeComponent method.
        /// </summary>
        /// <returns>A boolean value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeReshowDelay()
        {
            return (ReshowDelay != AutomaticDelay / 5);
        }
		[C1Category("Behavior")]
        [C1Description("ST.AutoPopDelay", "Gets or sets the period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.")]
        public int AutoPopDelay
        {
            get
            {
                return _autoPopDelay;
            }
            set
            {
                if (_autoPopDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(PARAM_DELAY_IS_NEGATIVE);
                    }
                    _autoPopDelay = value;
                }
            }
        }

		#endregion

		#region ShowAlways

        /// <summary>
        /// Gets or sets a value indicating whether a <see cref="C1SuperTooltip"/> window is
        /// displayed even when its parent control is not active.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ST.ShowAlways", "Gets or sets a value indicating whether a C1SuperTooltip window is displayed even when its parent control is not active.")]
        [DefaultValue(false)]
        public bool ShowAlways
        {
            get
            {
                return _showAlways;
            }
            set
            {
                _showAlways = value;
            }
        }

        #endregion

        #region InitialDelay
		/// <summary>
		/// Gets or sets the time that passes before the tooltip appears.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ST.InitialDelay", "Gets or sets the time that passes before the tooltip appears.")]
        public int InitialDelay
        {
            get
            {
                return _initialDelay;
            }
            set
            {
                if (_initialDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(PARAM_DELAY_IS_NEGATIVE);
                    }
                    _initialDelay = value;
                }
            }
        }

		#endregion
		
		#region ReshowDelay
		/// <summary>
		/// Gets or sets the length of time that must transpire before subsequent tooltip
		/// windows appear as the mouse pointer moves from one control to another.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ST.ReshowDelay", "Gets or sets the length of time that must transpire before subsequent C1SuperTooltip windows appear as the mouse pointer moves from one control to another.")]
        public int ReshowDelay
        {
            get
            {
                return _reshowDelay;
            }
            set
            {
                if (_reshowDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(PARAM_DELAY_IS_NEGATIVE);
                    }
                    _reshowDelay = value;
                }
            }
        }

        #endregion

        //---

        internal Control AnchorControl
        {
            get { return _ctrlPopup; }
        }

        // exposes the TooltipWindow
        /// <summary>
        /// Retrieves the UI Automation item of the tooltip window.
        /// </summary>
        public C1.Win.Accessibility.UiaItem TipWindowUia
        {
            get { return _tooltipWindow.AccessibleItem; }
        }

        /// <summary>
        /// Retrieves the tooltip window.
        /// </summary>
        public Control TipWindow
        {
            get { return _tooltipWindow; }
        }

        // Hooks the visible changed event to the tooltip window
        protected event EventHandler ToolTipWindowVisibleChanged
        {
            add { _tooltipWindow.VisibleChanged += value; }
            remove { _tooltipWindow.VisibleChanged -= value; }
        }

        // exposes the _tooltips to the outside
        /// <summary>Retrieves the current tooltip text of the specified <see cref="System.Windows.Forms.Control"/>.</summary>
        /// <param name="control">Control to get tooltip for.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String GetToolTipInt(Control control)
        {
            if (_tooltips.ContainsKey(control) == false)
                return String.Empty;
            return (string)_tooltips[control];
        }

        // exposes the _tooltips to the outside
        /// <summary>
        /// Retrieves the current tooltip text of the associated <see cref='System.Windows.Forms.ToolStripItem' />.
        /// </summary>
        /// <param name="item">ToolStripItem to get tooltip for.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String GetToolTipInt(ToolStripItem item)
        {
            foreach (Control control in _tooltips.Keys)
                if (control is ToolStripItemHost && ((ToolStripItemHost)control).HostedItem == item)
                    return (string)_tooltips[control];

            return String.Empty;
        }

        // sets a new tooltiptext for the control and/or adds an event
        /// <summary>
        /// Associates tooltip text with the specified control.
        /// </summary>
        /// <param name="control">Control to associate tooltip text with.</param>
        /// <param name="text">Tooltip text to display for the associated control.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetToolTipInt(Control control, String text)
        {
            // CELLTIPS: ListViews and DataGridViews may show the tooltip text of
            //           their items and cells, so they are registered without text too.
            if ((text != null && text.Length > 0) || (UseCellTips && ((control is ListView) || (control is DataGridView))))
            {
                // register event and attach tooltiptext to the control
                if (!_tooltips.ContainsKey(control) && !this.DesignMode)
                {
                    // add event
                    AddEvent(control);

					// Only direct children are hooked here. Grandchildren get hooked later through
					// ControlAdded when they are added after registration.
					foreach(Control item in control.Controls)
						AddEvent(item);
                }
                if (text == null)
                    text = ""; // Empty tooltip, but still use it.
                _tooltips[control] = (string)text;
            }
            else
            {
                // no tooltip, remove it from the list (and remove the events)
                if (_tooltips.ContainsKey(control))
                {
                    if (this.DesignMode == false)
                    {
                        RemoveEvent(control);
						
						foreach(Control item in control.Controls)
							RemoveEvent(item);
                    }
                    _tooltips.Remove(control);
                }
            }

            // show the tooltip right away if the mouse is already over the control
            if (control != _ctrlPopup && control.IsHandleCreated && !control.IsDisposed && CheckMousePosition(control))
            {
                OnMouseOver(control, EventArgs.Empty);
            }

            // popup is visible for this control: refresh it with the new text
            if (control == _ctrlPopup && _tooltipWindow.IsShowing)
            {
                this._tShow = DateTime.UtcNow;
                OndMouseOver();
            }
        }
        // sets a new tooltip text for a ToolStripItem
        /// <summary>
        /// Associates tooltip text with the specified control.
        /// </summary>
        /// <param name="item">ToolStripItem to associate tooltip text with.</param>
        /// <param name="text">Tooltip text to display for the associated control.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetToolTipInt(ToolStripItem item, String text)
        {
            // reuse the host already registered for this item
            ToolStripItemHost host = FindItemHost(item);
            if (host == null && String.IsNullOrEmpty(text))
                return;
            SetToolTipInt(host ?? new ToolStripItemHost(item), text);
            // a host whose text was removed is released, with its handlers on the item
            if (host != null && !_tooltips.ContainsKey(host))
            {
                Hide(host);
                host.Dispose();
            }
        }

		/// <summary>
		/// Clears the tooltips.
		/// </summary>
		public void RemoveAll()
        {
            OndHide();
            // The keys are copied first, because SetToolTipInt(null) removes entries from the
            // table while the loop is running.
            Control[] cControls = new Control[_tooltips.Count];
            _tooltips.Keys.CopyTo(cControls, 0);

            foreach (Control c in cControls)
                SetToolTipInt(c, null);
        }

        // moves the tooltips of the given view to another tooltip component
        internal void TransferToolTips(IView cOwner, C1SuperTooltipBase stt)
        {
            OndHide();
            Control[] cControls = new Control[_tooltips.Count];
            _tooltips.Keys.CopyTo(cControls, 0);

            foreach (Control c in cControls)
            {
                IView view = c as IView;
                bool sameOwner = (view == cOwner);
                if (!sameOwner)
                {
                    // A control that is not the view itself belongs to the view when its Tag is an
                    // Element whose HostControl is that view.
                    C1.Framework.Element e = c.Tag as C1.Framework.Element;
                    if (e != null)
                    {
                        view = e.HostControl as IView;
                        sameOwner = (cOwner == view);
                    }
                }

                if (sameOwner)
                {
                    // The text is read before removal, because removing the entry empties what
                    // GetToolTipInt would return.
                    string text = GetToolTipInt(c);
                    // remove this tooltip and add it again to the other component
                    SetToolTipInt(c, null);
                    stt.SetToolTipInt(c, text);
                }
            }
        }

        internal void RemoveToolTipsForView(IView cOwner)
        {
            OndHide();
            Control[] cControls = new Control[_tooltips.Count];
            _tooltips.Keys.CopyTo(cControls, 0);

            foreach (Control c in cControls)
            {
                IView view = c as IView;
                bool sameOwner = (view == cOwner);
                if (!sameOwner)
                {
                    C1.Framework.Element e = c.Tag as C1.Framework.Element;
                    if (e != null)
                    {
                        view = e.HostControl as IView;
                        sameOwner = (cOwner == view);
                    }
                }

                if (sameOwner)
                    SetToolTipInt(c, null);
            }
        }

		#region BackColor
		/// <summary>
        /// Gets or sets the background color of the tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.BackColor", "Gets or sets the background color of the tooltip window.")]
		[DefaultValue(typeof(Color), "Info")]
		public Color BackColor
        {
			get { return _tooltipWindow.BackColor; }
			set { _tooltipWindow.BackColor = value; }
		}
		#endregion

		#region ForeColor
		/// <summary>
        /// Gets or sets the foreground color of the tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.ForeColor", "Gets or sets the foreground color of the tooltip window.")]
		[DefaultValue(typeof(Color), "InfoText")]
		public Color ForeColor
        {
			get { return _tooltipWindow.ForeColor; }
			set { _tooltipWindow.ForeColor = value; }
		}
		#endregion

		#region Font
		/// <summary>
        /// Gets or sets the default font used to display the tooltip.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.Font", "Gets or sets the default font used to display the tooltip.")]
		[DefaultValue(typeof(Font), "Tahoma, 8.25pt")]
		public Font Font
        {
			get { return _tooltipWindow.Font; }
			set { _tooltipWindow.Font = value; }
		}
		#endregion

		#region Shadow
		/// <summary>
        /// Gets or sets whether the tooltip window should display a shadow.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.Shadow", "Gets or sets whether the tooltip window should display a shadow.")]
        [DefaultValue(true)]
        public bool Shadow
        {
            get { return _tooltipWindow.DropShadow; }
            set
            {
                if (_tooltipWindow.DropShadow != value)
                {
                    // Shape options change the window layout, so any open tooltip is hidden before
                    // the change and is drawn with the new shape the next time it appears.
                    OndHide();
                    _tooltipWindow.DropShadow = value;
                }
            }
        }
		#endregion

		#region Border
		/// <summary>
        /// Gets or sets whether the tooltip window should display a solid border.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.Border", "Gets or sets whether the tooltip window should display a solid border.")]
		[DefaultValue(true)]
		public bool Border
        {
			get
			{
				return _tooltipWindow.ShowBorder;
			}
			set
			{
				_tooltipWindow.ShowBorder = value;
			}
		}
		#endregion

		#region BorderColor
		/// <summary>
		/// Gets or sets whether the color of the border drawn around the 
        /// tooltip when the <see cref="Border"/> property is set to true.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.BorderColor", "Gets or sets whether the color of the border drawn around the tooltip when the Border property is set to true.")]
		[DefaultValue(typeof(Color), "InfoText")]
		public Color BorderColor
        {
			get { return _tooltipWindow.BorderColor; }
			set { _tooltipWindow.BorderColor = value; }
		}
		#endregion

		#region BackgroundImage
		/// <summary>
        /// Gets or sets the background image displayed in tooltip window.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.BackgroundImage", "Gets or sets the background image displayed in tooltip window.")]
		[DefaultValue(null)]
		public Image BackgroundImage
        {
			get
			{
				return this._tooltipWindow.PopupBackgroundImage;
			}
			set
			{
				this._tooltipWindow.PopupBackgroundImage = value;
			}
		}
		#endregion


		#region BackgroundImageLayout
		/// <summary>
		/// Gets or sets the background image layout as defined in the BackgroundImageLayout enumeration.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.BackgroundImageLayout", "Gets or sets the background image layout as defined in the BackgroundImageLayout enumeration.")]
		[DefaultValue(BackgroundImageLayout.TileStretch)]
		public BackgroundImageLayout BackgroundImageLayout 
		{
			get
			{
				return this._tooltipWindow.PopupBackgroundLayout;
			}
			set
			{
				this._tooltipWindow.PopupBackgroundLayout = value;
			}
		}

		#endregion

		#region IsBalloon
		/// <summary>
        /// Gets or sets whether the tooltip is shown in a balloon shape.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.IsBalloon", "Gets or sets whether the tooltip is shown in a balloon shape.")]
		[DefaultValue(false)]
		public bool IsBalloon
        {
			get { return _tooltipWindow.Balloon; }
			set
			{
				if (_tooltipWindow.Balloon != value)
				{
					OndHide();
					_tooltipWindow.Balloon = value;
				}
			}
		}
		#endregion

		#region RoundedCorners
		/// <summary>
		/// Gets or sets whether the tooltip window has rounded corners.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.RoundedCorners", "Gets or sets whether the tooltip window has rounded corners.")]
        [DefaultValue(false)]
        public bool RoundedCorners
        {
			get { return _tooltipWindow.Rounded; }
			set
			{
				if (_tooltipWindow.Rounded != value)
				{
					OndHide();
					_tooltipWindow.Rounded = value;
				}
			}
		}
		#endregion

		#region StripAmpersands
		/// <summary>
        /// Gets or sets whether ampersands in the text should be hidden.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.StripAmpersands", "Gets or sets whether ampersands in the text should be hidden.")]
		[DefaultValue(false)]
		public bool StripAmpersands
		{
			get { return _tooltipWindow.StripHtmlEntities; }
			set
			{
				if (this.StripAmpersands != value)
				{
					OndHide();
					_tooltipWindow.StripHtmlEntities = value;
				}
			}
		}
		#endregion

		#region UseFading
		/// <summary>
        /// Gets or sets whether a fade effect should be used when displaying the tooltip.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.UseFading", "Gets or sets whether a fade effect should be used when displaying the tooltip.")]
		[DefaultValue(true)]
		public bool UseFading
		{
			get { return _tooltipWindow.UseFade; }
			set { _tooltipWindow.UseFade = value; }
		}
		#endregion

		#region Images

		/// <summary>
		/// Gets a collection of images that may be shown in tooltips.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.Images", "Gets a collection of images that may be shown in tooltips.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageCollection Images
        {
			get
			{
				return _images;
			}
		}

		#endregion

		#region BackgroundGradient

		/// <summary>
		/// Gets or sets the background gradient for the tooltips.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ST.BackgroundGradient", "Gets or sets the background gradient for the tooltips.")]
		[DefaultValue(BackgroundGradient.Automatic)]
		public BackgroundGradient BackgroundGradient
        {
			get
            {
				return _tooltipWindow.BackgroundGradient;
			}
			set
			{
				_tooltipWindow.BackgroundGradient = value;
			}
		}
		#endregion

		#region MaximumWidth

        /// <summary>
        /// Gets or sets the maximum width of the tooltips.
        /// </summary>
        [DefaultValue(0)]
        [C1Category("Behavior")]
        [C1Description("ST.MaximumWidth", "Gets or sets the maximum width of the tooltips.")]
        public int MaximumWidth
        {
            get
            {
                return _tooltipWindow.MaxWidth;
            }

            set
            {
                _tooltipWindow.MaxWidth = value;
            }
        }

		#endregion

		#region Opacity

		/// <summary>
		/// Gets or sets the opacity of the tooltips.
		/// </summary>
		[DefaultValue(1.0)]
		[C1Category("Behavior")]
		[C1Description("ST.Opacity", "Gets or sets the opacity of the tooltips.")]
		[System.ComponentModel.TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
		public double Opacity
		{
			get
			{
				return _tooltipWindow.TargetOpacity;
			}

			set
			{
				_tooltipWindow.TargetOpacity = value;
			}
		}

        #endregion

        #region HitTestVisible

        /// <summary>
        /// Gets or sets a value that determines whether the tooltip can be clicked.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("ST.HitTestVisible", "Gets or sets a value that determines whether the tooltip can be clicked.")]
        public bool HitTestVisible
        {
            get
            {
                return _tooltipWindow.HitTestVisible;
            }

            set
            {
                _tooltipWindow.HitTestVisible = value;
            }
        }

		#endregion
		//---

		#region RTL handling
		/// <summary>
        /// Only applicable when the tooltips are targeted for Microsoft's 
        /// <see cref="DataGridView"/> cell tooltips and the <see cref="Control.RightToLeft"/> 
        /// property is set to <see cref="System.Windows.Forms.RightToLeft.Inherit"/>.
		/// </summary>
		/// <returns>Right to Left of the grid.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual System.Windows.Forms.RightToLeft GetPublicRtl() { return RightToLeft.Inherit; }
		
		/// <summary>
		/// Specifies whether the control's contents are right-to-left.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Rtl
		{
			get { return this._isRtl; }
			set 
			{ 
				if (this._isRtl != value)
				{
					this._isRtl = value;
					_tooltipWindow.ReapplyStyle();
				}
			}
		}
		#endregion

		#region Events

		/// <summary>
        /// Occurs before the tooltip is displayed.
		/// </summary>
        [C1Description("ST.Popup", "Fires before the C1SuperTooltip is displayed.")]
        public event PopupEventHandler Popup;

		/// <summary>
        /// Raises the <see cref="Popup"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PopupEventArgs"/> that contains the event data.</param>
		protected void OnPopup(PopupEventArgs e)
		{
			if (this.Popup != null)
				Popup(this, e);
		}

        /// <summary>
        /// Occurs after the user clicks a hyperlink in the tooltip.
        /// </summary>
        [C1Description("ST.LinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")]
		public event C1SuperLabelLinkClickedEventHandler LinkClicked;

		/// <summary>
		/// Raises the <see cref="LinkClicked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SuperLabelLinkClickedEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
		{
			if (this.LinkClicked != null)
				LinkClicked(this, e);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		/// <param name="pt">The position.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, System.Windows.Forms.Control control, System.Drawing.Point pt, int duration)
		{
		    if (_tooltipWindow != null && control != null)
		    {
                // hide existing tooltip
                OndHide();
                if (_hideTimer != null)
                    _hideTimer.Enabled = false;

                // remember the control
                _ctrlPopup = control;

                // hide tooltip after some ms
                if (duration > 0)
                {
                    if (_hideTimer == null)
                    {
                        _hideTimer = new System.Windows.Forms.Timer();
                        _hideTimer.Tick += new EventHandler(OnTimerHide);
                    }
                    _hideTimer.Interval = duration;
                    _hideTimer.Enabled = true;
                }
                
                // popup tooltip
                OndMouseOver(text, control.PointToScreen(pt), true);
			}
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		/// <param name="x">The position.</param>
		/// <param name="y">The position.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, System.Windows.Forms.Control control, int x, int y, int duration)
		{
			Show(text, control, new Point(x, y), duration);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the center of the specified control
        /// for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, System.Windows.Forms.Control control, int duration)
		{
			// The center is computed in client coordinates; Show converts it to screen coordinates
			// with PointToScreen.
			System.Drawing.Point pt = new Point(control.Width / 2, control.Height / 2);
			Show(text, control, pt, duration);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		/// <param name="pt">The position.</param>
		public void Show(string text, System.Windows.Forms.Control control, System.Drawing.Point pt)
		{
			Show(text, control, pt, -1);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		/// <param name="x">The position.</param>
		/// <param name="y">The position.</param>
		public void Show(string text, System.Windows.Forms.Control control, int x, int y)
		{
			Show(text, control, new Point(x, y), -1);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the center of the specified control.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="control">The control.</param>
		public void Show(string text, System.Windows.Forms.Control control)
		{
			System.Drawing.Point pt = new Point(control.Width / 2, control.Height / 2);
			Show(text, control, pt, -1);
		}

        /// <summary>
        /// Hides the tooltip.
        /// </summary>
		public void Hide()
		{
            OndHide ();
		}

		/// <summary>
        /// Hides the tooltip for the specified control.
		/// </summary>
		/// <param name="control">The control.</param>
		public void Hide(System.Windows.Forms.Control control)
		{
			if (this._ctrlPopup == control)
				Hide();
		}

		/// <summary>
        /// Shows the tooltip with the specified text in the specified position for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		/// <param name="pt">The position.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, ToolStripItem item, System.Drawing.Point pt, int duration)
        {
			// The registered host of the item is used when there is one; otherwise a single host
			// is kept for the last shown item.
			Show(text, GetShowHost(item), pt, duration);
		}

		/// <summary>
        /// Shows the tooltip with the specified text in the specified position for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		/// <param name="x">The position.</param>
		/// <param name="y">The position.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, ToolStripItem item, int x, int y, int duration)
        {
			Show(text, GetShowHost(item), x, y, duration);
		}

		/// <summary>
        /// Shows the tooltip with the specified text in the center of the specified
        /// ToolStripItem for the specified duration.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		/// <param name="duration">The duration in milliseconds.</param>
		public void Show(string text, ToolStripItem item, int duration)
        {
			Show(text, GetShowHost(item), duration);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		/// <param name="pt">The position.</param>
		public void Show(string text, ToolStripItem item, System.Drawing.Point pt)
        {
			Show(text, GetShowHost(item), pt);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the specified position.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		/// <param name="x">The position.</param>
		/// <param name="y">The position.</param>
		public void Show(string text, ToolStripItem item, int x, int y)
        {
			Show(text, GetShowHost(item), x, y);
		}

		/// <summary>
		/// Shows the tooltip with the specified text in the center of the specified ToolStripItem.
		/// </summary>
		/// <param name="text">The tooltip text.</param>
		/// <param name="item">The ToolStripItem.</param>
		public void Show(string text, ToolStripItem item)
        {
			Show(text, GetShowHost(item));
		}

		/// <summary>
		/// Hides the tooltip for the specified item.
		/// </summary>
		/// <param name="item">The ToolStripItem.</param>
		public void Hide(ToolStripItem item)
        {
			if (GetHostedItem(this._ctrlPopup) == item)
				Hide();
		}

		// returns the host registered for the item, or null when there is none
		private ToolStripItemHost FindItemHost(ToolStripItem item)
		{
			foreach (Control control in _tooltips.Keys)
				if (control is ToolStripItemHost && ((ToolStripItemHost)control).HostedItem == item)
					return (ToolStripItemHost)control;
			return null;
		}

		// returns the registered host of the item, or a reused host for Show
		private Control GetShowHost(ToolStripItem item)
		{
			ToolStripItemHost host = FindItemHost(item);
			if (host != null)
				return host;

			if (_showHost == null || _showHost.HostedItem != item)
			{
				if (_showHost != null)
					_showHost.Dispose();
				_showHost = new ToolStripItemHost(item);
			}
			return _showHost;
		}

		/// <summary>
        /// Returns the Style of the tooltip. Creates the Style if it does not exist.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Style GetOrCreateStyle()
        {
			return _tooltipWindow.GetStyle();
		}

		/// <summary>
		/// Applies a style to the tooltip.
		/// </summary>
		/// <param name="style">The style.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ApplyStyle(Style style)
        {
			_tooltipWindow.AssignStyle(style);
		}

        /// <summary>Returns the background image for the specified gradient.</summary>
        /// <param name="gradient"><see cref="BackgroundGradient"/> to draw.</param>
        /// <returns>The gradient image, or null if there is none.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public static Image GetGradientImage(BackgroundGradient gradient) 
		{
			// Automatic picks a gradient from the current visual-style color scheme; any other
			// scheme, or none, gives no gradient.
			if (gradient == BackgroundGradient.Automatic) 
			{
				switch (VisualStyleInformation.ColorScheme) 
				{
					case "Metallic": gradient = BackgroundGradient.Silver; break;
					case "NormalColor": gradient = BackgroundGradient.Blue; break;
					case "HomeStead": gradient = BackgroundGradient.Olive; break;
					default: gradient = BackgroundGradient.None; break;
				}//switch
			}//if
			switch (gradient) 
			{
				case BackgroundGradient.Blue: return ResourceLoader.DecodeImage(blueGradientImage);
				case BackgroundGradient.Silver: return ResourceLoader.DecodeImage(silverGradientImage);
				case BackgroundGradient.Olive: return ResourceLoader.DecodeImage(oliveGradientImage);
				case BackgroundGradient.Gold: return ResourceLoader.DecodeImage(goldGradientImage);
				case BackgroundGradient.Vista: return ResourceLoader.DecodeImage(vistaGradientImage);
			}
			// Each call decodes a new Image, so callers own the returned image.
			return null; // BackgroundGradient.None
		}

		#endregion
 
		#region private

        /// <summary>We need to determine if the the contained control is the 
        /// <see cref="TooltipWindow"/> and return true.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTooltipWindow(Control ctrl)
        {
            return ctrl == _tooltipWindow;
        }

        // we need to make a special case for ToolStripItemHost to return only
        // the first one as a ToolStripItem.
        internal static ToolStripItem GetHostedItem(Control ctrl)
        {
            ToolStripItemHost ctrlItem = ctrl as ToolStripItemHost;
            if (ctrlItem == null)
                return null;
            return ctrlItem.HostedItem;
        }

        // setup control events
        private void AddEvent(Control control)
        {
            // Rtl follows the control's RightToLeft only while GetPublicRtl returns Inherit. With
            // several controls registered, the last one set or changed wins.
            if (this.GetPublicRtl() == RightToLeft.Inherit)
            {
                //initially we must check that it is right to left
                Rtl = control.RightToLeft == RightToLeft.Yes;
                control.RightToLeftChanged += new EventHandler(OnRtrChanged);
            }

            control.MouseEnter += new EventHandler(OnMouseOver);
            control.MouseMove += new MouseEventHandler(OnMouseMoved);
            control.MouseDown += new MouseEventHandler(OnMouseDown);
            control.KeyDown += new KeyEventHandler(OnCtrlwKey);
            control.ControlAdded += new ControlEventHandler(OnControlsHost_ControlAdded);
            control.ControlRemoved += new ControlEventHandler(OnControlsHost_ControlRemoved);
        }

        void OnRtrChanged(object sender, EventArgs e)
        {
            if (this.GetPublicRtl() == RightToLeft.Inherit)
            {
                //if the right2left
                Rtl = ((Control)sender).RightToLeft == RightToLeft.Yes;
            }
        }

        // remove control events
        private void RemoveEvent(Control control)
        {
            // rtl support
            control.RightToLeftChanged -= new EventHandler(OnRtrChanged);

            // regular
            control.MouseEnter -= new EventHandler(OnMouseOver);
            control.MouseMove -= new MouseEventHandler(OnMouseMoved);
            control.MouseDown -= new MouseEventHandler(OnMouseDown);
            control.KeyDown -= new KeyEventHandler(OnCtrlwKey);
            control.ControlAdded -= new ControlEventHandler(OnControlsHost_ControlAdded);
            control.ControlRemoved -= new ControlEventHandler(OnControlsHost_ControlRemoved);
        }
        
		private void OnControlsHost_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			AddEvent(e.Control);
		}

		private void OnControlsHost_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			RemoveEvent(e.Control);
		}

        // hide timer tick
        private void OnTimerHide (object sender, System.EventArgs e)
        {
            _hideTimer.Enabled = false;
            OndHide ();
        }

        // cancel if mouse is over new control
        private void OnMouseOver(object sender, EventArgs e)
        {
            // While the tooltip is held open, entering other controls must not replace or hide it.
            if (TrackingMode)
                return;

            // event sender not registered -> search over ctrl parents
            if (_tooltips.Contains(sender) == false)
            {
                // The parent chain reaches null at the top-level control, so the search ends; if
                // no ancestor is registered, sender is kept.
                for (Control c = (Control)sender; c != null; c = c.Parent)
                {
                    if (_tooltips.Contains(c) == true)
                    {
                        sender = c;
                        break;
                    }
                }
            }

            // if new control -> hide old tooltip
            if (sender != _ctrlPopup)
            {
                OndHide ();
                _ctrlPopup = null;
                _ptLastHide = Point.Empty;
            }

            // ignore the event if the mouse has not moved since the last hide
            if (this._active 
                && Control.MousePosition != _ptLastHide)
            {
                // show tooltip if control changed
                Control ctrl = sender as Control;
                if (ctrl != null && _tooltips.ContainsKey(ctrl))
                {
                    // find top parent control
                    Control ctrlParent = GetControlParent(ctrl);
                    if (ctrlParent != null)
                    {
                        // only if the parent has the focus or tooltips are always shown
                        if (ctrlParent.ContainsFocus || _showAlways)
                        {
                            _ctrlPopup = ctrl;
                            _tShow = DateTime.UtcNow;

                            // start popup - event
                            if (_autoTimer == null)
                            {
                                _autoTimer = new System.Windows.Forms.Timer();
                                // A single 10 ms timer drives every delay check; the delays are
                                // measured against the stored UtcNow stamps, so their accuracy is
                                // limited to about one tick.
                                _autoTimer.Interval = 10;
                                _autoTimer.Tick += new EventHandler(OndView);
                            }

                            // restart timer
                            _autoTimer.Enabled = false;
                            _autoTimer.Enabled = true;
                        }
                    }
                }
            }
        }

        // helpfunction: find parent form or parent control contained in list
        Control GetControlParent(Control ctrl)
        {
            // contained in contextmenu -> set to parent control
            if (ctrl is ContextMenuStrip)
                ctrl = ((ContextMenuStrip)ctrl).SourceControl;

            // toolstrip item -> owner form
            ToolStripItemHost ctrlItem = ctrl as ToolStripItemHost;
            Control ctrlMain = ctrlItem != null
                ? ctrlItem.HostRootControl
                : ctrl != null 
                    ? ctrl.TopLevelControl 
                    : null;

            // no top level control -> walk up the parent chain
            if (ctrlMain == null)
            {
                ctrlMain = ctrl;
                while (ctrlMain != null 
                    && ctrlMain.Parent != null)
                    ctrlMain = ctrlMain.Parent;
            }

            // return 
            return ctrlMain;
        }

        // mouse moved
        private void OnMouseMoved(object sender, MouseEventArgs e)
        {
            _tMove = System.DateTime.UtcNow;
            OndMouseMoved();
        }

        // mouse move send from tooltip
        private void tt_MouseMove(object sender, MouseEventArgs e)
        {
            // Movement over the tooltip itself counts as activity only in Hovered mode. In other
            // modes, moving over the tooltip does not extend AutoPopDelay.
            if (this.StaysOpenMode == StaysOpenMode.Hovered)
            {
                _tMove = System.DateTime.UtcNow;
                OndMouseMoved();
            }
        }

        // hide on key down
        private void OnCtrlwKey(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // hide tooltip
            if (_tooltipWindow != null && _tooltipWindow.IsShowing == true)
            {
                // hide neccessary
                if (!IsStayingOpen)
                    OndHide();
            }
        }

        // hide on mouse down
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // hide tooltip
            if (_tooltipWindow != null && _tooltipWindow.IsShowing == true)
            {
                OndHide();
            }
        }

        // hides the tooltip if the parent form gets deactivated
        void OnParentFormDeactivate(object sender, System.EventArgs e)
        {
            if (_tooltipWindow != null && _tooltipWindow.IsShowing == true)
            {
                if (_showAlways == false && !IsStayingOpen)
                {
                    OndHide();
                }
            }
        }

        // hide on form closed
        void OnParentFormClosed(object sender, EventArgs e)
        {
            if (_tooltipWindow != null && _tooltipWindow.IsShowing == true)
                OndHide();
        }

        // generic timer tick (ms)
        private void OndView(object sender, System.EventArgs e)
        {
            
			if (_tooltipWindow == null)
                return;

            // if visibile -> look for direct mouse move (before _tMove is compared)
            if (_tooltipWindow.IsShowing)
            {
                // Checking the mouse position first lets a tooltip that the pointer has left be
                // hidden before the auto-pop comparison uses _tMove; the second Shown test stops
                // the rest of the tick from acting on a window that was just hidden.
                OndMouseMoved();
                if (_tooltipWindow.IsShowing == false)
                    return;
            }

            // visible -> check automatic delay
            if (_tooltipWindow.IsShowing)
            {
                TimeSpan span = DateTime.UtcNow.Subtract(_tMove);
                // _tMove is reset on each mouse move over a registered control and when the window
                // is shown, so AutoPopDelay counts from the last movement; a pointer that keeps
                // moving keeps the tip open.
                if (span.TotalMilliseconds >= _autoPopDelay)
                {
                    OndHide();
                    return;
                }
            }

            // join control move -> move tooltip
            if (_tooltipWindow.IsShowing
                && this.FollowCursor)
            {
                _tooltipWindow.Location = GetPosition();
            }

            // CELLTIPS: the tooltip text follows the item or cell under the mouse;
            //           if there is no text at all, the tooltip is hidden.
            if (_tooltipWindow.IsShowing && UseCellTips)
            {
                string strToolTip = this._this_ToolTip; // default

                ListView tLV = this._ctrlPopup as ListView;
                if (tLV != null)
                    strToolTip = GetListViewTooltip(tLV);
                else
                {
                    DataGridView tDGV = (this._ctrlPopup as DataGridView);
                    if (tDGV != null)
                        strToolTip = GetDataGridTooltip(tDGV);
                }


                // tooltip should be removed
                if (strToolTip == null)
                {
                    OndHide();
                    return;
                }

                // An empty cell text keeps the current text. Changing the text also moves the
                // window to the pointer so it follows the cell under it. A null text, meaning no
                // tooltip registered, hides the window.
                if (strToolTip != _tooltipWindow.Text && strToolTip != "")
                {
                    // Adjut the Location to the mouse change.
                    _tooltipWindow.Text = strToolTip;
                    _tooltipWindow.Location = GetPosition();
                }
            }

            // invisible but should be visible
            if (_ctrlPopup != null && !_tooltipWindow.IsShowing)
            {
                // get the automatic delay
                TimeSpan tSpan = DateTime.UtcNow.Subtract(_tHide);
                // Reshow rule: if less than ReshowDelay ms have passed since the last hide, the
                // short ReshowDelay applies, otherwise the full InitialDelay. With the defaults,
                // moving to another control 60 ms after a hide shows the tip 100 ms after arming
                // instead of 500 ms.
                int delay = tSpan.TotalMilliseconds >= _reshowDelay ? _initialDelay : _reshowDelay;

                // The delay counts from _tShow, the moment OnMouseOver armed this control, not
                // from the last mouse move, so moving inside the control does not postpone the
                // popup.
                tSpan = DateTime.UtcNow.Subtract(_tShow);
                if (tSpan.TotalMilliseconds >= delay)
                {
                    // CELLTIPS: All we need to do here is get the tooltiptext from either a DataGridView or a ListView
                    if (UseCellTips)
                    {
                        // ListView and DataGridView take the text of the item or cell under the
                        // pointer. Without FollowCursor the offscreen point is passed as the
                        // anchor.
                        ListView tLV = this._ctrlPopup as ListView;
                        if (tLV != null)
                        {
                            if (this.FollowCursor)
                                OndMouseOver(GetListViewTooltip(tLV), GetPosition(), false);
                            else
                                OndMouseOver(GetListViewTooltip(tLV), offscreenPoint, false);
                            return;
                        }
                    }

                    if (UseCellTips)
                    {
                        DataGridView tDGV = (this._ctrlPopup as DataGridView);
                        if (tDGV != null)
                        {
                            if (this.FollowCursor)
                                OndMouseOver(GetDataGridTooltip(tDGV), GetPosition(), false);
                            else
                                OndMouseOver(GetDataGridTooltip(tDGV), offscreenPoint, false);
                            return;
                        }
                    }

                    // ok, now do the same thing
                    if (this.FollowCursor)
                        OndMouseOver(this._this_ToolTip, GetPosition(), false);
                    else
                        OndMouseOver();
                }
            }
        }

        // Grabs the ListView's item's ToolTipText in focus.
        private string GetListViewTooltip(ListView tButton)
        {
            string T = this._this_ToolTip;

            Point tP = tButton.PointToClient(GetPosition());
            ListViewItem ltvItem = tButton.GetItemAt(tP.X, tP.Y);
            // this position is over an item.
            if (ltvItem != null)
                T = ltvItem.ToolTipText;

            // An item without ToolTipText falls back to the control's registered text, which may
            // itself be empty.
            if (T != "")
                return T;

            return this._this_ToolTip;
        }

        // Grabs the DataGridView HitTestInfo cell type and determines what tooltip to put there.
        private string GetDataGridTooltip(DataGridView tButton)
        {
            string T = this._this_ToolTip;

            Point tP = tButton.PointToClient(GetPosition());
            DataGridView.HitTestInfo cursor = tButton.HitTest(tP.X, tP.Y);
            int C = cursor.ColumnIndex;
            int R = cursor.RowIndex;

            switch (cursor.Type)
            {
                // A cell without its own text falls back to the column's ToolTipText. Only HitTest
                // results of these types index Rows and Columns, so R and C are valid whenever
                // they are used.
                case DataGridViewHitTestType.Cell:
                    if (tButton.Rows[R].Cells[C].ToolTipText != "")
                        T = tButton.Rows[R].Cells[C].ToolTipText;
                    else
                        T = tButton.Columns[C].ToolTipText;
                    break;

                case DataGridViewHitTestType.ColumnHeader:
                    T = tButton.Columns[C].HeaderCell.ToolTipText;
                    break;

                case DataGridViewHitTestType.RowHeader:
                    T = tButton.Rows[R].HeaderCell.ToolTipText;
                    break;

                case DataGridViewHitTestType.TopLeftHeader:
                    T = tButton.TopLeftHeaderCell.ToolTipText;
                    break;

                default:
                    T = this._this_ToolTip;
                    break;
            }

            if (T != "")
                return T;

            return this._this_ToolTip;
        }

        /// <summary>The direct control tooltip show.</summary>
        private void OndMouseOver()
        {
            OndMouseOver(this._this_ToolTip, offscreenPoint, false);
        }

        private Point GetPosition()
        {
            // The anchor is set half a font height below the pointer, so the tooltip does not sit
            // directly under the cursor.
            return new Point(
                Control.MousePosition.X,
                Control.MousePosition.Y + this.Font.Height / 2);
        }
        // main action in TIptimer (event)
        // called when control changed, mouse moved
        private void OndMouseOver(String text, Point pt, bool forced)
        {
            if (!this.DesignMode)
            {
                // A forced show, which comes from the public Show methods, skips the active, hover
                // and context-menu checks, so it displays even when Active is false or the pointer
                // is elsewhere.
                if (forced == false)
                {
                    if (!(this._active)     // inactive
                        || _ctrlPopup == null   // no control
                        || text == null)	    // no text
                    {
                        OndHide();
                        return;
                    }

                    // if the mouse is not over the popup's control, hide it 
                    if (CheckMousePosition(_ctrlPopup) == false)
                    {
                        OndHide();
                        return;
                    }

                    // remove tooltip if click on contextMenu 
                    if (_ctrlPopup.ContextMenuStrip != null
                        && _ctrlPopup.ContextMenuStrip.SourceControl == _ctrlPopup
                        && _ctrlPopup.ContextMenuStrip.Visible)
                    {
                        OndHide();
                        return;
                    }
                }

                #region **Form Events**

                // register main form events
                Form frm = GetControlParent(_ctrlPopup) as Form;
                // Form handlers move to the form of the current popup control; the old form's
                // handlers are removed first so a form is never subscribed twice. Moving the form
                // or clicking it hides the tooltip through the same handler used for FormClosed.
                if (frm != _parentForm)
                {
                    // remove events, reset parent form
                    if (_parentForm != null)
                    {
                        _parentForm.Deactivate -= new EventHandler(OnParentFormDeactivate);
                        _parentForm.FormClosed -= new FormClosedEventHandler(OnParentFormClosed);
                        _parentForm.Move -= new EventHandler(OnParentFormClosed);			// Move
                        _parentForm.MouseDown -= new MouseEventHandler(OnParentFormClosed);	// MouseDown
                    }

                    // set new parent form, set events
                    _parentForm = frm;

                    // new events
                    if (_parentForm != null)
                    {
                        _parentForm.Deactivate += new EventHandler(OnParentFormDeactivate);
                        _parentForm.FormClosed += new FormClosedEventHandler(OnParentFormClosed);
                        _parentForm.Move += new EventHandler(OnParentFormClosed);			// Move
                        _parentForm.MouseDown += new MouseEventHandler(OnParentFormClosed);	// MouseDown
                    }
                }

                #endregion

                // The text is trimmed before the emptiness test, so text made only of whitespace
                // shows no tooltip and does not raise Popup.
                if (text != null)
                    text = text.Trim();

                // show the tooltip text if a control was found
                if (!String.IsNullOrEmpty (text))
                {
                    // fire popup service
                    PopupEventArgs evt = new PopupEventArgs(frm, _ctrlPopup, pt, text);
                    OnPopup(evt);

                    // only show if the event was not cancelled and there is text.
                    if (!evt.Cancel && !String.IsNullOrEmpty(evt.Text))
                    {
                        if (forced || _ctrlPopup != null)
                        {
                            _tooltipWindow.AnchorPoint = evt.GetAnchor();
                            _tooltipWindow.Text = evt.Text;
                            _tooltipWindow.IsShowing = true;
                            // Showing counts as a movement, so AutoPopDelay starts from the moment
                            // of display.
                            _tMove = DateTime.UtcNow;
                            return;
                        }
                    }
                    OndHide();
                }
            }
        }

        // checks the MousePosition & c1SuperTooltipForm.Bounds
        private void OndMouseMoved()
        {
            // if the form is currently visible and the mouse is off that form, hide the tooltip
            if (_ctrlPopup != null
                && _tooltipWindow != null 
                && _tooltipWindow.IsShowing == true 
                && !TrackingMode
                && CheckMousePosition(_ctrlPopup) == false)
            {
                OndHide();
            }
        }

        // checks if the mouse is over the control, the tooltip or the area between them
        private bool IsMouseOverControlOrTooltip(Control ctrl)
        {
            if (this._tooltipWindow == null)
                return false;

            // is the mouse over the contrl?
            Rectangle rc = GetControlBounds(ctrl);
            if (rc.Contains(Control.MousePosition))
                return true;
            // when the tooltip is not visible, the other must not be tested
            if (!_tooltipWindow.IsShowing)
                return false;

            // is the mouse over the tooltip window?
            bool bResult = _tooltipWindow.Bounds.Contains(Control.MousePosition);
            if (bResult)
                return true;

            // Ok, so we need to see if we are far enough away from the position of the tooltip
            // by see if the two rectangle intersect. If the mouse in in both this will work.
            if (rc.IntersectsWith(_tooltipWindow.Bounds))
                return false;

            // calc the rectangle of the area between the rectangles
            int nX;
            int nY;
            int nW;
            int nH;

            Rectangle rWin = _tooltipWindow.Bounds;
            // The gap rectangle spans horizontally from the leftmost left edge to the right edge
            // of the other rectangle, and vertically from the bottom of the upper rectangle to the
            // top of the lower one. Example: control at y 0-20 and tooltip at y 30-60 give a band
            // at y 20 with height 10, so crossing that band does not close the tooltip.
            if (rc.X < rWin.X)
            {
                nX = rc.X;
                nW = rWin.Right - nX;
            }
            else
            {
                nX = rWin.X;
                nW = rc.Right - nX;
            }

            if (rc.Y < rWin.Y)
            {
                nY = rc.Bottom;
                nH = rWin.Top - nY;
            }
            else
            {
                nY = rWin.Bottom;
                nH = rc.Top - nY;
            }

            Rectangle rMouse = new Rectangle(nX, nY, nW, nH);
            return rMouse.Contains(Control.MousePosition);
        }

        // returns the bounds of the control in screen coordinates
        // (It must be implemented location dependent)
        private Rectangle GetControlBounds(Control ctrl)
        {
            Rectangle rctScreen;

            ToolStripItem itemStrip = GetHostedItem (ctrl);
            if (itemStrip != null)
            {
                // A disposed or ownerless item yields an empty rectangle, so no mouse position
                // counts as inside it.
                if (itemStrip.IsDisposed || itemStrip.Owner == null)
                    return Rectangle.Empty;

                // toolstrip item -> rect of the item
                rctScreen = itemStrip.Bounds;
                // get the absolute coordinates
                rctScreen = itemStrip.Owner.RectangleToScreen(rctScreen);
            }
            else
            {
                // normal control -> control's rect
                rctScreen = new Rectangle(Point.Empty, ctrl.Size);
                // convert it to screen coordinates
                rctScreen = ctrl.RectangleToScreen(rctScreen);
            }

            // return the rectangle
            return rctScreen;
        }

        // checks if the mouse is inside (in a control, or a toolstripitem)
        // the StaysOpenMode is considerated
        private bool CheckMousePosition(Control ctrl)
        {
            if (ctrl.IsDisposed)
                return false;
            if (this.DesignMode)
                return false;
            if (this.StaysOpenMode == StaysOpenMode.Hovered)
                return IsMouseOverControlOrTooltip(ctrl);
            return GetControlBounds(ctrl).Contains(Control.MousePosition);
        }

        // hide tooltip
        private void OndHide()
        {
            // Clearing _ctrlPopup first means the next OnMouseOver treats any control as new. The
            // hide time and position are recorded only when a window was actually visible, and
            // they drive the reshow delay and the no-move suppression.
            _ctrlPopup = null;

            // stop timer forInnerTick (after 10 ms)
            if (_autoTimer != null && _autoTimer.Enabled)
                _autoTimer.Enabled = false;

            // stop the hide timer of an earlier Show, so it cannot hide the next tooltip
            if (_hideTimer != null)
                _hideTimer.Enabled = false;

            // hide window
            if (_tooltipWindow != null && _tooltipWindow.IsShowing == true)
            {
                _tooltipWindow.IsShowing = false;
                _tHide = DateTime.UtcNow;
                _ptLastHide = Control.MousePosition;
            }
        }

        // returns the tooltip-text
        private string _this_ToolTip
        {
            get
            {
                if (_ctrlPopup == null)
                    return null;
                return (string)_tooltips[_ctrlPopup];
            }
        }

        // parent form of the current popup control
        internal System.Windows.Forms.Form OwnerForm
        {
            get { return _parentForm; }
        }

        /// <summary>
        /// Returns whether the tool is in tracking mode currently.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool TrackingMode
        {
            // Tracking requires a visible tooltip whose stay-open condition currently holds. While
            // it is true, entering other controls and leaving the control are ignored.
            get { return _ctrlPopup != null && _tooltipWindow != null && _tooltipWindow.IsShowing && this.IsStayingOpen; }
        }

        internal bool IsStayingOpen
        {
            get
            {
                // Staying open requires HitTestVisible, since the pointer can only be used on the
                // tooltip if it accepts the mouse. Hovered is false here because Hovered works
                // through the extended mouse area instead. Unknown modes fall back to holding
                // Control.
                if (!HitTestVisible)
                    return false;
                
                switch (this.StaysOpenMode)
                {
                    case StaysOpenMode.Never:
                    case StaysOpenMode.Hovered:
                        return false;
                    case StaysOpenMode.HoldControl:
                        return ((Control.ModifierKeys & Keys.Control) == Keys.Control);
                    case StaysOpenMode.HoldAlt:
                        return ((Control.ModifierKeys & Keys.Alt) == Keys.Alt);
                    case StaysOpenMode.HoldShift:
                        return ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
                    case StaysOpenMode.Always:
                        return true;
                    default:
                        return ((Control.ModifierKeys & Keys.Control) == Keys.Control);
                }
            }
        }
        #endregion

		#region Gradient images

		// PNG images of the background gradients, base64 encoded.
		private static string blueGradientImage = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAABydJREFUaEPtVmlzFUcMnPz/HxeucCaAbbDBBza+wOTDpqWWejTz9mGgKhRVmBLjVqu7NbvPNvxx/e/SfvgPzD9c7YedduWfYb5ae7qfsnn16f6/zV8We9Qv5bOsGG+7vwkfqL2iszCWQrMDTOPaQ4QUchYbQvX8bdjgeVGJtc14kAzyKi8sB7ptqHVPF9DMlfbMvElnU8Qr6An75rydX7vUZaYOl+cjfFlimvo0M8xFUEhkIB91WoO2VSmzazxbVQ0CaWZ5hHXDnnWzXN7EAyrLN/vAilirhB1cubleJM2K4HiKqOll2i6mhaPuYlwFMRgWFsQL4yoLyizTKcgBDSyubKQktdTqyanSpbfNtNEjoLh5mmu4IM2FDcM3MG7+bHV+Y7XVCQ2VrqGyqa+zINPA3HNv7cwI24yeszgBxrvYnpxyB+OaUmdnTcxoRVDc8Pejr4q6mdueXmS0NHxRKajGCRNUfZiN/bSespkezCduhq04B8xVLpgWgG8cnBVRZClxAmVNmGMbUihlItvPcdZQysxMkUpO3kgRXBAyf5Y2OUO6kbi5AEw7u16soOY5gtOJGVvbbIrr5dRLGwInM6WYGJspApKZOrY2LafJyqhF45T2h3O8VCcz1zbX+nC9oMQQ17OLeW3NZufVcnpl09U4kE3jKeIDnLDBnH6mWJG5Wlo0FCV7UjDIk8mWEc1mLsUpwCDzTCBbigczDbF2I5GGWm2TOrmcRSsMNx9XqWNjWK44xultAGcMm1mzHMNMf5zFHyk5MjPV1cPsyq8wl35t1tEWEPzVLAAfZiqOLtYjlFt3ALdjN1gliLugZXGaGu3AqIE9rKJNTP9FyrK1a5OlfwJq4wrV73ozr9qGVZnLOG1q0Z8Hq/EANqfOtEN8OV/e6/RgtO+5hLxwMtQ0szliBG2qHp2hkgGYuavl/zbg5lLvbmtN8DEsDQj9O57pJAgSI6oJHFPcwukDUlFkVBkXyzbNBykFMJzLg2dbqqmhIWyj6OC883VBOzhbrGgT4GYfIX3QFFnbrwbiErf/cUEN6WeLLGG2Xh4fs0haBBkPIkCZeWu5J9RrMjO/HQdoKxP4dGVHC2nO2Nbax+i0x9kIresbv4TaRTaTwnVs7emIc2pm1puiC9JF5GNaAMim2bcArYEYZeZqW21JbpabP2RRgVang73q5NT5tueNnVmQkiTPEUmJrcW1SYViBDJIM4Ew72ZEjE+W3ZMIlUEaAJabIc2+AvIQDCRbHzVu0BiGiKOTV8j0UGZr5h1XRCmYCkzL2WXcTCdOFse1FS9SwMw7x1bVQ4YjXS2UJbqF7nh5TdZtwq8ZkXxMncSo4a9KQVxrPE4CVWFandnOrAnX1q7jMt98ZOgVbcBHiZVVBCFzfWPzavRLUXNBWiE6020znbbQ2S6SNKNN6TK6WiTRuaVeTrw7QbY6IMZp4LDgJCUYzMEehnMQFTJyM6u91AyApT3b2tS4+XD5B3Vkp/xsg2HcpDlcGhUUCW+2q6NuruPA74e4LkjezWiy//twsfIWgFMDOL2kB9nU28xt4STIk1l95LlmRr1gsI9fZISAQjtwfQtb3opZisN0myDML9652k85aVMxrmYB22ZmwzwX1dv5ptlzitwQOJnnU4ongmzQ4Yupi0cMo5Vl4mQA3Hxg1C1VNIxzM9g187NUAAiH0vUg03ywPEOBckARPXaS1B1dAKaFJ200h21MjFGm2+ZKfQ1P6b6gPfUknE/37SSup414BcqIXWybzeaNItByHHzmkpSldaciCMpFerQWcPOTGi/bFKTb7S9PiqahYSFpwlgYo9Ejf3v6tntMOrXp54iPox2tq79iqxGDeX95PMZH3MaNIKMy9G+XZujt8hhSls+i2GKajxMyCszsMzs3gfhMr7lpptPrr4JFbgO+GfWmnB6hwojYoinLtlWdzSB1dSiq082mpwzPrL4DijJlhee93tAsnVOP0vyojAzX0L4ZhrJHngqIp7Oh31a8Eaer2K4d472eEmRhHlVMy96Sm3P2MAe6zsPRZoJkzEwDRCqN5aTH2jxtc/d4CsdVJ1IjRqMt5ro5L8Jns6zCBMbnXG9reLz/PC0L+uYHyRLgFDP4d4dX06QjGGo3IkRaEPzOo+LaD6irp4JAprrey8wYdA91KvhpK2YxcJl5UNR2NaWku5k3LOz9DUym8nHtmU0RpPf3zCBPgNzUFDkp6JlKt6PYzNU/q3eGtdM0zPd34pEiyz0g+8mWTFYLamS7qPD30n/PU9DGZutzVcc10dV9rY98s9vgYTZOZlNKXmeInWlxh+IJqTx5yZ6YIzNvVlyE+4ug3is2D2bemfe8rdY332qj4Lc3/3nb651e5G//wr7xG0uyuxf2K36HrX7b331Uv+JHtfoDd/dR3X1Ut/4m/l2+Seovs/7M3/sv+93/hr7zR+ruhf3kF/YfmMxTVlV+T0MAAAAASUVORK5CYII=";
		private static string silverGradientImage = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACTtJREFUaEPFWulaW7kS1H3/lwx4xYBZTTJZyO1auqVzbAI4PyKETnV1VbWcbyYJdv73+/fvdvYK89mrne3Elf+9+XW8wqSY3s0tPtrvLnwN+KoaKIFLZVCSq72GCJsNu6vtKIsZx28D/YLBL4fsOdh30QOmnKGJnhw0lu/gyhHm88UMV43XbB+N9W2o2ziUg3XIhclyHK/MKkEN0p1s7rf+Q1a9shqjycfr1683GkWHoP16TRmfx55gehLUUZlohLE6p7geNQlVlNUwU+mMrMQ4Nw28sgbxO66dk8ufFEfkjRQku8yvYZ4tRfVVo/zaxl77OXd/osbkn/GFU986uAoNEwTjjN1+/ZQDpTXqKPNnkH4Qd2UUTS4HDPrgVGkQZQpkQazXLMbjJJC2RxA6QSwnn1qypYjSPHrr5xvm05Fztv0Ag4MgHj+AXBSVtlSrr8nhsIUAJZ9GzuQIhuOIqqH0coZm22wdxKkiZHRMZgyXocoaAlxezXbZvqew3+AYWTzc8sePMLauZAw4HwG/ixtXMdHjZNssjQq7G5NQrN1o69pAoeaijbVCiGpESQDapMoARTiXT8cqKZfMH142+tG+/wcnD594/icCTEAXYnv5vckrRUl7ljuyZGGhzJoULYCEJEWYz2wz8QumZtqtNamGYo0noH1jqfN4zfhZ2UYfeuw7MfG3IL7ZCJyCmPwt+PguACUUYskPmWpJHJNrgXTQBHQBuoNBk7G+cveLDKFT2N3NPjlzDdhw1lXZaPr6NR5x8AK+AlFhA6q+xoLnayPyFxU6tBxpAx9o6RGTM8lyWXJVTN6tQqlrL4MroMoiZ92pVteG5CUObgChysnEaIqW+CUmm3qJFaxOAWBKRdGUAmBcu0vT0oPkyVH0O5Xm6TrM6jdKyRoeh/h6OdgXhSp+kURtqjNBNWsOXGmwOpQk7QQG5dDDAZNlpEgPCag5HJ6zUfG2vBzasxSZ4KDDyzNs2PR7MQjJarXkXQ862mLRrVMHNpnGB47cMsgloBQb1FIVZktt7jESlZbYJVvPh/b0fHh6fo5ThBYZ7L5oM8PrBA6zqSd2bHsSKU4oMKoxt4ElKUCJhdCZVZA2/Xy0Rwvce5TcQiAzHg5nWTT5yXWOyohuliB4tp4FmuvHp8dYCppttOSRAKeUMKOWwt/G8gzeXuZkTHx8iM3ZnJ+gajKhmXWbnamnorsROnh6SQ3M0X+gxL0sKzCIugw0qHG0B6yAPNEQFGaZJJ/Js5D54d4uGITvnei0SiEPRQCbS3I/iI0nWY8VGt32cB+nv++1VPP0k0B4aD40KNJAaI9ohfVQQQ17uA8z0J0VFTSklPr+PmVObHc1AD1sLeHZFl9dmO+w4hwaIOQkYAuoGFaNtjQ7goQXnTOBsu7vYnJ2B/2+Y7T3sFu3502D2d/dt9Bpg0rPSIorwahp+301AkIlpjAYl/sUG4SZaL+/3d/FttMko2CmyotZFHAybFhx3rJxC86ewMz1jDGmwTDd1VaiQwdNkWG+zU1dFNKBVWuent19C8ENRLJB34FLdaeLTIOT/hsKAGhPsC8ButOQmHwj3biVUFmhwFeyUJLB5CwG/00lBhKG3oCUzDfXFKDHhTLI29trMDKBtIw2duM1m3U2RRmTWXIqNL4rqFWD4Lrroox68I/zJWtSTJ3XSTILggwlIomnzTtUqGPteLqUrXrQVInJ17vrmzDTj4YAI3BGV5qMhEAbZq309x7I3YSnLLg077jAmeo9MkPZNeR31+0KD7ivmAA0rOiSt+jq+hqlVHFt2sqfPgooFUhN4LwoJqN3aouvcyw9bLdrdF71M4pgSDm0QHDVJW7bNG93V7FjbeFUHAGLbfAKdTIejWwYuAGg42QFlX0X5l6GbHcFs0UVoaC3t/SxOXnLjTqeExt1JLFcSB7fNBOlwo2Mu9psrzZK3G4FNtQHhjnazN1umD+u0AWZmzbfAqow9zayaZVaqzuBcc2Ka0QbnJTbFlS3bdgemMQtOvYLsLHWiXKzBq9vtTbBa9PMAPXiXEMKhUioe5bmW97Yg5mRtGkTT8qtlMlvN5hs9XtgpozSk9drRKx4es9xSDaSxSFNY41itfa52qwDI6j80cpuimUOTUjDYL90YHAymlkiOXmtO65bPNTDTp3VySPdXYwqfVut1qtYRUU5tCcpQ0sRMXm97GrEYItZrZbAKwhILvEcJ1OEhowrZDEuPKRozAEWMWIVk+GNCTIQ95OQ5uB1VjeurZo7hmM+RJymoG4bGLXSvKyID4KlzEssn3AusJdxBr1QIw7sFUoQHtCGHgwL1jrjCykRoURywUzMZJ0a2enPmcHIQ8J34XUbgoedCojMD56JeLXEtWf+t8pSFqjJi8VygW9nBSQGu7zsA5IHvWxDw9LIcNBicTkxw3BJG0GYGXwZOszRJACKckMDAUgtmxETE6BWj3FkkizMGyW/wGTrxOIVJjMCvRIKmE4Ms8NOeSC6zFscCTz54tgJTxjlvDwZ0cjiuIgtRHWU0/uzzFtw2GVMpm2xuED6AiCnSQHBJQSBAIT9mjVZLJ4oeAWe8IjXXSYvpNHjyDT0rBxFZ47V8Dhlnm9O6mTiMGgMX+PcfHEi6GS6yPYFj4sL2OK4/MLT21kXIqFMWZmjB2ec2UYYdQNwYvE5+cvF5ReSOfOCZZAwM1FtCnKFpsEZY7sIl6QNieQzlAlu0RJmKzRNuenpZkbUDOfGLxgp3qmwEzOIl6/XYj0me46mOaXjInWXLPHLMVx7ME8Mf+TzNf8D8x/+63u3dfp/jHdt/s/zg7qTsv6758nfNP9M/kNz/vlx4qnf0v+w5n8+f/CPW8nm5skfmu/90T3+VeqDfw/qsn9oPv477scZ/K337J0/Y7z308nJH2L+zjz8pPRpqJ8lz9zt6KfeTxD64fvM3eodhTOA3ic5c/+dud6fOgP098PqjbGPg9kbiPV+4IcA3ro8e+U7rkfv2B6/h3vM4F3ms9eJN8dPv6F96l1uvad/5uofRdTHDx8H8QnK+Yuf3Zy7+ZHTuavpI7Dz9vwzuuEjuvdh86eI+aHkp0p+qHnu8qfA809+jz8LPsX482d/ZP3Jhz9zr0/SPwX4TwXOXa3+GcQZoP/ziPp3Eh8H83+M8rF/i2LVX5n/D9j/hOLtAawwAAAAAElFTkSuQmCC";
		private static string oliveGradientImage = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACmVJREFUaEPtVel6U0cW7Hn/ZyALhCUk8YQ1gzFeAGOszZZkSbYk7xsY8g5Ty+m+V4IJgT/JxyRf5aROnarqa0jIvy5/309f/BfCX4z0xUl+Mv6+eL9/MfP+NK9TX/UAeNGpwJPw9wUPnOS0Ti/eA+DTS62Y9hjWYUjZxGLHZJUbFfGmP83XsIEnOqoXcp5foffjK0giHJ/AK172R6rC3RGYXLwHfJroK+p1k4vfJwyfh8lu4XfAbpFQ3FVKGQ7JFZpzKIEqBg+c6UO3ldDfZSKlfqrC5+/G5+/HOQOCdXI+kxxjvaBiJ8347LEkAw7FgiOvK+E6VrBF1fhsNkXMt1htzZi3UU8+n/lNQ/wscxPMUELfO3+3h/CeD7pROuOMFbyKvbcuw3vqyUuYrgovFVFXszHGN672FL7aPXsHKFnyIOb1RotZQZjJU+RZUR1OIbLOIgw5RgLzHpSkfygpgHONuvxRWUGALWpEe5J1dHo14nw3irzCdVgv7fyuqxHCSNpnwqKMujjnmQmPTt8ycxLY9ToHXKnkUwJzoEriJpGmTKLU69WQ5rfDFElXYL4dEjibvIXPSnXVM1QQDlOJnbwdBM95KYPjun41PL4apuPKgZbB8Zt6snCGla9eQleyevKGxUgqLKJ3TCxy1fsGIni5ionvlMDxG3CtRrRnES/nw86RzkcMg9uxo66ZiqP8XQgm+GydI0V0uL4WZ4SPLuvh/tFl/+gNUUplkE6QH7/pp+ILUjMd2p0zseZe6Onwspf7aD1UN+bhm55jyJBf9uJEsecih3EgagT5ebF41I58D+Eu2QWsIgHwsprXr2FOB3ZfdA8ucouKuJKI24A8Ra89GBC2tA1C+Exsh5WlUjz9jJBiv9yGO98KV2Old/dVGrhkeHsf+7kkTBOBusQgUHTFaiXtn28R5cDzFgCfRPIDGSjyZMJrDtPKW3S5kZks+jRjUHgaasec6zk4V8y8uo76FLjgTGRQz7J61pkCEjWDR6ZS6E+02n3WzlaREHFq51NNV0uaIHPWntiRYVHogE/iAYRdBIWzCk/OWtOzVolhVawAa1ZUgTVNTlvEWWvMW3HUrBYrD2MGXtbhtDUWTELhqcmVVhI8YBtfOm2m8WmTAd4CCjStBI9q5Ws87UWmMT4FcC6kqiu9s6TBl/cQOHGmoS6RE+p7J1AknlDHKg+BCMJy2ESySWQHTaXCtnDShs+Wm4FMauuu+QwaEhu7p5sJTHgNB8kxrc4UUeHXeQWJSNo9pkoEQV7cUMWsodIVPn494tzIGZAN1W2MTixujAR7ZCaSVeIkk7iVtU6QxMqJolr4SCZMkldDNQ6PX1XtVLBKkTnhPDwiRsAclzWuEQunU8m34fG6JrgIAbKOxlzNNaDk6GgdYUqDcvgDcrg+BLIBEYdfDo5e4uAK8AF9mmGlwToBs1JJUrmJG0UvSv2ka5L1BeZO3MBfmO+EnpUj6HGyP+0cPt85eEHAekDQ4clwEK9xOnhunvpgBBYRJj9KbNCM9ucR7h+suaU+dw7XXIRrNM541hju7zPJuc9wBkSBV5+yzfrBWuodrPb3V3tM1tz7ENd60BWmpyoiV0phJOGzW0UZNKkidGcCEJNvXc6VKlZVrHSp+2RSbCsIr/SmcERFtiozDXRB9ql0p6zAlG01dafLvelyd38ZDiJM8SCucyIVmFmxnLZ5ngGUGlZkoLWgRPDys+3pM84JSDgchpviRMRcZhAWTfhyJZWbMhnuLcnamoppS44t3pa2gOkSV2W8glMkIWBDOBZLFcY8z4tW8iltTZ7WgMNT3OpKBwaIxcbrUgcYLyUcOuPFDuZkkZxWryWzCE6lVGRzUpKITOnKumLhydwPLDLcJp609xaBDqBDe+9JBxCBQSRX8KQwTWP7YBLQwilkEQaFi0Ke2uP/wNSyNUClvYf5n9xihWLlRJjLriW5hVbhu17RHnqL5uhC+DfuBtRdrm2I1pn8jaIavRaeWnTT16T1t2asDDfDZ4PrZoDw46ZgggmHCIsy7IlkERPVUeTd8hHYMGcbPU4NSKPHjd1HjdEjOEQeiz9qjsgp/g8lwSHTHwFFlcHPyI+XHzWGDxtDLA/lwHy4OXy4qfOm1gxX2BZhWZnXtJVhojF6wC6T2SvWtDl8sDl6oLwnrFQa1C3WICeKLKbXs+e83i+ZoohUOnjaHDyA6sPrwX1yKBTFuZKgSwrDmdxPvBkOD+5VK933ZNW0x1AEYRwcuLfBZAWsG8P7G7wGNgb37QHBTBuDXx2r4VeIQlW3sVMMoeOaNnZiebXzK8CV5F7Wq5YwDGyD4V56hYX7vyVpDjBJoOP9UmpbbqeewsfXnMlJ5+XOnnlDWoepH+r6zsJshfTqirVuWEiv+gvIE32AXMqCOKZE61hpW0AdTzsLybdX/V/KjCR1iVWRWkp1n+FfXoYPhFjvZcKwlP6CZ81MnsLao483EIZ/jph0lyovkg2JrPcz3ASIuUlZmbGuZPYkSC9qVnKFTTB1/Wm2juuL/s+J564c3Z9edul70QWgyMEJ/adcwaurAYRxELp3NYVC5rjX3l17EjPdu897d587ltdao6x00wkCcw6HhDABRxA1std6JmWFMz3v/ijYZF5Ttn0qUyREhddww07pxzWRUNzi0zYyd6GvlfD2j4m+7h1NOEDuqO4OOHUUQfTkKs43SJIOXgrCyi5DMX5RKZKO8O1Vsts8bIV7FeLWHelFyR4rdN5O8EWSLapgsoRvw4cii2tAXOlM8glI1ni1Znex6buItLJ9a3XLuL2ydUtrVUdfWMOjqz23EgMCljrPjbdWO6U9SDGX8E0mO0K0QJFozOjxUlrp3CTgM2E+862by52by1Exd6VtJgyfrMzgRq5eVuRGEunLnR8iDFbOK+Q/LG9x2hQt1qVE2AvR9u0jYJ2vmNkGMS13bkB9RtxYbpvfIIqvjfUHrtIVho1mhFkpdw6zgtyZrFMk12OuSDTVUVo+ECubPECaSbavx5rPWi1iGuWx6wgX9fqz1o2l4mtRr1bbJBpLLYa/X2oBcQBZYuZ76nSAUKkyTtJwPSn5/TPlFYswV53gI/xmMasiwuGz1Zk69NQHOsPfAU9nYlDCCp2nPGfz36WnSDZxRj4yT5vmRfluSQYlOVknJcFqnx7JNxBVBMybNHDGGi87/22odNhdCE75Wjvhs0NdJCFAFpn8VidMVizGh8hcvaxABkzOkJDnOituZJGu+JnDZPcHmZyvklVpWmx8s9gknnLqs4lYpVAvpSQNGviylsiL+FAC4tCLJ04KP2l888Run2OqohaAzdVBtFafDXe9RfwarfEh0fVEIq6Aw9f8jg7XFolvQOjw5NWrY5HHz0x3sTKJm8+5Dqs9KmWjfhWu4WUl/VQF1etD8ili/jQ78QtWz3we/+rCm5/++b+6n/lP/P7/TX/mT/1u/U0/+1O/4H/6sz/28//p8Me+4q8Pf+q39KN/Wv31n/2p39J/Pvuf/9182f9oP//f7dp/Qp8frv2L/FWEP/PPk6/iZ/7MP4z++Zn/P37B/gv34WV0J0oj7QAAAABJRU5ErkJggg==";
		private static string goldGradientImage = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAB/1JREFUaEPtVmeXFVUQHP8xZlERxYCKAcwRRTGggoIggmJEVFC/y7KwS9gc/QPX6qrunjszD4XnOR7Desre6go9s893wBvKb780Y/+D8thovLk+zokoj/X8jfJ1fmwbH5h/YD93v+0jVxPxgeEH7XUSm/ieD7gyPp00ll7/KU5kR1euvvIxLP+W5Z/iFpSK47ojLvIuX9ueHLaInQtxyOMWnoz0GRY4fT3DcirVabsOHYEzKJPZEs9MpSU61AfLtTEMmXI6n1adOJ1PPs0TCuWMjikCnhRkHeW1NK6b4Mnq/EiIpJIr3TWifYsf8eRQzfjBQ3aCXJ2ctbKOshcQ/aGsAfkQruaG7ivOuahyL/c9r3zf6pH2cOTx2ohWMIO19RCN6OHQO2GVT3nfvVMMhdg53RFRxi6pR/Ki9BHI8neVXXN1hi6U71C2H45VkVPFiOZVQAvlk9FMAuNkWcUa0zMMQEfT5kmWM0ep29H6rdLuSlnzMjxbyhqmcqE4D0WrMmvfNpFj2o3gpnxjWMMUT8t0lGmPBZW/LisAT2CC+y2Q0BUzKGNrw6hCwFdEKK1Oq80wzDILq9V0RYXQh2TlK5ZXvywrX/q0JniKQfxQJFlB+QsCC+dqxVuLnQGy/EVZVr+HEJe7OteqvHKiGKCKJM/aibLcsRrbhZXP25qvn1cuA8tVZuUEnkypBztEpJ7cT5iF8mcGO4kpqJOrlJzKG/Da+HGcyHTN5daHMnwcZSzHvL+U5HhZUijgKwPGQY6hfKx4RySmX6zXrrtk5U8NS5xGkOYUT7cVEXOd5aWjZfkoOwFfIYaumAdEjjZl6ROq14J+UuVrxiKTmkufNGXxSFk64tMJjFDMRbqbgWvw8mEuh8siiUe5GoeoQGaoLB7Ba3/stUWQ5GoKH8cUoYLk4mG8Nn78GSwqHGLNOcqHAvRGIGqwFghdWTyU5YPcMQ+WBU5DKLm2FmIo2/5RpGvyUVkgrMlpPFa0Fg6irNCHBG1XwD80tGttWRJl1SpYIXGgLACDDBWUZR8o8wrFWhOzBu78AZT3l/n9NhO5GkGna9khV1he+MDn/Ad2SOWcEpExq577G9sX3qc6gBXCMk7Yk8TfR/k9JjRrovWPoPIozFHUFGo+vw8KyvtcncMOHjC7Bvq0Upzbh/K7ZQ6AEcQUhLS+6+nWZZJuU+beCSj9TtSoz2OG3hIXozz7dpwAEU+S1/ukKVYD3vL0LEhw6QrUU3dn30ZZ6b2ciMYESUs8rYihvNdgZRLniMZakzo2uxflNyMHErBD1drn7qL8RjeHVVA5VymVO/NGU2aw72kxs8cUFxWVwozpyfegDEkG8DpRrdJ1PYlxi6GsAvBay2dfL4D0JBkIBWV0xgTKux1XdhfADoUC4iKVHp/Z3ZQrr5aZV1nrEa1heTNEhrP8SpkhLC0iHqsUP+cBlMVeLjMvs1ADikSR3voKyi9VRo9zvSwxLZCXymVTGnpYOEdiaJnyosr48aLNRK4ilrPoMInyC44rQUxBjSvE1GtCjt/5+bafhy5LzDkkOPp8Uy49x5AmcYmr6QPL3NbCa2N5tlwGmBbHtDJJ6h5TwFyUFQWeiSuhmPUMA7SMR4YVvLakq2CkFSLKT4+Ji0+j/FSUQQSce6pcTF6v4TLA8sVd5dKuSINwbRUUsDImuLULZS07g6StEzuZpouMlaVYrOFSwXJdpRN4sg6jjL0Gmj0l1641vbMp0/CeIEimK65ViusRYx5Pfty9aRDCcjGtBi5dYipP4Mnhua3QY35IYs+KCsqPOS4GMWUH+7USYuand6DMnM3A1I4i9MR6ZUvlR5nGfNRXKLVuq8CLFjM0zqYeKcC0Jq6Qa7WjSfiACKOswsOGKUC5gPepO0/3Ybz2dnaE7X6iI6YbxB+DsjoXeMJmwHkcrS3Pb0cZzYfazhT4Q6aYKIJz5AadpnjBymAPlqkHOcnbWl5hwBAXebdhOspGHuiscvt4QA9DGQwFdgziXVg0M20e5ftpYF6NqDYioHJiWzkPnnOb8TpgLgOY57c1+NdgBUUHvLa6YZTvKxfusyliwKFKlGW1JB7Aa6t2b3hYyaXYJETyMcygvLVjK1oXaqXL8dooV5jkLZs1dK6nbG3K5D3l/ChYP/WtERNxi+UhUKtFXZnc4if0vMktKFPCPA8iG7xWqJsbot0yBeW7W5iEVVeAymqVzNzdLXfSdfOu6gGtrrI8TIH8XBZSr1zGGoYU1byTRDOIRUNx3VyU72S0gtZ6eplila/K5zZ3T3D1u5vjlkSu5zajDEZMBmy9gwhL7iCJsnKK1qS3DmN3oHx7dJJkTgS6IJ7Ty2nfXiaIthB8Iq+05/Dk26oCuTWTkOetCXGvNMX2ARSS1Ra6/NxtfHJi4tZqvdVqppDYFRAGjNghlGV3kcrQqpJ4bZRvKRMJ3jLc4kfNzVXcn4Ry3aT3R0rHZfnszSxokrgSa+tm0gjK+JHQiU7CDtktwonHUL4pDJKzmKHUd3WiPjRxs558k3VU87IIrSEsbC/CJ2ctT3jhxs7F+i55U84yYZOYIKTYCa2ZkaJ3vFHlTFTE+9XR+gHkKm9qn2w81018rBSKegt/l00oI9EttOnUlYm38OepPC42ytf5yf3XP7BfR3yX/uu/86ivwL/sd47/bP+y145PfuO1/44/hja+JGP+Rbnx9fw7vp7/kD8MRv0NeC3/f7XxJfkffUmu81fN789f+pL8DvsQcctE8o8fAAAAAElFTkSuQmCC";
		private static string vistaGradientImage = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACRBJREFUaEPtVNlyG7cSRf7/K0VJFC1RHG7DXa6cpRvAULKdm7dbUaoNN06fpTFF56+Pj5/lX/8H8b+uUpW35vIR4M2+eTUB4C0QiUkC0q0Qsp+gAecokeSTHMm3208U7jxvH+7leB9rI5/Fxi3WW4WXY+FlpBnZvdRMPYbJLbxetZEEoTenhCCWiRCTKIjl4y0It4t2+UByf88vlJkmiRNvCbGsJdaroojaTl8r8PaWZJLg5FqxUtNXo0ljvj7Y1YPrZ2W3RRcQfCRfpcH9ev24XT80yAaIcRC6HjRznNzPrCRIpcSuqvEzMSqMcqAS3HOdaPJzUJ8LxjoUk0dqrh1N7hkvqu9KU9CYHItlY6MerFtUX38CfLCOyv52vd0SrM0dJ65V/JkHxCVHnJc7zq1ciMoJ5+XGq+oiUFeCl3AJMqeXD4ovtoRyqg+LCy3EASHCwYRd4TKS2ZsneiMcqXd47iUOESTTL6nhIplwT3P/9LVEyYp1Wq27a76oPs3iqSZWSLC3+LicbyzJznpOEZSk2sSzQerXsbg5UnyWH3hs7G0wR0ZcpKVjAYmV4kkvu+YSzGt6XSG+svwSj6d1ISG28I7eDn2sLYsWol6miU8dA+faJzNO1n/qY5Fw711y7RpCi6vtcLIRQvDE1XgCYa83nxQrKpoanjxPVZharOut4I/siRIKqkkYJVXJDPAiMoI4XD3oyl5NM52SqeSJ5nr87dV8c7rkqjleT6ipRb0ej8294GJqBl7ISzFB98k5HkmwquBP3TOMgKhOxwtGYLO0iGM9BcjkOtYMVCN5NvYdTrGMuzpkck3IaQTWPCUfKIbmgIaVuxB0SUZaDb8C99rsoGk8G3l5N+Eb1piiClB2sPfpJgVcJ5C6Fznc9HAtpkrJkHad9FRWX3GIdOKOPf6iv7Mu5I1wOqMZxwvPw1lIVt9zCv6Z0xHJFIAtgcVxiuGy3gQyOQKNyWSPZ51uvAUR8KpX4NrLqkIn7GyN2RO7ziIzki9xxqbF/jLua89m3++FaVzPxbz9/tIz2MtCDWuPWDLzXQIptjIqefvQSKkKZtcUD1jMb2VNVX5BG8+dOJSn3uI3/Q5r7/dgS7A779zsz7udVzhVEFRxGoJr2e1O1IANMXsz2MjCvqcYEQwOGopFVVkfRtHHOsLF6cW+Z0U+XVLcpkZaIVm8rSCe561D7sTb5EzFoYGYMru4UQ9w2/emqYoHnezY2NaY0BulNcUqaYTyqrQ4MWq9mDTiCfFxuzltzKhGaDbB68DjZluZ7CMZHVw2GxjRhSSI8+o0EtgwzNcCAYuQxBmeRrILAhxDDGv0EAuikmny0lntwlSvc1LUKZMnaM/4Xf9JvA72WnY8jSTuxtPiv3wPQTc2uF6zKFOz3hxcIV6vDx6rYbFXoNgSuLcLHSEOyLPGqNTEbRp6N2U9RJRnw/ow6FwP5vUag2kxHAt5VQA2xrbjyX5Akz0b6ZVxKMOAnLhHssTAdWYZySuZA8WyqSQ2HEwqCd6ojiRWre4EXyDjnWmIV6vD0BeUuFq/4omre+nlsuLa47AaYwxGaohEYUo2TtHQj/IaCy4qoTpZJrHhVXiOYgVOIT6s3sfV++G9c0lqFbQAjQKXOGRj6OHVI+/B1lTkdzJR5R2zuBze1VjJvittV5FgloA6djUOMUP2tY+pjJCMvzBz3Qd+hTRaipcULzvxsvfi1BkT97Jcju9SYrBcQq8iiCtHcvFJghAzR4qj4Go2K8GgjhRA3wjsIa7sXtMcg0Cll6q0fYjfwmK/fNu3HuAb2W/L8Y3NyJEQnWPBnYM3DtTkOO2Iq8dUFrqqKYZiIGW4iNGUy121ruRInlrsrI+zc0yERqiajHtAGvTXu5F8X0kur8Hbvb0a3QN51cyMVyK0Q2NCpSF5x9krTmnYyEK9S2Jb6CTIjOIQ2VPsCk3XJJ5MLULx/17cC1Vef8jsBy8/fKZdbTx19VMkbzETtM1BbYSnr3ucpuEsvBDaMpblhqdqy8B2ze2IbIsZlaoeyTqhZJnARr30AileNP12YXHY2bQ/Q0x8QfF2segFHMNOjjoXcIzwH4tAHFCgXCzAAMq7jeJEU0HijSOVxUB58u6GaX1fR0qO0WJXmqYK7pqmTMcklJfoNvCL/sUNkUm93CN+M9kvL6LiZLPBSVAW9PLUlS4l2KBqjFMaNF2Opy8br1YXxNobCpRmgRAkGxfCq3wJVnxTppAZE1IviN4Lvmwhtpn85puX+XY+R7OdZ0JPmJMT1iAUknynshkBZ1VwzmvPwchiklhaQT3trJQLFuFeRIjHtDRltXCaZR1YA2pT5vO1Lj5r3V2TMLWDmILnkEHTZAE+T02fg4NpwZ9Uyh7U57WQNCIbHF9ZnMqxiE2BND4Tkddz4NSjJ5MEnhDLGAzy7GJBgtRwZITurvm6aJD3sIiExCO8u4bkTrx5+oVXrtbHrMuTYuN8Wj+jgDwBudvIsk0SOIV480RqWLJ3GaEX1skAjWTNKqZ2geLlOLeYcmK7odDmaWgWNZmgcHtJMKHVZKFhkY3FCYayQ55i7YQew+IRGvZZ6h/j2jLK42NThsYWFj8Oj4+QDS6APNOoVBQCG4EdJFzJzljiaSFmkTdIPCVTFGc4eY3lg1CZ5GttsVkUaMOkZmOC7LwaX7Gm2FGuXOGz/gtCmc1COfs6LZ5zv8tsAN/Jw+Osi+p6OoIHpCekhGLMQHLVK9kSBJ69CY4sNO4Xdg41K5RJ0WRGlRQOGAIe2FrSaWFKMFaL/Vd+xWy2wto5zmVErYy0Ezu/DqaIXOFry3jGJaMJY65Tp/5sSeCyTKaskeq4UnvNMHtQjMO65F7Wxg8gPZDHxhV6crT2A2esaIaHtmSEOC3xWNZrDw/wkzLO7nkQKJaOpNUVkDwVeD0+QdS6apg6Qw/JDwbIC8dAV7zNJ3epS7EPBHjhoJbfL4a/UPS9WC+3pNwZx8fzLip/J20h02i4KZIbL9j9Ll/38Tmma/9Z1r3x/s3f4slP4KvP8V/72u/8bf/xq/yG8C3+/lf1x9/P94/kv/0j4f9l/ljfP5J/8JH6r/j9wb4/2K//VcW/ue8fyf/Nj+RvvfdzTSmiV6EAAAAASUVORK5CYII=";

		#endregion

		#region ToolStripItemHost

		// control that represents a ToolStripItem, so that the item can get a tooltip
		private class ToolStripItemHost : Control
		{
			private ToolStripItem _item;

			/// <summary>
			/// The host has no parent, so its Bounds are screen bounds; the item's Owner must exist
			/// at construction.
			/// </summary>
			public ToolStripItemHost(ToolStripItem item)
			{
				_item = item;

				_item.MouseEnter += new EventHandler(OnParentMouseOver);
				_item.MouseMove += new MouseEventHandler(OnParentMouseMove);
				_item.MouseDown += new MouseEventHandler(OnParentMouseDown);

				SetBoundsToParent();
			}

			// returns the top control
			public Control HostRootControl
			{
				get
				{
					// scroll up to the top parent (toolStrip, menu, ...)
					ToolStripItem itemTop = _item;
					// Dropdown items climb to the top item, whose Owner is the strip placed on the
					// form.
					while (itemTop.OwnerItem != null)
						itemTop = itemTop.OwnerItem;

					// scroll from there up to the main form
					Control ctrlTop = itemTop.Owner;
					if (ctrlTop is ContextMenuStrip)
						ctrlTop = ((ContextMenuStrip)ctrlTop).SourceControl;
					while (ctrlTop != null
						&& (ctrlTop is Form) == false)
						ctrlTop = ctrlTop.Parent;

					return ctrlTop;
				}
			}

			void OnParentMouseOver(object sender, EventArgs e)
			{
				// The bounds are refreshed on each enter because the item may have moved since the
				// host was created.
				SetBoundsToParent();
				// forward event to C1SuperTooltipBase
				OnMouseEnter(e);
			}

			void OnParentMouseMove(object sender, MouseEventArgs e)
			{
				OnMouseMove(e);
			}

			// forward mouse down to parent
			void OnParentMouseDown(object sender, MouseEventArgs e)
			{
				OnMouseDown(e);
			}

			// set control location to the item's location
			void SetBoundsToParent()
			{
				System.Drawing.Rectangle bounds = _item.Owner.RectangleToScreen(_item.Bounds);
				// Subtracting the host's screen origin converts the item's screen rectangle into
				// the coordinates used for Bounds.
				Point oriPoint = this.PointToScreen(System.Drawing.Point.Empty);
				bounds.Offset(-oriPoint.X, -oriPoint.Y);
				this.Bounds = bounds;
			}

			// the hosted item
			internal ToolStripItem HostedItem
			{
				get { return _item; }
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					_item.MouseEnter -= new EventHandler(OnParentMouseOver);
					_item.MouseMove -= new MouseEventHandler(OnParentMouseMove);
					_item.MouseDown -= new MouseEventHandler(OnParentMouseDown);
				}
				base.Dispose(disposing);
			}
		}

		#endregion
    }
}
