/*
 * A Windows Forms control that turns a data source into pie slice values and names, caches them,
 * and draws them through a pie renderer. Any change to the source, its items, the binding names or
 * the data member clears the cached arrays and sets a dirty flag. The next read through the
 * IPieChart members rebinds lazily. Binding may name several comma-separated fields, each
 * producing its own value array for a multi-pie. Redraw either repaints or, when load animation is
 * enabled and idle, starts a timer that repaints on each tick until the animation helper reports
 * it has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DorviRo;
using C1.Util.Licensing;
using C1.Win.Chart.Localization;
using C1.Win.Chart.Design;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a charting control that renders pie chart.
	/// </summary>
	[C1AboutName("C1.Win.Chart.FlexPie"), LicenseProvider]
	[Designer(typeof(C1.Win.Chart.Design.FlexPieDesigner))]
	[ToolboxItem(true), ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
	[C1Description("FlexPie", "Represents a charting control that renders pie chart.")]
	public class FlexPie : FlexChartBase, IPieChart, IAnimatedPieChart, IMultiPieChart
	{
		#region ** fields

		private Position _selectedItemPosition = Position.Center;
		private double _startingAngle;
		private double _innerRadius;
		private double _pieOffset;
		private double _selectedItemOffset;
		private bool _reversed;
		private PieDataLabel _label;
		private GdiRenderEngine _defPalette;
		/// <summary>
		/// The same instance is assigned to the base Renderer in the constructor, and it is used
		/// here for painting, hit testing and the sum.
		/// </summary>
		internal PieRenderer pieRenderer;
		private object _dataSource;

		string _dataMember;
		string _bindingValue;
		string _bindingName;
		/// <summary>
		/// Set by every source-change path and cleared by Bind and BindValues; the IPieChart
		/// getters call Bind only while it is true.
		/// </summary>
		protected bool _dirty;
		/// <summary>
		/// The IBindingList whose ListChanged was hooked by the last successful Bind;
		/// SourceData_Modified unhooks it so a rebind does not subscribe twice.
		/// </summary>
		private IBindingList _bindingListForValue;
		private double[] _values;
		private string[] _names;
		/// <summary>
		/// Currency manager obtained from BindingContext in BindValues; its ListChanged handler
		/// marks the data dirty.
		/// </summary>
		private CurrencyManager _cm;

		// multi pie
		private int _nAngle;
		/// <summary>
		/// One value array per bound field, in binding order; entry 0 is also stored in _values.
		/// </summary>
		private List<double[]> _vals = new List<double[]>();
		/// <summary>
		/// Field names parallel to _vals, used as group names when Titles is null.
		/// </summary>
		private List<string> _bindingValues = new List<string>();
		private string[] _titles;
		/// <summary>
		/// Created on the first animation and reused afterwards.
		/// </summary>
		private Timer _animationTimer;
		private PieAnimationHelper _animHelper;

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.Chart.FlexPie"/> class.
		/// </summary>
		public FlexPie()
		{
			// License validation runs before any other initialization.
			ProviderInfo.Validate(typeof(FlexPie), this);

			// Generic initialization
			_defPalette = new GdiRenderEngine();
			// CreateChartRenderer is virtual, so a derived control can supply its own renderer,
			// and both references then point to that one object.
			Renderer = pieRenderer = CreateChartRenderer();

			_label = new PieDataLabel(this);
			_animHelper = new PieAnimationHelper(this);
		}
		#endregion

		#region ** designer support
		/// <summary>
		/// Gets or sets the collection of objects that contains the data for the pie chart. 
		/// </summary>
		[C1Category("Data")]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[C1Description("FlexPie.DataSource", "Gets or sets the collection of objects that contains the data for the pie chart.")]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (_dataSource != value)
				{
					// Item listeners are removed while _dataSource still refers to the old list,
					// because the helper reads the field rather than taking a parameter.
					Subscribe_PropertyChanged_event(false);

					if (_dataSource is INotifyCollectionChanged)
						((INotifyCollectionChanged)_dataSource).CollectionChanged -= DataSourceCollectionChanged;
					_dataSource = value;
					if (_dataSource is INotifyCollectionChanged)
						((INotifyCollectionChanged)_dataSource).CollectionChanged += DataSourceCollectionChanged;

					// Drops the cached arrays and the currency manager before repainting, so the
					// new source is bound on the next read.
					SourceData_Modified();
					Redraw();

					// Re-attaches item listeners, this time to the items of the new list.
					Subscribe_PropertyChanged_event(true);
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="DataSource"/> property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeDataSource()
		{
			// At design time a slice collection is not persisted through this property.
			if (this.DesignMode)
				return DataSource != null && !(DataSource is FlexPieSliceCollection);

			return DataSource != null;
		}

		/// <summary>
		/// Resets the <see cref="DataSource" /> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetDataSource()
		{
			DataSource = null;
		}

		private void Subscribe_PropertyChanged_event(bool subscribe)
		{
			IList inpList = _dataSource as IList;
			// Only the first item's type is checked, but the foreach casts every item, so all
			// items must implement INotifyPropertyChanged. An empty or non-IList source gets no
			// item listeners.
			if (inpList != null && inpList.Count > 0 && inpList[0] is INotifyPropertyChanged)
			{
				if (subscribe)
				{
					foreach (INotifyPropertyChanged item in inpList)
						item.PropertyChanged += new PropertyChangedEventHandler(this.MyPropertyChanged);
				}
				else
				{
					foreach (INotifyPropertyChanged item in inpList)
						item.PropertyChanged -= new PropertyChangedEventHandler(this.MyPropertyChanged);
				}
			}
		}

		void MyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change on any item invalidates all cached values and names, not just
			// the changed slice.
			SourceData_Modified();
			Redraw();
		}

		/// <summary>
		/// Gets or sets the name of the DataMember, if any, for the DataSource.
		/// </summary>
		[C1Category("Data")]
		[DefaultValue(null)]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",
			"System.Drawing.Design.UITypeEditor, System.Drawing")]
		[C1Description("FlexPie.DataMember", "Gets or sets the name of the DataMember, if any, for the DataSource.")]
		public string DataMember
		{
			get { return this._dataMember; }
			set
			{
				if (_dataMember != value)
				{
					_dataMember = value;
					// DataMember is used only by the BindingContext path of BindValues, when the
					// value field carries no path of its own.
					SourceData_Modified();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property that contains numeric values for the pie slices.
		/// </summary>
		[C1Category("Data")]
		[DefaultValue(null)]
		[C1Description("FlexPie.Binding", "Gets or sets the name of the property that contains numeric values for the pie slices.")]
		public string Binding
		{
			get { return this._bindingValue; }
			set
			{
				if (_bindingValue != value)
				{
					// A value with a comma, such as "Sales,Cost", makes Bind build one pie per
					// non-empty field.
					_bindingValue = value;
					SourceData_Modified();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the property that contains label for the pie slices and legend.
		/// </summary>
		[C1Category("Data")]
		[DefaultValue(null)]
		[C1Description("FlexPie.BindingName", "Gets or sets the name of the property that contains label for the pie slices and legend.")]
		public string BindingName
		{
			get { return this._bindingName; }
			set
			{
				if (_bindingName != value)
				{
					_bindingName = value;
					SourceData_Modified();
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the starting angle for the pie slices, in degrees.
		/// </summary>
		/// <value>
		/// The default value of this property is 0.0
		/// </value>
		[DefaultValue(0.0)]
		[C1Description("FlexPie.StartAngle", "Gets or sets the starting angle for the pie slices, in degrees.")]
		public double StartAngle
		{
			get { return _startingAngle; }
			set
			{
				if (_startingAngle != value)
				{
					_startingAngle = value;
					// Geometry-only settings such as this one just repaint; the bound data stays
					// cached.
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the pie's inner radius.
		/// </summary>
		/// <value>
		/// The default value of this property is 0.0. It should be between 0.0 and 0.9.
		/// </value>
		[DefaultValue(0.0)]
		[C1Description("FlexPie.InnerRadius", "Gets or sets the size of the pie's inner radius.")]
		public double InnerRadius
		{
			get { return _innerRadius; }
			set
			{
				if (_innerRadius != value)
				{
					// The setter keeps any value; no range check is done here.
					_innerRadius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the offset of the slices from the pie center.
		/// </summary>
		/// <value>
		/// The default value of this property is 0.0.
		/// </value>
		[DefaultValue(0.0)]
		[C1Description("FlexPie.Offset", "Gets or sets the offset of the slices from the pie center.")]
		public double Offset
		{
			get { return _pieOffset; }
			set
			{
				if (_pieOffset != value)
				{
					_pieOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether angles are reversed (counter-clockwise).
		/// </summary>
		[DefaultValue(false)]
		[C1Description("FlexPie.Reversed", "Gets or sets a value that determines whether angles are reversed (counter-clockwise).")]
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
		/// Gets or sets the position of the selected slice.
		/// </summary>
		/// <value>
		/// The default value of this property is <see cref="DorviRo.Position.Center"/>.
		/// </value>
		[DefaultValue(Position.Center)]
		[C1Description("FlexPie.SelectedItemPosition", "Gets or sets the position of the selected slice.")]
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
		/// Gets or sets the offset of the selected slice from the pie center.
		/// </summary>
		/// <value>
		/// The default value of this property is 0.0.
		/// </value>
		[DefaultValue(0.0)]
		[C1Description("FlexPie.SelectedItemOffset", "Gets or sets the offset of the selected slice from the pie center.")]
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
		/// Gets the chart data label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("FlexPie.DataLabel", "Gets the chart data label.")]
		public PieDataLabel DataLabel
		{
			get { return this._label; }
		}

		/// <summary>
		/// Gets or sets the pie titles.
		/// </summary>
		[C1Description("FlexPie.Titles", "Gets or sets the pie titles.")]
		public string[] Titles
		{
			get { return this._titles; }
			set
			{
				if (this._titles != value)
				{
					this._titles = value;
					Redraw();
				}
			}
		}

        public override HitTestInfo HitTest(System.Drawing.Point pt)
        {
            // Converts to the renderer's double-precision point and lets the renderer do all the
            // hit logic.
            return pieRenderer.HitTest(new DorviRo._Point((double)pt.X, (double)pt.Y));
        }

		#endregion

		#region ** IPieChart support

        double[] IPieChart.GetValues()
        {
			// Lazy rebind: the arrays are rebuilt only after a change has marked them dirty.
			if (_dirty)
				Bind();
			return _values;
		}

		string[] IPieChart.GetNames()
		{
			if (_dirty)
				Bind();
			return _names;
		}

		string[] IPieChart.GetLegendLabels()
		{
			if (_dirty)
				Bind();

			// When a legend format handler exists, each name is passed through it with its source
			// item. A new array is returned so the cached names stay unformatted.
			if (this.HasLegendItemFormat)
			{
				var e = new string[_names.Length];
				for (int i = 0; i < _names.Length; i++)
				{
					var args = new LegendItemFormatEventArgs(((IPieChart)this).GetItem(i));
					args.Text = _names[i];
					OnLegendItemFormat(args);
					e[i] = args.Text;
				}
				return e;
			}
			return _names;
		}

		IPieDataLabel IPieChart.DataLabel
		{
			get { return _label; }
		}

		object IPieChart.GetItem(int index)
		{
			object item = null;
			IList lis = this.DataSource as IList;
			// The indexed path is used only for in-range indexes on an IList.
			if (lis != null && index >= 0 && index < lis.Count)
			{
				item = lis[index];
			}
			else
			{
				// An out-of-range index on a list also lands here, because IList is IEnumerable.
				// For a three-item list and index 5, all three items are walked and null is
				// returned.
				IEnumerable enu = this.DataSource as IEnumerable;
				if (enu != null)
				{
					int count = 0;
					foreach (var item1 in enu)
					{
						if (count == index)
						{
							item = item1;
							break;
						}

						count++;
					}
				}
			}

			return item;
		}

		double IPieChart.GetSum()
		{
			// The sum is computed by the renderer, with null passed as its argument.
			return pieRenderer.GetSum(null);
		}

        /// <inheritdoc/>
		internal virtual PieRenderer CreateChartRenderer()
			=> new PieRenderer(this);

		#endregion

		#region ** events

		/// <summary>
		/// Fires before rendering slice.
		/// </summary>
		[C1Description("FlexPie.SliceRendering", "Fires before rendering slice.")]
		public event EventHandler<RenderSliceEventArgs> SliceRendering;

		/// <summary>
		/// Fires after rendering slice.
		/// </summary>
		[C1Description("FlexPie.SliceRendered", "Fires after rendering slice.")]
		public event EventHandler<RenderSliceEventArgs> SliceRendered;

		/// <summary>
		/// Fires before rendering label.
		/// </summary>
		[C1Description("FlexPie.LabelRendering", "Fires before rendering label.")]
		public event EventHandler<RenderPieDataLabelEventArgs> LabelRendering;

		/// <summary>
		/// Fires after rendering label.
		/// </summary>
		[C1Description("FlexPie.LabelRendered", "Fires after rendering label.")]
		public event EventHandler<RenderPieDataLabelEventArgs> LabelRendered;

		bool IPieChart.OnSliceRendering(IRenderEngine re, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (SliceRendering != null)
			{
				var args = new RenderSliceEventArgs(re, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
				SliceRendering(this, args);
				// A handler that sets Cancel makes this return false; with no handler the result
				// is always true.
				return !args.Cancel;
			}

			return true;
		}

		void IPieChart.OnSliceRendered(IRenderEngine re, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (SliceRendered != null)
			{
				SliceRendered(this, new RenderSliceEventArgs(re, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
			}
		}

		bool IPieChart.OnLabelRendering(IRenderEngine re, ref string label, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (LabelRendering != null)
			{
				var arg = new RenderPieDataLabelEventArgs(re, label, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep);
				LabelRendering(this, arg);
				// The label is a ref parameter, so text changed by the handler flows back to the
				// caller.
				label = arg.Text;
				return !arg.Cancel;
			}
			return true;
		}

		void IPieChart.OnLabelRendered(IRenderEngine re, string label, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep)
		{
			if (LabelRendered != null)
			{
				LabelRendered(this, new RenderPieDataLabelEventArgs(re, label, (float)centerX, (float)centerY, index, (float)radius, (float)innerRadius, (float)angle, (float)sweep));
			}
		}

		#endregion

		#region ** private part

		private void SourceData_Modified()
		{
			// Clearing the arrays and setting the dirty flag together makes the next IPieChart
			// read call Bind.
			_names = null;
			_values = null;
			_dirty = true;
			if (_bindingListForValue != null)
			{
				// Unhooked here because Bind hooks the list again after each successful bind.
				_bindingListForValue.ListChanged -= new ListChangedEventHandler(OnBindingListChanged);
				_bindingListForValue = null;
			}

			// Also releases the currency manager, so BindValues fetches a fresh one from
			// BindingContext.
			this.DataSource_Changed();
		}

		void OnBindingListChanged(object sender, ListChangedEventArgs e)
		{
			// Only invalidates the cache; unlike the other change handlers, it does not call
			// Redraw.
			SourceData_Modified();
		}

		private void SubscribeCurrencyManagerBinding()
		{
			// Paired with UnsubscribeCurrencyManagerBinding, and both are no-ops while no manager
			// is held.
			if (_cm != null)
				_cm.ListChanged += new ListChangedEventHandler(this.CMList_Changed);
		}

		private void UnsubscribeCurrencyManagerBinding()
		{
			if (_cm != null)
				_cm.ListChanged -= new ListChangedEventHandler(this.CMList_Changed);
		}

		/// <summary>
		/// A currency-manager change drops the cached values, marks the data dirty so the next
		/// read rebinds, and repaints.
		/// </summary>
		void CMList_Changed(object sender, ListChangedEventArgs e)
		{
			_values = null;
			_dirty = true;
			// Invalidate is used rather than Redraw, so a list change through the manager never
			// starts an animation.
			this.Invalidate();

		}

		private bool HasDataSource()
		{
			// Whether a source qualifies is decided by Series.IsValidDataSource; null is rejected
			// before that call.
			return _dataSource != null && Series.IsValidDataSource(_dataSource);
		}

		private void DataSource_Changed()
		{
			// Unhooks and forgets the currency manager and drops both arrays, but leaves the dirty
			// flag alone.
			if (_cm != null)
			{
				UnsubscribeCurrencyManagerBinding();
				_cm = null;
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
		/// Loads the slice values and names from the data source.
		/// </summary>
		protected virtual void Bind()
		{
			string binding = Binding;
			bool hasValues = false;

			// Both lists are rebuilt from scratch on every bind.
			_vals.Clear();
			_bindingValues.Clear();
			if (binding != null && binding.IndexOf(',') >= 0)
			{// multiple slice sets
				// Empty entries are skipped, so "Sales,,Cost" yields two pies and _nAngle ends at
				// 2.
				_nAngle = 0;
				string[] vals = binding.Split(',');
				for (int i = 0; i < vals.Length; i++)
				{
					if (!string.IsNullOrEmpty(vals[i]))
					{
						_nAngle++;
						// Names are bound only with the first field. Later calls pass null, so
						// they leave _names as the first call set it.
						_vals.Add(BindValues(vals[i], _vals.Count == 0 ? BindingName : null));
						_bindingValues.Add(vals[i]);
					}
				}

				// Only the first array decides success; if it is null, _values keeps whatever
				// value it had.
				hasValues = _vals.Count > 0 && _vals[0] != null;
				if (hasValues)
				{
					_values = _vals[0];
				}
			}
			else
			{// single slices set
				// A null or empty Binding still goes through BindValues, which can then serve a
				// slice collection, and it counts as one pie.
				_values = BindValues(binding, BindingName);
				_vals.Add(_values);
				_nAngle = 1;

				hasValues = _values != null;
			}

			#region subscribe to list changes when values are bound
			// List-change notifications are hooked only when values were actually produced from an
			// IBindingList source.
			if (hasValues && _dataSource is IBindingList)
			{
				_bindingListForValue = _dataSource as IBindingList;
				if (_bindingListForValue != null)
					_bindingListForValue.ListChanged += new ListChangedEventHandler(OnBindingListChanged);
			}
			#endregion
			_dirty = false;
		}

		private double[] BindValues(string valueName, string nameName)
		{
			double[] res = null;

			// The BindingContext path needs a non-blank field, a source that Series accepts, and a
			// control already sited in a binding context.
			if (!string.IsNullOrWhiteSpace(valueName) && HasDataSource() && this.BindingContext != null)
			{
				CurrencyManager cm = null;
				string valueField = null;
				string nameField = null;
				try
				{
					// BindingMemberInfo splits at the last dot, so "Orders.Amount" gives path
					// "Orders" and field "Amount". With no path, DataMember is used.
					BindingMemberInfo bmi = new BindingMemberInfo(valueName);
					string dataMember = string.IsNullOrEmpty(bmi.BindingPath) ? _dataMember : bmi.BindingPath;

					// The one-argument indexer is used when there is no member path at all.
					object v = dataMember == null ? this.BindingContext[_dataSource] : this.BindingContext[_dataSource, dataMember];
					if (v is CurrencyManager)
					{
						cm = (CurrencyManager)v;
						valueField = bmi.BindingField;

						if (!string.IsNullOrWhiteSpace(nameName))
						{
							nameField = nameName;

							// Only the last segment is kept: "Orders.Customer" becomes "Customer",
							// read through the same currency manager as the values.
							if (nameField.Contains('.'))
								nameField = nameField.Substring(nameField.LastIndexOf('.') + 1);
						}
					}
				}
				catch
				{
					// Any failure while resolving the binding drops the current manager and
					// caches; cm stays null, so nothing is bound below.
					this.DataSource_Changed();
				}

				// The manager is swapped only when it differs, which avoids hooking ListChanged
				// twice on the same manager.
				if (_cm != cm)
				{
					this.DataSource_Changed();
					_cm = cm;
					this.SubscribeCurrencyManagerBinding();
				}

				if (_cm != null)
				{
					if (!string.IsNullOrWhiteSpace(valueField))
					{
						// One field is requested, so row 0 of the result holds its values.
						var values = Series.GetValues(_cm, new[] { valueField });
						if (values != null && values.GetLength(0) > 0)
							res = values[0];
					}
					if (!string.IsNullOrWhiteSpace(nameField))
					{
						var names = Series.GetLabels(_cm, new[] { nameField });
						if (names != null && names[0] != null && names.GetLength(0) > 0)
						{
							_names = new string[names[0].Length];
							for (int i = 0; i < _names.Length; i++)
							{
								var o = names[0][i];

								// Null and DBNull become null names, strings are kept as is, and
								// anything else goes through Convert.ToString, with null if that
								// throws.
								if (o == null || o is DBNull)
								{
									_names[i] = null;
								}
								else if (o is string)
								{
									_names[i] = o as string;
								}
								else
								{
									try { _names[i] = Convert.ToString(o); }
									catch { _names[i] = null; }
								}
							}
						}
					}
				}

				// This path always returns here, even with a null result; the enumerable fallbacks
				// below are not tried.
				_dirty = false;
				return res;
			}

			IEnumerable lis = this.DataSource as IEnumerable;

			// A slice collection ignores both field names and takes Value and Name from each
			// slice.
			if (lis is IEnumerable<FlexPieSlice>)
			{
				var l1 = new List<string>();
				var l2 = new List<double>();
				foreach (FlexPieSlice si in lis)
				{
					l2.Add(si.Value);
					l1.Add(si.Name);
				}

				_names = l1.ToArray();
				return l2.ToArray();
			}

			if (lis == null)
			{
				// An IListSource such as a DataTable is not enumerable itself, so its list is
				// fetched and walked instead.
				IListSource isr = this.DataSource as IListSource;
				if (isr != null)
				{
					lis = isr.GetList();
				}
			}

			if (lis != null)
			{
				// A list is built only for a non-empty field name, so a missing name field leaves
				// _names untouched.
				List<string> lsss = string.IsNullOrEmpty(nameName) ? null : new List<string>();
				List<double> ldds = string.IsNullOrEmpty(valueName) ? null : new List<double>();
				foreach (object item in lis)
				{
					if (item != null)
					{
						if (lsss != null)
						{
							var label = DataUtils.GetValue(item, nameName)?.ToString();
							lsss.Add(label);
						}
						if (ldds != null)
						{
							double val = DataUtils.ToDouble(DataUtils.GetValue(item, valueName));
							ldds.Add(val);
						}
					}
					else
					{
						// Null items keep their position, with a null name and a NaN value, so
						// indexes still match the source. For [a, null, b] the values are [a, NaN,
						// b].
						if (lsss != null)
						{
							lsss.Add(null);
						}
						if (ldds != null)
						{
							ldds.Add(double.NaN);
						}
					}
				}

				if (lsss != null)
				{
					_names = lsss.ToArray();
				}

				if (ldds != null)
				{
					res = ldds.ToArray();
				}
			}

			return res;
		}

		private void DataSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Listeners follow the items that enter and leave the collection, and then the whole
			// cache is rebuilt.
			if (e.OldItems != null)
				foreach (var item in e.OldItems.OfType<INotifyPropertyChanged>())
					item.PropertyChanged -= new PropertyChangedEventHandler(this.MyPropertyChanged);
			if (e.NewItems != null)
				foreach (var item in e.NewItems.OfType<INotifyPropertyChanged>())
					item.PropertyChanged += new PropertyChangedEventHandler(this.MyPropertyChanged);
			SourceData_Modified();
			Redraw();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			// The render engine is rebound to this paint's Graphics every time, because the
			// Graphics object is only valid during the call.
			_defPalette._Init(pe.Graphics, false);
			if (SmoothingMode == ChartSmoothingMode.HighSpeed)
			{
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			}
			else
			{
				pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			// The full client area is handed to the renderer, which does all layout and drawing.
			pieRenderer.Render(_defPalette, ClientSize.Width, ClientSize.Height);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// Resizing changes the pie's geometry, so a full repaint is requested.
			this.Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			// Change selected slice.
			if (SelectionMode == ChartSelectionMode.Point)
			{
				// Clicks change the selection only in point selection mode.
				SelectSlice(e.X, e.Y);
			}
		}

		private void SelectSlice(int x, int y)
		{
			var ht = HitTest(new System.Drawing.Point(x, y));
			// A click that misses every slice clears the selection by setting the index to -1.
			if (ht.PointIndex >= 0 && ht.Distance < 2) // distance is less than 2 pixels => slice is clicked
				SelectedIndex = ht.PointIndex;
			else
				SelectedIndex = -1;
		}

		#endregion
		
		#region animation support		

		/// <summary>
		/// Gets the load animation options.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("FlexPie.AnimationLoad", "Gets the load animation options.")]
		public PieAnimationOptions AnimationLoad => _animHelper.LoadOptions;

		/// <summary>
		/// Gets the update animation options.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("FlexPie.AnimationUpdate", "Gets the update animation options.")]
		public AnimationOptions AnimationUpdate => _animHelper.UpdateOptions;

		/// <summary>
		/// Gets or sets the animation settings.
		/// </summary>
		[C1Description("FlexPie.AnimationSettings", "Gets or sets the animation settings.")]
		public AnimationSettings AnimationSettings
		{
			get { return _animHelper.Settings; }
			set { _animHelper.Settings = value; }
		}


		#region ** IChartAnimation
		/// <summary>
		/// Position reaches 1.0 when an animation is complete; any other value means frames are
		/// still pending.
		/// </summary>
		bool IAnimatedPieChart.IsAnimating => _animHelper.Position != 1.0;

        double IAnimatedPieChart.T => _animHelper.Position;

		object IAnimatedPieChart.DataSource
		{
			get { return DataSource; }
		}


		void IAnimatedPieChart.Transform(PieSlice slice) => _animHelper.Transform(slice);

		double[] IAnimatedPieChart.TransformValues(double[] values) => _animHelper.TransformValues(values);

		private void StartAnimation()
		{
			// Tooltips are hidden because CanShowTooltip stays false until the animation ends.
			this.HideTooltip();
			if (_animationTimer == null)
			{
				// The Tick handler is attached once, when the timer is created, so reuse never
				// adds duplicate handlers.
				_animationTimer = new Timer();
				_animationTimer.Tick += OnAnimationTick;
			}

			// The helper is reset before the first invalidate, so the first frame already reflects
			// the start of the animation.
			_animHelper.StartAnimation();

			this.Invalidate();
			// The interval is read again on each start, so changes to AnimationOptions.Interval
			// apply from the next animation.
			_animationTimer.Interval = AnimationOptions.Interval;
			_animationTimer.Start();
		}

		private void StopAnimation()
		{
			_animHelper.StopAnimation();
		}

		private void OnAnimationTick(object sender, EventArgs e)
		{
			if (!_animHelper.Tick())
			{
				// When Tick reports no more frames, the timer stops first and the helper is told
				// to stop.
				_animationTimer.Stop();
				StopAnimation();
			}

			// A repaint is requested on every tick, including the last one, so the final frame is
			// drawn.
			this.Invalidate();
		}

		/// <inheritdoc/>
		public override void Redraw()
		{
			// While the updating counter is non-zero, Redraw does nothing at all.
			if (updating == 0)
			{
				// An animation starts only when enabled, idle and outside design mode. A Redraw
				// during an animation just repaints rather than restarting it.
				if (_animHelper.Enabled && _animHelper.Position == 1.0 && !this.DesignMode)
				{
					StartAnimation();
					return;
				}

				this.Invalidate();
			}
		}
		#endregion

		/// <inheritdoc/>
		protected override bool CanShowTooltip => base.CanShowTooltip && _animHelper.Position == 1.0;

        /// <inheritdoc/>
		protected override string GetContent(HitTestInfo hti, string template)
		{
			// For multi-pies, a comma-separated template is split into one template per pie. With
			// two pies, "A {value},B {value}" gives "B {value}" for group 1.
			if (_nAngle > 1 && !string.IsNullOrEmpty(template))
			{
				var templates = template.Split(',');
				// If the count does not match the number of pies, the whole template is used
				// unchanged.
				if (templates.Length == _nAngle)
				{
					template = templates[hti.GroupIndex];
				}
			}
			return base.GetContent(hti, template);
		}

		#endregion

		#region multiple angles
		double[] IMultiPieChart.GetValues(int pieIndex)
		{
			// An index past the bound pies returns null.
			if (pieIndex >= _vals.Count)
				return null;

			return _vals[pieIndex];
		}

		int IMultiPieChart.NGroups => _nAngle;

		string IMultiPieChart.GetGroupName(int pieIndex)
		{
			// Titles take precedence even when they are shorter: with Titles ["North"] and two
			// pies, group 1 gets null, not its field name.
			if (Titles != null)
			{
				if (pieIndex >= Titles.Length)
					return null;

				return Titles[pieIndex];
			}

			// Without titles, the pie's field name from Binding is used as its group name.
			return pieIndex < _bindingValues.Count ? _bindingValues[pieIndex] : null;
		}
		#endregion
	}

	/// <summary>
	/// Describes a <see cref="E:C1.Win.Chart.FlexPie.SliceRendering"/> event.
	/// </summary>
	public class RenderSliceEventArgs : BaseRenderEventArgs
	{
		/// <summary>
		/// Index of data point.
		/// </summary>
		[C1Description("RenderSliceEventArgs.Index", "Index of data point.")]
		public int Index { get; private set; }

		/// <summary>
		/// Pie center X coordinate.
		/// </summary>
		[C1Description("RenderSliceEventArgs.CenterX", "Pie center X coordinate.")]
		public float CenterX { get; private set; }

		/// <summary>
		/// Pie center Y coordinate.
		/// </summary>
		[C1Description("RenderSliceEventArgs.CenterY", "Pie center Y coordinate.")]
		public float CenterY { get; private set; }

		/// <summary>
		/// Pie radius.
		/// </summary>
		[C1Description("RenderSliceEventArgs.Radius", "Pie radius.")]
		public float Radius { get; private set; }

		/// <summary>
		/// Pie inner radius.
		/// </summary>
		[C1Description("RenderSliceEventArgs.InnerRadius", "Pie inner radius.")]
		public float InnerRadius { get; private set; }

		/// <summary>
		/// Slice angle.
		/// </summary>
		[C1Description("RenderSliceEventArgs.Angle", "Slice angle.")]
		public float Angle { get; private set; }

		/// <summary>
		/// Slice sweep.
		/// </summary>
		[C1Description("RenderSliceEventArgs.Sweep", "Slice sweep.")]
		public float Sweep { get; private set; }

		internal RenderSliceEventArgs(IRenderEngine re, float centx, float centy, int index, float radius, float innerRadius, float ang, float sweep)
			: base(re)
		{
			// Values are stored as given and are read-only to handlers; the FlexPie raisers narrow
			// them to float before calling.
			this.Index = index;
			this.CenterX = centx;
			this.CenterY = centy;
			this.Radius = radius;
			this.InnerRadius = innerRadius;
			this.Angle = ang;
			this.Sweep = sweep;
		}
	}

	/// <summary>
	/// Describes a <see cref="E:C1.Win.Chart.FlexPie.LabelRendering"/> event.
	/// </summary>
	public class RenderPieDataLabelEventArgs : RenderSliceEventArgs
	{
		/// <summary>
		/// Data label text. It can be changed in event handler.
		/// </summary>
		[C1Description("RenderPieDataLabelEventArgs.Text", "Data label text. It can be changed in event handler.")]
		public string Text { get; set; }

		internal RenderPieDataLabelEventArgs(IRenderEngine re, string text, float centx, float centy, int index, float radius, float innerRadius, float ang, float sweep)
			: base(re, centx, centy, index, radius, innerRadius, ang, sweep)
		{
			// Unlike the geometry, Text stays settable so LabelRendering handlers can replace it.
			this.Text = text;
		}
	}
}
