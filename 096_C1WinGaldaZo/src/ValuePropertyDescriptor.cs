/*
 * Presents a wrapped property as a plain object value. Every read passes through the parse
 * delegate, and every write passes through the format delegate before it reaches the wrapped
 * descriptor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Extender = System.ComponentModel.Design.Serialization.CodeDomSerializer;

namespace C1.Win.GaldaZo
{
    #region Local Class ValuePropertyDescriptor

    internal class ValuePropertyDescriptor : C1.Win.GaldaZo.Design.GenericPropertyDescriptor
    {
        private BindingValueChangeDelegate _formatDelegate;
        private BindingValueChangeDelegate _parseDelegate;

        internal ValuePropertyDescriptor(PropertyDescriptor ownerDescriptor, BindingValueChangeDelegate formatDelegate, BindingValueChangeDelegate parseDelegate)
            : base(ownerDescriptor)
        {
            _formatDelegate = formatDelegate;
            _parseDelegate = parseDelegate;
        }

        /// <summary>
        /// Reported as object whatever the wrapped property's type, since the delegates convert
        /// between the two.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return typeof(object);
            }
        }

        public override object GetValue(object component)
        {
            return _parseDelegate(OwnerDescriptor.GetValue(component));
        }

        public override void SetValue(object component, object value)
        {
            // When Util.IsObjectDbNull holds for both the stored value and the new value, the
            // wrapped descriptor is left untouched and the format delegate is not called.
            if (Util.IsObjectDbNull(OwnerDescriptor.GetValue(component)) && Util.IsObjectDbNull(value))
                return;
            object oldValue = _formatDelegate(value);
            OwnerDescriptor.SetValue(component, oldValue);
        }
        
    }

    #endregion
}
