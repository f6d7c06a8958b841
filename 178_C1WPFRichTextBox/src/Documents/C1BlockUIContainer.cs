using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Represents a C1TextElement that serves as a container for user interface (UI) elements and residing at the block level in content.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Child")]
#else
    [System.Windows.Markup.ContentProperty("Child")]
#endif
    public class C1BlockUIContainer : C1Block
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1BlockUIContainer"/> class.
        /// </summary>
        public C1BlockUIContainer()
        {
            // Not editable by default, so the container behaves as a single unit.
            InternalSetValue(IsEditableProperty, false);
        }

        /// <summary>
        /// Gets or sets the child.
        /// </summary>
        [Obsolete("Use Content instead.")]
        public FrameworkElement Child
        {
            get
            {
                return Content as FrameworkElement;
            }
            set
            {
                Content = value;
            }
        }

        /// <summary>
        /// Gets or sets the UI content container.
        /// </summary>
        public object Content { get; set; }
        /// <summary>
        /// Gets or sets the data template of the content.
        /// </summary>
        public DataTemplate ContentTemplate { get; set; }

        /// <summary>
        /// Gets the start text pointer of the content.
        /// </summary>
        public override C1TextPointer ContentStart
        {
            get
            {
                return new C1TextPointer(this, 0);
            }
        }

        /// <summary>
        /// Gets the end text pointer of the content.
        /// </summary>
        public override C1TextPointer ContentEnd
        {
            get
            {
                // The content spans one position when there is content or a template, and none
                // when both are null.
                return new C1TextPointer(this, Content == null && ContentTemplate == null ? 0 : 1);
            }
        }

        /// <summary>
        /// Creates a copy of the current element.
        /// </summary>
        /// <returns></returns>
        public override C1TextElement Clone()
        {
            var block = ShallowClone() as C1BlockUIContainer;
            // The content object is shared with the clone by reference.
            block.Content = Content;
            block.ContentTemplate = ContentTemplate;
            block.HasSetMargin = HasSetMargin;
            // When a bitmap finishes downloading and its URI has an authority, the clone's
            // automatic Width and Height take the pixel size. Each clone attaches its own handler
            // to the shared source, and exceptions inside the handler are swallowed.
            if (Content is BitmapImage source)
            {
#if WINDOWS_UWP
                source.ImageOpened += (object sender, RoutedEventArgs e) =>
#else
                source.DownloadCompleted += (object sender, EventArgs e) =>
#endif
                {
                    try
                    {
                        if (source.UriSource != null && source.UriSource.Authority != null)
                        {
                            if (block.Height.IsAuto)
                                block.Height = new C1Length(source.PixelHeight);
                            if (block.Width.IsAuto)
                                block.Width = new C1Length(source.PixelWidth);
                        }
                    }
                    catch { }
                };
            }
            return block;
        }

        /// <summary>
        /// The C1BlockUIContainer logically forbids joining sibling blocks.
        /// </summary>
        public override void JoinSibling()
        {
            // Always throws; in debug builds the assert stops first.
            System.Diagnostics.Debug.Assert(false);
            throw new InvalidOperationException("Invalid join: BlockUIContainer cannot be joined");
        }

        /// <summary>
        /// Splits a text element into two element and their corresponding content into two text element.
        /// </summary>
        /// <param name="offset">The offset to be splited.</param>
        /// <returns>The start C1TextPointer of the second element.</returns>
        public override C1TextPointer Split(int offset, bool splitEdges)
        {
            // splitEdges is ignored and always passed as false.
            return base.Split(offset, false);
        }

        /// <summary>
        /// Gets a content of the C1TextPointer.
        /// </summary>
        /// <param name="index">The offset of the content.</param>
        /// <returns>The content.</returns>
        internal override object GetContent(int index)
        {
            // With a template, a new ContentPresenter pairs content and template so SetContent can
            // unpack both.
            if (ContentTemplate != null)
                return new ContentPresenter()
                {
                    Content = Content,
                    ContentTemplate = ContentTemplate
                };
            return Content;
        }

        internal override object GetContent(int start, int count)
        {
            // count is ignored; the single content item is returned.
            return GetContent(start);
        }

        /// <summary>
        /// Sets the content associated to the text element to a specific object.
        /// </summary>
        /// <param name="index">The offset to set the content.</param>
        /// <param name="content">The object to be set.</param>
        internal override void SetContent(int index, object content)
        {

            // Only index 0 holds content; other indexes are ignored.
            if (index == 0)
            {
                var presenter = content as ContentPresenter;
                if (presenter != null)
                {
                    Content = presenter.Content;
                    ContentTemplate = presenter.ContentTemplate;
                }
                else
                {
                    Content = content;
                }
            }
        }
    }
}
