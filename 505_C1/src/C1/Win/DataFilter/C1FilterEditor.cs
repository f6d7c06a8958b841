using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.Util.Licensing;

namespace C1.Win.DataFilter
{
    // Written from its callers (its designer C1FilterEditorDesigner and action list, the views that take its
    // FilterController, the styles' "C1FilterEditor" roots): no part holds the control. It gives its data source to the
    // filter editor's controller (FilterController), whose tree of condition groups (core.cs) it filters the source by.
    // The tree view that shows and edits the conditions (FilterTreeView) is built, but it is a C1TreeView made with the
    // suite's runtime key, which the tree view's licence check refuses here; the control does not host it, so it shows
    // nothing of them.
    /// <summary>
    /// Represents a control that filters a data source by a tree of conditions joined in groups with And or Or.
    /// </summary>
    [Designer(typeof(C1.Win.DataFilter.Design.C1FilterEditorDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    [DefaultEvent("FilterChanged")]
    [DefaultProperty("DataSource")]
    public class C1FilterEditor : Control
    {
        private readonly FilterController _controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FilterEditor"/> class.
        /// </summary>
        public C1FilterEditor()
            : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FilterEditor"/> class with a runtime key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FilterEditor(string runtimeKey)
            : this(false)
        {
            ProviderInfo.Validate(typeof(C1FilterEditor), this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        internal C1FilterEditor(bool validating)
        {
            if (validating)
            {
                ProviderInfo.Validate(typeof(C1FilterEditor), this);
            }
            _controller = new FilterController();
            _controller.FilterChanging2 += (s, e) => FilterChanging?.Invoke(this, e);
            _controller.FilterChanged2 += (s, e) => FilterChanged?.Invoke(this, e);
            _controller.ListingProperty2 += (s, e) => ListingProperty?.Invoke(this, e);
            Size = new Size(300, 200);
        }

        /// <summary>
        /// Gets or sets the data source the conditions filter.
        /// </summary>
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        [Category("Data")]
        public object DataSource
        {
            get { return _controller.DataSource; }
            set { _controller.DataSource = value; }
        }

        /// <summary>
        /// Gets or sets the table of a data set, or the property of the data source, that holds the items.
        /// </summary>
        [DefaultValue("")]
        [Category("Data")]
        public string DataMember
        {
            get { return _controller.DataMember; }
            set { _controller.DataMember = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the conditions as an expression: a combination of the groups and conditions of the tree.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.DataFilter.Expression Expression
        {
            get { return _controller.RootFilter.ToExpression(); }
            set
            {
                _controller.ClearFilters();
                _controller.SetFilter(value);
            }
        }

        /// <summary>
        /// Gets the items of the data source that pass the applied conditions.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable FilteredItems => _controller.Items;

        /// <summary>
        /// Occurs for each property of the items that the editor lists; a handler may rename or skip it.
        /// </summary>
        public event EventHandler<ListingPropertyEventArgs> ListingProperty;

        /// <summary>
        /// Occurs before the conditions are applied; a handler may cancel it.
        /// </summary>
        public event EventHandler<CancelEventArgs> FilterChanging;

        /// <summary>
        /// Occurs when the data source has been filtered.
        /// </summary>
        public event EventHandler FilterChanged;

        /// <summary>
        /// Applies the conditions to the data source and waits for it.
        /// </summary>
        public void ApplyFilter() => FilterControlBase.WaitPumpingMessages(_controller.ApplyFilterAsync());

        /// <summary>
        /// Applies the conditions to the data source.
        /// </summary>
        public Task ApplyFilterAsync() => _controller.ApplyFilterAsync();

        /// <summary>
        /// Shows the about box.
        /// </summary>
        public void ShowAboutBox() => LicenseValidator.ShowAboutBox(this);

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _controller.Dispose();
            base.Dispose(disposing);
        }
    }
}
