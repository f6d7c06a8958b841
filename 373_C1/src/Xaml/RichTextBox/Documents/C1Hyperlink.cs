using System;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a hyperlink.
    /// </summary>
    public class C1Hyperlink : C1Span
    {
        /// <summary>
        /// Gets or sets the target URI for the hyperlink.
        /// </summary>
        public Uri NavigateUri { get; set; }

        /// <summary>
        /// Defines the target window or frame to display the content that results from navigating to the target URI.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Makes a shallow copy of this element.
        /// </summary>
        /// <returns></returns>
        public override C1TextElement ShallowClone()
        {
            // The cast assumes the base clone is a C1Hyperlink. The URI and target are copied by
            // reference into the clone.
            var link = base.ShallowClone() as C1Hyperlink;
            link.NavigateUri = NavigateUri;
            link.TargetName = TargetName;
            return link;
        }
    }
}
