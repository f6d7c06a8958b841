using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Drawing.Drawing2D;

namespace C1.Win.Chart
{
	/// <summary>
	/// TreeMap is a control to visualize hierarchical(tree-structured) data with a set of nested rectangles.
	/// Size of the rectangles are determined by <see cref="DorviRo.Series.Binding"/>.
	/// </summary>
	[C1.Util.Licensing.C1AboutName("C1.Win.Chart.TreeMap")]
	[LicenseProvider]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(TreeMap), "FlexChart.png")]
	[Designer("C1.Win.Chart.Design.TreeMapDesigner, C1.Win.FlexChart.4.Design, Version=4.0.20181.296, Culture=neutral, PublicKeyToken=3aa2920c09e0aefd")]
	public class TreeMap : FlexChartBase, DorviRo.ITreeMap
	{
		private GraphicsRenderEngine _engine;
		private DorviRo.TreeMapRenderer _renderer;

		private string _binding;
		private string _bindingName;
		private string _childItemsPath;

		private object _dataSource;
		private DorviRo.TreeMapType _chartType;

		private DataLabel _dataLabel;
		private object _selectedItem;
		private int _maxDepth;

		private object[] _designTimeData;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeMap"/> class.
		/// </summary>
		public TreeMap()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(TreeMap), this);

			this._engine = new GraphicsRenderEngine();
			this._renderer = new DorviRo.TreeMapRenderer(this);
			this._dataLabel = new DataLabel(this, DorviRo.LabelPosition.Center, "{name}");
		}

		/// <summary>
		/// Gets or sets the name of the property used to determine the relative size of each data item.
		/// </summary>
		public string Binding
		{
			get
			{
				return _binding;
			}
			set
			{
				if (_binding != value)
				{
					_binding = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property used to obtain name (title) by group.
		/// </summary>
		public string BindingName
		{
			get
			{
				return _bindingName;
			}
			set
			{
				if (_bindingName != value)
				{
					_bindingName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property used to get child data items.
		/// </summary>
		public string ChildItemsPath
		{
			get
			{
				return _childItemsPath;
			}
			set
			{
				if (_childItemsPath != value)
				{
					_childItemsPath = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data source that contains a list of data items to plot on the chart.
		/// </summary>
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// Event handlers move with the source: the old collection is unsubscribed before
				// the field changes, so a replaced list no longer triggers redraws of this chart.
				if (_dataSource != value)
				{
					var cc = _dataSource as INotifyCollectionChanged;
					if (cc != null)
						cc.CollectionChanged -= CollectionChanged;
					var bl = _dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged -= ListChanged;

					_dataSource = value;

					// A source that implements both INotifyCollectionChanged and IBindingList gets
					// both handlers, so one change may call Redraw twice.
					cc = _dataSource as INotifyCollectionChanged;
					if (cc != null)
						cc.CollectionChanged += CollectionChanged;
					bl = _dataSource as IBindingList;
					if (bl != null)
						bl.ListChanged += ListChanged;

					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the graphic type of the TreeMap.
		/// </summary>
		public DorviRo.TreeMapType ChartType
		{
			get
			{
				return _chartType;
			}
			set
			{
				if (_chartType != value)
				{
					_chartType = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="DataLabel"/> object used to display labels for chart elements.
		/// </summary>
		public DataLabel DataLabel
		{
			get
			{
				return _dataLabel;
			}
		}

		/// <summary>
		/// Gets or sets the selected item of TreeMap
		/// </summary>
		public object SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				if (_selectedItem != value)
				{
					_selectedItem = value;

					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets maximum displayed depth of the TreeMap, starting with 1. 1 indicates root-level tiles only. 
		/// If the value is less or equal 0, the whole tree is displayed on page load, and the subsequent drilldown byclick doesn’t happen.
		/// </summary>
		public int MaxDepth
		{
			get
			{
				return _maxDepth;
			}
			set
			{
				if (_maxDepth != value)
				{
					_maxDepth = value;
					// Removing the handler before adding it keeps exactly one subscription however
					// often MaxDepth is set to a positive value. At zero or below, clicks no
					// longer drill down or back up.
					if (_maxDepth > 0)
					{
						this.MouseClick -= new MouseEventHandler(TreeMap_MouseClick);
						this.MouseClick += new MouseEventHandler(TreeMap_MouseClick);
					}
					else
					{
						this.MouseClick -= new MouseEventHandler(TreeMap_MouseClick);
					}
					Redraw();
				}
			}
		}

		/// <summary>
		/// Occurs when a rendering node.
		/// </summary>
		public event EventHandler<RenderNodeEventArgs> NodeRendering;

		/// <summary>
		/// Occurs when rendered a node.
		/// </summary>
		public event EventHandler<RenderNodeEventArgs> NodeRendered;

		#region ITreeMap
		IEnumerable DorviRo.ITreeMap.Items
		{
			get
			{
				// In the designer with no data source, three fixed groups are shown so the control
				// is not drawn empty. The array is built once and reused.
				if (this.DesignMode && this.DataSource == null)
				{
					if (_designTimeData == null)
					{
						_designTimeData = new object[] { 
							new { Name ="Group1", Value = "15"},
							new { Name ="Group2", Value = "12"},
							new { Name ="Group3", Value = "8"},
						};
					}
					return _designTimeData;
				}
				return this.DataSource as IEnumerable;
			}
		}

		string DorviRo.ITreeMap.Binding
		{
			get
			{
				// These design-time defaults match the property names of the placeholder items
				// above.
				if (this.DesignMode && string.IsNullOrEmpty(this.Binding))
					return "Value";
				return Binding;
			}
		}

		string DorviRo.ITreeMap.BindingName
		{
			get
			{
				// This checks Binding, not BindingName, so the "Name" default applies only while
				// Binding is empty.
				if (DesignMode && string.IsNullOrEmpty(Binding))
					return "Name";
				return BindingName;
			}
		}

		DorviRo.IDataLabel DorviRo.ITreeMap.DataLabel
		{
			get
			{
				return DataLabel;
			}
		}

		string[] DorviRo.ITreeMap.GetLegendLabels()
		{
			return _renderer.GetLegendLabels();
		}
		#endregion

		#region Mouse
		/// <inheritdoc />
		public override DorviRo.HitTestInfo HitTest(Point pt)
		{
			return _renderer.HitTest(new _Point(pt.X, pt.Y));
		}

		/// <inheritdoc />
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			_engine.SetGraphics(pe.Graphics);
			// HighSpeed turns antialiasing off; every other mode draws antialiased.
			if (SmoothingMode == ChartSmoothingMode.HighSpeed)
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			else
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			_renderer.Render(_engine, this.ClientSize.Width, this.ClientSize.Height);
		}
		
		/// <inheritdoc />
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.Invalidate();
		}

		/// <inheritdoc />
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (SelectionMode == DorviRo.ChartSelectionMode.Point)
				HandleSelection(e.X, e.Y);
		}

		private void HandleSelection(int x, int y)
		{
			var hti = HitTest(new Point(x, y));
			// A hit counts only when it falls on an item or within 2 units of it. A click anywhere
			// else clears the selection.
			if (hti.Item != null && hti.Distance < 2)
			{
				SelectedItem = hti.Item;
				return;
			}
			SelectedItem = null;
		}
		#endregion

		#region ITooltipProvider
		/// <inheritdoc />
		protected override string GetContent(DorviRo.HitTestInfo hti, string s)
		{
			return _renderer.GetContent(hti, s);
		}
		#endregion

		#region IDataLabelProvider
		bool DorviRo.ITreeMap.OnLabelRendering(DorviRo.IRenderEngine engine, ref string text, object item, _Point pt)
		{
			return true;
		}

		void DorviRo.ITreeMap.OnLabelRendered(DorviRo.IRenderEngine engine, string text, object item, _Point pt)
		{
		}
		#endregion

		private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Redraw();
		}

		private void ListChanged(object sender, ListChangedEventArgs e)
		{
			Redraw();
		}

		/// <summary>
		/// Save image to stream.
		/// </summary>
		/// <param name="stream">Stream to save.</param>
		/// <param name="fmt">Image format.</param>
		/// <param name="w">Image width.</param>
		/// <param name="h">Image height.</param>
		public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
		{
			// SVG output is text from the render engine; the background is filled first so the
			// image is not transparent. The writer is flushed but not disposed, so the caller's
			// stream stays open.
			if (fmt == ImageFormat.Svg)
			{
				var engine = new SvgRenderEngine(w, h);

				using (var bkgBrush = new SolidBrush(BackColor))
				{
					engine.SetFill(bkgBrush);
					engine.DrawRect(0, 0, w, h);
					engine.SetFill(null);
				}

				this._renderer.Render(engine, w, h);

				StreamWriter sw = new StreamWriter(stream);
				sw.Write(engine.ToString());
				sw.Flush();
			}
			else
			{
				// The bitmap is never disposed here. Only Png and Jpg are encoded; any other
				// non-SVG format writes nothing to the stream.
				var bmp = new Bitmap(w, h);
				using (var g = Graphics.FromImage(bmp))
				{
					using (var bkgBrush = new SolidBrush(BackColor))
						g.FillRectangle(bkgBrush, 0, 0, w, h);
					var engine = new GraphicsRenderEngine();
					engine.SetGraphics(g);
					this._renderer.Render(engine, w, h);
				}
				if (fmt == ImageFormat.Png)
					bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				else if (fmt == ImageFormat.Jpg)
					bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
		}
		
		void TreeMap_MouseClick(object sender, MouseEventArgs e)
		{
			// Left click drills into the clicked tile. With MaxDepth below 2 the view becomes that
			// tile's children; otherwise the view becomes the tile itself, so its subtree is
			// drawn.
			if (e.Button == MouseButtons.Left)
			{
				var hti = _renderer.HitTest(new _Point(e.X, e.Y));
				if (hti.Distance < 2)
				{
					var vitem = GetViewItem(this.ProcessedItems, hti.Item);
					// Items is dereferenced by Any() here before the null check below, so a tile
					// whose Items is null throws instead of being skipped.
					if (vitem != null && vitem.Items.Any())
					{
						var vitems = new List<DorviRo.TreeItem>();
						if (MaxDepth < 2 && vitem.Items != null && vitem.Items.Any())
							vitems.AddRange(vitem.Items);
						else
							vitems.Add(vitem);
						this.CurrentItems = vitems;
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// Right click climbs one level from the first displayed item. At the top level,
				// CurrentItems becomes null, which the renderer treats as the full tree.
				if (CurrentItems == null)
					return;

				var oitem = CurrentItems.FirstOrDefault();
				if (oitem != null && oitem.ParentItem != null)
				{
					var vitems = new List<DorviRo.TreeItem>();
					if (MaxDepth < 2)
					{
						// With MaxDepth below 2 the view is the grandparent's children, the parent
						// and its siblings. If there is no grandparent, the view returns to the full tree.
						if (oitem.ParentItem.ParentItem != null && oitem.ParentItem.ParentItem.Items.Any())
							vitems.AddRange(oitem.ParentItem.ParentItem.Items);
					}
					else
						vitems.Add(oitem.ParentItem);
					this.CurrentItems = vitems.Count > 0 ? vitems : null;
				}
				else
					this.CurrentItems = null;
			}
		}

		/// <summary>
		/// Depth-first search for the view node whose source object, or flattened source, is the
		/// given data item. It returns null if none matches.
		/// </summary>
		private DorviRo.TreeItem GetViewItem(List<DorviRo.TreeItem> items, object dataItem)
		{
			DorviRo.TreeItem retItem = null;
			retItem = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
			if (retItem == null)
			{
				foreach (var it in items)
				{
					retItem = GetViewItem(it.Items, dataItem);
					if (retItem != null)
						break;
				}
			}
			return retItem;
		}

		#region ITreeMap
		void DorviRo.ITreeMap.OnNodeRendering(DorviRo.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
		{
			if (NodeRendering != null)
			{
				var e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
				this.NodeRendering(this, e);
			}
		}

		void DorviRo.ITreeMap.OnNodeRendered(DorviRo.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
		{
			if (NodeRendered != null)
			{
				var e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
				this.NodeRendered(this, e);
			}
		}
		#endregion

		#region Properties for testing
		internal List<DorviRo.TreeItem> ProcessedItems 
		{ 
			get 
			{ 
				return this._renderer.ProcessedItems; 
			} 
		}

		/// <summary>
		/// Setting this only invalidates the control; it does not go through Redraw.
		/// </summary>
		internal List<DorviRo.TreeItem> CurrentItems
		{
			get
			{
				return this._renderer.CurrentItems;
			}
			set
			{
				this._renderer.CurrentItems = value;
				this.Invalidate();
			}
		}
		#endregion
	}

	
	/// <summary>
	/// Provides data for the <see cref="TreeMap.NodeRendering"/> event.
	/// </summary>
	public class RenderNodeEventArgs : RenderEventArgs
	{
		/// <summary>
		/// Item, bounds, depth and title flag are captured once for each node and cannot be changed
		/// by handlers.
		/// </summary>
		internal RenderNodeEventArgs(DorviRo.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle) : base(engine)
		{
			this.Item = item;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
			this.Depth = depth;
			this.IsTitle = isTitle;
		}

		/// <summary>
		/// Gets the x-coordinate of the rectagle.
		/// </summary>
		public double X { get; private set; }

		/// <summary>
		/// Gets the y-coordinate of the rectagle.
		/// </summary>
		public double Y { get; private set; }

		/// <summary>
		/// Gets the width of the rectagle.
		/// </summary>
		public double Width { get; private set; }

		/// <summary>
		/// Gets the height of the rectagle.
		/// </summary>
		public double Height { get; private set; }

		/// <summary>
		/// Gets the rendering node.
		/// </summary>
		public object Item { get; private set; }

		/// <summary>
		/// Gets the depth of the rendering node.
		/// </summary>
		public int Depth { get; private set; }

		/// <summary>
		/// Gets the value indicates whether the rendering is title.
		/// </summary>
		public bool IsTitle { get; private set; }
	}
}
