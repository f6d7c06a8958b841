using System;
using System.Linq;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using System.Web.UI;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Popup builder: it renders its own content markup and writes script for showing, hiding,
    /// dragging and sizing on the client.
    /// </summary>
    [Scripts(typeof(Input))]
    public class Popup : Control
    {
        public Popup(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        #region Ctors

        void Initialize()
        {
            // Every default set here must agree with the DefaultValue attribute on the matching
            // property.
            FadeIn = true;
            FadeOut = true;
            // By default the popup opens when its owner is clicked and closes when the owner loses
            // focus.
            HideTrigger = PopupTrigger.Blur;
            ShowTrigger = PopupTrigger.Click;
            // With RemoveOnHide on, a hidden popup is taken out of the DOM.
            RemoveOnHide = true;
            Position = PopupPosition.BelowLeft;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The element to which this instance owns
        /// </summary>
        public string Owner { get; set; }
        /// <summary>
        /// if true, will animate opening; otherwise false.
        /// </summary>
        [DefaultValue(true)]
        public bool FadeIn { get; set; }

        /// <summary>
        /// if true, will animate closing; otherwise false.
        /// </summary>
        [DefaultValue(true)]
        public bool FadeOut { get; set; }

        /// <summary>
        /// if true, will cover UI with transparent modal to visually disable parent UI elements; otherwise false.
        /// </summary>
        public bool Modal { get; set; }

        /// <summary>
        /// Owner input events when Popup should be hidden. Default value is Blur
        /// <remarks>
        /// Set 'HideTrigger' to <see cref="C1.Web.Mvc.PopupTrigger.None"/> if you don't want the Popup to hide by
        /// any user interactions. Besides, use 'popup.hide()' to explicitly show/hide the Popup.
        /// </remarks>
        /// </summary>
        [DefaultValue(PopupTrigger.Blur)]
        public PopupTrigger HideTrigger { get; set; }

        /// <summary>
        /// Owner input events when Popup should be shown. Default value is Click
        /// </summary>
        [DefaultValue(PopupTrigger.Click)]
        public PopupTrigger ShowTrigger { get; set; }

        /// <summary>
        /// Callback function for hiding.
        /// </summary>
        public string OnClientHiding { get; set; }

        /// <summary>
        /// Callback function for hidden.
        /// </summary>
        public string OnClientHidden { get; set; }

        /// <summary>
        /// Callback function for showing.
        /// </summary>
        public string OnClientShowing { get; set; }

        /// <summary>
        /// Callback function for shown.
        /// </summary>
        public string OnClientShown { get; set; }
        
        /// <summary>
        /// Gets or sets the content to display in the popup window.
        /// <para>You can either specify an HTML element or a selector that allows you to find
        /// accordingly an element by tag name, class, or attribute.</para>  
        /// </summary>
        [C1Ignore]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the function to generate the content for popup window.
        /// </summary>
        [C1Ignore]
        public Func<object, object> ContentFunc { get; set; }

        /// <summary>
        /// if true, will remove Popup from DOM when hiding. Default value is true
        /// </summary>
        [DefaultValue(true)]
        public bool RemoveOnHide { get; set; }

        /// <summary>
        /// If true, users can move the window using the title bar.
        /// </summary>
        public bool IsDraggable { get; set; }

        /// <summary>
        /// If true, users can resize the window.
        /// </summary>
        public bool IsResizable { get; set; }

        /// <summary>
        /// Gets or sets the position of the window front the viewport.
        /// </summary>
        [DefaultValue(PopupPosition.BelowLeft)]
        public PopupPosition Position { get; set; }

        /// <summary>
        /// if set true, resolve dialog when clicking the submit button. Default false.
        /// <remarks>
        /// Only valid when Popup is in dialog mode.
        /// </remarks>
        /// </summary>
        public string DialogResultSubmit { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window is dragged.
        /// </summary>
        public string OnClientDragging { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked after popup window has dragged.
        /// </summary>
        public string OnClientDragged { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window is about to changing its position.
        /// </summary>
        public string OnClientPositionChanging { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window has changed its position.
        /// </summary>
        public string OnClientPositionChanged { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window is resizing.
        /// </summary>
        public string OnClientResizing { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked after popup window has resized.
        /// </summary>
        public string OnClientResized { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window is about to changing its size.
        /// </summary>
        public string OnClientSizeChanging { get; set; }

        /// <summary>
        /// A JavaScript statement or a function invoked when popup window has changed its size.
        /// </summary>
        public string OnClientSizeChanged { get; set; }
        #endregion

        #region Override

        /// <summary>
        /// Renders the contents of the <see cref="Popup"/>.
        /// </summary>
        /// <param name="writer">The HTML writer to use to render the control.</param>
        protected override void RenderContent(HtmlTextWriter writer)
        {
            // Content takes precedence: when it is non-empty, ContentFunc is never called.
            if (!string.IsNullOrEmpty(Content)) {
                writer.Write(Content);
            }
            else if (ContentFunc != null) {
                // The delegate is passed a fresh empty object as its argument.
                var content = ContentFunc(new Object());
                // A Razor HelperResult is written as its HTML string; any other non-null result is
                // written with ToString. A null result writes nothing.
                var contentResult = content as System.Web.WebPages.HelperResult;
                if (contentResult != null)
                {
                    writer.Write(contentResult.ToHtmlString());
                }
                else if (content != null)
                {
                    writer.Write(content.ToString());
                }
            }
            // Base content is written after the popup's own markup, in every case.
            base.RenderContent(writer);
        }
        #endregion

        #region Implementation

        internal override string ClientSubModule
        {
            get
            {
                // Must match the client namespace of the Input bundle.
                return "input.";
            }
        }
        #endregion
    }
}
