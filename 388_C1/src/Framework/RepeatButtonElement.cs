using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// 	Represents a repeat button element, i.e., a button that continuously fires its
    /// 	Click event while pressed, or while hovered with the mouse.
    /// </summary>
    internal class RepeatButtonElement : ButtonElement
    {
        private Timer _timer;
        private int _interval;
        private int _delay;
        private int _pressDelay;
        private int _hoverDelay;
        private DateTime _start;

        /// <summary>
        /// 	Initializes a new instance of the RepeatButton class.
        /// </summary>
        /// <param name="style">The style that specifies the presentation of the element.</param>
        /// <param name="content">The content of the element.</param>
        public RepeatButtonElement(Style style, params object[] content)
            : base(style, content)
        {
            _pressDelay = 500;
            _interval = 150;
        }

        /// <summary>
        /// 	Initializes a new instance of the RepeatButton class.
        /// </summary>
        /// <param name="style">The style that specifies the presentation of the element.</param>
        public RepeatButtonElement(Style style)
            : this(style, null)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the RepeatButton class.
        /// </summary>
        /// <param name="content">The content of the element.</param>
        public RepeatButtonElement(params object[] content)
            : this(null, content)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the RepeatButton class.
        /// </summary>
        public RepeatButtonElement()
            : this(null, null)
        {
        }

        /// <summary>
        /// 	Gets or sets the repeat interval.
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = Math.Max(1, value);

                if (_timer != null)
                    _timer.Interval = _interval;
            }
        }

        /// <summary>
        /// 	Gets or sets the amount of time, in milliseconds, the repeat button waits after a
        /// 	mouse down action to start repeating.
        /// </summary>
        public int Delay
        {
            get
            {
                return _pressDelay;
            }
            set
            {
                _pressDelay = Math.Max(0, value);
            }
        }

        /// <summary>
        /// 	Gets or sets the amount of time, in milliseconds, the repeat button waits after the mouse
        /// 	hovers over the button to start repeating.
        /// </summary>
        public int HoverDelay
        {
            get
            {
                return _hoverDelay;
            }
            set
            {
                _hoverDelay = Math.Max(0, value);
            }
        }

        /// <summary>
        /// 	Raises the MouseDown event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The first click fires at once on press. Only the following clicks wait for
                // Delay.
                OnClick();
                // Press and hover share _delay and _start, so whichever started last decides the
                // wait.
                _delay = _pressDelay;
                _start = DateTime.Now;
                StartTimer();
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// 	Raises the MouseUp event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // Only a left-button release stops repeating.
            if (e.Button == MouseButtons.Left)
                StopTimer();

            base.OnMouseUp(e);

        }

        /// <summary>
        /// 	Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public override void OnMouseEnter(EventArgs e)
        {
            // HoverDelay starts at zero, so hovering never repeats unless it is set above zero.
            if (_hoverDelay > 0)
            {
                _delay = _hoverDelay;
                _start = DateTime.Now;
                StartTimer();
            }
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// 	Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">The event data.</param>
        public override void OnMouseLeave(EventArgs e)
        {
            StopTimer();
            base.OnMouseLeave(e);
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once the element becomes disabled or hidden, and the pressed
            // state is cleared.
            if (!IsEnabled || !IsVisible)
            {
                StopTimer();
                IsPressed = false;
                return;
            }
            // The timer ticks every Interval milliseconds but clicks only once _delay has passed
            // since _start. With 500 and 150, the ticks at 150, 300 and 450 do nothing, and clicks
            // follow at 600, 750 and so on. The test is strict, so elapsed time equal to _delay
            // does not click.
            if (DateTime.Now.Subtract(_start).TotalMilliseconds > _delay)
                OnClick();
        }

        private void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Tick += new EventHandler(_timer_Tick);
                _timer.Interval = _interval;
            }

            // Turning the timer off and on restarts its countdown, so a new press or hover waits a
            // full interval before its first tick.
            _timer.Enabled = false;
            _timer.Enabled = true;
        }

        private void StopTimer()
        {
            IsPressed = false;

            if (_timer != null)
            {
                _timer.Enabled = false;
                // The timer is dropped here, and StartTimer builds a new one from the current
                // Interval.
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
