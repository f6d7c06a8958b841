// Written from its callers (C1ToolStrip of 177_C1WPFRibbon, 619's CollectionEditorControl; 171's multi-select calls it
// too): a WPF collection view seen as a data collection, in C1.WPF.DataCollection, where its namespace stands; no part
// holds it.
using System.ComponentModel;
using C1.DataCollection;

namespace C1.WPF.DataCollection
{
    /// <summary>
    /// Presents an <see cref="ICollectionView"/> (an items control's items, for example) as a data collection:
    /// it follows the view's changes, and edits it when the view is a list.
    /// </summary>
    public class C1CollectionViewDataCollection : C1WrapDataCollection<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionViewDataCollection"/> class over a view.
        /// </summary>
        public C1CollectionViewDataCollection(ICollectionView collectionView) : base(collectionView)
        {
        }
    }
}
