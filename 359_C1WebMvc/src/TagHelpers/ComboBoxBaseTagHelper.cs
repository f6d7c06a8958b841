using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Localization;
// ReSharper disable RedundantUsingDirective

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for the ComboBox control. 
    /// </summary>
    public abstract class ComboBoxBaseTagHelper<T, TControl> : DropDownTagHelper<T, TControl>
        where TControl : ComboBoxBase<T>
    {
        /// <summary>
        /// Protected, so only concrete subclasses can be created.
        /// </summary>
        protected ComboBoxBaseTagHelper()
        {
        }

        /// <summary>
        /// Gets or sets the name of the property to use as the visual representation of the items.
        /// </summary>
        public String DisplayMemberPath
        {
            get { return TObject.DisplayMemberPath; }
            set { TObject.DisplayMemberPath = value; }
        }

        /// <summary>
        /// gets or sets the path of the selected data item's property
        ///  displayed by the control.
        ///  if null or empty, the whole item is returned
        /// </summary>
        public virtual string SelectedValuePath
        {
            get { return TObject.SelectedValuePath; }
            set { TObject.SelectedValuePath = value; }
        }

        /// <summary>
        /// gets or sets whether the content is HTML.
        /// <remarks>
        /// When set to <c>true</c> the <see cref="DisplayMemberPath"/> is ignored.
        /// </remarks>
        /// </summary>
        public virtual bool IsContentHtml
        {
            get { return TObject.IsContentHtml; }
            set { TObject.IsContentHtml = value; }
        }

        /// <summary>
        /// Gets or sets the displayed item formatter function name
        /// </summary>
        /// <remarks>
        /// When set to a non-empty string, <see cref="DisplayMemberPath"/> is ignored.  
        /// <para>'this' is bound to the widget and onscreen items are updated after the property is changed.
        /// First parameter is the item and second one is the default formatted string.
        /// 
        /// The client function should return formatted display item, for example:
        /// formatItem: function(item, text) {
        /// 	return text + " " + item.price;
        /// }
        /// </para>
        /// </remarks>
        public String ItemFormatter
        {
            get { return TObject.ItemFormatter; }
            set { TObject.ItemFormatter = value; }
        }

        /// <summary>
        /// Gets or sets selected index of the Combo/Drop-down.
        /// </summary>
        public virtual int SelectedIndex
        {
            get { return TObject.SelectedIndex; }
            set { TObject.SelectedIndex = value; }
        }

        /// <summary>
        /// Gets or sets the selected item instance.
        /// </summary>
        public virtual T SelectedItem
        {
            get { return TObject.SelectedItem; }
            set { TObject.SelectedItem = value; }
        }

        /// <summary>
        /// gets or sets the selected value of the property decribed by SelectedValuePath.
        ///  It is used only for bound controls
        /// </summary>
        public virtual object SelectedValue
        {
            get { return TObject.SelectedValue; }
            set { TObject.SelectedValue = value; }
        }

        /// <summary>
        /// Gets or sets whether the user can set text manually.
        /// </summary>
        public virtual bool IsEditable
        {
            get { return TObject.IsEditable; }
            set { TObject.IsEditable = value; }
        }

        /// <summary>
        /// Gets or sets the maximum height of the drop-down list.
        /// </summary>
        public double MaxDropDownHeight
        {
            get { return TObject.MaxDropDownHeight; }
            set { TObject.MaxDropDownHeight = value; }
        }

        /// <summary>
        /// Gets or sets the maximum width of the drop-down list.
        /// </summary>
        public double MaxDropDownWidth
        {
            get { return TObject.MaxDropDownWidth; }
            set { TObject.MaxDropDownWidth = value; }
        }

        /// <summary>
        /// Gets or sets name of the global JavaScript function or the actual code to invoke when the SelectedIndex property has changed.
        /// </summary>
        public virtual string SelectedIndexChanged
        {
            get { return TObject.OnClientSelectedIndexChanged; }
            set { TObject.OnClientSelectedIndexChanged = value; }
        }

        /// <summary>
        /// Gets or sets path name of the data item's property used as header (the first element in the drop-down).
        /// </summary>
        public virtual string HeaderPath
        {
            get { return TObject.HeaderPath; }
            set { TObject.HeaderPath = value; }
        }

        /// <summary>
        /// Indicates whether an input value is required.
        /// </summary>
        public override bool IsRequired
        {
            get { return ((DropDown<T>)TObject).IsRequired; }
            set { ((DropDown<T>)TObject).IsRequired = value; }
        }

        /// <summary>
        /// Indicates whether an input value is required.
        /// </summary>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            get { return TObject.Required; }
            set { TObject.Required = value; }
        }

        /// <summary>
        /// Gets or sets name of the global function used to customize item visual representation.
        /// </summary>
        public String FormatItem
        {
            get { return TObject.OnClientFormatItem; }
            set { TObject.OnClientFormatItem = value; }
        }

        /// <summary>
        /// Gets or sets name of the function to be called when the ItemsSource is changed.
        /// </summary>
        public String ItemsSourceChanged
        {
            get { return TObject.OnClientItemsSourceChanged; }
            set { TObject.OnClientItemsSourceChanged = value; }
        }

        /// <summary>
        /// Gets or sets whether the items groups needed to be shown.
        /// </summary>
        public virtual Boolean ShowGroups
        {
            get { return TObject.ShowGroups; }
            set { TObject.ShowGroups = value; }
        }

        /// <summary>
        /// Gets or sets whether the search (when user starts typing a text in an editable control) should be case sensitive or not.
        /// </summary>
        public bool CaseSensitiveSearch
        {
            get { return TObject.CaseSensitiveSearch; }
            set { TObject.CaseSensitiveSearch = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control handles mouse wheel events.
        /// </summary>
        public bool HandleWheel
        {
            get { return TObject.HandleWheel; }
            set { TObject.HandleWheel = value; }
        }

        /// <summary>
        /// Gets or sets the minimum number of items needed to use virtualized access.
        /// </summary>
        public Int32 VirtualizationThreshold
        {
            get { return TObject.VirtualizationThreshold; }
            set { TObject.VirtualizationThreshold = value; }
        }
    }
}
