using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.JsonNet.Converters;
using System.Text.Encodings.Web;
using System.IO;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The ComboBoxBase class is the base class for the <see cref="ComboBox{T}"/> control.
    /// </summary>
    public abstract class ComboBoxBase<T> : DropDown<T>
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxBase"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        protected ComboBoxBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the DropDown constructor has set its own defaults, so the values set here
            // override any shared base defaults such as IsRequired.
            Initialize();
        }
        #endregion ctor

        #region fields
        private bool _selectedItemIsSet;
        private T _selectedItem;
        private bool _selectedValueIsSet;
        private object _selectedValue;
        #endregion fields

        #region constants
        private string _itemTemplateId;
        private string _itemTemplateContent;
        #endregion constants

        #region object model
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // SelectedIndex is recomputed only when SelectedItem was assigned explicitly. A
            // default(T) that nobody set does not overwrite an index the page author chose.
            if (_selectedItemIsSet)
            {
                // The index can only be resolved when the items are held server-side in a
                // CollectionViewService. Any other source leaves SelectedIndex as it was set.
                var cvs = ItemsSource as CollectionViewService<T>;
                if (cvs != null)
                {
                    var items = cvs.Items;
                    // IndexOf uses the default equality of T, so a reference type without an
                    // Equals override matches only the same instance. If no item matches,
                    // SelectedIndex becomes -1, which clears the selection.
                    if (items != null)
                        SelectedIndex = items.ToList().IndexOf(SelectedItem);
                }
            }

            // The index has to be fixed up before base.Render, because base.Render serializes
            // SelectedIndex into the client startup options.
            base.Render(writer, encoder);
        }

        /// <summary>
        /// Gets or sets the binding path for the property to display.
        /// </summary>
        [Json(1)]
        public string DisplayMemberPath { get; set;}

        /// <summary>
        /// Gets or sets the binding path for the selected value property.
        /// </summary>
        [Json(1)]
        public virtual string SelectedValuePath { get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether to render items as HTML.
        /// </summary>
        public virtual bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets a javascript function used to get the display text from an item.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        [DefaultValue(-1)]
        public virtual int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        [C1Ignore]
        public virtual T SelectedItem
        {
            // SelectedItem is stored in a field so that the setter can record that it was
            // assigned. Render relies on that flag.
            get { return _GetSelectedItem(); }
            set { _SetSelectedItem(value); }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public virtual object SelectedValue
        {
            // The "is set" flag is what lets an explicit null be told apart from "never assigned"
            // when deciding whether to serialize the value.
            get { return _GetSelectedValue(); }
            set { _SetSelectedValue(value); }
        }

        /// <summary>
        /// Gets value used to indicate whether to serialize the <see cref="SelectedValue"/> property.
        /// </summary>
        /// <returns>Returns <c>true</c> if attribute will be serialized.
        /// Returns <c>false</c> otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelectedValue()
        {
            return _ShouldSerializeSelectedValue();
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can enter a custom value in the control.
        /// </summary>
        public virtual bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the maximum height allowed for the drop-down portion of the control.
        /// </summary>
        public double MaxDropDownHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum width allowed for the drop-down portion of the control.
        /// </summary>
        public double MaxDropDownWidth { get; set; }

        /// <summary>
        /// Gets or sets the Id of the template to render items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string ItemTemplateId
        {
            get { return _GetItemTemplateId(); }
            set { _SetItemTemplateId(value); }
        }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="SelectedIndex"/> property changes.
        /// </summary>
        [Json(true, 1, "selectedIndexChanged")]
        public virtual string OnClientSelectedIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets a string containing the content to template to use when rendering items.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string ItemTemplateContent
        {
            get { return _GetItemTemplateContent();}
            set { _SetItemTemplateContent(value); }
        }

        /// <summary>
        /// Gets or sets the bindint path for the property to display as its header.
        /// </summary>
        public virtual string HeaderPath { get; set; }

        /// <inheritdoc/>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.
        /// </summary>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets validation attributes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, object> ValidationAttributes { get; set;}

        /// <summary>
        /// Gets or sets a javascript function that formats the items in the list.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="ItemsSource"/> property changes.
        /// </summary>
        public string OnClientItemsSourceChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show groups in drop-down.
        /// </summary>
        public virtual bool ShowGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the search in the drop down list is case sensitive.
        /// <para>The default value is false.</para>
        /// </summary>
        [DefaultValue(false)]
        public bool CaseSensitiveSearch { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to change <see cref="SelectedIndex"/> when scrolling with the mouse.
        /// <para>The default value is true.</para>
        /// </summary>
        [DefaultValue(true)]
        public bool HandleWheel { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the minimum number of items required to enable virtualization.
        /// <para>
        /// When the itemsSource is a CollectionViewService, defaults to -1 (virtualize only if items are loaded from the server).
        /// </para>
        /// </summary>
        [DefaultValue(int.MaxValue)]
        public int VirtualizationThreshold { get; set; }
        #endregion object model

        #region private
        /// <summary>
        /// Assigning even default(T) counts as set, so Render will still recompute SelectedIndex
        /// from it.
        /// </summary>
        private void _SetSelectedItem(T value)
        {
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
            _selectedValue = value;
            _selectedValueIsSet = true;
        }

        /// <summary>
        /// ItemsSource is emitted only if it has local data or at least one action URL. An empty
        /// CollectionViewService adds nothing, so it is left out. ItemsSource is dereferenced here,
        /// so it is assumed to be non-null.
        /// </summary>
        internal override bool _ShouldSerializeItemsSource()
        {
            return (ItemsSource.SourceCollection != null ||
                ItemsSource.BatchEditActionUrl != null ||
                ItemsSource.CreateActionUrl != null ||
                ItemsSource.ReadActionUrl != null ||
                ItemsSource.UpdateActionUrl != null ||
                ItemsSource.DeleteActionUrl != null) && base._ShouldSerializeItemsSource();
        }

        private string _GetItemTemplateId()
        {
            return _itemTemplateId;
        }

        /// <summary>
        /// ItemTemplateId and ItemTemplateContent exclude each other: setting one clears the other,
        /// so the last one assigned wins.
        /// </summary>
        private void _SetItemTemplateId(string id)
        {
            _itemTemplateContent = null;
            _itemTemplateId = id;
        }

        private string _GetItemTemplateContent()
        {
            return _itemTemplateContent;
        }

        /// <summary>
        /// This is the reverse of _SetItemTemplateId: setting the content drops any template id.
        /// </summary>
        private void _SetItemTemplateContent(string content)
        {
            _itemTemplateId = null;
            _itemTemplateContent = content;
        }

        /// <summary>
        /// The obsolete Required property is only an alias for IsRequired and keeps no state of its
        /// own.
        /// </summary>
        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            IsRequired = value;
        }

        /// <summary>
        /// When required, only a non-null value is emitted. When not required, an explicitly
        /// assigned value is emitted even if it is null, so the client can be told to have no
        /// selection.
        /// </summary>
        private bool _ShouldSerializeSelectedValue()
        {
            return IsRequired && SelectedValue != null || !IsRequired && _selectedValueIsSet;
        }
        #endregion private

        #region override
        private void Initialize()
        {
            // These assignments mirror the DefaultValue attributes on the properties. Change both
            // together, or serialization will treat real defaults as non-default values.
            SelectedIndex = -1;
            IsRequired = true;
            CaseSensitiveSearch = false;
            HandleWheel = true;
            // int.MaxValue effectively switches virtualization off unless it is set lower.
            VirtualizationThreshold = int.MaxValue; 
            CustomInitialize();
        }

        private void CustomInitialize()
        {
            // The combo box does not load its items through the server read action unless that is
            // re-enabled.
            DisableServerRead();
        }

        #endregion override
    }
}
