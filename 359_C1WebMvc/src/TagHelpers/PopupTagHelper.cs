using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Linq;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-popup&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-popup")]
    public class PopupTagHelper : ControlTagHelper<Popup>
    {
        /// <summary>
        /// Gets or sets the element to which to add the popup control.
        /// This can be set to either the owner element or its ID.
        /// The default is the body element.
        /// </summary>
        public string Owner
        {
            get
            {
                // Per the summary, this may be an element or its id, and the body is used when it
                // is not set.
                return TObject.Owner;
            }
            set
            {
                TObject.Owner = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to fade in when showing the popup.
        /// </summary>
        public bool FadeIn
        {
            get
            {
                return TObject.FadeIn;
            }
            set
            {
                TObject.FadeIn = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to fade out when hiding the popup.
        /// </summary>
        public bool FadeOut
        {
            get 
            { 
                return TObject.FadeOut; 
            }
            set 
            { 
                TObject.FadeOut = value; 
            }
        }

        /// <summary>
        /// Determines whether all elements behind the popup are dimmed and unresponsive to mouse actions.
        /// </summary>
        public bool Modal
        {
            get
            {
                return TObject.Modal;
            }
            set
            {
                TObject.Modal = value;
            }
        }

        /// <summary>
        /// Gets or sets the events that cause the popup to hide.  
        /// The default is <see cref="PopupTrigger.Blur"/>, which causes the popup to hide 
        /// when the user clicks anywhere outside it.
        /// </summary>
        public PopupTrigger HideTrigger
        {
            get
            {
                // Per the summary, the default is Blur, so the popup hides on a click outside it
                // unless this is changed.
                return TObject.HideTrigger;
            }
            set
            {
                TObject.HideTrigger = value;
            }
        }

        /// <summary>
        /// Gets or sets the events that cause the popup to show. The default is <see cref="PopupTrigger.None"/>.
        /// </summary>
        public PopupTrigger ShowTrigger
        {
            get
            {
                // The default is None, so unless set, the popup only shows when told to from code.
                return TObject.ShowTrigger;
            }
            set
            {
                TObject.ShowTrigger = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Hiding" /> event. This is the
        /// c1-hiding attribute in on the control element.
        /// </summary>
        public string Hiding
        {
            get
            {
                return TObject.OnClientHiding;
            }
            set
            {
                TObject.OnClientHiding = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Hidden" /> event. This is the
        /// c1-hidden attribute in on the control element.
        /// </summary>
        [HtmlAttributeName("c1-hidden")]
        public string Hidden
        {
            get
            {
                return TObject.OnClientHidden;
            }
            set
            {
                TObject.OnClientHidden = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Showing" />. This is the
        /// c1-showing attribute on the control element.
        /// </summary>
        public string Showing
        {
            get
            {
                return TObject.OnClientShowing;
            }
            set
            {
                TObject.OnClientShowing = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Shown" />. This is the
        /// c1-shown attribute on the control element.
        /// </summary>
        public string Shown
        {
            get
            {
                return TObject.OnClientShown;
            }
            set
            {
                TObject.OnClientShown = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to remove
        /// the popup element from the DOM when it is hidden.
        /// </summary>
        public bool RemoveOnHide
        {
            get
            {
                return TObject.RemoveOnHide;
            }
            set
            {
                TObject.RemoveOnHide = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup element is draggable.
        /// </summary>
        public bool IsDraggable
        {
            get
            {
                return TObject.IsDraggable;
            }
            set
            {
                TObject.IsDraggable = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup element is resizable.
        /// </summary>
        public bool IsResizable
        {
            get
            {
                return TObject.IsResizable;
            }
            set
            {
                TObject.IsResizable = value;
            }
        }

        /// <summary>
        /// Gets or sets a provider that determines the position of the popup element.
        /// </summary>
        public PopupPosition Position
        {
            get
            {
                return TObject.Position;
            }
            set
            {
                TObject.Position = value;
            }
        }

        /// <summary>
        /// Gets or sets the reference element used to show the dialog.
        /// The default is the element used to show the popup.
        /// </summary>
        public string DialogResultSubmit
        {
            get
            {
                // Forwarded as given to the control without any check.
                return TObject.DialogResultSubmit;
            }
            set
            {
                TObject.DialogResultSubmit = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Dragging" /> event. This is the
        /// c1-dragging attribute on the control element.
        /// </summary>
        public string Dragging
        {
            get
            {
                return TObject.OnClientDragging;
            }
            set
            {
                TObject.OnClientDragging = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Dragged"/> event. This is the
        /// c1-dragged attribute on the control element.
        /// </summary>
        public string Dragged
        {
            get
            {
                return TObject.OnClientDragged;
            }
            set
            {
                TObject.OnClientDragged = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="PositionChanging" />. This is the
        /// c1-position-changing attribute on the control element.
        /// </summary>
        public string PositionChanging
        {
            get
            {
                return TObject.OnClientPositionChanging;
            }
            set
            {
                TObject.OnClientPositionChanging = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="PositionChanged" />. This is the
        /// c1-position-changed attribute on the control element.
        /// </summary>
        public string PositionChanged
        {
            get
            {
                return TObject.OnClientPositionChanged;
            }
            set
            {
                TObject.OnClientPositionChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Resizing"/> event. This is the
        /// c1-resizing attribute on the control element.
        /// </summary>
        public string Resizing
        {
            get
            {
                return TObject.OnClientResizing;
            }
            set
            {
                TObject.OnClientResizing = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="Resized"/> event. This is the
        /// c1-resized attribute on the control element.
        /// </summary>
        public string Resized
        {
            get
            {
                return TObject.OnClientResized;
            }
            set
            {
                TObject.OnClientResized = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="SizeChanging"/> event. This is the
        /// c1-size-changing attribute on the control element.
        /// </summary>
        public string SizeChanging
        {
            get
            {
                return TObject.OnClientSizeChanging;
            }
            set
            {
                TObject.OnClientSizeChanging = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="SizeChanged"/> event. This is the
        /// c1-size-changed attribute on the control element.
        /// </summary>
        public string SizeChanged
        {
            get
            {
                return TObject.OnClientSizeChanged;
            }
            set
            {
                TObject.OnClientSizeChanged = value;
            }
        }

        /// <summary>
        /// Fill Content to the output element. 
        /// </summary>
        /// <param name="output">The <see cref="TagHelperOutput"/> to use.</param>
        /// <param name="content">Content to be filled.</param>
        internal override void FillContent(TagHelperOutput output, string content)
        {
            // The content goes into PostContent, which places it inside the popup element after
            // its child content, so it shows within the popup.
            output.PostContent.SetHtmlContent(content);
        }
    }
}
