using System.ComponentModel;
using System.Windows;

namespace C1.WPF.PropertyGrid
{
    public class PropertyWrapper
    {
        // standard approach - represent the value
        [Browsable(false)]
        public object Value { get; set; }
    }

    public class PropertyWrapper<T> : PropertyWrapper
    {
        // actual type-sensitive getter/setter - PropertyGrid will look for this and 
        // prefer it over the generic one.
        T _typedVale;
        // set display name ("Value").
        [System.ComponentModel.DataAnnotations.Display(Name = "Value")]
        public T TypedValue
        {
            get { return _typedVale; }
            // The setter writes the typed field and the untyped Value together, so both always
            // hold the same object.
            set { Value = _typedVale = value; }
        }

        public PropertyWrapper(object value)
        {
            // The cast throws if value is not a T; a null value passes only when T accepts null.
            Value = TypedValue = (T)value;
        }

        public override string ToString()
        {
            // Throws when TypedValue is null, since GetType is called on it.
            return TypedValue.GetType().ToString();
        }
    }
}
