/*
 * Shows rich tooltips for WinForms controls and tool strip items. Each registered control gets a
 * tip text stored in a hashtable, and mouse, key and child-add handlers are hooked onto it and its
 * children. A mouse enter picks the control and starts a 10 ms polling timer. The timer shows the
 * ToolTipWindow once the initial or reshow delay has passed, and hides it after the auto-pop delay
 * or when the cursor leaves. Every path that shows a tip goes through ShowTip, which raises Popup
 * so handlers can cancel the tip or change its text. Every path that hides one goes through
 * HideTip, which clears the current control and stops the polling timer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using C1.Win.C1Ribbon;

namespace C1.Framework
{
	/// <summary>
	/// Extender-style component that maps controls to tip text and drives one shared ToolTipWindow;
	/// at most one control is current at a time, held in _control.
	/// </summary>
	[ToolboxItem(false)]
	internal class C1SuperTooltip : Component, IExtenderProvider
	{
		/// <summary>
		/// True to show the tooltip always - used by the components like the FilterToolbar.
		/// </summary>
		private bool _showAlways;
		/// <summary>
		/// The form whose Deactivate and FormClosed events are hooked; ShowTip moves the hooks
		/// whenever the tip's top-level form changes.
		/// </summary>
		Form _form;

		/// <summary>
		/// Both constructors build the same image collection and tip window before any property can
		/// forward to _tipWindow.
		/// </summary>
		public C1SuperTooltip()
		{
			// Added to support Component Designer
			initC1SuperTooltip();
		}

		/// <summary>
		/// Adding to the container lets the container dispose this component together with its
		/// other components.
		/// </summary>
		public C1SuperTooltip(System.ComponentModel.IContainer container)
		{
			initC1SuperTooltip();

			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}

		/// <summary>
		/// Must run before any appearance property is used, because those properties read and write
		/// _tipWindow directly.
		/// </summary>
		private void initC1SuperTooltip()
		{
			_images = new ImageCollection(this);
			_tipWindow = new ToolTipWindow(this);
			// Default appearance: tiled-stretch background and a gradient chosen from the current
			// visual style.
			this.BackgroundImageLayout = BackgroundImageLayout.TileStretch;
			this.BackgroundGradient = BackgroundGradient.Automatic;
		}

		/// <summary>
		/// Removes every tip first so the event handlers come off the registered controls, then
		/// disposes the window and both timers and nulls them; the null checks make a repeated
		/// Dispose harmless.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// RemoveAll calls SetToolTip, which still needs _tipWindow, so it has to run
				// before the window is disposed.
				RemoveAll();

				if (_tipWindow != null)
				{
					_tipWindow.Dispose();
					_tipWindow = null;
				}
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}

				if (_timerShow != null)
				{
					_timerShow.Dispose();
					_timerShow = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Turning the component off hides any visible or pending tip at once; turning it back on
		/// waits for the next mouse enter.
		/// </summary>
		public bool Active
		{
			get { return _active; }
			set
			{
				if (_active != value)
				{
					_active = value;
					if (!_active)
						HideTip();
				}
			}
		}

		// delays
		public int AutomaticDelay
		{
			get { return _autoDelay; }
			// Setting this one value derives the other three delays. For example, 500 gives
			// AutoPopDelay 5000, InitialDelay 500 and ReshowDelay 100; with integer division, 3
			// gives a ReshowDelay of 0.
			set
			{
				if (_autoDelay != value)
				{
					// The check runs before any field changes, so a negative value leaves every
					// delay as it was.
					if (value < 0) throw new ArgumentException(NEGATIVEDELAY);
					_autoDelay = value;
					AutoPopDelay = 10 * value;
					InitialDelay = value;
					ReshowDelay = value / 5;
				}
			}
		}
		/// <summary>
		/// Time in ms that a visible tip survives with no mouse movement; _timer_Tick measures it
		/// from _lastMove, so moving the mouse keeps the tip up.
		/// </summary>
		public int AutoPopDelay
		{
			get { return _autoPopDelay; }
			set
			{
				if (_autoPopDelay != value)
				{
					if (value < 0) throw new ArgumentException(NEGATIVEDELAY);
					_autoPopDelay = value;
				}
			}
		}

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

		/// <summary>
		/// Wait in ms from a mouse enter until the tip appears, used when the last hide was at
		/// least ReshowDelay ago.
		/// </summary>
		public int InitialDelay
		{
			get { return _initialDelay; }
			set
			{
				if (_initialDelay != value)
				{
					if (value < 0) throw new ArgumentException(NEGATIVEDELAY);
					_initialDelay = value;
				}
			}
		}

		/// <summary>
		/// Shorter wait used by _timer_Tick in place of InitialDelay while the last hide is more
		/// recent than this value.
		/// </summary>
		public int ReshowDelay
		{
			get { return _reshowDelay; }
			set
			{
				if (_reshowDelay != value)
				{
					if (value < 0) throw new ArgumentException(NEGATIVEDELAY);
					_reshowDelay = value;
				}
			}
		}

		const string NEGATIVEDELAY = "Delays cannot have negative values."; 

		/// <summary>
		/// Returns an empty string, never null, for a control that has no tip.
		/// </summary>
		public string GetToolTip(Control control)
		{
			if (!_toolTips.ContainsKey(control))
				return string.Empty;
			else
				return (string)_toolTips[control];
		}

		/// <summary>
		/// A null or empty text unregisters the control. The handlers are hooked or unhooked only
		/// on the first registration or on removal, so changing the text of a control that is
		/// already registered does not hook it twice. Design mode skips the hooks but still records
		/// the text.
		/// </summary>
		public void SetToolTip(Control control, string text)
		{
			if (text != null && text.Length > 0)
			{
				if (!_toolTips.ContainsKey(control))
				{
					if (!DesignMode)
					{
						// Only direct children are hooked here; grandchildren and children added
						// later are hooked through the ControlAdded handler.
						Connect(control);
						foreach (Control c in control.Controls)
							Connect(c);
					}
				}
				_toolTips[control] = text;
			}
			else if (_toolTips.ContainsKey(control))
			{
				if (!DesignMode)
				{
					Disconnect(control);
					foreach (Control c in control.Controls)
						Disconnect(c);
				}
				_toolTips.Remove(control);
			}

			// Hack to see if we have a tooltip for the current control
			// if the mouse is over the control, but we don't show the tip
			//
			if (control != _control &&
				control.IsHandleCreated &&
				!control.IsDisposed &&
				IsMouseOverControl(control))
			{
				// If the cursor already rests over a newly registered control, no real MouseEnter
				// will come, so one is simulated to start the delay timer.
				control_MouseEnter(control, EventArgs.Empty);
			}

			if (control == _control && _tipWindow.Visible)
			{
				// Refreshes the visible tip for the current control. Resetting _timeEntered keeps
				// the timing consistent, and ShowTip reads the new text or hides the tip if the
				// text was removed.
				_timeEntered = DateTime.Now;
				ShowTip();
			}
		}

		/// <summary>
		/// Hides the tip and unregisters every control through SetToolTip(c, null), so the handlers
		/// are also unhooked.
		/// </summary>
		public void RemoveAll()
		{
			HideTip();
			// The keys are copied first because SetToolTip removes entries from _toolTips, and
			// changing a Hashtable while enumerating its keys throws.
			Control[] controls = new Control[_toolTips.Count];
			_toolTips.Keys.CopyTo(controls, 0);
			foreach (Control c in controls)
			{
				SetToolTip(c, null);
			}
		}

		/// <summary>
		/// The appearance properties below forward straight to the tip window. Some setters first
		/// hide a visible tip, presumably because the window layout changes.
		/// </summary>
		public Color BackColor
		{
			get { return _tipWindow.BackColor; }
			set { _tipWindow.BackColor = value; }
		}
		public Color ForeColor
		{
			get { return _tipWindow.ForeColor; }
			set { _tipWindow.ForeColor = value; }
		}

		public Font Font
		{
			get { return _tipWindow.Font; }
			set { _tipWindow.Font = value; }
		}

		/// <summary>
		/// The tip is hidden only when the value really changes, so setting the same value leaves a
		/// visible tip alone.
		/// </summary>
		public bool Shadow
		{
			get { return _tipWindow.Shadow; }
			set
			{
				if (_tipWindow.Shadow != value)
				{
					HideTip();
					_tipWindow.Shadow = value;
				}
			}
		}

		public bool Border
		{
			get { return _tipWindow.Border; }
			set { _tipWindow.Border = value; }
		}

		public Color BorderColor
		{
			get { return _tipWindow.BorderColor; }
			set { _tipWindow.BorderColor = value; }
		}

		public Image BackgroundImage
		{
			get { return _tipWindow.BackgroundImage; }
			set { _tipWindow.BackgroundImage = value; }
		}

		public BackgroundImageLayout BackgroundImageLayout
		{
			get { return _tipWindow.BackgroundImageLayout; }
			set { _tipWindow.BackgroundImageLayout = value; }
		}

		public bool IsBalloon
		{
			get { return _tipWindow.IsBalloon; }
			set
			{
				if (_tipWindow.IsBalloon != value)
				{
					HideTip();
					_tipWindow.IsBalloon = value;
				}
			}
		}

		public bool RoundedCorners
		{
			get { return _tipWindow.RoundedCorners; }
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
		/// Compares through this component's getter, which reads the same _tipWindow value, so it
		/// behaves like the Shadow and IsBalloon setters.
		/// </summary>
		public bool StripAmpersands
		{
			get { return _tipWindow.StripAmpersands; }
			set
			{
				if (this.StripAmpersands != value)
				{
					HideTip();
					_tipWindow.StripAmpersands = value;
				}
			}
		}

		public bool UseFading
		{
			get { return _tipWindow.UseFading; }
			set { _tipWindow.UseFading = value; }
		}

		public BackgroundGradient BackgroundGradient
		{
			get { return _tipWindow.BackgroundGradient; }
			set { _tipWindow.BackgroundGradient = value; }
		}

		public int MaximumWidth
		{
			// Owner can change width
			get { return _tipWindow.MaxWidth; }
			set { _tipWindow.MaxWidth = value; }
		}

		/// <summary>
		/// Forwards to the window's DefaultOpacity.
		/// </summary>
		public double Opacity
		{
			get { return _tipWindow.DefaultOpacity; }
			set { _tipWindow.DefaultOpacity = value; }
		}

		/// <summary>
		/// Read-only; the collection is created once in initC1SuperTooltip with this component as
		/// its owner.
		/// </summary>
		public ImageCollection Images
		{
			get { return _images; }
		}


		/// <summary>
		/// Raised by ShowTip before every display; handlers may set Cancel or replace Text in the
		/// PopupEventArgs.
		/// </summary>
		protected void OnPopup(PopupEventArgs e)
		{
			if (onPopup != null) onPopup(this, e);
		}
		PopupEventHandler onPopup;
		/// <summary>
		/// Explicit add/remove around the private delegate field onPopup.
		/// </summary>
		internal event PopupEventHandler Popup
		{
			add { onPopup += value; }
			remove { onPopup -= value; }
		}

		// Show/Hide
		//
		public void Show(string text, Control control, Point pt, int duration)
		{
			// Shows a tip on demand, skipping the hover checks through force = true; pt is in the
			// control's client coordinates and is converted to screen coordinates.
			if (_tipWindow != null && control != null)
			{
				// HideTip clears _control, so it has to run before _control is set to the new
				// control.
				HideTip();

				_control = control;
				// A positive duration starts a one-shot timer that hides the tip; zero or negative
				// sets no timeout. The polling timer is not started by this path, so AutoPopDelay
				// does not apply to the tip. It can still be hidden by Hide, by a mouse down or
				// key down on a hooked control, by the form deactivating or closing, or by a mouse
				// move off the control.
				if (duration > 0)
				{
					if (_timerShow == null)
					{
						_timerShow = new Timer();
						_timerShow.Tick += new EventHandler(_timerShow_Tick);
					}
					// Disabling before setting Interval and enabling again restarts the countdown,
					// even if an earlier Show left the timer running.
					_timerShow.Enabled = false;
					_timerShow.Interval = duration;
					_timerShow.Enabled = true;
				}
				ShowTip(text, control.PointToScreen(pt), true);
			}
		}

		public void Show(string text, Control control, int x, int y, int duration)
		{
			Show(text, control, new Point(x, y), duration);
		}
		/// <summary>
		/// Places the tip at the control's centre, for example (50, 12) for a 100×25 control.
		/// </summary>
		public void Show(string text, Control control, int duration)
		{
			Point pt = new Point(control.Width / 2, control.Height / 2);
			Show(text, control, pt, duration);
		}

		/// <summary>
		/// Passing -1 means no hide timer.
		/// </summary>
		public void Show(string text, Control control, Point pt)
		{
			Show(text, control, pt, -1);
		}

		public void Show(string text, Control control, int x, int y)
		{
			Show(text, control, new Point(x, y), -1);
		}
		public void Show(string text, Control control)
		{
			Point pt = new Point(control.Width / 2, control.Height / 2);
			Show(text, control, pt, -1);
		}

		public void Hide()
		{
			HideTip();
		}

		/// <summary>
		/// Hides only if the given control owns the current tip; otherwise does nothing.
		/// </summary>
		public void Hide(Control control)
		{
			if (_control == control)
				Hide();
		}

		/// <summary>
		/// Accepts both controls and tool strip items as extendees.
		/// </summary>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			return extendee is Control || extendee is ToolStripItem;
		}

		#region Implementation

		/// <summary>
		/// Location passed by the parameterless ShowTip for hover tips; how it turns into a screen
		/// position is left to PopupEventArgs.GetLocation.
		/// </summary>
		internal static Point POINT_AUTOLOCATION = new Point(-1000, -1000);

		private ToolTipWindow _tipWindow;
		/// <summary>
		/// Maps each registered Control to its tip text (string).
		/// </summary>
		private Hashtable _toolTips = new Hashtable();

		/// <summary>
		/// The defaults match what AutomaticDelay 500 would derive: 5000 / 500 / 100.
		/// </summary>
		private int _autoDelay = 500;

		private int _autoPopDelay = 5000;
		private int _initialDelay = 500;
		private int _reshowDelay = 100;
		private bool _active = true;

		/// <summary>
		/// _timer polls every 10 ms while a tip is pending or visible. _timerShow is the one-shot
		/// timeout for Show with a duration. Both are created lazily on first use.
		/// </summary>
		private System.Windows.Forms.Timer _timer;
		private System.Windows.Forms.Timer _timerShow;
		/// <summary>
		/// _lastMove drives auto-pop, _timeEntered the initial delay, and _timeLeft (set in
		/// HideTip) the choice between reshow and initial delay.
		/// </summary>
		private DateTime _lastMove;
		private DateTime _timeEntered;
		private DateTime _timeLeft;
		private Control _control;
		/// <summary>
		/// Cursor position saved when a tip is hidden; control_MouseEnter compares it with the
		/// current position and clears it when the entered control changes.
		/// </summary>
		private Point _lastMousePosition;
		private ImageCollection _images;

		/// <summary>
		/// Returns the wrapped ToolStripItem when ctl is a ToolStripItemControl, otherwise null.
		/// </summary>
		internal static ToolStripItem GetToolStripItem(Control ctl)
		{
			ToolStripItemControl c = ctl as ToolStripItemControl;
			return c == null ? null : c.Item;
		}

		/// <summary>
		/// ControlAdded is hooked as well, so children added after registration, and their own
		/// later children, also get the handlers.
		/// </summary>
		private void Connect(Control control)
		{
			control.MouseEnter += new EventHandler(control_MouseEnter);
			control.MouseMove += new MouseEventHandler(control_MouseMove);
			control.MouseDown += new MouseEventHandler(control_MouseDown);
			control.KeyDown += new KeyEventHandler(control_KeyDown);
			control.ControlAdded += new ControlEventHandler(control_ControlAdded);
			control.ControlRemoved += new ControlEventHandler(control_ControlRemoved);
		}

		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal when
		/// their target and method match.
		/// </summary>
		private void Disconnect(Control control)
		{
			control.MouseEnter -= new EventHandler(control_MouseEnter);
			control.MouseMove -= new MouseEventHandler(control_MouseMove);
			control.MouseDown -= new MouseEventHandler(control_MouseDown);
			control.KeyDown -= new KeyEventHandler(control_KeyDown);
			control.ControlAdded -= new ControlEventHandler(control_ControlAdded);
			control.ControlRemoved -= new ControlEventHandler(control_ControlRemoved);
		}

		/// <summary>
		/// Duplicate private Control class
		/// </summary>
		private class ToolStripItemControl : Control
		{
			/// <summary>
			/// The tool strip item this wrapper stands for; its mouse events are raised again as
			/// this control's own events.
			/// </summary>
			ToolStripItem _item;

			/// <summary>
			/// Forwarding the item's events through OnMouseEnter, OnMouseMove and OnMouseDown lets
			/// a tool strip item be registered and tracked like any other Control.
			/// </summary>
			public ToolStripItemControl(ToolStripItem item)
			{
				_item = item;
				_item.MouseEnter += new EventHandler(_item_MouseEnter);
				_item.MouseMove += new MouseEventHandler(_item_MouseMove);
				_item.MouseDown += new MouseEventHandler(_item_MouseDown);
				UpdateItemBounds();
			}

			/// <summary>
			/// Hides Control.TopLevelControl rather than overriding it, so callers must use a
			/// ToolStripItemControl reference to reach this version.
			/// </summary>
			public Control TopLevelControl
			{
				get
				{
					ToolStripItem root = _item;
					while (root.OwnerItem != null)
						root = root.OwnerItem;

					Control parent = root.Owner;
					// For an item in a context menu, the search continues from the control the
					// menu was opened on.
					if (parent is ContextMenuStrip)
						parent = ((ContextMenuStrip)parent).SourceControl;
					// Climbs parents to the first Form; returns null if the chain ends without
					// one.
					while (parent != null && !(parent is Form))
						parent = parent.Parent;

					return parent;
				}
			}

			void _item_MouseEnter(object sender, EventArgs e)
			{
				// The item may have moved since the wrapper was built, so the bounds are refreshed
				// before the enter is passed on.
				UpdateItemBounds();
				OnMouseEnter(e);
			}

			void _item_MouseMove(object sender, MouseEventArgs e)
			{
				OnMouseMove(e);
			}

			void _item_MouseDown(object sender, MouseEventArgs e)
			{
				OnMouseDown(e);
			}

			/// <summary>
			/// Takes the item's rectangle in screen coordinates from its owner, then shifts it by
			/// this wrapper's own screen origin before assigning it to Bounds.
			/// </summary>
			void UpdateItemBounds()
			{
				Rectangle rc = _item.Owner.RectangleToScreen(_item.Bounds);
				Point pt = PointToScreen(Point.Empty);
				rc.Offset(-pt.X, -pt.Y);
				this.Bounds = rc;
			}

			internal ToolStripItem Item
			{
				get { return _item; }
			}
		}

		/// <summary>
		/// The new child is hooked with the same handlers, so hovering it resolves to the
		/// registered ancestor in control_MouseEnter.
		/// </summary>
		void control_ControlAdded(object sender, ControlEventArgs e)
		{
			Connect(e.Control);
		}

		void control_ControlRemoved(object sender, ControlEventArgs e)
		{
			Disconnect(e.Control);
		}

		/// <summary>
		/// One-shot: the timer disables itself before hiding the tip.
		/// </summary>
		void _timerShow_Tick(object sender, EventArgs e)
		{
			_timerShow.Enabled = false;
			HideTip();
		}

		// MouseEnter - The mouse has entered the actual control.
		private void control_MouseEnter(object sender, EventArgs e)
		{
			// An unregistered sender, such as a hooked child, is replaced by its nearest
			// registered ancestor; if none is found, sender stays as it was and no tip starts
			// below.
			if (!_toolTips.Contains(sender))
			{
				for (Control c = (Control)sender; c != null; c = c.Parent)
				{
					if (_toolTips.Contains(c))
					{
						sender = c;
						break;
					}
				}
			}

			// Entering a different control drops any visible or pending tip and forgets the saved
			// cursor position.
			if (sender != _control)
			{
				HideTip();

				_control = null;
				_lastMousePosition = Point.Empty;
			}

			// When the cursor is exactly where it was at the last hide, nothing is started.
			if (_active && Control.MousePosition != _lastMousePosition)
			{
				// 'sender' is our current control, (leave if a child already managed this case)
				Control target = sender as Control;
				if (target != null && _toolTips.ContainsKey(target))
				{
					// The tip starts only if the control's window holds the focus, unless
					// ShowAlways is set.
					Control topLevel = GetTopLevelControl(target);

					// We support controls without a parent - need to use other parent for this case
					if (topLevel != null && (topLevel.ContainsFocus || _showAlways))
					{
						// Records the new current control and the entry time that _timer_Tick
						// measures the show delay from.
						_control = target;
						_timeEntered = DateTime.Now;
						if (_timer == null)
						{
							_timer = new Timer();
							// 10 ms is only the polling period; the actual delays are checked in
							// _timer_Tick.
							_timer.Interval = 10;
							_timer.Tick += new EventHandler(_timer_Tick);
						}

						// Toggling off and on restarts a timer that is already running.
						_timer.Enabled = false;
						_timer.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Resolves the window a control lives in. A ContextMenuStrip resolves through its
		/// SourceControl, a wrapped tool strip item through its own TopLevelControl, and any other
		/// control through Control.TopLevelControl.
		/// </summary>
		private Control GetTopLevelControl(Control control)
		{
			if (control is ContextMenuStrip)
				control = ((ContextMenuStrip)control).SourceControl;

			ToolStripItemControl itemCtl = control as ToolStripItemControl;
			Control parent = (itemCtl != null)
				? itemCtl.TopLevelControl
				: (control != null) ? control.TopLevelControl : null;

			// top-level may not yet exist while calling show tip, get the real parent from this control.
			if (parent == null)
			{
				// Fallback for a control not yet in a form: the root of its Parent chain, which
				// may be the control itself.
				parent = control;
				while (parent != null && parent.Parent != null)
					parent = parent.Parent;
			}
			return parent;
		}


		/// <summary>
		/// Every move over a hooked control restarts the auto-pop clock and hides the tip if the
		/// cursor is no longer over the current control.
		/// </summary>
		private void control_MouseMove(object sender, MouseEventArgs e)
		{
			_lastMove = DateTime.Now;
			CheckMouseOver();
		}

		/// <summary>
		/// A key press, like the mouse down below, dismisses a visible tip.
		/// </summary>
		private void control_KeyDown(object sender, KeyEventArgs e)
		{
			if (_tipWindow != null && _tipWindow.Visible)
				HideTip();
		}

		private void control_MouseDown(object sender, MouseEventArgs e)
		{
			if (_tipWindow != null && _tipWindow.Visible)
				HideTip();
		}

		/// <summary>
		/// When the form loses activation the tip is hidden, unless ShowAlways is set.
		/// </summary>
		private void _form_Deactivate(object sender, EventArgs e)
		{
			if (_tipWindow != null && _tipWindow.Visible && !_showAlways)
				HideTip();
		}

		private void _form_FormClosed(object sender, FormClosedEventArgs e)
		{
			HideTip();
		}

		/// <summary>
		/// Runs every 10 ms. For a visible tip, it first checks the cursor and then the auto-pop
		/// limit. For a pending tip (_control set, window hidden), it shows the tip once the
		/// required delay has passed.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			if (_tipWindow != null)
			{
				if (_tipWindow.Visible)
				{
					// If mouse has held still for _ShowDelay, hide window
					//
					CheckMouseOver();
					// CheckMouseOver may have just hidden the tip, so the rest is skipped.
					if (!_tipWindow.Visible)
						return;

					// Idle time is measured from _lastMove. For example, with AutoPopDelay 5000
					// and the last move at t = 3000 ms, the tip hides at the first tick at or
					// after t = 8000.
					TimeSpan ts = DateTime.Now.Subtract(_lastMove);
					if (ts.TotalMilliseconds >= _autoPopDelay)
					{
						HideTip();
						return;
					}
				}

				if (_control != null && !_tipWindow.Visible)
				{
					TimeSpan ts = DateTime.Now.Subtract(_timeLeft);
					// With the defaults (ReshowDelay 100, InitialDelay 500), a tick 60 ms after
					// the last hide requires 100 ms since entry, while a tick 150 ms after it
					// requires 500 ms.
					int delay = (ts.TotalMilliseconds >= _reshowDelay) ? _initialDelay : _reshowDelay;

					ts = DateTime.Now.Subtract(_timeEntered);
					if (ts.TotalMilliseconds >= delay)
						ShowTip();
				}
			}
		}

		/// <summary>
		/// Hover path: reads the current control's text, which is null if it has no entry, and lets
		/// ShowTip run all its checks.
		/// </summary>
		private void ShowTip()
		{
			string tipText = _control != null ? (string)_toolTips[_control] : null;
			ShowTip(tipText, POINT_AUTOLOCATION, false);
		}

		/// <summary>
		/// Shows text at pt. When force is false, the tip is required to be active, to have text,
		/// to be under the cursor, and to have no context menu opened from the control. Any failed
		/// check hides the tip.
		/// </summary>
		private void ShowTip(string text, Point pt, bool force)
		{
			// In design mode no tip is ever shown, even a forced one.
			if (this.DesignMode)
				return;

			// We check to make sure that a tip is really supposed to be shown
			if (!force)
			{
				// Check if we are really supposed to show text.
				if (!_active || _control == null || text == null)
				{
					HideTip();
					return;
				}

				// Check if mouse is over control (haven't got a mouse move yet)
				if (!IsMouseOverControl(_control))
				{
					// Covers a pending tip whose control the cursor left before any MouseMove
					// arrived.
					HideTip();
					return;
				}

				// Do not show ToolTip if the control we are about to show a tip for is a contextMenuStrip source control
				if ((_control.ContextMenu != null && _control.ContextMenu.SourceControl == _control) ||
					(_control.ContextMenuStrip != null && _control.ContextMenuStrip.SourceControl == _control))
				{
					// While a context menu opened from this control is showing, no tip is drawn
					// over it.
					HideTip();
					return;
				}
			}

			// A top-level control that is not a Form gives null here, which unhooks the previous
			// form and hooks none.
			Form form = GetTopLevelControl(_control) as Form;
			if (form != _form)
			{
				if (_form != null)
				{
					// The old form's handlers are removed first so a form that is no longer
					// current cannot hide a later tip.
					_form.Deactivate -= new EventHandler(_form_Deactivate);
					_form.FormClosed -= new FormClosedEventHandler(_form_FormClosed);
				}

				_form = form;
				if (_form != null)
				{
					_form.Deactivate += new EventHandler(_form_Deactivate);
					_form.FormClosed += new FormClosedEventHandler(_form_FormClosed);
				}
			}

			// Text made only of whitespace counts as empty; in that case this method neither shows
			// nor hides anything.
			if (text != null)
				text = text.Trim();
			if (!string.IsNullOrEmpty(text))
			{
				// Handlers see the form (possibly null), the control, the requested point and the
				// trimmed text.
				PopupEventArgs args = new PopupEventArgs(form, _control, pt, text);
				OnPopup(args);
				if (!args.Cancel && !string.IsNullOrEmpty(args.Text))
				{
					if (force || _control != null)
					{
						// The final location and text both come from the event args, so Popup
						// handlers can change them.
						_tipWindow.TipLocation = args.GetLocation();
						_tipWindow.Text = args.Text;
						_tipWindow.Visible = true;
						// Restarts the auto-pop clock so the tip always gets the full AutoPopDelay
						// from the moment it appears.
						_lastMove = DateTime.Now;
						return;
					}
				}

				// Reached when a handler cancels the tip or clears its text.
				HideTip();
			}
		}

		/// <summary>
		/// Hides a visible tip once the cursor is outside the current control.
		/// </summary>
		private void CheckMouseOver()
		{
			if (_control != null && _tipWindow.Visible && !IsMouseOverControl(_control))
			{
				HideTip();
			}
		}

		/// <summary>
		/// Returns false for a disposed control, in design mode, or for a disposed or ownerless
		/// tool strip item.
		/// </summary>
		private bool IsMouseOverControl(Control control)
		{
			if (control.IsDisposed)
				return false;

			if (this.DesignMode)
				return false;

			Rectangle bounds = Rectangle.Empty;
			ToolStripItem item = GetToolStripItem(control);
			// A wrapped item is tested against its own bounds, converted through its owner, rather
			// than the wrapper's bounds.
			if (item != null)
			{
				if (item.IsDisposed || item.Owner == null)
					return false;

				bounds = item.Bounds;
				bounds = item.Owner.RectangleToScreen(bounds);
			}
			else
			{
				// Uses a rectangle of the control's Size placed at its client origin in screen
				// coordinates.
				bounds = new Rectangle(Point.Empty, control.Size);
				bounds = control.RectangleToScreen(bounds);
			}

			return bounds.Contains(Control.MousePosition);
		}

		/// <summary>
		/// Single exit for every hide path; _control is always cleared, even when no tip was
		/// visible.
		/// </summary>
		private void HideTip()
		{
            // Clearing _control and stopping the timer cancels a pending tip as well as a visible
            // one.
            _control = null;
            if (_timer != null && _timer.Enabled)
            {
                _timer.Enabled = false;
            }

            if (_tipWindow != null && _tipWindow.Visible)
            {
                _tipWindow.Visible = false;
                // Only a tip that was actually visible updates _timeLeft and _lastMousePosition,
                // which feed the reshow-delay choice and the check in control_MouseEnter.
                _timeLeft = DateTime.Now;
                _lastMousePosition = Control.MousePosition;
            }
        }

		#endregion

		#region Images

		/// <summary>
		/// Returns the background image for a gradient. Automatic maps the visual style color
		/// scheme names Metallic, NormalColor and HomeStead to Silver, Blue and Olive, and any
		/// other name to None. None or an unmatched value returns null.
		/// </summary>
		internal static Image GetGradientImage(BackgroundGradient gradient)
		{
			if (gradient == BackgroundGradient.Automatic)
			{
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
			// Gold and Vista are reached only when set explicitly, never through Automatic.
			switch (gradient)
			{
				case BackgroundGradient.Blue: return ResourceLoader.DecodeImage(GRADIENT_BLUE);
				case BackgroundGradient.Silver: return ResourceLoader.DecodeImage(GRADIENT_SILVER);
				case BackgroundGradient.Olive: return ResourceLoader.DecodeImage(GRADIENT_OLIVE);
				case BackgroundGradient.Gold: return ResourceLoader.DecodeImage(GRADIENT_GOLD);
				case BackgroundGradient.Vista: return ResourceLoader.DecodeImage(GRADIENT_VISTA);
				default: return null;
			}
		}

		/// <summary>
		/// Encoded data passed to ResourceLoader.DecodeImage by GetGradientImage; the other
		/// GRADIENT_ fields that follow are used the same way.
		/// </summary>
		private static string GRADIENT_BLUE = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAABydJREFUaEPtVmlzFUcMnPz/HxeucCaAbbDBBza+wOTDpqWWejTz9mGgKhRVmBLjVqu7NbvPNvxx/e/SfvgPzD9c7YedduWfYb5ae7qfsnn16f6/zV8We9Qv5bOsGG+7vwkfqL2iszCWQrMDTOPaQ4QUchYbQvX8bdjgeVGJtc14kAzyKi8sB7ptqHVPF9DMlfbMvElnU8Qr6An75rydX7vUZaYOl+cjfFlimvo0M8xFUEhkIB91WoO2VSmzazxbVQ0CaWZ5hHXDnnWzXN7EAyrLN/vAilirhB1cubleJM2K4HiKqOll2i6mhaPuYlwFMRgWFsQL4yoLyizTKcgBDSyubKQktdTqyanSpbfNtNEjoLh5mmu4IM2FDcM3MG7+bHV+Y7XVCQ2VrqGyqa+zINPA3HNv7cwI24yeszgBxrvYnpxyB+OaUmdnTcxoRVDc8Pejr4q6mdueXmS0NHxRKajGCRNUfZiN/bSespkezCduhq04B8xVLpgWgG8cnBVRZClxAmVNmGMbUihlItvPcdZQysxMkUpO3kgRXBAyf5Y2OUO6kbi5AEw7u16soOY5gtOJGVvbbIrr5dRLGwInM6WYGJspApKZOrY2LafJyqhF45T2h3O8VCcz1zbX+nC9oMQQ17OLeW3NZufVcnpl09U4kE3jKeIDnLDBnH6mWJG5Wlo0FCV7UjDIk8mWEc1mLsUpwCDzTCBbigczDbF2I5GGWm2TOrmcRSsMNx9XqWNjWK44xultAGcMm1mzHMNMf5zFHyk5MjPV1cPsyq8wl35t1tEWEPzVLAAfZiqOLtYjlFt3ALdjN1gliLugZXGaGu3AqIE9rKJNTP9FyrK1a5OlfwJq4wrV73ozr9qGVZnLOG1q0Z8Hq/EANqfOtEN8OV/e6/RgtO+5hLxwMtQ0szliBG2qHp2hkgGYuavl/zbg5lLvbmtN8DEsDQj9O57pJAgSI6oJHFPcwukDUlFkVBkXyzbNBykFMJzLg2dbqqmhIWyj6OC883VBOzhbrGgT4GYfIX3QFFnbrwbiErf/cUEN6WeLLGG2Xh4fs0haBBkPIkCZeWu5J9RrMjO/HQdoKxP4dGVHC2nO2Nbax+i0x9kIresbv4TaRTaTwnVs7emIc2pm1puiC9JF5GNaAMim2bcArYEYZeZqW21JbpabP2RRgVang73q5NT5tueNnVmQkiTPEUmJrcW1SYViBDJIM4Ew72ZEjE+W3ZMIlUEaAJabIc2+AvIQDCRbHzVu0BiGiKOTV8j0UGZr5h1XRCmYCkzL2WXcTCdOFse1FS9SwMw7x1bVQ4YjXS2UJbqF7nh5TdZtwq8ZkXxMncSo4a9KQVxrPE4CVWFandnOrAnX1q7jMt98ZOgVbcBHiZVVBCFzfWPzavRLUXNBWiE6020znbbQ2S6SNKNN6TK6WiTRuaVeTrw7QbY6IMZp4LDgJCUYzMEehnMQFTJyM6u91AyApT3b2tS4+XD5B3Vkp/xsg2HcpDlcGhUUCW+2q6NuruPA74e4LkjezWiy//twsfIWgFMDOL2kB9nU28xt4STIk1l95LlmRr1gsI9fZISAQjtwfQtb3opZisN0myDML9652k85aVMxrmYB22ZmwzwX1dv5ptlzitwQOJnnU4ongmzQ4Yupi0cMo5Vl4mQA3Hxg1C1VNIxzM9g187NUAAiH0vUg03ywPEOBckARPXaS1B1dAKaFJ200h21MjFGm2+ZKfQ1P6b6gPfUknE/37SSup414BcqIXWybzeaNItByHHzmkpSldaciCMpFerQWcPOTGi/bFKTb7S9PiqahYSFpwlgYo9Ejf3v6tntMOrXp54iPox2tq79iqxGDeX95PMZH3MaNIKMy9G+XZujt8hhSls+i2GKajxMyCszsMzs3gfhMr7lpptPrr4JFbgO+GfWmnB6hwojYoinLtlWdzSB1dSiq082mpwzPrL4DijJlhee93tAsnVOP0vyojAzX0L4ZhrJHngqIp7Oh31a8Eaer2K4d472eEmRhHlVMy96Sm3P2MAe6zsPRZoJkzEwDRCqN5aTH2jxtc/d4CsdVJ1IjRqMt5ro5L8Jns6zCBMbnXG9reLz/PC0L+uYHyRLgFDP4d4dX06QjGGo3IkRaEPzOo+LaD6irp4JAprrey8wYdA91KvhpK2YxcJl5UNR2NaWku5k3LOz9DUym8nHtmU0RpPf3zCBPgNzUFDkp6JlKt6PYzNU/q3eGtdM0zPd34pEiyz0g+8mWTFYLamS7qPD30n/PU9DGZutzVcc10dV9rY98s9vgYTZOZlNKXmeInWlxh+IJqTx5yZ6YIzNvVlyE+4ug3is2D2bemfe8rdY332qj4Lc3/3nb651e5G//wr7xG0uyuxf2K36HrX7b331Uv+JHtfoDd/dR3X1Ut/4m/l2+Seovs/7M3/sv+93/hr7zR+ruhf3kF/YfmMxTVlV+T0MAAAAASUVORK5CYII=";

		private static string GRADIENT_SILVER = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACTtJREFUaEPFWulaW7kS1H3/lwx4xYBZTTJZyO1auqVzbAI4PyKETnV1VbWcbyYJdv73+/fvdvYK89mrne3Elf+9+XW8wqSY3s0tPtrvLnwN+KoaKIFLZVCSq72GCJsNu6vtKIsZx28D/YLBL4fsOdh30QOmnKGJnhw0lu/gyhHm88UMV43XbB+N9W2o2ziUg3XIhclyHK/MKkEN0p1s7rf+Q1a9shqjycfr1683GkWHoP16TRmfx55gehLUUZlohLE6p7geNQlVlNUwU+mMrMQ4Nw28sgbxO66dk8ufFEfkjRQku8yvYZ4tRfVVo/zaxl77OXd/osbkn/GFU986uAoNEwTjjN1+/ZQDpTXqKPNnkH4Qd2UUTS4HDPrgVGkQZQpkQazXLMbjJJC2RxA6QSwnn1qypYjSPHrr5xvm05Fztv0Ag4MgHj+AXBSVtlSrr8nhsIUAJZ9GzuQIhuOIqqH0coZm22wdxKkiZHRMZgyXocoaAlxezXbZvqew3+AYWTzc8sePMLauZAw4HwG/ixtXMdHjZNssjQq7G5NQrN1o69pAoeaijbVCiGpESQDapMoARTiXT8cqKZfMH142+tG+/wcnD594/icCTEAXYnv5vckrRUl7ljuyZGGhzJoULYCEJEWYz2wz8QumZtqtNamGYo0noH1jqfN4zfhZ2UYfeuw7MfG3IL7ZCJyCmPwt+PguACUUYskPmWpJHJNrgXTQBHQBuoNBk7G+cveLDKFT2N3NPjlzDdhw1lXZaPr6NR5x8AK+AlFhA6q+xoLnayPyFxU6tBxpAx9o6RGTM8lyWXJVTN6tQqlrL4MroMoiZ92pVteG5CUObgChysnEaIqW+CUmm3qJFaxOAWBKRdGUAmBcu0vT0oPkyVH0O5Xm6TrM6jdKyRoeh/h6OdgXhSp+kURtqjNBNWsOXGmwOpQk7QQG5dDDAZNlpEgPCag5HJ6zUfG2vBzasxSZ4KDDyzNs2PR7MQjJarXkXQ862mLRrVMHNpnGB47cMsgloBQb1FIVZktt7jESlZbYJVvPh/b0fHh6fo5ThBYZ7L5oM8PrBA6zqSd2bHsSKU4oMKoxt4ElKUCJhdCZVZA2/Xy0Rwvce5TcQiAzHg5nWTT5yXWOyohuliB4tp4FmuvHp8dYCppttOSRAKeUMKOWwt/G8gzeXuZkTHx8iM3ZnJ+gajKhmXWbnamnorsROnh6SQ3M0X+gxL0sKzCIugw0qHG0B6yAPNEQFGaZJJ/Js5D54d4uGITvnei0SiEPRQCbS3I/iI0nWY8VGt32cB+nv++1VPP0k0B4aD40KNJAaI9ohfVQQQ17uA8z0J0VFTSklPr+PmVObHc1AD1sLeHZFl9dmO+w4hwaIOQkYAuoGFaNtjQ7goQXnTOBsu7vYnJ2B/2+Y7T3sFu3502D2d/dt9Bpg0rPSIorwahp+301AkIlpjAYl/sUG4SZaL+/3d/FttMko2CmyotZFHAybFhx3rJxC86ewMz1jDGmwTDd1VaiQwdNkWG+zU1dFNKBVWuent19C8ENRLJB34FLdaeLTIOT/hsKAGhPsC8ButOQmHwj3biVUFmhwFeyUJLB5CwG/00lBhKG3oCUzDfXFKDHhTLI29trMDKBtIw2duM1m3U2RRmTWXIqNL4rqFWD4Lrroox68I/zJWtSTJ3XSTILggwlIomnzTtUqGPteLqUrXrQVInJ17vrmzDTj4YAI3BGV5qMhEAbZq309x7I3YSnLLg077jAmeo9MkPZNeR31+0KD7ivmAA0rOiSt+jq+hqlVHFt2sqfPgooFUhN4LwoJqN3aouvcyw9bLdrdF71M4pgSDm0QHDVJW7bNG93V7FjbeFUHAGLbfAKdTIejWwYuAGg42QFlX0X5l6GbHcFs0UVoaC3t/SxOXnLjTqeExt1JLFcSB7fNBOlwo2Mu9psrzZK3G4FNtQHhjnazN1umD+u0AWZmzbfAqow9zayaZVaqzuBcc2Ka0QbnJTbFlS3bdgemMQtOvYLsLHWiXKzBq9vtTbBa9PMAPXiXEMKhUioe5bmW97Yg5mRtGkTT8qtlMlvN5hs9XtgpozSk9drRKx4es9xSDaSxSFNY41itfa52qwDI6j80cpuimUOTUjDYL90YHAymlkiOXmtO65bPNTDTp3VySPdXYwqfVut1qtYRUU5tCcpQ0sRMXm97GrEYItZrZbAKwhILvEcJ1OEhowrZDEuPKRozAEWMWIVk+GNCTIQ95OQ5uB1VjeurZo7hmM+RJymoG4bGLXSvKyID4KlzEssn3AusJdxBr1QIw7sFUoQHtCGHgwL1jrjCykRoURywUzMZJ0a2enPmcHIQ8J34XUbgoedCojMD56JeLXEtWf+t8pSFqjJi8VygW9nBSQGu7zsA5IHvWxDw9LIcNBicTkxw3BJG0GYGXwZOszRJACKckMDAUgtmxETE6BWj3FkkizMGyW/wGTrxOIVJjMCvRIKmE4Ms8NOeSC6zFscCTz54tgJTxjlvDwZ0cjiuIgtRHWU0/uzzFtw2GVMpm2xuED6AiCnSQHBJQSBAIT9mjVZLJ4oeAWe8IjXXSYvpNHjyDT0rBxFZ47V8Dhlnm9O6mTiMGgMX+PcfHEi6GS6yPYFj4sL2OK4/MLT21kXIqFMWZmjB2ec2UYYdQNwYvE5+cvF5ReSOfOCZZAwM1FtCnKFpsEZY7sIl6QNieQzlAlu0RJmKzRNuenpZkbUDOfGLxgp3qmwEzOIl6/XYj0me46mOaXjInWXLPHLMVx7ME8Mf+TzNf8D8x/+63u3dfp/jHdt/s/zg7qTsv6758nfNP9M/kNz/vlx4qnf0v+w5n8+f/CPW8nm5skfmu/90T3+VeqDfw/qsn9oPv477scZ/K337J0/Y7z308nJH2L+zjz8pPRpqJ8lz9zt6KfeTxD64fvM3eodhTOA3ic5c/+dud6fOgP098PqjbGPg9kbiPV+4IcA3ro8e+U7rkfv2B6/h3vM4F3ms9eJN8dPv6F96l1uvad/5uofRdTHDx8H8QnK+Yuf3Zy7+ZHTuavpI7Dz9vwzuuEjuvdh86eI+aHkp0p+qHnu8qfA809+jz8LPsX482d/ZP3Jhz9zr0/SPwX4TwXOXa3+GcQZoP/ziPp3Eh8H83+M8rF/i2LVX5n/D9j/hOLtAawwAAAAAElFTkSuQmCC";

		private static string GRADIENT_OLIVE = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACmVJREFUaEPtVel6U0cW7Hn/ZyALhCUk8YQ1gzFeAGOszZZkSbYk7xsY8g5Ty+m+V4IJgT/JxyRf5aROnarqa0jIvy5/309f/BfCX4z0xUl+Mv6+eL9/MfP+NK9TX/UAeNGpwJPw9wUPnOS0Ti/eA+DTS62Y9hjWYUjZxGLHZJUbFfGmP83XsIEnOqoXcp5foffjK0giHJ/AK172R6rC3RGYXLwHfJroK+p1k4vfJwyfh8lu4XfAbpFQ3FVKGQ7JFZpzKIEqBg+c6UO3ldDfZSKlfqrC5+/G5+/HOQOCdXI+kxxjvaBiJ8347LEkAw7FgiOvK+E6VrBF1fhsNkXMt1htzZi3UU8+n/lNQ/wscxPMUELfO3+3h/CeD7pROuOMFbyKvbcuw3vqyUuYrgovFVFXszHGN672FL7aPXsHKFnyIOb1RotZQZjJU+RZUR1OIbLOIgw5RgLzHpSkfygpgHONuvxRWUGALWpEe5J1dHo14nw3irzCdVgv7fyuqxHCSNpnwqKMujjnmQmPTt8ycxLY9ToHXKnkUwJzoEriJpGmTKLU69WQ5rfDFElXYL4dEjibvIXPSnXVM1QQDlOJnbwdBM95KYPjun41PL4apuPKgZbB8Zt6snCGla9eQleyevKGxUgqLKJ3TCxy1fsGIni5ionvlMDxG3CtRrRnES/nw86RzkcMg9uxo66ZiqP8XQgm+GydI0V0uL4WZ4SPLuvh/tFl/+gNUUplkE6QH7/pp+ILUjMd2p0zseZe6Onwspf7aD1UN+bhm55jyJBf9uJEsecih3EgagT5ebF41I58D+Eu2QWsIgHwsprXr2FOB3ZfdA8ucouKuJKI24A8Ra89GBC2tA1C+Exsh5WlUjz9jJBiv9yGO98KV2Old/dVGrhkeHsf+7kkTBOBusQgUHTFaiXtn28R5cDzFgCfRPIDGSjyZMJrDtPKW3S5kZks+jRjUHgaasec6zk4V8y8uo76FLjgTGRQz7J61pkCEjWDR6ZS6E+02n3WzlaREHFq51NNV0uaIHPWntiRYVHogE/iAYRdBIWzCk/OWtOzVolhVawAa1ZUgTVNTlvEWWvMW3HUrBYrD2MGXtbhtDUWTELhqcmVVhI8YBtfOm2m8WmTAd4CCjStBI9q5Ws87UWmMT4FcC6kqiu9s6TBl/cQOHGmoS6RE+p7J1AknlDHKg+BCMJy2ESySWQHTaXCtnDShs+Wm4FMauuu+QwaEhu7p5sJTHgNB8kxrc4UUeHXeQWJSNo9pkoEQV7cUMWsodIVPn494tzIGZAN1W2MTixujAR7ZCaSVeIkk7iVtU6QxMqJolr4SCZMkldDNQ6PX1XtVLBKkTnhPDwiRsAclzWuEQunU8m34fG6JrgIAbKOxlzNNaDk6GgdYUqDcvgDcrg+BLIBEYdfDo5e4uAK8AF9mmGlwToBs1JJUrmJG0UvSv2ka5L1BeZO3MBfmO+EnpUj6HGyP+0cPt85eEHAekDQ4clwEK9xOnhunvpgBBYRJj9KbNCM9ucR7h+suaU+dw7XXIRrNM541hju7zPJuc9wBkSBV5+yzfrBWuodrPb3V3tM1tz7ENd60BWmpyoiV0phJOGzW0UZNKkidGcCEJNvXc6VKlZVrHSp+2RSbCsIr/SmcERFtiozDXRB9ql0p6zAlG01dafLvelyd38ZDiJM8SCucyIVmFmxnLZ5ngGUGlZkoLWgRPDys+3pM84JSDgchpviRMRcZhAWTfhyJZWbMhnuLcnamoppS44t3pa2gOkSV2W8glMkIWBDOBZLFcY8z4tW8iltTZ7WgMNT3OpKBwaIxcbrUgcYLyUcOuPFDuZkkZxWryWzCE6lVGRzUpKITOnKumLhydwPLDLcJp609xaBDqBDe+9JBxCBQSRX8KQwTWP7YBLQwilkEQaFi0Ke2uP/wNSyNUClvYf5n9xihWLlRJjLriW5hVbhu17RHnqL5uhC+DfuBtRdrm2I1pn8jaIavRaeWnTT16T1t2asDDfDZ4PrZoDw46ZgggmHCIsy7IlkERPVUeTd8hHYMGcbPU4NSKPHjd1HjdEjOEQeiz9qjsgp/g8lwSHTHwFFlcHPyI+XHzWGDxtDLA/lwHy4OXy4qfOm1gxX2BZhWZnXtJVhojF6wC6T2SvWtDl8sDl6oLwnrFQa1C3WICeKLKbXs+e83i+ZoohUOnjaHDyA6sPrwX1yKBTFuZKgSwrDmdxPvBkOD+5VK933ZNW0x1AEYRwcuLfBZAWsG8P7G7wGNgb37QHBTBuDXx2r4VeIQlW3sVMMoeOaNnZiebXzK8CV5F7Wq5YwDGyD4V56hYX7vyVpDjBJoOP9UmpbbqeewsfXnMlJ5+XOnnlDWoepH+r6zsJshfTqirVuWEiv+gvIE32AXMqCOKZE61hpW0AdTzsLybdX/V/KjCR1iVWRWkp1n+FfXoYPhFjvZcKwlP6CZ81MnsLao483EIZ/jph0lyovkg2JrPcz3ASIuUlZmbGuZPYkSC9qVnKFTTB1/Wm2juuL/s+J564c3Z9edul70QWgyMEJ/adcwaurAYRxELp3NYVC5rjX3l17EjPdu897d587ltdao6x00wkCcw6HhDABRxA1std6JmWFMz3v/ijYZF5Ttn0qUyREhddww07pxzWRUNzi0zYyd6GvlfD2j4m+7h1NOEDuqO4OOHUUQfTkKs43SJIOXgrCyi5DMX5RKZKO8O1Vsts8bIV7FeLWHelFyR4rdN5O8EWSLapgsoRvw4cii2tAXOlM8glI1ni1Znex6buItLJ9a3XLuL2ydUtrVUdfWMOjqz23EgMCljrPjbdWO6U9SDGX8E0mO0K0QJFozOjxUlrp3CTgM2E+862by52by1Exd6VtJgyfrMzgRq5eVuRGEunLnR8iDFbOK+Q/LG9x2hQt1qVE2AvR9u0jYJ2vmNkGMS13bkB9RtxYbpvfIIqvjfUHrtIVho1mhFkpdw6zgtyZrFMk12OuSDTVUVo+ECubPECaSbavx5rPWi1iGuWx6wgX9fqz1o2l4mtRr1bbJBpLLYa/X2oBcQBZYuZ76nSAUKkyTtJwPSn5/TPlFYswV53gI/xmMasiwuGz1Zk69NQHOsPfAU9nYlDCCp2nPGfz36WnSDZxRj4yT5vmRfluSQYlOVknJcFqnx7JNxBVBMybNHDGGi87/22odNhdCE75Wjvhs0NdJCFAFpn8VidMVizGh8hcvaxABkzOkJDnOituZJGu+JnDZPcHmZyvklVpWmx8s9gknnLqs4lYpVAvpSQNGviylsiL+FAC4tCLJ04KP2l888Run2OqohaAzdVBtFafDXe9RfwarfEh0fVEIq6Aw9f8jg7XFolvQOjw5NWrY5HHz0x3sTKJm8+5Dqs9KmWjfhWu4WUl/VQF1etD8ili/jQ78QtWz3we/+rCm5/++b+6n/lP/P7/TX/mT/1u/U0/+1O/4H/6sz/28//p8Me+4q8Pf+q39KN/Wv31n/2p39J/Pvuf/9182f9oP//f7dp/Qp8frv2L/FWEP/PPk6/iZ/7MP4z++Zn/P37B/gv34WV0J0oj7QAAAABJRU5ErkJggg==";

		private static string GRADIENT_GOLD = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAB/1JREFUaEPtVmeXFVUQHP8xZlERxYCKAcwRRTGggoIggmJEVFC/y7KwS9gc/QPX6qrunjszD4XnOR7Desre6go9s893wBvKb780Y/+D8thovLk+zokoj/X8jfJ1fmwbH5h/YD93v+0jVxPxgeEH7XUSm/ieD7gyPp00ll7/KU5kR1euvvIxLP+W5Z/iFpSK47ojLvIuX9ueHLaInQtxyOMWnoz0GRY4fT3DcirVabsOHYEzKJPZEs9MpSU61AfLtTEMmXI6n1adOJ1PPs0TCuWMjikCnhRkHeW1NK6b4Mnq/EiIpJIr3TWifYsf8eRQzfjBQ3aCXJ2ctbKOshcQ/aGsAfkQruaG7ivOuahyL/c9r3zf6pH2cOTx2ohWMIO19RCN6OHQO2GVT3nfvVMMhdg53RFRxi6pR/Ki9BHI8neVXXN1hi6U71C2H45VkVPFiOZVQAvlk9FMAuNkWcUa0zMMQEfT5kmWM0ep29H6rdLuSlnzMjxbyhqmcqE4D0WrMmvfNpFj2o3gpnxjWMMUT8t0lGmPBZW/LisAT2CC+y2Q0BUzKGNrw6hCwFdEKK1Oq80wzDILq9V0RYXQh2TlK5ZXvywrX/q0JniKQfxQJFlB+QsCC+dqxVuLnQGy/EVZVr+HEJe7OteqvHKiGKCKJM/aibLcsRrbhZXP25qvn1cuA8tVZuUEnkypBztEpJ7cT5iF8mcGO4kpqJOrlJzKG/Da+HGcyHTN5daHMnwcZSzHvL+U5HhZUijgKwPGQY6hfKx4RySmX6zXrrtk5U8NS5xGkOYUT7cVEXOd5aWjZfkoOwFfIYaumAdEjjZl6ROq14J+UuVrxiKTmkufNGXxSFk64tMJjFDMRbqbgWvw8mEuh8siiUe5GoeoQGaoLB7Ba3/stUWQ5GoKH8cUoYLk4mG8Nn78GSwqHGLNOcqHAvRGIGqwFghdWTyU5YPcMQ+WBU5DKLm2FmIo2/5RpGvyUVkgrMlpPFa0Fg6irNCHBG1XwD80tGttWRJl1SpYIXGgLACDDBWUZR8o8wrFWhOzBu78AZT3l/n9NhO5GkGna9khV1he+MDn/Ad2SOWcEpExq577G9sX3qc6gBXCMk7Yk8TfR/k9JjRrovWPoPIozFHUFGo+vw8KyvtcncMOHjC7Bvq0Upzbh/K7ZQ6AEcQUhLS+6+nWZZJuU+beCSj9TtSoz2OG3hIXozz7dpwAEU+S1/ukKVYD3vL0LEhw6QrUU3dn30ZZ6b2ciMYESUs8rYihvNdgZRLniMZakzo2uxflNyMHErBD1drn7qL8RjeHVVA5VymVO/NGU2aw72kxs8cUFxWVwozpyfegDEkG8DpRrdJ1PYlxi6GsAvBay2dfL4D0JBkIBWV0xgTKux1XdhfADoUC4iKVHp/Z3ZQrr5aZV1nrEa1heTNEhrP8SpkhLC0iHqsUP+cBlMVeLjMvs1ADikSR3voKyi9VRo9zvSwxLZCXymVTGnpYOEdiaJnyosr48aLNRK4ilrPoMInyC44rQUxBjSvE1GtCjt/5+bafhy5LzDkkOPp8Uy49x5AmcYmr6QPL3NbCa2N5tlwGmBbHtDJJ6h5TwFyUFQWeiSuhmPUMA7SMR4YVvLakq2CkFSLKT4+Ji0+j/FSUQQSce6pcTF6v4TLA8sVd5dKuSINwbRUUsDImuLULZS07g6StEzuZpouMlaVYrOFSwXJdpRN4sg6jjL0Gmj0l1641vbMp0/CeIEimK65ViusRYx5Pfty9aRDCcjGtBi5dYipP4Mnhua3QY35IYs+KCsqPOS4GMWUH+7USYuand6DMnM3A1I4i9MR6ZUvlR5nGfNRXKLVuq8CLFjM0zqYeKcC0Jq6Qa7WjSfiACKOswsOGKUC5gPepO0/3Ybz2dnaE7X6iI6YbxB+DsjoXeMJmwHkcrS3Pb0cZzYfazhT4Q6aYKIJz5AadpnjBymAPlqkHOcnbWl5hwBAXebdhOspGHuiscvt4QA9DGQwFdgziXVg0M20e5ftpYF6NqDYioHJiWzkPnnOb8TpgLgOY57c1+NdgBUUHvLa6YZTvKxfusyliwKFKlGW1JB7Aa6t2b3hYyaXYJETyMcygvLVjK1oXaqXL8dooV5jkLZs1dK6nbG3K5D3l/ChYP/WtERNxi+UhUKtFXZnc4if0vMktKFPCPA8iG7xWqJsbot0yBeW7W5iEVVeAymqVzNzdLXfSdfOu6gGtrrI8TIH8XBZSr1zGGoYU1byTRDOIRUNx3VyU72S0gtZ6eplila/K5zZ3T3D1u5vjlkSu5zajDEZMBmy9gwhL7iCJsnKK1qS3DmN3oHx7dJJkTgS6IJ7Ty2nfXiaIthB8Iq+05/Dk26oCuTWTkOetCXGvNMX2ARSS1Ra6/NxtfHJi4tZqvdVqppDYFRAGjNghlGV3kcrQqpJ4bZRvKRMJ3jLc4kfNzVXcn4Ry3aT3R0rHZfnszSxokrgSa+tm0gjK+JHQiU7CDtktwonHUL4pDJKzmKHUd3WiPjRxs558k3VU87IIrSEsbC/CJ2ctT3jhxs7F+i55U84yYZOYIKTYCa2ZkaJ3vFHlTFTE+9XR+gHkKm9qn2w81018rBSKegt/l00oI9EttOnUlYm38OepPC42ytf5yf3XP7BfR3yX/uu/86ivwL/sd47/bP+y145PfuO1/44/hja+JGP+Rbnx9fw7vp7/kD8MRv0NeC3/f7XxJfkffUmu81fN789f+pL8DvsQcctE8o8fAAAAAElFTkSuQmCC";

		private static string GRADIENT_VISTA = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACRBJREFUaEPtVNlyG7cSRf7/K0VJFC1RHG7DXa6cpRvAULKdm7dbUaoNN06fpTFF56+Pj5/lX/8H8b+uUpW35vIR4M2+eTUB4C0QiUkC0q0Qsp+gAecokeSTHMm3208U7jxvH+7leB9rI5/Fxi3WW4WXY+FlpBnZvdRMPYbJLbxetZEEoTenhCCWiRCTKIjl4y0It4t2+UByf88vlJkmiRNvCbGsJdaroojaTl8r8PaWZJLg5FqxUtNXo0ljvj7Y1YPrZ2W3RRcQfCRfpcH9ev24XT80yAaIcRC6HjRznNzPrCRIpcSuqvEzMSqMcqAS3HOdaPJzUJ8LxjoUk0dqrh1N7hkvqu9KU9CYHItlY6MerFtUX38CfLCOyv52vd0SrM0dJ65V/JkHxCVHnJc7zq1ciMoJ5+XGq+oiUFeCl3AJMqeXD4ovtoRyqg+LCy3EASHCwYRd4TKS2ZsneiMcqXd47iUOESTTL6nhIplwT3P/9LVEyYp1Wq27a76oPs3iqSZWSLC3+LicbyzJznpOEZSk2sSzQerXsbg5UnyWH3hs7G0wR0ZcpKVjAYmV4kkvu+YSzGt6XSG+svwSj6d1ISG28I7eDn2sLYsWol6miU8dA+faJzNO1n/qY5Fw711y7RpCi6vtcLIRQvDE1XgCYa83nxQrKpoanjxPVZharOut4I/siRIKqkkYJVXJDPAiMoI4XD3oyl5NM52SqeSJ5nr87dV8c7rkqjleT6ipRb0ej8294GJqBl7ISzFB98k5HkmwquBP3TOMgKhOxwtGYLO0iGM9BcjkOtYMVCN5NvYdTrGMuzpkck3IaQTWPCUfKIbmgIaVuxB0SUZaDb8C99rsoGk8G3l5N+Eb1piiClB2sPfpJgVcJ5C6Fznc9HAtpkrJkHad9FRWX3GIdOKOPf6iv7Mu5I1wOqMZxwvPw1lIVt9zCv6Z0xHJFIAtgcVxiuGy3gQyOQKNyWSPZ51uvAUR8KpX4NrLqkIn7GyN2RO7ziIzki9xxqbF/jLua89m3++FaVzPxbz9/tIz2MtCDWuPWDLzXQIptjIqefvQSKkKZtcUD1jMb2VNVX5BG8+dOJSn3uI3/Q5r7/dgS7A779zsz7udVzhVEFRxGoJr2e1O1IANMXsz2MjCvqcYEQwOGopFVVkfRtHHOsLF6cW+Z0U+XVLcpkZaIVm8rSCe561D7sTb5EzFoYGYMru4UQ9w2/emqYoHnezY2NaY0BulNcUqaYTyqrQ4MWq9mDTiCfFxuzltzKhGaDbB68DjZluZ7CMZHVw2GxjRhSSI8+o0EtgwzNcCAYuQxBmeRrILAhxDDGv0EAuikmny0lntwlSvc1LUKZMnaM/4Xf9JvA72WnY8jSTuxtPiv3wPQTc2uF6zKFOz3hxcIV6vDx6rYbFXoNgSuLcLHSEOyLPGqNTEbRp6N2U9RJRnw/ow6FwP5vUag2kxHAt5VQA2xrbjyX5Akz0b6ZVxKMOAnLhHssTAdWYZySuZA8WyqSQ2HEwqCd6ojiRWre4EXyDjnWmIV6vD0BeUuFq/4omre+nlsuLa47AaYwxGaohEYUo2TtHQj/IaCy4qoTpZJrHhVXiOYgVOIT6s3sfV++G9c0lqFbQAjQKXOGRj6OHVI+/B1lTkdzJR5R2zuBze1VjJvittV5FgloA6djUOMUP2tY+pjJCMvzBz3Qd+hTRaipcULzvxsvfi1BkT97Jcju9SYrBcQq8iiCtHcvFJghAzR4qj4Go2K8GgjhRA3wjsIa7sXtMcg0Cll6q0fYjfwmK/fNu3HuAb2W/L8Y3NyJEQnWPBnYM3DtTkOO2Iq8dUFrqqKYZiIGW4iNGUy121ruRInlrsrI+zc0yERqiajHtAGvTXu5F8X0kur8Hbvb0a3QN51cyMVyK0Q2NCpSF5x9krTmnYyEK9S2Jb6CTIjOIQ2VPsCk3XJJ5MLULx/17cC1Vef8jsBy8/fKZdbTx19VMkbzETtM1BbYSnr3ucpuEsvBDaMpblhqdqy8B2ze2IbIsZlaoeyTqhZJnARr30AileNP12YXHY2bQ/Q0x8QfF2segFHMNOjjoXcIzwH4tAHFCgXCzAAMq7jeJEU0HijSOVxUB58u6GaX1fR0qO0WJXmqYK7pqmTMcklJfoNvCL/sUNkUm93CN+M9kvL6LiZLPBSVAW9PLUlS4l2KBqjFMaNF2Opy8br1YXxNobCpRmgRAkGxfCq3wJVnxTppAZE1IviN4Lvmwhtpn85puX+XY+R7OdZ0JPmJMT1iAUknynshkBZ1VwzmvPwchiklhaQT3trJQLFuFeRIjHtDRltXCaZR1YA2pT5vO1Lj5r3V2TMLWDmILnkEHTZAE+T02fg4NpwZ9Uyh7U57WQNCIbHF9ZnMqxiE2BND4Tkddz4NSjJ5MEnhDLGAzy7GJBgtRwZITurvm6aJD3sIiExCO8u4bkTrx5+oVXrtbHrMuTYuN8Wj+jgDwBudvIsk0SOIV480RqWLJ3GaEX1skAjWTNKqZ2geLlOLeYcmK7odDmaWgWNZmgcHtJMKHVZKFhkY3FCYayQ55i7YQew+IRGvZZ6h/j2jLK42NThsYWFj8Oj4+QDS6APNOoVBQCG4EdJFzJzljiaSFmkTdIPCVTFGc4eY3lg1CZ5GttsVkUaMOkZmOC7LwaX7Gm2FGuXOGz/gtCmc1COfs6LZ5zv8tsAN/Jw+Osi+p6OoIHpCekhGLMQHLVK9kSBJ69CY4sNO4Xdg41K5RJ0WRGlRQOGAIe2FrSaWFKMFaL/Vd+xWy2wto5zmVErYy0Ezu/DqaIXOFry3jGJaMJY65Tp/5sSeCyTKaskeq4UnvNMHtQjMO65F7Wxg8gPZDHxhV6crT2A2esaIaHtmSEOC3xWNZrDw/wkzLO7nkQKJaOpNUVkDwVeD0+QdS6apg6Qw/JDwbIC8dAV7zNJ3epS7EPBHjhoJbfL4a/UPS9WC+3pNwZx8fzLip/J20h02i4KZIbL9j9Ll/38Tmma/9Z1r3x/s3f4slP4KvP8V/72u/8bf/xq/yG8C3+/lf1x9/P94/kv/0j4f9l/ljfP5J/8JH6r/j9wb4/2K//VcW/ue8fyf/Nj+RvvfdzTSmiV6EAAAAASUVORK5CYII=";

		#endregion
	}
}
