using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF;
using C1.WPF.DateTimeEditors;




namespace C1.WPF.DataGrid
{
	/// <summary>
	/// Provides a way to filter a column based on the content in a column. The ItemsSource should be a collection of ComboValueInfo.
	/// </summary>
	[Obsolete("Use DataGridMultiValueFilter instead. The 'Values' collection must be set in the ItemsSource of the multi-value filter and the properties DisplayMemberPath and ValueMemberPath can be used to set what is displayed in the list and where the value to filter by will be taken from.")]
	[TemplatePart(Name = DataGridComboBoxFilter.FilterItemsControlElementName, Type = typeof(ItemsControl))]
	[TemplatePart(Name = DataGridComboBoxFilter.FilterAllCheckBoxElementName, Type = typeof(CheckBox))]
	public class DataGridComboBoxFilter : Control, IDataGridFilter
	{
		/// <summary>
		/// ItemsSource property
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable<ComboValueInfo>), typeof(DataGridComboBoxFilter), new PropertyMetadata(OnItemsSourceChanged));

		internal const string FilterItemsControlElementName = "FilterItemsControl";
		internal const string FilterAllCheckBoxElementName = "FilterAllCheckBox";


		private IEnumerable<ComboValueInfo> _values = new ComboValueInfo[] { };
		private bool _isLoadedAndNotUnloaded;
		private bool _togglingAll;
		private bool _itemChanged;

		#region Filter

		private DataGridFilterState _filter;

		private DataGridFilterState _filterState;


		/// <summary>
		/// Occurs when the filter value changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<DataGridFilterState>> FilterChanged;

		/// <summary>
		/// Called when filter is being cleared.
		/// </summary>
		public void Clear()
		{
			// Does nothing until the template has been applied. Once applied, it raises
			// FilterChanged even if _filter was already null.
			if (_isLoaded)
			{
				// Checking the box runs OnSelectedAllToggled, which shows every item before the
				// event is raised.
				this._elementFilterAllCheckBox.IsChecked = true;

				var old = _filter;
				var @new = _filter = null;

				if (FilterChanged != null)
				{
					FilterChanged(this, new PropertyChangedEventArgs<DataGridFilterState> { OldValue = old, NewValue = @new});
				}
			}
		}

		/// <summary>
		/// Called when the filter should be created.
		/// </summary>
		public void Create()
		{
			// Reads the select-all box, so it needs the template parts to be present.
			var old = _filter;
			var @new = _filter = new DataGridFilterState
			{
				FilterInfo = GetFilterInfo(),
			};

			if (FilterChanged != null)
			{
				FilterChanged(this, new PropertyChangedEventArgs<DataGridFilterState> { OldValue = old, NewValue = @new});
			}
		}

		/// <summary>
		/// Called when the filter should load the state given by the parameter.
		/// </summary>
		/// <param name="filterState">Holds the state that should be loaded.</param>
		public void Load(DataGridFilterState filterState)
		{
			// The state is kept even when the template is not yet applied. OnAfterApplyTemplate
			// and UpdateItems apply it once the parts exist.
			_filterState = filterState;

			if (_isLoaded)
			{
				ApplyState(filterState);
			}
		}

		private void OnAfterApplyTemplate()
		{
			ApplyState(_filterState);
		}

		/// <summary>
		/// Only the first filter info is read. A null state, a null or empty list, or a null first
		/// entry resets to the default: every item shown. This path clears _filter without raising
		/// FilterChanged.
		/// </summary>
		private void ApplyState(DataGridFilterState filterState)
		{
			if (filterState != null && filterState.FilterInfo != null && filterState.FilterInfo.Count > 0 && filterState.FilterInfo[0] != null)
			{
				switch (filterState.FilterInfo[0].FilterOperation)
				{
					case DataGridFilterOperation.None:
						_elementFilterAllCheckBox.IsChecked = false;
						break;
					case DataGridFilterOperation.All:
						_elementFilterAllCheckBox.IsChecked = true;
						break;
					case DataGridFilterOperation.IsOneOf:
						_elementFilterAllCheckBox.IsChecked = null;
						// IsOneOf stores the shown values as a List<object>, matching what
						// GetFilterInfo writes.
						SynchronizeValues(filterState.FilterInfo[0].Value as List<object>);
						break;
				}
			}
			else
			{
				// Restore default filter state
				_elementFilterAllCheckBox.IsChecked = true;
				_filter = null;
			}
		}

		/// <summary>
		/// Each item is shown only if its Value is in the list, compared with Equals. Items not
		/// listed are hidden.
		/// </summary>
		private void SynchronizeValues(List<object> selectedValues)
		{
			foreach (var item in Values)
			{
				item.Show = selectedValues.Contains(item.Value);
			}
		}

		/// <summary>
		/// Maps the select-all box to one filter info. Checked gives All and unchecked gives None.
		/// Mixed gives IsOneOf with the shown values. Example: items A (shown) and B (hidden) give
		/// IsOneOf with [A].
		/// </summary>
		private List<DataGridFilterInfo> GetFilterInfo()
		{
			var filterInfo = new DataGridFilterInfo();

			if (_elementFilterAllCheckBox.IsChecked.HasValue)
			{
				filterInfo.FilterOperation = _elementFilterAllCheckBox.IsChecked.Value
					? DataGridFilterOperation.All
					: DataGridFilterOperation.None;
			}
			else
			{
				filterInfo.FilterOperation = DataGridFilterOperation.IsOneOf;
				var filterResult = Values.Where(item => item.Show).Select(i => i.Value).ToList();
				filterInfo.Value = filterResult;
			}
			filterInfo.FilterCombination = DataGridFilterCombination.None;
			filterInfo.FilterType = DataGridFilterType.MultiValue;

			return new List<DataGridFilterInfo>(1) { filterInfo };
		}
		#endregion

		#region ItemsSource

		/// <summary>
		/// Gets or sets a collection of <see cref="ComboValueInfo"/>
		/// that is used for generating the content of the list.
		/// </summary>
		/// <value>
		/// A collection of <see cref="ComboValueInfo"/>
		/// that is used to generate the content of the list.
		/// </value>
		public IEnumerable<ComboValueInfo> ItemsSource
		{
			set { SetValue(ItemsSourceProperty, value); }
			get { return (IEnumerable<ComboValueInfo>)GetValue(ItemsSourceProperty); }
		}

		private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DataGridComboBoxFilter)d).Values = (IEnumerable<ComboValueInfo>)e.NewValue ?? new ComboValueInfo[] { };
		}
		#endregion

		#region MouseOverBrush
		/// <summary>
		/// Gets or sets the brush that will be used for MouseOver action.
		/// </summary>
		/// <value>A <see cref="System.Windows.Media.Brush"/> value that indicates what brush will be used for rendering.</value>
		/// <seealso cref="System.Windows.Media.Brush"/>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		/// <value>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </value>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(DataGridComboBoxFilter), null);
		#endregion

		#region PressedBrush
		/// <summary>
		/// Gets or sets the brush that will be used for Pressed action.
		/// </summary>
		/// <value>A <see cref="System.Windows.Media.Brush"/> value that indicates what brush will be used for rendering.</value>
		/// <seealso cref="System.Windows.Media.Brush"/>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		/// <value>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </value>
		public static readonly DependencyProperty PressedBrushProperty =
			DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(DataGridComboBoxFilter), null);
		#endregion

		#region InputBackground
		/// <summary>
		/// Gets or sets the brush that will be used for InputBackground action.
		/// </summary>
		/// <value>A <see cref="System.Windows.Media.Brush"/> value that indicates what brush will be used for rendering.</value>
		/// <seealso cref="System.Windows.Media.Brush"/>
		public Brush InputBackground
		{
			get { return (Brush)GetValue(InputBackgroundProperty); }
			set { SetValue(InputBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="InputBackground"/> dependency property.
		/// </summary>
		/// <value>
		/// Identifies the <see cref="InputBackground"/> dependency property.
		/// </value>
		public static readonly DependencyProperty InputBackgroundProperty =
			DependencyProperty.Register("InputBackground", typeof(Brush), typeof(DataGridComboBoxFilter), null);
		#endregion

		#region InputForeground
		/// <summary>
		/// Gets or sets the brush that will be used for InputForeground action.
		/// </summary>
		/// <value>A <see cref="System.Windows.Media.Brush"/> value that indicates what brush will be used for rendering.</value>
		/// <seealso cref="System.Windows.Media.Brush"/>
		public Brush InputForeground
		{
			get { return (Brush)GetValue(InputForegroundProperty); }
			set { SetValue(InputForegroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="InputForeground"/> dependency property.
		/// </summary>
		/// <value>
		/// Identifies the <see cref="InputForeground"/> dependency property.
		/// </value>
		public static readonly DependencyProperty InputForegroundProperty =
			DependencyProperty.Register("InputForeground", typeof(Brush), typeof(DataGridComboBoxFilter), null);
		#endregion

		#region FocusBrush
		/// <summary>
		/// Gets or sets the brush that will be used for Focus action.
		/// </summary>
		/// <value>A <see cref="System.Windows.Media.Brush"/> value that indicates what brush will be used for rendering.</value>
		/// <seealso cref="System.Windows.Media.Brush"/>
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </summary>
		/// <value>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </value>
		public static readonly DependencyProperty FocusBrushProperty =
			DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(DataGridComboBoxFilter), null);
		#endregion

		internal bool _isLoaded;
		internal ItemsControl _elementFilterItemsControl;
		internal CheckBox _elementFilterAllCheckBox;

		private void InitializeFilterAllCheckBoxPart()
		{
			this._elementFilterAllCheckBox.Checked += this.OnSelectedAllToggled;
			this._elementFilterAllCheckBox.Unchecked += this.OnSelectedAllToggled;
			this._elementFilterAllCheckBox.Indeterminate += this.OnSelectedAllToggled;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridComboBoxFilter" /> class.
		/// </summary>
		public DataGridComboBoxFilter()
		{
			this.DefaultStyleKey = typeof(DataGridComboBoxFilter);
			SetCustomDefaultValues();
		}

		private void SetCustomDefaultValues()
		{
			// Item handlers are tied to load so an unloaded panel does not hold handlers on the
			// items.
			this.Loaded += (s, a) =>
			{
				_isLoadedAndNotUnloaded = true;

				foreach (var value in _values)
				{
					value.PropertyChanged += item_PropertyChanged;
				}
			};

			this.Unloaded += (s, a) =>
			{
				_isLoadedAndNotUnloaded = false;

				foreach (var value in _values)
				{
					value.PropertyChanged -= item_PropertyChanged;
				}
			};
		}

		/// <summary>
		/// Handles Checked, Unchecked and Indeterminate of the select-all box. Two flags stop
		/// re-entry: _togglingAll while this method sets every item's Show, and _itemChanged while
		/// item_PropertyChanged moves the box to its mixed state.
		/// </summary>
		private void OnSelectedAllToggled(object sender, RoutedEventArgs e)
		{
			// if the toggling was triggered while all items are being toggled do not process it.
			if (_togglingAll)
			{
				return;
			}

			// if the toggling was triggered by the item changes event do not process it.
			if (_itemChanged)
			{
				return;
			}

			// A user click can cycle the box into its mixed state. That is treated as "hide all",
			// so the loop below always has a true or false value to copy.
			if (!_elementFilterAllCheckBox.IsChecked.HasValue)
			{
				_elementFilterAllCheckBox.IsChecked = false;
			}

			// mark
			_togglingAll = true;

			foreach (var item in Values)
			{
				item.Show = _elementFilterAllCheckBox.IsChecked.Value;
			}
			// mark
			_togglingAll = false;
		}

		/// <summary>
		/// Runs for any property change on an item, not only Show. When one item's Show no longer
		/// matches a fully checked or fully unchecked box, the box becomes mixed (null).
		/// _itemChanged is set first so the Indeterminate event this raises returns early in
		/// OnSelectedAllToggled. Without it, that handler would force the box to false and hide
		/// every item.
		/// </summary>
		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// mark
			_itemChanged = true;

			var item = (ComboValueInfo)sender;

			if (!item.Show)
			{
				if (_elementFilterAllCheckBox.IsChecked.HasValue && _elementFilterAllCheckBox.IsChecked.Value)
				{
					_elementFilterAllCheckBox.IsChecked = null;
				}
			}
			else
			{
				if (_elementFilterAllCheckBox.IsChecked.HasValue &&
					!_elementFilterAllCheckBox.IsChecked.Value)
				{
					_elementFilterAllCheckBox.IsChecked = null;
				}
			}

			// mark
			_itemChanged = false;
		}
		/// <summary>
		/// Gets or sets an enumerable that holds the values to be filtered by.
		/// </summary>
		public IEnumerable<ComboValueInfo> Values
		{
			get
			{
				return _values;
			}

			// Item handlers are attached only between Loaded and Unloaded. So the old set is
			// detached, and the new one attached, only while loaded; otherwise the Loaded handler
			// attaches them later.
			set
			{
				if (_isLoadedAndNotUnloaded)
				{
					foreach (var value in _values)
					{
						value.PropertyChanged -= item_PropertyChanged;
					}
				}

				_values = value;

				if (_isLoadedAndNotUnloaded)
				{
					foreach (var value in _values)
					{
						value.PropertyChanged += item_PropertyChanged;
					}
				}

				// Before the template is applied there is no list part. The update is then
				// deferred to Loaded. This handler is never removed, so it runs again on every
				// later Loaded.
				if (!UpdateItems())
				{
					RoutedEventHandler routedEventHandler = null;
					
					routedEventHandler = (s, a) => UpdateItems();
					this.Loaded += routedEventHandler;
				}
			}
		}

		/// <summary>
		/// Returns false when the template part is missing, so the caller can retry later. It
		/// reapplies the stored state, so a new value set reflects the last loaded filter.
		/// </summary>
		private bool UpdateItems()
		{
			if (_elementFilterItemsControl != null)
			{
				this._elementFilterItemsControl.ItemsSource = _values;
				ApplyState(_filterState);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="DataGridComboBoxFilter"/> control when a new template is applied. 
		/// </summary>
		public override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			// Set before the parts are fetched and cleared below if any part is missing. Load and
			// Clear rely on it meaning both parts exist.
			this._isLoaded = true;

			// get references to elements.
			this._elementFilterItemsControl = this.GetTemplateChild<ItemsControl>(FilterItemsControlElementName, true, ref errors);
			this._elementFilterAllCheckBox = this.GetTemplateChild<CheckBox>(FilterAllCheckBoxElementName, true, ref errors);

			// specialized initialization for given control parts
			if (this._elementFilterAllCheckBox != null)
			{
				this.InitializeFilterAllCheckBoxPart();
			}

			if (!string.IsNullOrEmpty(errors))
			{
				this._isLoaded = false;

				// when template is changed in designer, errors happens in transition;
				if (this.Template == null)
					return;

				// Outside the designer a missing part is fatal. In the designer the control stays
				// unloaded instead.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					//In other cases we'll throw the fatal exception.
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
					"Template cannot be applied to DataGridComboBoxFilter.\nDetails: {0}",
					new object[] { errors }));
				}
			}
			else
			{
				// Applies any state passed to Load before the template existed.
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool @required, ref string errors) where T : class
		{
			var e = base.GetTemplateChild(childName);

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, e, @required, ref errors);

			return e as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool @required, ref string errors) where T : class
		{
			var r = root.Resources[resourceName];

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, r, @required, ref errors);

			return r as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool @required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, @required, ref errors);
		}
	}
}
