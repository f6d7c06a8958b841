namespace C1.Web.Mvc
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using C1.JsonNet;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Extends the <see cref="DropDown{T}" /> control to provide a fully featured combo box control.
    /// </summary>
    public abstract class ComboBoxBase<T> : DropDown<T>, IInputValueBindingHolder
    {
        /// <summary>
        /// Stores SelectedItem directly. The serializer only checks the value, never the other
        /// selection fields, so nothing keeps it in step with SelectedIndex or SelectedValue.
        /// </summary>
        private T _selectedItem = default(T);
        /// <summary>
        /// Records that SelectedValue was assigned at least once, even if it was assigned null.
        /// This lets a non-required combo serialize an explicit null.
        /// </summary>
        private bool _selectedValueIsSet;
        private object _selectedValue;
        /// <summary>
        /// ItemTemplateId and ItemTemplateContent are mutually exclusive. Setting either one clears
        /// the other, so at most one is ever non-null.
        /// </summary>
        private string _itemTemplateId;
        private string _itemTemplateContent;
        private InputValueBinding _valueBinding;

        #region ** fields

        #endregion

        #region ** Constructor

        #region ** default(parameterless) constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxBase{T}" /> object.
        /// </summary>
        protected ComboBoxBase()
        {
            // The base DropDown constructor has already run, so the values below replace whatever
            // it set.
            this.Initialize();
        }

        #endregion

        #endregion

        #region ** initializer

        #region ** instance initializer

        /// <summary>
        /// Each default matches a DefaultValue attribute. SelectedIndex -1 means nothing is
        /// selected.
        /// </summary>
        private void Initialize()
        {
            this.SelectedIndex = -1;
            // IsRequired defaults to true. That changes the rule for when SelectedValue is
            // serialized.
            this.IsRequired = true;
            this.CaseSensitiveSearch = false;

            // Must run last so that turning off server reads happens after the selection defaults
            // are in place.
            this.CustomInitialize();
        }

        #endregion

        #endregion

        #region ** options

        #region DisplayMemberPath

        /// <summary>
        /// Gets or sets a value indicating the name or path of the property or field used as the display
        /// value when using a collection of custom objects.
        /// The value of this property must be a string (even if the underlying properties
        /// are numeric). It may be necessary to specify a format using the ItemFormatter property.
        /// </summary>
        [Json(1)]
        public string DisplayMemberPath { get; set; }

        #endregion

        #region SelectedValuePath

        /// <summary>
        /// Gets or sets a value indicating the name or path of the property or field used as the canonical
        /// value when using a collection of custom objects. The value of this property can be used
        /// to persist the selected item instead of persisting the object itself.
        /// The value of this property must be a string (even if the underlying properties
        /// are numeric). It may be necessary to specify a format using the ItemFormatter property.
        /// </summary>
        [Json(1)]
        public virtual string SelectedValuePath { get; set; }

        #endregion

        #region IsContentHtml

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down values should be treated
        /// as HTML or plain text.
        /// </summary>
        [C1Ignore]
        public virtual bool IsContentHtml { get; set; }

        #endregion

        #region ItemFormatter

        /// <summary>
        /// Gets or sets the name of a method used to format items for display.
        /// If specified, the format function should take the data item as input and return 
        /// a formatted string.
        /// </summary>
        [C1Ignore]
        public string ItemFormatter { get; set; }

        #endregion

        #region SelectedIndex

        /// <summary>
        /// Gets or sets a value indicating the index of the selected item.
        /// </summary>
        [C1Ignore]
        [DefaultValue(-1)]
        public virtual int SelectedIndex { get; set; }

        #endregion

        #region SelectedItem

        /// <summary>
        /// Gets or sets a value indicating the selected item object.
        /// </summary>
        [C1Ignore]
        public virtual T SelectedItem
        {
            // Passes through the private accessors. The setter leaves SelectedIndex and
            // SelectedValue unchanged.
            get { return this._GetSelectedItem(); }
            set { this._SetSelectedItem(value); }
        }

        #endregion

        #region SelectedValue

        /// <summary>
        /// Gets or sets a value that indicates the value of the selected item, obtained
        /// using the SelectedValuePath.
        /// </summary>
        [C1Ignore]
        public virtual object SelectedValue
        {
            get { return this._GetSelectedValue(); }
            // Assigning any value, null included, marks the value as set.
            // ShouldSerializeSelectedValue depends on that flag.
            set { this._SetSelectedValue(value); }
        }

        /// <summary>
        /// Gets a value indicating if the <see cref="SelectedValue" /> property should be serialized
        /// </summary>
        /// <returns>
        /// true if the SelectedValue property should be serialized, otherwise false
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelectedValue()
        {
            // Follows the ShouldSerialize naming pattern, so serializers that honour that
            // convention use this check instead of a DefaultValue attribute.
            return this._ShouldSerializeSelectedValue();
        }

        #endregion

        #region IsEditable

        /// <summary>
        /// Gets or sets a value indicating whether the user can enter values not present in the data source.
        /// </summary>
        public virtual bool IsEditable { get; set; }

        #endregion

        #region MaxDropDownHeight

        /// <summary>
        /// Gets or sets the maximum height of the drop-down element.
        /// </summary>
        [C1Ignore]
        public double MaxDropDownHeight { get; set; }

        #endregion

        #region MaxDropDownWidth

        /// <summary>
        /// Gets or sets the maximum width of the drop-down element.
        /// </summary>
        [C1Ignore]
        public double MaxDropDownWidth { get; set; }

        #endregion

        #region ItemTemplateId

        /// <summary>
        /// Gets or sets the ID of the <see cref="ComboBoxBase{T}" /> control's ItemTemplate.
        /// </summary>
        [C1Ignore]
        public string ItemTemplateId
        {
            // The setter clears ItemTemplateContent, so setting ItemTemplateContent afterwards
            // replaces this id.
            get { return this._GetItemTemplateId(); }
            set { this._SetItemTemplateId(value); }
        }

        #endregion

        #region OnClientSelectedIndexChanged

        /// <summary>
        /// Gets or sets the client-side event handler that is called when the
        /// selected item index changes.
        /// The event handler is passed two parameters: the <see cref="ComboBoxBase{T}" /> control and an event data 
        /// object. The event data object has one property, 'index', indicating the 
        /// new index of the selected item.
        /// </summary>
        [C1Ignore]
        [Json(true, 1, "selectedIndexChanged")]
        public virtual string OnClientSelectedIndexChanged { get; set; }

        #endregion

        #region ItemTemplateContent

        /// <summary>
        /// Gets or sets the content of the <see cref="ComboBoxBase{T}" />control's ItemTemplate.
        /// </summary>
        [C1Ignore]
        public string ItemTemplateContent
        {
            // The setter clears ItemTemplateId. Whichever of the two is assigned last wins.
            get { return this._GetItemTemplateContent(); }
            set { this._SetItemTemplateContent(value); }
        }

        #endregion

        #region HeaderPath

        /// <summary>
        /// Gets or sets the name of the property to use as the header in the drop-down.
        /// </summary>
        public virtual string HeaderPath { get; set; }

        #endregion

        #region IsRequired

        /// <summary>
        /// Gets or sets the value indicating whether the control should be 'required'.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        #endregion

        #region Required

        /// <summary>
        /// Gets or sets the value indicating whether to perform 'required' validation.
        /// Deprecated: use <see cref="IsRequired"/> instead.
        /// </summary>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            // Only forwards to IsRequired, so reading or writing Required is exactly the same as
            // using IsRequired.
            get { return this._GetRequired(); }
            set { this._SetRequired(value); }
        }

        #endregion

        #region ValidationAttributes

        /// <summary>
        /// Gets or sets a dictionary of HTML validation attributes which are rendered to 'input'.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, object> ValidationAttributes { get; set; }

        #endregion

        #region OnClientFormatItem

        /// <summary>
        /// Gets or sets a client-side method used to get or set properties of
        /// the items created to represent the data in the ItemsSource.
        /// </summary>
        /// <remarks>
        /// It's required arguments are item, index, and data, where item is the data item, 
        /// index is the index of the item in the collection and data is the data
        /// object returned for displaying the item.
        /// </remarks>
        public string OnClientFormatItem { get; set; }

        #endregion

        #region OnClientItemsSourceChanged

        /// <summary>
        /// Gets or sets a client-side function to call when the <see cref="DropDown{T}.ItemsSource" /> gets changed.
        /// </summary>
        [C1Ignore]
        public string OnClientItemsSourceChanged { get; set; }

        #endregion

        #region ShowGroups

        /// <summary>
        /// Gets or sets a value indicating whether groups should be displayed
        /// in the drop-down list.
        /// </summary>
        [C1Ignore]
        public virtual bool ShowGroups { get; set; }

        #endregion

        #region CaseSensitiveSearch

        /// <summary>
        /// Gets or sets a value indicating whether the searching based on case-sensitive.
        /// </summary>
        [C1Ignore]
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        #endregion

        #region UseRemoteBinding

        /// <summary>
        /// Gets or sets a value indicating whether the items are read remotely
        /// through a generated read action.
        /// </summary>
        [C1Ignore]
        public bool UseRemoteBinding { get; set; }

        #endregion

        #region ValueBinding

        /// <summary>
        /// Gets the value binding settings of the input.
        /// </summary>
        [C1Ignore]
        public InputValueBinding ValueBinding
        {
            // Created lazily on first read and then reused, so this getter never returns null.
            get { return this._valueBinding ?? (this._valueBinding = new InputValueBinding()); }
        }

        #endregion

        #region BuilderFor

        /// <summary>
        /// Gets or sets the expression name used by the builder's For method.
        /// </summary>
        [C1Ignore]
        public string BuilderFor { get; set; }

        #endregion

        #region TagHelperFor

        /// <summary>
        /// Gets or sets the 'for' attribute value of the tag helper.
        /// </summary>
        [C1TagHelperName("For")]
        public string TagHelperFor { get; set; }

        #endregion

        #endregion

        #region ** private methods

        #region ** selectedItem selectedValue

        private void _SetSelectedItem(T value)
        {
            // Stores the item only. SelectedIndex and SelectedValue are not changed.
            this._selectedItem = value;
        }

        private T _GetSelectedItem()
        {
            return this._selectedItem;
        }

        private object _GetSelectedValue()
        {
            return this._selectedValue;
        }

        private void _SetSelectedValue(object value)
        {
            this._selectedValue = value;
            // The flag is never cleared. Once SelectedValue has been assigned, the assignment
            // still counts even after it is set back to null.
            this._selectedValueIsSet = true;
        }

        /// <summary>
        /// Serializes the items source only when it has a source collection or at least one action
        /// URL, and the base class also agrees. An empty source with no URLs is left out.
        /// </summary>
        internal override bool _ShouldSerializeItemsSource() {
            return (this.ItemsSource.SourceCollection != null 
                || this.ItemsSource.BatchEditActionUrl != null
                || this.ItemsSource.CreateActionUrl != null
                || this.ItemsSource.ReadActionUrl != null
                || this.ItemsSource.UpdateActionUrl != null
                || this.ItemsSource.DeleteActionUrl != null)
                && base._ShouldSerializeItemsSource();
        }

        #endregion

        #region ** ItemTemplate

        private string _GetItemTemplateId()
        {
            return this._itemTemplateId;
        }

        /// <summary>
        /// Clears the content before storing the id, so the template never has both an id and
        /// inline content.
        /// </summary>
        private void _SetItemTemplateId(string id)
        {
            this._itemTemplateContent = null;
            this._itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return this._itemTemplateContent;
        }

        /// <summary>
        /// Clears the id before storing the content, the mirror of _SetItemTemplateId.
        /// </summary>
        private void _SetItemTemplateContent(string content)
        {
            this._itemTemplateId = null;
            this._itemTemplateContent = content;
        }

        #endregion

        #region ** Required

        private bool _GetRequired()
        {
            return this.IsRequired;
        }

        private void _SetRequired(bool value)
        {
            this.IsRequired = value;
        }

        #endregion

        /// <summary>
        /// Required combo: written out only when the value is not null. Not required: written out
        /// whenever it was assigned, including an explicit null. For example, IsRequired false with
        /// SelectedValue = null is serialized.
        /// </summary>
        private bool _ShouldSerializeSelectedValue()
        {
            return (this.IsRequired && this.SelectedValue != null) || (!this.IsRequired && this._selectedValueIsSet);
        }

        private void CustomInitialize()
        {
            // Called from Initialize, so every combo box starts with server reads turned off.
            this.DisableServerRead();
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Prepares the settings before they are serialized.
        /// </summary>
        public override void BeforeSerialize()
        {
            // Calls the base class first, so its preparation finishes before the value binding
            // setup and the read URL change below.
            base.BeforeSerialize();
            InputValueBindingExtensions.SetupForProperties(this);
            // The read URL is generated only when both an entity set and remote binding are
            // present. In that case it replaces any ReadActionUrl set earlier.
            if (!string.IsNullOrEmpty(this.EntitySetName) && this.UseRemoteBinding)
            {
                // Derived from the control id. For example, Id "cb1" gives ReadActionUrl
                // "cb1_Read".
                this.ItemsSource.ReadActionUrl = this.Id + "_Read";
            }
        }

        /// <summary>
        /// Creates the client events.
        /// </summary>
        /// <returns>List of client events</returns>
        protected override List<ClientEvent> CreateClientEvents()
        {
            var clientEvents = base.CreateClientEvents();
            // Added after the base events, so OnClientFormatItem comes after them in the list.
            clientEvents.Add(new ClientEvent("OnClientFormatItem"));
            return clientEvents;
        }

        #endregion

        #region ** methods

        /// <summary>
        /// Reset value in 'Input'.
        /// </summary>
        public virtual void ResetValue()
        {
            // Clears only Text. SelectedIndex, SelectedItem and SelectedValue are left as they
            // are.
            this.Text = null;
        }       

        #endregion

        #region ** events

        #endregion
    }
}
