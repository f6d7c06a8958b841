using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-list-box&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-list-box")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "galdazo-item-template")]
    public class ListBoxTagHelper : ItemsBoundControlTagHelper<object, ListBox<object>>
    {
        /// <summary>
        /// Gets or sets the name or index of the property that is displayed in the control.
        /// </summary>
        public string DisplayMemberPath
        {
            // Every property in this class forwards straight to TObject and keeps no state of its
            // own, so a getter always returns what the control currently holds.
            get
            {
                // Razor only sets properties for attributes present in the markup, so an omitted
                // attribute leaves the control's own default untouched.
                return TObject.DisplayMemberPath;
            }
            set
            {
                TObject.DisplayMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property holding the real value of the selected item.
        /// </summary>
        public string SelectedValuePath
        {
            get
            {
                return TObject.SelectedValuePath;
            }
            set
            {
                TObject.SelectedValuePath = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to render items as HTML or plain text.
        /// </summary>
        public bool IsContentHtml
        {
            get
            {
                return TObject.IsContentHtml;
            }
            set
            {
                TObject.IsContentHtml = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that can be used to customize how items are displayed in the editable text box portion
        /// of the control.
        /// </summary>
        public string ItemFormatter
        {
            get
            {
                return TObject.ItemFormatter;
            }
            set
            {
                TObject.ItemFormatter = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // The index is passed through unchanged; range checks, if any, belong to the
                // control.
                return TObject.SelectedIndex;
            }
            set
            {
                TObject.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets the currently selected item from the ItemsSource collection.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return TObject.SelectedItem;
            }
            set
            {
                TObject.SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets the currently selected value.
        /// </summary>
        /// <remarks>
        /// The selected value is determined by the SelectedValuePath in case when the ItemsSource is 
        /// provided as a set of objects, or the first item in each row 
        /// when the ItemsSource is provided as JavaScript array.
        /// When the SelectedValue is set, we first look for items that meet the value criteria,
        /// and update the SelectedIndex property (if we do not find anything that matches,
        /// the SelectedIndex is set to -1).
        /// </remarks>
        public object SelectedValue
        {
            get
            {
                // This reads whatever the control resolved, not necessarily the raw value given in
                // markup, since the control decides how a value maps to an item.
                return TObject.SelectedValue;
            }
            set
            {
                // The value is forwarded as given; matching it against items happens in the
                // control, which per the remarks falls back to index -1 when nothing matches.
                TObject.SelectedValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum <see cref="Control.Height"/> value for the Wijmo ListBox.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                return TObject.MaxHeight;
            }
            set
            {
                TObject.MaxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:SelectedIndexChanged" />. This is the
        /// c1-selected-index-changed attribute on the control element.
        /// </summary>
        public string SelectedIndexChanged
        {
            get
            {
                // The attribute carries the name of a client-side handler as text; it is not
                // checked here.
                return TObject.OnClientSelectedIndexChanged;
            }
            set
            {
                TObject.OnClientSelectedIndexChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:ItemsChanged" />. This is the
        /// c1-items-changed attribute on the control element.
        /// </summary>
        public string ItemsChanged
        {
            get
            {
                return TObject.OnClientItemsChanged;
            }
            set
            {
                TObject.OnClientItemsChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property to use as the item checked property.
        /// </summary>
        public string CheckedMemberPath
        {
            get
            {
                return TObject.CheckedMemberPath;
            }
            set
            {
                TObject.CheckedMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:ItemChecked" />. This is the
        /// c1-item-checked attribute on the control element.
        /// </summary>
        public string ItemChecked
        {
            get
            {
                return TObject.OnClientItemChecked;
            }
            set
            {
                TObject.OnClientItemChecked = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:CheckedItemsChanged" />. This is the
        /// c1-checked-items-changed attribute on the control element.
        /// </summary>
        public string CheckedItemsChanged
        {
            get
            {
                return TObject.OnClientCheckedItemsChanged;
            }
            set
            {
                TObject.OnClientCheckedItemsChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:FormatItem" />. This is the
        /// c1-format-item attribute on the control element.
        /// </summary>
        public string FormatItem
        {
            get
            {
                return TObject.OnClientFormatItem;
            }
            set
            {
                TObject.OnClientFormatItem = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:LoadedItems" />. This is the
        /// c1-loaded-items attribute on the control element.
        /// </summary>
        public string LoadedItems
        {
            get
            {
                return TObject.OnClientLoadedItems;
            }
            set
            {
                TObject.OnClientLoadedItems = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:LoadingItems" />. This is the
        /// c1-loading-items attribute on the control element.
        /// </summary>
        public string LoadingItems
        {
            get
            {
                return TObject.OnClientLoadingItems;
            }
            set
            {
                TObject.OnClientLoadingItems = value;
            }
        }

        /// <summary>
        /// Gets or sets checked indexes array.
        /// </summary>
        /// <remarks>
        /// If set, this wins over CheckedValues.
        /// Internal control uses plain Array instead of IList, as we want to be sure 
        /// that operations like indexOf and splice will work.
        /// </remarks>
        public IList<int> CheckedIndexes
        {
            get
            {
                // Per the remarks, when both this and CheckedValues are set, the indexes take
                // priority, so setting both does not combine them.
                return TObject.CheckedIndexes;
            }
            set
            {
                TObject.CheckedIndexes = value;
            }
        }

        /// <summary>
        /// Gets or sets checked values - the values are compared to the check path
        /// given by CheckedMemberPath property to determine which items are checked.
        /// 
        /// If CheckedIndexes is set, this is ignored.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
            get
            {
                // Values only have meaning together with CheckedMemberPath, which names the field
                // they are compared against.
                return TObject.CheckedValues;
            }
            set
            {
                TObject.CheckedValues = value;
            }
        }

        /// <summary>
        /// Gets or sets the role to apply to all option elements in the list.
        /// </summary>
        public string ItemRole
        {
            get
            {
                return TObject.ItemRole;
            }
            set
            {
                TObject.ItemRole = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show group headers.
        /// </summary>
        public Boolean ShowGroups
        {
            get
            {
                return TObject.ShowGroups;
            }
            set
            {
                TObject.ShowGroups = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ListBox should use case sensitive search when
        /// matching items.
        /// </summary>
        public Boolean CaseSensitiveSearch
        {
            get
            {
                return TObject.CaseSensitiveSearch;
            }
            set
            {
                TObject.CaseSensitiveSearch = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the threshold of items list triggering the UI virtualization.
        /// </summary>
        public int VirtualizationThreshold
        {
            get
            {
                // The threshold is passed through unchanged; what a zero or negative value does is
                // up to the control.
                return TObject.VirtualizationThreshold;
            }
            set
            {
                TObject.VirtualizationThreshold = value;
            }
        }
    }
}
