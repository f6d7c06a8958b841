using System;
using System.ComponentModel;

namespace C1.Android.Core
{
    /// <summary>
    /// Defines a binding between a source property and a target property.
    /// </summary>
    class Binding
    {
        /// <summary>
        /// Gets or sets the converter to use.
        /// </summary>
        public IValueConverter Converter { get; set; }
        /// <summary>
        /// Gets or sets a language name for <see cref="Converter"/>.
        /// </summary>
        public string ConverterLanguage { get; set; }
        
        /// <summary>
        /// Get or sets the binding mode.
        /// </summary>
        public BindingMode Mode { get; set; }
        /// <summary>
        /// Gets or sets a parameter to pass to <see cref="Converter"/>.
        /// </summary>
        public object ConverterParameter { get; set; }
        
        /// <summary>
        /// Gets or sets the binding source path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the source object.
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// Gets or sets the handler for source property changes.
        /// </summary>
        internal PropertyChangedEventHandler OnSourcePropertyChanged { get; set; }

        /// <summary>
        /// Reads the source value at Path each time it is called. When a converter is set, the
        /// value goes through Convert with the target type, parameter and language. Otherwise the
        /// raw value is returned.
        /// </summary>
        internal object Execute(Type targetType)
        {
            var value = Source.GetPropertyValue<object>(Path);
            if (Converter != null)
            {
                value = Converter.Convert(value, targetType, ConverterParameter, ConverterLanguage);
            }
            return value;
        }

        public override bool Equals(object obj)
        {
            var b = obj as Binding;
            if (b == null)
            {
                return false;
            }

            // Source is compared by reference. Converter, ConverterParameter and ConverterLanguage
            // are ignored, so bindings that differ only in those count as equal.
            if (b.Mode == this.Mode
                && b.Source == this.Source
                && b.Path == this.Path)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
