/*
 * Declares the five-value DataOption enum, numbered from Unset = 0, and an interface whose one
 * method processes a single ColumnAccessor node.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using C1.Web.Data.WebControls;

namespace  C1.Web.C1WebGrid.Data
{
	
	#region enums
	internal enum DataOption
	{
		Unset = 0,
		PropertyDescriptor = 1,
		FieldInfo = 2,
		PropertyInfo = 3,
		PropertyRecord = 4
	}
	#endregion

	//processes a node of the grid's data
	internal interface IGridNodeProcessor
	{
		void Process(ColumnAccessor node);
	}
}
