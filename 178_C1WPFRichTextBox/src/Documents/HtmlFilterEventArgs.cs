// Written from their callers (HtmlFilter.Convert, both ways): the data of the filter's converting and converted
// events. They stand in no part.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Data of <see cref="HtmlFilter.ConvertingHtmlNode"/>: set <see cref="Handled"/> to skip the default conversion
    /// of <see cref="HtmlNode"/> into <see cref="Parent"/>.
    /// </summary>
    public class ConvertingHtmlNodeEventArgs : EventArgs
    {
        public ConvertingHtmlNodeEventArgs(C1TextElement parent, C1HtmlNode htmlNode)
        {
            Parent = parent;
            HtmlNode = htmlNode;
        }

        /// <summary>Gets the document element the node is converted into.</summary>
        public C1TextElement Parent { get; private set; }

        /// <summary>Gets the HTML node being converted.</summary>
        public C1HtmlNode HtmlNode { get; private set; }

        /// <summary>Gets or sets whether the handler converted the node itself.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Data of <see cref="HtmlFilter.ConvertedHtmlNode"/>: the HTML node and the element made from it.
    /// </summary>
    public class ConvertedHtmlNodeEventArgs : EventArgs
    {
        public ConvertedHtmlNodeEventArgs(C1HtmlNode htmlNode, C1TextElement textElement)
        {
            HtmlNode = htmlNode;
            TextElement = textElement;
        }

        public C1HtmlNode HtmlNode { get; private set; }

        public C1TextElement TextElement { get; private set; }
    }

    /// <summary>
    /// Data of <see cref="HtmlFilter.ConvertingTextElement"/>: set <see cref="Handled"/> to skip the default
    /// conversion of <see cref="TextElement"/> into <see cref="Parent"/>.
    /// </summary>
    public class ConvertingTextElementEventArgs : EventArgs
    {
        public ConvertingTextElementEventArgs(C1HtmlElement parent, C1TextElement textElement)
        {
            Parent = parent;
            TextElement = textElement;
        }

        public C1HtmlElement Parent { get; private set; }

        public C1TextElement TextElement { get; private set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Data of <see cref="HtmlFilter.ConvertedTextElement"/>: the element and the HTML nodes made from it.
    /// </summary>
    public class ConvertedTextElementEventArgs : EventArgs
    {
        public ConvertedTextElementEventArgs(C1TextElement textElement, IEnumerable<C1HtmlNode> htmlNodes)
        {
            TextElement = textElement;
            HtmlNodes = htmlNodes;
        }

        public C1TextElement TextElement { get; private set; }

        public IEnumerable<C1HtmlNode> HtmlNodes { get; private set; }
    }
}
