// Written for the build from its one caller (CollectionEditorControl, which edits a collection given as a WPF
// ICollectionView): the data collection over a collection view, which stands in no part. It lists the view's items
// in the view's order and follows its changes, as C1.DataCollection's C1DataCollection does for any enumerable.
using System.ComponentModel;
using C1.DataCollection;

namespace C1.WPF.PropertyGrid
{
    internal class C1CollectionViewDataCollection : C1DataCollection<object>
    {
        public C1CollectionViewDataCollection(ICollectionView view) : base(view)
        {
        }
    }
}
