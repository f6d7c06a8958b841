using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Automation.Peers;
using C1.WPF.Extended.PropertyGrid;
using C1.Util.Licensing;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Presents a simple and flexible way to view and edit the properties of an object.
    /// </summary>
    [TemplatePart(Name = C1PropertyGrid.PropertiesElementName, Type = typeof(ItemsControl))]
    [TemplatePart(Name = C1PropertyGrid.MethodsElementName, Type = typeof(ItemsControl))]
    [TemplatePart(Name = C1PropertyGrid.DescriptionElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = C1PropertyGrid.DescriptionAreaElementName, Type = typeof(Border))]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]

    [StyleTypedProperty(Property = "LabelStyle", StyleTargetType = typeof(TextBlock))]
    [StyleTypedProperty(Property = "CategoryContainerStyle", StyleTargetType = typeof(C1Expander))]
    [StyleTypedProperty(Property="ScrollBarStyle", StyleTargetType=typeof(ScrollBar))]
    [LicenseProvider]
    public class C1PropertyGrid : Control
    {
        internal const string PropertiesElementName = "Properties";
        internal const string MethodsElementName = "Methods";
        internal const string DescriptionElementName = "Description";
        internal const string DescriptionAreaElementName = "DescriptionArea";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PropertyGrid"/> class.
        /// </summary>
        public C1PropertyGrid()
        {
            // Both flags start true, so LabelWidthChanged and IsMouseOverChanged are raised from
            // the start.
            _throwLabelWidthChanged = true;
            _throwIsMouseOverChanged = true;
            DefaultStyleKey = typeof(C1PropertyGrid);
            // The initial visual state is applied without transitions, so the control does not
            // animate into place on first show.
            Loaded += (s, a) =>
            {
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
            };
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);
            };
            GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            LostFocus += new RoutedEventHandler(C1Control_LostFocus);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// When overridden in a derived class, returns <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> implementations for the automation infrastructure.
        /// </summary>
        /// <returns>The class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to return.</returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and cached. The base peer is used when the factory returns
            // null.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1PropertyGrid));
            }
            return _peer == null ? base.OnCreateAutomationPeer() : _peer;

        }

        #region Fields

        private AutomationPeer _peer;
        private int _propertyBoxesToLoad = 0;
        private int _methodBoxesToLoad = 0;
        private bool _isInnerDoingSetSelectObjects = false;
        private bool _isInnerDoingSetSelectObject = false;
        private Dictionary<string, C1Expander> _categories;
        internal bool _isLoaded;
        internal ItemsControl _elementProperties;
        internal ItemsControl _elementMethods;
        internal TextBlock _elementDescription;
        internal Border _elementDescriptionArea;
        private bool _throwLabelWidthChanged;
        private bool _throwIsMouseOverChanged;
        #endregion

        #region IC1PropertyGrid Members

        public List<ITypeEditorControl> AvailableEditors
        {
            get;
            internal set;
        }

        /// <summary>
        /// Event raised when the a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Occurs when the C1PropertyGrid has just created and added a new CategoryContainer.
        /// </summary>
        public event CategoryContainerChangedEventHandler CategoryContainerAdded;

        /// <summary>
        /// Occurs when the C1PropertyGrid has just removed a CategoryContainer.
        /// </summary>
        public event CategoryContainerChangedEventHandler CategoryContainerRemoved;

        /// <summary>
        /// Occurs when the C1PropertyGrid prior to adding a new PropertyBox which is used to edit the property value.
        /// </summary>
        public event ChangingPropertyBoxEventHandler AddingPropertyBox;

        /// <summary>
        /// Occurs when the C1PropertyGrid whenever adding a new PropertyBox which is used to edit the property value.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyBoxAdded;

        /// <summary>
        /// Occurs when the C1PropertyGrid whenever removing a new PropertyBox which is used to edit the property value.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyBoxRemoved;

        /// <summary>
        /// Occurs when all PropertyBoxes are loaded.
        /// </summary>
        public event EventHandler PropertyBoxesLoaded;

        /// <summary>
        /// Occurs when all MethodBoxes are loaded.
        /// </summary>
        public event EventHandler MethodBoxesLoaded;

        /// <summary>
        /// Occurs when all PropertyBoxes are loaded.
        /// </summary>
        [Obsolete("Please use PropertyBoxAdded or PropertyBoxesLoaded events.")]
        public event EventHandler PropertyBoxChanged;

        /// <summary>
        /// Occurs when all MethodBoxes are loaded.
        /// </summary>
        [Obsolete("Please use MethodBoxesLoaded events.")]
        public event EventHandler MethodBoxChanged;

        /// <summary>
        /// Occurs when the reset button of a PropertyBox is clicked.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyResetting;

        /// <summary>
        /// Occurs when the property value is reset to its default value.
        /// </summary>
        public event PropertyBoxChangedEventHandler PropertyReset;

        public Dictionary<string, C1Expander> CategoryContainers
        {
            get { return _categories; }
        }

        public Thickness EditorPadding
        {
            get { return (Thickness)GetValue(EditorPaddingProperty); }
            set { SetValue(EditorPaddingProperty, value); }
        }

        public Brush PropertyBorderBrush
        {
            get { return (Brush)GetValue(PropertyBorderBrushProperty); }
            set { SetValue(PropertyBorderBrushProperty, value); }
        }

        public Thickness PropertyBorderThickness
        {
            get { return (Thickness)GetValue(PropertyBorderThicknessProperty); }
            set { SetValue(PropertyBorderThicknessProperty, value); }
        }
        #endregion

        #region PropertyPresenter Methods

        public ITypeEditorControl GetEditorControl(string propertyName)
        {
            PropertyBox presenter = this[propertyName];
            return presenter != null ? presenter.CurrentEditor : null;
        }

        /// <summary>
        /// Gets label component;
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public TextBlock GetLabel(string propertyName)
        {
            PropertyBox box = this[propertyName];
            return box != null ? box.Label : null;
        }

        /// <summary>
        /// Gets the PropertyBox by PropertyName.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public PropertyBox this[string propertyName]
        {
            get
            {
                if (PropertyBoxes != null && PropertyBoxes.Count > 0)
                {
                    foreach (PropertyBox box in PropertyBoxes)
                    {
                        // The match is case-sensitive and ordinal. The first box with that member
                        // name wins.
                        if (box.PropertyAttribute.MemberName.Equals(propertyName))
                        {
                            return box;
                        }
                    }
                }
                return null;
            }
        }
        #endregion

        #region Initialize Methods

        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1PropertyGrid), this);

            AvailableEditors = new List<ITypeEditorControl>();
            // SelectedObjects is created and subscribed before anything else can set
            // SelectedObject, because OnSelectedObjectChanged reads it.
            SelectedObjects = new ObservableCollection<object>();
            AvailableEditors.Add(new BoolEditor());
            AvailableEditors.Add(new ColorEditor());
            AvailableEditors.Add(new BrushEditor());
            AvailableEditors.Add(new ColorPaletteEditor());
            AvailableEditors.Add(new EnumEditor());
            AvailableEditors.Add(new NumericEditor());
            AvailableEditors.Add(new StringEditor());
            AvailableEditors.Add(new ImageSourceEditor());
            AvailableEditors.Add(new UriEditor());
            AvailableEditors.Add(new CollectionEditor(this));
            SetValue(PropertyAttributesProperty, new ObservableCollection<PropertyAttribute>());
            SetValue(MethodAttributesProperty, new ObservableCollection<MethodAttribute>());
            MethodBoxes = new List<MethodBox>();
            PropertyBoxes = new List<PropertyBox>();

            // Any edit to either attribute collection rebuilds the whole grid.
            PropertyAttributes.CollectionChanged += (s, e) => Refresh();
            MethodAttributes.CollectionChanged += (s, e) => Refresh();
            // A new LabelWidth resets the desired label width stored on the grid to 0.
            LabelWidthChanged += (s, e) =>
            {
                this.SetValue(PropertyBox.DesiredLabelWidthProperty, 0d);
            };
            _categories = new Dictionary<string, C1Expander>();
        }
        #endregion

        #region Refresh Methods
        /// <summary>
        /// Keeps SelectedObject equal to the first item of SelectedObjects. Setting SelectedObject
        /// here would normally clear the list in OnSelectedObjectChanged.
        /// _isInnerDoingSetSelectObject stops that, so the multi-selection survives. For example,
        /// adding B to [A] keeps SelectedObject as A and rebuilds the grid for both objects.
        /// </summary>
        void SelectedObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                if (SelectedObjects.Count > 0 && (SelectedObject == null || SelectedObjects[0] != SelectedObject))
                {
                    _isInnerDoingSetSelectObject = true;
                    SelectedObject = SelectedObjects[0];
                    _isInnerDoingSetSelectObject = false;
                }
            }
            else
            {
                // A Reset (Clear) clears SelectedObject, except when the Clear was started by
                // OnSelectedObjectChanged itself, which _isInnerDoingSetSelectObjects marks.
                // Without that check, assigning a new SelectedObject would immediately null it
                // again.
                if (SelectedObject != null && !_isInnerDoingSetSelectObjects)
                {
                    _isInnerDoingSetSelectObject = true;
                    SelectedObject = null;
                    _isInnerDoingSetSelectObject = false;
                }
            }
            // Runs after every collection change. Adding several objects one by one therefore
            // rebuilds the grid once per add.
            Refresh();
        }

        /// <summary>
        /// Gets the PropertyBox with the given name. Returns <b>null</b> if no PropertyBox
        /// with the given name exists.
        /// </summary>
        /// <param name="propertyName">The name of the PropertyBox to get.</param>
        /// <returns>The PropertyBox with the given name.</returns>
        public PropertyBox GetPropertyPresenter(string propertyName)
        {
            return PropertyBoxes.FirstOrDefault(box => box.PropertyAttribute.MemberName.Equals(propertyName));
        }

        /// <summary>
        /// Gets the MethodBox with the given name. Returns <b>null</b> if no MethodBox
        /// with the given name exists.
        /// </summary>
        /// <param name="methodName">The name of the MethodBox to get.</param>
        /// <returns>The MethodBox with the given name.</returns>
        public MethodBox GetMethodPresenter(string methodName)
        {
            return MethodBoxes.FirstOrDefault((box => box.MethodAttribute.MemberName.Equals(methodName)));
        }

        private void OnSelectedObjectsChanged(object oldValue)
        {
            ObservableCollection<object> oldCollection = oldValue as ObservableCollection<object>;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(SelectedObjects_CollectionChanged);
            }
            if (SelectedObjects != null)
            {
                SelectedObjects.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectedObjects_CollectionChanged);
            }
            Refresh(true);
        }

        /// <summary>
        /// An external assignment to SelectedObject replaces the whole multi-selection with that
        /// one object. An assignment made from SelectedObjects_CollectionChanged leaves the list as
        /// it is.
        /// </summary>
        private void OnSelectedObjectChanged(object oldValue)
        {
            if (SelectedObjects.Count > 0)
            {
                _isInnerDoingSetSelectObjects = true;
                if (!_isInnerDoingSetSelectObject)
                {
                    SelectedObjects.Clear();
                }
                _isInnerDoingSetSelectObjects = false;
            }

            // Makes sure the list always contains the current SelectedObject, so Refresh, which
            // reads only SelectedObjects, sees it.
            if (SelectedObject != null && !SelectedObjects.Contains(SelectedObject))
            {
                SelectedObjects.Add(SelectedObject);
            }

            // Boxes are reused only when the old and new objects have exactly the same runtime
            // type. Switching between two instances of one class keeps the boxes; a change of
            // type, or to or from null, rebuilds everything.
            if (oldValue != null && SelectedObject != null && GetObjectType(oldValue).Equals(GetObjectType(SelectedObject)))
            {
                Refresh(false);
            }
            else
            {
                Refresh(true);
            }
        }

        private void OnPropertyAttributesChanged(ObservableCollection<PropertyAttribute> oldValue)
        {
            Refresh();
        }

        private void OnMethodAttributesChanged(ObservableCollection<MethodAttribute> oldValue)
        {
            Refresh();
        }

        private void OnAutoGeneratePropertiesChanged(bool oldValue)
        {
            Refresh();
        }

        private void OnAutoGenerateMethodsChanged(bool oldValue)
        {
            Refresh();
        }

        /// <summary>
        /// Panels can be set before the template exists. They are applied again from
        /// OnAfterApplyTemplate.
        /// </summary>
        private void OnPropertiesPanelChanged(ItemsPanelTemplate oldValue)
        {
            if (_isLoaded && PropertiesPanel != null)
            {
                _elementProperties.ItemsPanel = PropertiesPanel;
            }
        }

        private void OnMethodsPanelChanged(ItemsPanelTemplate oldValue)
        {
            if (_isLoaded && MethodsPanel != null)
            {
                _elementMethods.ItemsPanel = MethodsPanel;
            }
        }

        private void OnPropertySortChanged(PropertySort oldValue)
        {
            Refresh();
        }

        private void OnDefaultCategoryNameChanged(string oldValue)
        {
            Refresh();
        }

        /// <summary>
        /// This method is run after the ApplyTemplate method
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            Refresh();
            // Runs after Refresh has filled the sections, so the panel swap applies to the new
            // items.
            OnPropertiesPanelChanged(null);
            OnMethodsPanelChanged(null);
            OnShowDescriptionChanged(false);
        }

        private void Refresh()
        {
            Refresh(true);
        }

        /// <summary>
        /// Rebuilds or reuses the content for the current selection. With recreate true, every box,
        /// category container and load counter is discarded and built again, and removal events are
        /// raised for each. With recreate false, existing property boxes are kept and rebound to
        /// the new property groups, so a selection change between objects of the same type keeps
        /// the layout in place.
        /// </summary>
        private void Refresh(bool recreate)
        {
            // Runs before the early returns so every bound PropertyBox falls back to a zero
            // current label width. pBox_Loaded later sets the real width once all boxes of the new
            // batch have loaded.
            CurrentLabelWidth = 0d;
            // Nothing can be filled before OnApplyTemplate has found both parts.
            // OnAfterApplyTemplate calls Refresh again once they exist, so changes made earlier
            // are not lost.
            if (_elementProperties == null || _elementMethods == null) return;
            // With no selection, both sections and both box lists are emptied and the method
            // stops. This path raises no PropertyBoxRemoved or CategoryContainerRemoved events,
            // and _categories keeps its containers.
            if (SelectedObjects == null || SelectedObjects.Count < 1)
            {
                _elementProperties.Items.Clear();
                _elementMethods.Items.Clear();

                MethodBoxes.Clear();
                PropertyBoxes.Clear();
                return;
            }

            _elementMethods.Items.Clear();
            foreach (MethodBox box in MethodBoxes)
            {
                // Old method boxes may still raise Loaded after they leave the tree. Unhooking
                // them here stops those calls from decrementing the counter of the new batch.
                box.Loaded -= mBox_Loaded;
            }
            MethodBoxes.Clear();

            if (recreate)
            {
                _elementProperties.Items.Clear();
                foreach (PropertyBox box in PropertyBoxes)
                {
                    // Unhooks the grid's handlers first and then raises PropertyBoxRemoved, so
                    // listeners see a box that no longer reports back to the grid.
                    DetachPropertyBox(box);
                    OnPropertyBoxRemoved(box);
                }
                PropertyBoxes.Clear();

                foreach (C1Expander expander in _categories.Values)
                {
                    OnCategoryContainerRemoved(expander);
                }
                _categories.Clear();

                // Both counters are recomputed by RefreshProperties and RefreshMethods. Leftover
                // counts from an unfinished batch must not carry over.
                _propertyBoxesToLoad = 0;
                _methodBoxesToLoad = 0;
            }

            RefreshProperties(recreate);
            RefreshMethods();

            // A section with no items is collapsed, so an object without browsable methods shows
            // no empty methods area.
            _elementProperties.Visibility = _elementProperties.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            _elementMethods.Visibility = _elementMethods.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (_elementDescription != null)
            {
                // The focused box may have been replaced, so its description is cleared rather
                // than left stale.
                _elementDescription.Text = null;
            }
        }
        /// <summary>
        /// Throws for null, so callers pass only non-null objects.
        /// </summary>
        internal static Type GetObjectType(Object obj)
        {
            return obj.GetType();
        }

        /// <summary>
        /// Returns the object's public properties. When the object is a FrameworkElement with a
        /// logical parent, it also returns the attached properties set through the type descriptor,
        /// wrapped as AttachedPropertyInfo. Names starting with "C1" are always left out. When
        /// isCustomized is false, only attached properties owned by the parent's type or one of its
        /// base types are kept. For example, Grid.Row is listed for a child whose parent is a Grid.
        /// </summary>
        private PropertyInfo[] GetAllProperties(object obj, bool isCustomized)
        {
            PropertyInfo[] ojbPros = GetObjectType(obj).GetProperties();
            List<PropertyInfo> attachedPropInfos = new List<PropertyInfo>();
            FrameworkElement element = obj as FrameworkElement;
            if (element != null && element.Parent != null)
            {
                DependencyObject parent = element.Parent;
                Type parentType = parent.GetType();
                foreach (PropertyDescriptor pdp in TypeDescriptor.GetProperties(obj, new Attribute[] { new PropertyFilterAttribute(PropertyFilterOptions.All) }))
                {
                    DependencyPropertyDescriptor dependencyPropDesc = DependencyPropertyDescriptor.FromProperty(pdp);
                    if (dependencyPropDesc != null && dependencyPropDesc.IsAttached && !dependencyPropDesc.Name.StartsWith("C1"))
                    {
                        if (isCustomized || IsTypeEuqals(dependencyPropDesc.DependencyProperty.OwnerType, parent.GetType()))
                        {
                            attachedPropInfos.Add(new AttachedPropertyInfo(pdp));
                        }
                    }
                }
                return ojbPros.Concat(attachedPropInfos).ToArray();
            }
            // Without a logical parent, attached properties are never listed, even when set.
            return ojbPros;
        }

        /// <summary>
        /// True when ownerType is parentType or one of its base types. The loop ends when BaseType
        /// returns null past object.
        /// </summary>
        private bool IsTypeEuqals(Type ownerType, Type parentType)
        {
            while (parentType != null)
            {
                if (ownerType == parentType)
                {
                    return true;
                }
                parentType = parentType.BaseType;
            }
            return false;
        }

        /// <summary>
        /// In auto-generate mode, there is one PropertyAttribute per selected object per
        /// non-indexed property, and the user's PropertyAttributes are merged into them. Otherwise
        /// only properties whose names appear in PropertyAttributes are produced, so the user list
        /// acts as a whitelist. In both modes the results are then filtered, sorted and grouped.
        /// </summary>
        private void RefreshProperties(bool recreate)
        {
            IEnumerable<PropertyAttribute> properties = PropertyAttributes;
            if (AutoGenerateProperties)
            {
                if (SelectedObjects.Count > 0)
                {
                    properties = (from obj in SelectedObjects
                                  from info in GetAllProperties(obj, false)
                                  let a = new { obj, info }
                                  where a.info.GetIndexParameters().Length == 0
                                  select new PropertyAttribute(a.obj, a.info)).ToList();
                }
                MergeAttributes(properties, PropertyAttributes);
            }
            else
            {
                // This is a cross join of selected objects, their properties and the user
                // attributes. A name listed twice in PropertyAttributes yields two entries per
                // object, and MergeAttributes then pairs each with a different custom attribute.
                var infos = from obj in SelectedObjects
                            from info in GetAllProperties(obj, true)
                            let a = new { obj, info }
                            from prop in PropertyAttributes
                            let b = new { a, prop }
                            where b.a.info.GetIndexParameters().Length == 0 && b.a.info.Name == b.prop.MemberName
                            select new PropertyAttribute(b.a.obj, b.a.info);
                var customProp = infos.ToList();
                MergeAttributes(customProp, PropertyAttributes);
                properties = customProp;
            }

            if (properties != null)
            {
                // Filtering runs before sorting and grouping, so hidden or unresolvable members
                // never create a box.
                properties = properties.Where(PropertyAttributesFilter);
                switch (PropertySort)
                {
                    case PropertySort.Alphabetical:
                        properties = properties.OrderBy(pd => pd.DisplayName);
                        break;
                    case PropertySort.Categorized:
                        // Ordering by category happens only when at least one container exists.
                        // Otherwise the list keeps its incoming order in a flat layout.
                        if (CreateCategories(properties))
                            properties = properties.OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category);
                        break;
                    case PropertySort.CategorizedAlphabetical:
                        if (CreateCategories(properties))
                            properties = properties.OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category).ThenBy(pd => pd.DisplayName);
                        break;
                    case PropertySort.CategorizedCustom:
                        if (CreateCategories(properties))
                            properties = properties.OrderBy(pd => string.IsNullOrEmpty(pd.Category) ? DefaultCategoryName : pd.Category).ThenBy(pd => pd.DisplayIndex);
                        break;
                    case PropertySort.Custom:
                        // Custom still creates containers, so boxes go into their categories, but
                        // the order follows only DisplayIndex.
                        CreateCategories(properties);
                        properties = properties.OrderBy(pd => pd.DisplayIndex);
                        break;
                }

                // The number of groups is the number of boxes expected to load. pBox_Loaded counts
                // down from it.
                PropertyGroup[] groups = PropertyGroupHelper.CreateGroupsbyProperties(properties, SelectedObjects.Count);

                _propertyBoxesToLoad = groups.Length;

                foreach (PropertyGroup group in groups)
                {
                    PropertyBox pBox = null;
                    if (recreate)
                    {
                        pBox = new PropertyBox();

                        // AddingPropertyBox handlers may cancel. A cancelled group gets no box in
                        // the grid or in PropertyBoxes.
                        ChangingPropertyBoxEventArgs e = new ChangingPropertyBoxEventArgs(group.Properties[0].PropertyInfo, pBox);
                        OnAddingPropertyBox(e);
                        if (!e.Cancel)
                        {
                            AttachPropertyBox(pBox, group);

                            string category = string.IsNullOrEmpty(group.Category) ? DefaultCategoryName : group.Category;
                            C1Expander expander = null;

                            // A container joins the properties list only when its first box
                            // arrives, so categories with no visible property never appear. A box
                            // whose category has no container goes straight into the top-level
                            // list.
                            if (!string.IsNullOrEmpty(category) && _categories.TryGetValue(category, out expander))
                            {
                                ((ItemsControl)expander.Content).Items.Add(pBox);
                                if (!_elementProperties.Items.Contains(expander))
                                {
                                    _elementProperties.Items.Add(expander);
                                }
                            }
                            else
                            {
                                _elementProperties.Items.Add(pBox);
                            }
                            PropertyBoxes.Add(pBox);
                        }
                        else
                        {
                            _propertyBoxesToLoad--;
                        }
                    }
                    else
                    {
                        // Boxes are matched by member name. The editor is detached before the
                        // group is swapped and attached again afterwards, so it binds to the new
                        // objects.
                        pBox = this.PropertyBoxes.FirstOrDefault(pb => pb.PropertyGroup.MemberName.Equals(group.MemberName));
                        if (pBox != null)
                        {
                            pBox.DetachEditor();
                            pBox.PropertyGroup = group;
                            pBox.PropertyAttribute = group.Properties[0];
                            pBox.AttachEditor();
                        }
                    }
                    // These values are copied, not bound. Later changes to EditorPadding,
                    // PropertyBorderBrush or PropertyBorderThickness only reach boxes on the next
                    // Refresh.
                    if (pBox != null)
                    {
                        pBox.Padding = this.EditorPadding;
                        pBox.BorderBrush = this.PropertyBorderBrush;
                        pBox.BorderThickness = this.PropertyBorderThickness;
                    }
                    group.PropertyBox = pBox;
                }
            }
        }

        /// <summary>
        /// Width limits and the current label width are bound to the grid, so changing them on the
        /// grid updates every box at once. LabelStyle and AvailableEditors are assigned once, at
        /// creation.
        /// </summary>
        private void AttachPropertyBox(PropertyBox pBox, PropertyGroup group)
        {
            pBox.PropertyGroup = group;
            pBox.PropertyAttribute = group.Properties[0];
            pBox.AvailableEditors = AvailableEditors;
            pBox.LabelStyle = LabelStyle;
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.LabelWidthProperty, this, pg => pg.LabelWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.EditorWidthProperty, this, pg => pg.EditorWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.MinLabelWidthProperty, this, pg => pg.MinLabelWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.MinEditorWidthProperty, this, pg => pg.MinEditorWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.MaxLabelWidthProperty, this, pg => pg.MaxLabelWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.MaxEditorWidthProperty, this, pg => pg.MaxEditorWidth);
            pBox.SetBinding<C1PropertyGrid>(PropertyBox.CurrentLabelWidthProperty, this, pg => pg.CurrentLabelWidth);

            // The reset button is shown only when ShowResetButton is on and the group has a
            // non-null default value.
            if (group.Properties.Count > 0)
            {
                pBox.ShowResetButton = this.ShowResetButton && group.DefaultValue != null;
            }
            else
            {
                pBox.ShowResetButton = false;
            }
            pBox.ValueChanged += OnSOPropertyChanged;
            pBox.Loaded += pBox_Loaded;
            pBox.GotFocus += pBox_GotFocus;
            pBox.PropertyResetting += pBox_PropertyResetting;
            pBox.PropertyReset += pBox_PropertyReset;
        }

        /// <summary>
        /// Removes the value, load and focus handlers added in AttachPropertyBox before the box is
        /// dropped.
        /// </summary>
        private void DetachPropertyBox(PropertyBox pBox)
        {
            pBox.ValueChanged -= OnSOPropertyChanged;
            pBox.Loaded -= pBox_Loaded;
            pBox.GotFocus -= pBox_GotFocus;
        }

        /// <summary>
        /// Returns true when at least one category container was requested. With a non-empty
        /// DefaultCategoryName it is always true. If no property has a category and the default
        /// name is empty, it returns false and the grid stays flat.
        /// </summary>
        private bool CreateCategories(IEnumerable<PropertyAttribute> properties)
        {
            bool cre = false;
            var cats = properties.Where(pa => !string.IsNullOrEmpty(pa.Category));
            foreach (var pa in cats)
            {
                CreateCategoryContainer(pa.Category);
                cre = true;
            }
            if (!string.IsNullOrEmpty(DefaultCategoryName))
            {
                CreateCategoryContainer(DefaultCategoryName);
                cre = true;
            }
            return cre;
        }

        /// <summary>
        /// There is at most one container per category name, keyed by that name. Its content is an
        /// ItemsControl that uses PropertiesPanel when set. Its colours are bound to the grid's
        /// brushes, so restyling the grid restyles existing containers.
        /// </summary>
        private void CreateCategoryContainer(string categoryName)
        {
            if (!_categories.ContainsKey(categoryName))
            {
                C1Expander expander = new C1Expander();
                expander.Style = CategoryContainerStyle;
                ItemsControl ic = new ItemsControl();
                ic.IsTabStop = false;
                if (PropertiesPanel != null)
                {
                    ic.ItemsPanel = PropertiesPanel;
                }
                expander.Content = ic;
                expander.Header = categoryName;
                expander.IsExpanded = true;
                expander.SetBinding<C1PropertyGrid>(C1Expander.BackgroundProperty, this, pg => pg.Background);
                expander.SetBinding<C1PropertyGrid>(C1Expander.ForegroundProperty, this, pg => pg.Foreground);
                expander.SetBinding<C1PropertyGrid>(C1Expander.HeaderBackgroundProperty, this, pg => pg.CategoryBackground);
                expander.SetBinding<C1PropertyGrid>(C1Expander.HeaderForegroundProperty, this, pg => pg.CategoryForeground);
                expander.SetBinding<C1PropertyGrid>(C1Expander.BorderBrushProperty, this, pg => pg.BorderBrush);
                expander.SetBinding<C1PropertyGrid>(C1Expander.MouseOverBrushProperty, this, pg => pg.MouseOverBrush);
                expander.SetBinding<C1PropertyGrid>(C1Expander.ExpandedBackgroundProperty, this, pg => pg.PressedBrush);
                _categories.Add(categoryName, expander);
                OnCategoryContainerAdded(expander);
            }
        }

        /// <summary>
        /// Attached properties skip the member check because they are not CLR properties of the
        /// object. All other members must resolve as a property path on the selected object.
        /// </summary>
        private bool PropertyAttributesFilter(PropertyAttribute pd)
        {
            return pd != null
                && pd.Browsable
                && (pd.IsAttached || CheckMember(false, pd.MemberName));
        }

        /// <summary>
        /// Methods are listed only for SelectedObject. They are its own public instance methods,
        /// leaving out property accessors and event methods (IsSpecialName), and they are sorted by
        /// display name. Each MethodAttribute is pointed at SelectedObject before its box is built.
        /// </summary>
        private void RefreshMethods()
        {
            IEnumerable<MethodAttribute> methods = MethodAttributes;
            if (AutoGenerateMethods)
            {
                IEnumerable<MethodInfo> infos = GetObjectType(SelectedObject).GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(info => !info.IsSpecialName);
                methods = infos.Select(info => new MethodAttribute(SelectedObject, info)).ToList();
                MergeAttributes(methods.ToList(), MethodAttributes);
            }

            if (methods != null)
            {
                methods = methods.Where(MethodAttributesFilter).OrderBy(md => md.DisplayName);
                // This count lets mBox_Loaded raise MethodBoxesLoaded once, when the last box
                // loads.
                _methodBoxesToLoad = methods.Count();
                foreach (MethodAttribute method in methods)
                {
                    method.SelectedObject = SelectedObject;
                    MethodBox mBox = new MethodBox();
                    mBox.MethodAttribute = method;
                    mBox.Loaded += mBox_Loaded;
                    _elementMethods.Items.Add(mBox);
                    MethodBoxes.Add(mBox);
                }
            }
        }

        private bool MethodAttributesFilter(MethodAttribute md)
        {
            return md != null
                && md.Browsable
                && CheckMember(true, md.MemberName);
        }

        /// <summary>
        /// Each generated attribute takes the first custom attribute with the same member. With
        /// exactly one selected object and several custom entries of that name, each generated
        /// entry takes the next unused one. For example, custom entries W1 and W2 go to the first
        /// and second generated "Width" entries in order. With several objects, all matches take
        /// W1.
        /// </summary>
        private void MergeAttributes<TAttribute>(IEnumerable<TAttribute> main, IEnumerable<TAttribute> customAttributes)
            where TAttribute : MemberAttribute
        {
            if (main != null && customAttributes != null)
            {
                List<TAttribute> temps = new List<TAttribute>();

                foreach (TAttribute item in main)
                {
                    var property = customAttributes.Where(d => FindAttribute(d, item)).ToList();
                    TAttribute info = property.FirstOrDefault();
                    if (property.Count > 1 && SelectedObjects.Count == 1)
                    {
                        info = property.Where(a => !temps.Contains(a)).FirstOrDefault();
                        temps.Add(info);
                    }

                    item.Merge(info);
                }
            }
        }

        /// <summary>
        /// Property attributes match on member name alone. Method attributes must also have
        /// parameter lists of equal length with equal elements. A null list counts as length -1, so
        /// it matches only another null list.
        /// </summary>
        private bool FindAttribute<TAttribute>(TAttribute target, TAttribute current)
            where TAttribute : MemberAttribute
        {
            bool isEqual = false;
            if (target != null && current != null)
            {
                if (!target.MemberName.Equals(current.MemberName))
                {
                    isEqual = false;
                }
                else
                    if (typeof(TAttribute).Equals(typeof(PropertyAttribute)))
                    {
                        isEqual = true;
                    }
                    else
                    {
                        MethodAttribute mTarget = target as MethodAttribute;
                        MethodAttribute mCurrent = current as MethodAttribute;

                        int aLength = mTarget.Parameters == null ? -1 : mTarget.Parameters.Length;
                        int bLength = mCurrent.Parameters == null ? -1 : mCurrent.Parameters.Length;
                        isEqual = aLength == bLength;
                        if (isEqual && mCurrent.Parameters != null)
                        {
                            for (int i = 0; i < mCurrent.Parameters.Length; i++)
                            {
                                isEqual = isEqual && mCurrent.Parameters[i].Equals(mTarget.Parameters[i]);
                            }
                        }
                    }
            }
            return isEqual;
        }

        /// <summary>
        /// Only the first non-null selected object decides; later objects are never checked. When
        /// the list is empty, SelectedObject is used. If there are no non-null objects, the result
        /// is false. Methods are matched by name among all public methods, including inherited
        /// ones, so overloads are not told apart.
        /// </summary>
        private bool CheckMember(bool isMethod, string name)
        {
            if (SelectedObjects.Count > 0)
            {
                for (int i = 0; i < SelectedObjects.Count; i++)
                {
                    if (SelectedObjects[i] != null)
                    {
                        Type objType = GetObjectType(SelectedObjects[i]);
                        if (isMethod)
                        {
                            if (objType.GetMethods() != null)
                            {
                                return objType.GetMethods().Select(mi => mi.Name).Contains(name);
                            }
                        }
                        else
                        {
                            return CheckPropertyPath(objType, name);
                        }
                    }
                }
            }
            else
                if (SelectedObject != null)
                {
                    Type objType = GetObjectType(SelectedObject);
                    if (isMethod)
                    {
                        if (objType.GetMethods() != null)
                        {
                            return objType.GetMethods().Select(mi => mi.Name).Contains(name);
                        }
                    }
                    else
                    {
                        return CheckPropertyPath(objType, name);
                    }

                }
            return false;
        }


        /// <summary>
        /// Resolves a dotted path one segment at a time against declared property types. For
        /// example, "Font.Size" finds Font on the target type and then Size on Font's property
        /// type. A null type or an empty path is false.
        /// </summary>
        private bool CheckPropertyPath(Type target, string path)
        {
            if (target == null || string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.Contains("."))
            {
                string currentPath = path.Substring(0, path.IndexOf('.'));
                PropertyInfo tempInfo = target.GetProperties().FirstOrDefault(pi => pi.Name.Equals(currentPath));

                return tempInfo != null && CheckPropertyPath(tempInfo.PropertyType, path.Substring(path.IndexOf('.') + 1));

            }
            PropertyInfo info = target.GetProperties().FirstOrDefault(pi => pi.Name.Equals(path));

            return info != null;
        }

        /// <summary>
        /// Handles the Loaded event of the SOPropertyBox control. Used to get the max desiredLabelWidth.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private double _tempDesiredLabelWidth;
        /// <summary>
        /// Tracks the widest desired label among loading boxes. When the count reaches zero, it
        /// pushes that width to CurrentLabelWidth, which every box is bound to, and raises the
        /// loaded events once. The guard stops boxes that reload later, such as after being
        /// re-added to the tree, from raising the events again.
        /// </summary>
        private void pBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (_propertyBoxesToLoad > 0)
            {
                var box = (PropertyBox)sender;
                if (box.DesiredLabelWidth > _tempDesiredLabelWidth)
                {
                    _tempDesiredLabelWidth = box.DesiredLabelWidth;
                }
                OnPropertyBoxAdded(box);
                _propertyBoxesToLoad--;
                if (_propertyBoxesToLoad == 0)
                {
                    this.CurrentLabelWidth = _tempDesiredLabelWidth;
                    OnPropertyBoxesLoaded();
                    OnPropertyBoxChanged();
                }
            }
        }

        /// <summary>
        /// Raises MethodBoxesLoaded and the obsolete MethodBoxChanged when the count reaches
        /// exactly zero.
        /// </summary>
        private void mBox_Loaded(object sender, RoutedEventArgs e)
        {
            _methodBoxesToLoad--;
            if (_methodBoxesToLoad == 0)
            {
                OnMethodBoxesLoaded();
                OnMethodBoxChanged();
            }
        }

        /// <summary>
        /// Shows the description of the box that received focus, when the template has a
        /// description part.
        /// </summary>
        private void pBox_GotFocus(object sender, RoutedEventArgs e)
        {
            PropertyBox box = sender as PropertyBox;
            if (_elementDescription != null)
            {
                _elementDescription.Text = box.PropertyAttribute.Description;
            }
        }

        private void pBox_PropertyReset(object sender, PropertyBoxChangedEventArgs e)
        {
            if (PropertyReset != null)
            {
                PropertyReset(this, e);
            }
        }

        private void pBox_PropertyResetting(object sender, PropertyBoxChangedEventArgs e)
        {
            if (PropertyResetting != null)
            {
                PropertyResetting(this, e);
            }
        }

        /// <summary>
        /// Applies only after a successful template load. OnAfterApplyTemplate calls it again to
        /// set the initial state.
        /// </summary>
        private void OnShowDescriptionChanged(bool oldValue)
        {
            if (_isLoaded && _elementDescriptionArea != null)
            {
                _elementDescriptionArea.Visibility = ShowDescription ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Re-evaluates every existing box, keeping the rule that a null default value means no
        /// reset button.
        /// </summary>
        private void OnShowResetButtonChanged(bool oldValue)
        {
            if (PropertyBoxes.Count > 0)
            {
                foreach (PropertyBox pBox in PropertyBoxes)
                {
                    pBox.ShowResetButton = this.ShowResetButton && pBox.PropertyAttribute.DefaultValue != null;
                }
            }
        }
        #endregion

        #region Event Methods
        private void OnSOPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, args);
            }
        }

        private void OnMethodBoxChanged()
        {
            if (MethodBoxChanged != null)
            {
                MethodBoxChanged(this, new EventArgs());
            }
        }

        private void OnPropertyBoxChanged()
        {
            if (PropertyBoxChanged != null)
            {
                PropertyBoxChanged(this, new EventArgs());
            }
        }

        private void OnMethodBoxesLoaded()
        {
            if (MethodBoxesLoaded != null)
            {
                MethodBoxesLoaded(this, new EventArgs());
            }
        }

        private void OnPropertyBoxesLoaded()
        {
            if (PropertyBoxesLoaded != null)
            {
                PropertyBoxesLoaded(this, new EventArgs());
            }
        }

        private void OnAddingPropertyBox(ChangingPropertyBoxEventArgs e)
        {
            if (AddingPropertyBox != null)
            {
                AddingPropertyBox(this, e);
            }
        }

        private void OnPropertyBoxAdded(PropertyBox propertyBox)
        {
            if (PropertyBoxAdded != null)
            {
                PropertyBoxAdded(this, new PropertyBoxChangedEventArgs(propertyBox));
            }
        }

        private void OnPropertyBoxRemoved(PropertyBox propertyBox)
        {
            if (PropertyBoxRemoved != null)
            {
                PropertyBoxRemoved(this, new PropertyBoxChangedEventArgs(propertyBox));
            }
        }

        private void OnCategoryContainerAdded(C1Expander categoryContainer)
        {
            if (CategoryContainerAdded != null)
            {
                CategoryContainerAdded(this, new CategoryContainerChangedEventArgs(categoryContainer));
            }
        }

        private void OnCategoryContainerRemoved(C1Expander categoryContainer)
        {
            if (CategoryContainerRemoved != null)
            {
                CategoryContainerRemoved(this, new CategoryContainerChangedEventArgs(categoryContainer));
            }
        }
        #endregion

        #region Statemanager
        /// <summary>
        /// Change to the correct visual state for the control.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
            }
            if (!IsEnabled)
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
            if ((IsEnabled && !IsMouseOver && !ForceMouseOver))
            {
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
        }

        /// <summary>
        ///  Change to the correct visual state for the control.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (this.IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            if (!this.IsFocused)
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SelectedObject of the control used to view and edit the properties of the object passed in.
        /// </summary>
        /// <value>The object to which the C1PropertyGrid is bound.</value>
        /// <remarks>
        /// <para>
        /// You can also use the SelectedObjects property to perform multiobject
        /// editing of any writable properties that are common to all of the objects 
        /// passed in. At the same time, edit it more, SelectedObjects is not recommanded.
        /// </para>
        /// <para>
        /// When you use the SelectedObject property, the default expander control
        /// is populated in the categorized or noncategorized view mode based on
        /// either the CategoryAttribute property attribute values that are specified for the
        /// selected object. You can also use a TypeConverter for conversions.
        /// </para>
        /// <para>
        /// To change the view modes at design time, set the PropertySort
        /// property of the C1PropertyGrid.
        /// </para>
        /// <para>
        /// To obtain the property grid to call the methods of an object, the
        /// method must have no output parameters and either no input
        /// parameters or the MethodInvoker delegate signature.
        /// </para>
        /// </remarks>
        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }
        /// <summary>
        /// The callback relies on d being a C1PropertyGrid, which holds because the property is
        /// registered only on this type.
        /// </summary>
        private static void OnSelectedObjectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            object oldValue = e.OldValue;
            source.OnSelectedObjectChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the collection of PropertyAttributes for the PropertyGrid.
        /// </summary>
        /// <value>A PropertyAttributeCollection.</value>
        public ObservableCollection<PropertyAttribute> PropertyAttributes
        {
            get { return (ObservableCollection<PropertyAttribute>)GetValue(PropertyAttributesProperty); }
        }
        private static void OnPropertyAttributesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            ObservableCollection<PropertyAttribute> oldValue = e.OldValue as ObservableCollection<PropertyAttribute>;
            source.OnPropertyAttributesChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the collection of MethodAttributes for the PropertyGrid.
        /// </summary>
        /// <value>A MethodAttributeCollection.</value>
        public ObservableCollection<MethodAttribute> MethodAttributes
        {
            get { return (ObservableCollection<MethodAttribute>)GetValue(MethodAttributesProperty); }
        }
        private static void OnMethodAttributesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            ObservableCollection<MethodAttribute> oldValue = e.OldValue as ObservableCollection<MethodAttribute>;
            source.OnMethodAttributesChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether PropertyAttributes are generated automatically. 
        /// </summary>
        /// <value><c>True</c> if the C1PropertyGrid automatically generates the properties for the object passed in; <c>false</c> if you add them manually.</value>
        /// <remarks>Manually make properties and merge with automatically generated properties when you want more edit the properties.</remarks>
        public bool AutoGenerateProperties
        {
            get { return (bool)GetValue(AutoGeneratePropertiesProperty); }
            set { SetValue(AutoGeneratePropertiesProperty, value); }
        }
        private static void OnAutoGeneratePropertiesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            bool oldValue = (bool)e.OldValue;
            source.OnAutoGeneratePropertiesChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether MethodAttributes are generated automatically. 
        /// </summary>
        /// <value><c>True</c> if the C1PropertyGrid automatically generates the methods for the object passed in; <c>false</c> if you add them manually.</value>
        /// <remarks>Manually make methods and merge with automatically generated methods when you want more edit the properties.</remarks>
        public bool AutoGenerateMethods
        {
            get { return (bool)GetValue(AutoGenerateMethodsProperty); }
            set { SetValue(AutoGenerateMethodsProperty, value); }
        }
        private static void OnAutoGenerateMethodsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            bool oldValue = (bool)e.OldValue;
            source.OnAutoGenerateMethodsChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the layout panel for the Methods section. 
        /// </summary>
        /// <value>An <see cref="T:System.Windows.Controls.ItemsPanelTemplate"/> defining the panel that is used to display the Methods section.</value>
        public ItemsPanelTemplate MethodsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(MethodsPanelProperty); }
            set { SetValue(MethodsPanelProperty, value); }
        }
        private static void OnMethodsPanelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            ItemsPanelTemplate oldValue = e.OldValue as ItemsPanelTemplate;
            source.OnMethodsPanelChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the layout panel for the Properties section.
        /// </summary>
        /// <value>An <see cref="T:System.Windows.Controls.ItemsPanelTemplate"/> defining the panel that is used to display the Properties section (CategoryConainers and PropertyBoxes).</value>
        public ItemsPanelTemplate PropertiesPanel
        {
            get { return (ItemsPanelTemplate)GetValue(PropertiesPanelProperty); }
            set { SetValue(PropertiesPanelProperty, value); }
        }
        private static void OnPropertiesPanelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            ItemsPanelTemplate oldValue = e.OldValue as ItemsPanelTemplate;
            source.OnPropertiesPanelChanged(oldValue);
        }

        /// <summary>
        /// Gets a list of PropertyBoxes that are currently being used to display the properties of the SelectedObject.
        /// </summary>
        /// <value>A collection that contains the child PropertyBoxes for the C1PropertyGrid.</value>
        public List<PropertyBox> PropertyBoxes
        {
            get { return (List<PropertyBox>)GetValue(PropertyBoxesProperty); }
            private set { SetValue(PropertyBoxesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a list of MethodBoxes that are currently being used to display the methods of the SelectedObject's class in a categorized view.
        /// </summary>
        /// <value>A collection that contains the child MethodBoxes</value>
        public List<MethodBox> MethodBoxes
        {
            get { return (List<MethodBox>)GetValue(MethodBoxesProperty); }
            private set { SetValue(MethodBoxesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value label width.
        /// </summary>
        /// <value>The value label width.</value>
        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        /// <summary>
        /// Occurs when the value label width is changed
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<double>> LabelWidthChanged;

        private static void OnLabelWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            if (source.LabelWidthChanged != null && source._throwLabelWidthChanged)
            {
                source.LabelWidthChanged(source, new PropertyChangedEventArgs<double>() { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
            }
        }

        /// <summary>
        /// Gets or sets the width of the editor.
        /// </summary>
        /// <value>The width of the editor.</value>
        public double EditorWidth
        {
            get { return (double)GetValue(EditorWidthProperty); }
            set { SetValue(EditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets the label style.
        /// </summary>
        /// <value>The label style.</value>
        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        /// <summary>
        /// Gets the categorycontainer style.
        /// </summary>
        /// <value>The categorycontainer style.</value>
        public Style CategoryContainerStyle
        {
            get { return (Style)GetValue(CategoryContainerStyleProperty); }
            set { SetValue(CategoryContainerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Propertyname sorted display properties.
        /// </summary>
        /// <value>The Propertyname sorted display properties.</value>
        public PropertySort PropertySort
        {
            get { return (PropertySort)GetValue(PropertySortProperty); }
            set { SetValue(PropertySortProperty, value); }
        }
        private static void OnPropertySortPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            PropertySort oldValue = (PropertySort)e.OldValue;
            source.OnPropertySortChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the default category display in CategorizedProperties.(Optional)
        /// </summary>
        /// <value>The default category name.</value>
        public string DefaultCategoryName
        {
            get { return (string)GetValue(DefaultCategoryNameProperty); }
            set { SetValue(DefaultCategoryNameProperty, value); }
        }
        private static void OnDefaultCategoryNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            string oldValue = (string)e.OldValue;
            source.OnDefaultCategoryNameChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PropertyGrid displays a description pane based on the DescriptionAttribute for the property that is currently selected in the grid. 
        /// </summary>
        /// <value><c>True</c> if a description pane is displayed; otherwise, <c>false</c>. The default is <c>false</c>.</value>
        public bool ShowDescription
        {
            get { return (bool)GetValue(ShowDescriptionProperty); }
            set { SetValue(ShowDescriptionProperty, value); }
        }
        private static void OnShowDescriptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            bool oldValue = (bool)e.OldValue;
            source.OnShowDescriptionChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PropertyGrid displays a reset button for properties for which a default value is defined and which are not currently set to the default value.
        /// </summary>
        /// <value><c>True</c> if it is displayed; otherwise, <c>false</c>.</value>
        public bool ShowResetButton
        {
            get { return (bool)GetValue(ShowResetButtonProperty); }
            set { SetValue(ShowResetButtonProperty, value); }
        }
        private static void OnShowResetButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            bool oldValue = (bool)e.OldValue;
            source.OnShowResetButtonChanged(oldValue);
        }

        internal double CurrentLabelWidth
        {
            get { return (double)GetValue(CurrentLabelWidthProperty); }
            set { SetValue(CurrentLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the label.
        /// </summary>
        /// <value>The minimum width of the label.</value>
        public double MinLabelWidth
        {
            get { return (double)GetValue(MinLabelWidthProperty); }
            set { SetValue(MinLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum width of the editor.
        /// </summary>
        /// <value>The minimum width of the editor.</value>
        public double MinEditorWidth
        {
            get { return (double)GetValue(MinEditorWidthProperty); }
            set { SetValue(MinEditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum width of the label.
        /// </summary>
        /// <value>The maximum width of the label.</value>
        public double MaxLabelWidth
        {
            get { return (double)GetValue(MaxLabelWidthProperty); }
            set { SetValue(MaxLabelWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum width of the editor.
        /// </summary>
        /// <value>The maximum width of the editor.</value>
        public double MaxEditorWidth
        {
            get { return (double)GetValue(MaxEditorWidthProperty); }
            set { SetValue(MaxEditorWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scrollbar style.
        /// </summary>
        /// <value>The scrollbar style.</value>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of selected objects.
        /// </summary>
        /// <value>The collection of selected objects.</value>
        public ObservableCollection<object> SelectedObjects
        {
            get { return (ObservableCollection<object>)GetValue(SelectedObjectsProperty); }
            set { SetValue(SelectedObjectsProperty, value); }
        }
        private static void OnSelectedObjectsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            ObservableCollection<object> oldValue = (ObservableCollection<object>)e.OldValue;
            source.OnSelectedObjectsChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the visibility of focus cues. 
        /// </summary>
        /// <value>The visibility of focus cues.</value>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of disabled cues. 
        /// </summary>
        /// <value>The visibility of disabled cues.</value>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of IsMouseOver changed
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            if (source.IsMouseOverChanged != null && source._throwIsMouseOverChanged)
            {
                source.IsMouseOverChanged(source, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }
            source.ChangeVisualStateCommon(true);
        }

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }
        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            source.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Gets a value indicating whether the control has input focus. Read-only.
        /// </summary>
        /// <value><c>True</c> if the control has focus; otherwise, <c>false</c>.</value>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1PropertyGrid source = d as C1PropertyGrid;
            source.ChangeVisualStateFocus(true);
        }

        /// <summary>
        /// Gets or sets the brush that should be used for the background of the C1Expander when the mouse pointer hovers over it.
        /// </summary>
        /// <value>The brush that is used for the background of the C1Expander control when the mouse pointer hovers over it.</value>
        /// <remark>Users can get or set the value only via XAML.</remark>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that should be used for the background of the C1Expander when it is pressed.
        /// </summary>
        /// <value>The brush that is used for the background of the C1Expander control when it is pressed.</value>
        /// <remark>Users can get or set the value only via XAML.</remark>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that should be used for the background of the header.
        /// </summary>
        /// <value>The brush that should be used for the background of the header.</value>
        /// <remark>Users can get or set the value only via XAML.</remark>
        public Brush CategoryBackground
        {
            get { return (Brush)GetValue(CategoryBackgroundProperty); }
            set { SetValue(CategoryBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that should be used for the foreground of the header.
        /// </summary>
        /// <value>The brush that should be used for the foreground of the header.</value>
        /// <remark>Users can get or set the value only via XAML.</remark>
        public Brush CategoryForeground
        {
            get { return (Brush)GetValue(CategoryForegroundProperty); }
            set { SetValue(CategoryForegroundProperty, value); }
        }

        #endregion

        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        #region Template

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Methods is the only required part; the others may be missing. A required part that
            // is missing throws at run time but not in the designer. A null Template returns
            // quietly with _isLoaded false.
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Set before the part lookups and cleared again if any error text was collected.
            _isLoaded = true;
            _elementProperties = GetTemplateChild<ItemsControl>(PropertiesElementName, false, ref errors);
            _elementMethods = GetTemplateChild<ItemsControl>(MethodsElementName, true, ref errors);
            _elementDescription = GetTemplateChild<TextBlock>(DescriptionElementName, false, ref errors);
            _elementDescriptionArea = GetTemplateChild<Border>(DescriptionAreaElementName, false, ref errors);
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1PropertyGrid.\nDetails: {0}", errors));
                }
            }
            else
            {
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                // Runs only after all parts are stored, because Refresh needs _elementProperties
                // and _elementMethods.
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Collects missing or mistyped parts into errors instead of throwing, so every problem is
        /// reported in one message.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Invoked whenever the effective value of any dependency property on this element has been updated.
        /// </summary>
        /// <param name="e">The event data that describes the property that changed.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsMouseOver is read-only on UIElement, so its changes are caught here to raise
            // IsMouseOverChanged and update the visual state.
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsMouseOverProperty)
            {
                OnIsMouseOverPropertyChanged(this, e);
            }
        }
        #endregion

        #region Style Property

        /// <summary>
        /// Identifies the <see cref="EditorPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorPaddingProperty =
            DependencyProperty.Register(
                "EditorPadding",
                typeof(Thickness),
                typeof(C1PropertyGrid),
                null
                );

        /// <summary>
        /// Identifies the <see cref="PropertyBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyBorderBrushProperty =
            DependencyProperty.Register(
                "PropertyBorderBrush",
                typeof(Brush),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new SolidColorBrush() { Color = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFDCDCDC") })
                );

        /// <summary>
        /// Identifies the <see cref="PropertyBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyBorderThicknessProperty =
            DependencyProperty.Register(
                "PropertyBorderThickness",
                typeof(Thickness),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new Thickness() { Top = 0, Left = 0, Bottom = 1, Right = 0 }
                ));
        #endregion

        #region DependencyProperty

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.SelectedObject"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(
                "SelectedObject",
                typeof(object),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnSelectedObjectPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.PropertyAttributes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyAttributesProperty =
            DependencyProperty.Register(
                "PropertyAttributes",
                typeof(ObservableCollection<PropertyAttribute>),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertyAttributesPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MethodAttributes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MethodAttributesProperty =
            DependencyProperty.Register(
                "MethodAttributes",
                typeof(ObservableCollection<MethodAttribute>),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnMethodAttributesPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="AutoGenerateProperties"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGeneratePropertiesProperty =
            DependencyProperty.Register(
                "AutoGenerateProperties",
                typeof(bool),
                typeof(C1PropertyGrid),
                new PropertyMetadata(true, new PropertyChangedCallback(OnAutoGeneratePropertiesPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.AutoGenerateMethods"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateMethodsProperty =
            DependencyProperty.Register(
                "AutoGenerateMethods",
                typeof(bool),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnAutoGenerateMethodsPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MethodsPanel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MethodsPanelProperty =
            DependencyProperty.Register(
                "MethodsPanel",
                typeof(ItemsPanelTemplate),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnMethodsPanelPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.PropertiesPanel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertiesPanelProperty =
            DependencyProperty.Register(
                "PropertiesPanel",
                typeof(ItemsPanelTemplate),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnPropertiesPanelPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.PropertyBoxes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyBoxesProperty =
            DependencyProperty.Register(
                "PropertyBoxes",
                typeof(List<PropertyBox>),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MethodBoxes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MethodBoxesProperty =
            DependencyProperty.Register(
                "MethodBoxes",
                typeof(List<MethodBox>),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.LabelWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty =
            DependencyProperty.Register(
                "LabelWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnLabelWidthPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.EditorWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorWidthProperty =
            DependencyProperty.Register(
                "EditorWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.LabelStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register(
                "LabelStyle",
                typeof(Style),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.CategoryContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CategoryContainerStyleProperty =
            DependencyProperty.Register(
                "CategoryContainerStyle",
                typeof(Style),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.PropertySort"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertySortProperty =
            DependencyProperty.Register(
                "PropertySort",
                typeof(PropertySort),
                typeof(C1PropertyGrid),
                new PropertyMetadata(PropertySort.CategorizedAlphabetical, new PropertyChangedCallback(OnPropertySortPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.DefaultCategoryName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultCategoryNameProperty =
            DependencyProperty.Register(
                "DefaultCategoryName",
                typeof(string),
                typeof(C1PropertyGrid),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnDefaultCategoryNamePropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.ShowDescription"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowDescriptionProperty =
            DependencyProperty.Register(
                "ShowDescription",
                typeof(bool),
                typeof(C1PropertyGrid),
                new PropertyMetadata(false, new PropertyChangedCallback(OnShowDescriptionPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.ShowResetButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowResetButtonProperty =
            DependencyProperty.Register(
                "ShowResetButton",
                typeof(bool),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnShowResetButtonPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.CurrentLabelWidth"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty CurrentLabelWidthProperty =
            DependencyProperty.Register(
                "CurrentLabelWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MinLabelWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLabelWidthProperty =
            DependencyProperty.Register(
                "MinLabelWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MinEditorWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinEditorWidthProperty =
            DependencyProperty.Register(
                "MinEditorWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MaxLabelWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLabelWidthProperty =
            DependencyProperty.Register(
                "MaxLabelWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.MaxEditorWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxEditorWidthProperty =
            DependencyProperty.Register(
                "MaxEditorWidth",
                typeof(double),
                typeof(C1PropertyGrid),
                new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.ScrollBarStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
            DependencyProperty.Register(
                "ScrollBarStyle",
                typeof(Style),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.SelectedObjects"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectsProperty =
            DependencyProperty.Register(
                "SelectedObjects",
                typeof(ObservableCollection<object>),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnSelectedObjectsPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register(
                "FocusCuesVisibility",
                typeof(Visibility),
                typeof(C1PropertyGrid),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register(
                "DisabledCuesVisibility",
                typeof(Visibility),
                typeof(C1PropertyGrid),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
                "ForceMouseOver",
                typeof(bool),
                typeof(C1PropertyGrid),
                new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.IsFocused"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register(
                                    "IsFocused",
                                    typeof(bool),
                                    typeof(C1PropertyGrid),
                                    new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
                "MouseOverBrush",
                typeof(Brush),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register(
                "PressedBrush",
                typeof(Brush),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.CategoryBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CategoryBackgroundProperty =
            DependencyProperty.Register(
                "CategoryBackground",
                typeof(Brush),
                typeof(C1PropertyGrid),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.Extended.C1PropertyGrid.CategoryForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CategoryForegroundProperty =
            DependencyProperty.Register(
                "CategoryForeground",
                typeof(Brush),
                typeof(C1PropertyGrid),
                null);
        #endregion
    }
}
