using C1.Web.Mvc.Grid;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlexGridFilterTagHelper
    /// </summary>
    [HtmlTargetElement("bratetra-filter")]
    [RestrictChildren("bratetra-column-filter")]
    public class FlexGridFilterTagHelper : ExtenderTagHelper<FlexGridFilter<object>>
    {
        /// <summary>
        /// Filters are listed in the parent's Extenders collection, unless the filter is nested
        /// inside a group panel (see GetObjectInstance).
        /// </summary>
        private string _collectionName = "Extenders";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to display the filter icons in the column headers.
        /// </summary>
        public bool ShowFilterIcons
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(ShowFilterIcons), false); }
            set { InnerHelper.SetPropertyValue(nameof(ShowFilterIcons), value); }
        }

        /// <summary>
        /// Gets or sets the default filter type for FlexGrid columns.
        /// </summary>
        public FilterType DefaultFilterType
        {
            // None is the value read back when no default filter type was set.
            get { return InnerHelper.GetPropertyValue<FilterType>(nameof(DefaultFilterType), FilterType.None); }
            set { InnerHelper.SetPropertyValue(nameof(DefaultFilterType), value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show buttons that the user can
        /// click to sort the columns, or just use the mouse to click the column headers.
        /// </summary>
        public bool ShowSortButtons
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(ShowSortButtons), false); }
            set { InnerHelper.SetPropertyValue(nameof(ShowSortButtons), value); }
        }

        /// <summary>
        /// The name of a function to call before the filter is applied.
        /// </summary>
        /// <value>Type of value: <c>function(sender, e)</c></value>
        /// <remarks>
        /// <para>This function has two parameter by default:</para>
        /// <list type="bullet">
        /// <item>
        /// <term><c>sender</c></term>
        /// <description>The <see cref="FlexGrid{T}"/> object.</description>
        /// </item>
        /// <item>
        /// <term><c>e</c></term>
        /// <description><see cref="EventArgs"/>.</description>
        /// </item>
        /// </list>
        /// <para>The <c>e</c> parameter contains the following properties:</para>
        /// <list type="bullet">
        /// <item>
        /// <term><c>conditionFilter</c></term>
        /// <description>The <see cref="ConditionFilter"/> object that will be applied to the row.</description>
        /// </item>
        /// <item>
        /// <term><c>filterText</c></term>
        /// <description>A <c>string</c> value. The filter text.</description>
        /// </item>
        /// <item>
        /// <term><c>columnIndex</c></term>
        /// <description>An <c>integer</c> value. The filtered column index.</description>
        /// </item>
        /// <item>
        /// <term><c>columnName</c></term>
        /// <description>A <c>string</c> value. The filtered column name.</description>
        /// </item>
        /// </list>
        /// <para>
        /// The event is cancelable. You can cancel the event and prevent filtering.
        /// To do this, set the <c>e.cancel</c> property to <c>true</c>:
        /// </para>
        /// <code lang="JavaScript">
        /// function onFilterChanging(s, e) {
        ///     if (e.columnIndex === 1 &amp;&amp; nConditionFilter.isActive) {
        ///     e.cancel = true;
        ///     }
        /// }
        /// </code>
        /// </remarks>
        public string FilterChanging
        {
            // The setting key is OnClientFilterChanging, not the property name. Renaming the
            // property leaves the key unchanged, and the key must match whatever reads the
            // setting.
            get { return InnerHelper.GetPropertyValue<string>("OnClientFilterChanging", null); }
            set { InnerHelper.SetPropertyValue("OnClientFilterChanging", value); }
        }

        /// <summary>
        /// The name of a function to call after the filter was changed.
        /// </summary>
        /// <value>Type of value: <c>function(sender, e)</c></value>
        /// <remarks>
        /// <para>This function has two parameter by default:</para>
        /// <list type="bullet">
        /// <item>
        /// <term><c>sender</c></term>
        /// <description>The <see cref="FlexGrid{T}"/> object.</description>
        /// </item>
        /// <item>
        /// <term><c>e</c></term>
        /// <description><see cref="EventArgs"/>.</description>
        /// </item>
        /// </list>
        /// <para>The <c>e</c> parameter contains the following properties:</para>
        /// <list type="bullet">
        /// <item>
        /// <term><c>conditionFilter</c></term>
        /// <description>The <see cref="ConditionFilter"/> object that will be applied to the row.</description>
        /// </item>
        /// <item>
        /// <term><c>filterText</c></term>
        /// <description>A <c>string</c> value. The filter text.</description>
        /// </item>
        /// <item>
        /// <term><c>columnIndex</c></term>
        /// <description>An <c>integer</c> value. The filtered column index.</description>
        /// </item>
        /// <item>
        /// <term><c>columnName</c></term>
        /// <description>A <c>string</c> value. The filtered column name.</description>
        /// </item>
        /// </list>
        /// </remarks>
        public string FilterChanged
        {
            // As with FilterChanging, the key carries the OnClient prefix rather than the property
            // name.
            get { return InnerHelper.GetPropertyValue<string>("OnClientFilterChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientFilterChanged", value); }
        }

        /// <summary>
        /// The name of a function to call after the filter was applied.
        /// </summary>
        /// <remarks>
        /// <para>This function has two parameter by default:</para>
        /// <list type="bullet">
        /// <item>
        /// <term><c>sender</c></term>
        /// <description>The <see cref="FlexGrid{T}"/> object.</description>
        /// </item>
        /// <item>
        /// <term><c>e</c></term>
        /// <description><see cref="EventArgs"/>.</description>
        /// </item>
        /// </list>
        /// </remarks>
        public string FilterApplied
        {
            // The key again differs from the property name, so both must be kept in step by hand.
            get { return InnerHelper.GetPropertyValue<string>("OnClientFilterApplied", null); }
            set { InnerHelper.SetPropertyValue("OnClientFilterApplied", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the filter text box is
        /// limited to suggesting exactly what the user types, or whether you
        /// allow inexact matches and allow the user to just type text without
        /// using auto-completion.<br/>
        /// If you limit the text to match suggested items, calling the
        /// <see cref="ConditionFilter.StringFilter"/> method of the column's
        /// <see cref="FlexGridFilter{T}.GetColumnFilter"/> object will return an exact
        /// match only, otherwise it will return a partial match.
        /// </summary>
        public bool ExclusiveValueSearch
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(ExclusiveValueSearch), false); }
            set { InnerHelper.SetPropertyValue(nameof(ExclusiveValueSearch), value); }
        }

        /// <summary>
        /// Initializes the filter types of the columns
        /// </summary>
        [Obsolete("Use the column-filters attribute instead of it.")]
        public object ColumnFilterTypes
        {
            // The getter returns what the setter stored. That is always a dictionary, never the
            // anonymous object given in markup, and never null.
            get { return InnerHelper.GetPropertyValue<object>(nameof(ColumnFilterTypes), null); }
            set
            {
                // Two input shapes are accepted. One is a ready IDictionary<string, FilterType>,
                // which is stored as that same instance. The other is any object whose public
                // properties map a column name to a filter type.
                IDictionary<string, FilterType> dict = null;
                if (value is IDictionary<string, FilterType>)
                {
                    dict = (IDictionary<string, FilterType>)value;
                }
                else
                {
                    dict = new Dictionary<string, FilterType>();
                    // A null value stores an empty dictionary, so no column gets a type.
                    if (value != null)
                    {
                        // Each public property becomes one entry. For example, new { Country =
                        // FilterType.None } yields { "Country": None }. Every property value must
                        // unbox to FilterType; any other value, including null, makes the cast
                        // throw.
                        foreach (PropertyInfo property in value.GetType().GetProperties())
                        {
                            FilterType filtyerType = (FilterType)property.GetValue(value);
                            dict.Add(property.Name, filtyerType);
                        }
                    }
                }
                InnerHelper.SetPropertyValue(nameof(ColumnFilterTypes), dict);
            }
        }

        /// <summary>
        /// Inside a group panel, the filter is the panel object's own Filter, so the attributes
        /// here configure that object instead of creating a new extender.
        /// </summary>
        protected override FlexGridFilter<object> GetObjectInstance(object parent)
        {
            if (parent != null && parent is FlexGridGroupPanel<object>)
            {
                return ((FlexGridGroupPanel<object>)parent).Filter;
            }
            return base.GetObjectInstance(parent);
        }

        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            // Under a group panel, the child content is skipped entirely. Nested
            // bratetra-column-filter elements are not processed there; only this element's
            // attributes take effect.
            if (parent != null && parent is FlexGridGroupPanel<object>)
            {
                return;
            }
            base.ProcessChildContent(parent, childContent);
        }
    }
}
