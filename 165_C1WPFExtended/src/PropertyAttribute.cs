namespace C1.WPF.Extended
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Data;

    /// <summary>
    /// Provides a property attribute.
    /// </summary>
    public class PropertyAttribute : MemberAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAttribute" /> class.
        /// </summary>
        public PropertyAttribute()
        {
            // NaN means no limit; editors apply a bound only when the value is not NaN.
            this.MinimumValue = Double.NaN;
            this.MaximumValue = Double.NaN;
            // Properties are shown by default unless an annotation hides them.
            this.Browsable = true;
        }

        internal PropertyAttribute(object selectedObject, PropertyInfo info) : this()
        {
            if (info != null)
            {
                this.SelectedObject = selectedObject;
                this.MemberName = info.Name;
                // Only attached properties keep using the stored info; ordinary ones are looked up
                // again by name on each access.
                IsAttached = info is AttachedPropertyInfo;
                this._info = info;
                // Must run after SelectedObject and MemberName are set, because reading
                // annotations goes through the PropertyInfo getter, which needs both.
                SetAttributes();
            }
        }

        #region Public
        /// <summary>
        /// Gets or sets the display order of the property.
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the minimum value for the editor corresponding to the
        /// property.
        /// </summary>
        public double MinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value for the editor corresponding to the
        /// property.
        /// </summary>
        public double MaximumValue { get; set; }

        /// <summary>
        /// Gets or sets the default value of the property.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the editor control for the property.
        /// </summary>
        public ITypeEditorControl Editor { get; set; }

        /// <summary>
        /// Gets or sets the property binding object for the editor.
        /// </summary>
        public Binding PropertyBinding { get; set; }

        /// <summary>
        /// Gets or sets the format used to display the property value.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the description of the property.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the property value is read only.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the properties is from an attached dependency property.
        /// </summary>
        public bool IsAttached { get; set; }

        /// <summary>
        /// Gets the <see cref="PropertyInfo" /> object for the property
        /// being inspected by the <see cref="C1PropertyGrid" /> control.
        /// </summary>
        public PropertyInfo PropertyInfo
        {
            get
            {
                if (this.SelectedObject != null)
                {
                    if (IsAttached)
                        return this._info;
                    // Looked up by name on the runtime type of the selected object, so annotations
                    // on a derived type are found.
                    return GetPropertyInfo(C1PropertyGrid.GetObjectType(this.SelectedObject), this.MemberName);
                }
                return null;
            }
        }

        #endregion

        #region Internal
        private PropertyInfo _info;

        private PropertyInfo GetPropertyInfo(Type target, string path)
        {
            if (target == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            // A dotted path such as "Border.Thickness" looks up Border and then Thickness on the
            // type of Border.
            if (path.Contains("."))
            {
                //complex property
                var subproperty = path.Substring(0, path.IndexOf('.'));
                var prop = target.GetProperty(subproperty);
                // A missing intermediate property leaves prop null, and reading its PropertyType
                // then throws.
                return GetPropertyInfo(prop.PropertyType, path.Substring(path.IndexOf('.') + 1));
            }
            try
            {
                return target.GetProperty(path);
            }
            catch (AmbiguousMatchException)
            {
                // If a derived type hides a base property with the same name, the version declared
                // on the type itself is taken.
                return target.GetProperty(path, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }
        }

        /// <summary>
        /// Merge specified PropertyAttribute into this PropertyAttribute.
        /// </summary>
        /// <param name="attribute">The PropertyAttribute to be merged into this attribute.</param>
        internal override void Merge(MemberAttribute attribute)
        {
            // Base fields are copied first; the property fields below are copied only when the
            // source is also a PropertyAttribute.
            base.Merge(attribute);
            var p = attribute as PropertyAttribute;
            if (p != null)
            {
                MinimumValue = p.MinimumValue;
                MaximumValue = p.MaximumValue;
                DefaultValue = p.DefaultValue;
                DisplayIndex = p.DisplayIndex;
                Editor = p.Editor;
                PropertyBinding = p.PropertyBinding;
                Format = p.Format;
                Description = p.Description;
                ReadOnly = p.ReadOnly;
            }
        }

        private void SetAttributes()
        {
            if (this.GetAttribute<DisplayAttribute>() != null && this.GetAttribute<DisplayAttribute>().GetName() != null)
            {
                DisplayName = this.GetAttribute<DisplayAttribute>().GetName();
            }
            if (this.GetAttribute<DisplayAttribute>() != null)
            {
                // A Display annotation with no order gives -1.
                this.DisplayIndex = this.GetAttribute<DisplayAttribute>().GetOrder() ?? -1;
            }
            if (this.GetAttribute<DisplayFormatAttribute>() != null)
            {
                this.Format = this.GetAttribute<DisplayFormatAttribute>().DataFormatString;
            }
            if (this.GetAttribute<DisplayAttribute>() != null)
            {
                this.Description = this.GetAttribute<DisplayAttribute>().GetDescription();
            }
            if (this.GetAttribute<System.ComponentModel.DefaultValueAttribute>() != null)
            {
                this.DefaultValue = this.GetAttribute<System.ComponentModel.DefaultValueAttribute>().Value;
            }
            if (this.GetAttribute<EditorAttribute>() != null)
            {
                // A null editor instance leaves any editor already set in place.
                var value = this.GetAttribute<EditorAttribute>().EditorInstance;
                if (value != null)
                {
                    this.Editor = value;
                }
            }
            if (this.GetAttribute<MaximumValueAttribute>() != null)
            {
                this.MaximumValue = this.GetAttribute<MaximumValueAttribute>().MaximumValue;
            }
            if (this.GetAttribute<MinimumValueAttribute>() != null)
            {
                this.MinimumValue = this.GetAttribute<MinimumValueAttribute>().MinimumValue;
            }
            // The first check looks for a BrowsableAttribute in the current namespace; the one
            // from System.ComponentModel is used only when it is absent.
            if (this.GetAttribute<BrowsableAttribute>() != null)
            {
                this.Browsable = this.GetAttribute<BrowsableAttribute>().Browsable;
            }
            else if (this.GetAttribute<System.ComponentModel.BrowsableAttribute>() != null)
            {
                this.Browsable = this.GetAttribute<System.ComponentModel.BrowsableAttribute>().Browsable;
            }
            if (this.GetAttribute<System.ComponentModel.CategoryAttribute>() != null)
            {
                this.Category = this.GetAttribute<System.ComponentModel.CategoryAttribute>().Category;
            }
            if (this.GetAttribute<PropertyBindingAttribute>() != null)
            {
                this.PropertyBinding = this.GetAttribute<PropertyBindingAttribute>().PropertyBinding;
            }
            if (this.GetAttribute<System.ComponentModel.ReadOnlyAttribute>() != null)
            {
                this.ReadOnly = this.GetAttribute<System.ComponentModel.ReadOnlyAttribute>().IsReadOnly;
            }
        }

        private T GetAttribute<T>()
        {
            if (this.PropertyInfo != null)
            {
                // Inherited annotations are included, and when several match, only the first one
                // returned is used.
                var atts = this.PropertyInfo.GetCustomAttributes(typeof(T), true);

                if (atts.Length > 0)
                    return (T)atts[0];
                return default(T);
            }
            return default(T);
        }
        #endregion
    }
}
