/*
 * Debounces actions on the dispatcher. Each delegate gets one DispatcherTimer, stored in a shared
 * static dictionary keyed by the delegate. A repeat call before the tick restarts the countdown,
 * so only the last call in a burst runs the action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal static class DelayHelper
    {
        /// <summary>
        /// Keys compare by delegate equality (the same target and method), so passing the same
        /// method again reuses its timer instead of adding another.
        /// </summary>
        static Dictionary<object, DispatcherTimer> _timers = new Dictionary<object, DispatcherTimer>();

        internal static void ExecuteDelayed(Action method)
        {
            // The default delay is one second.
            ExecuteDelayed(method, new TimeSpan(0, 0, 1));
        }

        internal static void ExecuteDelayed(Action method, TimeSpan delay)
        {
            DispatcherTimer timer;
            if (!_timers.TryGetValue(method, out timer))
            {
                timer = new DispatcherTimer { Interval = delay };
                timer.Tick += (s, e) =>
                {
                    // Stopping first keeps the timer from ticking again. Removing the entry after
                    // the call means the next request builds a new timer.
                    timer.Stop();
                    method.Invoke();
                    _timers.Remove(method);
                };
                _timers.Add(method, timer);
            }
            else
            {
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
            }

            // The interval is set on every call, so the latest delay applies even to an existing
            // timer.
            timer.Interval = delay;
            timer.Start();
        }

        internal static void ExecuteDelayed<T>(Action<T> method, TimeSpan delay, T parameter)
        {
            DispatcherTimer timer;
            if (!_timers.TryGetValue(method, out timer))
            {
                timer = new DispatcherTimer { Interval = delay };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    // The parameter was captured when this timer was created. A later call that
                    // only restarts the timer still runs with the first call's parameter, not its
                    // own.
                    method.Invoke(parameter);
                    _timers.Remove(method);
                };
                _timers.Add(method, timer);
            }
            else
            {
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
            }

            timer.Interval = delay;
            timer.Start();
        }
    }
}
