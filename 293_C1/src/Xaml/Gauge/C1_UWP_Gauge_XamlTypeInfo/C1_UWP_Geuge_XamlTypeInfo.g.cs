#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlSystemBaseType : global::Windows.UI.Xaml.Markup.IXamlType
    {
        string _fullName;
        global::System.Type _underlyingType;

        public XamlSystemBaseType(string fullName, global::System.Type underlyingType)
        {
            _fullName = fullName;
            _underlyingType = underlyingType;
        }

        public string FullName { get { return _fullName; } }

        public global::System.Type UnderlyingType
        {
            get
            {
                return _underlyingType;
            }
        }

        public virtual global::Windows.UI.Xaml.Markup.IXamlType BaseType
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual global::Windows.UI.Xaml.Markup.IXamlMember ContentProperty
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual global::Windows.UI.Xaml.Markup.IXamlMember GetMember(string name)
        {
            throw new global::System.NotImplementedException();
        }

        public virtual bool IsArray
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsCollection
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsConstructible
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsDictionary
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsMarkupExtension
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsBindable
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsReturnTypeStub
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual bool IsLocalType
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual global::Windows.UI.Xaml.Markup.IXamlType ItemType
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual global::Windows.UI.Xaml.Markup.IXamlType KeyType
        {
            get {
                throw new global::System.NotImplementedException();
            }
        }

        public virtual object ActivateInstance()
        {
            throw new global::System.NotImplementedException();
        }

        public virtual void AddToMap(object instance, object key, object item)
        {
            throw new global::System.NotImplementedException();
        }

        public virtual void AddToVector(object instance, object item)
        {
            throw new global::System.NotImplementedException();
        }

        public virtual void RunInitializer()
        {
            throw new global::System.NotImplementedException();
        }

        public virtual object CreateFromString(string input)
        {
            throw new global::System.NotImplementedException();
        }

    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlUserType : XamlSystemBaseType
    {
        XamlTypeInfoProvider _provider;
        global::Windows.UI.Xaml.Markup.IXamlType _baseType;

        bool _isArray;
        bool _isMarkupExtension;
        bool _isBindable;
        bool _isReturnTypeStub;
        bool _isLocalType;
        string _contentPropertyName;
        string _itemTypeName;
        string _keyTypeName;

        global::System.Collections.Generic.Dictionary<string, string> _memberNames;
        global::System.Collections.Generic.Dictionary<string, object> _enumValues;

        public XamlUserType(XamlTypeInfoProvider provider, string fullName, global::System.Type fullType, global::Windows.UI.Xaml.Markup.IXamlType baseType) : 
                base(fullName, fullType)
        {
            _provider = provider;
            _baseType = baseType;
        }


        public override global::Windows.UI.Xaml.Markup.IXamlType BaseType { get { return _baseType; } }

        public override bool IsArray { get { return _isArray; } }

        public override bool IsCollection { get { return CollectionAdd != null; } }

        public override bool IsConstructible { get { return Activator != null; } }

        public override bool IsDictionary { get { return DictionaryAdd != null; } }

        public override bool IsMarkupExtension { get { return _isMarkupExtension; } }

        public override bool IsBindable { get { return _isBindable; } }

        public override bool IsReturnTypeStub { get { return _isReturnTypeStub; } }

        public override bool IsLocalType { get { return _isLocalType; } }

        public override global::Windows.UI.Xaml.Markup.IXamlMember ContentProperty { get { return _provider.GetMemberByLongName(_contentPropertyName); } }

        public override global::Windows.UI.Xaml.Markup.IXamlType ItemType { get { return _provider.GetXamlTypeByName(_itemTypeName); } }

        public override global::Windows.UI.Xaml.Markup.IXamlType KeyType { get { return _provider.GetXamlTypeByName(_keyTypeName); } }

        public override global::Windows.UI.Xaml.Markup.IXamlMember GetMember(string name)
        {
            if (_memberNames == null)
                return null;
            string longMemberName;
            if (_memberNames.TryGetValue(name, out longMemberName))
                return _provider.GetMemberByLongName(longMemberName);
            return null;
        }

        public override object ActivateInstance()
        {
            return Activator();
        }

        public override void AddToMap(object instance, object key, object item)
        {
            DictionaryAdd(instance, key, item);
        }

        public override void AddToVector(object instance, object item)
        {
            CollectionAdd(instance, item);
        }

        public override void RunInitializer()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(UnderlyingType.TypeHandle);
        }

        public override object CreateFromString(string input)
        {
            if (CreateFromStringMethod != null)
                return CreateFromStringMethod(input);
            else if (_enumValues != null)
            {
                int combinedValue = 0;
                foreach (string singleEnumValueName in input.Split(new[] { ',' }))
                {
                    object specificEnumValue;
                    int convertedValue = 0;
                    try
                    {
                        if (_enumValues.TryGetValue(singleEnumValueName.Trim(), out specificEnumValue))
                        {
                            convertedValue = global::System.Convert.ToInt32(specificEnumValue);
                        }
                        else
                        {
                            try
                            {
                                convertedValue = global::System.Convert.ToInt32(singleEnumValueName.Trim());
                            }
                            catch (global::System.FormatException)
                            {
                                foreach (string enumMemberName in _enumValues.Keys)
                                {
                                    if (global::System.String.Compare(singleEnumValueName.Trim(), enumMemberName, global::System.StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        if (_enumValues.TryGetValue(enumMemberName.Trim(), out specificEnumValue))
                                        {
                                            convertedValue = global::System.Convert.ToInt32(specificEnumValue);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        combinedValue |= convertedValue;
                    }
                    catch (global::System.FormatException)
                    {
                        throw new global::System.ArgumentException(input, FullName);
                    }
                }
                return combinedValue;
            }
            throw new global::System.ArgumentException(input, FullName);
        }

        public global::C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo.Activator Activator { get; set; }

        public global::C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo.AddToCollection CollectionAdd { get; set; }

        public global::C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo.AddToDictionary DictionaryAdd { get; set; }

        public global::C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo.CreateFromStringMethod CreateFromStringMethod { get; set; }

        public void SetContentPropertyName(string contentPropertyName)
        {
            _contentPropertyName = contentPropertyName;
        }

        public void SetIsArray()
        {
            _isArray = true;
        }

        public void SetIsMarkupExtension()
        {
            _isMarkupExtension = true;
        }

        public void SetIsBindable()
        {
            _isBindable = true;
        }

        public void SetIsReturnTypeStub()
        {
            _isReturnTypeStub = true;
        }

        public void SetIsLocalType()
        {
            _isLocalType = true;
        }

        public void SetItemTypeName(string itemTypeName)
        {
            _itemTypeName = itemTypeName;
        }

        public void SetKeyTypeName(string keyTypeName)
        {
            _keyTypeName = keyTypeName;
        }

        public void AddMemberName(string shortName)
        {
            if (_memberNames == null)
                _memberNames = new global::System.Collections.Generic.Dictionary<string, string>();
            _memberNames.Add(shortName, FullName + "." + shortName );
        }

        public void AddEnumValue(string name, object value)
        {
            if (_enumValues == null)
                _enumValues = new global::System.Collections.Generic.Dictionary<string, object>();
            _enumValues.Add(name, value);
        }
    }
}
namespace C1.Xaml.Gauge.Primitives
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::Windows.UI.Xaml.TemplatePartAttribute(Name = "Ellipse", Type = typeof(global::Windows.UI.Xaml.Shapes.Ellipse))]
    [global::Windows.UI.Xaml.TemplatePartAttribute(Name = "EllipseStrokeGradient", Type = typeof(global::Windows.UI.Xaml.Shapes.Ellipse))]
    [global::Windows.UI.Xaml.TemplatePartAttribute(Name = "EllipseFillGradient", Type = typeof(global::Windows.UI.Xaml.Shapes.Ellipse))]
    public class C1Ellipse : global::Windows.UI.Xaml.Controls.Control
    {
        #region Fields

        internal bool _isLoaded;
        internal global::Windows.UI.Xaml.Shapes.Ellipse _elementEllipse;
        internal const string EllipseElementName = "Ellipse";
        internal global::Windows.UI.Xaml.Shapes.Ellipse _elementEllipseStrokeGradient;
        internal const string EllipseStrokeGradientElementName = "EllipseStrokeGradient";
        internal global::Windows.UI.Xaml.Shapes.Ellipse _elementEllipseFillGradient;
        internal const string EllipseFillGradientElementName = "EllipseFillGradient";

        #endregion //Fields

        #region Dependency Properties

        public static readonly global::Windows.UI.Xaml.DependencyProperty StrokeThicknessProperty =
                   global::Windows.UI.Xaml.DependencyProperty.Register(
                            "StrokeThickness",
                            typeof(global::Windows.UI.Xaml.Thickness),
                            typeof(C1Ellipse),
                            new global::Windows.UI.Xaml.PropertyMetadata((new global::Windows.UI.Xaml.Thickness(1)), new global::Windows.UI.Xaml.PropertyChangedCallback(OnStrokeThicknessPropertyChanged))
                                        );

        public static readonly global::Windows.UI.Xaml.DependencyProperty StrokeProperty =
                   global::Windows.UI.Xaml.DependencyProperty.Register(
                            "Stroke",
                            typeof(global::Windows.UI.Xaml.Media.Brush),
                            typeof(C1Ellipse),
                            new global::Windows.UI.Xaml.PropertyMetadata(new global::Windows.UI.Xaml.Media.SolidColorBrush(global::Windows.UI.Colors.Transparent), new global::Windows.UI.Xaml.PropertyChangedCallback(OnStrokePropertyChanged))
                                        );

        public static readonly global::Windows.UI.Xaml.DependencyProperty FillGradientStyleProperty =
                   global::Windows.UI.Xaml.DependencyProperty.Register(
                            "FillGradientStyle",
                            typeof(global::Windows.UI.Xaml.Style),
                            typeof(C1Ellipse),
                            new global::Windows.UI.Xaml.PropertyMetadata((object)null)
                                        );

        public static readonly global::Windows.UI.Xaml.DependencyProperty StrokeGradientStyleProperty =
                   global::Windows.UI.Xaml.DependencyProperty.Register(
                            "StrokeGradientStyle",
                            typeof(global::Windows.UI.Xaml.Style),
                            typeof(C1Ellipse),
                            new global::Windows.UI.Xaml.PropertyMetadata((object)null)
                                        );

        public static readonly global::Windows.UI.Xaml.DependencyProperty FillProperty =
                   global::Windows.UI.Xaml.DependencyProperty.Register(
                            "Fill",
                            typeof(global::Windows.UI.Xaml.Media.Brush),
                            typeof(C1Ellipse),
                            new global::Windows.UI.Xaml.PropertyMetadata(new global::Windows.UI.Xaml.Media.SolidColorBrush(global::Windows.UI.Colors.Transparent), new global::Windows.UI.Xaml.PropertyChangedCallback(OnFillPropertyChanged))
                                        );

        #endregion //Dependency Properties

        #region Constructor

        public C1Ellipse()
        {
            DefaultStyleKey = typeof(C1Ellipse);
        }
        #endregion //Constructor

        #region Control Overrides
        protected override void OnApplyTemplate()
        {
            var errors = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;
            _elementEllipse = GetTemplateChild<global::Windows.UI.Xaml.Shapes.Ellipse>(EllipseElementName, true, ref errors);
            _elementEllipseStrokeGradient = GetTemplateChild<global::Windows.UI.Xaml.Shapes.Ellipse>(EllipseStrokeGradientElementName, true, ref errors);
            _elementEllipseFillGradient = GetTemplateChild<global::Windows.UI.Xaml.Shapes.Ellipse>(EllipseFillGradientElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }

                else if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new global::System.InvalidOperationException(string.Format(
                                                                    global::System.Globalization.CultureInfo.InvariantCulture,
                                                                    "Template cannot be applied to C1Ellipse.\nDetails: {0}",
                                                                    errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var result = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, result, required, ref errors);
            return result as T;
        }

        private static T GetTemplateChildResource<T>(global::Windows.UI.Xaml.FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var result = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, result, required, ref errors);
            return result as T;
        }

        private static global::Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(global::Windows.UI.Xaml.FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<global::Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion //Control Overrides

        private void OnAfterApplyTemplate()
        {
            OnStrokeThicknessChanged(default(global::Windows.UI.Xaml.Thickness));
            OnStrokeChanged(null);
            OnFillChanged(null);
            LocateFillGradient();
        }

        #region Properties

        #region StrokeThickness

        public global::Windows.UI.Xaml.Thickness StrokeThickness
        {
            get
            {
                return (global::Windows.UI.Xaml.Thickness)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        #endregion //StrokeThickness

        #region Stroke

        public global::Windows.UI.Xaml.Media.Brush Stroke
        {
            get
            {
                return (global::Windows.UI.Xaml.Media.Brush)GetValue(StrokeProperty);
            }
            set
            {
                SetValue(StrokeProperty, value);
            }
        }

        #endregion //Stroke

        #region FillGradientStyle

        public global::Windows.UI.Xaml.Style FillGradientStyle
        {
            get
            {
                return (global::Windows.UI.Xaml.Style)GetValue(FillGradientStyleProperty);
            }
            set
            {
                SetValue(FillGradientStyleProperty, value);
            }
        }

        #endregion //FillGradientStyle

        #region StrokeGradientStyle

        public global::Windows.UI.Xaml.Style StrokeGradientStyle
        {
            get
            {
                return (global::Windows.UI.Xaml.Style)GetValue(StrokeGradientStyleProperty);
            }
            set
            {
                SetValue(StrokeGradientStyleProperty, value);
            }
        }

        #endregion //StrokeGradientStyle

        #region Fill

        public global::Windows.UI.Xaml.Media.Brush Fill
        {
            get
            {
                return (global::Windows.UI.Xaml.Media.Brush)GetValue(FillProperty);
            }
            set
            {
                SetValue(FillProperty, value);
            }
        }

        #endregion //Fill

        #endregion //Properties

        #region Event Handlers

        #region StrokeThickness
        private static void OnStrokeThicknessPropertyChanged(global::Windows.UI.Xaml.DependencyObject d, global::Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            var src = d as C1Ellipse;
            var oldValue = (global::Windows.UI.Xaml.Thickness)e.OldValue;
            src.OnStrokeThicknessChanged(oldValue);
        }
        #endregion //StrokeThickness

        #region Stroke
        private static void OnStrokePropertyChanged(global::Windows.UI.Xaml.DependencyObject d, global::Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            var src = d as C1Ellipse;
            var oldValue = (global::Windows.UI.Xaml.Media.Brush)e.OldValue;
            src.OnStrokeChanged(oldValue);
        }
        #endregion //Stroke

        #region Fill
        private static void OnFillPropertyChanged(global::Windows.UI.Xaml.DependencyObject d, global::Windows.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            var src = d as C1Ellipse;
            var oldValue = (global::Windows.UI.Xaml.Media.Brush)e.OldValue;
            src.OnFillChanged(oldValue);
        }
        #endregion //Fill

        #region PropertyChangedHandlers

        private void OnStrokeThicknessChanged(global::Windows.UI.Xaml.Thickness oldValue)
        {
            if (_elementEllipse != null)
            {
                _elementEllipse.StrokeThickness = StrokeThickness.Left;
            }
            LocateFillGradient();
        }

        private void OnStrokeChanged(global::Windows.UI.Xaml.Media.Brush oldValue)
        {
            if (_elementEllipse != null)
            {
                _elementEllipse.Stroke = Stroke;
                UpdateGradient(_elementEllipseStrokeGradient, Stroke);
            }
        }

        private void OnFillChanged(global::Windows.UI.Xaml.Media.Brush oldValue)
        {
            if (_elementEllipse != null)
            {
                _elementEllipse.Fill = Fill;
                UpdateGradient(_elementEllipseFillGradient, Fill);
            }

            LocateFillGradient();
        }

        private static void UpdateGradient(global::Windows.UI.Xaml.Shapes.Ellipse gradient, global::Windows.UI.Xaml.Media.Brush brush)
        {
            if (gradient != null)
            {
                bool visible = !((brush is global::Windows.UI.Xaml.Media.SolidColorBrush solidBrush && solidBrush.Color == global::Windows.UI.Colors.Transparent) || brush == null);
                gradient.SetValue(global::Windows.UI.Xaml.Controls.Control.VisibilityProperty, visible.ToVisibility());
            }
        }

        private void LocateFillGradient()
        {
            if (_elementEllipseFillGradient != null)
            {
                _elementEllipseFillGradient.Margin = new global::Windows.UI.Xaml.Thickness(this.StrokeThickness.Left);
            }
        }
        #endregion //PropertyChangedHandlers
        #endregion //Event Handlers
    }
}
namespace C1.Xaml.Gauge
{
    public enum C1GaugeAlignment
    {

        In,

        Out,

        Center
    }
    public enum C1GaugeAxis
    {
        X,
        Y
    }

    public enum KnobInteractionMode
    {
        Drag,
        Click,
        ClickOrDrag
    }

    public enum RangeValueBinding
    {

        None,

        From,

        To
    }
    public enum UpdateLayoutReason
    {
        AppearanceChanged,
        DefinitionChanged,
        TemplateChanged,
    }
}
namespace C1.Xaml.Gauge.C1_UWP_Gauge_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate object Activator();
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate void AddToCollection(object instance, object item);
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate void AddToDictionary(object instance, object key, object item);
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate object CreateFromStringMethod(string args);
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate object Getter(object instance);
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.17.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal delegate void Setter(object instance, object value);
}
