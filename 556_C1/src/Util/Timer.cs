/*
 * Provides a repeating timer built on an empty Storyboard: Interval sets its Duration, enabling
 * begins it, and each Completed raises Tick and begins it again while still enabled.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Util
{
    public class Timer
    {

        private Storyboard _sb;
        private bool _enabled = false;

        public Timer()
        {
            _sb = new Storyboard();
            _sb.Completed += _sb_Completed;
        }

        public TimeSpan Interval
        {
            get
            {
                return _sb.Duration.TimeSpan;
            }
            set
            {
                _sb.Duration = new Duration(value);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // The guard keeps a repeated enable from restarting the storyboard and resetting
                // the countdown.
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_enabled)
                        _sb.Begin();
                    else
                        _sb.Stop();
                }
            }
        }

        public void Start()
        {
            IsEnabled = true;
        }

        public void Stop()
        {
            IsEnabled = false;
        }

        public event EventHandler Tick;
        void _sb_Completed(object sender, object e)
        {
            if (Tick != null)
                Tick(this, new EventArgs());
            // Checked after Tick, so a handler that calls Stop ends the cycle instead of starting
            // another run.
            if (_enabled)
                _sb.Begin();
        }


    }
}
