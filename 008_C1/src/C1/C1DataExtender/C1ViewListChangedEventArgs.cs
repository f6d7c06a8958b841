/*
 * ListChangedEventArgs that also carry the C1DataView whose list changed. One internal constructor
 * takes a new and an old index; the other takes a new index and a PropertyDescriptor for the
 * changed property.
 */
using System.ComponentModel;

namespace C1.C1DataExtender
{
    public class C1ViewListChangedEventArgs : ListChangedEventArgs
    {
        private readonly C1DataView _dataView;

        internal C1ViewListChangedEventArgs(C1DataView dataView, ListChangedType listChangedType, int newIndex, int oldIndex)
            : base(listChangedType, newIndex, oldIndex)
        {
            _dataView = dataView;
        }

        internal C1ViewListChangedEventArgs(C1DataView dataView, ListChangedType listChangedType, int newIndex, PropertyDescriptor propDesc)
            : base(listChangedType, newIndex, propDesc)
        {
            _dataView = dataView;
        }

        public C1DataView View
        {
            get { return _dataView; }
        }
    }
}
