namespace C1.Scaffolder.Models
{
    /// <summary>
    /// Used for configuring the fields that will be generated in an <see cref="Input"/> control.
    /// </summary>
    public class Field : IBindingInfoHolder
    {
        /// <summary>
        /// Stored as given; the same info is also passed on to DataMap.
        /// </summary>
        private IBindingInfo _bindingInfo;

        public Field()
        {
            // Created up front, so DataMap is never null and SetBindingInfo can forward to it.
            DataMap = new DataMap();
        }

        /// <summary>
        /// Gets the settings for binding to a collection.
        /// </summary>
        [C1Description("Field_DataMap")]
        public DataMap DataMap { get; private set; }


        /// <summary>
        /// Gets or sets the data format string used to display values in the header cells and data cells.
        /// </summary> 
        [C1Description("Field_Format")]
        public string Format { get; set; }


        /// <summary>
        /// Gets or sets the display name of the field. If not set, the application uses the
        /// <see cref="Binding"/>.
        /// </summary>
        [C1Description("Field_Header")]
        public string Header { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the user is prevented from editing
        /// the value of the cell in the column.
        /// </summary>
        [C1Description("Field_ReadOnly")]
        public virtual bool IsReadOnly { get; set; }


        /// <summary>
        /// Gets or sets the name of the property to which the field is bound.
        /// </summary>
        [C1Description("Field_Binding")]
        [System.ComponentModel.TypeConverter(typeof(Converters.BindingConverter))]
        public string Binding { get; set; }

        IBindingInfo IBindingInfoHolder.BindingInfo
        {
            get { return _bindingInfo; }
        }

        /// <summary>
        /// Must be called before the Binding or DataMap drop-downs can list properties; a null
        /// value leaves both empty.
        /// </summary>
        internal void SetBindingInfo(IBindingInfo value)
        {
            _bindingInfo = value;
            // The map gets its own wrapper around the same info, so its source can differ from the
            // field's model.
            DataMap.SetBindingInfo(value);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Label order is Header, then Binding, then the type name, so an unbound field still
            // shows something.
            if (!string.IsNullOrEmpty(Header))
            {
                return Header;
            }
            if (!string.IsNullOrEmpty(Binding))
            {
                return Binding;
            }
            return GetType().Name;
        }
    }
}
