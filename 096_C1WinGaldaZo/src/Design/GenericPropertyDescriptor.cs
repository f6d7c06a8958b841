/*
 * Wraps an existing PropertyDescriptor and forwards its metadata, value access and
 * change-notification calls to it, so a subclass can override only the members it needs to change
 * while the rest behave as the wrapped descriptor does. The wrapped descriptor is fixed at
 * construction and exposed to subclasses through OwnerDescriptor. SupportsChangeEvents is the one
 * member that answers on its own rather than forwarding.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


namespace C1.Win.GaldaZo.Design
{
	class GenericPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor _ownerDescriptor;

		/// <summary>
		/// The base constructor copies the name and attributes from the wrapped descriptor, and the
		/// field keeps the descriptor itself for every later forwarded call.
		/// </summary>
		internal GenericPropertyDescriptor(PropertyDescriptor ownerDescriptor) : base(ownerDescriptor)
		{
			_ownerDescriptor = ownerDescriptor;
		}

		/// <summary>
		/// Lets subclasses reach the wrapped descriptor's raw value and metadata while they
		/// override the public members.
		/// </summary>
		protected PropertyDescriptor OwnerDescriptor
		{
			get
			{
				return _ownerDescriptor;
			}
		}

        public override AttributeCollection Attributes
        {
            get
            {
                return _ownerDescriptor.Attributes;
            }
        }

        public override string Category
        {
            get
            {
                return _ownerDescriptor.Category;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return _ownerDescriptor.ComponentType;
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                return _ownerDescriptor.Converter;
            }
        }

        public override string Description
        {
            get
            {    
                return _ownerDescriptor.Description;
            }
        }

        public override bool DesignTimeOnly
        {
            get
            {
                return _ownerDescriptor.DesignTimeOnly;
            }
        }

        public override string DisplayName
        {
            get
            {
                return _ownerDescriptor.DisplayName;
            }
        }

        public override bool IsBrowsable
        {
            get
            {
                return _ownerDescriptor.IsBrowsable;
            }
        }

        public override bool IsLocalizable
        {
            get
            {
                return _ownerDescriptor.IsLocalizable;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return _ownerDescriptor.IsReadOnly;
            }
        }

        public override string Name
        {
            get
            {
                return _ownerDescriptor.Name;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return _ownerDescriptor.PropertyType;
            }
        }
 
        /// <summary>
        /// Declared without override, so only a reference typed as GenericPropertyDescriptor or a
        /// subclass reaches this getter, while a PropertyDescriptor reference uses the base
        /// implementation.
        /// </summary>
        public DesignerSerializationVisibility SerializationVisibility
        {
            get
            {
                return _ownerDescriptor.SerializationVisibility;
            }
        }

        /// <summary>
        /// Handlers are registered on the wrapped descriptor, so that descriptor raises the change
        /// notifications. RemoveValueChanged forwards the same way, so a handler is removed from
        /// the descriptor it was added to.
        /// </summary>
        public override void AddValueChanged(object component, EventHandler handler)
        {
            _ownerDescriptor.AddValueChanged(component, handler);
        }

        public override bool CanResetValue(object component)
        {
            return _ownerDescriptor.CanResetValue(component);
        }

		public override object GetEditor(Type editorBaseType)
		{
			return _ownerDescriptor.GetEditor(editorBaseType);
		}

        /// <summary>
        /// Subclasses override this and SetValue to transform values on the way in and out, while
        /// the wrapped descriptor still stores them.
        /// </summary>
        public override object GetValue(object component)
        {    
            return _ownerDescriptor.GetValue(component);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {    
            _ownerDescriptor.RemoveValueChanged(component, handler);
        }

        public override void ResetValue(object component)
        {
            _ownerDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {    
            _ownerDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _ownerDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Reports true whatever the wrapped descriptor supports.
        /// </summary>
        public override bool SupportsChangeEvents
        {
            get
            {
                return true;
            }
        }
	}
}
