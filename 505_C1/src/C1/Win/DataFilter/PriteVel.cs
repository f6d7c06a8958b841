using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Util.Licensing;

namespace C1.Win.DataFilter
{
    // Written from its callers (its designer PriteVelDesigner and action list, the filter collection editor, the
    // doc comments of the event arguments): no part holds the control. It gives its data source to the filter model
    // of this assembly (FilterControlBase), which generates a filter for each property of the items through the
    // filter factory below and applies the filters' expressions to the source's data collection. Its view
    // (FilterEditorContainer, kept in step with the model's filters by FilterViewBinder) gives each filter a row with
    // the filter's panel: a checklist, a range, a date range or a Boolean check box.
    /// <summary>
    /// Represents a control that builds filters over the properties of a data source and applies them to it.
    /// </summary>
    [Designer(typeof(C1.Win.DataFilter.Design.PriteVelDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    [DefaultEvent("FilterChanged")]
    [DefaultProperty("DataSource")]
    public class PriteVel : Control, ISupportInitialize
    {
        private readonly DataFilterModel _model;
        private readonly DataFilterThemeProvider _themeProvider;
        private readonly FilterEditorContainer _view;
        private readonly FilterViewBinder _binder;
        private object _dataSource;
        private string _dataMember = string.Empty;

        /// <summary>Initializes a new instance of the <see cref="PriteVel"/> class.</summary>
        public PriteVel()
            : this(true)
        {
        }

        /// <summary>Initializes the object with the runtime key for licensing.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PriteVel(string runtimeKey)
            : this(false)
        {
            ProviderInfo.Validate(typeof(PriteVel), this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        internal PriteVel(bool validating)
        {
            if (validating)
            {
                ProviderInfo.Validate(typeof(PriteVel), this);
            }
            _model = new DataFilterModel();
            _model.AutoGenerateFilters = true;
            _model.AutoGeneratingFilter += (s, e) => FilterAutoGenerating?.Invoke(this, e);
            _model.ValueChanged += (s, e) => FilterChanged?.Invoke(this, e);
            _model.FilterChangeRequested += (s, e) => FilterChanging?.Invoke(this, e);
            // the view: a row a filter with the filter's panel, kept in step with the model's filters and themed by
            // the control's theme provider, shown in an element view that fills the control
            _themeProvider = new DataFilterThemeProvider(this);
            _view = new FilterEditorContainer();
            _binder = new FilterViewBinder(_view, _model, _themeProvider);
            Controls.Add(new ScreenDpiView { Dock = DockStyle.Fill, Element = _view });
            Size = new Size(200, 300);
        }

        /// <summary>Gets or sets the data source whose items are filtered.</summary>
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        [Category("Data")]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (value != _dataSource)
                {
                    _dataSource = value;
                    UpdateItemsSource();
                }
            }
        }

        /// <summary>Gets or sets the list of the data source (a table of a data set, or a property) that is filtered.</summary>
        [DefaultValue("")]
        [Category("Data")]
        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                value = value ?? string.Empty;
                if (value != _dataMember)
                {
                    _dataMember = value;
                    UpdateItemsSource();
                }
            }
        }

        /// <summary>Gets the filters.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Data")]
        public FilterCollection Filters => _model.Filters;

        /// <summary>Gets or sets whether filters are generated for the properties of the data source's items.</summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool AutoGenerateFilters
        {
            get { return _model.AutoGenerateFilters; }
            set { _model.AutoGenerateFilters = value; }
        }

        /// <summary>Gets or sets whether a change of a filter's value filters the data source at once.</summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        public bool AutoApply
        {
            get { return _model.AutoApply; }
            set { _model.AutoApply = value; }
        }

        /// <summary>Gets or sets the header text of the control.</summary>
        [DefaultValue("")]
        [Category("Appearance")]
        public string HeaderText
        {
            get { return _model.HeaderText; }
            set { _model.HeaderText = value; }
        }

        /// <summary>Gets the items of the data source that the filters let through.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable FilteredItems => _model.DataItems;

        /// <summary>Occurs when a filter is generated for a property; it can be replaced or cancelled.</summary>
        public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;

        /// <summary>Occurs when a value of a filter changes.</summary>
        public event EventHandler<FilterChangedEventArgs> FilterChanged;

        /// <summary>Occurs before the filters are applied to the data source; it can be cancelled.</summary>
        public event EventHandler<CancelEventArgs> FilterChanging;

        /// <summary>Generates the filters for the properties of the data source's items.</summary>
        /// <param name="force">Generates them even when <see cref="AutoGenerateFilters"/> is off.</param>
        public void GenerateFilters(bool force = false) => _model.GenerateFilters(force);

        /// <summary>Applies the filters to the data source.</summary>
        public void ApplyFilter() => _model.ApplyFilter();

        /// <summary>Applies the filters to the data source asynchronously.</summary>
        public Task ApplyFilterAsync() => _model.ApplyFilterAsync();

        /// <summary>Gets the expression of the applied filters, combined with And.</summary>
        public C1.DataCollection.FilterExpression GetFilterExpression() => _model.GetFilterExpression();

        /// <summary>Expands all filters.</summary>
        public void ExpandAll() => _model.ExpandAll();

        /// <summary>Collapses all filters.</summary>
        public void CollapseAll() => _model.CollapseAll();

        /// <summary>Displays the about box of the control.</summary>
        public void ShowAboutBox() => LicenseValidator.ShowAboutBox(this);

        /// <summary>The view of the filters (a row a filter, each with its filter's panel).</summary>
        internal FilterEditorContainer View => _view;

        void ISupportInitialize.BeginInit() => ((ISupportInitialize)_model).BeginInit();

        void ISupportInitialize.EndInit() => ((ISupportInitialize)_model).EndInit();

        /// <summary>Releases the filter model with the control.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _binder.Dispose();
                _themeProvider.Dispose();
                _model.Dispose();
            }
            base.Dispose(disposing);
        }

        private void UpdateItemsSource()
        {
            // A data set gives the table that DataMember names; another member names a property of the source.
            object source = _dataSource;
            if (source is DataSet dataSet && !string.IsNullOrEmpty(_dataMember))
                source = dataSet.Tables[_dataMember];
            else if (source != null && !string.IsNullOrEmpty(_dataMember))
            {
                var property = source.GetType().GetProperty(_dataMember);
                if (property != null)
                    source = property.GetValue(source, null);
            }
            if (source is IListSource listSource)
                source = listSource.GetList();
            _model.ItemsSource = source as IEnumerable;
        }

        /// <summary>
        /// The filter model of the control: its factory picks the filter of each property's type.
        /// </summary>
        private class DataFilterModel : FilterControlBase
        {
            protected override FilterFactoryBase CreateFilterInfo(PropertyDescriptor property)
            {
                return new FilterFactory(property);
            }
        }

        /// <summary>
        /// Creates the filter of a property: a Boolean filter, a numeric range, a date range or a checklist of the
        /// values a string takes; the header shows the property's display name.
        /// </summary>
        private class FilterFactory : FilterFactoryBase
        {
            public FilterFactory(PropertyDescriptor pd)
                : base(pd)
            {
            }

            protected override BoolFilterBase CreateBoolFilter(PropertyDescriptor pd)
            {
                return new BoolFilter(pd.Name, true) { HeaderText = pd.DisplayName };
            }

            protected override RangeFilterBase CreateRangeFilter(PropertyDescriptor pd)
            {
                return new RangeFilter(pd.Name, true) { HeaderText = pd.DisplayName };
            }

            protected override DateRangeFilterBase CreateDateRangeFilter(PropertyDescriptor pd)
            {
                return new DateRangeFilter(pd.Name, true) { HeaderText = pd.DisplayName };
            }

            protected override ChecklistFilterBase CreateChecklistFilter(PropertyDescriptor pd)
            {
                return new ChecklistFilter(pd.Name, true) { HeaderText = pd.DisplayName };
            }
        }
    }

    /// <summary>
    /// An element view with the framework's drawn scroll bars, whose DPI is the screen's (the framework's view reads
    /// Control.DeviceDpi and sets native scroll bars, which Mono's Windows Forms does not have): the data filter's
    /// view of the filters and the filter editor's drop-down lists.
    /// </summary>
    internal class ScreenDpiView : C1.Framework.XView
    {
        public ScreenDpiView()
        {
            ThemeScrollBars.Use = true;
        }

        protected override int GetDeviceDpi()
        {
            using (var screen = Graphics.FromHwnd(IntPtr.Zero))
                return (int)screen.DpiX;
        }
    }
}
