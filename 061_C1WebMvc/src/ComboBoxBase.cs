using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Web.Mvc;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Define base ComboBox class to extend from.
    /// </summary>
    public abstract class ComboBoxBase<T> : DropDown<T>
    {
        /// <summary>
        /// The IsSet flags record an explicit assignment, which lets a null assigned on purpose be
        /// told apart from a value never set.
        /// </summary>
        private bool _selectedItemIsSet;
        private T _selectedItem;
        private bool _selectedValueIsSet;
        private object _selectedValue;
        private string _itemTemplateId;
        private string _itemTemplateContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxBase{T}" /> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The CSS selector.</param>
        protected ComboBoxBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // -1 means no selection and must match the DefaultValue(-1) attribute.
            SelectedIndex = -1;
            IsRequired = true;
            CaseSensitiveSearch = false;
            // Runs last, after the defaults have been set.
            CustomInitialize();
        }

        /// <summary>
        /// Gets or sets the name or index of the property that is displayed in the control's drop-down list.
        /// </summary>
        [Json(1)]
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Gets or sets the name or index of the property that is used to get the actual value from
        /// the selected item in the comboBox.
        /// </summary>
        /// <remarks>
        /// If not set, the control uses the selected item as the value.
        /// In that case, the control's <see cref="SelectedValue" /> matches its <see cref="SelectedItem" />.
        /// </remarks>
        [Json(1)]
        public virtual string SelectedValuePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input element content should be treated as HTML or plain text.
        /// </summary>
        public virtual bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets the function used to customize the appearance of items in the drop-down list.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the index of the currently selected item in the <see cref="DropDown.ItemsSource" />.
        /// </summary>
        [DefaultValue(-1)]
        public virtual int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the currently selected item in the control.
        /// </summary>
        [C1Ignore]
        public virtual T SelectedItem
        {
            get
            {
                return _GetSelectedItem();
            }
            set
            {
                _SetSelectedItem(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SelectedValuePath" /> value of the control's
        /// const selected item.
        /// </summary>
        public virtual object SelectedValue
        {
            get { return _GetSelectedValue(); }
            set { _SetSelectedValue(value); }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="SelectedValue"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelectedValue()
        {
            return _ShouldSerializeSelectedValue();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can type into the drop-down control's text area.
        /// </summary>
        public virtual bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the drop-down element.
        /// </summary>
        public double MaxDropDownHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum width of the drop-down element.
        /// </summary>
        public double MaxDropDownWidth { get; set; }

        /// <summary>
        /// Gets or sets id of the item template used to instantiate list items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string ItemTemplateId
        {
            get
            {
                return _GetItemTemplateId();
            }
            set
            {
                _SetItemTemplateId(value);
            }
        }

        /// <summary>
        ///  This property is obsolete. Use the events on page instead.
        ///  Gets or sets a client-side function that is called when the property SelectedIndex has been changed.
        /// </summary>
        [Json(true, 1, "selectedIndexChanged")]
        public virtual string OnClientSelectedIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets the content of the item template used to instantiate list items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string ItemTemplateContent
        {
            get
            {
                return _GetItemTemplateContent();
            }
            set
            {
                _SetItemTemplateContent(value);
            }
        }

        /// <summary>
        /// Gets or sets the name or index of the property to display in header group rows.
        /// </summary>
        public virtual string HeaderPath { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether you must select a value in the list before
        /// leaving the control.
        /// </summary>
        /// <remarks>
        /// If you set <see cref="IsRequired" /> to <c>false</c>, the control
        /// supports null <see cref="SelectedValue" /> values and displays
        /// an empty item in the list.
        /// </remarks>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether you must select a value in the list before
        /// leaving the control.
        /// </summary>
        /// <remarks>
        /// If you set Required to false, the control supports null SelectedValue values and displays
        /// an empty item in the list.
        /// </remarks>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            get
            {
                return _GetRequired();
            }
            set
            {
                _SetRequired(value);
            }
        }

        /// <summary>
        /// Gets or sets the validation attributes definition file.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, object> ValidationAttributes { get; set; }

        /// <summary>
        /// This property is obsolete. Use the events on page instead.
        /// Gets or sets a client-side function that is called when the ComboBox is about to format an item to display it to the user.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// This property is obsolete. Use the events on page instead.
        /// Gets or sets a client-side function that is called when client-side ItemsSource has been changed.
        /// </summary>
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether grouping headers should be displayed
        /// in the ComboBox drop-down.
        /// </summary>
        public virtual bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether search should be case sensitive.
        /// </summary>
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        private void _SetSelectedItem(T value)
        {
            // The flag makes Render recompute SelectedIndex even when null is assigned.
            _selectedItem = value;
            _selectedItemIsSet = true;
        }

        private T _GetSelectedItem()
        {
            return _selectedItem;
        }

        private object _GetSelectedValue()
        {
            return _selectedValue;
        }

        private void _SetSelectedValue(object value)
        {
            // The flag lets a deliberate null be serialized when IsRequired is false.
            _selectedValue = value;
            _selectedValueIsSet = true;
        }

        internal override bool _ShouldSerializeItemsSource()
        {
            // The items source is serialized only if it has a source collection or at least one
            // action URL, and the base check also agrees.
            return (ItemsSource.SourceCollection != null 
                || ItemsSource.BatchEditActionUrl != null 
                || ItemsSource.CreateActionUrl != null || ItemsSource.ReadActionUrl != null || ItemsSource.UpdateActionUrl != null || ItemsSource.DeleteActionUrl != null) 
                && base._ShouldSerializeItemsSource();
        }

        private string _GetItemTemplateId()
        {
            return _itemTemplateId;
        }

        private void _SetItemTemplateId(string id)
        {
            // An id and inline content are mutually exclusive; setting one clears the other, so
            // the last assignment wins.
            _itemTemplateContent = null;
            _itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return _itemTemplateContent;
        }

        private void _SetItemTemplateContent(string content)
        {
            // Setting content clears any template id, for the same reason.
            _itemTemplateId = null;
            _itemTemplateContent = content;
        }

        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            // Required is an obsolete alias that forwards to IsRequired; it has no storage of its
            // own.
            IsRequired = value;
        }

        private bool _ShouldSerializeSelectedValue()
        {
            // When required, only a non-null value is sent. When not required, any explicitly set
            // value, including null, is sent so the client can show the empty item.
            return (IsRequired && SelectedValue != null) || (!IsRequired && _selectedValueIsSet);
        }

        private void CustomInitialize()
        {
            // Server-side reading is turned off for combo boxes during construction.
            DisableServerRead();
        }

        /// <summary>
        /// Render the control into the specified writer.
        /// </summary>
        /// <param name="writer">The <see cref="System.Web.UI.HtmlTextWriter"/> used to render the control content.</param>
        public override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // SelectedIndex is derived from SelectedItem only when the item was explicitly set,
            // and only when the source is a CollectionViewService with items.
            if (_selectedItemIsSet)
            {
                var itemsSource = ItemsSource as CollectionViewService<T>;
                if (itemsSource != null)
                {
                    var items = itemsSource.Items;
                    if (items != null)
                    {
                        // update SelectedIndex to match the SelectedItem
                        SelectedIndex = items.ToList().IndexOf(SelectedItem);
                    }
                }
            }

            // render control
            base.Render(writer);
        }
    }
}
