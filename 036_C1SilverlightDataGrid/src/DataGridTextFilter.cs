using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Silverlight;
using C1.Silverlight.DataGrid.Resources;
using Col = C1.Silverlight.DataGrid.Resources.C1_Silverlight_DataGrid;

namespace C1.Silverlight.DataGrid
{
	/// <summary>
	/// Represents a control that allows a user to filter data.  Which filtered on text of cell content.
	/// </summary>
	[TemplatePart(Name = FilterBoxElementName, Type = typeof(C1.Silverlight.C1TextBoxBase))]
	[TemplatePart(Name = FilterOperationElementName, Type = typeof(C1.Silverlight.C1ComboBox))]
	public class DataGridTextFilter : Control, IDataGridFilter, IDataGridFilterUnity, INotifyPropertyChanged
	{
		#region Private elements names

		/// <summary>
		/// Element name by default.
		/// </summary>
		internal const string FilterBoxElementName = "FilterBox";
		/// <summary>
		/// Element name by default.
		/// </summary>
		internal const string FilterOperationElementName = "FilterOperation";

		#endregion

		#region DependencyProperties

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(DataGridTextFilter), null);
		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(DataGridTextFilter), null);
		/// <summary>
		/// Identifies the <see cref="InputBackground"/> property.
		/// </summary>
		public static readonly DependencyProperty InputBackgroundProperty = DependencyProperty.Register("InputBackground", typeof(Brush), typeof(DataGridTextFilter), null);
		/// <summary>
		/// Identifies the <see cref="InputForeground"/> property.
		/// </summary>
		public static readonly DependencyProperty InputForegroundProperty = DependencyProperty.Register("InputForeground", typeof(Brush), typeof(DataGridTextFilter), null);
		/// <summary>
		/// Identifies the <see cref="SelectedBackground"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(DataGridTextFilter), null);
		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(DataGridTextFilter), null);
	
		#endregion

		#region Private fields

		private DataGridFilterState _filter;
		private DataGridFilterOperation _selectedOperation;
		/// <summary>
		/// Shared by all instances, but replaced with a fresh list on every read of
		/// SupportedOperations.
		/// </summary>
		private static List<DataGridTextFilterEntry> _supportedOperations;
		internal bool _isLoaded;
		internal C1TextBoxBase _elementFilterBox;
		internal C1ComboBox _elementFilterOperation;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the supported filter operations.
		/// </summary>
		private static List<DataGridTextFilterEntry> SupportedOperations
		{
            get
            {
                // Each read builds a new list of five entries and overwrites the static field.
                // Labels are read from the resource class at that moment. The order here is the
                // order shown in the operation combo, with Contains first to match the default
                // operation.
                _supportedOperations = new List<DataGridTextFilterEntry>();
                _supportedOperations.Add(new DataGridTextFilterEntry() { Label = Col.TextFilter_Contains, Operation=DataGridFilterOperation.Contains});
                _supportedOperations.Add(new DataGridTextFilterEntry() { Label = Col.TextFilter_StartsWith, Operation = DataGridFilterOperation.StartsWith });
                _supportedOperations.Add(new DataGridTextFilterEntry() { Label = Col.TextFilter_EndsWith, Operation = DataGridFilterOperation.EndsWith });
                _supportedOperations.Add(new DataGridTextFilterEntry() { Label = Col.TextFilter_Equals, Operation = DataGridFilterOperation.Equal });
                _supportedOperations.Add(new DataGridTextFilterEntry() { Label = Col.TextFilter_NotEquals, Operation = DataGridFilterOperation.NotEqual });
                return _supportedOperations; 
            }
		}
		/// <summary>
		/// Gets or sets state of the filter.
		/// </summary>
		public DataGridFilterState Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				// _filter is assigned before SetFilter runs, so any nested assignment of Filter is
				// compared against the new value. SetFilter writes SelectedOperation and
				// FilterText, and their setters assign Filter again with a state built by
				// GetFilter. The inequality checks in those setters are what end the chain. This
				// setter only raises PropertyChanged; FilterChanged is raised only by Create and
				// Clear.
				if (_filter != value)
				{
					_filter = value;
					SetFilter(value);
                    RaisePropertyChanged("Filter");
				}
			}
		}
		/// <summary>
		/// Gets or sets the new operation that the filter will performing.
		/// </summary>
		public DataGridFilterOperation SelectedOperation
		{
			get
			{
				return _selectedOperation;
			}
			set
			{
				if (_selectedOperation != value)
				{
					_selectedOperation = value;
					// Rebuilds the filter state from the new operation and the current FilterText.
					this.Filter =  GetFilter();
                    RaisePropertyChanged("SelectedOperation");
				}
			}
		}
        /// <summary>
        /// Gets or sets the new text that the filter will be using for matching.
        /// </summary>
        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                // String inequality compares contents, so assigning the same text again does not
                // rebuild Filter. Null can be stored here. GetFilter then passes null as the
                // value, and SetFilter turns it back into an empty string.
                if (_filterText != value)
                {
                    _filterText = value;
                    // Rebuilds the filter state from the current operation and the new text.
                    this.Filter = GetFilter();
                    RaisePropertyChanged("FilterText");
                }
            }
        }
        #endregion

		#region INotifyPropertyChanged Members and Helpers

		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// Occurs when a public property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region IDataGridFilter Members

		/// <summary>
		/// Occurs when a new filter has been defined.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<DataGridFilterState>> FilterChanged;
        #endregion
        /// <summary>
        /// Initiates creation of the filter for this particular filter type.
        /// </summary>
        public void Create()
        {
			// GetFilter is virtual. If an override returns null, nothing is stored and no event is
			// raised. The field is written directly, bypassing the Filter setter, so SetFilter is
			// not called and PropertyChanged("Filter") is not raised. FilterChanged is raised even
			// when the new state matches the old one.
			DataGridFilterState value = this.GetFilter();
			if (value != null)
			{
				DataGridFilterState oldValue = _filter;
				_filter = value;
				if (FilterChanged != null)
				{
					FilterChanged(this, new PropertyChangedEventArgs<DataGridFilterState>() { OldValue = oldValue, NewValue = _filter });
				}
			}
        }
        /// <summary>
        /// Clear each filter control's value and removes the current applied filter.
        /// </summary>
        public void Clear()
        {
            // If a DataGridTextFilter instance was created (i.e. is in the visual on-screen tree), clear it's state
            if (this._isLoaded)
            {
                // Only runs after a template has been applied without errors; otherwise Clear does
                // nothing and raises no event. Resetting the operation and text goes through their
                // setters, so the combo and text box bound to them are updated too.
                SelectedOperation = DataGridFilterOperation.Contains;
                FilterText = "";

				DataGridFilterState oldValue = _filter;
				DataGridFilterState newValue;
                // Set directly rather than through Filter, so SetFilter is not run with null.
                // Listeners learn of the removal only through FilterChanged, with NewValue null.
                this._filter = newValue = null;

				if (FilterChanged != null)
				{
					FilterChanged(this, new PropertyChangedEventArgs<DataGridFilterState>() { OldValue = oldValue, NewValue = newValue });
				}
            }
        }


		#region Filter control interface implementation

		/// <summary>
		/// Requests the filter to display specified state.
		/// </summary>
		/// <param name="filterState">FilterDescriptors instance to be displayed</param>
		 public void Load(DataGridFilterState filterState)
		 {
			 // Only updates the operation and text. Filter is rebuilt by their setters, and
			 // FilterChanged is not raised.
			 SetFilter(filterState);
		 }
		#endregion
        #region Private fields

        /// <summary>
        /// Starts empty rather than null, so a filter built before any typing carries an empty
        /// string as its value.
        /// </summary>
        private string _filterText = "";

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the DataGridTextFilter class.
        /// </summary>
        public DataGridTextFilter()
            : base()
        {
            // Selects the default template keyed by this type.
            this.DefaultStyleKey = typeof(DataGridTextFilter);
        }

        #endregion

        /// <summary>
        /// Builds the visual tree for the control when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            // Set before the parts are checked and reset on error. This makes Clear a no-op when
            // the template lacks its parts.
            _isLoaded = true;

            // Both parts are required, so a missing part adds a message to errors. In design mode,
            // or when there is no template, the control stays unloaded without throwing.
            _elementFilterBox = GetTemplateChild<C1TextBoxBase>(FilterBoxElementName, true, ref errors);
            _elementFilterOperation = GetTemplateChild<C1ComboBox>(FilterOperationElementName, true, ref errors);

            // check errors
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    // no template
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // in Runtime, raise exception
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", "DataGridTextFilter", errors));
                }
            }
            else
            {
                // Bindings are only wired once both parts were found, because OnAfterApplyTemplate
                // dereferences them without null checks.
                OnAfterApplyTemplate();
            }
        }

        #region DataGridTextFilter Helper methods
        /// <summary>
        /// Gets the state of the filter textbox.
        /// </summary>
        /// <returns>State of the filter.</returns>
        protected virtual DataGridFilterState GetFilter()
        {
            // Always returns a new state with exactly one entry. The combination is None because
            // there is a single condition. The type is Text so that SetFilter accepts the state
            // when it is loaded back.
            DataGridFilterState _newFilterState = new DataGridFilterState();
			DataGridFilterInfo filterInfo = new DataGridFilterInfo();
			filterInfo.Value = this.FilterText;
			filterInfo.FilterOperation = this.SelectedOperation;
			filterInfo.FilterCombination = DataGridFilterCombination.None;
			filterInfo.FilterType = DataGridFilterType.Text;
			_newFilterState.FilterInfo = new List<DataGridFilterInfo>() { filterInfo };
			return _newFilterState;
        }

        private void OnAfterApplyTemplate()
        {
            // These paths name the properties of DataGridTextFilterEntry as strings. Renaming
            // those properties breaks the combo without a compile error.
            this._elementFilterOperation.DisplayMemberPath = "Label";
            this._elementFilterOperation.SelectedValuePath = "Operation";
            // Items are set before SelectedValue is bound, so the bound operation has an item to
            // match.
            this._elementFilterOperation.ItemsSource = SupportedOperations.Select(op => op);
            // TwoWay, so picking an entry writes its Operation into SelectedOperation, which
            // rebuilds Filter.
            this._elementFilterOperation.SetBinding(C1ComboBox.SelectedValueProperty, new Binding() { Mode = BindingMode.TwoWay }.From(this, x => x.SelectedOperation));
            // TwoWay, so text entered in the box reaches FilterText and rebuilds Filter. Filtering
            // is applied only when Create raises FilterChanged.
            this._elementFilterBox.SetBinding(C1.Silverlight.C1TextBoxBase.C1TextProperty, new Binding() { Mode = BindingMode.TwoWay }.From(this, x => x.FilterText));

        }
        /// <summary>
        /// Sets new filter value.
        /// </summary>
        /// <param name="filterState">State of the filter.</param>
        protected virtual void SetFilter(DataGridFilterState filterState)
        {
            // Only the first entry is read, and only if its type is Text. Any other state falls
            // through to the defaults.
            if (filterState != null && filterState.FilterInfo != null && filterState.FilterInfo.Count > 0 && filterState.FilterInfo[0] != null && filterState.FilterInfo[0].FilterType == DataGridFilterType.Text)
            {
                // A non-string value becomes null here and then an empty string. For example,
                // Value 5 shows as "", while Value "ab" with StartsWith shows StartsWith and "ab".
                string value = filterState.FilterInfo[0].Value as string;
                this.SelectedOperation = filterState.FilterInfo[0].FilterOperation;
                this.FilterText = value ?? string.Empty;
            }
            else
            {
                // Same defaults as Clear: Contains with empty text.
                this.SelectedOperation = DataGridFilterOperation.Contains;
                this.FilterText = "";
            }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public Brush InputBackground
        {
            get { return (Brush)GetValue(InputBackgroundProperty); }
            set { SetValue(InputBackgroundProperty, value); }
        }

        public Brush InputForeground
        {
            get { return (Brush)GetValue(InputForegroundProperty); }
            set { SetValue(InputForegroundProperty, value); }
        }

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion

        #region Get template child helper methods

        /// <summary>
        /// Helper method to get template child with specified name. If it does not exist, return null.
        /// </summary>
        /// <typeparam name="T">Type of template child object.</typeparam>
        /// <param name="childName">Name of the template child or resource.</param>
        /// <param name="required">If true, report an error when not found.</param>
        /// <param name="errors">Errors to be returned to caller.</param>
        /// <returns>Object of type T if exists; otherwise null.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // A child of the wrong type is also returned as null by the cast below.
            DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Helper method to get template resource with specified name. If it does not exist, return null.
        /// </summary>
        /// <typeparam name="T">Type of template child object.</typeparam>
        /// <param name="root">Control of which contains this resource.</param>
        /// <param name="resourceName">Name of the template child or resource.</param>
        /// <param name="required">If true, report an error when not found.</param>
        /// <param name="errors">Errors to be returned to caller.</param>
        /// <returns>Object of type T if exists; otherwise null.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // root must not be null. A resource missing from the dictionary is passed as null to
            // the check.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Helper method to get template resource with specified name. If it does not exist, return null.
        /// </summary>
        /// <param name="root">Control of which contains this resource.</param>
        /// <param name="resourceName">Name of the template child or resource.</param>
        /// <param name="required">If true, report an error when not found.</param>
        /// <param name="errors">Errors to be returned to caller.</param>
        /// <returns>Object of type Storyboard if exists; otherwise null.</returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
    /// <summary>
    /// Label and Operation are bound by name through DisplayMemberPath and SelectedValuePath.
    /// </summary>
    public struct DataGridTextFilterEntry
    {
        public string Label { get; set; }
        public DataGridFilterOperation Operation { get; set; }
    }
}
