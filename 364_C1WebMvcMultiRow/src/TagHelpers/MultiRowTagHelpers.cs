using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.MultiRow.TagHelpers
{
    /// <summary>
    /// Renders a javascript and css resource references in the &lt;c1-scripts /&gt; TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-multi-row-scripts")]
    public class MultiRowScriptsTagHelper: BundlesTagHelper
    {
        /// <summary>
        /// {cs}
        /// Replaced by the <see cref="BundlesTagHelper.BundlesString"/>.
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Bundles
        {
            get { return base.Bundles; }
            set { base.Bundles = value; }
        }

        /// <summary>
        /// Taken from the type so the prefix follows the namespace if it is renamed; used to
        /// shorten owner type names.
        /// </summary>
        private readonly string _ownerTypePrefix = typeof(WebResources.Definitions).FullName;
        /// <summary>
        /// {cs}
        /// Owner types - MultiRowWebResourcesHelper.AllScriptOwnerTypes.
        /// </summary>
        protected override IEnumerable<Type> InitOwnerTypes
        {
            // Shares the lazily scanned list with ScriptsBuilderExtension, so both name the same
            // resources.
            get { return MultiRowWebResourcesHelper.AllScriptOwnerTypes.Value; }
        }

        /// <summary>
        /// {cs}
        /// _ownerTypePrefix.
        /// </summary>
        protected override string OwnerTypePrefix
        {
            get { return _ownerTypePrefix; }
        }
    }

    /// <summary>
    /// Renders a javascript and css resource references in the &lt;c1-scripts /&gt; TagHelper.
    /// </summary>
	[RestrictChildren("c1-multi-row-scripts")]
    [HtmlTargetElement("c1-scripts")]
    public class ScriptsTagHelper : global::C1.Web.Mvc.TagHelpers.ScriptsTagHelper
    {
    }

    /// <summary>
    /// Defines a cell in a desired position above the <see cref="MultiRow{T}"/> grid content.
    /// </summary>
    [RestrictChildren("bratetra-cell-template", "c1-data-map")]
    [HtmlTargetElement("c1-multi-row-cell")]
    public class CellTagHelper : ColumnBaseTagHelper<Cell>
    {
        /// <summary>
        /// Must match the property name on CellGroup, because the parent tag helper adds the new
        /// cell to the collection with this name.
        /// </summary>
        private string _collectionName = "Cells";

        #region ** overrides

        /// <summary>
        /// {cs} 
        /// In this method, returns the object, eg, new Cell().
        /// </summary>
        /// <param name="parent">
        /// The parent component, eg, MultID.
        /// </param>
        /// <returns>
        /// Cell.
        /// </returns>
        protected override Cell GetObjectInstance(object parent = null)
        {
            // Created with the page helper so that cells built in markup match cells built in
            // code.
            return new Cell(HtmlHelper);
        }

        /// <summary>
        /// {cs}
        /// Returns the collection name - the <see cref="_collectionName"/>, eg, Cells.
        /// </summary>
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        #endregion

        #region ** obsolete properties

        /// <summary>
        /// {cs} 
        /// Always determined by <see cref="MultiRow{T}"/> - <see cref="MultiRow{T}.AllowMerging"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowMerging
        {
            // The getter default of false differs from the Cell default of true; it is only the
            // fallback the helper returns when the attribute was not set.
            get { return InnerHelper.GetPropertyValue("AllowMerging", false); }
            set { InnerHelper.SetPropertyValue("AllowMerging", value); }
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.AllowDragging"/> Tag Helper.
        /// Gets or sets a value indicating parameter which defines is cell draggable.
        /// </summary>
        /// <remarks>
        /// This value only takes effect if MultiRows <see cref="MultiRow{T}.AllowDragging"/> value is set to <see cref="AllowDragging.Columns"/>.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDragging
        {
            get { return InnerHelper.GetPropertyValue("AllowDragging", false); }
            set { InnerHelper.SetPropertyValue("AllowDragging", value); }
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.AllowResizing"/> Tag Helper.
        /// Gets or sets a value indicating parameter which defines is cell resizable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowResizing
        {
            get { return InnerHelper.GetPropertyValue("AllowResizing", false); }
            set { InnerHelper.SetPropertyValue("AllowResizing", value); }
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.Visible"/> Tag Helper.
        /// Gets or sets a value indicating parameter which defines is cell even visible.
        /// </summary>
        /// <remarks>
        /// Note - not visible cells remain part of data, but they are not visible and hence not editable with mouse.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [HtmlAttributeName("is-visible")]
        public override bool Visible
        {
            // Bound as "is-visible" in markup, not "visible".
            get { return InnerHelper.GetPropertyValue("Visible", false); }
            set { InnerHelper.SetPropertyValue("Visible", value); }
        }

        #endregion

        #region ** new properties

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.Colspan"/> Tag Helper.
        /// Gets or sets the number of columns spanned by this header cell.
        /// </summary>
        public int Colspan
        {
            // Falls back to 0 when the attribute is absent; the Cell object itself keeps its own
            // default of 1.
            get { return InnerHelper.GetPropertyValue("Colspan", 0); }
            set { InnerHelper.SetPropertyValue("Colspan", value); }
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="Cell.Rowspan"/> Tag Helper.
        /// Gets or sets the number of rows spanned by this cell.
        /// </summary>
        public int Rowspan
        {
            get { return InnerHelper.GetPropertyValue("Rowspan", 0); }
            set { InnerHelper.SetPropertyValue("Rowspan", value); }
        }

        #endregion
    }

    /// <summary>
    /// Defines a cell group in a desired position above the <see cref="MultiRow{T}"/> grid content.
    /// </summary>
	[RestrictChildren("c1-multi-row-cell")]
	[HtmlTargetElement("c1-multi-row-cell-group")]
    public class CellGroupTagHelper : SettingTagHelper<CellGroup>
    {
        /// <summary>
        /// Must match MultiRow.LayoutDefinition, the collection that receives each group built in
        /// markup.
        /// </summary>
        private string _collectionName = "LayoutDefinition";

        #region ** overrides

        /// <summary>
        /// {cs}
        /// In this method, returns the object, eg, new CellGroup().
        /// </summary>
        /// <param name="parent">The parent object, not used.</param>
        /// <returns>CellGroup.</returns>
        protected override CellGroup GetObjectInstance(object parent = null)
        {
            // Built by reflection so the internal constructor that takes the helper is used; the
            // "as" cast gives null if the instance is not a CellGroup.
            return ReflectUtils.GetInstanceWithHtmlHelper(typeof(CellGroup), HtmlHelper) as CellGroup;
        }

        /// <summary>
        /// {cs}
        /// Returns the collection name - the <see cref="_collectionName"/>, eg, LayoutDefinition.
        /// </summary>
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        #endregion

        #region ** cloned from Serializable

        /// <summary>
        /// {cs} 
        /// The <see cref="CellGroup.Header"/> Tag Helper.
        /// Gets or sets the text shown in the cell's header.
        /// </summary>
        public string Header
        {
            get { return InnerHelper.GetPropertyValue("Header", (string)null); }
            set { InnerHelper.SetPropertyValue("Header", value); }
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="CellGroup.Colspan"/> Tag Helper.
        /// Gets or sets the number of columns in the group of cells.
        /// </summary>
        /// <remarks>
        /// The sum of the colspans of all cell groups in a <see cref="MultiRow{T}"/> layout definition should be equal to the
        /// number of columns in that <see cref="MultiRow{T}"/>. Otherwise, some columns
        /// will not be covered by the header cells.
        /// </remarks>
        public int Colspan
        {
            // Falls back to 0 when the attribute is absent, while the CellGroup object keeps its
            // own default of 1.
            get { return InnerHelper.GetPropertyValue("Colspan", 0); }
            set { InnerHelper.SetPropertyValue("Colspan", value); }
        }

        #endregion
    }
}
