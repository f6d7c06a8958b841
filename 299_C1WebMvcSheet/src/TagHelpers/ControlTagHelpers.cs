using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using C1.Web.Mvc;
using C1.Web.Mvc.Sheet;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.TagHelpers;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
    #region Table

    /// <summary>
    ///  Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="Table" /> for the Page.
    ///  Represents Spreadsheet table.
    /// </summary>
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-sheet-table-column")]
    [HtmlTargetElement("c1-sheet-table")]
    public class TableTagHelper : SettingTagHelper<Table>
    {
        /// <summary>
        /// Creates the <see cref="Table" /> instance configured by this tag helper.
        /// </summary>
        protected override Table GetObjectInstance(object parent = null)
        {
            // Each tag use creates a new Table bound to the current HtmlHelper; no instance is
            // shared between tags.
            return new Table(HtmlHelper);
        }

        /// <summary>
        /// Overrides <see cref="TagHelper.CollectionName" />.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// The base class reads this through CollectionName; a table is grouped under "Tables",
        /// while its columns use "Columns".
        /// </summary>
        private string _collectionName = "Tables";

        /// <summary>
        /// Gets or sets the value indicating whether the table's header row is displayed.
        /// </summary>
        public bool ShowHeaderRow
        {
            get
            {
                // Each getter and setter pair shares one string key; the key must match exactly,
                // including case, or the setter's value is lost to the getter, which then returns
                // the default false.
                return InnerHelper.GetPropertyValue("ShowHeaderRow", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("ShowHeaderRow", value);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether the table's total row is displayed.
        /// </summary>
        public bool ShowTotalRow
        {
            get
            {
                return InnerHelper.GetPropertyValue("ShowTotalRow", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("ShowTotalRow", value);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether the table's `banded columns` feature is enabled.
        /// </summary>
        public bool ShowBandedColumns
        {
            get
            {
                return InnerHelper.GetPropertyValue("ShowBandedColumns", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("ShowBandedColumns", value);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether the table's `banded rows` feature is enabled.
        /// </summary>
        public bool ShowBandedRows
        {
            get
            {
                return InnerHelper.GetPropertyValue("ShowBandedRows", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("ShowBandedRows", value);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether the table's first column uses a special formatting.
        /// </summary>
        public bool AlterFirstColumn
        {
            get
            {
                return InnerHelper.GetPropertyValue("AlterFirstColumn", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("AlterFirstColumn", value);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether the table's last column uses a special formatting.
        /// </summary>
        public bool AlterLastColumn
        {
            get
            {
                return InnerHelper.GetPropertyValue("AlterLastColumn", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("AlterLastColumn", value);
            }
        }
        /// <summary>
        /// Gets or sets the table name used in formulas.
        /// </summary>
        public string Name
        {
            get
            {
                // Returns null when no name is given; this name is the one formulas refer to.
                return InnerHelper.GetPropertyValue("Name", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Name", value);
            }
        }
        /// <summary>
        /// Gets or sets the cell range occupied by the table.
        /// </summary>
        public CellRange Range
        {
            get
            {
                // Null when unset; the helper stores the range as given and does not check it
                // against the sheet size.
                return InnerHelper.GetPropertyValue("Range", (CellRange)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Range", value);
            }
        }
        /// <summary>
        /// Gets or sets the built-in table style.
        /// </summary>
        public TableStyle Style
        {
            get
            {
                // Null when unset, so no built-in style is chosen here.
                return InnerHelper.GetPropertyValue("Style", (TableStyle)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Style", value);
            }
        }

    }

    #endregion Table

    #region UnboundSheet
    /// <summary>
    ///  Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="UnboundSheet" /> for the Page.
    /// </summary>
    [RestrictChildren("c1-sheet-table", "c1-sheet-filter")]
    [HtmlTargetElement("c1-unbound-sheet")]
    public class UnboundSheetTagHelper : SheetTagHelper<UnboundSheet>
    {
        /// <summary>
        /// Creates the <see cref="UnboundSheet" /> instance configured by this tag helper.
        /// </summary>
        protected override UnboundSheet GetObjectInstance(object parent = null)
        {
            // Each tag creates its own UnboundSheet on the current HtmlHelper.
            return new UnboundSheet(HtmlHelper);
        }

        /// <summary>
        /// Overrides <see cref="TagHelper.CollectionName" />.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// Must stay equal to the value in SheetTagHelper, which this class derives from; a
        /// different string here would override the base for unbound sheets only.
        /// </summary>
        private string _collectionName = "AppendedSheets";

        /// <summary>
        /// Gets or sets number of columns in the table.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // Returns 0 when the attribute is absent; a zero count is passed through unchanged
                // rather than replaced by a default.
                return InnerHelper.GetPropertyValue("ColumnCount", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("ColumnCount", value);
            }
        }
        /// <summary>
        /// Gets or sets number of rows in the table.
        /// </summary>
        public int RowCount
        {
            get
            {
                // Same rule as ColumnCount: 0 when unset, with no range check here on negative
                // values.
                return InnerHelper.GetPropertyValue("RowCount", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("RowCount", value);
            }
        }

    }
    #endregion UnboundSheet

    #region ClientResources retated

    #region FlexSheetScriptsTagHelper

    /// <summary>
    ///  Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="FlexSheetScriptsTagHelper" /> for the Page.
    /// </summary>
    [HtmlTargetElement("c1-flex-sheet-scripts")]
    public class FlexSheetScriptsTagHelper : BundlesTagHelper
    {
        ///<summary>Obsolete. 'Bundles' is not supported by Resource Helpers</summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Bundles
        {
            // Kept only to hide the inherited member; HtmlAttributeNotBound stops Razor from
            // binding a "bundles" attribute, and both accessors just forward to the base.
            get
            {
                return base.Bundles;
            }

            set
            {
                base.Bundles = value;
            }
        }

        /// <summary>
        /// Gets the types that own the scripts to be registered.
        /// </summary>
        protected override IEnumerable<Type> InitOwnerTypes
        {
            // The owner types come from the shared Value of AllScriptOwnerTypes, read each time
            // this property is accessed.
            get { return FlexSheetWebResourcesHelper.AllScriptOwnerTypes.Value; }
        }

        /// <summary>
        /// Gets the prefix of the owner types.
        /// </summary>
        protected override string OwnerTypePrefix
        {
            get
            {
                return _ownerTypePrefix;
            }
        }
        /// <summary>
        /// The prefix is the full name of the Definitions type, so moving or renaming that type
        /// changes the prefix used to match owner types.
        /// </summary>
        private readonly string _ownerTypePrefix = typeof(WebResources.Definitions).FullName;
    }

    #endregion

    #region ScriptsTagHelper


    /// <summary>
    ///  Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="ScriptsTagHelper" /> for the Page.
    /// </summary>
    [RestrictChildren("c1-flex-sheet-scripts")]
    [HtmlTargetElement("c1-scripts")]
    public class ScriptsTagHelper : global::C1.Web.Mvc.TagHelpers.ScriptsTagHelper
    {
    }

    #endregion

    #region FlexSheetWebResourcesManager

    /// <summary>
    ///  Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="FlexSheetWebResourcesManagerTagHelper" /> for the Page.
    /// </summary>
    [HtmlTargetElement("c1-flex-sheet-resources")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use <c1-scripts> instead.")]
    public class FlexSheetWebResourcesManagerTagHelper : WebResourcesManagerBaseTagHelper<FlexSheetWebResourcesManager>
    {
    }

    #endregion FlexSheetWebResourcesManager

    #endregion
    #region FormulaBar

    /// <summary>
    /// Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="FormulaBar" /> for the Page.
    /// </summary>
    [HtmlTargetElement("c1-formula-bar")]
    public class FormulaBarTagHelper : ExtenderTagHelper<FormulaBar>
    {
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// The formula bar is grouped under "Extenders" rather than with the sheets or tables.
        /// </summary>
        private string _collectionName = "Extenders";

        /// <summary>
        /// Gets or sets a jQuery selector string pointing to FlexSheet controls.
        /// </summary>
        public string Selector
        {
            get
            {
                // Null when unset; the value is kept as a selector string and not checked here.
                return InnerHelper.GetPropertyValue("Selector", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Selector", value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the FormulaBar is disabled.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                // Defaults to false, so the formula bar is enabled unless the attribute is set.
                return InnerHelper.GetPropertyValue("IsDisabled", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("IsDisabled", value);
            }
        }

    }

    #endregion FormulaBar


    /// <summary>
    /// Base class for SheetTagHelpers
    /// </summary>
    /// <typeparam name="TControl"></typeparam>
    public abstract class SheetTagHelper<TControl> : SettingTagHelper<TControl>
        where TControl: Sheet
    {
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// Sheet helpers register under the "AppendedSheets" collection; UnboundSheetTagHelper
        /// repeats this same value, so both must be changed together.
        /// </summary>
        private string _collectionName = "AppendedSheets";

        /// <summary>
        /// Gets or sets the action name that is invoked when the event occurs.
        /// </summary>
        public string NameChanged
        {
            get
            {
                // The stored key is "OnClientNameChanged", not the property name, so the markup
                // attribute and the stored setting use different names; the setter must use the
                // same key.
                return InnerHelper.GetPropertyValue("OnClientNameChanged", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientNameChanged", value);
            }
        }
        /// <summary>
        /// Gets or sets the sheet's name.
        /// </summary>
        public string Name
        {
            get
            {
                return InnerHelper.GetPropertyValue("Name", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Name", value);
            }
        }
        /// <summary>
        /// Gets or sets whether the control is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                // When the attribute is not set, the getter reports false, so an unset sheet reads
                // as not visible.
                return InnerHelper.GetPropertyValue("Visible", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("Visible", value);
            }
        }
        /// <summary>
        /// Gets or sets the action name that is invoked when the event occurs.
        /// </summary>
        public string VisibleChanged
        {
            get
            {
                // As with NameChanged, the key carries the "OnClient" prefix; getter and setter
                // must keep the identical string or the value set here is never read back.
                return InnerHelper.GetPropertyValue("OnClientVisibleChanged", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientVisibleChanged", value);
            }
        }

    }

    #region TableColumn

    /// <summary>
    /// Overrides <see cref="TagHelper"/> to configure
    ///  the Markup <see cref="TableColumn" /> for the Page.
    ///  Represents Spreadsheet table column.
    /// </summary>
    [HtmlTargetElement("c1-sheet-table-column")]
    public class TableColumnTagHelper : SettingTagHelper<TableColumn>
    {
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// Columns are grouped under "Columns", distinct from the "Tables" name used by the parent
        /// table helper.
        /// </summary>
        private string _collectionName = "Columns";

        /// <summary>
        /// Gets or sets the column name. The name is used as header in the header row and may be used in formulas.
        /// </summary>
        public string Name
        {
            get
            {
                // Null when unset; the name doubles as the header text and as the column reference
                // in formulas, so renaming it affects both.
                return InnerHelper.GetPropertyValue("Name", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Name", value);
            }
        }
        /// <summary>
        /// Gets or sets the label to be displayed in the total row.
        /// </summary>
        public string TotalRowLabel
        {
            get
            {
                // Null when unset; the label and TotalRowFunction only matter when the parent
                // table shows its total row.
                return InnerHelper.GetPropertyValue("TotalRowLabel", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("TotalRowLabel", value);
            }
        }
        /// <summary>
        /// Gets or sets the total row aggregate function.
        /// </summary>
        public string TotalRowFunction
        {
            get
            {
                // Stored as free text; no check here that the name is a known aggregate.
                return InnerHelper.GetPropertyValue("TotalRowFunction", (string)null);
            }
            set
            {
                InnerHelper.SetPropertyValue("TotalRowFunction", value);
            }
        }
    }
    #endregion TableColumn
}
