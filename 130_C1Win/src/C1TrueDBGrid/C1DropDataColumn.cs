using System.Drawing.Design;
using System.ComponentModel;
namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Represents the drop column into the C1TrueDBGrid.
	/// </summary>
	[TypeConverter(typeof(C1DropDataColConverter))]
	public class C1DropDataColumn : C1DataColumn
	{
		/// <summary>
		/// Creates a new C1DropDataColumn.
		/// </summary>
		public C1DropDataColumn(PropertyDescriptor p, C1.Win.C1TrueDBGrid.BaseGrid.Frame owner) : base(p, owner)
		{
		}

		/// <summary>
		/// Creates a new C1DropDataColumn.
		/// </summary>
		public C1DropDataColumn()
		{
		}
	}
}
