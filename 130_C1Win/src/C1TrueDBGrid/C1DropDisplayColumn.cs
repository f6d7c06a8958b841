using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Represents a column displayed in a C1TrueDBGrid control.
	/// </summary>
	[TypeConverter(typeof(C1DropDisplayColConverter))]
	public class C1DropDisplayColumn : C1DisplayColumn
	{
		internal C1DropDisplayColumn() : base()
		{
		}

		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v, C1DataColumn g) : base(v, g)
		{
		}

		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v) : base(v)
		{
		}

		internal C1DropDisplayColumn(C1.Win.C1TrueDBGrid.BaseGrid.View v, C1DisplayColumn other) : base(v, other)
		{
		}

		/// <summary>
		/// Gets the index of the associated <see cref="C1DataColumn"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override int DCIdx
		{
			get { return base.DCIdx; }
			set { base.DCIdx = value; }
		}
	}
}
