using System;
using System.Data;
using System.ComponentModel;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Describes a field of a data row as a bindable property.
    /// </summary>
    internal class FieldDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private EntityItem field;
        private int fieldIndex;

        /// <summary>
        /// The descriptor takes its name from the field and caches the field's index here. GetValue
        /// and SetValue use this stored index and never look the field up again.
        /// </summary>
        internal FieldDescriptor(EntityItem field) : base(field.GetName(), null)
        {
            this.field = field;
            this.fieldIndex = field.GetIndex();
        }

        /// <summary>
        /// Gets the type of the component this property is bound to.
        /// </summary>
        /// <value>Returns <see cref="T:System.Type" />.</value>
        public override System.Type ComponentType
        {
            get
            {
                return typeof(C1DataRow);
            }
        }

        /// <summary>
        /// Determines if this property is read-only.
        /// </summary>
        /// <value>Returns the <see langword="boolean" /> value.</value>
        public override bool IsReadOnly
        {
            get
            {
                return this.field.IsUserReadOnly();
            }
        }

        /// <summary>
        /// Returns the type of this property.
        /// </summary>
        /// <value>Returns <see cref="T:System.Type" />.</value>
        public override System.Type PropertyType
        {
            get
            {
                return this.field.GetDataType();
            }
        }

        /// <summary>
        /// Gets the display name for this property.
        /// </summary>
        /// <value>Returns the display name of the property.</value>
        public override string DisplayName
        {
            get
            {
                // An empty caption falls back to the field name, so the display name is never
                // blank because of a missing caption.
                if (this.field.GetSchemaField().Caption.Length == 0)
                {
                    return this.field.GetName();
                }
                return this.field.GetSchemaField().Caption;
            }
        }

        /// <summary>
        /// Gets the current value of the property on component.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        /// <returns>The properties members as an <see langword="object" />.</returns>
        public override object GetValue(object component)
        {
            try
            {
                DataItem row = component as DataItem;
                // A null component, a non-DataItem component or a detached row reads as DBNull
                // instead of throwing. Bound controls can then still draw rows that have left the
                // list.
                if ((row == null) || row.Detached)
                {
                    return System.Convert.DBNull;
                }
                return row.GetCurrentValue(this.fieldIndex);
            }
            catch (System.Exception exception)
            {
                // When a data set absorbs the error, the getter yields DBNull, so callers see no
                // exception.
                this.HandleError(exception);
                return System.Convert.DBNull;
            }
        }

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            try
            {
                // This is a direct cast. A component that is not a DataItem throws
                // InvalidCastException, which then goes through HandleError like any other
                // failure.
                DataItem row = (DataItem)component;
                row.SetValue(this.fieldIndex, value);
            }
            catch (System.Exception exception)
            {
                this.HandleError(exception);
            }
        }

        /// <summary>
        /// Gets a value indicating whether resetting the component changes the value of this property.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns>Returns the <see langword="boolean" /> value.</returns>
        public override bool CanResetValue(object component)
        {
            // Reset is not supported, and ResetValue does nothing to match.
            return false;
        }

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        /// <returns>Returns the <see langword="boolean" /> value.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        private void HandleError(System.Exception exception)
        {
            // Errors go to the owning data set when there is one. Without a data set the exception
            // propagates to the caller. With one, it is reported and the caller carries on.
            C1DataSet set = this.field.GetOwner().GetSession().DataSet;
            if (set == null)
            {
                throw exception;
            }
            set.HandleError(DataSetEventStatusEnum.ErrorsOccured, exception);
        }
    }
}
