using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using System.Collections.ObjectModel;
using Windows.UI.Xaml.Shapes;
using System.Reflection;

namespace C1.Xaml.OrgChart
{
    /// <summary>
    /// Represents an Organization chart, which is a hierarchical representation of an organization in terms of staff positions and their relationships to each other.
    /// </summary>
    /// <remarks>
    /// <para>Parent nodes (headers) can be specified by setting the <see cref="Header"/> property of the <see cref="C1OrgChart"/> control.</para>
    /// <para>You can specify child nodes in two ways:</para>
    /// <list type="number">
    /// <item>
    /// <description>Set the <see cref="Header"/> property of the C1OrgChart control and reference a hierarchical data collection in the ItemsSource property:</description>
    /// <code>
    /// orgChart.Header = header;
    /// orgChart.ItemsSource = dataItemsource;
    /// </code>
    /// </item>
    /// <item>
    /// <description>
    /// Similar to the first option, you can set the <see cref="Header"/> property of the <see cref="C1OrgChart"/> control and provide a <see cref="C1HierarchicalDataTemplate"/> object as a template for the header. 
    /// This object in turn has its own template which can be optionally used as an item template for the child <see cref="C1OrgChart"/> controls. 
    /// The <see cref="C1HierarchicalDataTemplate.ItemsSource"/> property of the outer <see cref="C1HierarchicalDataTemplate"/> can reference a hierarchical data collection to fill the ItemsSource property of this C1OrgChart element:
    /// <code>
    /// orgChart.Header = header;
    /// orgChart.ItemTemplate = new C1HierarchicalDataTemplate() {
    ///     ItemsSource = new Binding() { Path=new PropertyPath("Employees") },
    ///     Template = new DataTemplate() { ... }
    /// }
    /// </code>
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    [TemplatePart(Name = "_gRoot", Type = typeof(Grid))]
    public class C1OrgChart : ItemsControl
    {
        #region Fields
        private static DependencyProperty MyHorzContAlignProperty = DependencyProperty.Register("MyHorzContAlign", typeof(HorizontalAlignment), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));
        private static DependencyProperty MyVertContAlignProperty = DependencyProperty.Register("MyVertContAlign", typeof(VerticalAlignment), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));

        private Grid _gRoot, _gHdr;
        private Line _lnUp, _lnDown, _lnAcross;
        private C1OrgChart _parent;
        private StackPanel _spItems;
        private ReadOnlyCollection<C1OrgChart> _childNodes;
        private const string ElementRoot = "_gRoot";
        #endregion Fields

        #region OnApplyTemplate
        /// <summary>Called when the <see cref="C1OrgChart"/> .NET object's Template property changes.</summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Content can only be built once the root grid exists; UpdateContent does nothing
            // while it is null.
            _gRoot = GetTemplateChild(ElementRoot) as Grid;
            UpdateContent();
        }
        #endregion OnApplyTemplate
        #region DependencyProperties

        /// <summary>Identifies the <see cref="Header"/> dependency property.</summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the data source for the <see cref="C1OrgChart"/> element header.
        /// </summary>
        /// <returns>The data source for the header of the <see cref="C1OrgChart"/>. The default is <b>null</b> in Microsoft Visual Basic and <b>null</b> in C#.</returns>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>Identifies the <see cref="ChildSpacing"/> dependency property.</summary>
        public static readonly DependencyProperty ChildSpacingProperty =
            DependencyProperty.Register("ChildSpacing", typeof(Size), typeof(C1OrgChart), new PropertyMetadata(new Size(20, 20), OnPropertyChanged));
        /// <summary>
        /// Gets or sets the amount of spacing surrounding each <see cref="C1OrgChart"/> element's header.
        /// </summary>
        /// <returns>The amount of spacing around each <see cref="C1OrgChart"/> element's header. The default is 20 by 20.</returns>
        public Size ChildSpacing
        {
            get { return (Size)GetValue(ChildSpacingProperty); }
            set { SetValue(ChildSpacingProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorThickness"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorThicknessProperty =
            DependencyProperty.Register("ConnectorThickness", typeof(double), typeof(C1OrgChart), new PropertyMetadata(1.0, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the thickness of the connector lines between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The thickness of the connector lines between <see cref="C1OrgChart"/> elements. The default is 1.0.</returns>
        public double ConnectorThickness
        {
            get { return (double)GetValue(ConnectorThicknessProperty); }
            set { SetValue(ConnectorThicknessProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorStroke"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorStrokeProperty =
            DependencyProperty.Register("ConnectorStroke", typeof(Brush), typeof(C1OrgChart), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnPropertyChanged));
        /// <summary>
        /// Gets or sets brush that is used to stroke the connector lines between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The brush that is used to stroke connector lines between <see cref="C1OrgChart"/> elements. The default is a <see cref="SolidColorBrush"/> object with the value <b>Colors.Black</b>.</returns>
        public Brush ConnectorStroke
        {
            get { return (Brush)GetValue(ConnectorStrokeProperty); }
            set { SetValue(ConnectorStrokeProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorDashArray"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorDashArrayProperty =
            DependencyProperty.Register("ConnectorDashArray", typeof(DoubleCollection), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// Gets or sets a collection of <see cref="double"/> values that indicates the pattern of dashes and gaps that are drawn between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>A collection of <see cref="double"/> values that indicates the pattern of dashes and gaps that are drawn between <see cref="C1OrgChart"/> elements. The default is <b>null</b>.</returns>
        public DoubleCollection ConnectorDashArray
        {
            get { return (DoubleCollection)GetValue(ConnectorDashArrayProperty); }
            set { SetValue(ConnectorDashArrayProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorDashOffset"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorDashOffsetProperty =
            DependencyProperty.Register("ConnectorDashOffset", typeof(double), typeof(C1OrgChart), new PropertyMetadata(0.0, OnPropertyChanged));
        /// <summary>
        /// Gets or sets a <see cref="double"/> that specifies the distance within the dash pattern where a dash begins between child <see cref="C1OrgChart"/> within this <see cref="C1OrgChart"/>.
        /// The dash offset is measured in multiples of the pen width.
        /// </summary>
        /// <returns>The distance within the dash pattern where a dash begins between child <see cref="C1OrgChart"/> within this <see cref="C1OrgChart"/>. The default is 0.0.</returns>
        public double ConnectorDashOffset
        {
            get { return (double)GetValue(ConnectorDashOffsetProperty); }
            set { SetValue(ConnectorDashOffsetProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorDashCap"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorDashCapProperty =
            DependencyProperty.Register("ConnectorDashCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the <b>Cap</b> type at the ends of each dash of the connector lines between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The <b>Cap</b> type at the ends of each dash of the connector lines between <see cref="C1OrgChart"/> elements. The default is <see cref="PenLineCap.Flat"/>.</returns>
        public PenLineCap ConnectorDashCap
        {
            get { return (PenLineCap)GetValue(ConnectorDashCapProperty); }
            set { SetValue(ConnectorDashCapProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorEndLineCap"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorEndLineCapProperty =
            DependencyProperty.Register("ConnectorEndLineCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the <b>Cap</b> type at the end of the connector lines between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The <b>Cap</b> type at the end of the connector lines between <see cref="C1OrgChart"/> elements. The default is <see cref="PenLineCap.Flat"/>.</returns>
        public PenLineCap ConnectorEndLineCap
        {
            get { return (PenLineCap)GetValue(ConnectorEndLineCapProperty); }
            set { SetValue(ConnectorEndLineCapProperty, value); }
        }

        /// <summary>Identifies the <see cref="ConnectorStartLineCap"/> dependency property.</summary>
        public static readonly DependencyProperty ConnectorStartLineCapProperty =
            DependencyProperty.Register("ConnectorStartLineCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the <b>Cap</b> type at the start of the connector lines between <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The <b>Cap</b> type at the start of the connector lines between <see cref="C1OrgChart"/> elements. The default is <see cref="PenLineCap.Flat"/>.</returns>
        public PenLineCap ConnectorStartLineCap
        {
            get { return (PenLineCap)GetValue(ConnectorStartLineCapProperty); }
            set { SetValue(ConnectorStartLineCapProperty, value); }
        }

        /// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1OrgChart), new PropertyMetadata(Orientation.Vertical, OnPropertyChanged));
        /// <summary>
        /// Gets or sets a value indicating whether items inside the <see cref="C1OrgChart"/> element are stacked horizontally or vertically.
        /// </summary>
        /// <returns>One of the <see cref="Orientation"/> values.</returns>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>Identifies the <see cref="ChildItemsPath"/> dependency property.</summary>
        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyProperty.Register("ChildItemsPath", typeof(string), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the path to an enumerable collection with the header data of the child <see cref="C1OrgChart"/>s.
        /// </summary>
        /// <returns>The path to an enumerable collection with the header data of the child <see cref="C1OrgChart"/>s. The default is <b>null</b> in Microsoft Visual Basic and <b>null</b> in C#.</returns>
        /// <remarks>If set to <b>null</b>, then the <see cref="C1OrgChart"/> will try to find the enumerable collection with the header data of the child <see cref="C1OrgChart"/>s automatically.</remarks>
        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        /// <summary>Identifies the <see cref="IsCollapsed"/> dependency property.</summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(C1OrgChart), new PropertyMetadata(false, OnPropertyChanged));
        /// <summary>
        /// Gets or sets a value indicating whether the child <see cref="C1OrgChart"/>s are collapsed.
        /// </summary>
        /// <returns>If <b>true</b>, the child <see cref="C1OrgChart"/>s are collapsed, if <b>false</b>, the child <see cref="C1OrgChart"/>s are expanded. The default is <b>false</b>.</returns>
        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        /// <summary>
        /// Gets the child <see cref="C1OrgChart"/> elements of this <see cref="C1OrgChart"/>.
        /// </summary>
        /// <returns>A read-only list of the child <see cref="C1OrgChart"/> elements.</returns>
        public IList<C1OrgChart> ChildNodes
        {
            get
            {
                if (_childNodes == null)
                {
                    var list = new List<C1OrgChart>();
                    // Built lazily from the panel and cached until the next rebuild. Only
                    // C1OrgChart elements are listed.
                    foreach (UIElement element in _spItems.Children)
                    {
                        var chart = element as C1OrgChart;
                        if (chart != null)
                            list.Add(chart);
                    }
                    _childNodes = new ReadOnlyCollection<C1OrgChart>(list);
                }
                return _childNodes;
            }
        }

        /// <summary>
        /// Called when the <see cref="ItemsControl.Items"/> property changes.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected override void OnItemsChanged(object e)
        {
            // Items changed, so the children are rebuilt. This is suppressed while a rebuild is
            // already running.
            UpdateContent();
            base.OnItemsChanged(e);
        }

        #endregion DependencyProperties

        #region Protected methods
        /// <summary>
        /// Called when a the sz of the <see cref="C1OrgChart"/> element is known and region can be bounded.
        /// </summary>
        /// <param name="finalSize">Final sz of the <see cref="C1OrgChart"/>.</param>
        /// <returns>The size of the <see cref="C1OrgChart"/>.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The lines are placed after the base arrange, because they depend on the rendered
            // header sizes and positions.
            var sz = base.ArrangeOverride(finalSize);
            // position connector lines
            _gHdr.HorizontalAlignment = this.HorizontalContentAlignment;
            _gHdr.VerticalAlignment = this.VerticalContentAlignment;
            // Half the stroke width, used to extend the crossbar so its ends cover the full width
            // of the lines that meet it.
            var dbHalfChildHgt = ConnectorThickness / 2;
            if (this.Orientation == Orientation.Vertical)
                _gRoot.RowDefinitions[0].Height = _gHdr.Children.Count == 0 ? new GridLength(0) : new GridLength(1, GridUnitType.Auto); // spacing is baked into header margins
            else _gRoot.ColumnDefinitions[0].Width = _gHdr.Children.Count == 0 ? new GridLength(0) : new GridLength(1, GridUnitType.Auto); // spacing is baked into header margins

            // get some information
            var headerCenter = this.GetHeaderCenter(this);
            var spacingCenter = this.GetSpacingCenter();

            if (this._parent != null)
            {
                var parentCenter = this.GetHeaderCenter(this._parent);
                if (this.Orientation == Orientation.Vertical)
                {
                    // The upward line runs from the header centre to the chart's leading edge,
                    // where the parent's crossbar lies inside the parent's spacing.
                    this._lnUp.X2 = this._lnUp.X1 = headerCenter.X;
                    this._lnUp.Y1 = headerCenter.Y;
                    this._lnUp.Y2 = 0;
                }
                else
                {
                    this._lnUp.Y2 = this._lnUp.Y1 = headerCenter.Y;
                    this._lnUp.X1 = headerCenter.X;
                    this._lnUp.X2 = 0;
                }
                this._lnUp.Visibility = Visibility.Visible;
            }
            else
            {
                this._lnUp.Visibility = Visibility.Collapsed;
            }

            // The downward line and crossbar are drawn only when the children are expanded and
            // present.
            if (!this.IsCollapsed && this._spItems.Children.Count > 0)
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    this._lnDown.X2 = this._lnDown.X1 = headerCenter.X;
                    this._lnDown.Y1 = headerCenter.Y;
                    this._lnDown.Y2 = spacingCenter.Y; // vertical spacing
                }
                else
                {
                    this._lnDown.Y2 = this._lnDown.Y1 = headerCenter.Y;
                    this._lnDown.X1 = headerCenter.X;
                    this._lnDown.X2 = spacingCenter.X; // horizontal spacing
                }
                this._lnDown.Visibility = Visibility.Visible;
            }
            else
            {
                this._lnDown.Visibility = Visibility.Collapsed;
            }

            // The crossbar spans the first to the last child header centre. It also includes this
            // header's centre, so it reaches the downward line when the children are offset to one
            // side.
            if (!this.IsCollapsed && this.ChildNodes.Count > 0)
            {
                var firstChildCenter = this.GetHeaderCenter(this.ChildNodes[0]);
                var lastChildCenter = this.GetHeaderCenter(this.ChildNodes[this.ChildNodes.Count - 1]);
                if (this.Orientation == Orientation.Vertical)
                {
                    this._lnAcross.Y2 = this._lnAcross.Y1 = spacingCenter.Y; // vertical spacing
                    this._lnAcross.X1 = Math.Min(firstChildCenter.X, headerCenter.X) - dbHalfChildHgt;
                    this._lnAcross.X2 = Math.Max(lastChildCenter.X, headerCenter.X) + dbHalfChildHgt;
                }
                else
                {
                    this._lnAcross.X2 = this._lnAcross.X1 = spacingCenter.X; // horizontal spacing
                    this._lnAcross.Y1 = Math.Min(firstChildCenter.Y, headerCenter.Y) - dbHalfChildHgt;
                    this._lnAcross.Y2 = Math.Max(lastChildCenter.Y, headerCenter.Y) + dbHalfChildHgt;
                }
                this._lnAcross.Visibility = Visibility.Visible;
            }
            else
            {
                this._lnAcross.Visibility = Visibility.Collapsed;
            }
            return sz;
        }
        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Shared change handler for all properties. Collapsing only toggles the children panel and
        /// re-lays out, keeping the child charts. Any other change rebuilds the whole content.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (C1OrgChart)d;
            if (e.Property == IsCollapsedProperty)
            {
                if (chart._spItems != null)
                {
                    chart._spItems.Visibility = (bool)e.NewValue ? Visibility.Collapsed : Visibility.Visible;
                    chart.InvalidateArrange();
                }
            }
            else chart.UpdateContent();
        }
        // update content when something change
        // - this is not great for considering merged style hierarchies, but still, it works (TFS 84166)
        bool _updating = false;
        /// <summary>
        /// Rebuilds the visual tree. It is ignored until the template part exists. The _updating
        /// flag stops re-entry: UpdateContentInternal sets Header and ItemTemplate on children and
        /// may set ItemsSource, and those changes raise OnPropertyChanged or OnItemsChanged on the
        /// same chart.
        /// </summary>
        void UpdateContent()
        {
            if (_gRoot != null && !_updating)
            {
                _updating = true;
                UpdateContentInternal();
                InvalidateArrange();
                _updating = false;
            }
        }
        /// <summary>
        /// Order matters. CreateControlElements clears the old tree and makes a new _gHdr and
        /// _spItems before the header and children are added to them.
        /// </summary>
        void UpdateContentInternal()
        {
            // Sets DataContext to the header so bindings inside the loaded header template resolve
            // against the header item.
            if (this.Header != null) DataContext = this.Header; // necessary for binding...
            CreateControlElements();
            DataTemplate template = this.ItemTemplate;
            if (this.ItemTemplateSelector != null && Header != null)
            {   // check if there is a template selector provided by the program
                DataTemplate selected = this.ItemTemplateSelector.SelectTemplate(this.Header, this);
                if (selected != null) template = selected;
            }
            // The header is loaded before the template is swapped below, so this chart shows the
            // outer template while its children get the inner one.
            if (this.Header != null && template != null)
            {   // do this before looking for a hierarchical item template...
                FrameworkElement cnt = null;
                // A hierarchical template renders the header through its Template property rather
                // than through its own content.
                if (template is C1HierarchicalDataTemplate) cnt = (template as C1HierarchicalDataTemplate).Template.LoadContent() as FrameworkElement;
                else if (template is HierarchicalDataTemplate) cnt = (template as HierarchicalDataTemplate).Template.LoadContent() as FrameworkElement;
                else cnt = template.LoadContent() as FrameworkElement;
                _gHdr.Children.Add(cnt);
            }
            // The type is matched by name suffix, so any template type whose name ends in
            // HierarchicalDataTemplate counts here. The children then get its ItemTemplate, not
            // the outer template. If that property is absent, the children keep the outer
            // template.
            if (template != null && Header != null && template.GetType().Name.EndsWith("HierarchicalDataTemplate"))
            {   // unfortunately, callers of GetChildItems() rely on the fact that the item is 
                // available...
                var prop = template.GetType().GetTypeInfo().GetDeclaredProperty("ItemTemplate");
                if (prop != null)
                {
                    template = prop.GetValue(template, null) as DataTemplate;
                }
            }
            // Each child item becomes its own nested chart. Its Header is set after ItemTemplate,
            // so the change handler rebuilds it with the template already in place.
            var children = GetChildItems();
            foreach (var child in children)
            {
                var chart = CreateChildChart();
                chart.ItemTemplate = template;
                chart.Header = child;
                _spItems.Children.Add(chart);
            }
        }
        /// <summary>
        /// Copies every public static dependency property declared on this class to the new child.
        /// ItemsSource is skipped because each child finds its own items from its header.
        /// IsCollapsed is skipped so collapsing a node does not collapse its children.
        /// </summary>
        C1OrgChart CreateChildChart()
        {
            // don't simply use clone, copy some properties from HierarchicalDataTemplate and ItemsControl
            var chart = new C1OrgChart();

            // property way way (now needed for style use-case, where a parent chart
            // is templated as a child chart - since the templated child chart will not
            // be bound to the parent and instead bound to the context of the child chart...
            foreach (var dp in typeof(C1OrgChart)
					.GetTypeInfo()
					.DeclaredFields
					.Where(x => x.IsStatic && x.IsPublic)
					.ToArray())
            {
                var depprop = dp.GetValue(null) as DependencyProperty;
                // The reflection scan also finds HeaderProperty; the caller overwrites Header
                // right after this returns.
                if (depprop != null && depprop != C1OrgChart.ItemsSourceProperty && depprop != C1OrgChart.IsCollapsedProperty)
                    this.CopyProperty(depprop, chart);
            }
            CopyProperty(ItemsControl.HorizontalContentAlignmentProperty, chart);
            CopyProperty(ItemsControl.VerticalContentAlignmentProperty, chart);

            // The parent link is set last. GetHeaderMargin and ArrangeOverride read it when they
            // decide on the top margin and the upward connector.
            chart._parent = this;
            return chart;
        }
        void CopyProperty(DependencyProperty dp, FrameworkElement dst)
        {
            // Copies only when a value has been set on this chart. Defaults are left for the child
            // to supply itself.
            if (ReadLocalValue(dp) != null)
                dst.SetValue(dp, GetValue(dp));
        }
        /// <summary>
        /// Layout is a 2 by 2 grid. The header sits in cell 0,0 and the children in cell 1,1.
        /// Vertical charts use the rows and horizontal charts use the columns, so the cross axis of
        /// the unused dimension collapses to one cell. Clearing _childNodes forces ChildNodes to be
        /// rebuilt from the new panel.
        /// </summary>
        void CreateControlElements()
        {
            _childNodes = null;
            _gRoot.Children.Clear();
            _gRoot.RowDefinitions.Clear();
            _gRoot.ColumnDefinitions.Clear();
            if (this.Orientation == Orientation.Vertical)
            {
                for (int i = 0; i < 2; i++)
                {
                    var rd = new RowDefinition();
                    rd.Height = new GridLength(1, GridUnitType.Auto);
                    _gRoot.RowDefinitions.Add(rd);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    var cd = new ColumnDefinition();
                    cd.Width = new GridLength(1, GridUnitType.Auto);
                    _gRoot.ColumnDefinitions.Add(cd);
                }
            }

            // create connectors before header, so line is not overlapping header when it's a transparent button...
            _lnUp = CreateConnector(_parent);
            _lnDown = CreateConnector(this);
            _lnAcross = CreateConnector(this);

            _gHdr = new Grid();
            _gHdr.HorizontalAlignment = this.HorizontalContentAlignment;
            _gHdr.VerticalAlignment = this.VerticalContentAlignment;
            _gHdr.Margin = this.GetHeaderMargin();
            _gRoot.Children.Add(_gHdr);

            _spItems = new StackPanel();
            _spItems.HorizontalAlignment = _gHdr.HorizontalAlignment;
            _spItems.VerticalAlignment = _gHdr.VerticalAlignment;
            _spItems.SetValue(Grid.RowProperty, (int)1);
            _spItems.SetValue(Grid.ColumnProperty, (int)1);
            // Children are stacked across the chart's flow, so a top-down chart lays out siblings
            // side by side.
            _spItems.Orientation = (this.Orientation == Orientation.Vertical) ? Orientation.Horizontal : Orientation.Vertical;
            _spItems.Visibility = IsCollapsed ? Visibility.Collapsed : Visibility.Visible;
            _gRoot.Children.Add(_spItems);
        }

        /// <summary>
        /// Child items come from ItemsSource. If a child-collection property is found on the header
        /// and its value is enumerable, ItemsSource is replaced with that value. Otherwise whatever
        /// Items already holds is returned.
        /// </summary>
        IEnumerable GetChildItems()
        {
            // note the primary means of extracting the child items is through the
            // ItemsSource - so regardless of whether header is defined as an hierarcical template or a
            // property path, this needs to be bound to the HierachicalDataTemplate explicitly,
            // or through reflection, it will be bound to the ChildItemsPath defined property...
            var prop = GetChildItemsProperty();
            if (prop != null)
            {
                IEnumerable temp = prop.GetValue(Header, null) as IEnumerable;
                if (temp != null)
                    this.ItemsSource = temp;

            }
            return Items;
        }
        /// <summary>
        /// The property is found in this order: the hierarchical template's ItemsSource binding
        /// path, then ChildItemsPath, then the first declared generic enumerable property whose
        /// single type argument is the header's own type, e.g. a List of the same type. It returns
        /// null when there is no header or no match.
        /// </summary>
        PropertyInfo GetChildItemsProperty()
        {
            if (Header != null)
            {
                if (this.ItemTemplate != null && this.ItemTemplate.GetType().Name.EndsWith("HierarchicalDataTemplate"))
                {
                    var itemsprop = this.ItemTemplate.GetType().GetTypeInfo().GetDeclaredProperty("ItemsSource");
                    if (itemsprop != null)
                    {
                        Binding binding = itemsprop.GetValue(this.ItemTemplate, null) as Binding;
                        if (binding != null)
                        {
                            // Only the binding's plain path is used, looked up as a property
                            // declared directly on the header's type. A nested path or an
                            // inherited property gives null.
                            return Header.GetType().GetTypeInfo().GetDeclaredProperty(binding.Path.Path);
                        }
                    }
                }
                // as fallback or unless user specified a property path that captures data hierarchy, use reflection to determine property...
                if (!string.IsNullOrEmpty(ChildItemsPath))
                    return Header.GetType().GetTypeInfo().GetDeclaredProperty(ChildItemsPath);
                else
                {   // return the first 
                    // DeclaredProperties excludes inherited properties, so a collection defined on
                    // a base type is not found.
                    foreach (var prop in Header.GetType().GetTypeInfo().DeclaredProperties)
                    {
                        var propType = prop.PropertyType;
                        if (typeof(IEnumerable).GetTypeInfo().IsAssignableFrom(propType.GetTypeInfo()) && propType.GetTypeInfo().IsGenericType)
                        {
                            Type[] genericTypeArguments = propType.GetTypeInfo().GenericTypeArguments;
                            if (genericTypeArguments.Length == 1 && genericTypeArguments[0] == Header.GetType())
                                return prop;
                        }
                    }
                }
            }
            // no data to display...
            return null;
        }
        /// <summary>
        /// Lines start hidden and span the whole 2 by 2 grid from its top-left, so their
        /// coordinates are in grid space. If owner is null, this chart's own style is used.
        /// </summary>
        Line CreateConnector(C1OrgChart owner)
        {
            var ln = new Line();
            if (owner == null) owner = this;
            ln.Visibility = Visibility.Collapsed;
            ln.Stroke = owner.ConnectorStroke;
            ln.StrokeThickness = owner.ConnectorThickness;
            ln.StrokeDashArray.Clear();
            if (owner.ConnectorDashArray != null)
                foreach (double dbVal in owner.ConnectorDashArray)
                    ln.StrokeDashArray.Add(dbVal);
            ln.StrokeDashCap = owner.ConnectorDashCap;
            ln.StrokeEndLineCap = owner.ConnectorEndLineCap;
            ln.StrokeStartLineCap = owner.ConnectorStartLineCap;
            // Spanning both rows and columns lets a line reach from the header cell into the
            // children cell.
            ln.SetValue(Grid.RowSpanProperty, (int)2);
            ln.SetValue(Grid.ColumnSpanProperty, (int)2);
            ln.HorizontalAlignment = HorizontalAlignment.Left;
            ln.VerticalAlignment = VerticalAlignment.Top;
            _gRoot.Children.Add(ln);
            return ln;
        }
        /// <summary>
        /// Returns the centre of a chart's header in this chart's grid coordinates. Passing the
        /// parent or a child maps their header into the same space, so the lines can join.
        /// </summary>
        Point GetHeaderCenter(C1OrgChart chart)
        {
            // to get header center...
            // - treat header's transform as a single point in space, and transform it
            //   between spaces...
            var hdr = chart._gHdr;
            var size = hdr.RenderSize;
            var point = new Point(size.Width / 2, size.Height / 2);
            return hdr.TransformToVisual(_gRoot).TransformPoint(point);
        }
        /// <summary>
        /// The far edge of the header row or column. Connector lines meet the children's crossbar
        /// at this distance.
        /// </summary>
        Point GetSpacingCenter()
        {
            Point point = new Point(0, 0);
            if (this.Orientation == Orientation.Vertical)
                point.Y = _gRoot.RowDefinitions[0].ActualHeight;
            else
                point.X = _gRoot.ColumnDefinitions[0].ActualWidth;
            return point;
        }
        /// <summary>
        /// Half the spacing goes on each side of the header, e.g. 20 by 20 gives 10 on every edge.
        /// The root, or a child whose parent has no header, gets no leading margin in the flow
        /// direction, so no gap is left where no line arrives.
        /// </summary>
        Thickness GetHeaderMargin()
        {
            double halfX = this.ChildSpacing.Width / 2;
            double halfY = this.ChildSpacing.Height / 2;
            Thickness margin = new Thickness(halfX, halfY, halfX, halfY);
            // don't add margin...
            if (_parent == null || _parent.Header == null)
            {
                if (this.Orientation == Orientation.Vertical)
                    margin.Top = 0;
                else margin.Left = 0;
            }
            return margin;
        }
        #endregion Private methods

        #region Event strategy

        /// <summary>
        /// Only the root clips to its bounds. Nested charts are drawn inside it.
        /// </summary>
        void UpdateClipBounds()
        {
            // clip children...
            if (_parent == null) // not necessary for children, since they will be clipped by the containing chart...
            {
                RectangleGeometry rect = new RectangleGeometry();
                rect.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
                Clip = rect;
            }
        }
        void C1OrgChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClipBounds();
        }

        /// <summary>
        /// Template and measure are forced here, so sizes that Loaded arrives too late to see in
        /// the first pass get measured.
        /// </summary>
        void C1OrgChart_Loaded(object sender, RoutedEventArgs e)
        {
            // issue - loaded occurs after measure, so not all dimensions are set, so ApplyTemplate must be called here...
            ApplyTemplate();
            UpdateClipBounds();
            InvalidateMeasure();
        }
        #endregion Event strategy
    }

    /// <summary>
    /// Allows the user to create a data-bound hierarchical template for the <see cref="C1OrgChart"/> control.
    /// </summary>
    /// <remarks>
    /// <para>Set the <see cref="C1OrgChart.Header"/> property of the C1OrgChart element and reference a HierarchicalDataTemplate.
    /// In this template set the <see cref="ItemsSource"/> property to the <see cref="Binding"/> that referencing a hierarchical data collection
    /// that should be presented as items of the parent C1OrgChart element.  
    /// You can optionally use the <see cref="ItemTemplate"/> or <see cref="Template"/> property of HierarchicalDataTemplate to define UI that will 
    /// be used as a template for the child C1OrgChart controls and UI to display the header of this C1OrgChart control accordingly.</para>
    /// </remarks>
    public class HierarchicalDataTemplate : DataTemplate
    {
        Binding _itemsSource;
        DataTemplate _itemTemplate;
        /// <summary>
        /// Gets or sets the data source for the <see cref="HierarchicalDataTemplate"/> item template.
        /// </summary>
        /// <returns>The data source for the HierarchicalDataTemplate item template.</returns>
        public Binding ItemsSource
        {
            get { return _itemsSource; }
            set { _itemsSource = value; }
        }
        /// <summary>
        /// Gets or sets a template that should be used as an item template of the child <see cref="C1OrgChart"/> elements.
        /// </summary>
        /// <returns>The template that should be used as the item template of the child <see cref="C1OrgChart"/> elements.</returns>
        public DataTemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set { _itemTemplate = value; }
        }
        /// <summary>
        /// Gets or sets a value containing a reference to the template that is used to display the header of the <see cref="C1OrgChart"/>.
        /// </summary>
        /// <returns>The template that is used to display the header of the <see cref="C1OrgChart"/>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)] // hide this for this derived type
        public DataTemplate Template { get; set;  }
    }
}
