/*
 * Shows one pointer-placed tooltip at a time from static state. OnMouseEnter records the element
 * and target and starts a 400 ms timer; OpenAutomaticToolTip then shows the content, and a 5000 ms
 * timer, OnMouseLeave or CloseToolTip hides it. If a tooltip closed within the last 100 ms,
 * entering a new element opens the next one at once. _shouldOpenAgain starts false, is set by
 * OnMouseLeave and cleared by every close, so a tooltip can open only after a leave that follows
 * the previous close.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.RichTextBox
{
    static class ToolTipHelper
    {
        /// <summary>
        /// Quick-reopen window, open delay and display time in milliseconds; the methods below use
        /// the same values as literals.
        /// </summary>
        private const int _betweenShowDelay = 100;
        private const int _initialShowDelay = 400;
        private const int _showDuration = 5000;
        /// <summary>
        /// Empty, so in CloseToolTip no key is exempt and every key event closes the tooltip.
        /// </summary>
        private static VirtualKey[] _specialKeys = new VirtualKey[0];
        private static bool _createdToolTip;
        private static DispatcherTimer _openTimer;
        private static DispatcherTimer _closeTimer;
        private static ToolTip _currentToolTip;
        private static bool _shouldOpenAgain;
        private static DateTime _lastToolTipOpenedTime;
        private static object _owner;
        private static object _lastEnterSource;
        private static UIElement _target;
        private static Point _mousePosition;
        private static Size _lastSize;

        /// <summary>
        /// Does nothing until an open timer exists. With no tooltip shown, it cancels the pending
        /// open; otherwise it closes the tooltip unless the event is a key listed in _specialKeys.
        /// </summary>
        public static void CloseToolTip(RoutedEventArgs e)
        {
            if (_openTimer != null)
            {
                if (_currentToolTip == null)
                {
                    _openTimer.Stop();
                    _owner = null;
                    _lastEnterSource = null;
                    _lastSize = Size.Empty;
                    return;
                }

                KeyRoutedEventArgs keyRoutedEventArgs = e as KeyRoutedEventArgs;
                if (keyRoutedEventArgs == null || !_specialKeys.Contains(keyRoutedEventArgs.Key))
                {
                    CloseAutomaticToolTip();
                }
            }
        }

        public static void OnMouseMove(PointerRoutedEventArgs e)
        {
            // GetCurrentPoint(null) gives the position relative to the app window.
            _mousePosition = e.GetCurrentPoint(null).Position;
        }

        public static void OnMouseEnter(object element, object content, UIElement target)
        {
            // Re-entering the same element (compared by reference) does nothing, so a pending
            // timer keeps running.
            if (_lastEnterSource == null || _lastEnterSource != element)
            {
                if (_currentToolTip != null)
                {
                    // A null element while a tooltip is shown returns early and leaves that
                    // tooltip open.
                    if (element == null)
                    {
                        return;
                    }
                    CloseAutomaticToolTip();
                }
                _owner = element;
                _lastEnterSource = element;
                _target = target;
                // _lastToolTipOpenedTime is stamped on close, so this opens without delay when the
                // previous tooltip closed under 100 ms ago.
                if (DateTime.Now - _lastToolTipOpenedTime <= TimeSpan.FromMilliseconds(100))
                {
                    OpenAutomaticToolTip(content);
                    return;
                }
                if (_openTimer != null)
                {
                    _openTimer.Stop();
                }
                // A new timer replaces the previous one on each call, and its handler captures
                // this call's content.
                _openTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(400.0)
                };
                _openTimer.Tick += delegate (object s, object e)
                {
                    OpenAutomaticToolTip(content);
                    return;
                };
                _openTimer.Start();
            }
        }

        /// <summary>
        /// With no tooltip shown, this cancels the pending open, which needs OnMouseEnter to have
        /// created _openTimer; either way it sets _shouldOpenAgain so a later open can proceed.
        /// </summary>
        public static void OnMouseLeave()
        {
            if (_currentToolTip == null)
            {
                _openTimer.Stop();
                _owner = null;
                _lastEnterSource = null;
                _lastSize = Size.Empty;
            }
            else
            {
                CloseAutomaticToolTip();
            }
            _shouldOpenAgain = true;
        }

        private static void OpenAutomaticToolTip(object content)
        {
            // Nothing is shown until OnMouseLeave has set _shouldOpenAgain since the last close.
            if (!_shouldOpenAgain) return;
            _openTimer.Stop();
            if (_owner == null) return;
            
            // Content that is already a ToolTip is used as is; other content is wrapped, and
            // _createdToolTip records this so that closing clears only the wrapper's content.
            _createdToolTip = !(content is ToolTip);
            _currentToolTip = content as ToolTip ?? new ToolTip { Content = content };
            _currentToolTip.Placement = PlacementMode.Mouse;
            _currentToolTip.PlacementTarget = _target;
            ToolTipService.SetToolTip(_target, _currentToolTip);
            _currentToolTip.IsOpen = true;
            // The close timer is created once and reused; each open restarts its 5000 ms
            // countdown.
            if (_closeTimer == null)
            {
                _closeTimer = new DispatcherTimer();
                _closeTimer.Tick += delegate (object s, object e)
                {
                    CloseAutomaticToolTip();
                    return;
                };
            }
            _closeTimer.Interval = TimeSpan.FromMilliseconds(5000.0);
            _closeTimer.Start();
        }

        /// <summary>
        /// Needs _closeTimer and _currentToolTip to be set, which callers check through
        /// _currentToolTip first. It stamps the close time that OnMouseEnter compares against its
        /// 100 ms window and clears _shouldOpenAgain.
        /// </summary>
        private static void CloseAutomaticToolTip()
        {
            _closeTimer.Stop();
            _currentToolTip.IsOpen = false;
            if (_createdToolTip && _currentToolTip.Content != null)
            {
                _currentToolTip.Content = null;
            }
            _currentToolTip = null;
            _owner = null;
            _lastEnterSource = null;
            _lastToolTipOpenedTime = DateTime.Now;
            _shouldOpenAgain = false;
            _lastSize = Size.Empty;
        }
    }

}
