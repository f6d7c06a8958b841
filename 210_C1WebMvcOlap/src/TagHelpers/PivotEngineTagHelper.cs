using C1.Web.Mvc.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the PivotEngineTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-pivot-engine")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "c1-cube-service", "c1-pivot-field-collection", "c1-view-field-collection")]
    public class PivotEngineTagHelper : ServiceTagHelper<PivotEngine>
    {
        /// <summary>
        /// This is the collection name used when the engine is registered as a child setting.
        /// </summary>
        private string _collectionName = "PivotEngines";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the ID of data source from which the tag helper generates bound data.
        /// </summary>
        public string ItemsSourceId
        {
            // Null when not set. Per the ServiceUrl remarks, a set items source takes precedence
            // over ServiceUrl.
            get { return InnerHelper.GetPropertyValue<string>("ItemsSourceId", null); }
            set { InnerHelper.SetPropertyValue("ItemsSourceId", value); }
        }
        
        /// <summary>
        /// Gets or sets the URL of the PivotEngine's service (used with OData and other remote services).
        /// </summary>
        /// <remarks>
        /// This property is ignored if the PivotEngine.ItemsSource property or the PivotEngine.CubeServiceService 
        /// property are set.
        /// </remarks>
        public string ServiceUrl
        {
            // Stored even when an items source or cube service is also present; ignoring it in
            // that case is left to the engine.
            get { return InnerHelper.GetPropertyValue<string>("ServiceUrl", null); }
            set { InnerHelper.SetPropertyValue("ServiceUrl", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether and how to display row subtotals.
        /// </summary>
        public ShowTotals ShowRowTotals
        {
            // Unset reads as ShowTotals.None, so totals stay off unless the attribute is given.
            get { return InnerHelper.GetPropertyValue("ShowRowTotals", ShowTotals.None); }
            set { InnerHelper.SetPropertyValue("ShowRowTotals", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether and how to display column subtotals.
        /// </summary>
        public ShowTotals ShowColumnTotals
        {
            get { return InnerHelper.GetPropertyValue("ShowColumnTotals", ShowTotals.None); }
            set { InnerHelper.SetPropertyValue("ShowColumnTotals", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the row and column group totals 
        /// headers should be displayed before or after the data that makes them up.
        /// </summary>
        public bool TotalsBeforeData
        {
            // Unset reads as false.
            get { return InnerHelper.GetPropertyValue("TotalsBeforeData", false); }
            set { InnerHelper.SetPropertyValue("TotalsBeforeData", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the PivotGrid should show rows 
        /// and columns with zero-valued totals.
        /// </summary>
        /// <remarks>
        /// Setting this property to false saves rendering time and space and makes 
        /// the grid easier to scan.
        /// </remarks>
        public bool ShowZeros
        {
            // Unset reads as false, so zero-total rows and columns are hidden by default.
            get { return InnerHelper.GetPropertyValue("ShowZeros", false); }
            set { InnerHelper.SetPropertyValue("ShowZeros", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating the default PivotField filtering type.
        /// </summary>
        /// <remarks>
        /// This property sets the default value of the PivotField.FilterType property 
        /// when new fields are created.
        /// </remarks>
        public FilterType DefaultFilterType
        {
            get { return InnerHelper.GetPropertyValue("DefaultFilterType", FilterType.None); }
            // This only affects fields created after it is set, and unset reads as
            // FilterType.None.
            set { InnerHelper.SetPropertyValue("DefaultFilterType", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether you can edit field properties.
        /// </summary>
        public bool AllowFieldEditing
        {
            get { return InnerHelper.GetPropertyValue("AllowFieldEditing", false); }
            set { InnerHelper.SetPropertyValue("AllowFieldEditing", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether updates from the data cube server 
        /// should be made asynchronously when possible.
        /// </summary>
        public bool Async
        {
            get { return InnerHelper.GetPropertyValue("Async", false); }
            set { InnerHelper.SetPropertyValue("Async", value); }
        }
        
        /// <summary>
        /// Occurs when the list of data items used to build the PivotGrid changes.
        /// </summary>
        public string ItemsSourceChanged
        {
            // The handler string is stored under the key "OnClientItemsSourceChanged", not under
            // the attribute's own name; the other event properties below follow the same pattern.
            get { return InnerHelper.GetPropertyValue<string>("OnClientItemsSourceChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientItemsSourceChanged", value); }
        }
        
        /// <summary>
        /// Occurs when a member of the ViewDefinition array changes.
        /// </summary>
        public string ViewDefinitionChanged
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientViewDefinitionChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientViewDefinitionChanged", value); }
        }
        
        /// <summary>
        /// Occurs before the view is updated.
        /// </summary>
        public string UpdatingView
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientUpdatingView", null); }
            set { InnerHelper.SetPropertyValue("OnClientUpdatingView", value); }
        }
        
        /// <summary>
        /// Occurs after the view has been updated.
        /// </summary>
        public string UpdatedView
        {
            get { return InnerHelper.GetPropertyValue<string>("OnClientUpdatedView", null); }
            set { InnerHelper.SetPropertyValue("OnClientUpdatedView", value); }
        }
        
        /// <summary>
        /// Occurs when the server received an error from the underlying PivotEngine.
        /// </summary>
        public string Error
        {
            // Stored under "OnClientError". This is the handler the ServerTimeout period leads to.
            get { return InnerHelper.GetPropertyValue<string>("OnClientError", null); }
            set { InnerHelper.SetPropertyValue("OnClientError", value); }
        }
        
        /// <summary>
        /// Gets or sets a Base-64-encoded string containing the view definition of the PivotGrid, 
        /// which lists the fields together with their total types (TotalTypeEnum) and sort directions (SortDirectionEnum enumeration values).
        /// Use this property in case you want to create a json string on the client and then pass it to the C1PivotGrid control.
        /// </summary>
        public string ViewDefinition
        {
            get { return InnerHelper.GetPropertyValue<string>("ViewDefinition", null); }
            set { InnerHelper.SetPropertyValue("ViewDefinition", value); }
        }
        
        /// <summary>
        /// Gets or sets the number of seconds to wait for information from the server before triggering the Error event.
        /// </summary>
        public int ServerTimeout
        {
            // Unset reads as 0. No range check is made, so negative values are stored as given.
            get { return InnerHelper.GetPropertyValue("ServerTimeout", 0); }
            set { InnerHelper.SetPropertyValue("ServerTimeout", value); }
        }
        
        /// <summary>
        /// Gets or sets the number of start polling interval, in ms. it is used to calculate how often to poll the async update state.
        /// </summary>
        public int ServerPollInterval
        {
            // Given in milliseconds, unlike ServerTimeout, which is in seconds. Unset reads as 0.
            get { return InnerHelper.GetPropertyValue("ServerPollInterval", 0); }
            set { InnerHelper.SetPropertyValue("ServerPollInterval", value); }
        }
        
        /// <summary>
        /// Gets or sets the maximum number of rows to ask the server to give to the client side detail view.
        /// </summary>
        /// <remarks>
        /// This property should be used with caution, as data size on server can easily exceeds millions of records.
        /// </remarks>
        public int ServerMaxDetail
        {
            // Unset reads as 0. Any cap on large detail requests comes only from the value the
            // page supplies.
            get { return InnerHelper.GetPropertyValue("ServerMaxDetail", 0); }
            set { InnerHelper.SetPropertyValue("ServerMaxDetail", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the built-in drag-n-drop operations in PivotEngine 
        /// fields can re-sort the groups by using the mouse.
        /// </summary>
        public bool SortableGroups
        {
            get { return InnerHelper.GetPropertyValue("SortableGroups", false); }
            set { InnerHelper.SetPropertyValue("SortableGroups", value); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the sorting should be handled on the server, or 
        /// if it should be performed on the client side by the FlexGrid object.
        /// </summary>
        public bool SortOnServer
        {
            get { return InnerHelper.GetPropertyValue("SortOnServer", false); }
            set { InnerHelper.SetPropertyValue("SortOnServer", value); }
        }
        
        /// <summary>
        /// Gets or sets whether the value used for searching should be a complete match, or a partial 
        /// match that is containing the search value.
        /// </summary>
        public bool ExclusiveValueSearch
        {
            get { return InnerHelper.GetPropertyValue("ExclusiveValueSearch", false); }
            set { InnerHelper.SetPropertyValue("ExclusiveValueSearch", value); }
        }

        /// <summary>
        /// This returns "Engine" as the name for the default property, overriding the base.
        /// </summary>
        protected override string CustomDefaultPropertyName => "Engine";
    }
}
