/*
 * Holds one options entry for each registered export provider, in registry order, and finds
 * entries by position, provider instance, provider type or format key. The nested type converter
 * lets a property grid expand the collection, with one property per entry named by its format key.
 * Reset and serialization requests are passed on to the entry itself. Content is the designer
 * serialization path: reading it returns only the entries that differ from their defaults, and
 * writing it copies values by format key into the entries that already exist, so the set of
 * entries never changes after construction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using C1.FenleVel.Export;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents a collection of <see cref="ExporterOptions"/>.
    /// </summary>
    [TypeConverter(typeof(ExportOptions.TypeConverter))]
    public class ExportOptions
    {
        #region TypeConverter
        /// <summary>
        /// Provides a type converter to display <see cref="ExportOptions"/> as an expandable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : System.ComponentModel.TypeConverter
        {
            #region ExporterOptionsPropertyDescriptor

            /// <summary>
            /// Presents one options entry as a read-only grid property named by its provider's
            /// FormatKey. Every operation acts on the wrapped entry and ignores the component
            /// argument.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected class ExporterOptionsPropertyDescriptor : SimplePropertyDescriptor
            {
                private ExporterOptions _exporterOptions;
                
                [EditorBrowsable(EditorBrowsableState.Never)]
                public ExporterOptionsPropertyDescriptor(ExporterOptions exporterOptions, Attribute[] attributes, ITypeDescriptorContext context)
                    : base(typeof(ExportOptions), exporterOptions.ExportProvider.FormatKey, typeof(ExporterOptions), attributes)
                {
                    _exporterOptions = exporterOptions;
                }

                [EditorBrowsable(EditorBrowsableState.Never)]
                public override bool CanResetValue(object component)
                {
                    return true;
                }

                [EditorBrowsable(EditorBrowsableState.Never)]
                public override void ResetValue(object component)
                {
                    // This resets the wrapped entry to its defaults in place; the grid still shows
                    // the same object afterwards.
                    _exporterOptions.Reset();
                }

                [EditorBrowsable(EditorBrowsableState.Never)]
                public override bool ShouldSerializeValue(object component)
                {
                    // The property is persisted only when the wrapped entry differs from its
                    // defaults.
                    return _exporterOptions.ShouldSerialize();
                }
            
                [EditorBrowsable(EditorBrowsableState.Never)]
                public override object GetValue(object component)
                {
                    return _exporterOptions;
                }

                [EditorBrowsable(EditorBrowsableState.Never)]
                public override void SetValue(object component, object value)
                {
                    // Do nothing because the property is read-only
                }
            }

            #endregion

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
            {
                return base.ConvertTo(context, culture, value, type);
            }


            /// <summary>
            /// Get the ExportOptions properties.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributeFilter)
            {
                // Builds one descriptor per entry in collection order, so with three entries the
                // grid shows three properties. RefreshProperties.All makes the grid re-query every
                // property after a change to any entry.
                ExportOptions options = (ExportOptions)value;
                PropertyDescriptor[] descriptors = new PropertyDescriptor[options.Count];
                for (int i = 0; i < options.Count; i++)
                {
                    Attribute[] attributes = new Attribute[2];
                    attributes[0] = new DescriptionAttribute(string.Format(Strings.Export.OptionsForExporterFmt, options[i].ExportProvider.FormatName));
                    attributes[1] = new RefreshPropertiesAttribute(RefreshProperties.All);
                    
                    descriptors[i] = new ExporterOptionsPropertyDescriptor(options[i], attributes, context);
                }
                return new PropertyDescriptorCollection(descriptors);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                // Returning true makes the grid call GetProperties to expand the collection.
                return true;
            }
        }
        #endregion


        /// <summary>
        /// Holds only ExporterOptions objects; only the constructor adds to it.
        /// </summary>
        ArrayList _options = new ArrayList();   // ExporterOptions

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportOptions"/> class.
        /// </summary>
        public ExportOptions()
        {
            // Creating all registered ExporterOptions:
            foreach (ExportProvider exporterProvider in ExportProviders.RegisteredProviders)
            {
                // Null providers and providers with a negative PreferredOrdinal get no entry, so
                // the lookups return -1 or null for them.
                if (exporterProvider != null && exporterProvider.PreferredOrdinal >= 0)
                    _options.Add(new ExporterOptions(exporterProvider));
            }
        }

        #region Serialization
        /// <summary>
        /// Two passes size the result array exactly. For example, with five entries where entries 1
        /// and 3 differ from their defaults, the result has length 2 and holds entry 1, then entry
        /// 3.
        /// </summary>
        ExporterOptions[] SaveToSerializableArray()
        {
            // Counting modified non-default options - changes made through OptionsDialog
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ShouldSerialize())
                    count++;
            }

            // Saving:
            ExporterOptions[] result = new ExporterOptions[count];
            int ar_index = 0;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ShouldSerialize())
                    result[ar_index++] = this[i];
            }

            return result;
        }

        // Restores the options from an ExporterOptions array produced by serialization.
        void RestoreFromSerializableArray(ExporterOptions[] value)
        {
            // An item is skipped silently if its provider is null or its format key matches no
            // entry. Values are copied into the existing entry, so references to it stay valid. If
            // a key appears twice, the later item's values win.
            foreach (ExporterOptions item in value)
            {
                if (item.ExportProvider != null)
                {
                    int index = IndexByExportProviderFormatKey(item.ExportProvider.FormatKey);
                    if (index != -1)
                        this[index].AssignFrom(item);
                }
            }
        }

        /// <summary>
        /// This is true as soon as one entry differs from its defaults, and false for an empty
        /// collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool ShouldSerialize()
        {
            foreach (ExporterOptions opt in _options)
            {
                if (opt.ShouldSerialize())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets all options to their defaults.
        /// </summary>
        public void Reset()
        {
            foreach (ExporterOptions opt in _options)
            {
                opt.Reset();
            }
        }
        #endregion


        /// <summary>
        /// Finds this <see cref="ExportOptions"/> collection for an <see cref="ExporterOptions"/> by the export provider instance.
        /// </summary>
        /// <param name="exportProvider">The export provider instance to look for.</param>
        public int IndexByExportProvider(ExportProvider exportProvider)
        {
            // Linear scan where the first match wins; -1 means the provider has no entry.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ExportProvider == exportProvider)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Finds this <see cref="ExportOptions"/> collection for an <see cref="ExporterOptions"/> by the export provider format key.
        /// </summary>
        /// <param name="exportProviderFormatKey">The export provider format key.</param>
        public int IndexByExportProviderFormatKey(string exportProviderFormatKey)
        {
            for (int i = 0; i < Count; i++)
            {
                // Uses string equality, so the match is case-sensitive.
                if (this[i].ExportProvider.FormatKey == exportProviderFormatKey)
                    return i;
            }
            return -1;
        }

        /// <summary>Gets the number of elements contained in this ExportOptions collection.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Count
        {
            get { return _options.Count; }
        }

        /// <summary>
        /// Gets the ExporterOptions at the specified index.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExporterOptions this[int index]
        {
            // The ArrayList indexer throws for an index outside 0 to Count - 1.
            get { return (ExporterOptions) _options[index]; }
        }

        /// <summary>
        /// Gets the ExporterOptions for the specified export provider type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExporterOptions this[Type exportProviderType]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    // IsInstanceOfType also matches subclasses, so a base provider type returns
                    // the first entry, in collection order, whose provider derives from it.
                    if (exportProviderType.IsInstanceOfType(this[i].ExportProvider))
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the export options for the specified export provider format key.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExporterOptions this[string exportProviderFormatKey]
        {
            get
            {
                int index = IndexByExportProviderFormatKey(exportProviderFormatKey);
                // An unknown key gives null instead of throwing, unlike the integer indexer.
                return (index == -1) ?  null : this[index];
            }
        }


        /// <summary>Used for serialization.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Used for serialization.")]
        public ExporterOptions[] Content
        {
            // Each read builds a new array of the changed entries only. A write merges values into
            // the existing entries and does not replace them.
            get { return this.SaveToSerializableArray(); }
            set { this.RestoreFromSerializableArray(value); }
        }
    }
}
