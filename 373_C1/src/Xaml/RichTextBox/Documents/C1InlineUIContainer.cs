using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Hosts the specified element as inline content.
    /// </summary>
#if !SILVERLIGHT
    [ContentProperty(Name = "Child")]
#endif
    public class C1InlineUIContainer : C1Inline
    {
        /// <summary>
        /// Initializes a new instance of the C1InlineUIContainer class. 
        /// </summary>
        public C1InlineUIContainer()
        {
            InternalSetValue(IsEditableProperty, false);
        }

        /// <summary>
        /// Gets or sets the child element of the <see cref="C1InlineUIContainer"/> element.
        /// </summary>
        [Obsolete("Use Content instead.")]
        public FrameworkElement Child 
        {
            get { return Content as FrameworkElement; }
            set { Content = value; }
        }

        /// <summary>
        /// Gets or sets the child element of the <see cref="C1InlineUIContainer"/> element.
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Gets or sets data template that contains <see cref="FrameworkElement"/>,
        /// for which inline UI container should be created.
        /// </summary>
        public DataTemplate ContentTemplate { get; set; }

        public override C1TextPointer ContentStart
        {
            get { return new C1TextPointer(this, 0); }
        }

        public override C1TextPointer ContentEnd
        {
            get { return new C1TextPointer(this, Content == null && ContentTemplate == null ? 0 : 1); }
        }

        public override C1TextElement Clone()
        {
            var obj = ShallowClone() as C1InlineUIContainer;
            var element = Content as FrameworkElement;
            if (element != null)
            {
                var cp = VisualTreeHelper.GetParent(element) as ContentPresenter;
                if (cp != null)
                {
                    cp.Content = null;
                }
            }
            obj.Content = Content;
            obj.ContentTemplate = ContentTemplate;
            return obj;
        }

        public override void JoinSibling()
        {
            throw new InvalidOperationException("Invalid join: InlineUIContainer cannot be joined");
        }

        public override C1TextPointer Split(int offset, bool splitEdges)
        {
            return base.Split(offset, false);
        }

        internal override object GetContent(int index)
        {
            if (ContentTemplate != null)
            {
                var presenter = new ContentPresenter();
                presenter.Content = Content;
                presenter.ContentTemplate = ContentTemplate;
                return presenter;
            }
            return Content;
        }

        internal override object GetContent(int start, int count)
        {
            return GetContent(start);
        }

        internal override void SetContent(int index, object content)
        {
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
