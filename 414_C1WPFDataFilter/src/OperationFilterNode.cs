using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using global::System.ComponentModel;
using global::System.Data;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Globalization;
using global::System.Linq;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::System.Windows;
using global::System.Windows.Controls;
using global::System.Windows.Media;
using global::C1.DataCollection;
using global::C1.WPF;
using global::C1.WPF.Core;
using global::C1.WPF.Input;
using global::C1.WPF.Menu;

#pragma warning disable 1591

namespace C1.WPF.DataFilter
{
	/// <summary>
	/// Represents an operation based <see cref="FilterNode"/> of the <see cref="PriteVel"/> control.
	/// </summary>
	/// <remarks>
	/// 	<para tag="usage">Use the <b>OperationFilterNode</b> to validate a actual filter operation with specified value. Generally, a UI is provided by the corresponding <see cref="FilterNode"/>, and the <b>OperationFilterNode</b> is used with <see cref="AndFilterNode"/> and <see cref="OrFilterNode"/> to define filter condition.</para>
	/// 	<para tag="remarks">The  <see cref="OperationFilterNode"/> contains three child UIs:<br/>
	/// 	1.User can select a <b>filter operation</b> through the C1MenuItem which is shown as a collapsed one and results in different <see cref="FilterOperation"/> String: e.g. "Equal", "Not Equal", "Greater Than"<br/>
	/// 	2.User can select a <b>property</b> available for filter operation, which is also a C1MenuItem showed as expanded one.<br/>
	/// 	3.User can select a <b>data value</b> as the parameter for the actual filter operation in the C1NumericBox, TextBox, CheckBox, C1DatePicker or C1ComboBox, which will be based on the type of the property selected and also the validation rule generated from the <see cref="FilterOperation"/>.<br/>
	/// 	For example, if the FilterOperation String is like "Number is 8", then the C1NumericBox will be shown as the editor for the data value.</para>
	/// </remarks>
	[C1.CodeGeneration.C1Control]
	public class OperationFilterNode : FilterNode, System.ComponentModel.IComponent, IDisposable
	{
		#region ** ctor
      /// <summary>
      /// Registers this type as its own default style key, so the theme's template for
      /// OperationFilterNode is applied rather than the base FilterNode template.
      /// </summary>
      static OperationFilterNode()
      {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(OperationFilterNode), new FrameworkPropertyMetadata(typeof(OperationFilterNode)));
      }

      public OperationFilterNode()
      {
        Theme = ThemeEx.ForContext(this);
        C1.Util.Licensing.LicenseHelper.Validate(typeof(OperationFilterNode), this);
      }
		#endregion

		#region ** private fields

		internal ThemeEx Theme { get; set; }


		private LanguageChangeNotifier _langNotifier;
		private bool _propertyChanged;
		private C1.WPF.Input.C1NumericBox _numericEditor;
		private global::System.Windows.Controls.TextBox _textEditor;
		private global::System.Windows.Controls.CheckBox _booleanEditor;
		private C1.WPF.DateTimeEditors.C1DatePicker _dateEditor;
		private C1.WPF.Input.C1ComboBox _multiEditor;
		private C1MenuItem _filterOperation;
		#endregion

		#region ** overrides
		/// <summary>
		/// Overrides the base class method to detach event handlers.
		/// </summary>
		internal override void DetachEvents()
		{
			base.DetachEvents();
			FinalizeUI();
		}

		/// <summary>
		/// Applies the template and initializes the control.
		/// </summary>
		/// <remarks>
		/// When overriding OnApplyTemplate in a derived class, be sure to call the base class'  implementation so that the control template is applied.
		/// </remarks>
		public override void OnApplyTemplate()
		{
			// A template can be applied more than once. Handlers on the old template parts are
			// detached first, otherwise those elements would keep writing into this node's model.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}

			base.OnApplyTemplate();
			IsUIInitialized = true;

			InitializeUI();
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Occurs when being disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Gets a Boolean indicating if the object has been disposed.
		/// </summary>
		public bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the <see cref="ISite" /> associated with this <see cref="OperationFilterNode"/>.
		/// </summary>
		public System.ComponentModel.ISite Site { get; set; }

		/// <summary>
		/// Disposes the <b>OperationFilterNode</b>.
		/// </summary>
		public void Dispose()
		{
			// Teardown order: UI handlers come off while the template parts are still reachable,
			// then the base is disposed, then the theme, and Disposed is raised last.
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}
			base.Dispose();

			Theme?.Dispose();
			Theme = null;

			IsDisposed = true;
			Disposed?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Initializes the UIs of the node and attaches event handlers.
		/// </summary>
		private void InitializeUI()
		{
			ContentPresenter cp = ApplyHeaderTemplate();
			InitializeFilterOperation(cp);
			IntializeDestroyButton(cp);
			InitializeValueUI(cp);
			// Subscribe before UpdatePropertiesNames runs. The default PropertyName it may assign
			// is then routed through Model_PropertyChanged, which sets the header, the operations
			// and the editor.
			Model.PropertyChanged += Model_PropertyChanged;
			UpdatePropertiesNames(cp);
		}

		/// <summary>
		/// Detaches the event handlers attached by <see cref="InitializeUI"/>.
		/// </summary>
		private void FinalizeUI()
		{
			Model.PropertyChanged -= Model_PropertyChanged;
			if (_filterOperation != null)
			{
				foreach (C1MenuItem operation in _filterOperation.MenuItems)
				{
					operation.Click -= new EventHandler<SourcedEventArgs>(this.Operation_Click);
				}
				_numericEditor.ValueChanged -= new EventHandler<PropertyChangedEventArgs<double>>(NumericValue_ValueChanged);
				_textEditor.TextChanged -= new TextChangedEventHandler(TextValue_TextChanged);
				_booleanEditor.Click -= new RoutedEventHandler(BooleanValue_Click);
				_dateEditor.SelectedDateChanged -= new SelectionChangedEventHandler(DateValue_SelectedDateChanged);
				_multiEditor.SelectionChanged -= MultiValue_SelectionChanged;
				_multiEditor.Loaded -= _multiEditor_Loaded;
			}
		}
		
		/// <summary>
		/// Updates the PropertyName C1MenuItem with the value showed in the PriteVel.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		public void UpdatePropertiesNames(ContentPresenter cp)
		{
			// With no source properties the menu is left as it is and no default property is
			// chosen.
			IEnumerable<PropertyDescriptor> sourceProperties = this.filterEditorModel.GetSourceProperties();
			if (sourceProperties == null)
			{
				return;
			}

			OperationFilterNodeModel model = Model as OperationFilterNodeModel;
			C1MenuItem propertyName = this.HeaderTemplate.FindName("PropertyName", cp) as C1MenuItem;

			propertyName.Items.Clear();
			foreach (PropertyDescriptor property in sourceProperties)
			{
				// Only browsable properties are offered. Each menu item writes its own header text
				// back as the model's PropertyName.
				if(property.GetIsBrowsable())
				{
					var newPropertyName = new C1MenuItem { Header = property.Name, Padding = new Thickness(5, 0, 5, 0), Height = 25 };
					newPropertyName.Click += new EventHandler<SourcedEventArgs>((o, e) => model.PropertyName = (string)newPropertyName.Header);
					propertyName.Items.Add(newPropertyName);
				}
			}

			// Runs only while the header is still empty, i.e. on first fill. An existing
			// PropertyName is shown as is; otherwise the first offered property becomes the
			// default.
			if (string.IsNullOrEmpty((string)propertyName.Header) && propertyName.MenuItems.Count > 0)
			{
				if (!string.IsNullOrEmpty(model.PropertyName))
				{
					this.Model_PropertyNameChanged(cp);
				}
				else
				{
					model.PropertyName = (string)propertyName.MenuItems[0].Header;
				}
			}
		}

		/// <summary>
		/// Initializes the FilterOperation C1MenuItem.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		private void InitializeFilterOperation(ContentPresenter cp)
		{
			_filterOperation = this.HeaderTemplate.FindName("FilterOperation", cp) as C1MenuItem;
			foreach(C1MenuItem operation in _filterOperation.MenuItems)
			{
				operation.Click += new EventHandler<SourcedEventArgs>(this.Operation_Click);
			}
		}


		/// <summary>
		/// Initializes the data value editor UI.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		private void InitializeValueUI(ContentPresenter cp)
		{
			_numericEditor = this.HeaderTemplate.FindName("NumberValue", cp) as C1NumericBox;
			_numericEditor.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(NumericValue_ValueChanged);

			_textEditor = this.HeaderTemplate.FindName("TextValue", cp) as TextBox;
			_textEditor.TextChanged += new TextChangedEventHandler(TextValue_TextChanged);

			_booleanEditor = this.HeaderTemplate.FindName("BooleanValue", cp) as CheckBox;
			_booleanEditor.Click += new RoutedEventHandler(BooleanValue_Click);

			_dateEditor = this.HeaderTemplate.FindName("DateValue", cp) as C1.WPF.DateTimeEditors.C1DatePicker;
			_dateEditor.SelectedDateChanged += new SelectionChangedEventHandler(DateValue_SelectedDateChanged);

			_multiEditor = this.HeaderTemplate.FindName("MultiValue", cp) as C1ComboBox;
			_multiEditor.SelectionChanged += MultiValue_SelectionChanged;
			_multiEditor.Loaded += _multiEditor_Loaded;
		}

		private void _multiEditor_Loaded(object sender, RoutedEventArgs e)
		{
			// Only a visible multi-select editor is synced, since only the IsOneOf case holds an
			// object[] value.
			if (!_multiEditor.IsVisible)
			{
				return;
			}

			object[] multipleConditions = (this.Model as OperationFilterNodeModel).Value as object[];
			if (multipleConditions != null)
			{
				// Items are added only when the selection differs from the model's array, so an
				// unchanged selection raises no extra change events.
				if (!multipleConditions.SequenceEqual(((ObservableCollection<object>)_multiEditor.SelectedItems).Cast<object>().ToArray()))
				{
					foreach (object s in multipleConditions)
					{
						((ObservableCollection<object>)_multiEditor.SelectedItems).Add(s);
					}
				}
			}
		}

		/// <summary>
		/// Handles the Model's property changed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The PropertyChangedEventArgs.</param>
		protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The header's first visual child is the template's ContentPresenter. Until it exists,
			// model changes are not reflected in the UI.
			ContentPresenter cp = VisualTreeHelper.GetChild(this.ElementHeader, 0) as ContentPresenter;
			if (cp != null)
			{
				// While set, the editor change handlers skip writing back to the model. This stops
				// a model-to-UI update from echoing back and firing PropertyChanged again.
				_propertyChanged = true;
				switch (e.PropertyName)
				{
					case "PropertyName":
						this.Model_PropertyNameChanged(cp);
						break;
					case "FilterOperation":
						this.Model_PropertyTypeChanged(cp);
						break;
					case "Value":
						this.Model_ValueChanged();
						break;
				}
				_propertyChanged = false;
			}
		}

		private void Model_ValueChanged()
		{
			// The visible editor decides how Value is read, so ShowEditor must have run for the
			// current property type first.
			if (_numericEditor.Visibility == Visibility.Visible)
			{
				object value = (this.Model as OperationFilterNodeModel).Value;
				if (value == null)
				{
					// A null value is shown as NaN, which the numeric box treats as empty.
					_numericEditor.Value = double.NaN;
				}
				else
				{
					// Numeric values are held as double, because ShowEditor and
					// NumericValue_ValueChanged only ever store the editor's double.
					_numericEditor.Value = (double)value;
				}
			}
			else if (_dateEditor.Visibility == Visibility.Visible)
			{
				_dateEditor.SelectedDate = (this.Model as OperationFilterNodeModel).Value as DateTime?;
			}
			else if (_booleanEditor.Visibility == Visibility.Visible)
			{
				_booleanEditor.IsChecked = (this.Model as OperationFilterNodeModel).Value as bool?;
			}
			else if (_textEditor.Visibility == Visibility.Visible)
			{
				_textEditor.Text = (this.Model as OperationFilterNodeModel).Value?.ToString();
			}
			else if (_multiEditor.Visibility == Visibility.Visible)
			{
				object[] multipleConditions = (this.Model as OperationFilterNodeModel).Value as object[];
				if (multipleConditions != null)
				{
					if (!multipleConditions.SequenceEqual(((ObservableCollection<object>)_multiEditor.SelectedItems).Cast<object>().ToArray()))
					{
						((ObservableCollection<object>)_multiEditor.SelectedItems).Clear();
						foreach (object o in multipleConditions)
						{
							((ObservableCollection<object>)_multiEditor.SelectedItems).Add(o);
						}
					}
				}
				else
				{
					((ObservableCollection<object>)_multiEditor.SelectedItems).Clear();
				}
			}
		}

		/// <summary>
		/// Handles the Model's property type changed.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		private void Model_PropertyTypeChanged(ContentPresenter cp)
		{
			// Any failure in the lookups below is caught, leaving the header and the editor as
			// they were.
			try
			{
				(this.HeaderTemplate.FindName("FilterOperation", cp) as C1MenuItem).Header =
					(this.HeaderTemplate.FindName((this.Model as OperationFilterNodeModel).FilterOperation.ToString(), cp) as C1MenuItem).Header;

				// Nullable<T> is unwrapped to T, so for example int? still picks the numeric
				// editor and DateTime? the date picker.
				Type propertyType = this.filterEditorModel.GetPropertyType((this.Model as OperationFilterNodeModel).PropertyName);

				if (propertyType.IsGenericType)
				{
					propertyType = propertyType.GenericTypeArguments[0];
				}
				this.ShowEditor(cp, propertyType);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Handles the Model's property name changed.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		private void Model_PropertyNameChanged(ContentPresenter cp)
		{
			try
			{
				C1MenuItem propertyName = this.HeaderTemplate.FindName("PropertyName", cp) as C1MenuItem;
				if (propertyName != null)
				{
					propertyName.Header = $"[{(this.Model as OperationFilterNodeModel).PropertyName}]";

					Type propertyType = this.filterEditorModel.GetPropertyType((this.Model as OperationFilterNodeModel).PropertyName);

					if (propertyType.IsGenericType)
					{
						propertyType = propertyType.GenericTypeArguments[0];
					}

					this.UpdateFilterOperation(cp, propertyType);
					this.ShowEditor(cp, propertyType);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Updates FilterOperation C1MenuItem properties.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		/// <param name="propertyType">The type of the Property.</param>
		private void UpdateFilterOperation(ContentPresenter cp, Type propertyType)
		{
			C1MenuItem elFilterOperation = this.HeaderTemplate.FindName("FilterOperation", cp) as C1MenuItem;

			if (elFilterOperation != null)
			{
				List<string> filterOperations = this.FilterOperationsByPropertyType(propertyType);

        // On a language change, each operation item's header is re-read from the resource property
        // named after the item, in the new culture.
        _langNotifier = new LanguageChangeNotifier(this, c =>
        {
          global::C1.WPF.DataFilter.Resources.Resources.Culture = c;
          var type = typeof(global::C1.WPF.DataFilter.Resources.Resources);
          foreach (C1MenuItem menuItem in elFilterOperation.MenuItems)
          {
            menuItem.Header = (string)type.GetProperty(menuItem.Name)?.GetValue(null);
          }
        });

				foreach (C1MenuItem item in elFilterOperation.MenuItems)
				{
					// Only the operations valid for the property type stay visible in the menu.
					item.Visibility = filterOperations.Contains(item.Name) ? Visibility.Visible : Visibility.Collapsed;
				}

				// If the current operation is invalid for the new type, it is switched to the
				// first valid one; that change raises FilterOperation and refreshes the editor.
				// Otherwise the refresh is run directly.
				if (!filterOperations.Contains((this.Model as OperationFilterNodeModel).FilterOperation.ToString()))
				{
					(this.Model as OperationFilterNodeModel).FilterOperation = (FilterOperation)Enum.Parse(typeof(FilterOperation), filterOperations[0]);
				}
				else
				{
					this.Model_PropertyTypeChanged(cp);
				}
			}
		}

		/// <summary>
		/// Shows the editor according to the property type.
		/// </summary>
		/// <param name="cp">The ContentPresenter which contains UIs of OperationFilterNode.</param>
		/// <param name="propertyType">The type of the Property.</param>
		private void ShowEditor(ContentPresenter cp, Type propertyType)
		{
			// Every editor is collapsed first so that at most one is visible. Model_ValueChanged
			// picks its editor by visibility.
			_numericEditor.Visibility = Visibility.Collapsed;
			_dateEditor.Visibility = Visibility.Collapsed;
			_booleanEditor.Visibility = Visibility.Collapsed;
			_textEditor.Visibility = Visibility.Collapsed;
			_multiEditor.Visibility = Visibility.Collapsed;

			OperationFilterNodeModel model = this.Model as OperationFilterNodeModel;
			object value = model.Value;

			switch (Type.GetTypeCode(propertyType))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					_numericEditor.Visibility = Visibility.Visible;
					// A string value, for example from a deserialized expression, is parsed with
					// the current culture; "42" becomes 42.0 and unparsable text becomes NaN.
					if (value is double)
					{
						Double convertedValue = (Double)value ;
                        _numericEditor.Value = convertedValue;
					}
					else if (value is string)
					{
						var val = (value as string);
						double result;
						if (!Double.TryParse(val, out result))
						{
							result = Double.NaN;  
						}
						_numericEditor.Value = result;
					}
					// Written back so the model always holds the editor's double, whatever type it
					// held before.
					model.Value = _numericEditor.Value;
					break;
				case TypeCode.DateTime:
					_dateEditor.Visibility = Visibility.Visible;
					if (value is DateTime)
					{
						DateTime convertedValue = (DateTime)value;
                        _dateEditor.SelectedDate = convertedValue;
					}
					else if (value is string)
					{
						var val = (value as string);
						DateTime result;
						if (!DateTime.TryParse(val, out result))
						{
							// Unparsable date text falls back to DateTime.MinValue rather than
							// leaving the picker empty.
							result = DateTime.MinValue;  
						}
						_dateEditor.SelectedDate = result;
					}
					// The model then holds a DateTime? taken from the picker.
					model.Value = _dateEditor.SelectedDate;
					break;
				case TypeCode.Boolean:
					// IsOneOf is offered for Boolean, and it uses the multi-select list instead of
					// the checkbox.
					if (model.FilterOperation == FilterOperation.IsOneOf)
					{
						SetMultiEditorItems(_multiEditor);
						_multiEditor.Visibility = Visibility.Visible;

						ObservableCollection<object> multiEditorItems = _multiEditor.SelectedItems;
						object[] multipleConditions = model.Value  as object[];
						if (multipleConditions != null)
						{
							foreach (object o in multipleConditions)
							{
								multiEditorItems.Add(o);
      						}
						}
						else
						{
							multiEditorItems.Clear();
						}
					}
					else
					{
						_booleanEditor.Visibility = Visibility.Visible;
						if (value is bool)
						{
							bool convertedValue = (bool)value;
							_booleanEditor.IsChecked = convertedValue;
						}
						else if (value is string)
						{
							var val = (value as string);
							bool result;
							if (!bool.TryParse(val, out result))
							{
								result = false;  
							}
							_booleanEditor.IsChecked = result;
						}
						// The model then holds a bool? from the checkbox; an unparsable string
						// becomes false.
						model.Value = _booleanEditor.IsChecked;
					}
					break;
				default:
					if (model.FilterOperation == FilterOperation.IsOneOf)
					{
						SetMultiEditorItems(_multiEditor);
						_multiEditor.Visibility = Visibility.Visible;

						ObservableCollection<object> multiEditorItems = _multiEditor.SelectedItems;
						object[] multipleConditions = model.Value  as object[];
						if (multipleConditions != null)
						{
							foreach (object o in multipleConditions)
							{
								multiEditorItems.Add(o);
							}
						}
						else
						{
							multiEditorItems.Clear();
						}
					}
					else
					{
						// Leaving IsOneOf clears the list selection, so an earlier set of choices
						// does not linger.
						_multiEditor.SelectedItems.Clear();

						_textEditor.Visibility = Visibility.Visible;
						// Non-string values show as empty text. The model then receives that text,
						// so Value is always a string in this branch.
						_textEditor.Text = value is string ? (string)value : string.Empty;
						model.Value = _textEditor.Text;
					}
					break;
			}
		}

		/// <summary>
		/// Sets the MultiEditor: C1ComboBox Items.
		/// </summary>
		/// <param name="multiEditor">The specified C1ComboBox to set items.</param>
		private void SetMultiEditorItems(C1ComboBox multiEditor)
		{
			OperationFilterNodeModel model = Model as OperationFilterNodeModel;

			DataTable dt = null;
			DataView dataView = filterEditorModel.ItemsSource as DataView;
			if (dataView != null)
			{
				dt = dataView.Table;
			}

			// For a DataView source, the distinct values of the column are listed as strings, in
			// first-seen order.
			if(dt != null && !string.IsNullOrEmpty(model.PropertyName) && dt.Columns.Contains(model.PropertyName))
			{
				List<string> items = new List<string>();

				foreach (DataRow r in dt.Rows)
				{
					string val = r[model.PropertyName] is DBNull ? null : r[model.PropertyName]?.ToString();
					if (!items.Contains(val))
					{
						items.Add(val);
					}
				}
				multiEditor.ItemsSource = items;
			}

			// When ItemsSource is an IDataCollection, these items replace any list built from a
			// DataTable.
			IEnumerable source = IDataCollectionEx.GetSource(this.filterEditorModel.ItemsSource as IDataCollection<object>);
			if (source != null)
			{
				List<object> items = new List<object>();
				PropertyInfo propertyInfo = null;
				foreach (object data in source)
				{
					// The PropertyInfo is resolved once, from the first non-null item, and reused
					// for all later items. If no such property is found, the item itself is
					// listed.
					if (propertyInfo == null && !string.IsNullOrEmpty(model.PropertyName) && data != null)
					{
						propertyInfo = data.GetType().GetProperty(model.PropertyName);
					}
					var dataValue = propertyInfo != null ? propertyInfo.GetValue(data) : data;
					// Linear de-duplication keeps first-seen order but costs O(n²) for n source
					// items.
					if (items.Contains(dataValue))
					{
						continue;
					}
					items.Add(dataValue);
				}
				multiEditor.ItemsSource = items;
			}
		}

		/// <summary>
		/// Gets a <b>List</b> of available FilterOperation Strings according to the property type.
		/// </summary>
		/// <param name="propertyType">The type of the property.</param>
		/// <returns></returns>
		private List<string> FilterOperationsByPropertyType(Type propertyType)
		{
			List<string> list = new List<string>();

			// Object-typed properties get an empty list, so no operation is offered for them.
			switch (Type.GetTypeCode(propertyType))
			{
				case TypeCode.String:
				case TypeCode.Char:
					list = new List<string> { "Contains", "EqualText", "NotEqualText", "StartsWith", "EndsWith", "IsOneOf" };
					break;
				case TypeCode.Boolean:
					list = new List<string> { "Equal", "NotEqual", "IsOneOf" };
					break;
				case TypeCode.Object:
					break;
				default:
					// Numeric and DateTime types fall here and get the relational operations.
					list = new List<string> { "Equal", "NotEqual", "GreaterThan", "GreaterThanOrEqual", "LessThan", "LessThanOrEqual" };
					break;
			}

			return list;
		}

		/// <summary>
		/// Handles the Operation C1MenuItem's click event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The SourcedEventArgs.</param>
		private void Operation_Click(object sender, SourcedEventArgs e)
		{
			(this.Model as OperationFilterNodeModel).FilterOperation = (FilterOperation)Enum.Parse(typeof(FilterOperation), (sender as C1MenuItem).Name);
		}

		/// <summary>
		/// Handles the value DateTime editor's selected date changed event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The SelectionChangedEventArgs.</param>
		private void DateValue_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!_propertyChanged)
			{
				(this.Model as OperationFilterNodeModel).Value = (sender as C1.WPF.DateTimeEditors.C1DatePicker).SelectedDate;
			}
		}

		/// <summary>
		/// Handles the value toggle editor's checked/indeterminate/unchecked state changed event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The RoutedEventArgs.</param>
		private void BooleanValue_Click(object sender, RoutedEventArgs e)
		{
			if (!_propertyChanged)
			{
				(this.Model as OperationFilterNodeModel).Value = (sender as CheckBox).IsChecked;
			}
		}

		/// <summary>
		/// Handles the value text editor's text changed event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The TextChangedEventArgs.</param>
		private void TextValue_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!_propertyChanged)
			{
				(this.Model as OperationFilterNodeModel).Value = (sender as TextBox).Text;  
			}
		}

		/// <summary>
		/// Handles the value numerica editor's value changed event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The PropertyChangedEventArgs.</param>
		private void NumericValue_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			if (!_propertyChanged)
			{
				(this.Model as OperationFilterNodeModel).Value = e.NewValue;  
			}
		}

		/// <summary>
		/// Handles the multiValue Editor: C1ComboBox selection changed event.
		/// </summary>
		/// <param name="sender">The sender of the event handler.</param>
		/// <param name="e">The SelectionChangedEventArgs.</param>
		private void MultiValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!_propertyChanged)
			{
				// Only multiple-selection mode writes Value; the model then receives a copy of the
				// selection as object[].
				if ((sender as C1ComboBox).SelectionMode == C1ComboBoxSelectionMode.Multiple)
				{
					(this.Model as OperationFilterNodeModel).Value = ((ObservableCollection<object>)(sender as C1ComboBox).SelectedItems).Cast<object>().ToArray();
				}
			}
		}
		#endregion

		#region ** properties
		private bool IsUIInitialized { get; set; }
		#endregion
	}
}
