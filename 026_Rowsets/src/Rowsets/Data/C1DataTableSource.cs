using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Web;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Util.Licensing;
using C1.Util.Localization;
using System.Windows.Forms;

namespace C1.Data
{
    /// <summary>
    /// The component used to fetch data from a database in a C1DataSet schema.
    /// </summary>
    [ToolboxBitmap(typeof(C1DataTableSource), "C1DataTableSource.png")]
    [LicenseProvider()]
    public class C1DataTableSource : BaseDataTableSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataTableSource"/> class.
        /// </summary>
        public C1DataTableSource()
        {
            // The licensing check runs on every construction, so creating the component at design
            // time or run time goes through it before any property is set.
            C1.Util.Licensing.f.a(typeof(C1DataTableSource), this);
        }

        /// <summary>
        /// Gets a object containing some information about current row change.
        /// </summary>
        /// <param name="forPosChanged">
        /// A value indicating whether a new CurrentRowChangedEventArgs object 
        /// should be created for PositionChanged event.
        /// </param>
        /// <param name="changeType">
        /// A value indicating the type of changes.
        /// </param>
        /// <param name="changeRowNo">
        /// Row no of the current row.
        /// </param>
        /// <param name="dataMember">
        /// A string that specifies the name of a list in DataManager to bind to.
        /// </param>
        /// <returns>
        /// Returns a CurrentRowChangedEventArgs instance containing some
        /// information about current row change.
        /// </returns>
        protected override CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember)
        {
            // Empty names are passed on when no table view is resolved, so handlers never receive
            // null for these values.
            string name = "";
            string tableName = "";
            TableView table = DiagramEntity;
            if (table != null)
            {
                name = table.Name;
                tableName = table.TableName;
            }
            // The trailing empty string is passed where a data member name would otherwise go; the
            // dataMember argument is not forwarded.
            return BaseDataSourceComponent.GetCurrentRowChangedEventArgs(forPosChanged, changeType, changeRowNo, CurrencyManager, tableName, name, "");
        }

        /// <summary>
        /// Gets or sets the C1DataSet to which this component belongs.
        /// </summary>
        [LocalizedCategory("Schema")]
        [t("C1DataTableSource.DataSet", "Gets or sets the C1DataSet to which this component belongs.")]
        public C1DataSet DataSet
        {
            // Redeclared only to attach the schema category and localized description; storage and
            // change handling stay in the base class.
            get
            {
                return base.DataSet;
            }
            set
            {
                base.DataSet = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the table view represented by this component.
        /// </summary>
        [t("C1DataTableSource.TableView", "Gets or sets the name of the table view represented by this component.")]
        [Editor("C1.Data.Design.DiagramEntityNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedCategory("Schema")]
        public string TableView
        {
            // Like DataSet, this only forwards to the base property so the design-time editor and
            // category attributes can be applied.
            get
            {
                return base.TableView;
            }
            set
            {
                base.TableView = value;
            }
        }
    }
}
