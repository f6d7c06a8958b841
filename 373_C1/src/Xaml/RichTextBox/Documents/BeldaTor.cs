using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a flow document in the <see cref="C1RichTextBox"/>.
    /// </summary>
    /// <remarks>
    /// Contains text, images, tables and other content. 
    /// View a document in the RichTextBox by assigning the document to the <see cref="C1RichTextBox.Document"/> property.
    /// </remarks>
#if !SILVERLIGHT
    [ContentProperty(Name = "Blocks")]
#endif
    public class BeldaTor : C1TextElement
    {
        private C1RichTextBox _richTextBox;

        /// <summary>
        /// Gets or sets a range specifying the document fragment that is represented by this document.
        /// </summary>
        public C1TextRange FragmentRange { get; set; }

        /// <summary>
        /// Gets a collection of <see cref="C1Block"/> objects that compose the document content.
        /// </summary>
        public ProxyCollection<C1Block> Blocks
        {
            get { return new ProxyCollection<C1Block>(Children); }
        }

#if !SILVERLIGHT
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
        public override bool IsEditable
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeldaTor"/> class.
        /// </summary>
        public BeldaTor()
        {
            ChildrenChanged += BeldaTor_ChildrenChanged;
            IsEditable = true;
            PrintPageLayout = null;
        }

        private void BeldaTor_ChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Remove && e.NewItems != null &&  e.NewItems.Count > 0)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is C1Paragraph && this.RichTextBox != null)
                    {
                        var defaultMargin = this.RichTextBox.DefaultParagraphMargin;
                        if ((item as C1Block).Margin != this.RichTextBox.DefaultParagraphMargin)
                        {
                            var paragraph = item as C1Block;
                            if (!paragraph.HasSetMargin)
                            {
                                paragraph.InternalSetValue(C1Block.MarginProperty, this.RichTextBox.DefaultParagraphMargin);
                                paragraph.HasSetMargin = false;
                            }
                        }
                    }
                }
            }
            if (_richTextBox != null)
            {
                _richTextBox.SetWatermark(!_richTextBox.IsTextFocused);
            }

        }
        /// <summary>
        /// Called by the system to determine whether a specific instance of <see cref="Type" /> is a valid child for this instance.
        /// </summary>
        /// <param name="type">The type being tested.</param>
        /// <returns>True if the type is a valid child for this instance.</returns>
        public override bool IsValidChild(Type type)
        {
            return Extensions.IsValidChild(typeof(C1Block), type);
        }

        internal void Add(C1Block block)
        {
            Children.Add(block);
        }

        internal C1RichTextBox RichTextBox {
            get { return _richTextBox; }
            set
            {
                _richTextBox = value;
                if (_richTextBox != null)
                {
                    foreach (var block in Blocks)
                    {
                        if (block is C1Paragraph && !block.HasSetMargin)
                        {
                            block.InternalSetValue(C1TextElement.MarginProperty, this.RichTextBox.DefaultParagraphMargin);
                            block.HasSetMargin = false;
                        }
                    }
                    _richTextBox.SetWatermark(!_richTextBox.IsTextFocused);
                }
            }
        }

		internal C1PageLayout PrintPageLayout { get; set; }
	}
}
