using C1.Xaml.Document.Serialization;
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Abstract base class for concrete visual primitive classes.
    /// </summary>
    public abstract class VisualPrimitive : INotifyPropertyChanged, IC1Serializable, ICloneableObject
    {
        #region IC1Serializable implementation

        /// <summary>
        /// Retrieves the 'description' of a class using which the visual primitive can be serialized and deserialized.
        /// </summary>
        /// <returns>Instance of <see cref="IC1PropsTable" /> containing the description of the class.</returns>
        internal abstract IC1PropsTable GetPropsTable();
        /// <summary>
        /// Serializes the visual primitive.
        /// </summary>
        /// <param name="writer">An instance of <see cref="C1WriterBase" /> the object should be serialized to.</param>
        internal virtual void Serialize(C1WriterBase writer)
        {
            // What gets written is decided entirely by the table returned for the concrete type. A
            // property that is not registered there is not saved.
            GetPropsTable().Serialize(writer, this);
        }
        /// <summary>
        /// Deserializes the visual primitive.
        /// </summary>
        /// <param name="reader">An instance of <see cref="C1ReaderBase" /> the object should be deserialized from.</param>
        internal virtual void Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Deserialize(reader);
        }

        /// <summary>
        /// Properties the table does not recognise are routed here while reading. This base class
        /// ignores them, so unknown properties in the input are skipped silently.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        internal class PropsTable<T> : C1PropsTable<T> where T : VisualPrimitive
        {
        }

        #endregion

        #region INotifyPropertyChanged implementation

        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when the visual primitive changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // This is a lock-free subscribe. The new combined delegate is published only if no
            // other thread changed the field in the meantime, and otherwise the loop retries. The
            // remove accessor below follows the same pattern.
            add { var d = _propertyChanged; PropertyChangedEventHandler n; do { n = d; d = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, n + value, n); } while (d != n); }
            remove { var d = _propertyChanged; PropertyChangedEventHandler n; do { n = d; d = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, n - value, n); } while (d != n); }
        }

        /// <summary>
        /// Raises the visual primitive's property <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The field is read twice. An unsubscribe on another thread between the check and the
            // call could leave it null.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ICloneableObject implementation

        /// <summary>
        /// Creates a copy of this instance of the concrete class.
        /// </summary>
        /// <returns>Clone of this instance of the concrete class.</returns>
        public VisualPrimitive Clone()
        {
            // The concrete type builds an empty instance of itself, so the clone keeps the derived
            // type. AssignFrom then copies the values; how deep that copy goes depends on each
            // override.
            var newObj = CreateSame();
            newObj.AssignFrom(this);
            return newObj;
        }

        /// <summary>
        /// Creates an empty instance of the visual primitive.
        /// </summary>
        /// <returns>Empty instance of <see cref="VisualPrimitive"/>.</returns>
        internal abstract VisualPrimitive CreateSame();
        object ICloneableObject.CreateSame() => CreateSame();
        /// <summary>
        /// Clones all properties from the source into the instance of the concrete class.
        /// </summary>
        /// <param name="source">Object to get values from.</param>
        public abstract void AssignFrom(VisualPrimitive source);
        /// <summary>
        /// This cast throws InvalidCastException when the source is not a VisualPrimitive.
        /// </summary>
        void ICloneableObject.AssignFrom(object source) => AssignFrom((VisualPrimitive)source);
        #endregion

        #region Static methods
        /// <summary>
        /// Compares the concrete visual primitive class with a visual primitive.
        /// </summary>
        /// <param name="v">Another visual primitive to compare with.</param>
        /// <returns>Returns true if the comparison finds no differences.</returns>
        public abstract bool Compare(VisualPrimitive v);
        /// <summary>
        /// Checks equality of two visual primitives.
        /// </summary>
        /// <param name="x">First instance of the visual primitive.</param>
        /// <param name="y">Another instance of the visual primitive.</param>
        /// <returns>Returns true if the visual primitives are identical - both pointers to same object or <see cref="Compare(VisualPrimitive)"/> returns true.</returns>
        public static bool Compare(VisualPrimitive x, VisualPrimitive y) => ReferenceEquals(x, y) || x != null && y != null && x.Compare(y);
        #endregion
    }
}
