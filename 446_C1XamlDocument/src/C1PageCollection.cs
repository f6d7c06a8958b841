using System.Collections.ObjectModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents collection of <see cref="T:C1.Xaml.Document.C1Page"/> objects. 
    /// </summary>
    public class C1PageCollection : KeyedCollection<int, C1Page>
    {
        /// <summary>
        /// When overridden in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        protected override int GetKeyForItem(C1Page item)
        {
            return item.PageIndex;
        }
    }
}
