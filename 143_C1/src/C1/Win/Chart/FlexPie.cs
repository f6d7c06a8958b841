using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections.Specialized;
using DorviRo;
using C1.Util.Licensing;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a single data slice of a <see cref="FlexPie"/>.
	/// </summary>
	public sealed class FlexPieSlice
	{
		private string _name;
		private double _value;

		/// <summary>
		/// Gets or sets the name of the slice.
		/// </summary>
		[DefaultValue(null)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the value of the slice.
		/// </summary>
		[DefaultValue(0d)]
		public double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public FlexPieSlice()
		{ }

		public FlexPieSlice(double value = 0, string name = null)
		{
			this._value = value;
			this._name = name;
		}
	}

	/// <summary>
	/// Represents data arguments for pie chart slice events.
	/// </summary>
	/// <remarks>
	/// This class has no public constructor. Instead, instances are obtained from API events.
	/// </remarks>
	public class RenderSliceEventArgs : BaseRenderEventArgs
	{
		/// <summary>
		/// Gets the slice index of this event.
		/// </summary>
		public int Index
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice center-x of this event.
		/// </summary>
		public float CenterX
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice center-y of this event.
		/// </summary>
		public float CenterY
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice radius of this event.
		/// </summary>
		public float Radius
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice inner-radius radius of this event.
		/// </summary>
		public float InnerRadius
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice start angle of this event.
		/// </summary>
		public float Angle
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the slice sweep angle of this event.
		/// </summary>
		public float Sweep
		{
			get;
			private set;
		}

		internal RenderSliceEventArgs(IRenderEngine engine, float centerX, float centerY, int index, float radius, float innerRadius, float angle, float sweep)
			: base(engine)
		{
			this.Index = index;
			this.CenterX = centerX;
			this.CenterY = centerY;
			this.Radius = radius;
			this.InnerRadius = innerRadius;
			this.Angle = angle;
			this.Sweep = sweep;
		}
	}

	/// <summary>
	/// Represents data arguments for pie chart label events.
	/// </summary>
	/// <remarks>
	/// This class has no public constructor. Instead, instances are obtained from API events.
	/// </remarks>
	public class RenderPieDataLabelEventArgs : RenderSliceEventArgs
	{
		/// <summary>
		/// Gets or sets the label text to be rendered.
		/// </summary>
		public string Text
		{
			get;
			set;
		}

		internal RenderPieDataLabelEventArgs(IRenderEngine engine, string text, float centerX, float centerY, int index, float radius, float innerRadius, float angle, float sweep)
			: base(engine, centerX, centerY, index, radius, innerRadius, angle, sweep)
		{
			this.Text = text;
		}
	}

	/// <summary>
	/// C1ToolboxControl - FlexPie Control
	/// </summary>
	[ToolboxItem(true)]
	[Designer("C1.Win.Chart.Design.FlexPieDesigner, C1.Win.FlexChart.4.Design, Version=4.0.20181.296, Culture=neutral, PublicKeyToken=3aa2920c09e0aefd")]
	[System.Drawing.ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
	[C1AboutName("C1.Win.Chart.FlexPie")]
	[LicenseProvider]
	public class FlexPie : FlexChartBase, IPieChart
	{
		private double _startAngle,
			_innerRadius,
			_offset,
			_selectedItemOffset;
		private bool _reversed;
		private Position _selectedItemPosition = Position.None;
		private PieDataLabel _dataLabel;

		private GraphicsRenderEngine _engine;

		internal PieRenderer _renderer;
		private object _dataSource;
		private string _dataMember;
		private string _binding;
		private string _bindingName;
		private IBindingList notifyingList;
		private CurrencyManager currencyManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPie"/> control.
		/// </summary>
		public FlexPie()
		{
			ProviderInfo.Validate(typeof(FlexPie), this);
			_engine = new GraphicsRenderEngine();
			_renderer = CreateChartRenderer();
			_dataLabel = new PieDataLabel(this);
		}

		/// <summary>
		///  Gets or sets the data source for the <see cref="FlexPie"/>.
		///	You can bind <see cref="FlexPie"/> either to a <see cref="List{FlexPieSlice}"/> binding or to arbitrary user class + <see cref="Binding"/> + <see cref="BindingName"/>;
		/// </summary>
		[Category("Data"),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
		DefaultValue(null)]
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				if (_dataSource != value)
				{
					// Unhooks the PropertyChanged handlers from the old list's items before
					// swapping, so items of a detached source no longer trigger redraws.
					setPropertyChanged(false);
					var inotifyList = _dataSource as INotifyCollectionChanged;
					if (inotifyList != null)
					{
						inotifyList.CollectionChanged -= CollectionChanged;
					}
					_dataSource = value;
					inotifyList = _dataSource  as INotifyCollectionChanged;
					if (inotifyList != null)
					{
						inotifyList.CollectionChanged += CollectionChanged;
					}
					ClearDataCache();
					Redraw();
					// Items added to the list later are hooked by CollectionChanged.
					setPropertyChanged(true);
				}
			}
		}

		private void setPropertyChanged(bool addNotify)
		{
			if (_dataSource is IList)
			{
				var lst = _dataSource as IList;
				// Only the first element is checked. The foreach casts every element, so a list
				// that mixes notifying and other items throws here.
				if (lst.Count > 0 && lst[0] is INotifyPropertyChanged)
				{
					if (addNotify)
					{
						foreach (INotifyPropertyChanged obj in lst)
						{
							obj.PropertyChanged += notifyingProperty_PropertyChanged;
						}
					}
					else
					{
						foreach (INotifyPropertyChanged obj in lst)
						{
							obj.PropertyChanged -= notifyingProperty_PropertyChanged;
						}
					}
				}
			}
		}

		private void notifyingProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ClearDataCache();
			Redraw();
		}

		/// <summary>
		/// Gets or sets the name of the list (or property name referring to array) to use as the data source.
		/// </summary>
		[Category("Data"),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing"),
		DefaultValue(null)]
		public string DataMember
		{
			get { return _dataMember; }
			set
			{
				if (_dataMember != value)
				{
					_dataMember = value;
					ClearDataCache();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets if of the property that the <see cref="IChart"/> object should display the series values from.
		/// If property name is also specified in <see cref="BindingName"/> then this property points to particular property (series) of
		/// DataSource item, while <see cref="BindingName"/> determines the names of these series.
		/// </summary>
		[Category("Data")]
		[DefaultValue(null)]
		public string Binding
		{
			get { return _binding; }
			set
			{
				if (_binding != value)
				{
					_binding = value;
					ClearDataCache();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property that the <see cref="IChart"/> object should display the series names from.
		/// If property name is also specified in <see cref="Binding"/> then this property points to particular property of
		/// DataSource item, while <see cref="Binding"/> determines the series values.
		/// </summary>
		[Category("Data")]
		[DefaultValue(null)]
		public string BindingName
		{
			get { return _bindingName; }
			set
			{
				if (_bindingName != value)
				{
					_bindingName = value;
					ClearDataCache();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle (in degrees, zero being to the right, positive counter-clockwise) where the first data point is plotted.
		/// </summary>
		[DefaultValue(0d)]
		public double StartAngle
		{
			get { return _startAngle; }
			set
			{
				if (_startAngle != value)
				{
					_startAngle = value;
					Redraw();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the inner radius of a pie chart (for ring charts).
		/// The value should between (0, 1].
		/// </summary>
		[DefaultValue(0d)]
		public double InnerRadius
		{
			get { return _innerRadius; }
			set
			{
				if (_innerRadius != value)
				{
					_innerRadius = value;
					Redraw();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the relative (0..1) distance of pie center from the center of the pie chart's bounding box.
		/// </summary>
		[DefaultValue(0d)]
		public double Offset
		{
			get { return _offset; }
			set
			{
				if (_offset != value)
				{
					_offset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to render the slices clockwise (when true) or counter-clockwise (when false)
		/// </summary>
		[DefaultValue(false)]
		public bool Reversed
		{
			get { return _reversed; }
			set
			{
				if (_reversed != value)
				{
					_reversed = value;
					Redraw();
				}
			}
		}
		
		/// <summary>
		/// Position of pie selected slice
		/// </summary>
		[DefaultValue(Position.None)]
		public Position SelectedItemPosition
		{
			get { return _selectedItemPosition; }
			set
			{
				if (_selectedItemPosition != value)
				{
					_selectedItemPosition = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Offset of selected slice
		/// </summary>
		[DefaultValue(0d)]
		public double SelectedItemOffset
		{
			get { return _selectedItemOffset; }
			set
			{
				if (_selectedItemOffset != value)
				{
					_selectedItemOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets the associated pie data label.
		/// </summary>
		public PieDataLabel DataLabel
		{
			get { return _dataLabel; }
		}

		/// <summary>
		/// Give information about where it's clicked, what it's clicked on.
		/// </summary>
		/// <param name="pt">Given point</param>
		/// <returns>Information about given location</returns>
		public override HitTestInfo HitTest(System.Drawing.Point pt)
		{
			return _renderer.HitTest(new _Point(pt.X, pt.Y));
		}

		double[] IPieChart.GetValues()
		{
			if (_dirty)
			{
				Bind();
			}
			return _values;
		}

		string[] IPieChart.GetNames()
		{
			if (_dirty)
			{
				Bind();
			}
			return _names;
		}

		/// <summary>
		/// Legend labels are the slice names, so a missing BindingName leaves the legend with null
		/// labels.
		/// </summary>
		string[] IPieChart.GetLegendLabels()
		{
			if (_dirty)
			{
				Bind();
			}
			return _names;
		}

		IPieDataLabel IPieChart.DataLabel
		{
			get { return _dataLabel; }
		}

		/// <summary>
		/// Reads straight from DataSource, not the cache. A non-list enumerable is walked from the
		/// start on each call, and an out-of-range or negative index gives null.
		/// </summary>
		object IPieChart.GetItem(int index)
		{
			object retval = null;

			var list = this.DataSource as IList;
			if (list != null)
			{
				if (index >= 0 && index < list.Count)
				{
					retval = list[index];
				}
			}
			else
			{
				var ie = this.DataSource as IEnumerable;
				if (ie != null)
				{
					int count = 0;
					foreach (var item in ie)
					{
						if (count == index)
						{
							retval = item;
							break;
						}
						count++;
					}
				}
			}
			return retval;
		}

		internal override ChartRendererBase Renderer
		{
			get { return _renderer; }
		}

		internal virtual PieRenderer CreateChartRenderer()
		{
			return new PieRenderer(this);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			_engine.SetGraphics(pe.Graphics);
			if (SmoothingMode == ChartSmoothingMode.HighSpeed)
			{
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			}
			else
			{
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			
			_renderer.Render(_engine, this.ClientSize.Width, this.ClientSize.Height);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			this.Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			if (SelectionMode == ChartSelectionMode.Point)
			{
				HandleSelection(e.X, e.Y);
			}
		}

		private void HandleSelection(int x, int y)
		{
			var hit = this.HitTest(new System.Drawing.Point(x, y));
			// A hit farther than 2 device pixels from a slice counts as a miss and clears the
			// selection.
			if (hit.PointIndex >= 0 
				&& hit.Distance < 2 /* 2 device pixels */)
			{
				this.SelectedIndex = hit.PointIndex; 
			}
			else
			{
				this.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Occurs immediately before a slice is rendered and provides a way to customize rendering, cancel default rendering and provide hit-test information.
		/// </summary>
		/// <seealso cref="PieRenderer.Render(IRenderEngine, double, double)"/>
		public event EventHandler<RenderSliceEventArgs> SliceRendering;

		/// <summary>
		/// Occurs immediately after a slice is rendered.
		/// </summary>
		/// <seealso cref="PieRenderer.Render(IRenderEngine, double, double)"/>
		public event EventHandler<RenderSliceEventArgs> SliceRendered;

		/// <summary>
		/// Returning false tells the renderer to skip default drawing of this slice. Without a
		/// subscriber, it always draws.
		/// </summary>
		bool IPieChart.OnSliceRendering(DorviRo.IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (SliceRendering != null)
			{
				var e = new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
				SliceRendering(this, e);
				return !e.Cancel;
			}
			return true;
		}

		void IPieChart.OnSliceRendered(DorviRo.IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (SliceRendered != null)
			{
				SliceRendered(this, new RenderSliceEventArgs(engine, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
			}
		}

		/// <summary>
		/// Occurs immediately before a pie label is rendered and provides a way to customize rendering, cancel default rendering.
		/// </summary>
		public event EventHandler<RenderPieDataLabelEventArgs> LabelRendering;

		/// <summary>
		/// Occurs immediately after a pie label is rendered.
		/// </summary>
		public event EventHandler<RenderPieDataLabelEventArgs> LabelRendered;

		bool IPieChart.OnLabelRendering(DorviRo.IRenderEngine engine, ref string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (LabelRendering != null)
			{
				var e = new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
				LabelRendering(this, e);
				// Handlers may replace the label text. The replacement is passed back through the
				// ref parameter even when rendering is cancelled.
				text = e.Text;
				return !e.Cancel;
			}
			return true;
		}

		void IPieChart.OnLabelRendered(DorviRo.IRenderEngine engine, string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (LabelRendered != null)
			{
				LabelRendered(this, new RenderPieDataLabelEventArgs(engine, text, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
			}
		}

		private double[] _values = null;
		private string[] _names = null;
		protected bool _dirty = false;

		/// <summary>
		/// Marks the cache dirty so the next GetValues or GetNames rebinds. It also drops the
		/// IBindingList and CurrencyManager subscriptions, which Bind re-establishes.
		/// </summary>
		private void ClearDataCache()
		{
			_names = null;
			_values = null;
			_dirty = true;
			if (notifyingList != null)
			{
				notifyingList.ListChanged -= new ListChangedEventHandler(this.notifyingList_ListChanged);
				notifyingList = null;
			}
			currencyManagerClear();
		}

		/// <summary>
		/// Invalidates the cache and calls Redraw, like CollectionChanged and
		/// PropertyChanged.
		/// </summary>
		private void notifyingList_ListChanged(object sender, ListChangedEventArgs e)
		{
			ClearDataCache();
			Redraw();
		}


		private void setCurrencyManagerEvents()
		{
			if (this.currencyManager != null)
			{
				this.currencyManager.ListChanged += currencyManager_ListChanged;
			}
		}

		private void resetCurrencyManagerEvents()
		{
			if (this.currencyManager != null)
			{
				this.currencyManager.ListChanged -= currencyManager_ListChanged;
			}
		}

		/// <summary>
		/// Clears _values and marks the cache dirty, so the next getter rebinds values and
		/// names.
		/// </summary>
		private void currencyManager_ListChanged(object sender, ListChangedEventArgs e)
		{
			_values = null;
			_dirty = true;
			Invalidate();
		}

		private bool isCurrencyManagerValidType()
		{
			return _dataSource != null && C1.Win.Chart.Series.isCurrencyManagerValidType(_dataSource);
		}

		private void currencyManagerClear()
		{
			if (this.currencyManager != null)
			{
				resetCurrencyManagerEvents();
				this.currencyManager = null;
			}
			if (_values != null)
			{
				_values = null;
			}
			if (_names != null)
			{
				_names = null;
			}
		}

		/// <summary>
		/// Rebuilds _values and _names from the data source and clears _dirty. With a Binding set
		/// and a CurrencyManager-compatible source, values are read through the BindingContext;
		/// otherwise the source is enumerated directly. Every early exit must clear _dirty, or each
		/// IPieChart getter rebinds on every call.
		/// </summary>
		protected virtual void Bind()
		{
			// A whitespace-only Binding counts as no binding and falls through to the enumerable
			// path, where a non-empty whitespace string still creates the value list.
			if (!string.IsNullOrWhiteSpace(_binding) && isCurrencyManagerValidType())
			{
				// CurrencyManager case
				
				// create local variable to prevent overwriting member variable
				// note: the member variable needs to be overwritten at end of function below!
				CurrencyManager _currencyManager = null;
				string __binding = null;
				string __bindingName = null;
				try
				{
					BindingMemberInfo bind = new BindingMemberInfo(_binding);
					// A dotted Binding such as "Orders.Amount" takes its list from the path
					// ("Orders") and its value from the last field ("Amount"). Without a path,
					// DataMember picks the list.
					string datafield = String.IsNullOrEmpty(bind.BindingPath) ? _dataMember : bind.BindingPath;
					object cm = datafield == null ? BindingContext[_dataSource] : BindingContext[_dataSource, datafield];
					if (cm != null && cm is CurrencyManager)
					{
						_currencyManager = (CurrencyManager)cm;
						__binding = bind.BindingField;
						if (!string.IsNullOrWhiteSpace(_bindingName))
						{
							__bindingName = _bindingName;
							// Only the part after the last dot is used as the name field, so
							// "Orders.Customer" reads "Customer" from the list already picked by
							// Binding.
							if (__bindingName.Contains('.'))
							{
								int i = __bindingName.LastIndexOf('.');
								__bindingName = __bindingName.Substring(i + 1);
							}
						}
					}
				}
				catch { currencyManagerClear(); }

				// The handler is moved only when the manager changes. Re-adding it on every bind
				// would stack duplicate ListChanged handlers.
				if (this.currencyManager != _currencyManager)
				{
					currencyManagerClear();
					this.currencyManager = _currencyManager;
					setCurrencyManagerEvents();
				}

				if (this.currencyManager != null)
				{
					if (!string.IsNullOrWhiteSpace(__binding))
					{
						double[][] y = C1.Win.Chart.Series.GetDataDoubles(this.currencyManager, new string[] { __binding });
						// Only the first column is used, since a single field name was requested.
						if (y != null && y.GetLength(0) > 0)
						{
							_values = y[0];
						}
					}
					if (!string.IsNullOrWhiteSpace(__bindingName))
					{
						object[][] bindingNamesData = C1.Win.Chart.Series.GetDataValues(this.currencyManager, new string[] { __bindingName });
						// bindingNamesData[0] is read before the length check, so an empty outer
						// array throws here rather than being skipped.
						if (bindingNamesData != null && bindingNamesData[0] != null && bindingNamesData.GetLength(0) > 0)
						{
							_names = new string[bindingNamesData[0].Length];
							for (int i = 0; i < _names.Length; i++)
							{
								object objValue = bindingNamesData[0][i];
								// Null and DBNull both become a null name. Other values go through
								// Convert.ToString, and a conversion failure also gives null
								// instead of aborting the bind.
								if (objValue == null || objValue is DBNull)
								{
									_names[i] = null;
								}
								else if (objValue is string)
								{
									_names[i] = (objValue as string);
								}
								else
								{
									try
									{
										_names[i] = Convert.ToString(objValue);
									}
									catch
									{
										_names[i] = null;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				var lst = _dataSource as IEnumerable;
				// A sequence of FlexPieSlice ignores Binding and BindingName entirely. It returns
				// early, so _dirty is cleared here too.
				if (lst is IEnumerable<FlexPieSlice>)
				{
					List<string> bindingNamesData = new List<string>();
					List<double> valuesData = new List<double>();
					// A null element in the slice sequence throws here, because item.Value is read
					// without a check.
					foreach (FlexPieSlice item in lst)
					{
						valuesData.Add(item.Value);
						bindingNamesData.Add(item.Name);
					}
					_values = valuesData.ToArray();
					_names = bindingNamesData.ToArray();
					// The early return skips _dirty = false at the end, so it is cleared here
					// first.
					return;
				}
				else if(lst != null)
				{
					// Each list is created only when its property name is set. A null list means
					// that array is left null rather than filled.
					List<string> bindingNamesData = String.IsNullOrEmpty(this.BindingName) ? null : new List<string>();
					List<double> valuesData = String.IsNullOrEmpty(this.Binding) ? null : new List<double>();
					foreach (var item in lst)
					{
						if (item != null)
						{
							if (bindingNamesData != null)
							{
								string bindName = null;
								try
								{
									// The property is looked up on each item's own runtime type,
									// so a mixed-type list works as long as each type has the
									// named property.
									PropertyInfo pi = item.GetType().GetProperty(this.BindingName);
									if (pi != null)
									{
										// A non-string property value becomes a null name here,
										// unlike the CurrencyManager path, which converts it with
										// Convert.ToString.
										bindName = pi.GetValue(item, null) as string;
									}
								}
								catch { }
								bindingNamesData.Add(bindName);
							}
							if (valuesData != null)
							{
								// NaN marks a missing or unconvertible value, keeping the arrays
								// index-aligned with the source items. For example, three items
								// where the second lacks the property give {v0, NaN, v2}.
								double val = double.NaN;
								try
								{
									PropertyInfo pi = item.GetType().GetProperty(this.Binding);
									if (pi != null)
									{
										val = Convert.ToDouble(pi.GetValue(item, null));
									}
								}
								catch { }
								valuesData.Add(val);
							}
						}
						else
						{
							if (bindingNamesData != null)
							{
								bindingNamesData.Add(null);
							}
							if (valuesData != null)
							{
								valuesData.Add(double.NaN);
							}
						}
					}
					if (bindingNamesData != null)
					{
						this._names = bindingNamesData.ToArray();
					}
					if (valuesData != null)
					{
						this._values = valuesData.ToArray();
					}
					// ListChanged is hooked only after values were produced. ClearDataCache
					// unhooks it, so each bind has at most one subscription.
					if (_values != null && _dataSource is IBindingList)
					{
						notifyingList = _dataSource as IBindingList;
						if (notifyingList != null)
						{
							notifyingList.ListChanged += new ListChangedEventHandler(this.notifyingList_ListChanged);
						}
					}
				}
			}
			_dirty = false;
		}


		private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
				foreach (var item in e.OldItems.OfType<INotifyPropertyChanged>())
					item.PropertyChanged -= notifyingProperty_PropertyChanged;
			if (e.NewItems != null)
				foreach (var item in e.NewItems.OfType<INotifyPropertyChanged>())
					item.PropertyChanged += notifyingProperty_PropertyChanged;
			ClearDataCache();
			Redraw();
		}

		double IPieChart.GetSum()
		{
			return _renderer.GetSum();
		}

		/// <summary>
		/// Saves an image with given size, format to the specified stream of this chart
		/// </summary>
		/// <param name="stream"> The stream where the image will be saved </param>
		/// <param name="fmt"> The image format </param>
		/// <param name="w"> The image width </param>
		/// <param name="h"> The image height </param>
		public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
		{
			if (fmt == ImageFormat.Svg)
			{
				var engine = new SvgRenderEngine(w, h);
				using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor))
				{
					engine.SetFill(brush);
					engine.DrawRect(0, 0, w, h);
					engine.SetFill(null);
				}
				this._renderer.Render(engine, w, h);
				// The writer is flushed but not disposed, so the caller's stream stays open.
				StreamWriter writer = new StreamWriter(stream);
				writer.Write(engine.ToString());
				writer.Flush();
			}
			else 
			{
				// The bitmap is not disposed here. A format other than Png or Jpg writes nothing
				// to the stream.
				var bitmap = new System.Drawing.Bitmap(w, h);
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor))
					{
						graphics.FillRectangle(brush, 0, 0, w, h);
					}
					var engine = new GraphicsRenderEngine();
					engine.SetGraphics(graphics);

					this._renderer.Render(engine, w, h);
				}
				if (fmt == ImageFormat.Png)
				{
					bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				}
				else if (fmt == ImageFormat.Jpg)
				{
					bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
				}
			}
		}
	}
}
