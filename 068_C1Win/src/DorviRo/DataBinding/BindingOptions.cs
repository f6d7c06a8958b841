/*
 * Holds a binding's field name, field index, property name and data member; only their
 * initializers assign them.
 */
using C1.Win.DorviRo;
using C1.Win.DorviRo.DataBinding;

namespace C1.Win.DorviRo.DataBinding
{
	#region AutoBindInfo
	/// <summary>
	/// Bind info
	/// </summary>
	internal class BindingOptions
	{
		string fieldName = "";
		int fieldIndex = 0;
		string propertyName = "YValues";
		string dataMember = "";

		public BindingOptions()
		{
		}
	}
	#endregion
}
