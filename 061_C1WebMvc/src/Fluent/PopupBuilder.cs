using System;
namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a popup dialog. Most setters are plain pass-throughs. The two Content
    /// overloads below are the exception, because they keep the content sources mutually exclusive.
    /// </summary>
    public class PopupBuilder : ControlBuilder<Popup, PopupBuilder>
    {
        /// <summary>
        /// Sets the <see cref="Popup.Owner" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.Owner" /> for building.</param>
        public PopupBuilder Owner(string value)
        {
            Object.Owner = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.FadeIn" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.FadeIn" /> for building.</param>
        public PopupBuilder FadeIn(bool value)
        {
            Object.FadeIn = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.FadeOut" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.FadeOut" /> for building.</param>
        public PopupBuilder FadeOut(bool value)
        {
            Object.FadeOut = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.Modal" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.Modal" /> for building.</param>
        public PopupBuilder Modal(bool value)
        {
            Object.Modal = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.HideTrigger" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.HideTrigger" /> for building.</param>
        public PopupBuilder HideTrigger(PopupTrigger value)
        {
            // HideTrigger and ShowTrigger are independent properties. Setting one leaves the other
            // unchanged.
            Object.HideTrigger = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.ShowTrigger" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.ShowTrigger" /> for building.</param>
        public PopupBuilder ShowTrigger(PopupTrigger value)
        {
            Object.ShowTrigger = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientHiding" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientHiding" /> for building.</param>
        public PopupBuilder OnClientHiding(string value)

        {
            Object.OnClientHiding = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientHidden" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientHidden" /> for building.</param>
        public PopupBuilder OnClientHidden(string value)
        {
            Object.OnClientHidden = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientShowing" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientShowing" /> for building.</param>
        public PopupBuilder OnClientShowing(string value)
        {
            Object.OnClientShowing = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientShown" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientShown" /> for building.</param>
        public PopupBuilder OnClientShown(string value)
        {
            Object.OnClientShown = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.RemoveOnHide" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.RemoveOnHide" /> for building.</param>
        public PopupBuilder RemoveOnHide(bool value)
        {
            Object.RemoveOnHide = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.IsDraggable" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.IsDraggable" /> for building.</param>
        public PopupBuilder IsDraggable(bool value)
        {
            Object.IsDraggable = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.IsResizable" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.IsResizable" /> for building.</param>
        public PopupBuilder IsResizable(bool value)
        {
            Object.IsResizable = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.Position" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.Position" /> for building.</param>
        public PopupBuilder Position(PopupPosition value)
        {
            Object.Position = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.DialogResultSubmit" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.DialogResultSubmit" /> for building.</param>
        public PopupBuilder DialogResultSubmit(string value)
        {
            // The DialogResultSubmit string is stored unchanged.
            Object.DialogResultSubmit = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientDragging" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientDragging" /> for building.</param>
        public PopupBuilder OnClientDragging(string value)
        {
            Object.OnClientDragging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientDragged" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientDragged" /> for building.</param>
        public PopupBuilder OnClientDragged(string value)
        {
            Object.OnClientDragged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientPositionChanging" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientPositionChanging" /> for building.</param>
        public PopupBuilder OnClientPositionChanging(string value)
        {
            Object.OnClientPositionChanging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientPositionChanged" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientPositionChanged" /> for building.</param>
        public PopupBuilder OnClientPositionChanged(string value)
        {
            Object.OnClientPositionChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientResizing" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientResizing" /> for building.</param>
        public PopupBuilder OnClientResizing(string value)
        {
            Object.OnClientResizing = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientResized" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientResized" /> for building.</param>
        public PopupBuilder OnClientResized(string value)
        {
            Object.OnClientResized = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientSizeChanging" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientSizeChanging" /> for building.</param>
        public PopupBuilder OnClientSizeChanging(string value)
        {
            Object.OnClientSizeChanging = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Popup.OnClientSizeChanged" /> property of the <see cref="Popup"/> for building.
        /// </summary>
        /// <param name="value">The <see cref="Popup.OnClientSizeChanged" /> for building.</param>
        public PopupBuilder OnClientSizeChanged(string value)
        {
            Object.OnClientSizeChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the content of the <see cref="Popup" /> for building.
        /// </summary>
        /// <param name="value">The string to set to the <see cref="Popup.Content"/> property of the <see cref="Popup"/>.</param>
        public PopupBuilder Content(string value)
        {
            // String content and function content are mutually exclusive. ContentFunc is cleared
            // first so that a template set earlier cannot win over this string. Without this line,
            // the result would depend on which property the renderer checks first.
            Object.ContentFunc = null;
            Object.Content = value;
            return this;
        }

        /// <summary>
        /// Sets the content of the <see cref="Popup" /> for building.
        /// </summary>
        /// <param name="value">The function to set to the <see cref="Popup.ContentFunc"/> property of the <see cref="Popup"/>.</param>
        public PopupBuilder Content(Func<dynamic, object> value)
        {
            // This is the mirror of the string overload: the text content is reset to empty before
            // the template function is stored. Whichever Content overload is called last
            // determines what the popup shows.
            Object.Content = string.Empty;
            Object.ContentFunc = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupBuilder" /> class.
        /// </summary>
        /// <param name="component">The object you want to build.</param>
        public PopupBuilder(Popup component) : base(component)
        {
        }
    }
}
