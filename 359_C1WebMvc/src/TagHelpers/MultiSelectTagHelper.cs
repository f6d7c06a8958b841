using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.JsonNet;
using System.ComponentModel;
using System.Web;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-multi-select&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-multi-select")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "galdazo-item-template")]
    public class MultiSelectTagHelper : ComboBoxBaseTagHelper<object, MultiSelect<object>>
    {
        /// <summary>
        /// Gets or sets the indexes of the checked items.
        /// </summary>
        public IList<int> CheckedIndexes
        {
            get
            {
                // All members here forward to TObject; the tag helper keeps no copies except the
                // For expression.
                return TObject.CheckedIndexes;
            }
            set
            {
                TObject.CheckedIndexes = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that determines whether an item is checked.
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
        /// Gets or sets a format string that will be used to build header text, from header format
        /// you can use three place holders:
        /// 
        /// {0} - total count of checked elements
        /// {1} - display texts of checked elements splitted by comma
        /// {2} - all elements count
        /// </summary>
        public string HeaderFormat
        {
            get
            {
                // Per the summary, {0} is the checked count, {1} is the display texts joined by
                // commas, and {2} is the total item count. For example, 2 of 5 checked with "{0}
                // of {2}" shows "2 of 5".
                return TObject.HeaderFormat;
            }
            set
            {
                TObject.HeaderFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a custom formatter function that will be applied when generating a text in multi-select 
        /// header from checked items. Usually, MultiSelect composed a text in its header from all of the checked 
        /// items, you can define a custom function to return proper text for some special case. You also can
        /// return null from this function to let MultiSelect compose text internally. So, if you want to compose
        /// a text from checked items but not to see a too long text in header, we may modify HeaderFormat 
        /// property to format the text, or use MaxHeaderItems property to control how many items should be 
        /// displayed in header.
        /// </summary>
        public string HeaderFormatter
        {
            get
            {
                // This holds a client function name; per the summary, returning null from it lets
                // the control compose the header itself.
                return TObject.HeaderFormatter;
            }
            set
            {
                TObject.HeaderFormatter = value;
            }
        }

        /// <summary>
        /// Gets or sets the max number of items that would be displayed in header, for the default implementation 
        /// to header text composition. MultiSelect will compose the header text based on the checked items, 
        /// usually, all of the items will be displayed in headers that would lead a too long text to see. We can 
        /// customize the header text with three ways: 
        /// 
        /// 1) Use MaxHeaderItems to decide how many items will be shown, if checked items larger than 
        ///    this value will give a default count text.
        /// 2) Use HeaderFormat to customize the header text, in all of cases.
        /// 3) Use HeaderFormatter to compose the header text from checked items by yourself.
        /// </summary>
        public int MaxHeaderItems
        {
            get
            {
                // Per the summary, once more items are checked than this number, a count text is
                // shown instead of the item list.
                return TObject.MaxHeaderItems;
            }
            set
            {
                TObject.MaxHeaderItems = value;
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
        /// Gets or sets the current checked values.
        /// </summary>
        public IEnumerable<object> CheckedValues
        {
            get
            {
                return TObject.CheckedValues;
            }
            set
            {
                TObject.CheckedValues = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically expand the selected item.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect does not support auto-expansion.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoExpandSelection
        {
            get
            {
                // Hidden from editors but still forwarded, so an explicit attribute still reaches
                // the control.
                return TObject.AutoExpandSelection;
            }
            set
            {
                TObject.AutoExpandSelection = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user must select a value from the list.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect does not support mandatory selection.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsRequired
        {
            get
            {
                return TObject.IsRequired;
            }
            set
            {
                TObject.IsRequired = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the input element of the control is editable or read only.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect input element is always readonly.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEditable
        {
            get
            {
                // Per the remarks, the input is always read only, so this is hidden from editors
                // but still passed through when set.
                return TObject.IsEditable;
            }
            set
            {
                TObject.IsEditable = value;
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item in the combo box.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect does not support selection.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex
        {
            get
            {
                // Hidden from editors but still bound and forwarded to the control; checked state
                // is held in CheckedIndexes and CheckedValues.
                return TObject.SelectedIndex;
            }
            set
            {
                TObject.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect does not support selection.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedItem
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
        /// Gets or sets the selected value.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect does not support selection.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue
        {
            get
            {
                return TObject.SelectedValue;
            }
            set
            {
                TObject.SelectedValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:TextChanged" />. This is the
        /// c1-text-changed attribute on the control element.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect input element is always readonly.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string TextChanged
        {
            get
            {
                // Forwarded even though hidden, so a handler set in markup still reaches the
                // control.
                return TObject.OnClientTextChanged;
            }
            set
            {
                TObject.OnClientTextChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets the text currently in the text box.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiSelect input element is always readonly.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get
            {
                return TObject.Text;
            }
            set
            {
                TObject.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the text label of 'Select all' item.
        /// </summary>
        public string SelectAllLabel
        {
            get
            {
                return TObject.SelectAllLabel;
            }
            set
            {
                TObject.SelectAllLabel = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show 'Select all' next to filter box.
        /// </summary>
        public bool ShowSelectAllCheckbox
        {
            get
            {
                return TObject.ShowSelectAllCheckbox;
            }
            set
            {
                TObject.ShowSelectAllCheckbox = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show filter input box. If this is true, 
        /// no natural text box will be shown, only check marks, you can input item text 
        /// to filter the items and check items by press Space/Enter key.
        /// </summary>
        public bool ShowFilterInput
        {
            get
            {
                return TObject.ShowFilterInput;
            }
            set
            {
                TObject.ShowFilterInput = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the checked property will reflect a user's 
        /// selection by type filter text and press Enter/Space key. In this case, the filtered
        /// item will be checked. You can use this with MaxHeaderItems and other properties 
        /// can customize the header to display the selected texts.
        /// </summary>
        public bool CheckOnFilter
        {
            get
            {
                return TObject.CheckOnFilter;
            }
            set
            {
                TObject.CheckOnFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets the text place holder of the filter box, shows the filter box only if this property is set.
        /// </summary>
        public string FilterInputPlaceholder
        {
            get
            {
                // Per the summary, the filter box only shows when this is set; an empty or null
                // value hides it.
                return TObject.FilterInputPlaceholder;
            }
            set
            {
                TObject.FilterInputPlaceholder = value;
            }
        }

        /// <summary>
        /// Gets or sets the delay, in ms, between when a keystroke occurs and when the search is
        /// performed.
        /// </summary>
        public int Delay
        {
            get
            {
                // Delay is in milliseconds between a keystroke and the search.
                return TObject.Delay;
            }
            set
            {
                TObject.Delay = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag helper name (must be set when the tag helper is used in MVC to POST values to controllers).
        /// </summary>
        [Ignore]
        public string Name
        {
            get
            {
                // Ignore leaves this out of the control's serialized settings; the name goes out
                // as the wj-name HTML attribute instead.
                return TObject.HtmlAttributes["wj-name"];
            }
            set
            {
                // The HtmlAttributes indexer assigns the key, so setting it again replaces the
                // earlier name.
                TObject.HtmlAttributes["wj-name"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the model expression which is used when multi select is created as tag helper (c1-multi-select)
        /// This is required to access the correct item value when POST action is made to controller
        /// </summary>
        public ModelExpression For { get; set; }

        /// <summary>
        /// Renders the element based on the values specified on the tag helper.
        /// </summary>
        /// <param name="output">A stateful HTML element used to generate an HTML tag.</param>
        protected override void Render(TagHelperOutput output)
        {
            // The type attribute must be set before base.Render so that rendering outputs it.
            TObject.HtmlAttributes["type"] = "text";
            base.Render(output);
        }

        /// <summary>
        /// Processes the set of HTML attributes bound to tag helper and initialises the control.
        /// </summary>
        /// <param name="context">Contains information associated with the current HTML tag.</param>
        /// <param name="parent">The object that is represented by this control.</param>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Base processing runs first so that values bound from For replace attribute values.
            base.ProcessAttributes(context, parent);
            // With no For expression, CheckedValues and Name stay as the attributes set them.
            if (For == null)
            {
                return;
            }

            // A null or non-enumerable model leaves CheckedValues null.
            var values = For.Model as IEnumerable;
            List<object> valuesList = null;
            if (values != null)
            {
                // The items are copied into a fresh list so the control does not share the model's
                // collection.
                valuesList = new List<object>();
                foreach (var item in values)
                {
                    valuesList.Add(item);
                }
            }

            TObject.CheckedValues = valuesList;
            // This must come before the validation line, which reads TObject.Name.
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);
            // The validation attributes come from the metadata of the For expression under the
            // prefixed field name.
            TObject.ValidationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(HtmlHelper, TObject.Name, For.ModelExplorer);
        }
    }
}
