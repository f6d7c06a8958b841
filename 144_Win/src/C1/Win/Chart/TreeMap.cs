using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DorviRo;
using C1.Util.Licensing;
using C1.Win.Chart.Design;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a <see cref="TreeMap"/> chart control.
	/// </summary>
	[C1AboutName("C1.Win.Chart.TreeMap")]
	[LicenseProvider]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(TreeMap), "FlexChart.png")]
	[C1Description("TreeMap", "Represents a TreeMap chart control.")]
	[Designer(typeof(TreeMapDesigner))]
	public class TreeMap : FlexChartBase, ITreeMap
	{
		private GdiRenderEngine engine;
		private TreeMapRenderer renderer;
		private string binding;
		private string bindingName;
		private string childItemsPath;
		private object dataSource;
		private TreeMapType chartType;
		private DataLabel dataLabel;
		private object selectedItem;
		private int maxDepth;
		private CollectionObserver collectionObserver;
		private object[] designItems;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeMap"/> class.
		/// </summary>
		public TreeMap()
		{
			ProviderInfo.Validate(typeof(TreeMap), this);

			engine = new GdiRenderEngine();
			renderer = new TreeMapRenderer(this);
			base.Renderer = renderer;
			dataLabel = new DataLabel(this, LabelPosition.Center, "{name}");
			ToolTip.Content = "{value}";

			// The observer refreshes the control when any nested observable collection changes.
			collectionObserver = new CollectionObserver(() =>
			{
				Refresh();
			});

			// Reattached after every render so that collections reached during the last layout are
			// the ones observed.
			Rendered += (s, e) =>
				{
					collectionObserver.Attach(TreeMapUtils.GetObservableCollections((ITreeMap)this));
				};
		}

		/// <summary>
		/// Gets or sets the name of the property of the data item that contains the chart value.
		/// </summary>
		[Localization.C1Description("TreeMap.Binding", "Gets or sets the name of the property of the data item that contains the chart value.")]
		public string Binding
		{
			get { return binding; }
			set
			{
				if (binding != value)
				{
					binding = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property that contains the name of the data item.
		/// </summary>
		[Localization.C1Description("TreeMap.BindingName", "Gets or sets the name of the property that contains the name of the data item.")]
		public string BindingName
		{
			get { return bindingName; }
			set
			{
				if (bindingName != value)
				{
					bindingName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property of collection that contains child items.
		/// </summary>
		[Localization.C1Description("TreeMap.ChildItemsPath", "Gets or sets the name of the property of collection that contains child items.")]
		public string ChildItemsPath
		{
			get { return childItemsPath; }
			set
			{
				if (childItemsPath != value)
				{
					childItemsPath = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the collection of objects that contains the data for tree map chart.
		/// </summary>
		[Localization.C1Description("TreeMap.DataSource", "Gets or sets the collection of objects that contains the data for tree map chart.")]
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				// The handlers are moved from the old source to the new one, so a replaced source
				// no longer triggers redraws.
				if (dataSource != value)
				{
					// detach collection changed
					var ncc = dataSource as INotifyCollectionChanged;
					if (ncc != null)
						ncc.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnCollectionChanged);

					var bl = dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged -= new ListChangedEventHandler(OnListChanged);

					// Drops nested-collection subscriptions of the old source; they are attached
					// again on the next render.
					collectionObserver.Detach();

					// attach collection changed
					dataSource = value;
					ncc = dataSource as INotifyCollectionChanged;
					if (ncc != null)
						ncc.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);

					bl = dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged += new ListChangedEventHandler(OnListChanged);

					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the chart type.
		/// </summary>
		[Localization.C1Description("TreeMap.ChartType", "Gets or sets the chart type.")]
		public TreeMapType ChartType
		{
			get { return chartType; }
			set
			{
				if (chartType != value)
				{
					chartType = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets the data label for data items.
		/// </summary>
		[Localization.C1Description("TreeMap.DataLabel", "Gets the data label for data items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataLabel DataLabel
		{
			get { return dataLabel; }
		}

		/// <summary>
		/// Gets or sets the selected data item.
		/// </summary>
		[Localization.C1Description("TreeMap.SelectedItem", "Gets or sets the selected data item.")]
		[Browsable(false)]
		public object SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (selectedItem != value)
				{
					selectedItem = value;
					OnSelectionChanged(EventArgs.Empty);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of displayed node levels.
		/// </summary>
		[Localization.C1Description("TreeMap.MaxDepth", "Gets or sets the maximum number of displayed node levels.")]
		public int MaxDepth 
		{
			get
			{
				return maxDepth;
			}
			set
			{
				if (maxDepth != value )
				{
					maxDepth = value;
					// Drill-down clicks are handled only while MaxDepth is positive. Removing
					// before adding keeps the handler from being attached twice.
					if (maxDepth > 0)
					{
						MouseClick -= TreeMap_MouseClick;
						MouseClick += TreeMap_MouseClick;
					}
					else {
						MouseClick -= TreeMap_MouseClick;
					}
					Redraw();
				}
			}
		}

		/// <summary>
		/// Fires before rendering node.
		/// </summary>
		[Localization.C1Description("TreeMap.NodeRendering", "Fires before rendering node.")]
		public event EventHandler<RenderNodeEventArgs> NodeRendering;

		/// <summary>
		/// Fires after rendering node.
		/// </summary>
		[Localization.C1Description("TreeMap.NodeRendered", "Fires after rendering node.")]
		public event EventHandler<RenderNodeEventArgs> NodeRendered;

		System.Collections.IEnumerable ITreeMap.Items
		{
			get
			{
				// In the designer with no data, three sample groups are shown so the control is
				// not empty.
				if (DesignMode && DataSource == null)
				{
					if (designItems == null)
						designItems = new object[] {
							new NamedValue<string, string>("Group1", "15"),
							new NamedValue<string, string>("Group2", "12"),
							new NamedValue<string, string>("Group3", "8"),
						};
					return designItems;
				}
				return DataSource as IEnumerable;
			}
		}

		string ITreeMap.Binding
		{
			get
			{
				if (DesignMode && string.IsNullOrEmpty(Binding))
					return "Value";
				return Binding;
			}
		}

		string ITreeMap.BindingName
		{
			get
			{
				// Checks Binding rather than BindingName, so a designer default name is supplied
				// only when no value binding is set.
				if (DesignMode && string.IsNullOrEmpty(Binding))
					return "Name";
				return BindingName;
			}
		}

		IDataLabel ITreeMap.DataLabel
		{
			get { return DataLabel; }
		}

		string[] ITreeMap.GetLegendLabels()
		{
			// With a legend item format handler, each label is passed through it; otherwise the
			// renderer's labels are used.
			if (HasLegendItemFormat)
			{
				var items = renderer.Items;
				var labels = new string[items.Count];
				for (int i = 0; i < items.Count; i++)
				{
					var fe = new LegendItemFormatEventArgs(items[i].Item) { Text = items[i].Label };
					OnLegendItemFormat(fe);
					labels[i] = fe.Text;
				}
				return labels;
			}
			return renderer.GetLegendLabels();
		}

		/// <summary>
		/// Calculates which part of the TreeMap chart is under the mouse cursor.
		/// </summary>
		/// <param name="pt">A System.Drawing.Point object that specifies the location of the mouse cursor in client coordinates.</param>
		/// <returns>A HitTestInfo object that contains information about what part of the chart is under the specified point.</returns>
		public override HitTestInfo HitTest(System.Drawing.Point pt)
		{
			return renderer.HitTest(new _Point(pt.X, pt.Y)); 
		}

		/// <summary>
		/// Overridden to paint TreeMap chart.
		/// </summary>
		/// <param name="pe">A PaintEventArgs object that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			engine.c(pe.Graphics, false);
			if (SmoothingMode == ChartSmoothingMode.HighSpeed)
				pe.Graphics.SmoothingMode = SmoothingMode.None;
			else
				pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			renderer.Render(engine, ClientSize.Width, ClientSize.Height);
		}

		/// <summary>
		/// Overridden to redraw the TreeMap chart after its size has changed.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Invalidate();
		}

		/// <summary>
		/// Overridden to select data point when user clicks on it.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (SelectionMode == ChartSelectionMode.Point)
				SelectItemAt(e.X, e.Y);
		}

		private void SelectItemAt(int x, int y)
		{
			var hti = HitTest(new System.Drawing.Point(x, y));
			// Only a hit within 2 units of a node selects it; any other click clears the
			// selection.
			if (hti.Item != null && hti.Distance < 2)
				SelectedItem = hti.Item;
			else
				SelectedItem = null;
		}

		/// <summary>
		/// Retrieves a label for the specified <see cref="HitTestInfo"/>.
		/// </summary>
		/// <param name="hti">A <see cref="HitTestInfo"/> intance.</param>
		/// <param name="s">A label.</param>
		protected override string GetContent(HitTestInfo hti, string s)
		{
			return renderer.GetContent(hti, s);
		}

		bool ITreeMap.OnLabelRendering(IRenderEngine engine, ref string s, object o, DorviRo._Point pt)
		{
			return true;
		}

		void ITreeMap.OnLabelRendered(IRenderEngine engine, string s, object o, DorviRo._Point pt)
		{
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Redraw();
		}

		void OnListChanged(object sender, ListChangedEventArgs e)
		{
			Redraw();
		}

		void TreeMap_MouseClick(object sender, MouseEventArgs e)
		{
			// Left click drills into a node that has children; right click steps back one level,
			// or to the root layout when no parent remains.
			if (e.Button == MouseButtons.Left)
			{
				var hti = renderer.HitTest(new DorviRo._Point(e.X, e.Y));
				if (hti.Distance < 2)
				{
					TreeItem titem = GetTreeItem(ProcessedTreeItems, hti.Item);
					if (titem != null && titem.Items.Any())
					{
						List<TreeItem> newLayoutItems = new List<TreeItem>();
						// With MaxDepth below 2, the children are laid out directly; otherwise the
						// clicked node is shown as the single root with its subtree.
						if (MaxDepth < 2 && titem.Items != null && titem.Items.Any())
						{
							newLayoutItems.AddRange(titem.Items);
						}
						else 
						{
							newLayoutItems.Add(titem);
						}
						CurrentTreeItems = newLayoutItems;
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// Null means the full top-level layout is shown, so there is nothing to go back
				// to.
				if (CurrentTreeItems == null)
				{
					return;
				}

				var firstTreeItem = CurrentTreeItems.FirstOrDefault();
				if (firstTreeItem != null && firstTreeItem.ParentItem != null)
				{
					var newLayout = new List<TreeItem>();
					if (MaxDepth < 2)
					{
						// At the second level the grandparent is missing, so newLayout is set to null
						// to return to the full top-level layout.
						if (firstTreeItem.ParentItem.ParentItem != null && firstTreeItem.ParentItem.ParentItem.Items.Any())
						{
							 newLayout.AddRange(firstTreeItem.ParentItem.ParentItem.Items);
						}
						else
						{
							newLayout = null;
						}
					}
					else 
					{
						newLayout.Add(firstTreeItem.ParentItem);
					}

					CurrentTreeItems = newLayout;
					return;
				}

				CurrentTreeItems = null;
			}
		}

		/// <summary>
		/// Depth-first search matching either the original item or its flat item list; returns null
		/// when nothing matches.
		/// </summary>
		private TreeItem GetTreeItem(List<TreeItem> list, object dataItem)
		{
			TreeItem resultItem = null;
			resultItem = list.Where(p => p.OriginalItem == dataItem ||
			(object)p.OriginalFlatItems == dataItem).FirstOrDefault();

			if (resultItem == null)
			{
				foreach (var treeItem in list)
				{
					resultItem = GetTreeItem(treeItem.Items, dataItem);
					if (resultItem != null)
					{
						break;
					}
				}
			}
			return resultItem;
		}

		void ITreeMap.OnNodeRendering(IRenderEngine engine, object o, double x, double y, double w, double h, int depth, bool isTitle)
		{
			// The event args are created only when a handler is attached.
			if (NodeRendering != null) {
				var e = new RenderNodeEventArgs(engine, o, x, y, w, h, depth, isTitle);
				NodeRendering(this, e);
			}
		}

		void ITreeMap.OnNodeRendered(IRenderEngine engine, object o, double x, double y, double w, double h, int depth, bool isTitle)
		{
			if (NodeRendered != null) {
				var e = new RenderNodeEventArgs(engine, o, x, y, w, h, depth, isTitle);
				NodeRendered(this, e);
			}
		}

		internal List<TreeItem> ProcessedTreeItems
		{
			get
			{
				return renderer.ProcessedItems;
			}
		}

		internal List<TreeItem> CurrentTreeItems
		{
			get
			{
				return renderer.CurrentItems;
			}
			set
			{
				// Changing the current layout repaints without rebuilding the processed tree.
				renderer.CurrentItems = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Overridden to dispose resources.
		/// </summary>
		/// <param name="disposing">Determines whether to dispose managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Detached before base disposal so collection changes no longer call Refresh on a
			// disposed control.
			collectionObserver?.Detach();
			base.Dispose(disposing);
		}
	}
}
