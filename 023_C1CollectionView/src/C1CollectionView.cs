/*
 * Chains three views over the source: a filter view first, a sort view over it, and a group view
 * over the sort view. The group view is assigned to Source, so this wrapper draws its items from
 * the end of that chain.
 */
using System.Collections;
using System.Collections.Generic;

namespace C1.CollectionView
{
    public class C1CollectionView<T> : C1WrapCollectionView<object> where T : class
    {
        C1FilterCollectionView<T> _filteringCV;
        C1SortCollectionView<T> _sortingCV;
        C1GroupCollectionView<T> _groupingCV;

        public C1CollectionView(IEnumerable source)
        {
            _filteringCV = new C1FilterCollectionView<T>(source);
            _sortingCV = new C1SortCollectionView<T>(_filteringCV);
            _groupingCV = new C1GroupCollectionView<T>(_sortingCV, false);

            Source = _groupingCV;
        }

        public bool UseCPUsInParallel
        {
            get => _groupingCV.UseCPUsInParallel;
            set
            {
                _groupingCV.UseCPUsInParallel = value;
                _sortingCV.UseCPUsInParallel = value;
                _filteringCV.UseCPUsInParallel = value;
            }
        }

        public ICollectionView<object> AsPlain()
        {
            // Builds a second group view on the shared sort stage. It is not stored, so later
            // UseCPUsInParallel changes do not reach it.
            return new C1GroupCollectionView<T>(_sortingCV, true);
        }

    }
}
