using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.FenleVel.Design;
using C1.FenleVel.Export;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel
{
    #region ExporterOptions

    /// <summary>
    /// Represents an ExportProvider available for the current library.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExporterOptions.TypeConverter))]
    public class ExporterOptions
    {
        /// <summary>
        /// ShowOptions has no fixed default; it uses the provider's CanShowOptions.
        /// </summary>
        internal const bool c_DefShowOptions = true;
        internal const bool c_DefEnabled = true;

        ExportProvider _exportProvider;
        string _optionsDialogClassName = null;
        bool _showOptions;
        bool _preview;
        bool _enabled;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExporterOptions"/> class.
        /// </summary>
        /// <param name="exportProvider">An <see cref="ExportProvider"/> that performs export (or null if none).</param>
        public ExporterOptions(ExportProvider exportProvider)
        {
            // A provider is required, because every default and visibility rule here reads from
            // it.
            if (exportProvider == null)
            {
                throw new ArgumentException();
            }
            this._exportProvider = exportProvider;

            _enabled = c_DefEnabled;
            // The default for ShowOptions follows whether the provider can show options at all.
            _showOptions = _exportProvider.CanShowOptions;
            ResetPreview();
        }

        /// <summary>
        /// Initializes a new instnace of the <see cref="ExporterOptions"/> class
        /// with specified values for all properties.
        /// </summary>
        /// <param name="exportProvider">An <see cref="ExportProvider"/> that performs export, or null if none.</param>
        /// <param name="optionsDialogClassName">The name of the class to use for the export options dialog box, or null to use the default class.</param>
        /// <param name="enabled">Whether the format is available to the user in a File Save dialog.</param>
        /// <param name="showOptions">Whether to show the export options dialog during the export process.</param>
        /// <param name="preview">Whether to preview the exported file after it has been saved.</param>
        public ExporterOptions(ExportProvider exportProvider, string optionsDialogClassName, bool enabled, bool showOptions, bool preview)
        {
            if (exportProvider == null)
            {
                throw new ArgumentException();
            }
            _exportProvider = exportProvider;

            // ShowOptions or Preview may be true only when the provider can show options.
            if (showOptions && !_exportProvider.CanShowOptions)
            {
                throw new ArgumentException();
            }

            if (preview && !_exportProvider.CanShowOptions)
            {
                throw new ArgumentException();
            }

            _optionsDialogClassName = optionsDialogClassName;
            _enabled = enabled;
            _showOptions = showOptions;
            _preview = preview;
        }

        /// <summary>
        /// Initializes a new instnace of the <see cref="ExporterOptions"/> class
        /// with specified values for all properties.
        /// </summary>
        /// <param name="exportProviderFormatKey">The key name of an export provider that performs the export process.</param>
        /// <param name="optionsDialogClassName">The name of the class to use for the export options dialog box, or null to use the default class.</param>
        /// <param name="enabled">Whether the format is available to the user in a File Save dialog.</param>
        /// <param name="showOptions">Whether to show the export options dialog during the export process.</param>
        /// <param name="preview">Whether to preview the exported file after it has been saved.</param>
        public ExporterOptions(string exportProviderFormatKey, string optionsDialogClassName, bool enabled, bool showOptions, bool preview)
            : this(ExportProviders.RegisteredProviders.FindExportProviderByFormatKey(exportProviderFormatKey), optionsDialogClassName, enabled, showOptions, preview)
        {
        }

        #region Serialization

        /// <summary>
        /// Clearing to null makes the getter fall back to the provider's default form class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void ResetOptionsDialogClassName()
        {
            _optionsDialogClassName = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool ShouldSerializeOptionsDialogClassName()
        {
            // A name counts as changed only when it is non-empty and differs from the provider's
            // default form. An explicit name equal to the default is treated as unset.
            return (_optionsDialogClassName != null) &&
                (_optionsDialogClassName.Length > 0) &&
                (_exportProvider.DefaultOptionsFormClass != null) &&
                (_exportProvider.CanShowOptions) &&
                (_optionsDialogClassName != _exportProvider.DefaultOptionsFormClass.FullName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool ShouldSerialize()
        {
            if (ShouldSerializeOptionsDialogClassName())
                return true;
            
            // Defaults for showOptions and preview come from the provider, so they are compared
            // against it rather than against constants.
            if (_enabled != c_DefEnabled)
                return true;

            if (ShouldSerializePreview())
                return true;

            if (_showOptions != _exportProvider.CanShowOptions)
                return true;

            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void Reset()
        {
            _enabled = c_DefEnabled;
            _showOptions = _exportProvider.CanShowOptions;
            ResetPreview();
            
            _optionsDialogClassName = null;
        }
        #endregion


        /// <summary>
        /// Copies the option values from another <see cref="ExporterOptions"/> instance.
        /// </summary>
        public virtual void AssignFrom(ExporterOptions source)
        {
            _optionsDialogClassName = source.OptionsDialogClassName;
            _enabled = source.Enabled;
            _showOptions = source.ShowOptions;
            _preview = source.Preview;
        }

        /// <summary>
        /// Gets or sets the class name of the export options dialog form.
        /// </summary>
        [Editor(typeof(OptionsDialogClassNameDropDownEditor), typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(Strings), "ExporterOptions.OptionsDialogClassName", "Gets or sets the class name of the export options dialog form.")]
        public string OptionsDialogClassName
        {
            get 
            {
                // Returns the stored name only when it counts as changed; otherwise the default
                // form name, or empty when the provider has none.
                if (ShouldSerializeOptionsDialogClassName())
                {
                    return _optionsDialogClassName;
                }
                return (_exportProvider.DefaultOptionsFormClass != null) 
                    ? _exportProvider.DefaultOptionsFormClass.FullName 
                    : string.Empty;
            }
            set 
            {
                // Null or empty is always accepted, and it clears the override.
                if (value != null && value.Length > 0 && !_exportProvider.CanShowOptions)
                {
                    throw new ArgumentException();
                }
                _optionsDialogClassName = value; 
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the exporter appears in the default "file save" dialog of a C1PrintPreviewControl.
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(Strings), "ExporterOptions.Enabled", "Gets or sets a value indicating whether the exporter appears in the default \"file save\" dialog of a C1PrintPreviewControl.")]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the export options dialog to the user.
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(Strings), "ExporterOptions.ShowOptions", "Gets or sets a value indicating whether to show the export options dialog to the user.")]
        public bool ShowOptions
        {
            get { return _showOptions; }
            set 
            {
                // Setting false is always allowed; true requires a provider that can show options.
                if (value && !_exportProvider.CanShowOptions)
                {
                    throw new ArgumentException();
                }
                _showOptions = value;   
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to preview the exported document.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(Strings), "ExporterOptions.Preview", "Gets or sets a value indicating whether to preview the exported document.")]
        public bool Preview
        {
            get { return _preview; }
            set { _preview = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializePreview()
        {
            return Preview != _exportProvider.PreviewOutputFileByDefault;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetPreview()
        {
            Preview = _exportProvider.PreviewOutputFileByDefault;
        }

        /// <summary>
        /// Gets the ExportProvider object associated with this ExporterOptions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Description(typeof(Strings), "ExporterOptions.ExportProvider", "Gets the ExportProvider object associated with this ExporterOptions.")]
        public ExportProvider ExportProvider
        {
            get { return _exportProvider; }
        }

        #region TypeConverter
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : ExpandableObjectConverter
        {
            private bool PropertyIsVisible(PropertyDescriptor property, ExporterOptions options)
            {
                switch (property.Name)
                {
                    case "Preview":
                    case "ShowOptions":
                    case "OptionsDialogClassName":
                        // These three are hidden unless the provider can show options and has a
                        // default form, so they are never offered where they would not apply.
                        return options.ExportProvider.CanShowOptions && options.ExportProvider.DefaultOptionsFormClass != null;
                    default:
                        return true;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // Needed for an exporter to be written into designer code as a constructor call.
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
            {
                if (type == typeof (string))
                {
                    return ((ExporterOptions)value).ExportProvider.FormatName;
                }
                if (type == typeof (System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is ExporterOptions)
                {
                    ExporterOptions bcoi = (ExporterOptions)value;
                    // Uses the format-key constructor, so the generated code looks the provider up
                    // again when it loads.
                    ConstructorInfo member = typeof(ExporterOptions).GetConstructor(new Type[] { typeof(string), typeof(string), typeof(bool), typeof(bool), typeof(bool) });
                    if (member != null)
                    {
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
                            member,
                            new object[] { bcoi.ExportProvider.FormatKey, bcoi.OptionsDialogClassName, bcoi.Enabled, bcoi.ShowOptions, bcoi.Preview});
                    }
                }
                return base.ConvertTo(context, culture, value, type);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributeFilter)
            {
                PropertyDescriptorCollection collection = base.GetProperties(context, value, attributeFilter);
                ExporterOptions options = (ExporterOptions)value;

                // Two passes: the first counts the visible properties to size the array exactly,
                // the second fills it.
                int visibleCount = 0;
                for (int i = 0; i < collection.Count; i++)
                {
                    if (PropertyIsVisible(collection[i], options))
                    {
                        visibleCount++;
                    }
                }

                PropertyDescriptor[] descriptors = new PropertyDescriptor[visibleCount];
                int visibleIndex = 0;
                for (int i = 0; i < collection.Count; i++)
                {
                    if (PropertyIsVisible(collection[i], options))
                    {
                        descriptors[visibleIndex++] = collection[i];
                    }
                }
                return new PropertyDescriptorCollection(descriptors);
            }
        }
        #endregion


        #region OptionsDialogClassNameDropDownEditor

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class OptionsDialogClassNameDropDownEditor : C1.Win.CalviNix.DropDownFormClassNameEditor
        {
            // 322's base asks the base class by BaseFormClassName, without the instance: the edited instance is kept
            private object _instance;

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                _instance = context != null ? context.Instance : null;
                return base.EditValue(context, provider, value);
            }

            protected override string BaseFormClassName
            {
                get { return GetBaseFormClassNameEx(null, null, _instance); }
            }

            /// <summary>
            /// Gets a string representation of an export options form base class.
            /// </summary>
            /// <param name="provider">An IServiceProvider used to get an ExporterOptions instance.</param>
            /// <param name="instance">An abstract instance representing an ExporterOptions object</param>
            /// <returns>The object's Type.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected string GetBaseFormClassNameEx(ITypeDescriptorContext context, IServiceProvider provider, object instance)
            {
                if (instance != null)
                {
                    ExporterOptions option = instance as ExporterOptions;
                    if (option != null && option.ExportProvider.CanShowOptions && option.ExportProvider.DefaultOptionsFormClass != null)
                    {
                        return option.ExportProvider.DefaultOptionsFormClass.FullName;
                    }
                }
                // Null when there is no form base class to list, for example when the provider
                // cannot show options.
                return null;
            }
        }

        #endregion
    }
    #endregion // ExporterOptions
}
