using System;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Represents a container element for items of C1List.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Blocks")]
#else
    [System.Windows.Markup.ContentPropertyAttribute("Blocks")]
#endif
    public class C1ListItem : C1Block
    {
        /// <summary>
        /// Gets the C1Blocks collection.
        /// </summary>
        public ProxyCollection<C1Block> Blocks
        {
            // A new wrapper over Children is built on every read.
            get { return new ProxyCollection<C1Block>(Children); }
        }

        /// <summary>
        /// Determines whether a specified element type is a legal child of the current element.
        /// </summary>
        /// <param name="type">The element type to evaluate.</param>
        /// <returns>true if type is a legal child element of current element; otherwise, false.</returns>
        public override bool IsValidChild(Type type)
        {
            // Accepts exactly the children a block accepts.
            return typeof(C1Block).IsValidChild(type);
        }

        internal void Add(C1Block block)
        {
            this.Children.Add(block);
        }
    }
}
