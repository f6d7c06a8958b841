/*
 * A templated Silverlight control that edits a C1OlapFilter in two ways: a checklist of the
 * field's values and a menu of condition operators that opens a modal custom-filter dialog.
 * OnApplyTemplate resolves the named template parts and wires the checkbox and menu handlers only
 * when verification reports no errors. The Loaded event and every change of the Filter property
 * run Initialize, which adapts the menu to the field type and rebuilds the checklist. Checking
 * values flows through the item or select-all handlers into UpdateFilter, which rewrites
 * Filter.ShowValues, while a shared _updating flag stops these handlers from re-entering each
 * other. Menu choices edit a clone of the filter, and the clone is copied back when the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Linq;
using C1.Olap;

namespace C1.Silverlight.Olap
{
	/// <summary>
	/// Declares the parts the control template must supply; OnApplyTemplate looks each one up
	/// through the matching name constant below and passes required as true for every one.
	/// </summary>
	[TemplatePart(Name = "ToolStrip", Type = typeof(C1Menu))]
	[TemplatePart(Name = "MnuSeparator3", Type = typeof(C1Separator))]
	[TemplatePart(Name = "ChkSelectAll", Type = typeof(CheckBox))]
	[TemplatePart(Name = "ListValues", Type = typeof(ListBox))]
	[TemplatePart(Name = "MnuSeparator2", Type = typeof(C1Separator))]
	[TemplatePart(Name = "Root", Type = typeof(Grid))]
	[TemplatePart(Name = "MnuFilter", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuEquals", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuDoesNotEqual", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuBeginsWith", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuEndsWith", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuContains", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuDoesNotContain", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuGreater", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuGreaterOrEqual", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuLess", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuLessOrEqual", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuBetween", Type = typeof(C1MenuItem))]
	[TemplatePart(Name = "MnuClear", Type = typeof(C1MenuItem))]
	public class C1OlapFilterEditor : Control
	{
		/// <summary>
		/// Identifies the <see cref="Filter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
			"Filter", 
			typeof(C1.Olap.C1OlapFilter), 
			typeof(C1OlapFilterEditor),
			new PropertyMetadata(OnFilterPropertyChanged));

        /// <summary>
        /// Names given to GetTemplateChild; each must equal a TemplatePart name above and the name
        /// of an element in the control template.
        /// </summary>
        internal const string RootElementName = "Root";

        internal const string ListValuesElementName = "ListValues";

        internal const string ToolStripElementName = "ToolStrip";

        internal const string MnuFilterElementName = "MnuFilter";

        internal const string MnuEqualsElementName = "MnuEquals";

        internal const string MnuDoesNotEqualElementName = "MnuDoesNotEqual";

        internal const string MnuBeginsWithElementName = "MnuBeginsWith";

        internal const string MnuEndsWithElementName = "MnuEndsWith";

        internal const string MnuContainsElementName = "MnuContains";

        internal const string MnuDoesNotContainElementName = "MnuDoesNotContain";

        internal const string MnuGreaterElementName = "MnuGreater";

        internal const string MnuGreaterOrEqualElementName = "MnuGreaterOrEqual";

        internal const string MnuLessElementName = "MnuLess";

        internal const string MnuLessOrEqualElementName = "MnuLessOrEqual";

        internal const string MnuBetweenElementName = "MnuBetween";

        internal const string MnuClearElementName = "MnuClear";

        internal const string MnuSeparator2ElementName = "MnuSeparator2";

        internal const string MnuSeparator3ElementName = "MnuSeparator3";

        internal const string ChkSelectAllElementName = "ChkSelectAll";

        /// <summary>
        /// Static, so it captures the UI culture once per type rather than per control;
        /// UpdateFilter uses it to format field values before comparing them with list keys.
        /// </summary>
        private static CultureInfo _ci = CultureInfo.CurrentUICulture;
        /// <summary>
        /// Raised while code changes item values or the select-all state, so the handlers skip
        /// their work and UpdateFilter runs once rather than once per item.
        /// </summary>
        private bool _updating;

		/// <summary>
		/// One FilterItem per key from Filter.GetListBoxValues, bound as the list's ItemsSource and
		/// replaced on every UpdateValueList call.
		/// </summary>
		private List<FilterItem> _lbValues;

		/// <summary>
		/// Pipe-separated menu headers, set only after a successful template application;
		/// Initialize uses segment 0 for numeric fields, 1 for dates and 2 for strings.
		/// </summary>
		private string _txtFilterTypes = null;
		/// <summary>
		/// Header text for the modal custom-filter window.
		/// </summary>
		private string _txtCustomFilter = null;

        /// <summary>
        /// Template part references stay null until OnApplyTemplate assigns them.
        /// </summary>
        internal Grid _elementRoot;

        internal ListBox _elementListValues;

        internal C1Menu _elementToolStrip;

        internal C1MenuItem _elementMnuFilter;

        internal C1MenuItem _elementMnuEquals;

        internal C1MenuItem _elementMnuDoesNotEqual;

        internal C1MenuItem _elementMnuBeginsWith;

        internal C1MenuItem _elementMnuEndsWith;

        internal C1MenuItem _elementMnuContains;

        internal C1MenuItem _elementMnuDoesNotContain;

        internal C1MenuItem _elementMnuGreater;

        internal C1MenuItem _elementMnuGreaterOrEqual;

        internal C1MenuItem _elementMnuLess;

        internal C1MenuItem _elementMnuLessOrEqual;

        internal C1MenuItem _elementMnuBetween;

        internal C1MenuItem _elementMnuClear;

        internal C1Separator _elementMnuSeparator2;

        internal C1Separator _elementMnuSeparator3;

        internal CheckBox _elementChkSelectAll;

        /// <summary>
        /// Hooks Loaded so Initialize runs again after load; a Filter set before the template parts
        /// exist is skipped by Initialize's null check and picked up here.
        /// </summary>
        void SetCustomDefaultValues()
        {
            this.Loaded += new RoutedEventHandler(C1OlapFilterEditor_Loaded);
        }

        /// <summary>
        /// Each C1MenuItem among MnuFilter's items gets the shared click handler, which tells the
        /// items apart by event source; other children such as separators fail the as-cast and are
        /// skipped.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            _txtFilterTypes = C1.Silverlight.Olap.Resources.Resources.FilterTypes;
			_txtCustomFilter = C1.Silverlight.Olap.Resources.Resources.CustomFilter;

            _elementChkSelectAll.Click += new RoutedEventHandler(_chkSelectAll_Click);
            foreach (object item in _elementMnuFilter.Items)
            {
                C1MenuItem mnu = item as C1MenuItem;
                if (mnu != null)
                {
                    mnu.Click += new EventHandler<SourcedEventArgs>(_mnuFilter_Click);
                }
            }
        }

        void C1OlapFilterEditor_Loaded(object sender, RoutedEventArgs e)
        {
            Initialize();
        }

		/// <summary>
		/// Does nothing until the list part exists. With a Filter it shapes the menu by field type
		/// and rebuilds the checklist, for example an int field whose type IsNumeric reports as
		/// numeric gets header segment 0, with comparison items shown and text items hidden. The
		/// state icon is refreshed even when Filter is null, which hides it.
		/// </summary>
		private void Initialize()
		{
			if (_elementListValues != null)
			{
				if (Filter != null)
				{
					Type type = Filter.Field.Type;
					// Disable custom filter if field type is boolean or enum
                    this._elementToolStrip.Visibility = (type == typeof(bool) || type.IsEnum) 
                        ? Visibility.Collapsed 
                        : Visibility.Visible;

					// The resource must hold at least three '|'-separated segments for the indexes
					// below; a type that is not numeric, date or string keeps whatever header
					// MnuFilter already had.
					string[] filterTypes = _txtFilterTypes.Split('|');
					if (C1.Olap.Types.IsNumeric(type))
					{
                        _elementMnuFilter.Header = filterTypes[0].Trim();
                    }
					else if (type == typeof(DateTime) || Nullable.GetUnderlyingType(type) == typeof(DateTime))
					{
                        _elementMnuFilter.Header = filterTypes[1].Trim();
					}
					else if (type == typeof(string))
					{
                        _elementMnuFilter.Header = filterTypes[2].Trim(); 
					}

					// Text operators apply only to string fields; every other type gets the
					// comparison group below instead, so exactly one group is visible.
					_elementMnuBeginsWith.Visibility = _elementMnuEndsWith.Visibility = _elementMnuContains.Visibility = _elementMnuDoesNotContain.Visibility = _elementMnuSeparator2.Visibility = (type == typeof(string)) ? Visibility.Visible : Visibility.Collapsed;

					_elementMnuGreater.Visibility = _elementMnuGreaterOrEqual.Visibility = _elementMnuLess.Visibility = _elementMnuLessOrEqual.Visibility = _elementMnuBetween.Visibility = _elementMnuSeparator3.Visibility = (type != typeof(string)) ? Visibility.Visible : Visibility.Collapsed;

					UpdateValueList();
				}

                UpdateFilterStateIndicator();
			}
		}

        private void UpdateFilterStateIndicator()
        {
            // The indicator is the Image used as the menu item's icon; if the icon is absent or
            // not an Image, nothing is shown or hidden.
            Image img = _elementMnuFilter.Icon as Image;
            if (img != null)
            {
                img.Visibility = this.Filter != null && this.Filter.IsCustomFilterActive ? Visibility.Visible : Visibility.Collapsed;
            }
        }

		/// <summary>
		/// Converts the key-to-checked map into bindable items and sets the tri-state select-all
		/// box from the number checked. For example, three keys with two checked gives null
		/// (indeterminate); zero checked gives false; all checked gives true. An empty map has
		/// count 0 and takes the false branch before the equality test.
		/// </summary>
		private void UpdateValueList()
		{
			_updating = true;
			int count = 0;
			Dictionary<string, bool> dict = Filter.GetListBoxValues();

			_lbValues = new List<FilterItem>();
			foreach (string key in dict.Keys)
			{
				if (dict[key])
				{
					count++;
				}

				FilterItem item = new FilterItem(key, dict[key]);
				// Subscribing each new item routes later user toggles to item_PropertyChanged; the
				// _updating flag keeps the build itself from triggering filter updates.
				item.PropertyChanged += item_PropertyChanged;
				_lbValues.Add(item);
			}
			_elementListValues.ItemsSource = _lbValues;
			if (count == 0)
			{
				_elementChkSelectAll.IsChecked = false;
			}
			else if (count == _lbValues.Count)
			{
				_elementChkSelectAll.IsChecked = true;
			}
			else
			{
				_elementChkSelectAll.IsChecked = null;
			}
			_updating = false;
		}

		/// <summary>
		/// An indeterminate box carries no value to copy, so the click is ignored; otherwise every
		/// item gets the box's state and the filter is rebuilt once at the end.
		/// </summary>
		private void _chkSelectAll_Click(object sender, RoutedEventArgs e)
		{
			if (_elementChkSelectAll.IsChecked != null && !_updating)
			{                
				_updating = true;
				bool value = _elementChkSelectAll.IsChecked.Value;
				foreach (FilterItem item in _lbValues)
				{
					// Each assignment raises PropertyChanged, but item_PropertyChanged returns at
					// once because _updating is set.
					item.Value = value;
				}
				UpdateFilter();
				_updating = false;
			}			
		}

		/// <summary>
		/// Runs when a single item's Value changes from the list; it recounts all items to set the
		/// tri-state select-all box the same way UpdateValueList does, then rewrites the filter.
		/// </summary>
		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!_updating)
			{
				_updating = true;
				int count = 0;
				foreach (FilterItem item in _lbValues)
				{
					if (item.Value)
					{
						count++;
					}
				}
				if(count == 0)
				{
					_elementChkSelectAll.IsChecked = false;
				}
				else if(count == _lbValues.Count)
				{
					_elementChkSelectAll.IsChecked = true;
				}
				else
				{
					_elementChkSelectAll.IsChecked = null;
				}
				UpdateFilter();
				_updating = false;
			}
		}

		/// <summary>
		/// Starts from a cleared filter, then sets ShowValues to null when every item is checked,
		/// or to the field values whose display strings match a checked key. For example, with
		/// format "N0" under an en-US culture the value 1234 becomes "1,234" and is kept only if
		/// the item keyed "1,234" is checked. Values matching no key are left out.
		/// </summary>
		private void UpdateFilter()
		{
			Filter.Clear();
			int count = 0;
			foreach (FilterItem item in _lbValues)
			{
				if (item.Value)
				{
					count++;
				}
			}
			if (count == _lbValues.Count)
			{
				Filter.ShowValues = null;
			}
			else
			{
				var values = new List<object>();
				// The filter's own value list takes precedence; the field's full value list is
				// used only when Filter.Values is null.
				var fieldValues = (Filter.Values != null) ? Filter.Values : Filter.Field.Values;
				var format = (Filter.Field != null) ? Filter.Field.Format : string.Empty;
                foreach(var val in fieldValues)
				{
					// Values are formatted only when a format exists and the value supports
					// IFormattable; otherwise plain ToString is used, so keys must have been built
					// the same way to match.
					var strVal = (!string.IsNullOrEmpty(format) && val is IFormattable) ? ((IFormattable)val).ToString(format, _ci) : val.ToString();
                    foreach (FilterItem item in _lbValues)
					{
						if (item.Key == strVal)
						{
							if (item.Value)
							{
								values.Add(val);
                            }
							// Keys come from a dictionary and are unique, so the first match
							// decides and scanning stops.
							break;
						}						
					}
				}
				Filter.ShowValues = values.ToArray();                  
			}

			// Clear and the new ShowValues may change whether a custom filter is active, so the
			// icon is refreshed here.
			UpdateFilterStateIndicator();
		}

		private void _mnuFilter_Click(object sender, SourcedEventArgs e)
		{
			// Clear acts directly on the live filter with no dialog.
			if(e.Source.Equals(_elementMnuClear))
			{                
				this.Filter.Clear();
                UpdateFilterStateIndicator();
				return;
			}

			// Operators are set on a clone, so the live filter changes only when w_Closing copies
			// the clone back.
			var filterClone = Filter.Clone();
			var condition1 = filterClone.Condition1;
			var condition2 = filterClone.Condition2;

			if (e.Source.Equals(_elementMnuBetween))
			{
				// Between is expressed as two ANDed conditions, greater-or-equal and
				// less-or-equal; every other choice sets only condition 1, disables condition 2
				// and leaves the cloned AndConditions as it was.
				condition1.Operator = ConditionOperator.GreaterThanOrEqualTo;
				filterClone.AndConditions = true;
				condition2.Operator = ConditionOperator.LessThanOrEqualTo;
            }
			else if (e.Source.Equals(_elementMnuBeginsWith))
			{
				condition1.Operator = ConditionOperator.BeginsWith;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuContains))
			{
				condition1.Operator = ConditionOperator.Contains;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuDoesNotContain))
			{
				condition1.Operator = ConditionOperator.DoesNotContain;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuDoesNotEqual))
			{
				condition1.Operator = ConditionOperator.NotEquals;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuEndsWith))
			{
				condition1.Operator = ConditionOperator.EndsWith;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuEquals))
			{
				condition1.Operator = ConditionOperator.Equals;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuGreater))
			{
				condition1.Operator = ConditionOperator.GreaterThan;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuGreaterOrEqual))
			{
				condition1.Operator = ConditionOperator.GreaterThanOrEqualTo;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuLess))
			{
				condition1.Operator = ConditionOperator.LessThan;
				condition2.Operator = ConditionOperator.None;
			}
			else if (e.Source.Equals(_elementMnuLessOrEqual))
			{
				condition1.Operator = ConditionOperator.LessThanOrEqualTo;
				condition2.Operator = ConditionOperator.None;
			}


            // The dialog edits the prepared clone; the handler attached below reads it back from
            // the window's content.
            CustomFilterEditor content = new CustomFilterEditor();
			content.Filter = filterClone;

			C1Window window = new C1Window();
			window.Header = _txtCustomFilter;
			window.IsResizable = false;
			window.FontFamily = this.FontFamily;
			window.FontSize = this.FontSize;
			window.Content = content;
            window.CenterOnScreen();
            // The window inherits this control's font and uses the shared modal background from
            // Util.
            window.ModalBackground = Util.ModalBackground;
			window.Closing += new System.ComponentModel.CancelEventHandler(this.w_Closing);
			window.ShowModal();
		}

		/// <summary>
		/// Copies the dialog's filter into the live one on close. When a custom condition is then
		/// active while specific values are shown, the value restriction is dropped and the
		/// checklist rebuilt so its checks match the filter.
		/// </summary>
		private void w_Closing(object sender, CancelEventArgs e)
		{
			C1Window window = sender as C1Window;
			CustomFilterEditor content = window.Content as CustomFilterEditor;
            this.Filter.Copy(content.Filter);

            if (this.Filter.IsCustomFilterActive && this.Filter.ShowValues != null)
            {
                this.Filter.ShowValues = null;
                this.UpdateValueList();
            }

            UpdateFilterStateIndicator();
		}

		private void OnFilterChanged(C1.Olap.C1OlapFilter oldValue)
		{
			Initialize();
		}

        /// <summary>
        /// Gets or sets the <see cref="C1.Olap.C1OlapFilter"/> object associated with this <see cref="C1OlapFilterEditor"/>.
        /// </summary>
        public C1.Olap.C1OlapFilter Filter
        {
            get
            {
                return (C1.Olap.C1OlapFilter)GetValue(FilterProperty);
            }
            set
            {
                SetValue(FilterProperty, value);
            }
        }

		/// <summary>
		/// Dependency property callback; the old value is passed on, but OnFilterChanged ignores it
		/// and simply reinitializes the editor.
		/// </summary>
		private static void OnFilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapFilterEditor obj = d as C1OlapFilterEditor;
			C1.Olap.C1OlapFilter value = (C1.Olap.C1OlapFilter)e.OldValue;

			obj.OnFilterChanged(value);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFilterEditor"/> class.
        /// </summary>
        public C1OlapFilterEditor()
        {
            // Makes the default style registered for this type supply the control template.
            this.DefaultStyleKey = typeof(C1OlapFilterEditor);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Applies the template to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Collects messages from every part lookup, so all missing parts are reported together
            // rather than only the first.
            string errors = string.Empty;
            base.OnApplyTemplate();
            this._elementRoot = this.GetTemplateChild<Grid>(RootElementName, true, ref errors);
            this._elementListValues = this.GetTemplateChild<ListBox>(ListValuesElementName, true, ref errors);
            this._elementToolStrip = this.GetTemplateChild<C1Menu>(ToolStripElementName, true, ref errors);
            this._elementMnuFilter = this.GetTemplateChild<C1MenuItem>(MnuFilterElementName, true, ref errors);
            this._elementMnuEquals = this.GetTemplateChild<C1MenuItem>(MnuEqualsElementName, true, ref errors);
            this._elementMnuDoesNotEqual = this.GetTemplateChild<C1MenuItem>(MnuDoesNotEqualElementName, true, ref errors);
            this._elementMnuBeginsWith = this.GetTemplateChild<C1MenuItem>(MnuBeginsWithElementName, true, ref errors);
            this._elementMnuEndsWith = this.GetTemplateChild<C1MenuItem>(MnuEndsWithElementName, true, ref errors);
            this._elementMnuContains = this.GetTemplateChild<C1MenuItem>(MnuContainsElementName, true, ref errors);
            this._elementMnuDoesNotContain = this.GetTemplateChild<C1MenuItem>(MnuDoesNotContainElementName, true, ref errors);
            this._elementMnuGreater = this.GetTemplateChild<C1MenuItem>(MnuGreaterElementName, true, ref errors);
            this._elementMnuGreaterOrEqual = this.GetTemplateChild<C1MenuItem>(MnuGreaterOrEqualElementName, true, ref errors);
            this._elementMnuLess = this.GetTemplateChild<C1MenuItem>(MnuLessElementName, true, ref errors);
            this._elementMnuLessOrEqual = this.GetTemplateChild<C1MenuItem>(MnuLessOrEqualElementName, true, ref errors);
            this._elementMnuBetween = this.GetTemplateChild<C1MenuItem>(MnuBetweenElementName, true, ref errors);
            this._elementMnuClear = this.GetTemplateChild<C1MenuItem>(MnuClearElementName, true, ref errors);
            this._elementMnuSeparator2 = this.GetTemplateChild<C1Separator>(MnuSeparator2ElementName, true, ref errors);
            this._elementMnuSeparator3 = this.GetTemplateChild<C1Separator>(MnuSeparator3ElementName, true, ref errors);
            this._elementChkSelectAll = this.GetTemplateChild<CheckBox>(ChkSelectAllElementName, true, ref errors);

            // With errors, a missing template returns silently and design mode tolerates them;
            // otherwise an exception lists the details. Handlers are wired only on the error-free
            // path.
            if (!string.IsNullOrEmpty(errors))
            {
                if (this.Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapFilterEditor.\nDetails: {0}", errors));
                }
            }
            else
            {
                this.OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Hides the base lookup to add verification; messages are appended to errors, and the
        /// result is null when the part is missing or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same verification for an entry in the root element's resource dictionary instead of a
        /// template part.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Convenience overload fixed to Storyboard resources.
        /// </summary>
        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
	}

	/// <summary>
	/// One checklist row: Key is the displayed value string, Value its checked state.
	/// </summary>
	public class FilterItem : INotifyPropertyChanged
	{
		private string _key;
		private bool _value;

		public FilterItem(string key, bool value)
		{
			_key = key;
			_value = value;
		}

		public string Key
		{
			get { return _key; }
		}

		public bool Value
		{
			get
			{
				return _value;
			}
			set 
			{
                // No equality check, so assigning the current value still raises PropertyChanged
                // and reaches item_PropertyChanged.
                _value = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;		
	}	
}
