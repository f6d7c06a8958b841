using C1.Xaml.Document.Serialization;
using System.ComponentModel;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class OwnedObject : IOwnedObject, ICloneableObject
    {
        object _owner;

        public object Owner
        {
            get { return _owner; }
            internal set
            {
                if (_owner == value)
                    return;
                SetOwner(value);
            }
        }

        protected virtual void SetOwner(object value)
        {
            _owner = value;
        }

        object IOwnedObject.Owner { get { return _owner; } set { _owner = value; } }

        public abstract object CreateSame();
        public abstract void AssignFrom(object source);
    }
}
