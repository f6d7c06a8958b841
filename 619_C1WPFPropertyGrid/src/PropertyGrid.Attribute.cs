using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// A class used to define how properties are processed by the <see cref="C1PropertyGrid"/>.
    /// </summary>
	/// <summary>
	/// 用于定义如何由<see cref="C1PropertyGrid"/>处理属性的类。
	/// </summary>
    public class MemberAttribute
    {
        private string _displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberAttribute" /> class.
        /// </summary>
		/// <summary>
		/// 初始化<see cref="MemberAttribute" />类的新实例。
		/// </summary>
        public MemberAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberAttribute" /> class,
        /// overriding values from <paramref name="memberAttribute"/>.
        /// </summary>
		/// <summary>
		/// 初始化<see cref="MemberAttribute" />类的新实例  ，
		/// 覆盖 来自<paramref name="memberAttribute" />的值。
		/// </summary>
        public MemberAttribute(MemberAttribute memberAttribute)
        {
            // Set through the property, so an empty name falls back to the split MemberName of the
            // source.
            DisplayName = memberAttribute.DisplayName;
            MemberName = memberAttribute.MemberName;
            Browsable = memberAttribute.Browsable;
            Category = memberAttribute.Category;
            Tag = memberAttribute.Tag;
        }

        /// <summary>
        /// Gets the object the property to edit exists in.
        /// </summary>
		/// <summary>
		/// 获取该属性要编辑的对象所在的对象。
		/// </summary>
        public object SelectedObject { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the property in the <see cref="SelectedObject"/>.
        /// </summary>
		/// <summary>
		/// 获取或设置<see cref="SelectedObject"/>中属性的名称。
		/// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Gets or sets the name of the property to show in the
        /// <see cref="C1PropertyGrid"/>.
        /// </summary>
		/// <summary>
		/// 获取或设置要在<see cref="C1PropertyGrid"/>中显示的属性的名称。
		/// </summary>
        public string DisplayName
        {
            get
            {
                // With no explicit name, the member name is split at camel-case humps; for example
                // "FontSize" becomes "Font Size". A null MemberName with no explicit name throws
                // here.
                if (!string.IsNullOrEmpty(this._displayName)) return this._displayName;
                var n = this.MemberName.SplitCamel();
                return n;
            }
            set
            {
                this._displayName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the property should be
        /// grouped into a category.
        /// </summary>
		/// <summary>
		/// 获取或设置一个值，该值指示是否应将属性分组为一个类别。
		/// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the property should be shown in
        /// the <see cref="C1PropertyGrid" />.
        /// </summary>
		/// <summary>
		/// 获取或设置一个值，该值指示是否应将属性显示在<see cref="C1PropertyGrid" />中。
		/// </summary>
        public bool Browsable { get; set; }

        /// <summary>
        /// Gets or sets an object that can contain information to associate with the property attribute.
        /// </summary>
		/// <summary>
		/// 获取或设置一个对象，该对象可以包含与属性属性相关联的信息。
		/// </summary>

        public object Tag { get; set; }
    }

    /// <summary>
    /// Use this class if you want to manipulate the display of a property in the
    /// <see cref="C1PropertyGrid"/>, or if you have a property you want to show in
    /// the property grid but that is not discoverable through reflection.
    /// </summary>
    public class PropertyAttribute : MemberAttribute
    {
        private DependencyPropertyDescriptor _dependencyPropertyDescriptor;
        private PropertyInfo _propertyInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAttribute" /> class.
        /// </summary>
        public PropertyAttribute()
        {
            // NaN means no limit, and NumericEditor checks for it before setting Minimum or
            // Maximum.
            this.MinimumValue = double.NaN;
            this.MaximumValue = double.NaN;
            // Properties are shown by default unless an attribute or caller turns them off.
            this.Browsable = true;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PropertyAttribute" /> class
        /// overriding values from <paramref name="propertyAttribute"/>.
        /// </summary>
        public PropertyAttribute(PropertyAttribute propertyAttribute) : base(propertyAttribute)
        {
            // The cached PropertyInfo is copied directly, so the copy does not resolve it again.
            this._propertyInfo = propertyAttribute._propertyInfo;
            this.MinimumValue = propertyAttribute.MinimumValue;
            this.MaximumValue = propertyAttribute.MaximumValue;
            this.DefaultValue = propertyAttribute.DefaultValue;
            this.DisplayIndex = propertyAttribute.DisplayIndex;
            this.Editor = propertyAttribute.Editor;
            this.Format = propertyAttribute.Format;
            this.Description = propertyAttribute.Description;
            this.ReadOnly = propertyAttribute.ReadOnly;
            this.IsAttached = propertyAttribute.IsAttached;
            this.SelectedObject = propertyAttribute.SelectedObject;

            // DisplayName is read through the getter, so the split-camel default becomes a fixed
            // explicit name in the copy.
            this.DisplayName = propertyAttribute.DisplayName;
            this.DisplayIndex = propertyAttribute.DisplayIndex;
            this.Browsable = propertyAttribute.Browsable;
            this.Category = propertyAttribute.Category;
        }

        /// <summary>
        /// With a null PropertyInfo, nothing but the defaults from the parameterless constructor is
        /// set.
        /// </summary>
        internal PropertyAttribute(object selectedObject, PropertyInfo propertyInfo) : this()
        {
            if (propertyInfo != null)
            {
                this.SelectedObject = selectedObject;
                this.MemberName = propertyInfo.Name;
                this._propertyInfo = propertyInfo;
                this.IsAttached = propertyInfo is AttachedPropertyInfo;
                var displayAttr = this.PropertyInfo.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>();
                if (displayAttr != null)
                {
                    // ShortName wins over Name; an empty string then triggers the split-camel
                    // fallback in DisplayName.
                    this.DisplayName = displayAttr.GetShortName() ?? displayAttr.GetName() ?? "";
                    // A DisplayAttribute with no Order gives -1.
                    this.DisplayIndex = displayAttr.GetOrder() ?? -1;
                    this.Description = displayAttr.GetDescription();
                }
                // The XML summary is used only when the DisplayAttribute gave no description.
                if (string.IsNullOrWhiteSpace(this.Description))
                {
                    this.Description = this.PropertyInfo.GetSummary() ?? "";
                }

                this.Format = this.PropertyInfo.GetCustomAttribute<DisplayFormatAttribute>()?.DataFormatString ?? "";
                this.DefaultValue = this.PropertyInfo.GetCustomAttribute<DefaultValueAttribute>()?.Value;

                var editorAtr = this.PropertyInfo.GetCustomAttribute<System.ComponentModel.EditorAttribute>();
                if (editorAtr != null)
                {
                    // Type.GetType returns null for an unresolved type name, and then the editor
                    // is silently left unset.
                    var editorType = Type.GetType(editorAtr.EditorTypeName);
                    // The type must implement IPropertyGridEditor, and it needs a public
                    // parameterless constructor for Activator.
                    if (editorType != null && typeof(IPropertyGridEditor).IsAssignableFrom(editorType))
                        this.Editor = Activator.CreateInstance(editorType) as IPropertyGridEditor;
                }

                var rangeAttr = this.PropertyInfo.GetCustomAttribute<RangeAttribute>();
                if (rangeAttr != null)
                {
                    this.MaximumValue = Convert.ToDouble(rangeAttr.Maximum);
                    this.MinimumValue = Convert.ToDouble(rangeAttr.Minimum);
                }

                var browsable = this.PropertyInfo.GetCustomAttribute<BrowsableAttribute>();
                if (browsable != null)
                    this.Browsable = browsable.Browsable;

                // CategoryAttribute takes precedence over DisplayAttribute.GroupName.
                var category = this.PropertyInfo.GetCustomAttribute<CategoryAttribute>();
                if (category != null)
                    this.Category = category.Category;
                else if (displayAttr != null)
                    this.Category = displayAttr.GetGroupName();

                // An explicit ReadOnlyAttribute wins either way; without one, a property with no
                // public setter is read-only.
                this.ReadOnly =
                    this.PropertyInfo.GetCustomAttribute<ReadOnlyAttribute>()?.IsReadOnly ??
                    this.PropertyInfo.GetSetMethod(false) == null;
            }
        }

        /// <summary>
        /// Gets or sets the display index of the property.
        /// </summary>
		/// <summary>
		/// 获取或设置属性的显示索引。
		/// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the minimum allowable value for the property when editing with a
        /// numeric up/down box.
        /// </summary>
		/// <summary>
		/// 获取或设置使用数字向上/向下框编辑时属性的最小允许值。
		/// </summary>
        public double MinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum allowable value for the property when editing with a
        /// numeric up/down box.
        /// </summary>
		/// <summary>
		/// 获取或设置使用数字向上/向下框编辑时属性的最大允许值。
		/// </summary>
        public double MaximumValue { get; set; }

        /// <summary>
        /// Gets or sets an object indicating the default value of
        /// a property.
        /// </summary>
		/// <summary>
		/// 获取或设置指示属性默认值的对象。
		/// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how properties are edited.
        /// </summary>
		/// <summary>
		/// 获取或设置一个值，该值指示如何编辑属性。
		/// </summary>
        public IPropertyGridEditor Editor { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="Binding"/> that tells the
        /// <see cref="C1PropertyGrid" /> how to contact the <see cref="PropertyInfo" /> it
        /// is editing.
        /// </summary>
        /// <remarks>
        /// By using the <see cref="PropertyBinding" /> you can reduce the need for direct
        /// reflection or <see cref="ICustomTypeDescriptor" /> calls in your code to
        /// specify which object should contain the property the <see cref="C1PropertyGrid" />
        /// editor is changing.
        /// </remarks>
        [Obsolete("Use " + nameof(MemberName) + " property with nested or indexed path instead.")]
        public Binding PropertyBinding { get; set; }

        /// <summary>
        /// Gets or sets the format string that should be applied to the value of the
        /// property.
        /// </summary>
		/// <summary>
		/// 获取或设置格式字符串，该格式字符串应应用于属性的值。
		/// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what text should show in the property
        /// description box.
        /// </summary>
		/// <summary>
		/// 获取或设置指示属性描述框中应显示的文本的值。
		/// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if a property will not be allowed to
        /// edit.
        /// </summary>
		/// <summary>
		/// 获取或设置一个值，该值指示是否允许编辑属性。
		/// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the property is a descriptor to the property, i. e. a "fake" property.
        /// </summary>
        /// <summary>
        /// 获取或设置一个值，该值指示属性属性是否是属性的描述符，即“伪”属性。
        /// </summary>
        public bool IsAttached { get; set; }


        /// <summary>
        /// Returns generated <see cref="System.Reflection.PropertyInfo"/> of the property.
        /// </summary>
        /// <returns><see cref="System.Reflection.PropertyInfo"/> of the property.</returns>
        public PropertyInfo PropertyInfo
        {
            get
            {
                // Once resolved, the PropertyInfo is cached and later changes to MemberName are
                // ignored.
                if (this._propertyInfo != null) return this._propertyInfo;

                if (this.SelectedObject != null)
                {
                    // Attached properties are resolved only through the constructor, so without
                    // one this returns null.
                    if (this.IsAttached)
                        return this._propertyInfo;

                    try
                    {
                        Type type = this.SelectedObject.GetType();
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(type, "selectedObject");
                        // MemberName may be a nested path, and only the final member is kept when
                        // it is a property.
                        var memberExpression = C1.Core.ExpressionEx.GetPropertyPathExpression(param, this.MemberName);
                        if (memberExpression is MemberExpression accessExpression && accessExpression.Member is PropertyInfo info)
                        {
                            this._propertyInfo = info;
                            return this._propertyInfo;
                        }
                    }
                    catch
                    {
                    }
                }
                // This is also reached when path resolution throws, so callers must expect null.
                return null;
            }
        }

        /// <summary>
        /// Determines whether the property value is equal to the default value.
        /// </summary>
		/// <summary>
		/// 确定属性值是否等于默认值。
		/// </summary>
        public bool IsDefaultValue => object.Equals(this.GetValue<object>(), this.DefaultValue);

        /// <summary>
        /// Occurs when <see cref="SelectedObject"/>'s property value changed.
        /// </summary>
		/// <summary>
		/// 当<see cref="SelectedObject"/>的属性值更改时发生。
		/// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                // Only dependency properties can be watched; for a plain CLR property the handler
                // is dropped without error.
                PropertyDescriptor p = TypeDescriptor.GetProperties(SelectedObject)[MemberName];
                if (p == null) return;
                // The descriptor is kept so remove and ResetValue can use it, and each add
                // replaces the one kept before.
                _dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(p);
                _dependencyPropertyDescriptor?.AddValueChanged(SelectedObject, value);
            }
            remove
            {
                _dependencyPropertyDescriptor?.RemoveValueChanged(SelectedObject, value);
            }
        }

        private PropertyInfo GetPropertyInfo(Type target, string path)
        {
            if (target == null || string.IsNullOrEmpty(path)) return null;
            // For dotted paths each segment is looked up by name; a segment that does not exist
            // throws NullReferenceException.
            if (path.Contains("."))
            {
                var firstPartName = path.Substring(0, path.IndexOf('.'));
                var innerObjectPropertyInfo = target.GetProperty(firstPartName);
                return GetPropertyInfo(innerObjectPropertyInfo.PropertyType, path.Substring(path.IndexOf('.') + 1));
            }
            // Declared members are searched first, then base types, so a redeclared property
            // resolves to the most derived one and not to an ambiguous match.
            return target.GetProperty(path, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
                ?? GetPropertyInfo(target.BaseType, path);
        }
        /// <summary>
        /// Enumerates errors of the property provides by <c>INotifyDataErrorInfo</c> <see cref="Type"/>.
        /// </summary>
        /// <returns><see cref="ValidationResult"/></returns>
        public IEnumerable<ValidationResult> GetErrors()
        {
            var selectedObject = this.SelectedObject;
            if (selectedObject is INotifyDataErrorInfo notifyDataErrorInfo)
            {
                // Only errors of type ValidationResult are returned; errors of any other type are
                // skipped.
                foreach (var error in (notifyDataErrorInfo.GetErrors(this.MemberName) ?? Array.Empty<object>()).OfType<ValidationResult>())
                    yield return error;
            }
        }

        /// <summary>
        /// Gets value of the property via <paramref name="converter"/>.
        /// </summary>
		/// <summary>
		/// 通过<paramref name="converter"/>获取属性的值。
		/// </summary>
        public T GetValue<T>(IValueConverter converter = null)
        {
            // Attached properties are read by reflection on the stored PropertyInfo, since a path
            // lookup cannot reach them.
            if (this.IsAttached)
            {
                return (T)(converter ?? new DefaultValueConverter()).Convert(
                    this.PropertyInfo.GetValue(this.SelectedObject), typeof(T), null, CultureInfo.InvariantCulture);
            }
            else
            {
                return ObjectEx.GetPropertyValue<T>(SelectedObject, MemberName, converter, null, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sets value of the property via <paramref name="converter"/>.
        /// </summary>
		/// <summary>
		/// 通过<paramref name="converter"/>设置属性的值。
		/// </summary>
        public void SetValue<T>(T value, IValueConverter converter)
        {
            if (this.IsAttached)
            {
                // For attached properties the converter is required, and a null converter throws
                // here.
                this.PropertyInfo.SetValue(this.SelectedObject,
                    converter.Convert(value, this.PropertyInfo.PropertyType, null, CultureInfo.InvariantCulture));
            }
            else
            {
                ObjectEx.SetPropertyValue<T>(SelectedObject, MemberName, value, converter, null, CultureInfo.InvariantCulture);
            }
        }

        internal void ResetValue(IValueConverter converter)
        {
            // Dependency properties are reset to their local default only after ValueChanged has
            // been added; otherwise DefaultValue is written.
            if (_dependencyPropertyDescriptor != null)
            {
                _dependencyPropertyDescriptor.ResetValue(SelectedObject);
            }
            else
            {
                SetValue(DefaultValue, converter);
            }
        }
    }

    /// <summary>
    /// Use this class if you want to manipulate the display of a method in the
    /// <see cref="C1PropertyGrid"/>, or if you have a method you want to show in
    /// the property grid but that is not discoverable through reflection.
    /// </summary>
    public class MethodAttribute : MemberAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodAttribute" /> class.
        /// </summary>
        public MethodAttribute()
        {
            // An empty parameter list makes MethodInfo look up the overload that takes no
            // parameters.
            this.Parameters = Array.Empty<Type>();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="MethodAttribute" /> class.
        /// </summary>
        public MethodAttribute(MethodAttribute methodAttribute) : base(methodAttribute)
        {
            this.Parameters = methodAttribute.Parameters;
            this.ParameterValues = methodAttribute.ParameterValues;
            // The ParameterValues array is shared with the source rather than copied.
            this.SelectedObject = methodAttribute.SelectedObject;
        }

        internal MethodAttribute(object SelectedObject, MethodInfo info) : this()
        {
            if (info != null)
            {
                // Methods show their raw name, with no camel splitting.
                this.DisplayName = this.MemberName = info.Name;
                this.Browsable = true;
                this.Parameters = info.GetParameters().Select(pi => pi.ParameterType).ToArray();
                // One slot is made for each parameter, all null until they are filled in.
                this.ParameterValues = new object[this.Parameters.Length];
                this.SelectedObject = SelectedObject;
            }
        }

        /// <summary>
        /// Gets an array of <see cref="Type"/> objects representing the formal
        /// parameters of the method to be called.
        /// </summary>
        public Type[] Parameters { get; set; }

        /// <summary>
        /// Gets or sets the parameter values to pass to the method.
        /// </summary>
        public object[] ParameterValues { get; set; }

        /// <summary>
        /// Gets the object used to manipulate the method's on the type being inspected.
        /// </summary>
        public MethodInfo MethodInfo
        {
            get
            {
                if (SelectedObject != null)
                    return C1PropertyGrid.GetObjectType(SelectedObject).GetMethod(MemberName, Parameters);
                return null;
            }
        }
    }
}
