using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace C1.WPF.RichTextBox.Documents
{
	/// <summary>
	/// Represents the root document element of a <see cref="C1RichTextBox"/> instance.
	/// </summary>
    [ContentProperty("Blocks")]
    public class BeldaTor : C1TextElement
    {
        private C1RichTextBox _richTextBox;

        // A formatted fragment of the document
        private C1TextRange _range;

        /// <summary>
        /// Gets or sets a formatted fragment of the document.
        /// </summary>
        public C1TextRange FragmentRange
        {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// Gets the collection of <see cref="C1Block"/> elements that are hosted in this <see cref="BeldaTor"/>.
        /// </summary>
        public ProxyCollection<C1Block> Blocks 
        {
            // Each access wraps Children anew; edits through Blocks raise ChildrenChanged.
            get { return new ProxyCollection<C1Block>(Children); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEditable { get; set;}

		/// <summary>
		/// Initializes a new instance of the <see cref="BeldaTor"/> class.
		/// </summary>
        public BeldaTor()
        {
            ChildrenChanged += new NotifyCollectionChangedEventHandler(BeldaTor_ChildrenChanged);
            IsEditable = true;
            PrintPageLayout = null;
        }

        private void BeldaTor_ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Remove notifications are skipped, but the watermark below is refreshed for every
            // change, including removals.
            if (e.Action != NotifyCollectionChangedAction.Remove
                && e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (object o in e.NewItems)
                {
                    // Before a RichTextBox is attached there is no default margin to apply; the
                    // RichTextBox setter covers paragraphs added earlier.
                    if (o is C1Paragraph && RichTextBox != null)
                    {
                        if ((o as C1Block).Margin != RichTextBox.DefaultParagraphMargin)
                        {
                            C1Block p = o as C1Block;
                            // Paragraphs whose margin was set explicitly keep it; only unset
                            // margins take the editor default.
                            if (!p.HasSetMargin)
                            {
                                p.InternalSetValue(C1TextElement.MarginProperty, RichTextBox.DefaultParagraphMargin);
                                // Reset after the internal set so the default margin is not
                                // treated as user-chosen and can be replaced when the owner
                                // changes.
                                p.HasSetMargin = false;
                            }
                        }
                    }
                }
            }
            // bind watermark(TextBlock on CommonUI) with RichTextBox
            if (_richTextBox != null)
                _richTextBox.SetWatermark(!_richTextBox.IsTextFocused);
        }

        /// <summary>
        /// Checks whether a child document element is allowed to be added to this document container.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool IsValidChild(Type type)
        {
            return typeof(C1Block).IsValidChild(type);
        }

        internal void Add(C1Block block)
        {
            Children.Add(block);
        }

        internal C1RichTextBox RichTextBox
        {
            get
            {
                return _richTextBox;
            }
            set
            {
                _richTextBox = value;
                if (_richTextBox != null)
                {
                    // Applies the default margin to paragraphs added before the document was
                    // attached, which the ChildrenChanged handler could not reach.
                    foreach (C1Block block in this.Blocks)
                    {
                        if (block is C1Paragraph && !block.HasSetMargin)
                        {
                            block.InternalSetValue(C1TextElement.MarginProperty, RichTextBox.DefaultParagraphMargin);
                            // Keeps the flag false so a later owner can apply its own default
                            // margin again.
                            block.HasSetMargin = false;
                        }
                    }
                    // bind watermark(TextBlock on CommonUI) with RichTextBox
                    _richTextBox.SetWatermark(!_richTextBox.IsTextFocused);
                }
            }
        }

        internal C1PageLayout PrintPageLayout { get; set; }
    }
}
