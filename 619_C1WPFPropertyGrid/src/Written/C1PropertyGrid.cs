// Written for the build from its callers (the editors' Create, ObjectEditor's nested grid, CollectionEditor and
// CollectionEditorControl, AdvancedEditor, MethodAttribute, the event data and collections of the part), after
// C1.WPF.Extended's grid (165_C1WPFExtended/src/C1PropertyGrid.cs): the property grid of C1.WPF.PropertyGrid. It
// lists the properties of its selected objects (PropertyGridItems), in category containers as its sort says, one
// PropertyBox a property group with the editor that supports it, and buttons for the object's methods (MethodBox);
// an edit writes the value back to the objects and raises ValueChanged. No template for it stands in any part: it
// builds its rows in code.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Accordion;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Lists and edits the properties of one or more objects.
    /// </summary>
    [LicenseProvider]
    public class C1PropertyGrid : ContentControl
    {
        private readonly StackPanel _properties = new StackPanel();
        private readonly StackPanel _methods = new StackPanel();
        private readonly List<PropertyBox> _propertyBoxes = new List<PropertyBox>();
        private bool _writing;
        private bool _settingSelectedObject;

        public C1PropertyGrid()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1PropertyGrid), this);
            SelectedObjects = new PropertyGridObjectCollection();
            PropertyAttributes = new PropertyGridAttributeCollection();
            MethodAttributes = new MethodAttributeCollection();
            AvailableEditors = new PropertyGridEditorsCollection();
            // the editors that come with the grid, the more particular first; ObjectEditor takes what no other does
            AvailableEditors.AddRange(new IPropertyGridEditor[]
            {
                new PasswordEditor(), new WidthEditor(), new HeightEditor(), new BoolEditor(), new NumericEditor(),
                new BrushEditor(), new ColorPaletteEditor(), new EnumEditor(), new FontFamilyEditor(), new FontStretchEditor(),
                new FontStyleEditor(), new FontWeightEditor(), new GridLengthEditor(), new UriEditor(), new ImageSourceEditor(),
                new DateEditor(), new DateTimeEditor(), new TimeEditor(), new StringEditor(),
                new CollectionEditor(), new ObjectEditor(),
            });
            SelectedObjects.CollectionChanged += (s, e) => { OnSelectedObjectsChanged(); };
            SelectedObjects.SelectedObjectsPropertyChanged += OnSelectedObjectsPropertyChanged;
            PropertyAttributes.CollectionChanged += (s, e) => Refresh();
            MethodAttributes.CollectionChanged += (s, e) => Refresh();
            Content = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Content = new StackPanel { Children = { _properties, _methods } },
            };
        }

        #region ** object model

        /// <summary>
        /// Gets the type whose properties and methods the grid lists for an object.
        /// </summary>
        internal static Type GetObjectType(object obj)
        {
            return obj.GetType();
        }

        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(C1PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((C1PropertyGrid)d).OnSelectedObjectChanged(e.NewValue)));

        /// <summary>
        /// Gets or sets the object whose properties the grid edits.
        /// </summary>
        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>
        /// Gets the objects whose shared properties the grid edits together.
        /// </summary>
        public PropertyGridObjectCollection SelectedObjects { get; private set; }

        /// <summary>
        /// Gets the attributes that define how properties are shown, or the only properties shown when
        /// <see cref="AutoGenerateProperties"/> is false.
        /// </summary>
        public PropertyGridAttributeCollection PropertyAttributes { get; private set; }

        /// <summary>
        /// Gets the attributes that define how methods are shown.
        /// </summary>
        public MethodAttributeCollection MethodAttributes { get; private set; }

        /// <summary>
        /// Gets the editors the grid chooses from, in order.
        /// </summary>
        public PropertyGridEditorsCollection AvailableEditors { get; private set; }

        /// <summary>
        /// Gets the rows the grid shows.
        /// </summary>
        public IReadOnlyList<PropertyBox> PropertyBoxes
        {
            get { return _propertyBoxes; }
        }

        public static readonly DependencyProperty AutoGeneratePropertiesProperty = Register(nameof(AutoGenerateProperties), true);
        public bool AutoGenerateProperties
        {
            get { return (bool)GetValue(AutoGeneratePropertiesProperty); }
            set { SetValue(AutoGeneratePropertiesProperty, value); }
        }

        public static readonly DependencyProperty AutoGenerateMethodsProperty = Register(nameof(AutoGenerateMethods), false);
        public bool AutoGenerateMethods
        {
            get { return (bool)GetValue(AutoGenerateMethodsProperty); }
            set { SetValue(AutoGenerateMethodsProperty, value); }
        }

        public static readonly DependencyProperty PropertySortProperty = Register(nameof(PropertySort), PropertySort.CategorizedAlphabetical);
        public PropertySort PropertySort
        {
            get { return (PropertySort)GetValue(PropertySortProperty); }
            set { SetValue(PropertySortProperty, value); }
        }

        public static readonly DependencyProperty DefaultCategoryNameProperty = Register(nameof(DefaultCategoryName), (string)null);
        /// <summary>
        /// Gets or sets the category of the properties that name none ("Miscellaneous" when not set).
        /// </summary>
        public string DefaultCategoryName
        {
            get { return (string)GetValue(DefaultCategoryNameProperty); }
            set { SetValue(DefaultCategoryNameProperty, value); }
        }

        public static readonly DependencyProperty ShowResetButtonProperty = Register(nameof(ShowResetButton), false);
        public bool ShowResetButton
        {
            get { return (bool)GetValue(ShowResetButtonProperty); }
            set { SetValue(ShowResetButtonProperty, value); }
        }

        #endregion

        #region ** editor appearance

        public static readonly DependencyProperty EditorBackgroundProperty = Register(nameof(EditorBackground), (Brush)null, false);
        public Brush EditorBackground
        {
            get { return (Brush)GetValue(EditorBackgroundProperty); }
            set { SetValue(EditorBackgroundProperty, value); }
        }

        public static readonly DependencyProperty EditorForegroundProperty = Register(nameof(EditorForeground), (Brush)null, false);
        public Brush EditorForeground
        {
            get { return (Brush)GetValue(EditorForegroundProperty); }
            set { SetValue(EditorForegroundProperty, value); }
        }

        public static readonly DependencyProperty EditorBorderBrushProperty = Register(nameof(EditorBorderBrush), (Brush)null, false);
        public Brush EditorBorderBrush
        {
            get { return (Brush)GetValue(EditorBorderBrushProperty); }
            set { SetValue(EditorBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty EditorBorderThicknessProperty = Register(nameof(EditorBorderThickness), new Thickness(1), false);
        public Thickness EditorBorderThickness
        {
            get { return (Thickness)GetValue(EditorBorderThicknessProperty); }
            set { SetValue(EditorBorderThicknessProperty, value); }
        }

        public static readonly DependencyProperty EditorPaddingProperty = Register(nameof(EditorPadding), new Thickness(2), false);
        public Thickness EditorPadding
        {
            get { return (Thickness)GetValue(EditorPaddingProperty); }
            set { SetValue(EditorPaddingProperty, value); }
        }

        public static readonly DependencyProperty EditorCornerRadiusProperty = Register(nameof(EditorCornerRadius), new CornerRadius(0), false);
        public CornerRadius EditorCornerRadius
        {
            get { return (CornerRadius)GetValue(EditorCornerRadiusProperty); }
            set { SetValue(EditorCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty PopupStyleProperty = Register(nameof(PopupStyle), (Style)null, false);
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        // a property of the grid; a change of one that shapes the rows lists them again
        private static DependencyProperty Register<T>(string name, T defaultValue, bool refresh = true)
        {
            return DependencyProperty.Register(name, typeof(T), typeof(C1PropertyGrid),
                new PropertyMetadata(defaultValue, refresh ? (d, e) => ((C1PropertyGrid)d).Refresh() : (PropertyChangedCallback)null));
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when a property of a selected object was edited in the grid.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Occurs before a row is added; a handler may cancel it.
        /// </summary>
        public event ChangingPropertyBoxEventHandler ChangingPropertyBox;

        /// <summary>
        /// Occurs when a row was added.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyBoxRendered;

        /// <summary>
        /// Occurs when a category container was added.
        /// </summary>
        public event CategoryContainerChangedEventHandler CategoryContainerRendered;

        #endregion

        #region ** listing

        private string EffectiveDefaultCategory
        {
            get { return string.IsNullOrEmpty(DefaultCategoryName) ? C1.WPF.PropertyGrid.Resources.Resources.Miscellaneous : DefaultCategoryName; }
        }

        private void OnSelectedObjectChanged(object value)
        {
            if (_settingSelectedObject) return;
            _settingSelectedObject = true;
            try
            {
                SelectedObjects.Clear();
                if (value != null)
                    SelectedObjects.Add(value);
            }
            finally
            {
                _settingSelectedObject = false;
            }
            Refresh();
        }

        private void OnSelectedObjectsChanged()
        {
            if (_settingSelectedObject) return;
            _settingSelectedObject = true;
            try
            {
                SelectedObject = SelectedObjects.Count > 0 ? SelectedObjects[0] : null;
            }
            finally
            {
                _settingSelectedObject = false;
            }
            Refresh();
        }

        /// <summary>
        /// Lists the properties and methods of the selected objects again.
        /// </summary>
        public void Refresh()
        {
            foreach (var box in _propertyBoxes)
            {
                box.DetachEditor();
                box.ValueChanged -= OnPropertyBoxValueChanged;
            }
            _propertyBoxes.Clear();
            _properties.Children.Clear();
            _methods.Children.Clear();
            if (SelectedObjects == null || SelectedObjects.Count == 0)
                return;

            var sort = PropertySort;
            var defaultCategory = EffectiveDefaultCategory;
            var groups = PropertyGridItems.GetGroups(SelectedObjects.ToList(), PropertyAttributes, AutoGenerateProperties, sort, defaultCategory);
            var categories = new Dictionary<string, Panel>();
            foreach (var group in groups)
            {
                var box = new PropertyBox(this, group);
                var changing = new ChangingPropertyBoxEventArgs(group.PropertyInfo, box);
                ChangingPropertyBox?.Invoke(this, changing);
                if (changing.Cancel) continue;

                var panel = (Panel)_properties;
                if (PropertyGridItems.IsCategorized(sort))
                {
                    var category = PropertyGridItems.GetCategory(group.Properties[0], defaultCategory);
                    if (!categories.TryGetValue(category, out panel))
                    {
                        panel = new StackPanel();
                        var expander = new C1Expander { Header = category, Content = panel, IsExpanded = true };
                        _properties.Children.Add(expander);
                        categories.Add(category, panel);
                        CategoryContainerRendered?.Invoke(this, new CategoryContainerChangedEventArgs(expander));
                    }
                }
                panel.Children.Add(box);
                box.AttachEditor();
                box.ValueChanged += OnPropertyBoxValueChanged;
                _propertyBoxes.Add(box);
                PropertyBoxRendered?.Invoke(this, new PropertyBoxChangedEventArgs(box));
            }

            foreach (var method in PropertyGridItems.GetMethodAttributes(SelectedObject, MethodAttributes, AutoGenerateMethods))
                _methods.Children.Add(new MethodBox { MethodAttribute = method });
        }

        // an edit in a row: the objects hold the value now
        private void OnPropertyBoxValueChanged(object sender, PropertyChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        // a selected object changed a property itself (or an edit changed others): its rows show the new values
        private void OnSelectedObjectsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_writing) return;
            _writing = true;
            try
            {
                foreach (var box in _propertyBoxes.Where(b => !b.IsWriting && (string.IsNullOrEmpty(e.PropertyName) || b.PropertyGroup.MemberName == e.PropertyName)))
                {
                    box.DetachEditor();
                    box.AttachEditor();
                }
            }
            finally
            {
                _writing = false;
            }
        }

        #endregion
    }
}
