using System.Collections;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.ComponentModel;
using System;
using System.Web;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-multi-auto-complete&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-multi-auto-complete")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "galdazo-item-template")]
    public class MultiAutoCompleteTagHelper : AutoCompleteBaseTagHelper<object, MultiAutoComplete<object>>
    {
        /// <summary>
        /// Gets or sets the maximum allowed number of selected items, or null for unlimited.
        /// </summary>
        public int? MaxSelectedItems
        {
            // Null means no limit; zero is passed on as given and is not treated as null.
            get
            {
                return TObject.MaxSelectedItems;
            }
            set
            {
                TObject.MaxSelectedItems = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the object's property to display for each item when
        /// displaying the item in the selected items it list.
        /// </summary>
        public string SelectedMemberPath
        {
            get
            {
                return TObject.SelectedMemberPath;
            }
            set
            {
                TObject.SelectedMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:SelectedItemsChanged" />. This is the
        /// c1-selected-items-changed attribute on the control element.
        /// </summary>
        public string SelectedItemsChanged
        {
            get
            {
                return TObject.OnClientSelectedItemsChanged;
            }
            set
            {
                TObject.OnClientSelectedItemsChanged = value;
            }
        }

        /// <summary> 
        /// Gets or sets list of selected indexes. 
        /// This sets both the placeholder input element and hiddenfield value 
        /// to reflect changes. 
        /// 
        ///  If SelectedValues is set, this won't work. 
        /// 
        ///  Internal control uses plain Array instead of IList, as we want to be sure 
        ///  that operations like indexOf and splice will work. 
        /// </summary> 
        public IList<int> SelectedIndexes
        {
            get
            {
                // Per the summary, SelectedValues takes priority when both are set.
                return TObject.SelectedIndexes;
            }
            set
            {
                TObject.SelectedIndexes = value;
            }
        }

        /// <summary> 
        /// Gets or sets selected values 
        /// This sets both the placeholder input element and hiddenfield value 
        /// to reflect changes. 
        ///  If SelectedIndexes is set, this is ignored. 
        /// </summary> 
        public IEnumerable<object> SelectedValues
        {
            get
            {
                return TObject.SelectedValues;
            }
            set
            {
                TObject.SelectedValues = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the drop-down button.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiAutoComplete does not support drop-down button.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShowDropDownButton
        {
            get
            {
                // The setter is kept so binding still reaches the control, while EditorBrowsable
                // hides it because this control has no drop-down button.
                return TObject.ShowDropDownButton;
            }
            set
            {
                TObject.ShowDropDownButton = value;
            }
        }

        /// <summary>
        /// Processes the set of HTML attributes bound to tag helper and initialises the control.
        /// </summary>
        /// <param name="context">Contains information associated with the current HTML tag.</param>
        /// <param name="parent">The object that is represented by this control.</param>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Base processing runs first so that the model-bound values set below replace any
            // values given as attributes.
            base.ProcessAttributes(context, parent);
            // Without a model expression, the control keeps exactly what the attributes set.
            if (For == null)
            {
                return;
            }

            // A model that is not enumerable, or is null, gives null here and so leaves
            // SelectedValues null.
            var values = For.Model as IEnumerable;
            List<object> valuesList = null;
            if (values != null)
            {
                // The items are copied into a new list, so the control does not hold the model's
                // own collection.
                valuesList = new List<object>();
                foreach (var item in values)
                {
                    valuesList.Add(item);
                }
            }

            // Text and SelectedValues are mutually exclusive, clear value of text
            // Explicitly set Text property if you want to use text in requests
            TObject.Text = null;
            // Text is cleared on the line above first so the two do not conflict; a later change
            // to Text here would undo that.
            TObject.SelectedValues = valuesList;
            // The full field name includes the template prefix, so nested editors post back under
            // the name model binding expects.
            TObject.Name = ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(For.Name);
            // This must run after Name is set, because the validation attributes are built for
            // that name.
            TObject.ValidationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(HtmlHelper, TObject.Name, For.ModelExplorer);
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item in the combo box.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiAutoComplete does not support selection.
        /// </remarks>
        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiAutoComplete does not support selection.
        /// </remarks>
        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets a handler for the <see cref="SelectedIndexChanged"/> event.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiAutoComplete does not support selection.
        /// </remarks>
        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override string SelectedIndexChanged
        {
            // This is a plain auto-property that stores the value on the tag helper and never
            // reaches the control; it also cannot be set from markup.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <remarks>
        /// Hides the parent member because MultiAutoComplete does not support selection.
        /// </remarks>
        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override object SelectedValue { get; set; }
    }
}
