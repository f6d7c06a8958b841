using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Html;
using System.Text.Encodings.Web;
using System.IO;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The Popup control displays HTML content in a floating element.
    /// </summary>
    [Scripts(typeof(Input))]
    public class Popup : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Popup"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the <see cref="Popup"/>.</param>
        public Popup(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The Popup defaults are set here to match their DefaultValue attributes.
            Initialize();

        }

        #region object model

        /// <summary>
        /// Gets or sets the id of the HTML element that hosts this control or the Control that this control owns.
        /// </summary>
        /// <remarks>
        /// If not null, the popup will be hidden after initialization and will act as an input element.
        /// <para> For example, if <see cref="Owner"/> is the id of a <see cref="ComboBoxBase{T}"/> control,
        /// the popup will act as a custom drop-down for this control.</para>
        /// </remarks>
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the popup should animate when shown.
        /// </summary>
        [DefaultValue(true)]
        public bool FadeIn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the popup should animate when hidden.
        /// </summary>
        [DefaultValue(true)]
        public bool FadeOut { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the popup blanks out the content behind it when it is displayed.
        /// <para>The default value is <c>false</c>.</para>
        /// </summary>
        public bool Modal { get; set; }

        /// <summary>
        /// Gets or sets the event that hides the popup.
        /// </summary>
        [DefaultValue(PopupTrigger.Blur)]
        public PopupTrigger HideTrigger { get; set; }

        /// <summary>
        /// Gets or sets the event that shows the popup.
        /// </summary>
        [DefaultValue(PopupTrigger.Click)]
        public PopupTrigger ShowTrigger { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the popup is about to hide.
        /// </summary>
        public string OnClientHiding { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the popup becomes hidden.
        /// </summary>
        public string OnClientHidden { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the popup is about to be shown.
        /// </summary>
        public string OnClientShowing { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the popup is shown.
        /// </summary>
        public string OnClientShown { get; set; }

        /// <summary>
        /// Gets or sets content to be injected in the popup element.
        /// </summary>
        [C1Ignore]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets a function that returns content to be injected in the popup element.
        /// </summary>
        [C1Ignore]
        public Func<object, object> ContentFunc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the popup should be removed from the DOM when hidden.
        /// <para>The default value is <c>true</c>.</para>
        /// </summary>
        /// <remarks>
        /// <para>Set this property to <c>false</c> if you intend to show or hide the popup programmatically often
        /// and need it to open quickly. Otherwise, leave the default value to prevent stale popups from
        /// remaining in the DOM indefinitely, which can cause memory leaks.</para>
        /// </remarks>
        [DefaultValue(true)]
        public bool RemoveOnHide { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether can be moved by the user (using the mouse).
        /// </summary>
        public bool IsDraggable { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether size can be changed by the user (using the mouse).
        /// </summary>
        public bool IsResizable { get; set; }

        /// <summary>
        /// Gets or sets the position in which the popup will be displayed.
        /// </summary>
        [DefaultValue(PopupPosition.BelowLeft)]
        public PopupPosition Position { get; set; }

        /// <summary>
        /// Gets or sets a selector for elements that, when pressed, submits the dialog.
        /// </summary>
        public string DialogResultSubmit { get; set; }

        /// <summary>
        /// Gets or sets the function to call while the user is dragging the popup.
        /// </summary>
        public string OnClientDragging { get; set; }

        /// <summary>
        /// Gets or sets the function to call when the user has dragged the popup, and moved it to a new position.
        /// </summary>
        public string OnClientDragged { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the <see cref="Position"/> of the popup is changing.
        /// </summary>
        public string OnClientPositionChanging { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the <see cref="Position"/> of the popup has changed.
        /// </summary>
        public string OnClientPositionChanged { get; set; }

        /// <summary>
        /// Gets or sets the function to execute while the user is resizing the popup.
        /// </summary>
        public string OnClientResizing { get; set; }


        /// <summary>
        /// Gets or sets the function to execute when the user has completed resizing the popup.
        /// </summary>
        public string OnClientResized { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the size of the popup is changing.
        /// </summary>
        public string OnClientSizeChanging { get; set; }

        /// <summary>
        /// Gets or sets the function to execute when the size of the popup has changed.
        /// </summary>
        public string OnClientSizeChanged { get; set; }

        #endregion object model

        #region protected
        // Renders popup's content.
        protected override void RenderContent(TextWriter writer, HtmlEncoder encoder)
        {
            // Content takes precedence. ContentFunc is consulted only when Content is null or
            // empty, so an empty string also falls through to ContentFunc.
            if (!string.IsNullOrEmpty(Content))
            {
                // Content is written raw, without HTML encoding, so it is emitted as markup.
                writer.Write(Content);
            }
            else if (ContentFunc != null) // Execution order: 1. Content; 2. ContentFunc.
            {
                // The delegate's argument carries no data; a new placeholder object is passed on
                // each call. The callback runs once per render.
                var c = ContentFunc(new object());
                // IHtmlContent results write themselves through the encoder. Any other object is
                // written raw via ToString, and a null result writes nothing.
                if (c is IHtmlContent)
                    ((IHtmlContent)c).WriteTo(writer, encoder);
                else if (c != null)
                    writer.Write(c.ToString());
            }

            // The base content is rendered after the custom content, so both appear, in that
            // order.
            base.RenderContent(writer, encoder);
        }
        #endregion protected

        #region override
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        /// <summary>
        /// These match the DefaultValue attributes. RemoveOnHide defaults to true, as its
        /// documentation describes.
        /// </summary>
        private void Initialize()
        {
            FadeIn = true;
            FadeOut = true;
            HideTrigger = PopupTrigger.Blur;
            ShowTrigger = PopupTrigger.Click;
            RemoveOnHide = true;
            Position = PopupPosition.BelowLeft;
        }

        #endregion override
    }
}
