using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Util;
using Android.Widget;
using C1.Android.Chart.Interface;
using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.ComponentModel;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents the C1 TreeMap control.
    /// </summary>
    [C1LicensedControl]
    public class C1TreeMap : ChartBase, ITreeMap

    {
        private TreeMapCanvas _canvas = null;
        private TreeMapRenderer _renderer = null;
        internal const string TreeMapCanvasName = "treeMapCanvas";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Chart.C1TreeMap"/> class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can
        /// access the current theme, resources, etc.</param>
        /// <param name="attrs">The attributes of the XML tag that is inflating the view.</param>
        public C1TreeMap(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The UI must be built before the data label is assigned. Both constructors repeat the
            // same steps.
            InitializeUI();
            _dataLabel = new ChartDataLabel();
            _dataLabel.Chart = this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Android.Chart.C1TreeMap"/> class.
        /// </summary>
        /// <param name="context">The Context the view is running in, through which it can
        /// access the current theme, resources, etc.</param>
        public C1TreeMap(Context context) : base(context)
        {
            InitializeUI();
            _dataLabel = new ChartDataLabel();
            _dataLabel.Chart = this;
        }

        private void InitializeUI()
        {
            _canvas = new TreeMapCanvas(Context);
            _canvas.Chart = this;
            _renderer = new TreeMapRenderer(this);
            _canvas.ChartRenderer = _renderer;

            // The canvas fills the whole control and does the actual drawing through the renderer.
            LayoutParams lp = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            _canvas.LayoutParameters = lp;
            AddView(_canvas);

            // Both the control and its canvas must be allowed to draw; by default Android skips
            // OnDraw for a ViewGroup.
            SetWillNotDraw(false);
            _canvas.SetWillNotDraw(false);

            // Taps are routed to OnPointerPressed, which handles selection.
            var tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.Tapped += OnPointerPressed;

            // Keeps the tooltip above the canvas that was just added, so it is not hidden behind
            // it.
            if (ToolTip != null)
            {
                ToolTip.BringToFront();
            }
        }

        #region Property

        private void SetValue(DependencyProperty dp, object value)
        {
            ((DependencyProperty)dp).SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return ((DependencyProperty)dp).GetValue(this);
        }

        /// <summary>
        /// Identifies the <see cref="BindingName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingNameProperty =
            DependencyPropertyEx.Register<C1TreeMap, string>(p => p.BindingName, null, null,
                (s, o, n) =>
                {
                    var self = s as C1TreeMap;
                    self.DataPropertyChanged(o);
                });

        /// <summary>
        /// Gets or sets a string that contains fields that will be displayed in TreeMap labels.
        /// </summary>
        /// <example>
        /// Set <b>BindingName</b>
        /// <code lang="xml">
        /// &lt;FlexChart BindingName="Country,Downloads" ItemsSource="{Binding}"/&gt;
        /// </code>
        /// </example>
        public string BindingName { get { return (string)GetValue(BindingNameProperty); } set { SetValue(BindingNameProperty, value); } }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyPropertyEx.Register<C1TreeMap, TreeMapType>(p => p.ChartType, TreeMapType.Squarified, null,
                (s, o, n) =>
                {
                    var self = s as C1TreeMap;
                    self.PropertyChanged();
                });

        /// <summary>
        /// Gets or sets the draw type of the TreeMap.
        /// </summary>
        public TreeMapType ChartType { get { return (TreeMapType)GetValue(ChartTypeProperty); } set { SetValue(ChartTypeProperty, value); } }


        /// <summary>
        /// Identifies the <see cref="ChildItemsPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyPropertyEx.Register<C1TreeMap, string>(p => p.ChildItemsPath, null, null,
                (s, o, n) =>
                {
                    var self = s as C1TreeMap;
                    self.DataPropertyChanged(o);
                });

        /// <summary>
        /// Gets or sets the collection path for each TreeMap level.
        /// </summary>
        public string ChildItemsPath { get { return (string)GetValue(ChildItemsPathProperty); } set { SetValue(ChildItemsPathProperty, value); } }

        /// <summary>
        /// Identifies the <see cref="MaxDepth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxDepthProperty =
            DependencyPropertyEx.Register<C1TreeMap, int>(p => p.MaxDepth, 0, null,
                (s, o, n) =>
                {
                    // The arguments are cast to int by the typed handler signature.
                    // MaxDepthPropertyChanged then decides whether tap-to-drill is wired up.
                    var on = s as C1TreeMap;
                    on.MaxDepthPropertyChanged(o, n);
                });

        /// <summary>
        /// Gets or sets the maximum number of levels displayed on the screen at one time.
        /// Setting to 0 means there are no restrictions.
        /// </summary>
        public int MaxDepth { get { return (int)GetValue(MaxDepthProperty); } set { SetValue(MaxDepthProperty, value); } }

        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyPropertyEx.Register<C1TreeMap, object>(p => p.SelectedItem, null, null,
                (s, o, n) =>
                {
                    var on = s as C1TreeMap;
                    on.PropertyChanged();
                });

        /// <summary>
        /// Gets or sets an item that has been selected.
        /// </summary>
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        private ChartDataLabel _dataLabel = null;

        /// <summary>
        /// Gets or sets the data labels settings.
        /// </summary>
        public ChartDataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                // Only rebinds and redraws when a different instance is assigned. A null label is
                // stored without being attached to a chart.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = this;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurs before the node is been rendered. 
        /// </summary>
        public event EventHandler<RenderNodeEventArgs> NodeRendering;
        /// <summary>
        /// Occurs after the node is been rendered.
        /// </summary>
        public event EventHandler<RenderNodeEventArgs> NodeRendered;

        #endregion

        #region Public

        /// <summary>
        /// Retrieves information about the parts of a TreeMap chart at a given point.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns>An <see cref="ChartHitTestInfo"/> instance with information about the location.</returns>
        public override ChartHitTestInfo HitTest(C1Point pt)
        {
            return _renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        #endregion

        #region ITreeMap
        IChartDataLabel ITreeMap.DataLabel
        {
            get { return _dataLabel; }
        }
        IEnumerable ITreeMap.Items
        {
            get { return this.ItemsSource as IEnumerable; }
        }
        /// <summary>
        /// Label rendering is never vetoed, and the label text is left unchanged.
        /// </summary>
        bool ITreeMap.OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt)
        {
            return true;
        }
        void ITreeMap.OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt)
        {

        }
        string[] ITreeMap.GetLegendLabels()
        {
            return _renderer.GetLegendLabels();
        }
        #endregion

        #region Override
        /// <summary>
        /// Forces the control to invalidate its layout and immediately re-render its content.
        /// </summary>
        public override void Invalidate()
        {
            // Redraws are suppressed while an update batch is open (_updating > 0) or before the
            // canvas exists. The canvas is marked dirty so that arranging it rebuilds the layout.
            if (_updating == 0 && _canvas != null)
            {
                if (_dataChanged)
                {
                    _dataChanged = false;
                }
                _canvas.Dirty = true;
                _canvas.InvalidateArrange();
            }
        }

        CollectionHelper _collectionHelper;

        /// <summary>
        /// ItemsSource changed handler
        /// </summary>
        /// <param name="oldValue"></param>
        protected override void OnItemsSourceChanged(object oldValue)
        {
            // The helper is reused: it is disposed and then pointed at the new source, so the
            // CollectionChanged subscription made at creation is not added twice.
            if (_collectionHelper != null)
            {
                _collectionHelper.Dispose();
                _collectionHelper.ItemsSource = ItemsSource;
            }
            else
            {
                _collectionHelper = new CollectionHelper(ItemsSource);
                _collectionHelper.CollectionChanged += HandleCollectionChanged;
            }
            NotifyPropertyChanged(ItemsSource);
            base.OnItemsSourceChanged(oldValue);
        }

        /// <summary>
        /// Per-item change tracking applies only when the source is a sequence of
        /// INotifyPropertyChanged items; any other source relies only on collection changes.
        /// </summary>
        void NotifyPropertyChanged(object obj)
        {
            if (obj is IEnumerable<INotifyPropertyChanged> ipcs)
            {
                NotifyPropertyChanged(ipcs);
            }
        }

        void NotifyPropertyChanged(IEnumerable<INotifyPropertyChanged> ipcs)
        {
            foreach (INotifyPropertyChanged ipc in ipcs)
            {
                _collectionHelper.AttachPropertyChangedEvent(ipc);
            }
        }

        /// <summary>
        /// A collection or item change marks the data dirty and triggers a redraw.
        /// </summary>
        void HandleCollectionChanged(object sender, System.EventArgs e)
        {
            _dataChanged = true;
            this.Invalidate();
        }

        /// <summary>
        /// The tooltip will show this content.
        /// </summary>
        /// <param name="hti"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        protected override string GetContent(ChartHitTestInfo hti, string template)
        {
            return _renderer.GetContent(hti, template);
        }

        /// <summary>
        /// Raises the pointer pressed event.
        /// </summary>
        /// <param name="e">Pointer Press event data.</param>
        protected void OnPointerPressed(object sender, C1TappedEventArgs e)
        {
            base.OnPointerPressed(e);
            // With SelectionMode set to None, taps are left to Tree_Tapped, which drills down
            // instead of selecting.
            if (SelectionMode != ChartSelectionModeType.None)
            {
                HandleSelection(GetTappedPoint(e));
            }
        }
        #endregion

        #region Private
        private void HandleSelection(C1Point pt)
        {
            var hti = HitTest(pt);
            // A hit counts only when it is within 2 units of a node. Tapping empty space clears
            // the selection.
            if (hti.Item != null && hti.Distance < 2)
            {
                this.SelectedItem = hti.Item;
            }
            else
            {
                this.SelectedItem = null;
            }
        }

        #region Propeerty Changed Handler
        protected void MaxDepthPropertyChanged(int oldValue, int newValue)
        {
            // The cast always succeeds, since this method runs on the instance itself.
            var self = this as C1TreeMap;
            if (self != null)
            {
                // The handler is removed before it is added, so repeated changes never attach
                // Tree_Tapped more than once. When the old and new values are equal it is only
                // detached.
                if (oldValue != newValue)
                {
                    self.Tapped -= self.Tree_Tapped;
                    self.Tapped += self.Tree_Tapped;
                }
                else
                {
                    self.Tapped -= self.Tree_Tapped;
                }
            }
            PropertyChanged();
        }
        #endregion
        #endregion

        #region Event handlers
        /// <summary>
        /// The event args object is allocated only when the event has subscribers.
        /// </summary>
        void ITreeMap.OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            if (NodeRendering != null)
            {
                var e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                NodeRendering(this, e);
            }
        }


        void ITreeMap.OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            if (NodeRendered != null)
            {
                var e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                NodeRendered(this, e);
            }
        }
        #endregion


        /// <summary>
        /// Navigates one level up in the TreeMap hierarchy.
        /// </summary>
        public void DrillUp()
        {
            // With MaxDepth below 2, one level shows the siblings of the current parent, which are
            // the grandparent's children. Otherwise the parent node itself is shown. Leaving the
            // top level sets CurrentItems to null, which shows the whole tree.
            if (CurrentItems == null)
            {
                return;
            }
            var vi = CurrentItems.FirstOrDefault();
            if (vi != null && vi.ParentItem != null)
            {
                var tmp = new List<TreeItem>();
                // If there is no grandparent, tmp stays empty and CurrentItems becomes an empty
                // list, not null.
                if (MaxDepth < 2)
                {
                    if (vi.ParentItem.ParentItem != null && vi.ParentItem.ParentItem.Items.Any())
                    {
                        tmp.AddRange(vi.ParentItem.ParentItem.Items);
                    }
                }
                else
                {
                    tmp.Add(vi.ParentItem);
                }
                CurrentItems = tmp;
            }
            else
            {
                CurrentItems = null;
            }
        }

        /// <summary>
        /// Navigates one level down into the selected item of the TreeMap.
        /// </summary>
        public void DrillDown()
        {
            // Drilling down does nothing if SelectedItem is not found anywhere in the processed
            // tree.
            var viewModelItem = GetViewItem(ProcessedItems, SelectedItem);
            if (viewModelItem != null)
            {
                DrillDown(viewModelItem);
            }
        }

        private void DrillDown(TreeItem selectedViewItem)
        {
            // Only nodes that have children can be drilled into. With MaxDepth of 2 or more, the
            // node itself becomes the root of the view.
            if (selectedViewItem != null && selectedViewItem.Items.Any())
            {
                var tmp = new List<TreeItem>();
                if (MaxDepth < 2 && selectedViewItem.Items != null && selectedViewItem.Items.Any())
                {
                    tmp.AddRange(selectedViewItem.Items);
                }
                else
                {
                    tmp.Add(selectedViewItem);
                }
                CurrentItems = tmp;
            }
        }

        /// <summary>
        /// Tap-to-drill applies only when selection is off, so the two tap behaviours never both
        /// run.
        /// </summary>
        private void Tree_Tapped(object sender, C1TappedEventArgs e)
        {
            if (SelectionMode != ChartSelectionModeType.None) return;
            var hti = this.HitTest(e.GetPosition(this));
            if (hti.Distance < 2)
            {
                var itemEntry = this.GetViewItem(this.ProcessedItems, hti.Item);
                this.DrillDown(itemEntry);
            }
        }

        /// <summary>
        /// Depth-first search that matches a node by its original item or by its flat item,
        /// comparing references.
        /// </summary>
        private TreeItem GetViewItem(List<TreeItem> items, object dataItem)
        {
            TreeItem result = null;
            result = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
            if (result == null)
            {
                foreach (TreeItem item in items)
                {
                    result = this.GetViewItem(item.Items, dataItem);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        internal List<TreeItem> ProcessedItems
        {
            get
            {
                return _renderer.ProcessedItems;
            }
        }

        /// <summary>
        /// Setting this redirects the renderer to a different subtree and redraws immediately.
        /// </summary>
        internal List<TreeItem> CurrentItems
        {
            get
            {
                return _renderer.CurrentItems;
            }
            set
            {
                _renderer.CurrentItems = value;
                this.Invalidate();
            }
        }
    }
}
