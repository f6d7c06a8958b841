/*
 * Keeps the bars that are currently open as a stack, shared through the static CurrentStack
 * instance. Push and Pop wrap an inner C1Stack, record a timestamp of the last change and raise
 * accessibility start/end events for each bar. Pushing may hide a visible tooltip, and popping
 * lets the popped bar's current command react. When the last bar is popped, the shared ContextInfo
 * is cleared.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CalviNixStack
    {
        /// <summary>
        /// One instance created at type load and exposed by CurrentStack, so all callers share the
        /// same stack.
        /// </summary>
        static CalviNixStack s_currentStack = new CalviNixStack();

        private C1Stack _realStack = new C1Stack();

        private ContextInfo _ci;
        /// <summary>
        /// DateTime.Now ticks, refreshed on every Push and Pop and read through LastTimestamp.
        /// </summary>
        long _timestamp;

        public CalviNixStack()
        {
        }

        public static CalviNixStack CurrentStack
        {
            get
            {
                return s_currentStack;
            }
        }

        public ContextInfo ContextInfo
        {
            get
            {
                return _ci;
            }
            set
            {
                _ci = value;
            }
        }

        public IBarInternal RootBar
        {
            get
            {
                if (_realStack.IsEmpty)
                {
                    return null;
                }
                // RootBar is whatever sits at index 0 of the inner stack, or null when it is
                // empty.
                return (_realStack[0] as IBarInternal);
            }
        }

        public void UpdateLastTimestamp()
        {
            _timestamp = DateTime.Now.Ticks;
        }

        public long LastTimestamp
        {
            get
            {
                return _timestamp;
            }
        }

        public void Push(IBarInternal bar)
        {
            if (BarAddIn.IsRealMouseMove())
                TooltipForm.HideTooltip(bar);
            _realStack.Push(bar);
            UpdateLastTimestamp();
            // If the bar's accessible object is not a ControlAccessibleObject, the cast yields
            // null and no event is sent.
            Control.ControlAccessibleObject ca = AccessibilityHelper.GetAccessibleObjectForBar(bar) as Control.ControlAccessibleObject;
            if (ca != null)
            {
                // A C1MainMenu raises SystemMenuStart and any other bar raises
                // SystemMenuPopupStart; Pop raises the matching End events.
                ca.NotifyClients(bar is C1MainMenu ? AccessibleEvents.SystemMenuStart : AccessibleEvents.SystemMenuPopupStart);
            }
        }

        public IBarInternal Pop()
        {
            // The count is checked before popping, so _ci is cleared exactly when this pop empties
            // the stack.
            if (_realStack.Count == 1)
            {
                // this is the last bar in the stack
                _ci = null;
            }
            IBarInternal o = _realStack.Pop() as IBarInternal;
            // OnBarPopDown is called only when the popped item is an IBarInternal whose add-in has
            // a CurrentCL.
            if (o != null && o.BarAddIn.CurrentCL != null)
                o.BarAddIn.CurrentCL.Command.OnBarPopDown(); 
            UpdateLastTimestamp();
            Control.ControlAccessibleObject ca = AccessibilityHelper.GetAccessibleObjectForBar(o) as Control.ControlAccessibleObject;
            if (ca != null)
            {
                ca.NotifyClients(o is C1MainMenu ? AccessibleEvents.SystemMenuEnd : AccessibleEvents.SystemMenuPopupEnd);
            }
            return o;
        }

        public IBarInternal Top
        {
            get
            {
                return _realStack.Top as IBarInternal;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _realStack.GetEnumerator();
        }

        public IBarInternal this[int i]
        {
            get
            {
                return _realStack[i] as IBarInternal;
            }
        }

        public bool ChangingActiveState
        {
            get
            {
                // Returns true as soon as any bar in the stack is changing its active state.
                foreach (IBarInternal o in _realStack)
                {
                    if (o.BarAddIn.ChangingActiveState)
                        return true;
                }
                return false;
            }
        }

        public int Count
        {
            get
            {
                return _realStack.Count;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _realStack.IsEmpty;
            }
        }

        public bool Contains(object o)
        {
            return _realStack.Contains(o);
        }
    }
}
