using System;
using System.Drawing;
using System.Drawing.Design;
using App.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// The collection of <see cref="ParagraphObject"/> objects.
    /// </summary>
    [Singleton]
    internal class ParagraphObjectCollection : OwnedCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphObjectCollection"/> class.
        /// </summary>
        internal ParagraphObjectCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphObjectCollection"/> class.
        /// </summary>
        internal ParagraphObjectCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Gets the type of values to contain.
        /// </summary>
        protected internal override Type GetItemType()
        {
            // Items of any other type are rejected by the base collection according to this type.
            return typeof(ParagraphObject);
        }

        /// <summary>
        /// Gets the <see cref="RenderParagraph"/> that owns this collection.
        /// </summary>
        public RenderParagraph RenderParagraph
        {
            get
            {
                // The cast assumes the owner is always a RenderParagraph; it is null for a
                // collection built with the parameterless constructor.
                return (RenderParagraph)Owner;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ParagraphObject"/> at the specified index.
        /// </summary>
        public new ParagraphObject this[int index]
        {
            get
            {
                // This indexer hides the base one, so callers get a typed item without a cast. An
                // index out of range throws from the inner list.
                return (ParagraphObject)InnerList[index];
            }
            set
            {
                // The setter writes straight into the inner list and bypasses AddItem, so anything
                // AddItem does for a new item is not done here.
                InnerList[index] = value;
            }
        }

        /// <summary>
        /// Adds a <see cref="ParagraphObject"/> to this collection.
        /// </summary>
        /// <param name="paragraphObject">
        /// The <see cref="ParagraphObject"/> to add.
        /// </param>
        /// <returns>
        /// A <see cref="Int32"/> value specifying the index of the new <see cref="ParagraphObject"/> added.
        /// </returns>
        public int IndexOf(ParagraphObject paragraphObject)
        {
            // Despite its name, this method appends the item through AddItem and returns the index
            // it was stored at. Every Add helper below goes through it, so a change here changes
            // all of them.
            return AddItem(paragraphObject);
        }

        /// <summary>
        /// Removes a specified <see cref="ParagraphObject"/> from this collection.
        /// </summary>
        /// <param name="paragraphObject">The <see cref="ParagraphObject"/> to remove.</param>
        public void Remove(ParagraphObject paragraphObject)
        {
            RemoveItem(paragraphObject);
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddText(string text)
        {
            // Each helper below follows the same order: build the element, apply any link or
            // style, then append it, and return the element so the caller can adjust it further.
            ParagraphText paragraphText = new ParagraphText(text);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="style">The style applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddStyledText(string text, Style style)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            // Only the non-inherited settings of the style are copied onto the element's own
            // style, so later changes to the caller's style do not flow into the element through
            // this step. The style is not checked for null here, unlike in the linked-text
            // helpers.
            paragraphText.Style.AssignNonInheritedFrom(style);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="font">The font applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddFontText(string text, Font font)
        {
            // Font, color and text position are handled by ParagraphText constructor overloads
            // rather than by setting style properties afterwards.
            ParagraphText paragraphText = new ParagraphText(text, font);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="foreColor">The color applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddColorText(string text, Color foreColor)
        {
            ParagraphText paragraphText = new ParagraphText(text, foreColor);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="textPosition">The <see cref="TextPositionEnum"/>
        /// displaying the position of the text paragraph relative to the baseline.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddPositionedText(string text, TextPositionEnum textPosition)
        {
            ParagraphText paragraphText = new ParagraphText(text, textPosition);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="font">The font applied to the text.</param>
        /// <param name="foreColor">The color applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddFontColorText(string text, Font font, Color foreColor)
        {
            ParagraphText paragraphText = new ParagraphText(text, font, foreColor);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="font">The font applied to the text.</param>
        /// <param name="textPosition">The <see cref="TextPositionEnum"/>
        /// displaying the position of the text paragraph relative to the baseline.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddFontPositionedText(string text, Font font, TextPositionEnum textPosition)
        {
            ParagraphText paragraphText = new ParagraphText(text, font, textPosition);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="foreColor">The color applied to the text.</param>
        /// <param name="textPosition">The <see cref="TextPositionEnum"/>
        /// displaying the position of the text paragraph relative to the baseline.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddColorPositionedText(string text, Color foreColor, TextPositionEnum textPosition)
        {
            ParagraphText paragraphText = new ParagraphText(text, foreColor, textPosition);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="font">The font applied to the text.</param>
        /// <param name="foreColor">The color applied to the text.</param>
        /// <param name="textPosition">The <see cref="TextPositionEnum"/>
        /// displaying the position of the text paragraph relative to the baseline.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddFullText(string text, Font font, Color foreColor, TextPositionEnum textPosition)
        {
            ParagraphText paragraphText = new ParagraphText(text, font, foreColor, textPosition);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="hyperlink">The Hyperlink Uri.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddLinkText(string text, string hyperlink)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            // The link is set before the element is appended, so the element already carries its
            // hyperlink when AddItem sees it.
            paragraphText.Hyperlink = new C1Hyperlink(hyperlink);
            IndexOf(paragraphText);
            return paragraphText;
        }
        
        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="hyperlink">The Hyperlink Uri.</param>
        /// <param name="style">The style applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddLinkStyledText(string text, string hyperlink, Style style)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            paragraphText.Hyperlink = new C1Hyperlink(hyperlink);
            // A null style is allowed here; the element then keeps its default style.
            if (style != null)
                paragraphText.Style.AssignNonInheritedFrom(style);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="linkTarget">The <see cref="C1LinkTarget"/> value, referring an object in C1PrintDocument.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddTargetText(string text, C1LinkTarget linkTarget)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            // The same C1Hyperlink type wraps an address, a link target, a render object or a
            // paragraph object, selected by constructor overload.
            paragraphText.Hyperlink = new C1Hyperlink(linkTarget);
            IndexOf(paragraphText);
            return paragraphText;
        }
        
        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="linkTarget">The <see cref="C1LinkTarget"/> value, referring an object in C1PrintDocument.</param>
        /// <param name="style">The style applied to the text.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddTargetStyledText(string text, C1LinkTarget linkTarget, Style style)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            paragraphText.Hyperlink = new C1Hyperlink(linkTarget);
            if (style != null)
                paragraphText.Style.AssignNonInheritedFrom(style);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="renderObject">The render object.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddRenderObjectText(string text, RenderObject renderObject)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            paragraphText.Hyperlink = new C1Hyperlink(renderObject);
            IndexOf(paragraphText);
            return paragraphText;
        }
        
        /// <summary>
        /// Adds a <see cref="ParagraphText"/> object to this collection.
        /// </summary>
        /// <param name="text">The text to attach to the new element.</param>
        /// <param name="paragraphObject">The paragraph object.</param>
        /// <returns>The new <see cref="ParagraphText"/> element.</returns>
        public ParagraphText AddObjectText(string text, ParagraphObject paragraphObject)
        {
            ParagraphText paragraphText = new ParagraphText(text);
            // The target may be another element of this same paragraph. It is not checked for
            // membership in this collection.
            paragraphText.Hyperlink = new C1Hyperlink(paragraphObject);
            IndexOf(paragraphText);
            return paragraphText;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <param name="hyperlink">The Hyperlink Uri.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImageLink(Image img, string hyperlink)
        {
            ParagraphImage paragraphImage = new ParagraphImage(img);
            paragraphImage.Hyperlink = new C1Hyperlink(hyperlink);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <param name="linkTarget">The <see cref="C1LinkTarget"/> value, referring an object in C1PrintDocument.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImageTarget(Image img, C1LinkTarget linkTarget)
        {
            ParagraphImage paragraphImage = new ParagraphImage(img);
            paragraphImage.Hyperlink = new C1Hyperlink(linkTarget);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <param name="renderObject">The render object.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImageRenderLink(Image img, RenderObject renderObject)
        {
            ParagraphImage paragraphImage = new ParagraphImage(img);
            paragraphImage.Hyperlink = new C1Hyperlink(renderObject);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <param name="paragraphObject">The paragraph object.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImageObjectLink(Image img, ParagraphObject paragraphObject)
        {
            ParagraphImage paragraphImage = new ParagraphImage(img);
            paragraphImage.Hyperlink = new C1Hyperlink(paragraphObject);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImage(Image img)
        {
            ParagraphImage paragraphImage = new ParagraphImage(img);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="imageName">The string identifying the image.</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddImageFile(string imageName)
        {
            // The string is passed through to ParagraphImage unchanged to identify the image; this
            // method does not load anything itself.
            ParagraphImage paragraphImage = new ParagraphImage(imageName);
            IndexOf(paragraphImage);
            return paragraphImage;
        }

        /// <summary>
        /// Adds a <see cref="ParagraphImage"/> object to this collection.
        /// </summary>
        /// <param name="img">The image displayed in the paragraph.</param>
        /// <param name="style">The style used for presentation</param>
        /// <returns>The new <see cref="ParagraphImage"/> element.</returns>
        public ParagraphImage AddStyledImage(Image img, Style style)
        {
            // Here the style goes to the ParagraphImage constructor instead of being copied with
            // AssignNonInheritedFrom as the text helpers do.
            ParagraphImage paragraphImage = new ParagraphImage(img, style);
            IndexOf(paragraphImage);
            return paragraphImage;
        }
    }
}
