using C1.Web.Mvc.Grid;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Reflection;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    ///  Exposes the <see cref="PivotFieldBase"/> properties to be set from <see cref="PivotFieldBaseTagHelper{T}"/>.
    /// </summary>
    public abstract class PivotFieldBaseTagHelper<TControl> : SettingTagHelper<TControl>
        where TControl : PivotFieldBase
    {
        /// <summary>
        /// The collection name can change from "Items" to "SubFields" while child content is
        /// processed, so it is held in a field rather than returned as a constant.
        /// </summary>
        private string _collectionName = "Items";
        /// <summary>
        /// Gets the name of the collection.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gets or sets the name of the underlying data field for editing operations.
        /// </summary>
        public string Binding
        {
            get
            {
                // Every value is kept in the inner helper under the property's name, and an unset
                // value reads back as the default given here.
                return InnerHelper.GetPropertyValue<string>(nameof(Binding), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Binding), value);
            }
        }
        /// <summary>
        /// Gets or sets the header text for the grid column. 
        /// </summary>
        public string Header
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Header), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Header), value);
            }
        }
        /// <summary>
        /// Gets or sets the aggregate type to use when displaying group subtotals and grand totals. 
        /// </summary>
        public Grid.Aggregate Aggregate
        {
            get
            {
                // An unset aggregate reads back as None.
                return InnerHelper.GetPropertyValue<Grid.Aggregate>(nameof(Aggregate), Aggregate.None);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Aggregate), value);
            }
        }
        /// <summary>
        /// Gets or sets how values for the cells are calculated when the fields are displayed. 
        /// </summary>
        public ShowAs ShowAs
        {
            get
            {
                // An unset value reads back as NoCalculation, so cell values are shown without a
                // calculation.
                return InnerHelper.GetPropertyValue<ShowAs>(nameof(ShowAs), ShowAs.NoCalculation);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ShowAs), value);
            }
        } 
        /// <summary>
        /// Gets or sets the name of the underlying data field to be used as the weight.
        /// </summary>
        public string WeightField
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(WeightField), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(WeightField), value);
            }
        }
        /// <summary>
        /// Gets or sets a string that defines the type of column being displayed. 
        /// </summary>
		[HtmlAttributeName("type")]
        public DataType? DataType
        {
            // The attribute is bound as "type" rather than "data-type". The value is nullable, so
            // null means no data type has been set.
            get
            {
                return InnerHelper.GetPropertyValue<DataType?>(nameof(DataType), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(DataType), value);
            }
        }
        /// <summary>
        /// Gets or sets a composite format string to convert dates and numbers into strings when the column's <see cref="DataType"/> is <see cref="C1.Web.Mvc.Grid.DataType.Date"/> or <see cref="C1.Web.Mvc.Grid.DataType.Number"/>.
        /// </summary>
        /// <remarks>
        /// The following characters can be used in formats even if the current culture does not use them: 
        /// <list type="table">
        /// <item><term>E</term><description>Era symbol.</description></item>
        /// <item><term>O</term><description>RFC 822 date with timezone (e.g. 'Thu, 8 Feb 1973 17:21:00 GMT').</description></item>
        /// <item><term>X</term><description>Sortable date/time pattern.</description></item>
        /// <item><term>Z</term><description>RFC 822 time with timezone (e.g. '-0800').</description></item>
        /// </list>
        /// Example:
        /// <code>
        /// &lt;bratetra-column binding="Amount" header="Amount" data-type="Number" format="C" /&gt;
        /// </code>
        /// </remarks>
        public string Format
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Format), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Format), value);
            }
        }
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <remarks>
        /// The width can be specified in pixels, as a percentage, or 0 (zero) if it should be calculated automatically.
        /// </remarks>
        public int Width
        {
            get
            {
                // An unset width reads back as 0.
                return InnerHelper.GetPropertyValue<int>(nameof(Width), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Width), value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether text in the column's cells should wrap around.
        /// </summary>
        public bool WordWrap
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>(nameof(WordWrap), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(WordWrap), value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the column should be sorted in descending order by default.
        /// </summary>
        public bool Descending
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>(nameof(Descending), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Descending), value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the cell should include an html string.
        /// </summary>
        /// <remarks>
        /// When true, the cell content is interpreted as an HTML string.
        /// When false, the cell content is interpreted as plain text.
        /// Caution about setting this property to true: it may lead to XSS attacks.
        /// </remarks>
        public bool IsContentHtml
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>(nameof(IsContentHtml), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(IsContentHtml), value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the function to be called when the value of the control changes.
        /// The function gets ths sender as parameter. 
        /// </summary>
        public string PropertyChanged
        {
            get
            {
                // The value is stored under "OnClientPropertyChanged", not under the property's
                // own name, so both the getter and the setter must use that key.
                return InnerHelper.GetPropertyValue<string>("OnClientPropertyChanged", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientPropertyChanged", value);
            }
        }
        /// <summary>
        /// This is internal and virtual, so a page cannot set it as an attribute, but subclasses
        /// can change how the key is kept.
        /// </summary>
        internal virtual string Key
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Key), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Key), value);
            }
        }
        /// <summary>
        /// Gets or sets the name of a custom sort function that takes two values and returns
        /// -1, 0 or 1 depending on whether the first value is considered smaller than, equal to
        /// or greater than the second one.
        /// </summary>
        public string SortComparer
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("SortComparer", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("SortComparer", value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the value calculator function that calculations values for display in the cells.
        /// The function is in the form of function (cell, view, args) where 
        ///    <code>cell</code> specifies the cell being edited.
        ///    <code>view</code> specifies the <see cref="IPagedList"/> that is bound to the PivotGrid.
        ///    <code>args</code> specifies additional arguments on the calculated value.
        /// </summary>
        public string GetValue
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("GetValue", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("GetValue", value);
            }
        }
        /// <summary>
        /// An unset value reads back as false, so this getter reports the field as not visible
        /// until it is set.
        /// </summary>
        public bool Visible
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>(nameof(Visible), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Visible), value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the value calculator function that calculations aggregate values for display in the group/total cells.
        /// The function is in the form of function (list, callback, settings) where 
        ///    <code>list</code> specifies the list of values to calculate.
        ///    <code>callback</code> specifies the function that will be invoked after done calculating,
        ///    <code>settings</code> specifies the settings that corresponds to group settings and manual data provided by user.
        /// </summary>
        public string GetAggregateValue
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(GetAggregateValue), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(GetAggregateValue), value);
            }
        }

        /// <summary>
        /// This setting should not be used.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string C1Property
        {
            // An empty value means the field is not assigned to a single named property of its
            // parent. It is added through CollectionName instead.
            get { return string.Empty; }
        }

        /// <summary>
        /// A parent with no property named by CollectionName is taken to hold sub-fields. The name
        /// switches to "SubFields" before the base adds this field.
        /// </summary>
        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            // The check runs before the base call because the base uses CollectionName to choose
            // the target collection. A null parent keeps the current name.
            if (parent != null && parent.GetType().GetProperty(CollectionName) == null)
                SetCollectionName("SubFields");

            base.ProcessChildContent(parent, childContent);
        }

        /// <summary>
        /// The change persists on this instance, so later reads of CollectionName return the new
        /// name.
        /// </summary>
        internal virtual void SetCollectionName(string name)
        {
            _collectionName = name;
        }
    }
}
