/*
 * Holds one non-text item, an object with an optional DataTemplate, as a single inline position in
 * the document. Its content span is one position long when there is content or a template, and
 * empty otherwise. GetContent and SetContent read and write that one slot, wrapping and unwrapping
 * a ContentPresenter when a template is set. The element is marked as not editable and refuses to
 * be joined.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Markup content lands in Child, which forwards to Content.
    /// </summary>
    [ContentProperty("Child")]
    public class C1InlineUIContainer : C1Inline
    {
        /// <summary>
        /// The container's item can only be replaced as a whole, so it starts out marked as not
        /// editable.
        /// </summary>
        public C1InlineUIContainer()
        {
            InternalSetValue(IsEditableProperty, false);
        }

        /// <summary>
        /// Returns null whenever Content is set to something that is not a FrameworkElement.
        /// </summary>
        [Obsolete("Use Content instead.")]
        public FrameworkElement Child
        {
            get { return Content as FrameworkElement; }
            set { Content = value; }
        }
        public object Content { get; set; }

        public DataTemplate ContentTemplate { get; set; }

        public override C1TextPointer ContentStart
        {
            get
            {
                return new C1TextPointer(this, 0);
            }
        }
        /// <summary>
        /// With Content and ContentTemplate both null the end equals the start (offset 0);
        /// otherwise the item occupies one offset.
        /// </summary>
        public override C1TextPointer ContentEnd
        {
            get
            {
                return new C1TextPointer(this, Content == null && ContentTemplate == null ? 0 : 1);
            }
        }

        /// <summary>
        /// The clone is given the same Content object as this container, not a copy. For a
        /// BitmapImage, when its download completes, the clone's Auto width and height become the
        /// image's pixel size, and errors inside that handler are ignored.
        /// </summary>
        public override C1TextElement Clone()
        {
            var el = base.ShallowClone() as C1InlineUIContainer;
            el.Content = Content;
            el.ContentTemplate = ContentTemplate;

            var src = Content as System.Windows.Media.Imaging.BitmapImage;
            if (src != null)
            {
                src.DownloadCompleted += (sender, e) =>
                {
                    try
                    {
                        if (src.UriSource != null)
                        {
                            var host = src.UriSource.Authority;
                            if (el.Height.IsAuto) el.Height = new C1Length(src.PixelHeight);
                            if (el.Width.IsAuto) el.Width = new C1Length(src.PixelWidth);
                        }
                    }
                    catch
                    {
                    }
                };
            }

            return el;
        }

        /// <summary>
        /// Always throws, so this element never merges with a neighbour.
        /// </summary>
        public override void JoinSibling()
        {
            throw new InvalidOperationException("Invalid join: InlineUIContainer cannot be joined");
        }

        public override C1TextPointer Split(int offset, bool splitEdges)
        {
            // splitEdges is always false for InlineUIContainer!
            return base.Split(offset, false);
        }

        /// <summary>
        /// The index is ignored. With a template, each call builds a new ContentPresenter pairing
        /// Content and ContentTemplate, which SetContent takes apart again.
        /// </summary>
        internal override object GetContent(int index)
        {
            if (ContentTemplate != null)
            {
                return new ContentPresenter { Content = Content, ContentTemplate = ContentTemplate };
            }
            return Content;
        }

        /// <summary>
        /// The range is ignored and the single item is returned.
        /// </summary>
        internal override object GetContent(int start, int count)
        {
            return GetContent(start);
        }

        /// <summary>
        /// Only index 0 is written; other indices are ignored. A ContentPresenter sets both Content
        /// and ContentTemplate, and any other object replaces only Content.
        /// </summary>
        internal override void SetContent(int index, object content)
        {
            if (index == 0)
            {
                var p = content as ContentPresenter;
                if (p != null)
                {
                    Content = p.Content;
                    ContentTemplate = p.ContentTemplate;
                }
                else
                {
                    Content = content;
                }
            }
        }
    }
}
