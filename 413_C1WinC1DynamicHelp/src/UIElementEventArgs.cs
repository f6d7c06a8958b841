/*
 * Mutable event data holding a UI element as an object plus a UIElementAllEvents value; callers
 * fill both through setters after construction.
 */
using System;

namespace C1.Win.C1DynamicHelp
{
    class UIElementEventArgs : EventArgs
    {
        private object _uiElement;
        public object UIelement
        {
            get { return _uiElement; }
            set { _uiElement = value; }
        }

        private UIElementAllEvents _event;
        public UIElementAllEvents Event
        {
            get { return _event; }
            set { _event = value; }
        }

    }
}
