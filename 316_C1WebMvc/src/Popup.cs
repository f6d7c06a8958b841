using System;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 <see cref="Popup"/> extension 
    /// of the <see cref="IC1ControlFactory.Popup()"/> method.
    /// </summary>
    public class Popup : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Popup"/> class.
        /// </summary>
        public Popup()
        {
            // The defaults below are assigned in code because DefaultValue attributes only
            // describe the default to designers and serializers and never set the property. A
            // fresh popup therefore fades in and out, shows on click, hides on blur and sits
            // below-left.
            Initialize();
        }

        /// <summary>
        /// Every value set here must match the DefaultValue attribute on its property. If the two
        /// disagree, a value equal to the attribute default may be dropped from generated markup
        /// while the runtime starts from a different value.
        /// </summary>
        private void Initialize()
        {
            FadeIn = true;
            FadeOut = true;
            HideTrigger = PopupTrigger.Blur;
            ShowTrigger = PopupTrigger.Click;
            // RemoveOnHide starts true, so a hidden popup element is hidden by default unless the
            // markup turns this off.
            RemoveOnHide = true;
            Position = PopupPosition.BelowLeft;
        }

        /// <summary>
        /// Gets or sets a HTML selector identifying the owner element, 
        /// or <c>null</c> for no owner.
        /// </summary>
        [C1Ignore]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to fade-in the popup when it is shown.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool FadeIn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to fade-out the popup when it is hidden.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool FadeOut { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use a modal dialog.
        /// </summary>
        [C1Ignore]
        public bool Modal { get; set; }

        /// <summary>
        /// Gets or sets the event that should cause the popup to be hidden.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(PopupTrigger.Blur)]
        public PopupTrigger HideTrigger { get; set; }

        /// <summary>
        /// Gets or sets the event that should cause the popup to be shown.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(PopupTrigger.Click)]
        public PopupTrigger ShowTrigger { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called before the popup is hidden.
        /// </summary>
        [C1Ignore]
        public string OnClientHiding { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called after the popup is hidden.
        /// </summary>
        [C1Ignore]
        public string OnClientHidden { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called before the popup is shown.
        /// </summary>
        [C1Ignore]
        public string OnClientShowing { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called after the popup is shown.
        /// </summary>
        [C1Ignore]
        public string OnClientShown { get; set; }

        /// <summary>
        /// Gets or sets the content for the popup
        /// </summary>
        [C1Ignore]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the content for the popup based on given data
        /// </summary>
        [C1Ignore]
        public Func<object, object> ContentFunc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hide the popup element on hidden
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool RemoveOnHide { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the embedded popup is draggable.
        /// </summary>
        [C1Ignore]
        public bool IsDraggable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the embedded popup is resizable.
        /// </summary>
        public bool IsResizable { get; set; }

        /// <summary>
        /// Gets or sets the position of popup when showing.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(PopupPosition.BelowLeft)]
        public PopupPosition Position { get; set; }

        /// <summary>
        /// Gets or sets the id of input button to submit, true/yes/1 will use first one
        /// </summary>
        [C1Ignore]
        public string DialogResultSubmit { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called during dragging.
        /// </summary>
        [C1Ignore]
        public string OnClientDragging { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called after dragging is completed.
        /// </summary>
        [C1Ignore]
        public string OnClientDragged { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called before the position changed.
        /// </summary>
        [C1Ignore]
        public string OnClientPositionChanging { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called after the position is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientPositionChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called during resizing.
        /// </summary>
        [C1Ignore]
        public string OnClientResizing { get; set; }

        /// <summary>
        /// Gets or sets the client side function that should be called after resizing is completed.
        /// </summary>
        [C1Ignore]
        public string OnClientResized { get; set; }

        /// <summary>
        /// Gets or sets the client side function that is called before the popup is resized.
        /// </summary>
        [C1Ignore]
        public string OnClientSizeChanging { get; set; }

        /// <summary>
        /// Gets or sets the client side function that is called after the popup has been resized.
        /// </summary>
        [C1Ignore]
        public string OnClientSizeChanged { get; set; }
    }
}
