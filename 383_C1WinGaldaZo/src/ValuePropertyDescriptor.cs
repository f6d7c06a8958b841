/*
 * Wraps another property descriptor and converts values on the way through: reads pass the owner's
 * value through the parse delegate, and writes pass the new value through the format delegate
 * before the owner stores it.
 */
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal class ValuePropertyDescriptor : C1.Win.GaldaZo.Design.GenericPropertyDescriptor
    {
        BindingValueChangeDelegate _formatDelegate;
        BindingValueChangeDelegate _parseDelegate;

        internal ValuePropertyDescriptor(System.ComponentModel.PropertyDescriptor ownerDescriptor,
            BindingValueChangeDelegate formatDelegate, BindingValueChangeDelegate parseDelegate)
            : base(ownerDescriptor)
        {
            _formatDelegate = formatDelegate;
            _parseDelegate = parseDelegate;
        }

        public override System.Type PropertyType
        {
            // Reported as object because the delegates may return values of any type.
            get { return typeof(object); }
        }

        public override object GetValue(object component)
        {
            return _parseDelegate(OwnerDescriptor.GetValue(component));
        }

        public override void SetValue(object component, object value)
        {
            // If both the stored and incoming values pass Util.IsObjectDbNull, neither the format
            // delegate nor the owner's setter runs.
            if (Util.IsObjectDbNull(OwnerDescriptor.GetValue(component)) && Util.IsObjectDbNull(value))
            {
                return;
            }
            object convertedValue = _formatDelegate(value);
            OwnerDescriptor.SetValue(component, convertedValue);
        }
    }
}
