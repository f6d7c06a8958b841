/*
 * Implements ICollectionViewFactory over a view that already exists. CreateView returns that view
 * itself when it derives from CollectionView, and otherwise wraps it in a CollectionViewProxy.
 * Enumerating the factory enumerates the wrapped view.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Data;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils.DataBinding
{
    [DoNotObfuscate]
    [DoNotPrune]
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class CollectionViewFactory : ICollectionViewFactory, IEnumerable
    {
        private readonly ICollectionView _view;

        public CollectionViewFactory(ICollectionView view)
        {
            _view = view;
        }

        public ICollectionView CreateView()
        {
            var view = _view;
            if (!(view is CollectionView))
            {
                view = new CollectionViewProxy(view);
            }
            return view;
        }

        public IEnumerator GetEnumerator()
        {
            return _view.GetEnumerator();
        }

        public static ICollectionViewFactory Create(ICollectionView view)
        {
            return new CollectionViewFactory(view);
        }
    }
}
