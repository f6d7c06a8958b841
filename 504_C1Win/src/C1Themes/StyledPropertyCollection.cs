/*
 * Stores a fixed set of named, typed values keyed by StyledPropertyInfo.Name, all created in the
 * constructor; later calls can read and replace values but not add names. SetProperty checks the
 * value's type, stores it and raises PropertyChanged with the property name. Events relayed by
 * each entry are re-raised by the collection as well. GetPropertiesByType lets styles and themes
 * find their nested children. A lazily created ImageWorkerService tints stored images on request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;

namespace C1.Win.C1Themes
{
    public class StyledPropertyCollection : INotifyPropertyChanged, IDisposable
    {
        #region members
        private Dictionary<string, StyledProperty> _dictionary = new Dictionary<string, StyledProperty>();

        private ImageWorkerService _imageWorkerService;

        private bool _isDisposed;
        #endregion

        #region public/internal
        internal bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        internal Image GetStyledImage(string name, Color color)
        {
            // The service is created on first use and disposed with the collection.
            if (_imageWorkerService == null)
                _imageWorkerService = new ImageWorkerService();

            // The stored value must be an Image or null, or the cast throws. Color.Transparent
            // means no tint and returns the stored image itself.
            var image = (Image)GetProperty(name);
            if (image != null && color != Color.Transparent)
                return _imageWorkerService.GetColoredImage(image, color);

            return image;
        }

        internal void SetStyledImage(string name, Image value)
        {
            if (_imageWorkerService == null)
                _imageWorkerService = new ImageWorkerService();

            SetProperty(name, value);
        }

        internal object GetProperty(string name)
        {
            // Unknown names throw instead of returning null, so a null result always means a
            // stored null value.
            if (!_dictionary.ContainsKey(name))
                throw new KeyNotFoundException("A property with this name does not exist in the dictionary");

            return _dictionary[name].Value;
        }

        internal T[] GetPropertiesByType<T>()
        {
            // Entries holding null never match, since null is not T, and an empty array is
            // returned when nothing matches. Order follows the dictionary's enumeration.
            var properties = _dictionary
                .Where(x => x.Value.Value is T)
                .Select(x => x.Value.Value);
            var propsArray = new T[properties.Count()];
            var i = 0;
            foreach (var prop in properties)
                propsArray[i++] = (T)prop;

            return propsArray;
        }

        internal bool SetProperty(string name, object value)
        {
            if (!_dictionary.ContainsKey(name))
                throw new ArgumentOutOfRangeException("Trying to change a non-existent property.");

            var prop = _dictionary[name];

            // Null is accepted for any property. Otherwise the value's class must equal the
            // declared Type or derive from it; for example, a Bitmap passes for an Image property.
            if (value != null && !IsInheritedFrom(value.GetType(), prop.PropertyInfo.Type))
                throw new ArgumentOutOfRangeException("Trying to change a property of another type.");

            // For the same instance nothing changes, no event is raised and false is returned.
            if (prop.Value == value)
                return false;

            prop.Value = value;

            // The entry's setter raises nothing itself, so this is the only notification for a
            // replaced value.
            OnPropertyChanged(this, new PropertyChangedEventArgs(name));

            return true;
        }

        private bool IsInheritedFrom(Type type, Type baseType)
        {
            if (type == null)
                return false;

            // Walks the BaseType chain up to object and never checks implemented interfaces, so a
            // property typed as an interface accepts only null.
            if (type == baseType)
                return true;

            return IsInheritedFrom(type.BaseType, baseType);
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed && PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                IsDisposed = true;

                // Every entry is unhooked and disposed before the clear, so stored values no
                // longer forward events here.
                foreach (var prop in _dictionary)
                {
                    prop.Value.PropertyChanged -= OnPropertyChanged;
                    prop.Value.Dispose();
                }

                if (_imageWorkerService != null)
                    _imageWorkerService.Dispose();

                _dictionary.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region ctor
        internal StyledPropertyCollection(params StyledPropertyInfo[] props)
        {
            // A null props array gives an empty collection. Each entry is subscribed so its
            // relayed events surface as this collection's PropertyChanged, and a duplicate name
            // makes Dictionary.Add throw.
            if (props != null)
            {
                foreach (var info in props)
                {
                    var prop = new StyledProperty(info);
                    prop.PropertyChanged += OnPropertyChanged;
                    _dictionary.Add(prop.PropertyInfo.Name, prop);
                }
            }
        }
        #endregion
    }
}
