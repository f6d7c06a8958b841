using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a base class for ToolTipBaseBuilder.
    /// </summary>
    public class TooltipBaseBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : TooltipBase
        where TBuilder : TooltipBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one of <see cref="TooltipBaseBuilder"/> instances.
        /// </summary>
        /// <param name="obj"></param>
        public TooltipBaseBuilder(TControl obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the gap between the tooltip and the element, in pixels.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder Gap(int value)
        {
            // Stored as given, in pixels, with no range check; a later call overwrites an earlier
            // one.
            Object.Gap = value;
            // The cast yields this builder only when the derived class passes itself as TBuilder,
            // as the constraint expects; any other TBuilder makes it null and breaks chaining.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets a number of milliseconds to wait before hiding the tooltip after the cursor has left the target element.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder HideDelay(int value)
        {
            // Milliseconds, stored unchecked, so zero or negative values pass through unchanged.
            Object.HideDelay = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the content is HTML or plain text.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder IsContentHtml(bool value)
        {
            // When false, the content is treated as plain text.
            Object.IsContentHtml = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a number of milliseconds to wait before showing the tooltip on mouse enter event.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder ShowDelay(int value)
        {
            Object.ShowDelay = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the name of the client side handler of the popup event.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder OnClientPopup(string value)
        {
            // Holds a function name, not script code.
            Object.OnClientPopup = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets a value that determines whether the tooltip is shown at the mouse position.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder ShowAtMouse(bool value)
        {
            Object.ShowAtMouse = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the CSS class applied to the tooltip.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder CssClass(string value)
        {
            Object.CssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the position of the tooltip relative to the element.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public TBuilder Position(PopupPosition value)
        {
            Object.Position = value;
            return this as TBuilder;
        }
    }
}
