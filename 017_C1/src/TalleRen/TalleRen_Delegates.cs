using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Data.OleDb;

using C1.TalleRen.Design;

using C1.TalleRen;

namespace C1.TalleRen
{
    public partial class TalleRen
	{
		/// <summary>
		/// Represents the method that will edit a data source, changes will affect the report.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public delegate DialogResult EditDataSourceDelegate(TalleRen report);
		/// <summary>
		/// Represents the method that will edit an expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public delegate string EditExpressionDelegate(TalleRen report, string expression);

		/// <summary>
		/// The delegate to call in case you want to edit a data source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public EditDataSourceDelegate EditDataSource;

		/// <summary>
		/// The delegate to call in case you want to edit an expression.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public EditExpressionDelegate EditExpression = new EditExpressionDelegate(_editExpression);
		/// <summary>
		/// The delegate to call in case you want to edit a statement.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public EditExpressionDelegate EditStatement = new EditExpressionDelegate(_editExpression); // uses same method as EditExpression
	}
}
