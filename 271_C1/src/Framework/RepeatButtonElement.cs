using System;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Clicks once at mouse down, then keeps clicking on a timer while held. It can also repeat on
	/// hover when HoverDelay is positive.
	/// </summary>
	public class RepeatButtonElement : ButtonElement
	{
		private Timer _timer;
		private int _interval;       // time between successive mouse button repeat actions 
		private int _delay;          // time to wait before clients OnClick is called 
		private int _pressDelay;     // if the RepeatButton is pressed, initial length of time in milliseconds to wait before firstly raising the Click event
		/// <summary>
		/// Zero turns off hover repeating.
		/// </summary>
		private int _hoverDelay;             // how long to pause between ticks when hovering (zero for "don't hover")
		private DateTime _start;     // the time (UtcNow) that the button was pressed 

		public RepeatButtonElement(Style style, params object[] content)
			: base(style, content)
		{
			_pressDelay = 500;
			_interval = 150;
		}

        public RepeatButtonElement(Style style)
            : this(style, null)
        {
        }

		public RepeatButtonElement(params object[] content)
			: this(null, content)
		{
		}

		public RepeatButtonElement()
			: this(null, null)
		{
		}

        #region object model

        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // Values below 1 are stored as 1, the least interval a timer takes.
                _interval = Math.Max(1, value);
                if ( _timer != null )
                {
                    _timer.Interval = _interval;
                }
            }
        }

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

        #endregion

		public override void OnMouseDown(MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
                // StartTimer creates the timer, so it exists here. It is paused while the first
                // click runs, so a slow handler does not trigger extra ticks.
                StartTimer();
                _timer.Enabled = false;
				OnClick();
				_delay = _pressDelay;
				_start = DateTime.UtcNow;
				if ( _timer != null )
                {
                    _timer.Enabled = true;
                }
			}
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
				StopTimer();
			}
			base.OnMouseUp(e);
		}

		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			StopTimer();
			base.OnMouseLostCapture(e);
		}

		public override void OnMouseEnter(EventArgs e)
		{
			if ( _hoverDelay > 0 )
			{
				_delay = _hoverDelay;
                _start = DateTime.UtcNow;
                StartTimer();
			}
			base.OnMouseEnter(e);
		}

		public override void OnMouseLeave(EventArgs e)
		{
			StopTimer();
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Each tick clicks once the delay has passed since the press or hover began. For example,
		/// with a 500 ms delay and a 150 ms interval, repeats start at about the fourth tick.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			// Stops if the element is disabled, hidden, or detached from its control while
			// repeating.
			if ( !IsEnabled || !IsVisible || HostControl == null )
			{ 
				// have been disabled or unloaded while the timer was running...: 
				StopTimer();
				IsPressed = false;
				return;
			}

			// fire the Click event if enough time has elapsed since we were pressed:
			if ( DateTime.UtcNow.Subtract(_start).TotalMilliseconds > _delay )
			{
				OnClick();
			}
		}

		private void StartTimer()
		{
			if ( _timer == null )
			{
				_timer = new Timer();
				_timer.Tick += new EventHandler(_timer_Tick);
				_timer.Interval = _interval;
			}
			// Turning the timer off and on restarts the interval from now.
			_timer.Enabled = false;
			_timer.Enabled = true;
		}

		private void StopTimer()
		{
			IsPressed = false;
			if ( _timer != null )
			{
				_timer.Enabled = false;
				// The timer is disposed, not just stopped, so the next start creates a new one.
				_timer.Dispose();
				_timer = null;
			}
		}
	}
}
