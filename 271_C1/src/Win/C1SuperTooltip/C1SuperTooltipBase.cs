/*
 * Attaches tooltips to Windows Forms controls and tool strip items. A Hashtable maps each
 * registered control to its text, and Connect hooks the control's mouse, key and child events so
 * that entering it arms a 10 ms polling timer. Each tick compares elapsed times with InitialDelay,
 * ReshowDelay and AutoPopDelay to decide whether to show, move or hide the single shared
 * ToolTipWindow, and ShowTip raises Popup first so handlers can cancel or change the text. Tool
 * strip items are not controls, so they are wrapped in ToolStripItemControl to share the same
 * table and handlers. Every hide goes through HideTip, which clears the current control, stops
 * both timers, disposes throwaway wrappers and records when and where the tip was hidden.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Localization;
using C1.Framework;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Threading;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Represents the capability of providing tooltip windows for specified components or controls.
	/// </summary>
	[ToolboxItem(false)]
	public class C1SuperTooltipBase : System.ComponentModel.Component
	{
        /// <summary>
        /// Message for the ArgumentException thrown by each of the four delay setters when given a
        /// value below zero.
        /// </summary>
        private const string NEGATIVEDELAY = "Delays cannot have negative values.";

		#region Fields

        /// <summary>
        /// Maps each registered Control, including ToolStripItemControl wrappers, to its tooltip
        /// text. A key is present only while its text is non-empty, because SetToolTipInt removes
        /// the entry when given null or empty text.
        /// </summary>
        private Hashtable _toolTips = new Hashtable();
        /// <summary>
        /// The one window used for every tooltip. All appearance properties read and write it, so
        /// it is created in the constructor before any of them is touched, and it is set to null
        /// only in Dispose.
        /// </summary>
        private ToolTipWindow _tipWindow;
        /// <summary>
        /// Delays in milliseconds. The defaults equal what AutomaticDelay derives from 500: AutoPop
        /// 10 × 500 = 5000, Initial 500 and Reshow 500 / 5 = 100. For that reason the
        /// ShouldSerialize methods report none of them at first.
        /// </summary>
        private int _autoDelay = 500;
        private int _autoPopDelay = 5000;
        private int _initialDelay = 500;
        private int _reshowDelay = 100;
        private bool _active = true;
        private bool _showAlways = false;
        /// <summary>
        /// Top-level form of the last shown tip. ShowTip keeps Deactivate, FormClosed, Move and
        /// MouseDown hooked on exactly this form, and moves the hooks when the form changes.
        /// </summary>
        private Form _form = null;
        /// <summary>
        /// Polling timer, created by the first MouseEnter that arms a tip, with a 10 ms interval.
        /// _timer_Tick does all delay checks.
        /// </summary>
        private System.Windows.Forms.Timer _timer = null;
        /// <summary>
        /// One-shot timer for the duration argument of Show. It is created lazily and disabled
        /// again on its first tick or by HideTip.
        /// </summary>
        private System.Windows.Forms.Timer _timerShow = null;
        /// <summary>
        /// UTC time of the last mouse move over a connected control, or of the last show. Auto-pop
        /// is measured from it.
        /// </summary>
        private DateTime _lastMove;
        /// <summary>
        /// UTC time the pointer entered the current control, or its text was refreshed. It is
        /// compared with the chosen initial or reshow delay.
        /// </summary>
        private DateTime _timeEntered;
        /// <summary>
        /// UTC time the tip was last hidden. If less than ReshowDelay has passed since then, the
        /// shorter reshow delay is used.
        /// </summary>
        private DateTime _timeLeft;
        /// <summary>
        /// The control the tip currently belongs to, or is waiting to appear for; null when nothing
        /// is armed. CurrentText looks up its text through this field.
        /// </summary>
        private Control _control = null;
        /// <summary>
        /// Pointer position recorded at the last real hide. control_MouseEnter compares it with the
        /// current pointer before arming.
        /// </summary>
        private Point _lastMousePosition = Point.Empty;
        /// <summary>
        /// Right-to-left flag pushed to the tip window through Rtl. It follows connected controls
        /// while GetPublicRtl returns Inherit.
        /// </summary>
        private bool _rtl = false;

		#endregion

		#region Lifecycle

        /// <summary>
        /// <see cref="C1SuperTooltip"/> local implementation of this.
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        static internal System.Drawing.Point POINT_AUTOLOCATION = new System.Drawing.Point(-1000, -1000);

        /// <summary>
        /// Exposes _form, the top-level form hooked by the most recent ShowTip, or null before any
        /// tip has been shown.
        /// </summary>
        internal System.Windows.Forms.Form LastActiveForm
        {
            get
            {
                return _form;
            }
        }

        /// <summary>
        /// <see cref="C1SuperTooltip"/> local implementation of this.
        /// </summary>
        public C1SuperTooltipBase()
		{
            _images = new ImageCollection(this);
            // The window must exist before the next two lines run, because BackgroundImageLayout
            // and BackgroundGradient only forward to it.
            _tipWindow = new ToolTipWindow(this);
            // Applies the values their DefaultValue attributes declare, so a fresh instance
            // matches what the designer treats as default.
            this.BackgroundImageLayout = BackgroundImageLayout.TileStretch;
            this.BackgroundGradient = BackgroundGradient.Automatic;
        }

        /// <summary>
        /// <see cref="C1SuperTooltip"/> local implementation of this.
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
		/// <param name="disposing"><strong>true</strong> if the object is being disposed, otherwise <strong>false</strong>.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{				
                // RemoveAll runs first, while the tip window still exists. This way each connected
                // control is unhooked and each registered item wrapper disposed; HideTip inside it
                // reads the window.
                RemoveAll();

                if (_tipWindow != null)
                {
                    _tipWindow.Dispose();
                    _tipWindow = null;
                }

                // Timers are released after the window. Either may still be null if it was never
                // created.
                if (_timer != null) {
                    _timer.Dispose();
                    _timer = null;
                }

                if (_timerShow != null) {
                    _timerShow.Dispose();
                    _timerShow = null;
                }
			}
			base.Dispose(disposing);
		}

		#endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1SuperTooltip"/> is currently active.
        /// </summary>
        /// 
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.Active", "Gets or sets a value indicating whether the C1SuperTooltip is currently active.")]
        [DefaultValue(true)]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                // Only a real change counts. Turning it off hides any visible tip and clears the
                // armed control. Turning it on shows nothing by itself; the next MouseEnter arms
                // again, since control_MouseEnter checks _active.
                if (_active != value)
                {
                    _active = value;
                    if (!_active)
                    {
                        HideTip();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tooltip follows the cursor.
        /// </summary>
        [DefaultValue(false)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.FollowCursor", "Gets or sets a value indicating whether the tooltip follows the cursor.")]
        public bool FollowCursor
        {
            // When true, _timer_Tick shows the tip at the pointer instead of the automatic
            // location, and moves the visible tip to the pointer on every tick.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the automatic delay for the <see cref="C1SuperTooltip"/>.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.AutomaticDelay", "Gets or sets the automatic delay for the C1SuperTooltip.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(500)]
        public int AutomaticDelay
        {
            get
            {
                return _autoDelay;
            }
            set
            {
                // Only a changed value is checked; since delays are never negative, a negative
                // value always reaches the throw. The setter then overwrites the other three
                // delays: 500 gives AutoPopDelay 5000, InitialDelay 500 and ReshowDelay 100, while
                // 7 gives 70, 7 and 1 because of integer division.
                if (_autoDelay != value)
                {
                    if(value < 0) {
                        throw new ArgumentException(NEGATIVEDELAY);
                    }

                    _autoDelay = value;
                    // Each assignment goes through the public setter, so each runs its own change
                    // and sign checks.
                    AutoPopDelay = 10 * value;
                    InitialDelay = value;
                    ReshowDelay = value / 5;
                }
            }
        }

        /// <summary>
        /// Indicates whether the property should be serialized by the Toolbox or another design-time environment.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeAutoPopDelay()
        {
            // Reports a value for serialization only when it differs from what AutomaticDelay
            // derives. With AutomaticDelay 500, an AutoPopDelay of 5000 is not written but 4000
            // is.
            return AutoPopDelay != 10 * AutomaticDelay;
        }

        /// <summary>
        /// Indicates whether the property should be serialized by the Toolbox or another design-time environment.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeInitialDelay()
        {
            // InitialDelay counts as default when it equals AutomaticDelay itself.
            return InitialDelay != AutomaticDelay;
        }

        /// <summary>
        /// Indicates whether the property should be serialized by the Toolbox or another design-time environment.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeReshowDelay()
        {
            // Uses the same integer division as the AutomaticDelay setter, so with AutomaticDelay
            // 7 a ReshowDelay of 1 counts as default.
            return ReshowDelay != AutomaticDelay / 5;
        }

        /// <summary>
        /// Gets or sets the period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary
        /// within a control.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.AutoPopDelay", "Gets or sets the period of time (in milliseconds) the tooltip remains visible if the mouse pointer is stationary within a control.")]
        public int AutoPopDelay
        {
            get
            {
                return _autoPopDelay;
            }
            set
            {
                // _timer_Tick hides a visible tip once this many milliseconds pass without a mouse
                // move over a connected control. With 0, the tip hides on the first tick after it
                // shows.
                if (_autoPopDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NEGATIVEDELAY);
                    }
                    _autoPopDelay = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a <see cref="C1SuperTooltip"/> window is displayed even when its parent
        /// control is not active.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.ShowAlways", "Gets or sets a value indicating whether a C1SuperTooltip window is displayed even when its parent control is not active.")]
        [DefaultValue(false)]
        public bool ShowAlways
        {
            get
            {
                return _showAlways;
            }
            set
            {
                // Read by control_MouseEnter, which otherwise arms a tip only when the control's
                // top-level window contains focus. Also read by _form_Deactivate, which otherwise
                // hides the tip when the form loses activation.
                _showAlways = value;
            }
        }

        /// <summary>
        /// Gets or sets the time that passes before the tooltip appears.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.InitialDelay", "Gets or sets the time that passes before the tooltip appears.")]
        public int InitialDelay
        {
            get
            {
                return _initialDelay;
            }
            set
            {
                // Time from entering a control to showing its tip. _timer_Tick uses it unless the
                // previous tip was hidden less than ReshowDelay ago.
                if (_initialDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NEGATIVEDELAY);
                    }
                    _initialDelay = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the length of time that must transpire before subsequent
        /// <see cref="C1SuperTooltip"/> windows appear as the mouse pointer moves from one control to another.
        /// </summary>
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.ReshowDelay", "Gets or sets the length of time that must transpire before subsequent C1SuperTooltip windows appear as the mouse pointer moves from one control to another.")]
        public int ReshowDelay
        {
            get
            {
                return _reshowDelay;
            }
            set
            {
                // Serves two roles: the window after a hide in which a new tip counts as a reshow,
                // and the shorter wait used then. With 100, a tip hidden 40 ms ago makes the next
                // control wait 100 ms instead of InitialDelay.
                if (_reshowDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NEGATIVEDELAY);
                    }
                    _reshowDelay = value;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Retrieves the tooltip text associated with the specified control.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> for which to retrieve the <see cref="C1SuperTooltip"/> text.</param>
        /// <returns>The tooltip text for the specified control.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetToolTipInt(Control control)
        {
            // Unregistered controls give an empty string rather than null.
            if (!_toolTips.ContainsKey(control))
                return string.Empty;
            return (string)_toolTips[control];
        }

        /// <summary>
        /// Retrieves the tooltip text associated with the specified control.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/> for which to retrieve the <see cref="C1SuperTooltip"/> text.</param>
        /// <returns>The tooltip text for the specified control.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetToolTipInt(ToolStripItem item)
        {
            // Looks up the registered wrapper for the item. With no wrapper the item has no text,
            // and an empty string is returned.
            Control control = FindItemControl(item);
            return control != null ? (string)_toolTips[control] : string.Empty;
        }

        /// <summary>
        /// Specifies the tooltip text for the specified control.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> for which to set <see cref="C1SuperTooltip"/> text.</param>
        /// <param name="text">The tooltip text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetToolTipInt(Control control, string text)
        {
            // Non-empty text registers or updates; null or empty text unregisters. Handlers are
            // hooked only at first registration and never in design mode, so updating an already
            // registered control adds no second set. Only the control and its current direct
            // children are connected here; children added later are connected by
            // control_ControlAdded.
            if (text != null && text.Length > 0)
            {
                if (!_toolTips.ContainsKey(control) && !DesignMode)
                {
                    Connect(control);

                    foreach (Control ctrlChild in control.Controls)
                        Connect(ctrlChild);
                }

                // A repeated call just replaces the stored text.
                _toolTips[control] = text;
            }
            else if (_toolTips.ContainsKey(control))
            {
                // Mirrors the connect step: the control and its current direct children are
                // unhooked, except in design mode, where nothing was hooked.
                if (!DesignMode)
                {
                    Disconnect(control);

                    foreach (Control ctrlChild in control.Controls)
                        Disconnect(ctrlChild);
                }

                _toolTips.Remove(control);
                // An item wrapper exists only to be a key here, so it is disposed once removed,
                // which also detaches it from the item's events. The tip is hidden first if it
                // belongs to this wrapper, so _control is not left pointing at a disposed wrapper.
                if (control is ToolStripItemControl)
                {
                    if (control == _control)
                        HideTip();
                    control.Dispose();
                }
            }

            // If the pointer is already over a control that is not current, entering is simulated
            // so the delay starts without the mouse having to leave and re-enter. The IsDisposed
            // test skips a wrapper disposed just above.
            if (control != _control && control.IsHandleCreated && !control.IsDisposed && IsMouseOverControl(control))
            {
                control_MouseEnter(control, EventArgs.Empty);
            }

            // A visible tip for this control is refreshed: _timeEntered is reset and ShowTip
            // rereads CurrentText. After a removal that text is null, so the tip hides instead.
            if (control == _control && _tipWindow.Visible)
            {
                _timeEntered = DateTime.UtcNow;
                ShowTip();
            }
        }

        /// <summary>
        /// Specifies the tooltip text for the specified control.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/> for which to set <see cref="C1SuperTooltip"/> text.</param>
        /// <param name="text">The tooltip text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetToolTipInt(ToolStripItem item, string text)
        {
            // The wrapper already registered for the item is reused, so it is found again by
            // hashtable key equality.
            Control control = FindItemControl(item);
            // With no existing wrapper, empty text means there is nothing to remove, so no wrapper
            // is created. Otherwise a new wrapper is made, which hooks the item's mouse events,
            // and is then registered.
            if (control == null)
            {
                if (text == null || text.Length == 0)
                    return;
                control = new ToolStripItemControl(item);
            }
            SetToolTipInt(control, text);
        }

        /// <summary>
        /// Removes existing tooltips.
        /// </summary>
        public void RemoveAll()
        {
            // Hides first, so no tip remains for a control about to be unregistered.
            HideTip();

            // Keys are copied to an array because each SetToolTipInt(c, null) removes an entry,
            // and a Hashtable enumerator throws if the table changes during enumeration.
            Control[] controls = new Control[_toolTips.Count];
            _toolTips.Keys.CopyTo(controls, 0);
            foreach(Control c in controls)
            {
                SetToolTipInt(c, null);
            }
        }

        /// <summary>
        /// Moves every tooltip belonging to xView to dst. A key belongs to xView when it is xView
        /// itself, or when its Tag is an Element whose HostControl is xView. Keys are snapshotted
        /// for the same reason as in RemoveAll.
        /// </summary>
        internal void MoveXViewTo(XView xView, C1SuperTooltipBase dst)
        {
            HideTip();

            Control[] controls = new Control[_toolTips.Count];
            _toolTips.Keys.CopyTo(controls, 0);

            foreach (Control c in controls)
            {
                XView current = c as XView;
                bool isXViewTooltip = xView == current;
                if (!isXViewTooltip)
                {
                    Element e = c.Tag as Element;
                    if (e != null)
                    {
                        current = e.HostControl as XView;
                        isXViewTooltip = xView == current;
                    }
                }
                
                if (isXViewTooltip)
                {
                    // The text is read before unregistering, since SetToolTipInt(c, null) deletes
                    // the entry.
                    string txt = GetToolTipInt(c);
                    SetToolTipInt(c, null);
                    dst.SetToolTipInt(c, txt);
                }
            }
        }
        /// <summary>
        /// Uses the same ownership test as MoveXViewTo, but matching tooltips are only
        /// unregistered, not moved.
        /// </summary>
        internal void DetachFromXView(XView xView)
        {
            HideTip();

            Control[] controls = new Control[_toolTips.Count];
            _toolTips.Keys.CopyTo(controls, 0);

            foreach (Control c in controls)
            {
                XView current = c as XView;
                bool isXViewTooltip = xView == current;
                if (!isXViewTooltip)
                {
                    Element e = c.Tag as Element;
                    if (e != null)
                    {
                        current = e.HostControl as XView;
                        isXViewTooltip = xView == current;
                    }
                }

                if (isXViewTooltip)
                {
                    SetToolTipInt(c, null);
                }
            }
        }
        #endregion

        #region Public Properties
        #region Appearance

        /// <summary>
        /// Gets or sets the background color of the tooltip window.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.BackColor", "Gets or sets the background color of the tooltip window.")]
        [DefaultValue(typeof(Color), "Info")]
        public Color BackColor
        {
            // Appearance properties forward straight to the shared tip window, so a change applies
            // to every tooltip this component shows.
            get
            {
                return _tipWindow.BackColor;
            }
            set
            {
                _tipWindow.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the tooltip window.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.ForeColor", "Gets or sets the foreground color of the tooltip window.")]
        [DefaultValue(typeof(Color), "InfoText")]
        public Color ForeColor
        {
            get
            {
                return _tipWindow.ForeColor;
            }
            set
            {
                _tipWindow.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the default font used to display the tooltip.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.Font", "Gets or sets the default font used to display the tooltip.")]
        [DefaultValue(typeof(Font), "Tahoma, 8.25pt")]
        public Font Font
        {
            get
            {
                return _tipWindow.Font;
            }
            set
            {
                _tipWindow.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the tooltip window should display a shadow.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.Shadow", "Gets or sets whether the tooltip window should display a shadow.")]
        [DefaultValue(true)]
        public bool Shadow
        {
            get
            {
                return _tipWindow.Shadow;
            }
            set
            {
                // Shadow, IsBalloon, RoundedCorners and StripAmpersands hide any visible tip
                // before changing, and only on an actual change. The other appearance setters pass
                // the value through without hiding.
                if (_tipWindow.Shadow != value)
                {
                    HideTip();
                    _tipWindow.Shadow = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the tooltip window should display a solid border.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.Border", "Gets or sets whether the tooltip window should display a solid border.")]
        [DefaultValue(true)]
        public bool Border
        {
            get
            {
                return _tipWindow.Border;
            }
            set
            {
                _tipWindow.Border = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the color of the border drawn around the tooltip when the Border property is set to true.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.BorderColor", "Gets or sets whether the color of the border drawn around the tooltip when the Border property is set to true.")]
        [DefaultValue(typeof(Color), "InfoText")]
        public Color BorderColor
        {
            get
            {
                return _tipWindow.BorderColor;
            }
            set
            {
                _tipWindow.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background image displayed in tooltip window.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.BackgroundImage", "Gets or sets the background image displayed in tooltip window.")]
        [DefaultValue(null)]
        public Image BackgroundImage
        {
            get 
            {
                return _tipWindow.BackgroundImage;
            }
            set 
            {
                _tipWindow.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the background image layout as defined in the <see cref="BackgroundImageLayout"/>
        /// enumeration.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.BackgroundImageLayout", "Gets or sets the background image layout as defined in the BackgroundImageLayout enumeration.")]
        [DefaultValue(BackgroundImageLayout.TileStretch)]
        public BackgroundImageLayout BackgroundImageLayout
        {
            get
            {
                return _tipWindow.BackgroundImageLayout;
            }
            set
            {
                _tipWindow.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the tooltip is shown in a balloon shape.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.IsBalloon", "Gets or sets whether the tooltip is shown in a balloon shape.")]
        [DefaultValue(false)]
        public bool IsBalloon
        {
            get
            {
                return _tipWindow.IsBalloon;
            }
            set
            {
                if (_tipWindow.IsBalloon != value)
                {
                    HideTip();
                    _tipWindow.IsBalloon = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the tooltip window has rounded corners.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.RoundedCorners", "Gets or sets whether the tooltip window has rounded corners.")]
        [DefaultValue(false)]
        public bool RoundedCorners
        {
            get
            {
                return _tipWindow.RoundedCorners;
            }
            set
            {
                if (_tipWindow.RoundedCorners != value)
                {
                    HideTip();
                    _tipWindow.RoundedCorners = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether ampersands in the text should be hidden.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.StripAmpersands", "Gets or sets whether ampersands in the text should be hidden.")]
        [DefaultValue(false)]
        public bool StripAmpersands
        {
            get
            {
                return _tipWindow.StripAmpersands;
            }
            set
            {
                // Compares through the public getter, which reads the same window property the
                // guarded setter writes.
                if (this.StripAmpersands != value)
                {
                    HideTip();
                    _tipWindow.StripAmpersands = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a fade effect should be used when displaying the tooltip.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.UseFading", "Gets or sets whether a fade effect should be used when displaying the tooltip.")]
        [DefaultValue(true)]
        public bool UseFading
        {
            get
            {
                return _tipWindow.UseFading;
            }
            set
            {
                _tipWindow.UseFading = value;
            }
        }
        #endregion

        #region Other

        /// <summary>
        /// Created in the constructor, so the Images getter does not return null while the
        /// component is alive.
        /// </summary>
        ImageCollection _images;
        /// <summary>
        /// Gets a collection of images that may be shown in the tooltip.
        /// </summary>
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.Images", "Gets a collection of images that may be shown in tooltips.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ImageCollection Images
        {
            get
            {
                return _images;
            }
        }

        /// <summary>
        /// Gets or sets the background gradient for the tooltips.
        /// </summary>
        [DefaultValue(BackgroundGradient.Automatic)]
        [C1Category(typeof(Strings), "Appearance")]
        [C1Description(typeof(Strings), "ST.BackgroundGradient", "Gets or sets the background gradient for the tooltips.")]
        public BackgroundGradient BackgroundGradient
        {
            get
            {
                return _tipWindow.BackgroundGradient;
            }
            set
            {
                _tipWindow.BackgroundGradient = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum width of the tooltips.
        /// </summary>
        [DefaultValue(0)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.MaximumWidth", "Gets or sets the maximum width of the tooltips.")]
        public int MaximumWidth
        {
            get
            {
                return _tipWindow.MaxWidth;
            }
            set
            {
                _tipWindow.MaxWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the tooltips.
        /// </summary>
        [DefaultValue(1d)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.Opacity", "Gets or sets the opacity of the tooltips.")]
        [TypeConverter(typeof(OpacityConverter))]
        public double Opacity
        {
            get
            {
                // Stored on the window as DefaultOpacity. OpacityConverter lets property grids
                // show and edit it as a percentage.
                return _tipWindow.DefaultOpacity;
            }
            set
            {
                _tipWindow.DefaultOpacity = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the tooltip can be clicked.
        /// </summary>
        [DefaultValue(false)]
        [C1Category(typeof(Strings), "Behavior")]
        [C1Description(typeof(Strings), "ST.HitTestVisible", "Gets or sets a value that determines whether the tooltip can be clicked.")]
        public bool HitTestVisible
        {
            get
            {
                // Also enables HoldOnMode. With it on, holding Ctrl keeps the tip from being
                // hidden by key presses, by the pointer leaving the control and by form
                // deactivation, and entering other controls does not switch it.
                return _tipWindow.HitTestVisible;
            }
            set
            {
                _tipWindow.HitTestVisible = value;
            }
        }
        #endregion
        #endregion

        #region Internal

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual RightToLeft GetPublicRtl()
        {
            // Returns Inherit here, which lets Connect and control_RightToLeftChanged copy each
            // connected control's RightToLeft into Rtl. An override returning anything else stops
            // that copying.
            return RightToLeft.Inherit;
        }

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Rtl
        {
            get { return _rtl; }
            set
            {
                // UpdateTipStyle runs only on a change, so repeated Connect calls with the same
                // direction do not restyle the window.
                if (_rtl != value)
                {
                    _rtl = value;
                    _tipWindow.UpdateTipStyle();
                }
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Fires before the tooltip is displayed.
        /// </summary>
        [C1Description(typeof(Strings), "ST.Popup", "Fires before the C1SuperTooltip is displayed.")]
        public event PopupEventHandler Popup;
        /// <summary>
        /// Raises the Popup event.
        /// </summary>
        /// <param name="e">A <see cref="PopupEventArgs"/> that contains the event data.</param>
        protected void OnPopup(PopupEventArgs e)
        {
            // Handlers receive the PopupEventArgs built by ShowTip. ShowTip then honours its
            // Cancel flag, its possibly changed Text, and the location returned by GetLocation.
            if (Popup != null)
            {
                Popup(this, e);
            }
        }

        /// <summary>
        /// Occurs after the user clicks a hyperlink in the tooltip.
        /// </summary>
        [C1Description(typeof(Strings), "ST.LinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")]
        public event C1SuperLabelLinkClickedEventHandler LinkClicked;
        /// <summary>
        /// Raises the LinkClicked event.
        /// </summary>
        /// <param name="e">A <see cref="C1SuperLabelLinkClickedEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
        {
            // Raised with this component as sender. Does nothing when no handler is attached.
            if (LinkClicked != null)
            {
                LinkClicked(this, e);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        /// <param name="pt">The position in the client area in which to display the tooltip.</param>
        /// <param name="duration">Period of time before the tooltip is hidden.</param>
        public void Show(string text, Control control, Point pt, int duration)
        {
            // Programmatic display: hides any current tip, then shows with force set, which skips
            // the active, text and pointer checks of timer-driven shows. A null control, or a
            // window already cleared by Dispose, does nothing. HideTip stops _timer and nothing
            // here restarts it, so only a positive duration hides the tip by time.
            if (_tipWindow != null && control != null)
            {
                HideTip();
                _control = control;
                if (duration > 0)
                {
                    // The duration timer is created once. Disabling it before setting Interval and
                    // enabling it again restarts the countdown, so a second Show replaces the
                    // first duration rather than adding to it. Zero or negative values, such as
                    // the -1 passed by overloads without a duration, leave the tip up until
                    // another event hides it.
                    if (_timerShow == null)
                    {
                        _timerShow = new System.Windows.Forms.Timer();
                        _timerShow.Tick += new EventHandler(_timerShow_Tick);
                    }
                    _timerShow.Enabled = false;
                    _timerShow.Interval = duration;
                    _timerShow.Enabled = true;
                }
                // pt is in the control's client coordinates and is converted to screen coordinates
                // here. Even forced, nothing is shown if the text is empty after trimming or a
                // Popup handler cancels.
                ShowTip(text, control.PointToScreen(pt), true);
            }
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        /// <param name="x">The X position of the client area in which to display the tooltip.</param>
        /// <param name="y">The X position of the client area in which to display the tooltip.</param>
        /// <param name="duration">Period of time before the tooltip is hidden.</param>
        public void Show(
            string text,
            Control control,
            int x,
            int y,
            int duration)
        {
            Show(text, control, new Point(x, y), duration);
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        /// <param name="duration">Period of time before the tooltip is hidden.</param>
        public void Show(string text, Control control, int duration)
        {
            // Centers on the control: a 200 × 40 control gives client point (100, 20).
            Point pt = new Point(control.Width / 2, control.Height / 2);
            Show(text, control, pt, duration);
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        /// <param name="pt">The position in the client area in which to display the tooltip.</param>
        public void Show(string text, Control control, Point pt)
        {
            Show(text, control, pt, -1 );
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        /// <param name="x">The X position of the client area in which to display the tooltip.</param>
        /// <param name="y">The Y position of the client area in which to display the tooltip.</param>
        public void Show(string text, Control control, int x, int y)
        {
            Show(text, control, new Point(x,y), -1 );
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="control">The <see cref="Control"/> with which to associate the tooltip.</param>
        public void Show(string text, Control control)
        {
            Point pt = new Point(control.Width / 2, control.Height/2);
            Show(text, control, pt, -1 );
        }

        /// <summary>
        /// Hides a <see cref="C1SuperTooltip"/> if it is visible.
        /// </summary>
        public void Hide()
        {
            HideTip();
        }

        /// <summary>
        /// Hides a <see cref="C1SuperTooltip"/> if it is visible and associated with the specified control.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> with which the tooltip is associated.</param>
        public void Hide(Control control)
        {
            // Compares with the current control by reference, so nothing is hidden while the tip
            // belongs to another control.
            if(this._control == control)
            {
                Hide();
            }
        }

        /// <summary>
        /// Displays a custom C1SuperTooltip window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        /// <param name="pt">The position in the client area in which to display the tooltip.</param>
        /// <param name="duration">Period of time before the Tooltop is hidden.</param>
        public void Show(string text, ToolStripItem item, Point pt, int duration)
        {
            // Each item overload wraps the item in a fresh ToolStripItemControl. The wrapper is
            // not registered in _toolTips, so HideTip disposes it when this tip is hidden,
            // unhooking it from the item.
            Show(text, new ToolStripItemControl(item), pt, duration);
        }

        /// <summary>
        /// Displays a custom C1SuperTooltip window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        /// <param name="x">The X position of the client area in which to display the tooltip.</param>
        /// <param name="y">The Y position of the client area in which to display the tooltip.</param>
        /// <param name="duration">Period of time before the tooltip is hidden.</param>
        public void Show(
            string text,
            ToolStripItem item,
            int x,
            int y,
            int duration)
        {
            Show(text, new ToolStripItemControl(item), x, y, duration);
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        /// <param name="duration">Period of time before the Tooltop is hidden.</param>
        public void Show(string text, ToolStripItem item, int duration)
        {
            Show(text, new ToolStripItemControl(item), duration);
        }

        /// <summary>
        /// Displays a custom C1SuperTooltip window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        /// <param name="pt">The position in the client area in which to display the tooltip.</param>
        public void Show(string text, ToolStripItem item, Point pt)
        {
            Show(text, new ToolStripItemControl(item), pt);
        }

        /// <summary>
        /// Displays a custom C1SuperTooltip window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        /// <param name="x">The X position of the client area in which to display the tooltip.</param>
        /// <param name="y">The Y position of the client area in which to display the tooltip.</param>
        public void Show(
            string text,
            ToolStripItem item,
            int x,
            int y)
        {
            Show(text, new ToolStripItemControl(item), x, y);
        }

        /// <summary>
        /// Displays a custom <see cref="C1SuperTooltip"/> window.
        /// </summary>
        /// <param name="text">The text in the tooltip.</param>
        /// <param name="item">The <see cref="ToolStripItem"/> with which to associate the tooltip.</param>
        public void Show(string text, ToolStripItem item)
        {
            Show(text, new ToolStripItemControl(item));
        }

        /// <summary>
        /// Hides a tooltip if it is visible and associated with the specified control.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/> with which the tooltip is associated.</param>
        public void Hide(ToolStripItem item)
        {
            // Matches through the item wrapped by the current control. GetToolStripItem returns
            // null when the current control is not a wrapper.
            if (GetToolStripItem(_control) == item)
            {
                Hide();
            }
        }

        #endregion

        #region Styles

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected Style GetOrCreateStyle()
        {
            // Style access passes straight through to the shared tip window.
            return _tipWindow.GetOrCreateStyle();
        }

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ApplyStyle(Style style)
        {
            _tipWindow.ApplyStyle(style);
        }

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Image GetGradientImage(BackgroundGradient gradient)
        {
            // resolve automatic gradient:
            if (gradient == BackgroundGradient.Automatic)
            {
                // Automatic is resolved from the current visual style color scheme: Metallic maps
                // to Silver, NormalColor to Blue, HomeStead to Olive, and any other scheme to
                // None.
                switch (VisualStyleInformation.ColorScheme)
                {
                    case "Metallic":
                        gradient = BackgroundGradient.Silver;
                        break;
                    case "NormalColor":
                        gradient = BackgroundGradient.Blue;
                        break;
                    case "HomeStead":
                        gradient = BackgroundGradient.Olive;
                        break;
                    default:
                        gradient = BackgroundGradient.None;
                        break;
                }
            }

            // load corresponding image:
            switch (gradient)
            {
                // Decodes an image from the matching embedded string on every call; nothing is
                // cached here. None and any unlisted value fall through to null, and Gold and
                // Vista are reached only when set explicitly.
                case BackgroundGradient.Blue:
                    return ResourceLoader.DecodeImage(GRADIENT_BLUE);
                case BackgroundGradient.Silver:
                    return ResourceLoader.DecodeImage(GRADIENT_SILVER);
                case BackgroundGradient.Olive:
                    return ResourceLoader.DecodeImage(GRADIENT_OLIVE);
                case BackgroundGradient.Gold:
                    return ResourceLoader.DecodeImage(GRADIENT_GOLD);
                case BackgroundGradient.Vista:
                    return ResourceLoader.DecodeImage(GRADIENT_VISTA);
            }

            return null;
        }

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTooltipWindow(Control ctrl)
        {
            // True only for the shared tip window instance, compared by reference.
            return ctrl == _tipWindow;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Linear scan of all keys, comparing the wrapped item by reference. Returns null when the
        /// item has no registered wrapper.
        /// </summary>
        private Control FindItemControl(ToolStripItem item)
        {
            foreach (Control control in _toolTips.Keys)
            {
                ToolStripItemControl itc = control as ToolStripItemControl;
                if (itc != null && itc.Item == item)
                    return itc;
            }
            return null;
        }

        /// <summary>
        /// Returns null for null, or for any control that is not an item wrapper.
        /// </summary>
        internal static ToolStripItem GetToolStripItem(Control ctl)
        {
            ToolStripItemControl iitc = ctl as ToolStripItemControl;
            if (iitc == null)
                return null;

            return iitc.Item;
        }

        /// <summary>
        /// Subscribes the handlers that drive the tip: MouseEnter arms it, MouseMove records
        /// activity and checks the pointer, MouseDown and KeyDown hide it, and ControlAdded and
        /// ControlRemoved extend the hooks to children. Under an Inherit public direction, Rtl
        /// takes this control's RightToLeft, so the last control connected decides it until some
        /// control raises RightToLeftChanged.
        /// </summary>
        private void Connect(Control control)
        {
            // rtl:
            if (GetPublicRtl() == RightToLeft.Inherit)
            {
                this.Rtl = control.RightToLeft == RightToLeft.Yes;
                control.RightToLeftChanged += new EventHandler(control_RightToLeftChanged);
            }

            control.MouseEnter += new EventHandler(control_MouseEnter);
            control.MouseMove += new MouseEventHandler(control_MouseMove);
            control.MouseDown += new MouseEventHandler(control_MouseDown);
            control.KeyDown += new KeyEventHandler(control_KeyDown);
            control.ControlAdded += new ControlEventHandler(control_ControlAdded);
            control.ControlRemoved += new ControlEventHandler(control_ControlRemoved);
        }

        private void control_RightToLeftChanged(object sender, EventArgs e)
        {
            if (GetPublicRtl() == RightToLeft.Inherit)
            {
                // Keeps Rtl in step with whichever connected control last changed direction, again
                // only under Inherit.
                this.Rtl = (((Control)sender).RightToLeft == RightToLeft.Yes);
            }
        }

        private void Disconnect(Control control)
        {
            // Unsubscribing with new delegate instances works because delegates compare equal when
            // target and method match. RightToLeftChanged is removed unconditionally; removing a
            // handler that was never added has no effect.
            control.RightToLeftChanged -= new EventHandler(control_RightToLeftChanged);
            control.MouseEnter -= new EventHandler(control_MouseEnter);
            control.MouseMove -= new MouseEventHandler(control_MouseMove);
            control.MouseDown -= new MouseEventHandler(control_MouseDown);
            control.KeyDown -= new KeyEventHandler(control_KeyDown);
            control.ControlAdded -= new ControlEventHandler(control_ControlAdded);
            control.ControlRemoved -= new ControlEventHandler(control_ControlRemoved);
        }

        private void control_ControlAdded(object sender, ControlEventArgs e)
        {
            // Children added to a connected control are connected too. Because they also get a
            // ControlAdded handler, their own later children follow.
            Connect(e.Control);
        }

        private void control_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Children removed from a connected control are unhooked, so they stop arming tips.
            Disconnect(e.Control);
        }

        private void _timerShow_Tick(object sender, EventArgs e)
        {
            // One-shot: stops itself, then hides, ending the duration given to Show.
            _timerShow.Enabled = false;
            HideTip();
        }

        private void control_MouseEnter(object sender, EventArgs e)
        {
            // While the user holds a visible, clickable tip (TrackingMode), entering other
            // controls neither hides nor switches it.
            if (TrackingMode)
            {
                return;
            }

            // traverse up the tree
            if (!_toolTips.Contains(sender))
            {
                // Events from connected children arrive with the child as sender. Walking up
                // Parent finds the nearest registered ancestor, whose text is then used. If none
                // is found, sender stays the child and the checks below skip it.
                Control parent = (Control)sender;
                while (parent != null)
                {
                    if (_toolTips.Contains(parent))
                    {
                        sender = parent; // found control!
                        break;
                    }
                    parent = parent.Parent;
                }
            }

            // Entering a different control drops the current tip and clears the recorded hide
            // position.
            if (sender != _control)
            {
                HideTip();
                _control = null;
                _lastMousePosition = Point.Empty;
            }

            // Arms only when active and the pointer is not at the position recorded by the last
            // hide. That position was cleared just above whenever the sender differs from the
            // current control.
            if (_active && Control.MousePosition != _lastMousePosition)
            {
                if (sender is Control && _toolTips.ContainsKey(sender))
                {
                    Control topLevelControl = GetTopLevelControl(sender as Control);
                    if (topLevelControl != null)
                    {
                        // Arms only when the control's top-level window contains the focus, unless
                        // ShowAlways is set. A control with no resolvable top level never arms.
                        if (topLevelControl.ContainsFocus || _showAlways)
                        {
                            _control = sender as Control;
                            _timeEntered = DateTime.UtcNow;
                            // The polling timer is created on first use, and toggling Enabled off
                            // and on restarts it. _timeEntered starts the initial or reshow delay
                            // measured in _timer_Tick.
                            System.Windows.Forms.Timer timer = _timer;
                            if (timer == null)
                            {
                                timer = new System.Windows.Forms.Timer();
                                timer.Interval = 10;
                                timer.Tick += new EventHandler(_timer_Tick);
                                _timer = timer;
                            }
                            timer.Enabled = false;
                            timer.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the window whose focus decides whether tips arm and whose events ShowTip hooks.
        /// A context menu is replaced by its SourceControl. An item wrapper uses its own
        /// TopLevelControl walk, reached through a cast because that property hides
        /// Control.TopLevelControl. Other controls use Control.TopLevelControl. Null input gives
        /// null.
        /// </summary>
        private Control GetTopLevelControl(Control control)
        {
            if (control is ContextMenuStrip)
                control = ((ContextMenuStrip)control).SourceControl;

            ToolStripItemControl iitc = control as ToolStripItemControl;
            Control result = iitc != null ? iitc.TopLevelControl : control != null ? control.TopLevelControl : null;
            if (result == null)
            {
                // Fallback when no top level was found, as for a control not inside a top-level
                // window. The empty loop climbs Parent until result has no parent.
                for(result=control;result != null && result.Parent != null;result=result.Parent)
                {
                }
            }
            return result;
        }

        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            // Every move over a connected control resets the auto-pop clock, and hides the tip if
            // the pointer has left the current control.
            _lastMove = DateTime.UtcNow;
            CheckMouseOver();
        }

        private void control_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key hides a visible tip, unless Ctrl is held with HitTestVisible on.
            if (_tipWindow != null && _tipWindow.Visible && !HoldOnMode)
            {
                HideTip();
            }
        }

        private void control_MouseDown(object sender, MouseEventArgs e)
        {
            // A click hides a visible tip, with no HoldOnMode exception.
            if (_tipWindow != null && _tipWindow.Visible)
            {
                HideTip();
            }
        }

        private void _form_Deactivate(object sender, EventArgs e)
        {
            // Losing activation hides a visible tip unless ShowAlways or HoldOnMode applies.
            if (_tipWindow != null && _tipWindow.Visible && !_showAlways && !HoldOnMode)
            {
                HideTip();
            }
        }

        /// <summary>
        /// Shared handler: ShowTip hooks it to FormClosed, Move and MouseDown of _form, so closing,
        /// moving or clicking the form hides a visible tip. Its EventArgs parameter lets this one
        /// method bind to all three delegate types.
        /// </summary>
        private void _form_FormClosed(object sender, EventArgs e)
        {
            if (_tipWindow != null && _tipWindow.Visible)
            {
                HideTip();
            }
        }

        /// <summary>
        /// Runs every 10 ms while armed, in this order: hide if the pointer left, auto-pop, follow
        /// the cursor, then decide whether a pending tip is due. A tip hidden by the pointer check
        /// returns at once, and one hidden by auto-pop returns too, so a hide does not lead to a
        /// show in the same tick.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (_tipWindow != null)
            {
                if (_tipWindow.Visible)
                {
                    CheckMouseOver();
                    if (!_tipWindow.Visible)
                        return;
                }

                if (_tipWindow.Visible)
                {
                    TimeSpan elapsed = DateTime.UtcNow.Subtract(_lastMove);
                    // With AutoPopDelay 5000, a tip shown at t = 0 with no further moves hides on
                    // the first tick at or after 5000 ms. Each MouseMove over a connected control
                    // pushes that point back.
                    if (elapsed.TotalMilliseconds >= _autoPopDelay)
                    {
                        HideTip();
                        return;
                    }
                }

                if (_tipWindow.Visible && FollowCursor)
                {
                    // The window is repositioned on every tick while visible, so up to every 10
                    // ms.
                    _tipWindow.Location = GetCurrentMousePosition();
                }

                if (_control != null && !_tipWindow.Visible)
                {
                    TimeSpan elapsed = DateTime.UtcNow.Subtract(_timeLeft);
                    // If the last hide was at least ReshowDelay ago, the wait is InitialDelay;
                    // otherwise it is ReshowDelay. With defaults, a hide 40 ms ago means waiting
                    // 100 ms from entry, and a hide 2 s ago means 500 ms. _timeLeft is
                    // default(DateTime) before any hide, so the first tip uses InitialDelay.
                    int delay = elapsed.TotalMilliseconds >= _reshowDelay ? _initialDelay : _reshowDelay;
                    elapsed = DateTime.UtcNow.Subtract(_timeEntered);
                    if (elapsed.TotalMilliseconds >= delay)
                    {
                        // With FollowCursor the tip appears half a font height below the pointer;
                        // otherwise at the automatic location. The timer keeps running after the
                        // show, which drives the auto-pop and follow checks.
                        if (FollowCursor)
                        {
                            ShowTip(this.CurrentText, GetCurrentMousePosition(), false);
                        }
                        else
                        {
                            ShowTip();
                        }
                    }
                }
            }
        }

        private void ShowTip()
        {
            // POINT_AUTOLOCATION marks automatic placement. It goes into PopupEventArgs unchanged,
            // and GetLocation there supplies the final position.
            ShowTip(CurrentText, POINT_AUTOLOCATION, false);
        }

        private void ShowTip(string text, Point pt, bool force)
        {
            // Nothing is shown in design mode, whether forced or not.
            if (DesignMode)
            {
                return;
            }
            if (!force)
            {
                // Non-forced, timer-driven shows need an active component, an armed control and
                // text, and hide otherwise.
                if (!_active || _control == null || text == null)
                {
                    HideTip();
                    return;
                }

                // Hides if the pointer left the control during the delay.
                if (!IsMouseOverControl(_control))
                {
                    HideTip();
                    return;
                }

                // Suppresses the tip while the control's own context menu is open for it.
                if (_control.ContextMenuStrip != null
                    && _control.ContextMenuStrip.SourceControl == _control
                    && _control.ContextMenuStrip.Visible)
                {
                    HideTip();
                    return;
                }
            }

            // Moves the hooks to whichever form hosts the tip now. Unhooking the old form first
            // keeps a form from collecting duplicate handlers, and stops a previous form's events
            // from hiding this tip. A control outside any Form gives null, leaving no form hooked.
            Form topLevelForm = GetTopLevelControl(_control) as Form;
            if (topLevelForm != _form)
            {
                if (_form != null)
                {
                    _form.Deactivate -= new EventHandler(_form_Deactivate);
                    _form.FormClosed -= new FormClosedEventHandler(_form_FormClosed);
                    _form.Move -= new EventHandler(_form_FormClosed);
                    _form.MouseDown -= new MouseEventHandler(_form_FormClosed);
                }

                _form = topLevelForm;

                if (_form != null)
                {
                    _form.Deactivate += new EventHandler(_form_Deactivate);
                    _form.FormClosed += new FormClosedEventHandler(_form_FormClosed);
                    _form.Move += new EventHandler(_form_FormClosed);
                    _form.MouseDown += new MouseEventHandler(_form_FormClosed);
                }
            }

            // Whitespace-only text counts as empty. It skips Popup and shows nothing, but does not
            // hide either.
            if (text != null)
                text = text.Trim();

            if (!String.IsNullOrEmpty(text))
            {
                PopupEventArgs peva = new PopupEventArgs(topLevelForm, _control, pt, text);
                // Handlers may cancel, replace the text or change the location. A cancel or empty
                // replacement text leads to HideTip below.
                OnPopup(peva);
                if (!peva.Cancel && !string.IsNullOrEmpty(peva.Text))
                {
                    if (force || _control != null)
                    {
                        // The location is read from the event args after handlers have run.
                        // _lastMove is reset so AutoPopDelay counts from the moment of showing.
                        _tipWindow.TipLocation = peva.GetLocation();
                        _tipWindow.Text = peva.Text;
                        _tipWindow.Visible = true;
                        _lastMove = DateTime.UtcNow;
                        return;
                    }
                }
                HideTip();
            }
        }

        private void CheckMouseOver()
        {
            // Hides only when a tip is visible for a control, the pointer is outside that control,
            // and HoldOnMode is off.
            if (_control != null && _tipWindow != null && _tipWindow.Visible && !HoldOnMode && !IsMouseOverControl(_control))
                HideTip();
        }

        /// <summary>
        /// Tests the pointer against the control's screen rectangle; disposed controls and design
        /// mode give false. Item wrappers use the item's bounds in its owner strip, converted
        /// through the owner, and give false once the item is disposed or ownerless.
        /// Rectangle.Contains excludes the right and bottom edges: a 50 × 20 control at screen
        /// (100, 100) contains (149, 119) but not (150, 119).
        /// </summary>
        private bool IsMouseOverControl(Control control)
        {
            if (control.IsDisposed) return false;

            if (DesignMode) return false;

            Rectangle rcControl = Rectangle.Empty;

            ToolStripItem item = GetToolStripItem(control);
            if (item != null)
            {
                if (item.IsDisposed || item.Owner == null)
                    return false;

                rcControl = item.Bounds;
                rcControl = item.Owner.RectangleToScreen(rcControl);
            }
            else
            {
                rcControl = new Rectangle(Point.Empty, control.Size);
                rcControl = control.RectangleToScreen(rcControl);
            }

            if (rcControl.Contains(Control.MousePosition))
            {
                return true;
            }

            return false;
        }

        private void HideTip()
        {
            // _control is cleared first, so code that runs during hiding already sees no current
            // control. The old value is kept to decide on disposal.
            Control control = _control;
            _control = null;

            if (_timer != null && _timer.Enabled)
            {
                _timer.Enabled = false;
            }

            if (_timerShow != null)
            {
                _timerShow.Enabled = false;
            }

            // A wrapper not in the table comes from one of the Show overloads that take a
            // ToolStripItem, so it is disposed here. Registered wrappers are disposed only by
            // SetToolTipInt.
            if (control is ToolStripItemControl && !_toolTips.ContainsKey(control))
            {
                control.Dispose();
            }

            if (_tipWindow != null && _tipWindow.Visible)
            {
                _tipWindow.Visible = false;
                // Only a real hide records the time and pointer position used by the reshow delay
                // and the MouseEnter check.
                _timeLeft = DateTime.UtcNow;
                _lastMousePosition = Control.MousePosition;
            }
        }

        private string CurrentText
        {
            get
            {
                // Null when nothing is armed, or when the current control is not registered,
                // because the Hashtable indexer returns null for a missing key. ShowTip treats
                // null as a reason to hide.
                if (_control == null)
                    return null;
                return (string)_toolTips[_control];
            }
        }

        Point GetCurrentMousePosition()
        {
            // Half the font height below the pointer: with a 14-pixel font height, a pointer at
            // (300, 200) gives (300, 207).
            return new Point(Control.MousePosition.X,
                Control.MousePosition.Y + Font.Height / 2);
        }

        /// <summary>
        /// Reserved for <see cref="C1SuperTooltip"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool TrackingMode
        {
            get
            {
                // True while a visible tip for a control is held with Ctrl and HitTestVisible.
                // control_MouseEnter ignores entries in this state.
                return this._control != null
                    && this._tipWindow != null
                    && this._tipWindow.Visible
                    && this.HoldOnMode;
            }
        }

        internal bool HoldOnMode
        {
            get
            {
                // Reads the live modifier state, so the hold lasts only while Ctrl is down.
                return HitTestVisible && ((Control.ModifierKeys & Keys.Control) == Keys.Control);
            }
        }

        #endregion

        #region ToolStripItemControl

        /// <summary>
        /// Stands in for a ToolStripItem wherever a Control is expected. It can be a key in
        /// _toolTips, and it re-raises the item's MouseEnter, MouseMove and MouseDown as its own
        /// Control events, which Connect subscribes to.
        /// </summary>
        class ToolStripItemControl : Control
        {
            private ToolStripItem _item;

            public ToolStripItemControl(ToolStripItem item)
            {
                _item = item;
                // The item's handlers keep this wrapper referenced until Dispose removes them. The
                // item needs an Owner at this point, because UpdateItemBounds reads it.
                _item.MouseEnter += new EventHandler(_item_MouseEnter);
                _item.MouseMove += new MouseEventHandler(_item_MouseMove);
                _item.MouseDown += new MouseEventHandler(_item_MouseDown);
                UpdateItemBounds();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Detaches from the item, so a discarded wrapper stops forwarding events.
                    _item.MouseEnter -= new EventHandler(_item_MouseEnter);
                    _item.MouseMove -= new MouseEventHandler(_item_MouseMove);
                    _item.MouseDown -= new MouseEventHandler(_item_MouseDown);
                }
                base.Dispose(disposing);
            }

            public Control TopLevelControl
            {
                get
                {
                    // Walks from a nested item up through OwnerItem to the top item and takes the
                    // strip that owns it. A context menu is swapped for its SourceControl, then
                    // Parent is climbed until a Form is found. Gives null when there is none, for
                    // example an ownerless root item or a strip outside any form.
                    ToolStripItem root = _item;
                    while (root.OwnerItem != null) root = root.OwnerItem;

                    Control parent = root.Owner;
                    if (parent is ContextMenuStrip)
                        parent = ((ContextMenuStrip)parent).SourceControl;
                    while (parent != null && !(parent is Form))
                        parent = parent.Parent;

                    return parent;
                }
            }

            void _item_MouseEnter(object sender, EventArgs e)
            {
                // Bounds are refreshed on each entry, since the item may have moved since the
                // wrapper was made. The Control MouseEnter event is then raised for
                // control_MouseEnter.
                UpdateItemBounds();
                this.OnMouseEnter(e);
            }

            void _item_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                OnMouseMove(e);
            }

            void _item_MouseDown(object sender, MouseEventArgs e)
            {
                OnMouseDown(e);
            }

            void UpdateItemBounds()
            {
                // Converts the item rectangle from owner to screen coordinates, then subtracts
                // this control's own screen origin. Bounds thus holds the item's size, placed
                // relative to that origin.
                var rc = _item.Owner.RectangleToScreen(_item.Bounds);
                Point pt = this.PointToScreen(Point.Empty);
                rc.Offset(-pt.X, -pt.Y);
                this.Bounds = rc;
            }

            internal ToolStripItem Item
            {
                get
                {
                    return _item;
                }
            }
        }

        #endregion

        #region gradient image strings

        /// <summary>
        /// Embedded image data that GetGradientImage decodes with ResourceLoader.DecodeImage for
        /// BackgroundGradient.Blue.
        /// </summary>
        static string GRADIENT_BLUE =
@"iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAABydJREFUaEPtVmlzFUcMnPz/HxeucCaAbbDBBza+wOTDpqWWejTz9mGgKhRVmBLjVqu7NbvPNvxx/e/SfvgPzD9c7YedduWfYb5ae7qfsnn16f6/zV8We9Qv5bOsGG+7vwkfqL2iszCWQrMDTOPaQ4QUchYbQvX8bdjgeVGJtc14kAzyKi8sB7ptqHVPF9DMlfbMvElnU8Qr6An75rydX7vUZaYOl+cjfFlimvo0M8xFUEhkIB91WoO2VSmzazxbVQ0CaWZ5hHXDnnWzXN7EAyrLN/vAilirhB1cubleJM2K4HiKqOll2i6mhaPuYlwFMRgWFsQL4yoLyizTKcgBDSyubKQktdTqyanSpbfNtNEjoLh5mmu4IM2FDcM3MG7+bHV+Y7XVCQ2VrqGyqa+zINPA3HNv7cwI24yeszgBxrvYnpxyB+OaUmdnTcxoRVDc8Pejr4q6mdueXmS0NHxRKajGCRNUfZiN/bSespkezCduhq04B8xVLpgWgG8cnBVRZClxAmVNmGMbUihlItvPcdZQysxMkUpO3kgRXBAyf5Y2OUO6kbi5AEw7u16soOY5gtOJGVvbbIrr5dRLGwInM6WYGJspApKZOrY2LafJyqhF45T2h3O8VCcz1zbX+nC9oMQQ17OLeW3NZufVcnpl09U4kE3jKeIDnLDBnH6mWJG5Wlo0FCV7UjDIk8mWEc1mLsUpwCDzTCBbigczDbF2I5GGWm2TOrmcRSsMNx9XqWNjWK44xultAGcMm1mzHMNMf5zFHyk5MjPV1cPsyq8wl35t1tEWEPzVLAAfZiqOLtYjlFt3ALdjN1gliLugZXGaGu3AqIE9rKJNTP9FyrK1a5OlfwJq4wrV73ozr9qGVZnLOG1q0Z8Hq/EANqfOtEN8OV/e6/RgtO+5hLxwMtQ0szliBG2qHp2hkgGYuavl/zbg5lLvbmtN8DEsDQj9O57pJAgSI6oJHFPcwukDUlFkVBkXyzbNBykFMJzLg2dbqqmhIWyj6OC883VBOzhbrGgT4GYfIX3QFFnbrwbiErf/cUEN6WeLLGG2Xh4fs0haBBkPIkCZeWu5J9RrMjO/HQdoKxP4dGVHC2nO2Nbax+i0x9kIresbv4TaRTaTwnVs7emIc2pm1puiC9JF5GNaAMim2bcArYEYZeZqW21JbpabP2RRgVang73q5NT5tueNnVmQkiTPEUmJrcW1SYViBDJIM4Ew72ZEjE+W3ZMIlUEaAJabIc2+AvIQDCRbHzVu0BiGiKOTV8j0UGZr5h1XRCmYCkzL2WXcTCdOFse1FS9SwMw7x1bVQ4YjXS2UJbqF7nh5TdZtwq8ZkXxMncSo4a9KQVxrPE4CVWFandnOrAnX1q7jMt98ZOgVbcBHiZVVBCFzfWPzavRLUXNBWiE6020znbbQ2S6SNKNN6TK6WiTRuaVeTrw7QbY6IMZp4LDgJCUYzMEehnMQFTJyM6u91AyApT3b2tS4+XD5B3Vkp/xsg2HcpDlcGhUUCW+2q6NuruPA74e4LkjezWiy//twsfIWgFMDOL2kB9nU28xt4STIk1l95LlmRr1gsI9fZISAQjtwfQtb3opZisN0myDML9652k85aVMxrmYB22ZmwzwX1dv5ptlzitwQOJnnU4ongmzQ4Yupi0cMo5Vl4mQA3Hxg1C1VNIxzM9g187NUAAiH0vUg03ywPEOBckARPXaS1B1dAKaFJ200h21MjFGm2+ZKfQ1P6b6gPfUknE/37SSup414BcqIXWybzeaNItByHHzmkpSldaciCMpFerQWcPOTGi/bFKTb7S9PiqahYSFpwlgYo9Ejf3v6tntMOrXp54iPox2tq79iqxGDeX95PMZH3MaNIKMy9G+XZujt8hhSls+i2GKajxMyCszsMzs3gfhMr7lpptPrr4JFbgO+GfWmnB6hwojYoinLtlWdzSB1dSiq082mpwzPrL4DijJlhee93tAsnVOP0vyojAzX0L4ZhrJHngqIp7Oh31a8Eaer2K4d472eEmRhHlVMy96Sm3P2MAe6zsPRZoJkzEwDRCqN5aTH2jxtc/d4CsdVJ1IjRqMt5ro5L8Jns6zCBMbnXG9reLz/PC0L+uYHyRLgFDP4d4dX06QjGGo3IkRaEPzOo+LaD6irp4JAprrey8wYdA91KvhpK2YxcJl5UNR2NaWku5k3LOz9DUym8nHtmU0RpPf3zCBPgNzUFDkp6JlKt6PYzNU/q3eGtdM0zPd34pEiyz0g+8mWTFYLamS7qPD30n/PU9DGZutzVcc10dV9rY98s9vgYTZOZlNKXmeInWlxh+IJqTx5yZ6YIzNvVlyE+4ug3is2D2bemfe8rdY332qj4Lc3/3nb651e5G//wr7xG0uyuxf2K36HrX7b331Uv+JHtfoDd/dR3X1Ut/4m/l2+Seovs/7M3/sv+93/hr7zR+ruhf3kF/YfmMxTVlV+T0MAAAAASUVORK5CYII=";

        /// <summary>
        /// Embedded image data decoded for BackgroundGradient.Silver, including when Automatic
        /// resolves to Silver.
        /// </summary>
        static string GRADIENT_SILVER =
@"iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACTtJREFUaEPFWulaW7kS1H3/lwx4xYBZTTJZyO1auqVzbAI4PyKETnV1VbWcbyYJdv73+/fvdvYK89mrne3Elf+9+XW8wqSY3s0tPtrvLnwN+KoaKIFLZVCSq72GCJsNu6vtKIsZx28D/YLBL4fsOdh30QOmnKGJnhw0lu/gyhHm88UMV43XbB+N9W2o2ziUg3XIhclyHK/MKkEN0p1s7rf+Q1a9shqjycfr1683GkWHoP16TRmfx55gehLUUZlohLE6p7geNQlVlNUwU+mMrMQ4Nw28sgbxO66dk8ufFEfkjRQku8yvYZ4tRfVVo/zaxl77OXd/osbkn/GFU986uAoNEwTjjN1+/ZQDpTXqKPNnkH4Qd2UUTS4HDPrgVGkQZQpkQazXLMbjJJC2RxA6QSwnn1qypYjSPHrr5xvm05Fztv0Ag4MgHj+AXBSVtlSrr8nhsIUAJZ9GzuQIhuOIqqH0coZm22wdxKkiZHRMZgyXocoaAlxezXbZvqew3+AYWTzc8sePMLauZAw4HwG/ixtXMdHjZNssjQq7G5NQrN1o69pAoeaijbVCiGpESQDapMoARTiXT8cqKZfMH142+tG+/wcnD594/icCTEAXYnv5vckrRUl7ljuyZGGhzJoULYCEJEWYz2wz8QumZtqtNamGYo0noH1jqfN4zfhZ2UYfeuw7MfG3IL7ZCJyCmPwt+PguACUUYskPmWpJHJNrgXTQBHQBuoNBk7G+cveLDKFT2N3NPjlzDdhw1lXZaPr6NR5x8AK+AlFhA6q+xoLnayPyFxU6tBxpAx9o6RGTM8lyWXJVTN6tQqlrL4MroMoiZ92pVteG5CUObgChysnEaIqW+CUmm3qJFaxOAWBKRdGUAmBcu0vT0oPkyVH0O5Xm6TrM6jdKyRoeh/h6OdgXhSp+kURtqjNBNWsOXGmwOpQk7QQG5dDDAZNlpEgPCag5HJ6zUfG2vBzasxSZ4KDDyzNs2PR7MQjJarXkXQ862mLRrVMHNpnGB47cMsgloBQb1FIVZktt7jESlZbYJVvPh/b0fHh6fo5ThBYZ7L5oM8PrBA6zqSd2bHsSKU4oMKoxt4ElKUCJhdCZVZA2/Xy0Rwvce5TcQiAzHg5nWTT5yXWOyohuliB4tp4FmuvHp8dYCppttOSRAKeUMKOWwt/G8gzeXuZkTHx8iM3ZnJ+gajKhmXWbnamnorsROnh6SQ3M0X+gxL0sKzCIugw0qHG0B6yAPNEQFGaZJJ/Js5D54d4uGITvnei0SiEPRQCbS3I/iI0nWY8VGt32cB+nv++1VPP0k0B4aD40KNJAaI9ohfVQQQ17uA8z0J0VFTSklPr+PmVObHc1AD1sLeHZFl9dmO+w4hwaIOQkYAuoGFaNtjQ7goQXnTOBsu7vYnJ2B/2+Y7T3sFu3502D2d/dt9Bpg0rPSIorwahp+301AkIlpjAYl/sUG4SZaL+/3d/FttMko2CmyotZFHAybFhx3rJxC86ewMz1jDGmwTDd1VaiQwdNkWG+zU1dFNKBVWuent19C8ENRLJB34FLdaeLTIOT/hsKAGhPsC8ButOQmHwj3biVUFmhwFeyUJLB5CwG/00lBhKG3oCUzDfXFKDHhTLI29trMDKBtIw2duM1m3U2RRmTWXIqNL4rqFWD4Lrroox68I/zJWtSTJ3XSTILggwlIomnzTtUqGPteLqUrXrQVInJ17vrmzDTj4YAI3BGV5qMhEAbZq309x7I3YSnLLg077jAmeo9MkPZNeR31+0KD7ivmAA0rOiSt+jq+hqlVHFt2sqfPgooFUhN4LwoJqN3aouvcyw9bLdrdF71M4pgSDm0QHDVJW7bNG93V7FjbeFUHAGLbfAKdTIejWwYuAGg42QFlX0X5l6GbHcFs0UVoaC3t/SxOXnLjTqeExt1JLFcSB7fNBOlwo2Mu9psrzZK3G4FNtQHhjnazN1umD+u0AWZmzbfAqow9zayaZVaqzuBcc2Ka0QbnJTbFlS3bdgemMQtOvYLsLHWiXKzBq9vtTbBa9PMAPXiXEMKhUioe5bmW97Yg5mRtGkTT8qtlMlvN5hs9XtgpozSk9drRKx4es9xSDaSxSFNY41itfa52qwDI6j80cpuimUOTUjDYL90YHAymlkiOXmtO65bPNTDTp3VySPdXYwqfVut1qtYRUU5tCcpQ0sRMXm97GrEYItZrZbAKwhILvEcJ1OEhowrZDEuPKRozAEWMWIVk+GNCTIQ95OQ5uB1VjeurZo7hmM+RJymoG4bGLXSvKyID4KlzEssn3AusJdxBr1QIw7sFUoQHtCGHgwL1jrjCykRoURywUzMZJ0a2enPmcHIQ8J34XUbgoedCojMD56JeLXEtWf+t8pSFqjJi8VygW9nBSQGu7zsA5IHvWxDw9LIcNBicTkxw3BJG0GYGXwZOszRJACKckMDAUgtmxETE6BWj3FkkizMGyW/wGTrxOIVJjMCvRIKmE4Ms8NOeSC6zFscCTz54tgJTxjlvDwZ0cjiuIgtRHWU0/uzzFtw2GVMpm2xuED6AiCnSQHBJQSBAIT9mjVZLJ4oeAWe8IjXXSYvpNHjyDT0rBxFZ47V8Dhlnm9O6mTiMGgMX+PcfHEi6GS6yPYFj4sL2OK4/MLT21kXIqFMWZmjB2ec2UYYdQNwYvE5+cvF5ReSOfOCZZAwM1FtCnKFpsEZY7sIl6QNieQzlAlu0RJmKzRNuenpZkbUDOfGLxgp3qmwEzOIl6/XYj0me46mOaXjInWXLPHLMVx7ME8Mf+TzNf8D8x/+63u3dfp/jHdt/s/zg7qTsv6758nfNP9M/kNz/vlx4qnf0v+w5n8+f/CPW8nm5skfmu/90T3+VeqDfw/qsn9oPv477scZ/K337J0/Y7z308nJH2L+zjz8pPRpqJ8lz9zt6KfeTxD64fvM3eodhTOA3ic5c/+dud6fOgP098PqjbGPg9kbiPV+4IcA3ro8e+U7rkfv2B6/h3vM4F3ms9eJN8dPv6F96l1uvad/5uofRdTHDx8H8QnK+Yuf3Zy7+ZHTuavpI7Dz9vwzuuEjuvdh86eI+aHkp0p+qHnu8qfA809+jz8LPsX482d/ZP3Jhz9zr0/SPwX4TwXOXa3+GcQZoP/ziPp3Eh8H83+M8rF/i2LVX5n/D9j/hOLtAawwAAAAAElFTkSuQmCC";

        /// <summary>
        /// Embedded image data decoded for BackgroundGradient.Olive, including when Automatic
        /// resolves to Olive.
        /// </summary>
        static string GRADIENT_OLIVE =
@"iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACmVJREFUaEPtVel6U0cW7Hn/ZyALhCUk8YQ1gzFeAGOszZZkSbYk7xsY8g5Ty+m+V4IJgT/JxyRf5aROnarqa0jIvy5/309f/BfCX4z0xUl+Mv6+eL9/MfP+NK9TX/UAeNGpwJPw9wUPnOS0Ti/eA+DTS62Y9hjWYUjZxGLHZJUbFfGmP83XsIEnOqoXcp5foffjK0giHJ/AK172R6rC3RGYXLwHfJroK+p1k4vfJwyfh8lu4XfAbpFQ3FVKGQ7JFZpzKIEqBg+c6UO3ldDfZSKlfqrC5+/G5+/HOQOCdXI+kxxjvaBiJ8347LEkAw7FgiOvK+E6VrBF1fhsNkXMt1htzZi3UU8+n/lNQ/wscxPMUELfO3+3h/CeD7pROuOMFbyKvbcuw3vqyUuYrgovFVFXszHGN672FL7aPXsHKFnyIOb1RotZQZjJU+RZUR1OIbLOIgw5RgLzHpSkfygpgHONuvxRWUGALWpEe5J1dHo14nw3irzCdVgv7fyuqxHCSNpnwqKMujjnmQmPTt8ycxLY9ToHXKnkUwJzoEriJpGmTKLU69WQ5rfDFElXYL4dEjibvIXPSnXVM1QQDlOJnbwdBM95KYPjun41PL4apuPKgZbB8Zt6snCGla9eQleyevKGxUgqLKJ3TCxy1fsGIni5ionvlMDxG3CtRrRnES/nw86RzkcMg9uxo66ZiqP8XQgm+GydI0V0uL4WZ4SPLuvh/tFl/+gNUUplkE6QH7/pp+ILUjMd2p0zseZe6Onwspf7aD1UN+bhm55jyJBf9uJEsecih3EgagT5ebF41I58D+Eu2QWsIgHwsprXr2FOB3ZfdA8ucouKuJKI24A8Ra89GBC2tA1C+Exsh5WlUjz9jJBiv9yGO98KV2Old/dVGrhkeHsf+7kkTBOBusQgUHTFaiXtn28R5cDzFgCfRPIDGSjyZMJrDtPKW3S5kZks+jRjUHgaasec6zk4V8y8uo76FLjgTGRQz7J61pkCEjWDR6ZS6E+02n3WzlaREHFq51NNV0uaIHPWntiRYVHogE/iAYRdBIWzCk/OWtOzVolhVawAa1ZUgTVNTlvEWWvMW3HUrBYrD2MGXtbhtDUWTELhqcmVVhI8YBtfOm2m8WmTAd4CCjStBI9q5Ws87UWmMT4FcC6kqiu9s6TBl/cQOHGmoS6RE+p7J1AknlDHKg+BCMJy2ESySWQHTaXCtnDShs+Wm4FMauuu+QwaEhu7p5sJTHgNB8kxrc4UUeHXeQWJSNo9pkoEQV7cUMWsodIVPn494tzIGZAN1W2MTixujAR7ZCaSVeIkk7iVtU6QxMqJolr4SCZMkldDNQ6PX1XtVLBKkTnhPDwiRsAclzWuEQunU8m34fG6JrgIAbKOxlzNNaDk6GgdYUqDcvgDcrg+BLIBEYdfDo5e4uAK8AF9mmGlwToBs1JJUrmJG0UvSv2ka5L1BeZO3MBfmO+EnpUj6HGyP+0cPt85eEHAekDQ4clwEK9xOnhunvpgBBYRJj9KbNCM9ucR7h+suaU+dw7XXIRrNM541hju7zPJuc9wBkSBV5+yzfrBWuodrPb3V3tM1tz7ENd60BWmpyoiV0phJOGzW0UZNKkidGcCEJNvXc6VKlZVrHSp+2RSbCsIr/SmcERFtiozDXRB9ql0p6zAlG01dafLvelyd38ZDiJM8SCucyIVmFmxnLZ5ngGUGlZkoLWgRPDys+3pM84JSDgchpviRMRcZhAWTfhyJZWbMhnuLcnamoppS44t3pa2gOkSV2W8glMkIWBDOBZLFcY8z4tW8iltTZ7WgMNT3OpKBwaIxcbrUgcYLyUcOuPFDuZkkZxWryWzCE6lVGRzUpKITOnKumLhydwPLDLcJp609xaBDqBDe+9JBxCBQSRX8KQwTWP7YBLQwilkEQaFi0Ke2uP/wNSyNUClvYf5n9xihWLlRJjLriW5hVbhu17RHnqL5uhC+DfuBtRdrm2I1pn8jaIavRaeWnTT16T1t2asDDfDZ4PrZoDw46ZgggmHCIsy7IlkERPVUeTd8hHYMGcbPU4NSKPHjd1HjdEjOEQeiz9qjsgp/g8lwSHTHwFFlcHPyI+XHzWGDxtDLA/lwHy4OXy4qfOm1gxX2BZhWZnXtJVhojF6wC6T2SvWtDl8sDl6oLwnrFQa1C3WICeKLKbXs+e83i+ZoohUOnjaHDyA6sPrwX1yKBTFuZKgSwrDmdxPvBkOD+5VK933ZNW0x1AEYRwcuLfBZAWsG8P7G7wGNgb37QHBTBuDXx2r4VeIQlW3sVMMoeOaNnZiebXzK8CV5F7Wq5YwDGyD4V56hYX7vyVpDjBJoOP9UmpbbqeewsfXnMlJ5+XOnnlDWoepH+r6zsJshfTqirVuWEiv+gvIE32AXMqCOKZE61hpW0AdTzsLybdX/V/KjCR1iVWRWkp1n+FfXoYPhFjvZcKwlP6CZ81MnsLao483EIZ/jph0lyovkg2JrPcz3ASIuUlZmbGuZPYkSC9qVnKFTTB1/Wm2juuL/s+J564c3Z9edul70QWgyMEJ/adcwaurAYRxELp3NYVC5rjX3l17EjPdu897d587ltdao6x00wkCcw6HhDABRxA1std6JmWFMz3v/ijYZF5Ttn0qUyREhddww07pxzWRUNzi0zYyd6GvlfD2j4m+7h1NOEDuqO4OOHUUQfTkKs43SJIOXgrCyi5DMX5RKZKO8O1Vsts8bIV7FeLWHelFyR4rdN5O8EWSLapgsoRvw4cii2tAXOlM8glI1ni1Znex6buItLJ9a3XLuL2ydUtrVUdfWMOjqz23EgMCljrPjbdWO6U9SDGX8E0mO0K0QJFozOjxUlrp3CTgM2E+862by52by1Exd6VtJgyfrMzgRq5eVuRGEunLnR8iDFbOK+Q/LG9x2hQt1qVE2AvR9u0jYJ2vmNkGMS13bkB9RtxYbpvfIIqvjfUHrtIVho1mhFkpdw6zgtyZrFMk12OuSDTVUVo+ECubPECaSbavx5rPWi1iGuWx6wgX9fqz1o2l4mtRr1bbJBpLLYa/X2oBcQBZYuZ76nSAUKkyTtJwPSn5/TPlFYswV53gI/xmMasiwuGz1Zk69NQHOsPfAU9nYlDCCp2nPGfz36WnSDZxRj4yT5vmRfluSQYlOVknJcFqnx7JNxBVBMybNHDGGi87/22odNhdCE75Wjvhs0NdJCFAFpn8VidMVizGh8hcvaxABkzOkJDnOituZJGu+JnDZPcHmZyvklVpWmx8s9gknnLqs4lYpVAvpSQNGviylsiL+FAC4tCLJ04KP2l888Run2OqohaAzdVBtFafDXe9RfwarfEh0fVEIq6Aw9f8jg7XFolvQOjw5NWrY5HHz0x3sTKJm8+5Dqs9KmWjfhWu4WUl/VQF1etD8ili/jQ78QtWz3we/+rCm5/++b+6n/lP/P7/TX/mT/1u/U0/+1O/4H/6sz/28//p8Me+4q8Pf+q39KN/Wv31n/2p39J/Pvuf/9182f9oP//f7dp/Qp8frv2L/FWEP/PPk6/iZ/7MP4z++Zn/P37B/gv34WV0J0oj7QAAAABJRU5ErkJggg==";

        /// <summary>
        /// Embedded image data decoded only when BackgroundGradient.Gold is chosen explicitly.
        /// </summary>
        static string GRADIENT_GOLD =
@"iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAB/1JREFUaEPtVmeXFVUQHP8xZlERxYCKAcwRRTGggoIggmJEVFC/y7KwS9gc/QPX6qrunjszD4XnOR7Desre6go9s893wBvKb780Y/+D8thovLk+zokoj/X8jfJ1fmwbH5h/YD93v+0jVxPxgeEH7XUSm/ieD7gyPp00ll7/KU5kR1euvvIxLP+W5Z/iFpSK47ojLvIuX9ueHLaInQtxyOMWnoz0GRY4fT3DcirVabsOHYEzKJPZEs9MpSU61AfLtTEMmXI6n1adOJ1PPs0TCuWMjikCnhRkHeW1NK6b4Mnq/EiIpJIr3TWifYsf8eRQzfjBQ3aCXJ2ctbKOshcQ/aGsAfkQruaG7ivOuahyL/c9r3zf6pH2cOTx2ohWMIO19RCN6OHQO2GVT3nfvVMMhdg53RFRxi6pR/Ki9BHI8neVXXN1hi6U71C2H45VkVPFiOZVQAvlk9FMAuNkWcUa0zMMQEfT5kmWM0ep29H6rdLuSlnzMjxbyhqmcqE4D0WrMmvfNpFj2o3gpnxjWMMUT8t0lGmPBZW/LisAT2CC+y2Q0BUzKGNrw6hCwFdEKK1Oq80wzDILq9V0RYXQh2TlK5ZXvywrX/q0JniKQfxQJFlB+QsCC+dqxVuLnQGy/EVZVr+HEJe7OteqvHKiGKCKJM/aibLcsRrbhZXP25qvn1cuA8tVZuUEnkypBztEpJ7cT5iF8mcGO4kpqJOrlJzKG/Da+HGcyHTN5daHMnwcZSzHvL+U5HhZUijgKwPGQY6hfKx4RySmX6zXrrtk5U8NS5xGkOYUT7cVEXOd5aWjZfkoOwFfIYaumAdEjjZl6ROq14J+UuVrxiKTmkufNGXxSFk64tMJjFDMRbqbgWvw8mEuh8siiUe5GoeoQGaoLB7Ba3/stUWQ5GoKH8cUoYLk4mG8Nn78GSwqHGLNOcqHAvRGIGqwFghdWTyU5YPcMQ+WBU5DKLm2FmIo2/5RpGvyUVkgrMlpPFa0Fg6irNCHBG1XwD80tGttWRJl1SpYIXGgLACDDBWUZR8o8wrFWhOzBu78AZT3l/n9NhO5GkGna9khV1he+MDn/Ad2SOWcEpExq577G9sX3qc6gBXCMk7Yk8TfR/k9JjRrovWPoPIozFHUFGo+vw8KyvtcncMOHjC7Bvq0Upzbh/K7ZQ6AEcQUhLS+6+nWZZJuU+beCSj9TtSoz2OG3hIXozz7dpwAEU+S1/ukKVYD3vL0LEhw6QrUU3dn30ZZ6b2ciMYESUs8rYihvNdgZRLniMZakzo2uxflNyMHErBD1drn7qL8RjeHVVA5VymVO/NGU2aw72kxs8cUFxWVwozpyfegDEkG8DpRrdJ1PYlxi6GsAvBay2dfL4D0JBkIBWV0xgTKux1XdhfADoUC4iKVHp/Z3ZQrr5aZV1nrEa1heTNEhrP8SpkhLC0iHqsUP+cBlMVeLjMvs1ADikSR3voKyi9VRo9zvSwxLZCXymVTGnpYOEdiaJnyosr48aLNRK4ilrPoMInyC44rQUxBjSvE1GtCjt/5+bafhy5LzDkkOPp8Uy49x5AmcYmr6QPL3NbCa2N5tlwGmBbHtDJJ6h5TwFyUFQWeiSuhmPUMA7SMR4YVvLakq2CkFSLKT4+Ji0+j/FSUQQSce6pcTF6v4TLA8sVd5dKuSINwbRUUsDImuLULZS07g6StEzuZpouMlaVYrOFSwXJdpRN4sg6jjL0Gmj0l1641vbMp0/CeIEimK65ViusRYx5Pfty9aRDCcjGtBi5dYipP4Mnhua3QY35IYs+KCsqPOS4GMWUH+7USYuand6DMnM3A1I4i9MR6ZUvlR5nGfNRXKLVuq8CLFjM0zqYeKcC0Jq6Qa7WjSfiACKOswsOGKUC5gPepO0/3Ybz2dnaE7X6iI6YbxB+DsjoXeMJmwHkcrS3Pb0cZzYfazhT4Q6aYKIJz5AadpnjBymAPlqkHOcnbWl5hwBAXebdhOspGHuiscvt4QA9DGQwFdgziXVg0M20e5ftpYF6NqDYioHJiWzkPnnOb8TpgLgOY57c1+NdgBUUHvLa6YZTvKxfusyliwKFKlGW1JB7Aa6t2b3hYyaXYJETyMcygvLVjK1oXaqXL8dooV5jkLZs1dK6nbG3K5D3l/ChYP/WtERNxi+UhUKtFXZnc4if0vMktKFPCPA8iG7xWqJsbot0yBeW7W5iEVVeAymqVzNzdLXfSdfOu6gGtrrI8TIH8XBZSr1zGGoYU1byTRDOIRUNx3VyU72S0gtZ6eplila/K5zZ3T3D1u5vjlkSu5zajDEZMBmy9gwhL7iCJsnKK1qS3DmN3oHx7dJJkTgS6IJ7Ty2nfXiaIthB8Iq+05/Dk26oCuTWTkOetCXGvNMX2ARSS1Ra6/NxtfHJi4tZqvdVqppDYFRAGjNghlGV3kcrQqpJ4bZRvKRMJ3jLc4kfNzVXcn4Ry3aT3R0rHZfnszSxokrgSa+tm0gjK+JHQiU7CDtktwonHUL4pDJKzmKHUd3WiPjRxs558k3VU87IIrSEsbC/CJ2ctT3jhxs7F+i55U84yYZOYIKTYCa2ZkaJ3vFHlTFTE+9XR+gHkKm9qn2w81018rBSKegt/l00oI9EttOnUlYm38OepPC42ytf5yf3XP7BfR3yX/uu/86ivwL/sd47/bP+y145PfuO1/44/hja+JGP+Rbnx9fw7vp7/kD8MRv0NeC3/f7XxJfkffUmu81fN789f+pL8DvsQcctE8o8fAAAAAElFTkSuQmCC";

        /// <summary>
        /// Embedded image data decoded only when BackgroundGradient.Vista is chosen explicitly.
        /// </summary>
        static string GRADIENT_VISTA =
@"iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACRBJREFUaEPtVNlyG7cSRf7/K0VJFC1RHG7DXa6cpRvAULKdm7dbUaoNN06fpTFF56+Pj5/lX/8H8b+uUpW35vIR4M2+eTUB4C0QiUkC0q0Qsp+gAecokeSTHMm3208U7jxvH+7leB9rI5/Fxi3WW4WXY+FlpBnZvdRMPYbJLbxetZEEoTenhCCWiRCTKIjl4y0It4t2+UByf88vlJkmiRNvCbGsJdaroojaTl8r8PaWZJLg5FqxUtNXo0ljvj7Y1YPrZ2W3RRcQfCRfpcH9ev24XT80yAaIcRC6HjRznNzPrCRIpcSuqvEzMSqMcqAS3HOdaPJzUJ8LxjoUk0dqrh1N7hkvqu9KU9CYHItlY6MerFtUX38CfLCOyv52vd0SrM0dJ65V/JkHxCVHnJc7zq1ciMoJ5+XGq+oiUFeCl3AJMqeXD4ovtoRyqg+LCy3EASHCwYRd4TKS2ZsneiMcqXd47iUOESTTL6nhIplwT3P/9LVEyYp1Wq27a76oPs3iqSZWSLC3+LicbyzJznpOEZSk2sSzQerXsbg5UnyWH3hs7G0wR0ZcpKVjAYmV4kkvu+YSzGt6XSG+svwSj6d1ISG28I7eDn2sLYsWol6miU8dA+faJzNO1n/qY5Fw711y7RpCi6vtcLIRQvDE1XgCYa83nxQrKpoanjxPVZharOut4I/siRIKqkkYJVXJDPAiMoI4XD3oyl5NM52SqeSJ5nr87dV8c7rkqjleT6ipRb0ej8294GJqBl7ISzFB98k5HkmwquBP3TOMgKhOxwtGYLO0iGM9BcjkOtYMVCN5NvYdTrGMuzpkck3IaQTWPCUfKIbmgIaVuxB0SUZaDb8C99rsoGk8G3l5N+Eb1piiClB2sPfpJgVcJ5C6Fznc9HAtpkrJkHad9FRWX3GIdOKOPf6iv7Mu5I1wOqMZxwvPw1lIVt9zCv6Z0xHJFIAtgcVxiuGy3gQyOQKNyWSPZ51uvAUR8KpX4NrLqkIn7GyN2RO7ziIzki9xxqbF/jLua89m3++FaVzPxbz9/tIz2MtCDWuPWDLzXQIptjIqefvQSKkKZtcUD1jMb2VNVX5BG8+dOJSn3uI3/Q5r7/dgS7A779zsz7udVzhVEFRxGoJr2e1O1IANMXsz2MjCvqcYEQwOGopFVVkfRtHHOsLF6cW+Z0U+XVLcpkZaIVm8rSCe561D7sTb5EzFoYGYMru4UQ9w2/emqYoHnezY2NaY0BulNcUqaYTyqrQ4MWq9mDTiCfFxuzltzKhGaDbB68DjZluZ7CMZHVw2GxjRhSSI8+o0EtgwzNcCAYuQxBmeRrILAhxDDGv0EAuikmny0lntwlSvc1LUKZMnaM/4Xf9JvA72WnY8jSTuxtPiv3wPQTc2uF6zKFOz3hxcIV6vDx6rYbFXoNgSuLcLHSEOyLPGqNTEbRp6N2U9RJRnw/ow6FwP5vUag2kxHAt5VQA2xrbjyX5Akz0b6ZVxKMOAnLhHssTAdWYZySuZA8WyqSQ2HEwqCd6ojiRWre4EXyDjnWmIV6vD0BeUuFq/4omre+nlsuLa47AaYwxGaohEYUo2TtHQj/IaCy4qoTpZJrHhVXiOYgVOIT6s3sfV++G9c0lqFbQAjQKXOGRj6OHVI+/B1lTkdzJR5R2zuBze1VjJvittV5FgloA6djUOMUP2tY+pjJCMvzBz3Qd+hTRaipcULzvxsvfi1BkT97Jcju9SYrBcQq8iiCtHcvFJghAzR4qj4Go2K8GgjhRA3wjsIa7sXtMcg0Cll6q0fYjfwmK/fNu3HuAb2W/L8Y3NyJEQnWPBnYM3DtTkOO2Iq8dUFrqqKYZiIGW4iNGUy121ruRInlrsrI+zc0yERqiajHtAGvTXu5F8X0kur8Hbvb0a3QN51cyMVyK0Q2NCpSF5x9krTmnYyEK9S2Jb6CTIjOIQ2VPsCk3XJJ5MLULx/17cC1Vef8jsBy8/fKZdbTx19VMkbzETtM1BbYSnr3ucpuEsvBDaMpblhqdqy8B2ze2IbIsZlaoeyTqhZJnARr30AileNP12YXHY2bQ/Q0x8QfF2segFHMNOjjoXcIzwH4tAHFCgXCzAAMq7jeJEU0HijSOVxUB58u6GaX1fR0qO0WJXmqYK7pqmTMcklJfoNvCL/sUNkUm93CN+M9kvL6LiZLPBSVAW9PLUlS4l2KBqjFMaNF2Opy8br1YXxNobCpRmgRAkGxfCq3wJVnxTppAZE1IviN4Lvmwhtpn85puX+XY+R7OdZ0JPmJMT1iAUknynshkBZ1VwzmvPwchiklhaQT3trJQLFuFeRIjHtDRltXCaZR1YA2pT5vO1Lj5r3V2TMLWDmILnkEHTZAE+T02fg4NpwZ9Uyh7U57WQNCIbHF9ZnMqxiE2BND4Tkddz4NSjJ5MEnhDLGAzy7GJBgtRwZITurvm6aJD3sIiExCO8u4bkTrx5+oVXrtbHrMuTYuN8Wj+jgDwBudvIsk0SOIV480RqWLJ3GaEX1skAjWTNKqZ2geLlOLeYcmK7odDmaWgWNZmgcHtJMKHVZKFhkY3FCYayQ55i7YQew+IRGvZZ6h/j2jLK42NThsYWFj8Oj4+QDS6APNOoVBQCG4EdJFzJzljiaSFmkTdIPCVTFGc4eY3lg1CZ5GttsVkUaMOkZmOC7LwaX7Gm2FGuXOGz/gtCmc1COfs6LZ5zv8tsAN/Jw+Osi+p6OoIHpCekhGLMQHLVK9kSBJ69CY4sNO4Xdg41K5RJ0WRGlRQOGAIe2FrSaWFKMFaL/Vd+xWy2wto5zmVErYy0Ezu/DqaIXOFry3jGJaMJY65Tp/5sSeCyTKaskeq4UnvNMHtQjMO65F7Wxg8gPZDHxhV6crT2A2esaIaHtmSEOC3xWNZrDw/wkzLO7nkQKJaOpNUVkDwVeD0+QdS6apg6Qw/JDwbIC8dAV7zNJ3epS7EPBHjhoJbfL4a/UPS9WC+3pNwZx8fzLip/J20h02i4KZIbL9j9Ll/38Tmma/9Z1r3x/s3f4slP4KvP8V/72u/8bf/xq/yG8C3+/lf1x9/P94/kv/0j4f9l/ljfP5J/8JH6r/j9wb4/2K//VcW/ue8fyf/Nj+RvvfdzTSmiV6EAAAAASUVORK5CYII=";
        #endregion
    }
}
