// GrapeCity.Documents.Common's owned collections as the PDF library uses them (outline nodes, layers, structure
// attributes, related files): an item knows the collection that owns it, a collection knows its owner and whether it
// changed since it was read; and the observable collection whose notifications can be held while it is filled.
// Written from their callers (Common/OwnedCollection.cs, OutlineNodeCollection, the layer and structure collections).
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace GrapeCity.Documents.Common
{
    internal interface IOwnedObject
    {
        object Owner { get; set; }
    }

    internal class OwnedCollectionBase<TItem> : Collection<TItem>
    {
        /// <summary>
        /// The object the collection belongs to.
        /// </summary>
        public object Owner { get; protected internal set; }

        /// <summary>
        /// Set by every change of the items; readers clear it once they have filled the collection.
        /// </summary>
        public bool Changed { get; set; }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed = true;
        }

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            Changed = true;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed = true;
        }

        protected override void SetItem(int index, TItem item)
        {
            base.SetItem(index, item);
            Changed = true;
        }
    }

    internal class ObservableCollectionEx<T> : ObservableCollection<T>, IObservableCollectionEx
    {
        private int _updating;
        private bool _changedWhileUpdating;

        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Ends a held update: a single reset notification tells of all the changes made in it.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0 && _changedWhileUpdating)
            {
                _changedWhileUpdating = false;
                base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updating > 0)
                _changedWhileUpdating = true;
            else
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updating == 0)
                base.OnPropertyChanged(e);
        }
    }
}

namespace GrapeCity.Documents.Pdf.Layers
{
    /// <summary>
    /// What content can be made optional by: a layer (optional content group) or a membership of layers.
    /// </summary>
    internal interface IOptionalContentIdentifier : Writer.IPdfIndirectSerializableObject
    {
    }
}

namespace GrapeCity.Documents.Pdf.Graphics
{
    /// <summary>
    /// An entry of a resource dictionary's Properties (marked-content property lists such as layers).
    /// </summary>
    internal interface IResourceProperties : Writer.IPdfIndirectSerializableObject
    {
    }
}

namespace GrapeCity.Documents.Common
{
    /// <summary>
    /// An object that tells of its property changes (the annotation border and its effect, the form field
    /// appearance and icon scaling).
    /// </summary>
    internal class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

