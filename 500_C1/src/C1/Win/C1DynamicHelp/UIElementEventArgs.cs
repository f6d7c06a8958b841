using System;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Gives info about the UI element whose specific event got triggered
    /// </summary>
    internal class UIElementEventArgs : EventArgs
    {
        /// <summary>
        /// the UI element that triggered the event
        /// </summary>
        private object _uiElement;

        /// <summary>
        /// the kind of event that occured for the UI element
        /// </summary>
        private HelpStatus _eventKind;

        /// <summary>
        /// Gets the element hosting the event
        /// </summary>
        public object GetUIElement()
        {
            return _uiElement;
        }

        /// <summary>
        /// Sets the element hosting the event
        /// </summary>
        public void SetUIElement(object uiElement)
        {
            _uiElement = uiElement;
        }

        /// <summary>
        /// Gets the event that occured for the element
        /// </summary>
        public HelpStatus GetEventKind()
        {
            return _eventKind;
        }

        /// <summary>
        /// Sets the event that occured for the element
        /// </summary>
        public void SetEventKind(HelpStatus eventKind)
        {
            _eventKind = eventKind;
        }
    }
}
