/*
 * Wraps a WinForms TextBox in a framework text-box element for the column picker's search field
 * and re-exposes its enabled, focus, text, bounds and activation changes as internal events. The
 * inner TextBoxWithTabAndUia builds its UI Automation provider on the first root-object request
 * and announces it through UiaObjectCreated, so a listener that found no provider earlier can
 * attach it later. BoundsChangedEventArgs carries the old and new rectangles for BoundsChanged.
 * SelectionStyle switches a style between its normal colors and a selection pair while remembering
 * the normal pair.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.BrateTra.ColumnPicker
{
    class SearchTextBox : TextBoxElement
    {
        /// <summary>
        /// Null until the inner text box receives its first UI Automation root request; the
        /// list-view provider's ReleaseResources sets it back to null so a later request builds a
        /// fresh one.
        /// </summary>
        internal UiaTextBoxSearch UiaTextBoxSearch;

        internal event EventHandler TextChanged;
        internal event EventHandler GotFocus;
        internal event EventHandler EnabledChanged;
        internal event EventHandler UiaObjectCreated;
        internal event EventHandler SelectionChanged;
        internal delegate void BoundsChangedHandler(object sender, BoundsChangedEventArgs e);
        internal event BoundsChangedHandler BoundsChanged;

        protected override TextBox CreateTextBoxControl()
        {
            // The inner control gets this element so it can raise BoundsChanged, SelectionChanged
            // and UiaObjectCreated on it and share its UiaTextBoxSearch.
            return new TextBoxWithTabAndUia(this);;
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            var flag = ElementFlags.Enabled; // the framework keeps the Enabled flag; it flips when Disabled would
            // True only when the Enabled bit differs between the old flags and the current ones,
            // e.g. old set and now cleared, or the reverse; other state changes raise nothing.
            if ((oldFlags & flag) == flag && !GetFlags(flag) || (oldFlags & flag) != flag && GetFlags(flag))
            {
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TextChanged?.Invoke(this, e);
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Moves real keyboard focus to the hosted TextBox when the element receives focus, but
            // only once its window handle exists and only if it isn't focused already.
            if (Control.IsHandleCreated && !Control.Focused)
            {
                Control?.Focus();
            }
            GotFocus?.Invoke(this, e);
        }

        private class TextBoxWithTabAndUia : TextBoxWithTabHandling
        {
            private SearchTextBox _parent;
            internal TextBoxWithTabAndUia(SearchTextBox parent)
            {
                _parent = parent;
            }
            /// <summary>
            /// Captures Bounds before the base call so handlers get both the previous and the
            /// resulting rectangle.
            /// </summary>
            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                var oldValue = Bounds;
                base.SetBoundsCore(x, y, width, height, specified);
                _parent.BoundsChanged?.Invoke(_parent, new BoundsChangedEventArgs(oldValue, Bounds));
            }

            /// <summary>
            /// Select(directed, forward) is the WinForms activation path, used for example by tab
            /// navigation; the event follows the base call so the control is already active when
            /// handlers run.
            /// </summary>
            protected override void Select(bool directed, bool forward)
            {
                base.Select(directed, forward);
                _parent.SelectionChanged?.Invoke(_parent, EventArgs.Empty);
            }

            protected override void WndProc(ref Message m)
            {
                const int WM_GETOBJECT = 0x003D;
                const int UiaRootObjectId = -25;
                // Answers only UI Automation's root-object request; every other message, and this
                // one in design mode, goes to the base handler.
                if ((m.Msg == WM_GETOBJECT) && (m.LParam == (IntPtr)UiaRootObjectId) && !DesignMode)
                {
                    // The provider is created once and reused; the event lets a listener that
                    // found no provider earlier attach this one.
                    if (_parent.UiaTextBoxSearch == null)
                    {
                        _parent.UiaTextBoxSearch = new UiaTextBoxSearch(_parent);
                        _parent.UiaObjectCreated?.Invoke(_parent, EventArgs.Empty);
                    }

                    // Hands the provider back through the standard interop helper, and returning
                    // here skips the default handling of this message.
                    m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, _parent.UiaTextBoxSearch);
                    return;
                }

                base.WndProc(ref m);
            }
        }

        
    }

    class BoundsChangedEventArgs : EventArgs
    {
        internal Rectangle OldValue { get; }
        internal Rectangle NewValue { get; }
        internal BoundsChangedEventArgs(Rectangle oldValue, Rectangle newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

    }

    class SelectionStyle : Style
    {
        /// <summary>
        /// These default to the system highlight colors until SetSelectionColors replaces them.
        /// </summary>
        internal Color SelectionBackColor { get; private set; } = SystemColors.Highlight;
        internal Color SelectionForeColor { get; private set; } = SystemColors.HighlightText;
        internal SelectionStyle()
        {
            // Set only after property initializers and base construction have run, so style
            // changes raised before this point aren't recorded as the normal colors.
            _inited = true;
        }
        internal void SetSelectionColors(Color backColor, Color foreColor)
        {
            SelectionBackColor = backColor;
            SelectionForeColor = foreColor;
        }

        Color _normalBackColor;
        Color _normalForeColor;
        bool _selecting;
        bool _inited;
        protected override void OnStyleChanged(EventArgs e)

        {
            // Records the current colors as the normal pair on each style change except those
            // raised while SetSelected is assigning colors.
            if (!_selecting & _inited)
            {
                _normalBackColor = BackColor;
                _normalForeColor = ForeColor;
            }
            base.OnStyleChanged(e);
        }

        internal void SetSelected(bool value)
        {
            // The flag keeps any style change raised by the following assignments from overwriting
            // the saved normal colors.
            _selecting = true;
            if (value)
            {
                BackColor = SelectionBackColor;
                ForeColor = SelectionForeColor;
            }
            else
            {
                // Restores the pair last recorded by OnStyleChanged; if none was recorded, the
                // fields still hold default Color values.
                BackColor = _normalBackColor;
                ForeColor = _normalForeColor;
            }
            _selecting = false;
        }
    }


}
