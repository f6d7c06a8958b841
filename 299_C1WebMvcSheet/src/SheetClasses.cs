// Written from their callers: the value filter of a sheet column (062's ColumnFilterSetting makes it with its helper,
// as it makes the condition filter; the <c1-sheet-value-filter> tag sets MaxValues, UniqueValues, SortValues and
// ExclusiveValueSearch) with its data map as ConditionFilterSetting has one; the builders that ColumnFilterSettingBuilder
// and UnboundSheetBuilder name; the old resource definition model that FlexSheetWebResourcesManager.cs still declares
// its definitions with (a WebResource attribute per file, IWebResourcesDefinition listing them). Compiled by both builds:
// the view's helper is MVC 5's HtmlHelper there, mapped onto ASP.NET Core's by src/HostNames.cs here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.TagHelpers;
#if MVC5
using HtmlHelper = System.Web.Mvc.HtmlHelper;
#endif

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines the value filter of a sheet column.
    /// </summary>
    public class ValueFilterSetting
    {
        private readonly HtmlHelper _helper;
        private DataMap _dataMap;

        /// <summary>
        /// Creates a value filter setting.
        /// </summary>
        public ValueFilterSetting() : this(null) { }

        /// <summary>
        /// Creates a value filter setting with the page's helper.
        /// </summary>
        public ValueFilterSetting(HtmlHelper helper)
        {
            _helper = helper;
            ExclusiveValueSearch = true;
        }

        /// <summary>
        /// Gets or sets the most values shown in the filter's list.
        /// </summary>
        public int? MaxValues { get; set; }

        /// <summary>
        /// Gets or sets the values the filter lists; null lists those of the column.
        /// </summary>
        public IEnumerable<object> UniqueValues { get; set; }

        /// <summary>
        /// Gets or sets whether the listed values are sorted.
        /// </summary>
        public bool? SortValues { get; set; }

        /// <summary>
        /// Gets or sets whether a search in the filter leaves only the values found checked.
        /// </summary>
        [DefaultValue(true)]
        public bool ExclusiveValueSearch { get; set; }

        /// <summary>
        /// Gets the data map that shows the filter's values.
        /// </summary>
        public DataMap DataMap
        {
            get { return _dataMap ?? (_dataMap = new DataMap(_helper)); }
        }
    }
}

namespace C1.Web.Mvc.Sheet.Fluent
{
    /// <summary>
    /// Defines a builder of the <see cref="ValueFilterSetting"/>.
    /// </summary>
    public class ValueFilterSettingBuilder : BaseBuilder<ValueFilterSetting, ValueFilterSettingBuilder>
    {
        /// <summary>
        /// Creates a builder of the value filter setting.
        /// </summary>
        public ValueFilterSettingBuilder(ValueFilterSetting obj) : base(obj)
        {
        }
    }

    /// <summary>
    /// The base of the builders of the sheets.
    /// </summary>
    public abstract class SheetBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : Sheet
        where TBuilder : SheetBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates a builder of the sheet.
        /// </summary>
        protected SheetBuilder(TControl obj) : base(obj)
        {
        }
    }
}

namespace C1.Web.Mvc.Sheet.WebResources.ResourceDefinitions
{
    /// <summary>
    /// Names a file of a resource definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class WebResourceAttribute : Attribute
    {
        public WebResourceAttribute(string resource)
        {
            Resource = resource;
        }

        public string Resource { get; private set; }
    }

    /// <summary>
    /// Lists the scripts and styles of a resource definition.
    /// </summary>
    public interface IWebResourcesDefinition
    {
        /// <summary>Gets the scripts.</summary>
        IEnumerable<string> GetScripts();

        /// <summary>Gets the styles.</summary>
        IEnumerable<string> GetStyles();
    }
}
