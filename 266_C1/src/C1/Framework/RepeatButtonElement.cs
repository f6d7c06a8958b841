using System;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Provides a push button element which can be used to simulate
    /// spin button - the command will be fired the buttion is clicked
    /// or just pressed at bounds of the element.
    /// </summary>
    /// <remarks>This element can raise <see cref="ButtonElement.Click"/> event multiple times.</remarks>
    public class RepeatButtonElement : ButtonElement
    {
        private Timer _timer;
        private int _interval;
        private int _currInterval;
        private int _delay;
        private int _hoverDelay;
        private DateTime _creation;

        /// <summary>
        /// Creates a default instance of this class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/> object is a base for necessary look and feel.</param>
        /// <param name="content">The element content.</param>
        public RepeatButtonElement(Style style, params object[] content)
            : base(style, content)
        {
            _delay = 500;
            _interval = 150;
        }

        /// <summary>
        /// Creates a default instance of this class.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/> object is a base for necessary look and feel.</param>
        public RepeatButtonElement(Style style)
            : this(style, null)
        { }

        /// <summary>
        /// Creates a default instance of this class.
        /// </summary>
        /// <param name="content">The element content.</param>
        public RepeatButtonElement(params object[] content)
            : this(null, content)
        { }

        /// <summary>
        /// Creates a default instance of this class.        /// </summary>
        public RepeatButtonElement()
            : this(null, null)
        { }

        #region Properties
        /// <summary>
        /// Gets or sets the value of the time delay (in milliseconds) between calls to the
        /// click event when one of the repeat buttons is held down.
        /// (When the repeat button is first held down, there is a delay before the
        /// <see cref="ButtonElement.Click"/> event is raised repeatedly.)
        /// You may also want to change the default value for the
        /// <see cref="Interval"/> property.
        /// </summary>
        /// <value>
        /// The default value is 150 milliseconds. Negative values will be converted to 0 milliseconds.
        /// </value>
        public int Interval
        {
            get { return this._interval; }
            set
            {
                this._interval = Math.Max(0, value);
                // A running timer picks up the new interval at once.
                if (this._timer != null) this._timer.Interval = Math.Max(1, this._interval);
            }
        }

        /// <summary>
        /// Gets or sets the period of time between when the repeat button is pressed,
        /// and when the repeat button starts repeating.
        /// </summary>
        /// <value>
        /// The default value is 500 milliseconds. Negative values will be converted to 0 milliseconds.
        /// </value>
        public int Delay
        {
            get { return this._delay; }
            set { this._delay = Math.Max(0, value); }
        }

        /// <summary>
        /// Gets or sets the period of time between when the repeat button receives mouse hover,
        /// and when the repeat button starts repeating.
        /// </summary>
        /// <value>
        /// The default value is 0 milliseconds. Negative values will be converted to 0 milliseconds.
        /// </value>
        public int HoverDelay
        {
            get { return this._hoverDelay; }
            set { this._hoverDelay = Math.Max(0, value); }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overrides the <see cref="Element.OnMouseDown"/> method which occures when the mouse
        /// pointer is over the element and a mouse button is pressed.
        /// <param name="e">Data for an <see cref="MouseEventArgs"/> event.</param>
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The timer is disabled while the first click runs so no tick fires before the
                // delay is set up again.
                CreateTimer();
                this._timer.Enabled = false;
                OnClick();
                this._currInterval = this._delay;
                this._creation = DateTime.UtcNow;
                // Checks again because the click handler may have disposed the timer, for example
                // through mouse loss.
                if (this._timer != null)
                    this._timer.Enabled = true;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnMouseUp"/> method which is called whenever the
        /// mouse pointer is moved over the element and a mouse button is released.
        /// <param name="e">Data for an <see cref="System.Windows.Forms.MouseEventArgs"/> event.</param>
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                DisposeTimer();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnMouseLostCapture"/> method which occures
        /// when Mouse Capture to this element is lost.
        /// <param name="e">
        /// <see cref="MouseEventArgs"/> containing the event data.</param>
        /// </summary>
        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            DisposeTimer();
            base.OnMouseLostCapture(e);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnMouseEnter"/> method which
        /// occures when the mouse pointer is over the element.
        /// </summary>
        /// <param name="e">System.EventArgs that contains the event data.</param>
        public override void OnMouseEnter(EventArgs e)
        {
            if (this._hoverDelay > 0)
            {
                // With a hover delay set, repeating starts once the mouse has hovered that long,
                // without any press.
                this._currInterval = this._hoverDelay;
                this._creation = DateTime.UtcNow;
                CreateTimer();
            }
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Overrides the <see cref="Visual.OnMouseLeave"/> method which occures when the mouse pointer
        /// leaves the elemenet's bounds.
        /// <param name="e">
        /// <see cref="System.EventArgs" /> containing the event data.</param>
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            DisposeTimer();
            base.OnMouseLeave(e);
        }
        #endregion

        #region Timer logic
        void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped once the element is disabled, hidden or detached from a host,
            // so clicks never fire on an unreachable element.
            if (!IsEnabled || !IsVisible || HostControl == null)
            {
                DisposeTimer();
                IsPressed = false;
            }
            else if (DateTime.UtcNow.Subtract(_creation).TotalMilliseconds > _currInterval)
                OnClick();
        }

        void CreateTimer()
        {
            if (this._timer == null)
            {
                this._timer = new Timer();
                this._timer.Tick += new EventHandler(OnTimerTick);
                this._timer.Interval = Math.Max(1, this._interval);
            }
            // Toggling Enabled restarts the countdown so the first tick is a full interval away.
            this._timer.Enabled = false;
            this._timer.Enabled = true;
        }

        void DisposeTimer()
        {
            // Stopping the timer also clears the pressed state, so mouse up, leave and capture
            // loss all release the button.
            IsPressed = false;
            if (this._timer != null)
            {
                this._timer.Enabled = false;
                this._timer.Dispose();
                this._timer = null;
            }
        }
        #endregion
    }
}
