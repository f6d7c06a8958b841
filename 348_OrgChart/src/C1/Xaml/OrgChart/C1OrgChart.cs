using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.OrgChart
{
    /// <summary>
    /// Represents an organization chart (or diagram).
    /// </summary>
    [TemplatePart(Name = ElementRoot, Type = typeof(Grid))]
    public class C1OrgChart : ItemsControl
    {
        #region ** fields

        private const string ElementRoot = "_gRoot";
        private Grid _gRoot;
        private Grid _gHdr;
        private Line _lnUp;
        private Line _lnDown;
        private Line _lnAcross;
        private C1OrgChart _parent;
        private StackPanel _spItems;
        private ReadOnlyCollection<C1OrgChart> _childNodes;
        private bool _updating;
        private static DependencyProperty MyHorzContAlignProperty = DependencyProperty.Register("MyHorzContAlign", typeof(HorizontalAlignment), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));
        private static DependencyProperty MyVertContAlignProperty = DependencyProperty.Register("MyVertContAlign", typeof(VerticalAlignment), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ChildSpacing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register("ChildSpacing", typeof(Size), typeof(C1OrgChart), new PropertyMetadata(new Size(20, 20), OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorThicknessProperty = DependencyProperty.Register("ConnectorThickness", typeof(double), typeof(C1OrgChart), new PropertyMetadata(1.0, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorStrokeProperty = DependencyProperty.Register("ConnectorStroke", typeof(Brush), typeof(C1OrgChart), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorDashArrayProperty = DependencyProperty.Register("ConnectorDashArray", typeof(DoubleCollection), typeof(C1OrgChart), new PropertyMetadata(new DoubleCollection(), OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorDashOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorDashOffsetProperty = DependencyProperty.Register("ConnectorDashOffset", typeof(double), typeof(C1OrgChart), new PropertyMetadata(0.0, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorDashCap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorDashCapProperty = DependencyProperty.Register("ConnectorDashCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorEndLineCap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorEndLineCapProperty = DependencyProperty.Register("ConnectorEndLineCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ConnectorStartLineCap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConnectorStartLineCapProperty = DependencyProperty.Register("ConnectorStartLineCap", typeof(PenLineCap), typeof(C1OrgChart), new PropertyMetadata(PenLineCap.Flat, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1OrgChart), new PropertyMetadata(Orientation.Vertical, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ChildItemsPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty = DependencyProperty.Register("ChildItemsPath", typeof(string), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(C1OrgChart), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ItemTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(C1OrgChart), new PropertyMetadata(null, OnPropertyChanged));

        #endregion

        #region ** template

        /// <summary>
        /// This method is invoked when the application has loaded the template and retrieves references to key template parts.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // retrieve template elements
            _gRoot = GetTemplateChild(ElementRoot) as Grid;
            UpdateContent();
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets the header object for this node.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount of space between adjacent node headers.
        /// </summary>
        public Size ChildSpacing
        {
            get { return (Size)GetValue(ChildSpacingProperty); }
            set { SetValue(ChildSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the connector lines.
        /// </summary>
        public double ConnectorThickness
        {
            get { return (double)GetValue(ConnectorThicknessProperty); }
            set { SetValue(ConnectorThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke (color) to draw the connector lines.
        /// </summary>
        public Brush ConnectorStroke
        {
            get { return (Brush)GetValue(ConnectorStrokeProperty); }
            set { SetValue(ConnectorStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dash pattern when drawing the connector lines.
        /// </summary>
        public DoubleCollection ConnectorDashArray
        {
            get { return (DoubleCollection)GetValue(ConnectorDashArrayProperty); }
            set { SetValue(ConnectorDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance within the dash pattern where a dash begins.
        /// </summary>
        public double ConnectorDashOffset
        {
            get { return (double)GetValue(ConnectorDashOffsetProperty); }
            set { SetValue(ConnectorDashOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the end cap that is used when drawing connector lines.
        /// </summary>
        public PenLineCap ConnectorDashCap
        {
            get { return (PenLineCap)GetValue(ConnectorDashCapProperty); }
            set { SetValue(ConnectorDashCapProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape at the end of a connector Line.
        /// </summary>
        public PenLineCap ConnectorEndLineCap
        {
            get { return (PenLineCap)GetValue(ConnectorEndLineCapProperty); }
            set { SetValue(ConnectorEndLineCapProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shape at the start of a connector Line.
        /// </summary>
        public PenLineCap ConnectorStartLineCap
        {
            get { return (PenLineCap)GetValue(ConnectorStartLineCapProperty); }
            set { SetValue(ConnectorStartLineCapProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation between parent and child nodes.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property to use as the child nodes.
        /// </summary>
        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether child nodes are collapsed (hidden).
        /// </summary>
        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template chooser for header data objects.
        /// </summary>
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets an IList containing the child nodes of this node.
        /// </summary>
        public IList<C1OrgChart> ChildNodes 
        {
            get
            {
                // The list is built once per rebuild from the current panel, keeping only
                // C1OrgChart children. It is read-only, so callers cannot add or remove nodes
                // through it.
                if (_childNodes == null)
                {
                    var list = new List<C1OrgChart>();
                    // This reads _spItems, which exists only after the first rebuild.
                    foreach (var child in _spItems.Children)
                    {
                        var chart = child as C1OrgChart;
                        if (chart != null)
                        {
                            list.Add(chart);
                        }
                    }
                    _childNodes = new ReadOnlyCollection<C1OrgChart>(list);
                }
                return _childNodes;
            }
        }

        static private void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1OrgChart c1OrgChart = (C1OrgChart)d;

            if (e.Property == C1OrgChart.IsCollapsedProperty)
            {
                if (c1OrgChart._spItems != null)
                {
                    // Collapsing only hides the child panel and re-arranges. The nodes are kept,
                    // so expanding again is cheap and keeps their state. ArrangeOverride then
                    // hides the down and across lines.
                    c1OrgChart._spItems.Visibility = (bool)e.NewValue ? Visibility.Collapsed : Visibility.Visible;
                    c1OrgChart.InvalidateArrange();
                }
            }
            else
            {
                // Any other property change rebuilds the whole node, including its children,
                // because the children copy their settings at creation.
                c1OrgChart.UpdateContent();
            }
        }

        /// <summary>
        /// Called every time the ItemsSource property is updated.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemsChanged(object e)
        {
            // The rebuild runs before the base handler. When the change comes from setting
            // ItemsSource inside a rebuild, the _updating flag makes this call do nothing.
            UpdateContent();
            base.OnItemsChanged(e);
        }
        
        #endregion

        #region ** layout

        /// <summary>
        /// Called after measure has been performed to arrange the header and child nodes.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base arrange runs first so RenderSize and ActualHeight/ActualWidth are current.
            // The header centres and the spacing centre below read them.
            Size result = base.ArrangeOverride(finalSize);

            // set header alignment
            _gHdr.HorizontalAlignment = HorizontalContentAlignment;
            _gHdr.VerticalAlignment = VerticalContentAlignment;

            // adjust row/column heights/widths
            double halfT = ConnectorThickness / 2.0;
            if (Orientation == Orientation.Vertical)
            {
                // When there is no header content, the header row collapses to zero. A root
                // without a Header then takes no space above its children.
                _gRoot.RowDefinitions[0].Height = (_gHdr.Children.Count == 0)
                    ? new GridLength(0)
                    : new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                _gRoot.ColumnDefinitions[0].Width = (_gHdr.Children.Count == 0)
                    ? new GridLength(0)
                    : new GridLength(1, GridUnitType.Auto);
            }

            // get centers (in root coordinates) of our header, spacing, and parent's header
            var hdrCenter = GetHeaderCenter(this);
            var spcCenter = GetSpacingCenter();
            if (_parent != null)
            {
                var prtCenter = GetHeaderCenter(_parent);
            }

            // update 'up' (to parent) connector
            if (_parent != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    _lnUp.X1 = _lnUp.X2 = hdrCenter.X;
                    _lnUp.Y1 = hdrCenter.Y;
                    // The up line runs from the header centre to the top edge of this node, which
                    // is 0. The header's top margin is half of ChildSpacing.Height, and the
                    // parent's header bottom margin is the other half. So this edge lines up with
                    // the parent's across line. For example, with spacing 20 and a parent header
                    // 40 high, the parent's row 0 is 10+40+10 = 60. The across line is drawn at y
                    // = 60, and the child header starts 10 below it.
                    _lnUp.Y2 = 0;
                }
                else
                {
                    _lnUp.Y1 = _lnUp.Y2 = hdrCenter.Y;
                    _lnUp.X1 = hdrCenter.X;
                    // Horizontal layout mirrors this: the line ends at the left edge of this node,
                    // where the parent's across line sits.
                    _lnUp.X2 = 0;
                }
                _lnUp.Visibility = Visibility.Visible;
            }
            else
            {
                _lnUp.Visibility = Visibility.Collapsed;
            }

            // update 'down' (to child) connector
            if (IsCollapsed == false && _spItems.Children.Count > 0)
            {
                if (Orientation == Orientation.Vertical)
                {
                    _lnDown.X1 = _lnDown.X2 = hdrCenter.X;
                    _lnDown.Y1 = hdrCenter.Y;
                    // The down line ends at the boundary between the header row and the children
                    // row, which is where the across line is drawn.
                    _lnDown.Y2 = spcCenter.Y;
                }
                else
                {
                    _lnDown.Y1 = _lnDown.Y2 = hdrCenter.Y;
                    _lnDown.X1 = hdrCenter.X;
                    _lnDown.X2 = spcCenter.X;
                }
                _lnDown.Visibility = Visibility.Visible;
            }
            else
            {
                _lnDown.Visibility = Visibility.Collapsed;
            }

            // update 'across' (to peers) connector
            if (IsCollapsed == false && ChildNodes.Count > 0)
            {
                // Only the first and last child are needed, because the stack panel keeps the
                // children in order along one axis.
                var cntFirst = GetHeaderCenter(ChildNodes[0]);
                var cntLast = GetHeaderCenter(ChildNodes[ChildNodes.Count - 1]);
                if (Orientation == Orientation.Vertical)
                {
                    _lnAcross.Y1 = _lnAcross.Y2 = spcCenter.Y;
                    // The line is stretched by half the stroke thickness at each end so its ends
                    // cover the full width of the up and down strokes. With thickness 2, it
                    // extends 1 unit past the outermost centre on each side. The header centre is
                    // included so the line still reaches the parent when the parent sits outside
                    // its children's span.
                    _lnAcross.X1 = Math.Min(cntFirst.X, hdrCenter.X) - halfT;
                    _lnAcross.X2 = Math.Max(cntLast.X, hdrCenter.X) + halfT;
                }
                else
                {
                    _lnAcross.X1 = _lnAcross.X2 = spcCenter.X;
                    _lnAcross.Y1 = Math.Min(cntFirst.Y, hdrCenter.Y) - halfT;
                    _lnAcross.Y2 = Math.Max(cntLast.Y, hdrCenter.Y) + halfT;
                }
                _lnAcross.Visibility = Visibility.Visible;
            }
            else
            {
                _lnAcross.Visibility = Visibility.Collapsed;
            }

            return result;
        }
        #endregion

        // ** implementation

        #region ** private stuff

        private void UpdateContent()
        {
            // The flag blocks re-entry on this node. Setting ItemsSource inside GetChildItems
            // raises OnItemsChanged, which calls UpdateContent again. Without the guard, that call
            // would clear and rebuild the grid partway through a rebuild. Nothing happens until
            // OnApplyTemplate has found _gRoot.
            if (_gRoot != null && _updating == false)
            {
                // The flag is set before the rebuild and cleared after it. If
                // UpdateContentInternal throws, the flag stays true and later updates on this node
                // are skipped.
                _updating = true;
                UpdateContentInternal();
                InvalidateArrange();
                _updating = false;
            }
        }
        private void UpdateContentInternal()
        {
            // if we have a Header, set our DataContext
            if (Header != null)
            {
                // DataContext is set to the header so bindings in the item template resolve
                // against this node's data object.
                DataContext = Header;
            }
            
            // create elements (grid, spacer, headers, etc.)
            CreateControlElements();

            // get the item template
            var template = ItemTemplate;
            if (ItemTemplateSelector != null && Header != null)
            {
                // The selector may return null, in which case ItemTemplate is kept.
                var tpl = ItemTemplateSelector.SelectTemplate(Header, this);
                if (tpl != null)
                {
                    template = tpl;
                }
            }

            // create our Header by applying the item template
            if (Header != null && template != null)
            {
                FrameworkElement ctl = null;
                if (template is C1HierarchicalDataTemplate)
                {
                   // For the hierarchical template, its inner Template supplies the header
                   // visuals.
                   ctl = (template as C1HierarchicalDataTemplate).Template.LoadContent() as FrameworkElement;
                }
                else if (template is HierarchicalDataTemplate)
                {
                   ctl = (template as HierarchicalDataTemplate).Template.LoadContent() as FrameworkElement;
                }
                else
                {
                    ctl= template.LoadContent() as FrameworkElement;
                }
                _gHdr.Children.Add(ctl);
            }

            // in Windows 8, when using a HierarchicalDataTemplate, we need to extract the content template
            if (template != null && Header != null)
            {
                // The type is matched by name, so any template type ending in that name is
                // handled. Its ItemTemplate is then passed to the children instead of the parent's
                // own template.
                var type = template.GetType();
                if (type.Name.EndsWith("HierarchicalDataTemplate"))
                {
                    var prop = type.GetTypeInfo().GetDeclaredProperty("ItemTemplate");
                    if (prop != null)
                    {
                        // If that property holds something other than a DataTemplate, children get
                        // a null template and show no header.
                        template = prop.GetValue(template, null) as DataTemplate;
                    }
                }
            }

            // create our children
            foreach (var obj in GetChildItems())
            {
                var child = CreateChildChart();
                // ItemTemplate is set before Header on purpose. When the Header change fires
                // OnPropertyChanged, the child's template is already in place. The child's own
                // rebuild still waits until its template is applied and _gRoot exists.
                child.ItemTemplate = template;
                child.Header = obj;
                _spItems.Children.Add(child);
            }
        }
        private C1OrgChart CreateChildChart()
        {
            var chart = new C1OrgChart();

            // copy all properties from this chart to child
            FieldInfo[] fields = null;

            // XAML code (TypeInfo.DeclaredFields)
            fields = typeof(C1OrgChart).GetTypeInfo().DeclaredFields.Where(x => x.IsStatic && x.IsPublic).ToArray();
            foreach (var fld in fields)
            {
                var prop = fld.GetValue(null) as DependencyProperty;
                // IsCollapsed is not copied, so every new child starts expanded whatever its
                // parent's state is. ItemsSource is not copied because each child takes its items
                // from its own Header.
                if (prop != null && prop != ItemsSourceProperty && prop != IsCollapsedProperty)
                {
                    CopyProperty(prop, chart);
                }
            }

            // copy properties from Control class
            CopyProperty(HorizontalContentAlignmentProperty, chart);
            CopyProperty(VerticalContentAlignmentProperty, chart);

            // save a reference to the parent, so we can create connectors
            chart._parent = this;

            return chart;
        }
        private void CopyProperty(DependencyProperty dp, FrameworkElement dst)
        {
            if (ReadLocalValue(dp) != null)
            {
                // The value is set locally on the child, so a later change on the parent does not
                // reach existing children until the parent rebuilds.
                dst.SetValue(dp, GetValue(dp));
            }
        }
        private void CreateControlElements()
        {
            // reset all
            _childNodes = null;
            // A rebuild discards all children and connectors, so child nodes are recreated from
            // the items each time. The cached ChildNodes list is cleared first so it is never read
            // against the old panel.
            _gRoot.Children.Clear();
            _gRoot.RowDefinitions.Clear();
            _gRoot.ColumnDefinitions.Clear();

            // create rows/columns
            if (Orientation == Orientation.Vertical)
            {
                for (int i = 0; i < 2; i++)
                {
                    // create Row definitions
                    var gr = new RowDefinition();
                    gr.Height = new GridLength(1, GridUnitType.Auto);
                    _gRoot.RowDefinitions.Add(gr);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    // create Column definitions
                    var gc = new ColumnDefinition();
                    gc.Width = new GridLength(1, GridUnitType.Auto);
                    _gRoot.ColumnDefinitions.Add(gc);
                }
            }

            // add connectors
            _lnUp = CreateConnector(_parent);
            _lnDown = CreateConnector(this);
            _lnAcross = CreateConnector(this);

            // add Header
            _gHdr = new Grid();
            _gHdr.HorizontalAlignment = HorizontalContentAlignment;
            _gHdr.VerticalAlignment = VerticalContentAlignment;
            _gHdr.Margin = GetHeaderMargin();
            _gRoot.Children.Add(_gHdr);

            // add children
            _spItems = new StackPanel();
            _spItems.HorizontalAlignment = _gHdr.HorizontalAlignment;
            _spItems.VerticalAlignment = _gHdr.VerticalAlignment;
            // Only one axis has two definitions. Setting both the row and the column to 1 puts the
            // panel in the second cell for either orientation, because an index past the single
            // definition on the other axis is clamped.
            Grid.SetRow(_spItems, 1);
            Grid.SetColumn(_spItems, 1);
            // The children are stacked across the direction of the chart. A vertical chart places
            // siblings side by side, and a horizontal chart places them one above the other.
            _spItems.Orientation = Orientation == Orientation.Vertical
                ? Orientation.Horizontal
                : Orientation.Vertical;
            // This applies the current collapse state to the new panel. Later toggles are handled
            // in OnPropertyChanged without a rebuild.
            _spItems.Visibility = IsCollapsed ? Visibility.Collapsed : Visibility.Visible;
            _gRoot.Children.Add(_spItems);
        }

        private IEnumerable GetChildItems()
        {
            var prop = GetChildItemsProperty();
            if (prop != null)
            {
                var items = prop.GetValue(Header, null) as IEnumerable;
                if (items != null)
                {
                    // This replaces any ItemsSource set on this node. If no child property is
                    // found, or its value is not an IEnumerable, the existing Items are returned
                    // as they are.
                    ItemsSource = items;
                }
            }
            return Items;
        }
        private PropertyInfo GetChildItemsProperty()
        {
            if (Header != null)
            {
                // get binding from item template using c1hierarchicaldatatemplate
                if (ItemTemplate != null)
                {
                    var type = ItemTemplate.GetType();
                    if (type.Name.EndsWith("HierarchicalDataTemplate"))
                    {
                        var prop = ItemTemplate.GetType().GetTypeInfo().GetDeclaredProperty("ItemsSource");
                        if (prop != null)
                        {
                            var bind = prop.GetValue(ItemTemplate, null) as Windows.UI.Xaml.Data.Binding;
                            if (bind != null)
                            {
                                // The binding path is looked up as a property declared directly on
                                // the header's runtime type. Inherited properties and dotted paths
                                // return null, and the node then has no children from this source.
                                return Header.GetType().GetTypeInfo().GetDeclaredProperty(bind.Path.Path);
                            }
                        }
                    }
                }

                // get from path property
                if (!string.IsNullOrEmpty(ChildItemsPath))
                {
                    return Header.GetType().GetTypeInfo().GetDeclaredProperty(ChildItemsPath);
                }

                // enum headers looking for best match
                foreach (var prop in Header.GetType().GetTypeInfo().DeclaredProperties)
                {
                    var propType = prop.PropertyType;
                    if (typeof(IEnumerable).IsAssignableFrom(propType) && propType.GetTypeInfo().IsGenericType)
                    {
                        var args = propType.GetTypeInfo().GenericTypeArguments;
                        if (args.Length == 1 && args[0] == Header.GetType())
                        {
                            return prop;
                        }
                    }
                }
            }

            return null;
        }

        private Line CreateConnector(C1OrgChart owner)
        {
            var ctl = new Line();
            // The up connector of a root node passes a null owner and falls back to this chart's
            // own settings.
            if (owner == null)
            {
                owner = this;
            }
            ctl.Visibility = Visibility.Collapsed;
            // Stroke settings are read once, when the line is created. Changing them later takes
            // effect through OnPropertyChanged, which calls UpdateContent, and that rebuilds every
            // element.
            ctl.Stroke = owner.ConnectorStroke;
            ctl.StrokeThickness = owner.ConnectorThickness;
            ctl.StrokeDashArray.Clear();
            if (owner.ConnectorDashArray != null)
            {
                foreach (double item in owner.ConnectorDashArray)
                {
                    ctl.StrokeDashArray.Add(item);
                }
            }
            ctl.StrokeDashCap = owner.ConnectorDashCap;
            ctl.StrokeEndLineCap = owner.ConnectorEndLineCap;
            ctl.StrokeStartLineCap = owner.ConnectorStartLineCap;
            // The connector spans both rows and both columns, so its coordinates cover the whole
            // node. Top-left alignment makes X1/Y1 measure from the grid origin.
            Grid.SetRowSpan(ctl, 2);
            Grid.SetColumnSpan(ctl, 2);
            ctl.HorizontalAlignment = HorizontalAlignment.Left;
            ctl.VerticalAlignment = VerticalAlignment.Top;
            _gRoot.Children.Add(ctl);
            return ctl;
        }

        /// <summary>
        /// Gets the center of a chart's header in _gRoot coordinates.
        /// </summary>
        /// <param name="chart"></param>
        /// <returns></returns>
        private Point GetHeaderCenter(C1OrgChart chart)
        {
            var hdr = chart._gHdr;
            var hdrSize = hdr.RenderSize;
            var center = new Point(hdrSize.Width / 2, hdrSize.Height / 2);
            // The centre is mapped into this node's _gRoot coordinates. Connectors span the whole
            // grid and are aligned top-left, so their X/Y values are measured in that same space.
            // The chart passed in must already be arranged, or RenderSize is zero.
            return hdr.TransformToVisual(_gRoot).TransformPoint(center);
        }

        /// <summary>
        /// Gets the center of the space between this node and its children.
        /// </summary>
        /// <returns></returns>
        private Point GetSpacingCenter()
        {
            Point center = new Point(0, 0);
            if (Orientation == Orientation.Vertical)
            {
                // Row 0 holds the header plus its margins, so its height is the boundary where the
                // across line is drawn, not the middle of a gap.
                center.Y = _gRoot.RowDefinitions[0].ActualHeight;
            }
            else
            {
                center.X = _gRoot.ColumnDefinitions[0].ActualWidth;
            }
            return center;
        }

        /// <summary>
        /// Gets the proper margin to use for the header so lines are lined up with headers.
        /// </summary>
        /// <returns></returns>
        private Thickness GetHeaderMargin()
        {
            var spacing = this.ChildSpacing;
            // Each side of the header gets half the spacing. Two adjacent siblings then sit a full
            // ChildSpacing apart. For example, a width of 20 gives 10 + 10 between siblings.
            var left = spacing.Width / 2;
            var top = spacing.Height / 2;
            var margin = new Thickness(left, top, left, top);
            // A root, or a child of a header-less node, has no up connector. Its leading margin is
            // therefore dropped so no empty gap appears above or left of it.
            if (_parent == null || _parent.Header == null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    margin.Top = 0;
                }
                else
                {
                    margin.Left = 0;
                }
            }
            return margin;
        }

        /// <summary>
        /// Clips the control to its actual bounds, so imperfectly aligned coordinates
        /// don't cause our arrows to stray outside the control's bounds.
        /// </summary>
        private void UpdateClipBounds()
        {
            // Only the root is clipped. Inner nodes must let connector ends near their edges meet
            // their parent's lines.
            if (_parent == null) // root only
            {
                var clip = new RectangleGeometry();
                // The clip is fixed to the current size, so it has to be recomputed whenever the
                // size changes.
                clip.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
                this.Clip = clip;
            }
        }

        private void C1OrgChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClipBounds();
        }

        private void C1OrgChart_Loaded(object sender, RoutedEventArgs e)
        {
            // ApplyTemplate makes sure _gRoot exists and the content is built before the first
            // clip is computed.
            ApplyTemplate();
            UpdateClipBounds();
        }
        #endregion
    }
}
