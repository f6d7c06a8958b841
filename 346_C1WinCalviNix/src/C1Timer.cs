using System;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Extension of the timer which prevents the infinite loop when enable/disable is called from the OnTick.
    /// </summary>
    internal class C1Timer : Timer
    {
        /// <summary>
        /// ToolbarPopup calls SnapTo from the C1Timer_Tick code
        /// and it calls SetMsgHook which calls Hook.HookWindow
        /// and it enables/disable this C1Timer, so we have an
        /// infinite loop in calling SnapTo.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Setting the current value does nothing and raises no inner calls.
                if (value == base.Enabled)
                    return;
                // A nested set made while the base setter is running is dropped, so the state it
                // requested is not applied.
                if (!_busy) // set the property, unless we are already setting it
                {
                    _busy = true;
                    base.Enabled = value;
                    _busy = false;
                }
            }
        }

        private bool _busy;
    }

    internal class C1AutoTimer : Timer
    {
        public bool InitialTick { get; set; } = true;
        public int DefaultInterval { get; set; } = 500;
        public int MinInterval { get; set; } = 100;
        public int IntervalDecay { get; set; } = 50;

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                if (base.Enabled != value)
                {
                    if (value)
                    {
                        // Each start resets the interval to DefaultInterval, so the speed-up
                        // begins again; 0 or less keeps the current Interval.
                        if (DefaultInterval > 0) Interval = DefaultInterval;
                    }
                    base.Enabled = value;
                    // The first tick fires at once, just after the timer is enabled, and it
                    // already shortens the interval once.
                    if (value && InitialTick) OnTick(EventArgs.Empty);
                }
            }
        }

        protected override void OnTick(EventArgs e)
        {
            base.OnTick(e);
            // Each tick shortens the interval, down to MinInterval at the least. With the
            // defaults: 500, 450, 400 ... 100, then it stays at 100.
            int newVal = Interval - IntervalDecay;
            Interval = (newVal > MinInterval) ? newVal : MinInterval;
        }
    }
}
