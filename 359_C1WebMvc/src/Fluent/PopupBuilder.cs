/*
 * Fluent configuration for a Popup control. The popup's content comes either from a string or from
 * a delegate, and the two Content overloads clear each other so the last call decides which one is
 * used. The other setters each write one property, such as triggers, position and client event
 * handler names, and return this builder for chaining.
 */
using System;

namespace C1.Web.Mvc.Fluent
{
    public class PopupBuilder : ControlBuilder<Popup, PopupBuilder>
    {
        public PopupBuilder Content(string value)
        {
            // Clearing ContentFunc first makes the string the only content source. For example,
            // Content(f) followed by Content("text") leaves ContentFunc null and Content "text".
            Object.ContentFunc = null;
            Object.Content = value;
            return this;
        }

        public PopupBuilder Content(Func<object, object> value)
        {
            // The string content is reset to empty before the delegate is stored, so after
            // Content("text") followed by Content(f) only f remains.
            Object.Content = string.Empty;
            Object.ContentFunc = value;
            return this;
        }

        public PopupBuilder(Popup component) : base(component) { }

        /// <summary>
        /// Owner is stored as a plain string, with nothing here checking it.
        /// </summary>
        public PopupBuilder Owner(string value)
        {
            Object.Owner = value;
            return this;
        }

        public PopupBuilder FadeIn(bool value)
        {
            Object.FadeIn = value;
            return this;
        }

        public PopupBuilder FadeOut(bool value)
        {
            Object.FadeOut = value;
            return this;
        }

        /// <summary>
        /// Modal, FadeIn, FadeOut and the drag and resize flags are separate properties, each set
        /// only by its own setter.
        /// </summary>
        public PopupBuilder Modal(bool value)
        {
            Object.Modal = value;
            return this;
        }

        /// <summary>
        /// HideTrigger and ShowTrigger are set independently, so choosing one leaves the other at
        /// its current value.
        /// </summary>
        public PopupBuilder HideTrigger(PopupTrigger value)
        {
            Object.HideTrigger = value;
            return this;
        }

        public PopupBuilder ShowTrigger(PopupTrigger value)
        {
            Object.ShowTrigger = value;
            return this;
        }

        /// <summary>
        /// Hiding and Hidden, like the Showing and Shown pairs below, are separate handler
        /// properties that must each be set on their own.
        /// </summary>
        public PopupBuilder OnClientHiding(string value)
        {
            Object.OnClientHiding = value;
            return this;
        }

        public PopupBuilder OnClientHidden(string value)
        {
            Object.OnClientHidden = value;
            return this;
        }

        public PopupBuilder OnClientShowing(string value)
        {
            Object.OnClientShowing = value;
            return this;
        }

        public PopupBuilder OnClientShown(string value)
        {
            Object.OnClientShown = value;
            return this;
        }

        /// <summary>
        /// RemoveOnHide is stored as given and is independent of HideTrigger.
        /// </summary>
        public PopupBuilder RemoveOnHide(bool value)
        {
            Object.RemoveOnHide = value;
            return this;
        }

        public PopupBuilder IsDraggable(bool value)
        {
            Object.IsDraggable = value;
            return this;
        }

        public PopupBuilder IsResizable(bool value)
        {
            Object.IsResizable = value;
            return this;
        }

        public PopupBuilder Position(PopupPosition value)
        {
            Object.Position = value;
            return this;
        }

        /// <summary>
        /// Stored as a plain string; nothing here checks the value.
        /// </summary>
        public PopupBuilder DialogResultSubmit(string value)
        {
            Object.DialogResultSubmit = value;
            return this;
        }

        /// <summary>
        /// Dragging and Dragged, like the position, resize and size pairs below, are separate
        /// handler names stored as given.
        /// </summary>
        public PopupBuilder OnClientDragging(string value)
        {
            Object.OnClientDragging = value;
            return this;
        }

        public PopupBuilder OnClientDragged(string value)
        {
            Object.OnClientDragged = value;
            return this;
        }

        public PopupBuilder OnClientPositionChanging(string value)
        {
            Object.OnClientPositionChanging = value;
            return this;
        }

        public PopupBuilder OnClientPositionChanged(string value)
        {
            Object.OnClientPositionChanged = value;
            return this;
        }

        public PopupBuilder OnClientResizing(string value)
        {
            Object.OnClientResizing = value;
            return this;
        }

        public PopupBuilder OnClientResized(string value)
        {
            Object.OnClientResized = value;
            return this;
        }

        public PopupBuilder OnClientSizeChanging(string value)
        {
            Object.OnClientSizeChanging = value;
            return this;
        }

        public PopupBuilder OnClientSizeChanged(string value)
        {
            Object.OnClientSizeChanged = value;
            return this;
        }

    }
}
